/*
 * Plays MelmeVex through the stub plug-in. Each test reseeds MazeController.random, clicks a
 * difficulty button on the title page, and then drives the maze page with key presses and clock
 * waits. Solution rebuilds the same maze from the same seed and finds a cell path by breadth-first
 * search over Game.Passages. RollTo moves the ball along that path one cell at a time, checking
 * movement, walls and scrolling after each 25 ms wait.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using MelmeVex.Generator;
using Xunit;

namespace MelmeVex.Tests {
    public class PlayTests {
        /// <summary>Starts a maze page from the title page, its maze carved from the seed.</summary>
        static MazePage Play(string button, int seed) {
            Game.Start();
            MazeController.random = new Random(seed);
            Plugin.Click(button);
            Plugin.Wait(500);
            return Game.Maze;
        }

        /// <summary>The cells from the ball's start to the target, through the maze the page carved from the seed.</summary>
        static List<(int x, int y)> Solution(int seed, int columns, int rows) {
            MazeController.random = new Random(seed);
            var maze = MazeController.GenerateMaze(columns, rows);
            // The search starts at (columns - 2, 0), which maps to itself so the walk back below
            // stops there; TryAdd keeps the first predecessor found, so each cell is queued only
            // once.
            var cameFrom = new Dictionary<(int x, int y), (int x, int y)> { [(columns - 2, 0)] = (columns - 2, 0) };
            var queue = new Queue<(int x, int y)>(cameFrom.Keys);
            while (queue.Count > 0) {
                var (x, y) = queue.Dequeue();
                foreach (var next in Game.Passages(maze, x, y).Where(next => cameFrom.TryAdd(next, (x, y)))) queue.Enqueue(next);
            }
            // Walking predecessors back from (0, 0) and inserting at the front gives a list that
            // starts at (columns - 2, 0) and ends at (0, 0); if (0, 0) was never reached, the
            // lookup throws.
            var path = new List<(int x, int y)> { (0, 0) };
            while (path[0] != (columns - 2, 0)) path.Insert(0, cameFrom[path[0]]);
            return path;
        }

        /// <summary>
        /// Half the 15 px ball added to its edge gives its centre, so the offset is zero when the
        /// edge is at cell * 30 + 22.5; for example, cell 2 at 82.5 gives 82.5 + 7.5 - 90 = 0.
        /// </summary>
        static double CentreOffset(double position, int cell) => position + 7.5 - (cell * 30 + 30);

        /// <summary>Holds the arrow key toward the next cell until the ball's centre is there or the level is
        /// complete, checking after each tick that the ball moved 3 to 5 px, no wall overlaps it, and the page
        /// keeps it in view.</summary>
        static void RollTo(MazePage page, (int x, int y) cell) {
            double x = Canvas.GetLeft(page.player), y = Canvas.GetTop(page.player);
            // Horizontal moves come first: Left or Right is chosen while the cell's x mark (cell *
            // 30 + 23) is more than 3 px off; for example, x = 50 toward column 1 gives 53, which
            // is within 3 px, so Up or Down is chosen.
            Key key = cell.x * 30 + 23 < x - 3 ? Key.Left : cell.x * 30 + 23 > x + 3 ? Key.Right : cell.y * 30 + 23 < y ? Key.Up : Key.Down;
            Plugin.KeyDown(key);
            for (int tick = 0; tick < 20; tick++) {
                Plugin.Wait(25);
                // A width above 15 means the ball has started growing at the target, so the checks
                // below are skipped.
                if (page.player.Width > 15) break;
                double newX = Canvas.GetLeft(page.player), newY = Canvas.GetTop(page.player);
                Assert.InRange(key == Key.Left || key == Key.Right ? Math.Abs(newX - x) : Math.Abs(newY - y), 3, 5);
                (x, y) = (newX, newY);
                // The ball's 15 px box must not overlap any wall; the strict comparisons let the
                // edges touch.
                Assert.DoesNotContain(Game.Walls(page), wall => Canvas.GetLeft(wall) < x + 15 && x < Canvas.GetLeft(wall) + wall.Width
                    && Canvas.GetTop(wall) < y + 15 && y < Canvas.GetTop(wall) + wall.Height);
                // This is the scroll that would put the ball's edge at 330, half the 660 px view,
                // clamped so that the page's far edge never comes inside the view; a page narrower
                // than the view stays at 0.
                Assert.Equal(Math.Clamp(330 - x, Math.Min(0, 660 - page.Width), 0), Canvas.GetLeft(page));
                Assert.Equal(Math.Clamp(255 - y, Math.Min(0, 510 - page.Height), 0), Canvas.GetTop(page));
                // Being within 3 px of the cell's centre on both axes counts as having arrived.
                if (Math.Abs(CentreOffset(x, cell.x)) <= 3 && Math.Abs(CentreOffset(y, cell.y)) <= 3) break;
            }
            Plugin.KeyUp(key);
        }

        [Fact]
        public void HeldArrowKeysRollTheBallThroughTheMazeWhileWallsStopItAndThePageScrolls() {
            var page = Play("ButtonInsane", 2);
            var path = Solution(2, 45, 40);
            Assert.Equal((42, 0), path[1]);

            Plugin.KeyDown(Key.Up);
            Plugin.KeyDown(Key.Left);
            Plugin.Wait(250);
            Plugin.KeyUp(Key.Left);
            Plugin.KeyUp(Key.Up);
            Assert.InRange(Canvas.GetTop(page.player), 16, 23);
            Assert.InRange(Canvas.GetLeft(page.player), 1270, 1300);
            // With x between 1270 and 1300, 330 - x falls below the clamp's lower bound, so the
            // page sits at 660 - Width; -690 thus means a page 1350 px wide.
            Assert.Equal(-690, Canvas.GetLeft(page));

            // This steps through path[1] to path[90], then waits with no key held and checks that
            // the ball has settled within 1.5 px of path[90]'s centre.
            foreach (var cell in path.Skip(1).Take(90)) RollTo(page, cell);
            Plugin.Wait(250);
            Assert.InRange(CentreOffset(Canvas.GetLeft(page.player), path[90].x), -1.5, 1.5);
            Assert.InRange(CentreOffset(Canvas.GetTop(page.player), path[90].y), -1.5, 1.5);
        }

        [Fact]
        public void TouchingTheTargetGrowsTheBallFor120TicksThenTheTitlePageReturns() {
            var page = Play("ButtonEasy", 5);
            foreach (var cell in Solution(5, 17, 17).Skip(1)) RollTo(page, cell);
            Assert.True(page.player.Width > 15);

            // 3500 ms is 140 waits of 25 ms, more than the 120 growth ticks; 15 * 1.06^120 is
            // about 16,300, the width after growing 6% a tick, compared to 6 decimal places.
            Plugin.Wait(3500);
            Assert.Equal(new[] { typeof(TitlePage) }, Game.Screen);
            Assert.False(page.IsEnabled);
            Assert.Equal(15 * Math.Pow(1.06, 120), page.player.Width, 6);
        }

        [Fact]
        public void EscapeOpensTheMenuCentredWhoseResumeHidesItAndRestartGoesToTheTitlePage() {
            var page = Play("ButtonEasy", 5);
            Plugin.KeyDown(Key.Escape);
            Plugin.KeyUp(Key.Escape);
            Plugin.Wait(25);
            // The menu is the root canvas's second child, above the page; (180, 155) centres it in
            // the 660 by 510 view if it is 300 by 200.
            var menu = Assert.IsType<ModalMenu>(ViewControl.CurrentView.RootCanvas.Children[1]);
            Assert.Equal((180.0, 155.0), (Canvas.GetLeft(menu), Canvas.GetTop(menu)));

            // After Cancel only the maze page is left, and rolling one cell shows that keys reach
            // the page again.
            Plugin.Click("Cancel");
            Assert.Equal(new[] { typeof(MazePage) }, Game.Screen);
            RollTo(page, Solution(5, 17, 17)[1]);

            Plugin.KeyDown(Key.Escape);
            Plugin.KeyUp(Key.Escape);
            Plugin.Wait(25);
            Plugin.Click("Restart");
            Plugin.Wait(500);
            Assert.Equal(new[] { typeof(TitlePage) }, Game.Screen);
        }

        [Fact]
        public void FOrSAsksForFullScreen() {
            Play("ButtonEasy", 5);
            foreach (var key in new[] { Key.F, Key.S }) {
                // Resetting before each key shows that each key alone asked for full screen.
                Application.Current.Host.Content.IsFullScreen = false;
                Plugin.KeyDown(key);
                Plugin.KeyUp(key);
                Plugin.Wait(25);
                Assert.True(Application.Current.Host.Content.IsFullScreen);
            }
        }
    }
}
