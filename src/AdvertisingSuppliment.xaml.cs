using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace MelmeVex {
    public partial class AdvertisingSuppliment : UserControl {

        

        public AdvertisingSuppliment() {

            InitializeComponent();
            // Subscribe before Begin so the completion is not missed.
            this.levelStoryboard.Completed += levelStoryboard_Completed;
            this.levelStoryboard.Begin();
        }

        /// <summary>
        /// Called when the initial dialog animation finishes
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void levelStoryboard_Completed(object sender, System.EventArgs e) {

            // The ad screen ends when its animation ends, and the title page replaces it.
            ViewControl.CurrentView.Navigate(new TitlePage());
        }


        /// <summary>
        /// Called when the menu button is pushed to return to the menu
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ButtonMenu_Click(object sender, RoutedEventArgs e) {
            // Lets the player skip the remaining animation; stopping it keeps its end from navigating again.
            this.levelStoryboard.Stop();
            ViewControl.CurrentView.Navigate(new TitlePage());
        }
    }
}
