using System;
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
        public static View Start(bool enableHtmlAccess = true) {
            Plugin.LoadPage(enableHtmlAccess);
            Plugin.Start(new App());
            return (View)Application.Current.RootVisual;
        }

        public static Type[] Screen => ViewControl.CurrentView.RootCanvas.Children.Select(page => page.GetType()).ToArray();

        public static MazePage Maze => ViewControl.CurrentView.RootCanvas.Children.OfType<MazePage>().Single();

        public static Rectangle[] Walls(MazePage page) => page.mainGrid.Children.OfType<Rectangle>().Where(r => r != page.target).ToArray();
    }

    public class GameTests {
        [Fact]
        public void StartShowsTitlePageInA660x510ViewWithTheAdScreenOverIt() {
            var view = Game.Start(enableHtmlAccess: false);

            Assert.Same(view, ViewControl.CurrentView);
            Assert.Equal((660.0, 510.0), (view.Width, view.Height));
            Assert.Equal(new[] { typeof(TitlePage), typeof(AdvertisingSuppliment) }, Game.Screen);
            Assert.IsType<ValbetoCard>(((AdvertisingSuppliment)view.RootCanvas.Children[1]).Card);
        }
    }
}
