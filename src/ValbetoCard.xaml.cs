/*
 * Code-behind for a user control that only loads its XAML content.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace MelmeVex
{
    public partial class ValbetoCard : UserControl
    {
        public ValbetoCard()
        {
            InitializeComponent();
        }                
    }
}
