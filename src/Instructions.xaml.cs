/*
 * Code-behind for an instructions screen; its menu button has the current View navigate to a fresh
 * TitlePage.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace MelmeVex
{
    public partial class Instructions : UserControl
    {
        public Instructions()
        {
            InitializeComponent();            
        }

        private void ButtonMenu_Click(object sender, RoutedEventArgs e)
        {
            ViewControl.CurrentView.Navigate(new TitlePage());
        }

    }
}
