/*
 * Global access point for the active View and the screen size, held in static fields with plain
 * get and set. View uses the size for its clip, and MazePage uses it for sizing and scrolling. The
 * view starts null and the sizes start at zero until they are set.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace MelmeVex    
{    
    public static class ViewControl
    {
        static View currentView;
        static double width;
        static double height;

        public static View CurrentView
        {
            get
            {
                return currentView;
            }
            set
            {
                currentView = value;
            }
        }

        public static double screenWidth
        {
            get
            {
                return width;
            }
            set
            {
                width = value;
            }
        }

        public static double screenHeight
        {
            get
            {
                return height;
            }
            set
            {
                height = value;
            }
        }
    }    
}
