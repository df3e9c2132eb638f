using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace MelmeVex
{
    public partial class ModalMenu : UserControl
    {

        public ModalMenu()
        {
            // Required to initialize variables
            InitializeComponent();

            // Positioning uses this.Width and this.Height, so it must follow InitializeComponent,
            // which loads those sizes from XAML.
            alignScreenViewpoint();
        }


        private void Restart_Click(object sender, RoutedEventArgs e)
        {
            // Restart discards the current game by building a fresh title page.
            ViewControl.CurrentView.Navigate(new TitlePage());
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {

            // Resume only removes the overlay, so the page under it keeps its state.
            ViewControl.CurrentView.HideModal(this);
        }


        /// <summary>
        /// Will set the canvas x and y properties so that the modal menu
        /// stays snug in the viewable area of the active window
        /// </summary>
        private void alignScreenViewpoint()
        {
            // Centres the menu in the view. For example, a screen width of 660 and a menu width of
            // 300 give left = 330 - 150 = 180.
            double left = (ViewControl.screenWidth / 2) - (this.Width / 2);
            double top = (ViewControl.screenHeight / 2) - (this.Height / 2);

            if (ViewControl.screenWidth - left > this.Width && left < 0) {
                left = ViewControl.screenWidth - this.Width;
            }
            if (ViewControl.screenHeight - top > this.Height && top < 0) {
                top = ViewControl.screenHeight - this.Height;
            }
            this.SetValue(Canvas.LeftProperty, left);
            this.SetValue(Canvas.TopProperty, top);

        }

    }
}
