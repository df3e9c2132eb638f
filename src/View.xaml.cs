/*
 * Hosts the game's pages on RootCanvas and switches between them under a gradient opacity mask.
 * Navigate adds the new page on top and starts TransTimeline. When the timeline completes, the
 * handler disables and removes every page below the top one. InTransition stays true in between,
 * and MazePage checks it before opening its menu. Modals are just extra children of RootCanvas, so
 * pages treat a child count above one as an open modal.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace MelmeVex
{
    public partial class View : UserControl
    {
        public bool InTransition = false;

        public View(double width, double height)
        {
            this.Width = width;
            this.Height = height;
            InitializeComponent();
            KeyUp += KeyState.OnKeyUp;
            this.KeyDown += KeyState.OnKeyDown;

            if (RootCanvas.Children.Count == 0)
            {
                Navigate(new TitlePage());
            }

            TransTimeline.Completed += new EventHandler(this.TransTimeline_Completed);

            RectangleGeometry rect = new RectangleGeometry();
            // The clip uses the screen size from ViewControl, so screenWidth and screenHeight must
            // be set before a View is built; otherwise the clip is empty and nothing shows.
            rect.Rect = new Rect(0, 0, ViewControl.screenWidth, ViewControl.screenHeight);
            this.RootCanvas.Clip = rect;
        }

        private void TransTimeline_Completed(object sender, EventArgs e)
        {
            for (int i = 0; i < RootCanvas.Children.Count; i++)
            {
                UIElement child = RootCanvas.Children[i];                
                child.OpacityMask = null;
            }

            TransTimeline.Stop();

            // i stays 0. Each pass disables and removes the bottom child, which also stops a
            // MazePage loop, until only the topmost page remains.
            for (int i = 0; i < RootCanvas.Children.Count - 1; )
            {
                UserControl old = RootCanvas.Children[i] as UserControl;
                old.IsEnabled = false;
                RootCanvas.Children.RemoveAt(i);
            }
            InTransition = false;
        }

        public void Navigate(UserControl newPage)
        {
            InTransition = true;
            this.RootCanvas.Children.Add(newPage);

            bool shouldAnimate = false;
            TransTimeline.Stop();

            for (int i = 0; i < RootCanvas.Children.Count; i++)
            {
                UIElement child = RootCanvas.Children[i];
                // The || binds tighter than ?:, so shouldAnimate is true only when another page is
                // present and this child is not the new page. The mask always goes on the new
                // page, never the old one. The very first page gets no mask, though the timeline
                // still runs.
                shouldAnimate =
                        RootCanvas.Children.Count <= 1 ||
                        child == newPage ? false : true;

                if (shouldAnimate)
                {
                    newPage.OpacityMask = TranGradientBrush;
                }
            }

            TransTimeline.Begin();
        }

        public void RemoveOtherPages(UserControl page)
        {
            for (int i = 0; i < RootCanvas.Children.Count; i++)
            {
                UIElement child = RootCanvas.Children[i];


                // i-- revisits the index that the removal shifted into. The count check keeps at
                // least one child, even if page is not present.
                if (RootCanvas.Children.Count > 1 && child != page)
                {
                    RootCanvas.Children.Remove(child);
                    i--;
                }
            }
        }

        public void ShowModal(UserControl modal)
        {
            if (this.RootCanvas.Children.Contains(modal) == false)
            {
                this.RootCanvas.Children.Add(modal);
            }
        }

        public void HideModal(UserControl modal)
        {
            if (this.RootCanvas.Children.Contains(modal))
            {
                this.RootCanvas.Children.Remove(modal);
            }
        }
    }
}
