using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using Puzzle;
using Silverlight;
using Xunit;

namespace Sticks.Tests
{
    public class PlayTests
    {
        /// <summary>
        /// Lays level one's sticks flat, one under another, so that none covers another.
        /// </summary>
        private static Polygon[] LayApart(MainPage page)
        {
            Polygon[] pieces = page.ShapesCanvas.Children.Cast<Polygon>().ToArray();
            for (int i = 0; i < pieces.Length; i++)
            {
                pieces[i].RenderTransform = new RotateTransform();
                pieces[i].SetValue(Canvas.LeftProperty, 10.0);
                pieces[i].SetValue(Canvas.TopProperty, 20.0 + 60 * i);
            }
            return pieces;
        }

        private static void Pick(Polygon piece)
        {
            Host.MouseDown(piece, new Point(100, 100));
        }

        [Fact]
        public void PickingAnUncoveredPieceScoresItsPoints()
        {
            MainPage page = Stage.Play();
            Polygon[] pieces = LayApart(page);

            Pick(pieces[0]);

            Assert.DoesNotContain(pieces[0], page.ShapesCanvas.Children);
            Assert.Equal(300, Game.GetInstance().Score);
            Assert.Single(page.FloatingTextCanvas.Children);
            Stage.Pump(() => Game.GetInstance().AnimatedScore == 300);
            Assert.Equal("300", Stage.Find<TextBlock>(page, "ScoreText").Text);
            Stage.Pump(() => page.FloatingTextCanvas.Children.Count == 0);
        }

        [Fact]
        public void PickingACoveredPieceIsAMistakeThatCostsFiveSeconds()
        {
            MainPage page = Stage.Play();
            Polygon[] pieces = LayApart(page);
            pieces[3].SetValue(Canvas.TopProperty, 25.0);

            Pick(pieces[0]);
            Host.Pump(TimeSpan.FromMilliseconds(50));

            Assert.Contains(pieces[0], page.ShapesCanvas.Children);
            Assert.Equal(1, Game.GetInstance().GetMistakes());
            Assert.Equal(0, Game.GetInstance().Score);
            Assert.InRange(Game.GetInstance().TimeLeft.TotalSeconds, 20, 25);
        }

        [Fact]
        public void ClearingTheLevelAddsTheTimeBonusAndShowsLevelTwoWhereTheGameEnds()
        {
            MainPage page = Stage.Play();
            Polygon[] pieces = LayApart(page);

            foreach (Polygon piece in pieces) Pick(piece);
            int bonus = (int)(Game.GetInstance().TimeLeft.TotalSeconds * 100);
            Assert.False(Game.GetInstance().GetIsRunning());
            Stage.Pump(() => page.FlashOverlay.Visibility == Visibility.Visible);
            Stage.Pump(() => Stage.Switcher.Content != page);

            Assert.Equal(1500 + bonus, Game.GetInstance().Score);
            Assert.Equal(2, Game.GetInstance().Level);
            Assert.Equal(TimeSpan.FromSeconds(30), Game.GetInstance().TimeLeft);
            MainPage next = (MainPage)Stage.Switcher.Content;
            Stage.Pump(() => Game.GetInstance().GetIsRunning());
            Assert.Equal(11, next.ShapesCanvas.Children.Count);

            Game.GetInstance().SetMistakes(6);
            Stage.Pump(() => next.ResultsGrid.Visibility == Visibility.Visible);
            Assert.Equal(Visibility.Collapsed, page.ResultsGrid.Visibility);
        }

        [Fact]
        public void RunningOutOfTimeEndsTheGameWithTheFinalScore()
        {
            MainPage page = Stage.Play();
            Polygon[] pieces = LayApart(page);
            Pick(pieces[4]);
            pieces[1].SetValue(Canvas.TopProperty, 25.0);

            for (int i = 0; i < 6; i++) Pick(pieces[0]);
            Stage.Pump(() => page.ResultsGrid.Visibility == Visibility.Visible);
            Host.Pump(TimeSpan.FromMilliseconds(100));

            Assert.Equal(TimeSpan.Zero, Game.GetInstance().TimeLeft);
            Assert.Equal("300", page.ScoreRun.Text);
        }

        [Fact]
        public void TheClockRunsShortByFiveSecondsAMistakeAndEndsUnderOneSecond()
        {
            Stage.Start();
            bool over = false;
            double before = 0;
            EventHandler<EventArgs> ended = (s, e) => over = true;
            Game.GetInstance().GameOver += ended;
            Game.GetInstance().Start();
            Game.GetInstance().SetMistakes(5);

            DateTime start = DateTime.Now;
            Stage.Pump(() =>
            {
                if (!over) before = Game.GetInstance().TimeLeft.TotalSeconds;
                return over;
            });
            Game.GetInstance().GameOver -= ended;

            Assert.InRange((DateTime.Now - start).TotalSeconds, 3.9, 6);
            Assert.True(before >= 1);
            Assert.InRange(Game.GetInstance().TimeLeft, TimeSpan.Zero, TimeSpan.FromSeconds(1) - TimeSpan.FromTicks(1));
        }

        [Fact]
        public void MuteSilencesTheGameAndUnmuteBringsItBack()
        {
            MainPage page = Stage.Play();
            Grid mute = Stage.Find<Grid>(page, "MuteButton");

            Host.MouseDown(mute, new Point());
            Assert.Equal(0, Game.GetInstance().GetVolume());
            Assert.Equal(0, page.ClockMedia.Volume);
            Assert.Equal(Visibility.Collapsed, page.SpeakerPath.Visibility);

            Host.MouseDown(mute, new Point());
            Assert.Equal(1, Game.GetInstance().GetVolume());
            Assert.Equal(1, page.MistakeMedia.Volume);
            Assert.Equal(Visibility.Visible, page.SpeakerWavePath.Visibility);
        }

        [Fact]
        public void HomeStopsTheLevelUpResetsTheGameAndShowsStartPage()
        {
            MainPage page = Stage.Play();
            foreach (Polygon piece in LayApart(page)) Pick(piece);
            Stage.Pump(() => page.FlashOverlay.Visibility == Visibility.Visible);

            Host.MouseDown(Stage.Find<Grid>(page, "HomeButton"), new Point());
            Host.Pump(TimeSpan.FromSeconds(2.5));

            Assert.IsType<StartPage>(Stage.Switcher.Content);
            Assert.Equal(1, Game.GetInstance().Level);
            Assert.Equal(0, Game.GetInstance().Score);
            Assert.False(Game.GetInstance().GetIsRunning());
        }

        [Fact]
        public void ABonusPickedBeforeItFadesEndsTheLevelOnceOnly()
        {
            MainPage page = Stage.Play(3);
            DateTime fading = DateTime.Now;
            Polygon[] pieces = page.ShapesCanvas.Children.Cast<Polygon>().ToArray();
            // Out of the play area no piece covers another.
            foreach (Polygon piece in pieces) piece.SetValue(Canvas.TopProperty, 1000.0);
            Polygon[] bonuses = pieces.Where(p => ((Piece)p.Tag).Type() == ShapeKind.Bonus).ToArray();

            // The first bonus fades last; the second ends the level when it fades.
            Pick(bonuses[0]);
            foreach (Polygon piece in pieces.Except(bonuses)) Pick(piece);
            Host.Pump(fading.AddSeconds(0.5 * (pieces.Length - Array.IndexOf(pieces, bonuses[0])) + 5.5) - DateTime.Now);

            Assert.Equal(4, Game.GetInstance().Level);
        }
    }
}
