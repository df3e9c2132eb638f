using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace MelmeVex {
    public partial class TitlePage : UserControl {
        public TitlePage() {
            InitializeComponent();
        }


        /// <summary>
        /// Called when the easy button is pushed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ButtonEasy_Click(object sender, RoutedEventArgs e) {
            // Each difficulty passes a larger pair of maze dimensions to MazePage, from 17x17 for
            // easy up to 45x40 for insane.
            ViewControl.CurrentView.Navigate(new MazePage(17,17));
        }

        /// <summary>
        /// Called when the moderate button is pushed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ButtonModerate_Click(object sender, RoutedEventArgs e) {
            ViewControl.CurrentView.Navigate(new MazePage(22, 17));
        }


        /// <summary>
        /// Called when the challenging button is pushed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ButtonChallenging_Click(object sender, RoutedEventArgs e) {
            ViewControl.CurrentView.Navigate(new MazePage(35, 30));
        }


        /// <summary>
        /// Called when the insane button is pushed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ButtonInsane_Click(object sender, RoutedEventArgs e) {
            ViewControl.CurrentView.Navigate(new MazePage(45, 40));
        }

        /// <summary>
        /// Called when the instructions button is pushed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ButtonInstructions_Click(object sender, RoutedEventArgs e) {
            // Navigate swaps pages, so this page is not kept.
            ViewControl.CurrentView.Navigate(new Instructions());
        }
    }
}
