/*
 * xUnit tests for the maze generator, the turning of wall flags into rectangles, the box-overlap
 * checks and the key state tracker. Two tests call Game.Start and drive the game through Plugin
 * clicks and key events, so they share static game state. MazeController.random is reseeded before
 * each generation so that a maze built in a test matches the one the game built.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Shapes;
using MelmeVex.Generator;
using Xunit;

namespace MelmeVex.Tests {
    public class RulesTests {
        /// <summary>
        /// Reads a placed element's left, top, width and height, so lists of walls can be compared
        /// as tuples.
        /// </summary>
        static (double, double, double, double) Box(FrameworkElement e) => (Canvas.GetLeft(e), Canvas.GetTop(e), e.Width, e.Height);

        static void Place(UIElement e, double left, double top) {
            e.SetValue(Canvas.LeftProperty, left);
            e.SetValue(Canvas.TopProperty, top);
        }

        [Fact]
        public void MazePageWallsAreTheLinesOfTheMazeCarvedForIt() {
            Game.Start();
            MazeController.random = new Random(9);
            Plugin.Click("ButtonModerate");
            // Reseeding with 9 lets the GenerateMaze call below repeat the draws behind the maze
            // the click shows.
            MazeController.random = new Random(9);
            var lines = Maze.GetMaze(MazeController.GetLineList(MazeController.GenerateMaze(22, 17)), 22, 17, 30, 30, 15).Lines;

            Assert.Equal(lines.Select(Box), Game.Walls(Game.Maze).Select(Box));
        }

        [Fact]
        public void GenerateMazeCarvesAPerfectMazeInsideAClosedBorder() {
            MazeController.random = new Random(1);
            var maze = MazeController.GenerateMaze(7, 5);

            Assert.Equal((7, 5), (maze.Width, maze.Height));
            Assert.Equal(5, maze.grid.Count);
            for (int y = 0; y < 5; y++) {
                Assert.Equal(7, maze.grid[y].Count);
                for (int x = 0; x < 7; x++) Assert.Equal((x, y), (maze.grid[y][x].PositionX, maze.grid[y][x].PositionY));
            }
            // The last row and column hold only the border: row 4 carries the bottom edge through
            // wallTop and column 6 the right edge through wallLeft.
            for (int x = 0; x < 6; x++) Assert.True(maze.grid[0][x].wallTop && maze.grid[4][x].wallTop);
            for (int y = 0; y < 4; y++) Assert.True(maze.grid[y][0].wallLeft && maze.grid[y][6].wallLeft);

            // Inside the border, 6x4 cells joined by exactly 23 passages, every one reached from the start.
            var reached = new HashSet<(int x, int y)> { (maze.StartingX, maze.StartingY) };
            var queue = new Queue<(int x, int y)>(reached);
            int passages = 0;
            while (queue.Count > 0) {
                var (x, y) = queue.Dequeue();
                // Each passage is counted once from each of its two cells, hence 23 * 2 below.
                passages += Game.Passages(maze, x, y).Count();
                // Using reached.Add as the filter queues a cell only the first time it is found.
                foreach (var next in Game.Passages(maze, x, y).Where(reached.Add)) queue.Enqueue(next);
            }
            // All 24 inner cells reached through 23 passages means the passages form a tree with
            // no loops.
            Assert.Equal(24, reached.Count);
            Assert.Equal(23 * 2, passages);

            var flags = MazeController.GetLineList(maze);
            // GetLineList flattens the grid row by row, giving each cell's top flag and then its
            // left flag.
            Assert.Equal(maze.grid.SelectMany(row => row).SelectMany(cell => new[] { cell.wallTop, cell.wallLeft }), flags);
        }

        [Fact]
        public void GetMazeTurnsTopAndLeftFlagsIntoWallRectangles() {
            var flags = new List<bool> { true, false, false, true, false, false, true, true };
            var maze = Maze.GetMaze(flags, 2, 2, 20, 30, 15);

            // With cells 30 wide and 20 tall, offset by 15: cell (0,0)'s top flag gives a 30x2 bar
            // at (15, 14), one unit above its edge, and cell (1,0)'s left flag a 2x20 bar at (44,
            // 15), one unit left of 15 + 30.
            var expected = new[] { (15.0, 14.0, 30.0, 2.0), (44.0, 15.0, 2.0, 20.0), (45.0, 34.0, 30.0, 2.0), (44.0, 35.0, 2.0, 20.0) };
            Assert.Equal(expected, maze.Lines.Select(Box));
        }

        [Fact]
        public void CheckCollisionAndCheckSafeZoneTestTheOverlapOfTwoBoxes() {
            var ball = new Ellipse { Width = 15, Height = 15 };
            var wall = new Rectangle { Width = 30, Height = 2 };
            Place(ball, 10, 10);
            // The ball spans 10 to 25 vertically, so a wall at top 24 overlaps it by one unit,
            // while at 30 it lies clear below.
            Place(wall, 20, 24);
            Assert.True(Collision.CheckCollision(wall, ball));
            Assert.True(Collision.CheckSafeZone(ball, wall));

            Place(wall, 20, 30);
            Assert.False(Collision.CheckCollision(wall, ball));
            Assert.False(Collision.CheckSafeZone(ball, wall));
        }

        [Fact]
        public void KeyStateHoldsAKeyWhileDownAndReportsItsPressOnceAfterRelease() {
            Game.Start();
            KeyState.GetKeyPressed(Key.Down); // clears a press that an earlier game left
            Plugin.KeyDown(Key.Down);
            Assert.True(KeyState.GetKeyHeld(Key.Down));
            Assert.False(KeyState.GetKeyPressed(Key.Down));

            Plugin.KeyUp(Key.Down);
            Assert.False(KeyState.GetKeyHeld(Key.Down));
            Assert.True(KeyState.GetKeyPressed(Key.Down));
            Assert.False(KeyState.GetKeyPressed(Key.Down));

            // Keys outside the enum's range read back false, whether set held or asked for a
            // press.
            KeyState.SetKeyHeld((Key)300, true);
            Assert.False(KeyState.GetKeyHeld((Key)300));
            Assert.False(KeyState.GetKeyPressed((Key)(-1)));
        }
    }
}
