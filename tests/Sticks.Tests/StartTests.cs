/*
 * Checks that a fresh start shows StartPage inside the page switcher and that starting a game lays
 * its pieces inside the 640 by 480 play area. The tests start through Stage, then read each
 * Polygon's canvas offset plus its transformed bounds or points.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;
using Puzzle;
using Silverlight;
using Xunit;

namespace Sticks.Tests
{
    public class StartTests
    {
        [Fact]
        public void StartShowsStartPageInsideThePageSwitcher()
        {
            Stage.Start();

            Assert.IsType<StartPage>(Stage.Switcher.Content);
        }

        [Fact]
        public void StartingAGameDropsLevelOnesSticksThenRunsTheClock()
        {
            Stage.Start();
            Host.Click(((StartPage)Stage.Switcher.Content).StartButton);
            MainPage page = Assert.IsType<MainPage>(Stage.Switcher.Content);

            // The sticks arrive one at a time: after the first one is down, the clock must still
            // be stopped.
            Stage.Pump(() => page.ShapesCanvas.Children.Count == 1);
            Assert.False(Game.GetInstance().GetIsRunning());
            Stage.Pump(() => Game.GetInstance().GetIsRunning());

            Assert.Equal(5, page.ShapesCanvas.Children.Count);
            foreach (Polygon stick in page.ShapesCanvas.Children.Cast<Polygon>())
            {
                Assert.Equal(ShapeKind.Stick, ((Piece)stick.Tag).Type());
                // Points[1].X and Points[2].Y give the stick's local width and height, and the
                // transform maps that rectangle to its drawn bounds.
                Rect bounds = stick.RenderTransform.TransformBounds(new Rect(0, 0, stick.Points[1].X, stick.Points[2].Y));
                double left = (double)stick.GetValue(Canvas.LeftProperty) + bounds.Left;
                double top = (double)stick.GetValue(Canvas.TopProperty) + bounds.Top;
                Assert.InRange(left, 0, 640 - bounds.Width);
                Assert.InRange(top, 0, 480 - bounds.Height);
            }
            // Waiting for half a second of play ensures the time text has been refreshed at least
            // once before it is compared.
            Stage.Pump(() => Game.GetInstance().TimeLeft.TotalSeconds < 29.5);
            Assert.Equal("Level 1", Stage.Find<TextBlock>(page, "LevelText").Text);
            Assert.Equal("0", Stage.Find<TextBlock>(page, "ScoreText").Text);
            Assert.Equal(Game.GetInstance().TimeLeft.ToString(), Stage.Find<TextBlock>(page, "TimeText").Text);
        }

        [Fact]
        public void PolygonsAndStarsAreDroppedInsideThePlayArea()
        {
            MainPage page = Stage.Play(20);

            // Keeps only pieces whose kind has a numeric value above 1; level 20 is used so that
            // such shapes are dealt.
            foreach (Polygon shape in page.ShapesCanvas.Children.Cast<Polygon>().Where(p => (int)((Piece)p.Tag).Type() > 1))
            {
                foreach (Point point in shape.Points)
                {
                    // A zero-size rectangle at a point transforms to that point's drawn position.
                    Rect at = shape.RenderTransform.TransformBounds(new Rect(point.X, point.Y, 0, 0));
                    // The 0.001 margin allows for floating-point rounding in the transform.
                    Assert.InRange((double)shape.GetValue(Canvas.LeftProperty) + at.Left, -0.001, 640.001);
                    Assert.InRange((double)shape.GetValue(Canvas.TopProperty) + at.Top, -0.001, 480.001);
                }
            }
        }
    }
}
