using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Browser;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Shapes;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MelmeVex.Tests {
    /// <summary>Plays the page that holds the plug-in, as the start does.</summary>
    static class Game {
        /// <summary>
        /// Plugin, HtmlPage and Application.Current hold one game, so each start replaces the last.
        /// The page loads first because the start puts the banner in it.
        /// </summary>
        public static View Start(bool enableHtmlAccess = true) {
            Plugin.LoadPage(enableHtmlAccess);
            Plugin.Start(new App());
            return (View)Application.Current.RootVisual;
        }

        public static Type[] Screen => ViewControl.CurrentView.RootCanvas.Children.Select(page => page.GetType()).ToArray();

        public static MazePage Maze => ViewControl.CurrentView.RootCanvas.Children.OfType<MazePage>().Single();

        public static Rectangle[] Walls(MazePage page) => page.mainGrid.Children.OfType<Rectangle>().Where(r => r != page.target).ToArray();

        /// <summary>The cells inside the border that a passage joins to the cell at (x, y).</summary>
        public static IEnumerable<(int x, int y)> Passages(Generator.Maze maze, int x, int y) {
            if (x > 0 && !maze.grid[y][x].wallLeft) yield return (x - 1, y);
            if (x < maze.Width - 2 && !maze.grid[y][x + 1].wallLeft) yield return (x + 1, y);
            if (y > 0 && !maze.grid[y][x].wallTop) yield return (x, y - 1);
            if (y < maze.Height - 2 && !maze.grid[y + 1][x].wallTop) yield return (x, y + 1);
        }
    }

    public class GameTests {
        [Fact]
        public void StartShowsTitlePageInA660x510ViewWithTheAdScreenOverIt() {
            // With the bridge off the in-game ad covers the title page.
            var view = Game.Start(enableHtmlAccess: false);

            Assert.Same(view, ViewControl.CurrentView);
            Assert.Equal((660.0, 510.0), (view.Width, view.Height));
            Assert.Equal(new[] { typeof(TitlePage), typeof(AdvertisingSuppliment) }, Game.Screen);
            Assert.IsType<ValbetoCard>(((AdvertisingSuppliment)view.RootCanvas.Children[1]).Card);
        }

        [Fact]
        public void InGameAdGivesWayToTheTitlePageWhenItsStoryboardEndsOrItsMenuButtonIsClicked() {
            Game.Start(enableHtmlAccess: false);
            // The ad's storyboard completes after 3900 ms and by 4900 ms; the two waits bracket
            // it.
            Plugin.Wait(3900);
            Assert.Contains(typeof(AdvertisingSuppliment), Game.Screen);
            Plugin.Wait(1000);
            Assert.Equal(new[] { typeof(TitlePage) }, Game.Screen);

            // A new start gives a fresh clock, so the first game's storyboards never complete.
            Game.Start(enableHtmlAccess: false);
            Assert.True(Plugin.Click("ButtonMenu"));
            Plugin.Wait(500);
            Assert.Equal(new[] { typeof(TitlePage) }, Game.Screen);
            Plugin.Click("ButtonEasy");
            Plugin.Wait(4000);
            Assert.Equal(new[] { typeof(MazePage) }, Game.Screen);
        }

        [Theory]
        [InlineData("ButtonEasy", 17, 17, 660, 510)]
        [InlineData("ButtonModerate", 22, 17, 660, 510)]
        [InlineData("ButtonChallenging", 35, 30, 1050, 900)]
        [InlineData("ButtonInsane", 45, 40, 1350, 1200)]
        public void DifficultyButtonsOpenAMazeOfTheirSize(string button, int columns, int rows, double width, double height) {
            Game.Start();
            Plugin.Click(button);
            // 500 ms lets the page fade finish and the old pages go.
            Plugin.Wait(500);

            var page = Game.Maze;
            var walls = Game.Walls(page);
            Assert.Equal((width, height), (page.Width, page.Height));
            // The rightmost wall's left edge is 14 + 30 × (columns − 1). Easy's 17 columns put it
            // at 494, and (494 − 14) / 30 + 1 = 17.
            Assert.Equal(columns, (walls.Max(Canvas.GetLeft) - 14) / 30 + 1);
            Assert.Equal(rows, (walls.Max(Canvas.GetTop) - 14) / 30 + 1);
        }

        [Fact]
        public void InstructionsOpenFromTheTitlePageAndTheirMenuButtonReturns() {
            Game.Start();
            Plugin.Click("ButtonInstructions");
            Plugin.Wait(500);
            Assert.Equal(new[] { typeof(Instructions) }, Game.Screen);

            Plugin.Click("ButtonMenu");
            Plugin.Wait(500);
            Assert.Equal(new[] { typeof(TitlePage) }, Game.Screen);
        }

        [Fact]
        public void NavigateFadesTheNewPageInThenDisablesAndRemovesTheOldOnes() {
            var view = Game.Start(enableHtmlAccess: false);
            var title = (TitlePage)view.RootCanvas.Children[0];
            var ad = (AdvertisingSuppliment)view.RootCanvas.Children[1];
            Plugin.Click("ButtonMenu");

            var newest = (TitlePage)view.RootCanvas.Children[2];
            Assert.True(view.InTransition);
            Assert.Same(view.TranGradientBrush, newest.OpacityMask);
            Plugin.Wait(500);

            Assert.False(view.InTransition);
            Assert.Equal(new UIElement[] { newest }, view.RootCanvas.Children);
            Assert.Null(newest.OpacityMask);
            Assert.False(title.IsEnabled || ad.IsEnabled);
            Assert.True(newest.IsEnabled);
        }

        [Fact]
        public void AdBannerGoesBesideThePluginAndNoInGameAdShows() {
            Game.Start();

            string host = HtmlPage.Plugin.Parent.ToString();
            // The banner div goes into the plugin's host div just before its object element.
            Assert.Matches("^<div[^>]*><div id=\"RBMAd\"><!--Ad--><div.*</div><object id=\"silverlightControl\"", host);
            Assert.Equal(new[] { typeof(TitlePage) }, Game.Screen);
        }

        [Fact]
        public void InGameAdShowsWhenABannerIsAlreadyOnThePageOrThePluginHasNoId() {
            Game.Start();
            // A second start on the same page adds no banner and shows the in-game ad.
            Plugin.Start(new App());
            Assert.Equal(new[] { typeof(TitlePage), typeof(AdvertisingSuppliment) }, Game.Screen);
            // Split gives one piece past each occurrence, so one piece left means one banner.
            Assert.Single(HtmlPage.Plugin.Parent.ToString().Split("RBMAd").Skip(1));

            Plugin.LoadPage(true);
            HtmlPage.Plugin.Id = null;
            Plugin.Start(new App());
            Assert.Equal(new[] { typeof(TitlePage), typeof(AdvertisingSuppliment) }, Game.Screen);
            Assert.Null(HtmlPage.Document.GetElementById("RBMAd"));
        }

        [Fact]
        public void HandlersExceptionIsReportedToThePageAndTheGameGoesOn() {
            var console = new StringWriter();
            var error = Console.Error;
            Console.SetError(console);
            try {
                Game.Start();
                Plugin.KeyDown((Key)300);
                // This is IndexOutOfRangeException's message, sent to the page as script and
                // written to standard error by HtmlWindow.Eval. The run going on shows the
                // exception was marked handled.
                Assert.StartsWith("console: throw new Error(\"Unhandled Error in Silverlight 2 Application Index was outside", console.ToString());

                Game.Start(enableHtmlAccess: false);
                console.GetStringBuilder().Clear();
                Plugin.KeyUp((Key)300);
                // With the bridge off nothing reaches the console, and KeyUp returning still shows
                // the exception was handled.
                Assert.Equal("", console.ToString());
            } finally {
                Console.SetError(error);
            }
        }
    }
}
