/*
 * Drives the score screens, the high-score list, the lives display, the more-games link and the
 * unhandled-error report through the running page, with a score file on disk as the service's
 * data. Most tests write that file first, then either play one game to its results screen through
 * PlayToGameOver or call the Game instance's list methods directly, then pump the dispatcher until
 * the asynchronous reply has filled the lists.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Browser;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using Silverlight;
using Xunit;
using Path = System.Windows.Shapes.Path;

namespace Sticks.Tests
{
    public class ScoreTests
    {
        /// <summary>
        /// Throws InvalidCastException if the brush is not a SolidColorBrush.
        /// </summary>
        private static Color ColorOf(Brush brush)
        {
            return ((SolidColorBrush)brush).Color;
        }

        /// <summary>
        /// Plays level one to its end with one stick picked, 300 points, and mistakes that run the
        /// clock out.
        /// </summary>
        private static MainPage PlayToGameOver()
        {
            MainPage page = Stage.Play();
            Polygon[] pieces = page.ShapesCanvas.Children.Cast<Polygon>().ToArray();
            Host.MouseDown(pieces[4], new Point());
            // Copying pieces[0]'s transform and canvas position onto pieces[1] stacks the two;
            // pieces[1] comes later among the canvas children, so it is drawn over pieces[0], and
            // the clicks on pieces[0] below are the mistakes the summary names.
            pieces[1].RenderTransform = pieces[0].RenderTransform;
            pieces[1].SetValue(Canvas.LeftProperty, pieces[0].GetValue(Canvas.LeftProperty));
            pieces[1].SetValue(Canvas.TopProperty, pieces[0].GetValue(Canvas.TopProperty));
            for (int i = 0; i < 6; i++) Host.MouseDown(pieces[0], new Point());
            Stage.Pump(() => page.ResultsGrid.Visibility == Visibility.Visible);
            return page;
        }

        [Fact]
        public void SubmittingAScoreShowsTheListWithThePlayersEntrySelected()
        {
            // Each line is tab-separated: a name, a score, then a third field; zed's third field
            // is 0, so zed must not show but still holds place 1.
            File.WriteAllText(Stage.ScoreFile, "zed\t5000\t0\namy\t100\t1700000000\n");
            MainPage page = PlayToGameOver();
            List<DataGridRow> rows = new List<DataGridRow>();
            // Hooked before submitting so that every row the grid realizes for the reply is
            // captured.
            page.HighResultsGrid.LoadingRow += (s, e) => rows.Add(e.Row);

            Host.Type(page.UserNameBox, "Tess");
            Host.Click(page.SubmitButton);
            Assert.Equal(Visibility.Collapsed, page.ResultsGrid.Visibility);
            Assert.Equal(Visibility.Visible, page.HighResultPanel.Visibility);
            Stage.Pump(() => rows.Count == 2);

            Assert.Contains("Tess\t300\t", File.ReadAllText(Stage.ScoreFile));
            Data[] list = page.HighResultsGrid.ItemsSource.Cast<Data>().ToArray();
            // zed takes place 1 and is hidden, so Tess at 300 is place 2 and amy at 100 is place
            // 3; places count hidden entries too.
            Assert.Equal(new[] { "2 Tess 300", "3 amy 100" }, list.Select(d => d.Place + " " + d.Name + " " + d.Score));
            Assert.Equal(0, Game.GetInstance().HighResultSelected);
            // Only the selected entry, row 0, is drawn red and bold.
            Assert.Equal((Colors.Red, FontWeights.Bold), (ColorOf(rows[0].Foreground), rows[0].FontWeight));
            Assert.Equal(FontWeights.Normal, rows[1].FontWeight);
        }

        [Fact]
        public void RepliesSkipEntriesWithNoTimeKeepPlacesAndSelectNoneForAnAbsentPlayer()
        {
            // The entries with third fields -5 and 0 are dropped, yet they still use up places 1
            // and 3.
            File.WriteAllText(Stage.ScoreFile, "old\t900\t-5\nbob\t700\t1700000000\nnew\t500\t0\nbob\t300\t1700000100\n");
            Stage.Start();
            DataGrid grid = new DataGrid();

            ObservableCollection<Data> list = Game.GetInstance().UpdateHighResultsList();
            Game.GetInstance().UpdateHighResultsListWithSelection(grid, "bob", 1);
            Stage.Pump(() => list.Count > 0 && grid.ItemsSource != null);

            Assert.Equal(new[] { "2 bob 700", "4 bob 300" }, list.Select(d => d.Place + " " + d.Name + " " + d.Score));
            // Index 2 equals the length of the two-entry list, one past its last row, which the
            // test name reads as no selection.
            Assert.Equal(2, Game.GetInstance().HighResultSelected);
        }

        [Fact]
        public void AFailedScoreRequestLeavesTheListsEmpty()
        {
            // "none" is not a number, so the reply cannot be read and the request fails.
            File.WriteAllText(Stage.ScoreFile, "amy\tnone\t1700000000\n");
            Stage.Start();
            // Counting scripts before the call checks that a failed request posts no error script
            // to the page.
            int before = HtmlPage.Window.Scripts.Count;
            DataGrid grid = new DataGrid();

            ObservableCollection<Data> list = Game.GetInstance().UpdateHighResultsList();
            Game.GetInstance().UpdateHighResultsListWithSelection(grid, "amy", 1);
            // A fixed wait, because no change is expected to arrive.
            Host.Pump(TimeSpan.FromSeconds(1));

            Assert.Empty(list);
            Assert.Null(grid.ItemsSource);
            Assert.Equal(before, HtmlPage.Window.Scripts.Count);
        }

        [Fact]
        public void HighScoresFromTheMenuFillTheListFromTheService()
        {
            File.WriteAllText(Stage.ScoreFile, "amy\t100\t1700000000\n");
            MainPage page = PlayToGameOver();
            Host.Click(page.ContinueButton);
            Assert.Equal(Visibility.Visible, page.MenuPanel.Visibility);

            // The high-score button is a Grid found by name, so it is pressed with a mouse-down
            // and not a click.
            Host.MouseDown(Stage.Find<Grid>(page, "HighResultButton"), new Point());

            Assert.Equal(Visibility.Visible, page.HighResultPanel.Visibility);
            Stage.Pump(() => page.HighResultsGrid.ItemsSource.Cast<Data>().Any());
            Assert.Equal("amy", page.HighResultsGrid.ItemsSource.Cast<Data>().Single().Name);
        }

        [Fact]
        public void MoreGamesSendsTheBrowserToTheGamesSite()
        {
            MainPage page = Stage.Play();

            Host.MouseDown(page.MoreGamesButton, new Point());

            Assert.Equal(new Uri("http://www.moregames.example"), HtmlPage.Window.Addresses.Last());
        }

        [Fact]
        public void AnExceptionOnTheDispatcherIsHandledAndReportedToThePage()
        {
            Stage.Start();
            int before = HtmlPage.Window.Scripts.Count;
            // The message holds a double quote and a CR LF pair so the script's escaping can be
            // checked.
            PropertyChangedEventHandler fail = (s, e) => throw new InvalidOperationException("a \"quoted\"\r\nline");
            Game.GetInstance().Start();
            // Attached after Start so that the running game's property changes raise the exception
            // on the dispatcher.
            Game.GetInstance().PropertyChanged += fail;

            Stage.Pump(() => HtmlPage.Window.Scripts.Count > before);
            // Detached and stopped because the Game instance is shared with the tests that run
            // after this one.
            Game.GetInstance().PropertyChanged -= fail;
            Game.GetInstance().Stop();

            string script = HtmlPage.Window.Scripts[before];
            // The double quote becomes a single quote and CR LF becomes an escaped \n, all inside
            // throw new Error("...").
            Assert.StartsWith("throw new Error(\"Unhandled Error in Silverlight Application a 'quoted'\\nline", script);
            Assert.EndsWith("\");", script);
        }

        [Fact]
        public void LivesFillTheFirstIconsAndOutlineTheRest()
        {
            LivesControl lives = new LivesControl();

            lives.Lives = 2;

            Path[] icons = lives.LivesPanel.Children.Cast<Path>().ToArray();
            // With Lives at 2, the first two of the panel's three icons are filled dark gray with
            // a black outline, and the third has a transparent fill and a light gray outline.
            Assert.Equal(new[] { Colors.DarkGray, Colors.DarkGray, Colors.Transparent }, icons.Select(i => ColorOf(i.Fill)));
            Assert.Equal(new[] { Colors.Black, Colors.Black, Colors.LightGray }, icons.Select(i => ColorOf(i.Stroke)));
        }
    }
}
