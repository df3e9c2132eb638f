/*
 * Tests whether two Canvas-placed elements overlap, treating each one's Canvas.Left, Canvas.Top,
 * Width and Height as an axis-aligned rectangle.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Windows.Shapes;

namespace MelmeVex
{
    public class Collision
    {


        public static bool CheckCollision(Shape control2, Ellipse control1)
        {


            Rect rect1 = new Rect(
 Canvas.GetLeft(control1),
Canvas.GetTop(control1),
 control1.Width,
control1.Height);


            Rect rect2 = new Rect(
 Canvas.GetLeft(control2),
Canvas.GetTop(control2),
 control2.Width,
control2.Height);

            // Intersect overwrites rect1 with the overlap, or with Rect.Empty when there is none,
            // so rect1 no longer holds control1's bounds.
            rect1.Intersect(rect2);

            if (rect1 == Rect.Empty)
                return false;
            else
                return true;


        }

        /// <summary>
        /// Same overlap test as CheckCollision, for any two FrameworkElements.
        /// </summary>
        public static bool CheckSafeZone(FrameworkElement control1, FrameworkElement safeZone)
        {

            Rect rect1 = new Rect(
  Canvas.GetLeft(control1),
Canvas.GetTop(control1),
 control1.Width,
control1.Height);


            Rect rect2 = new Rect(
 Canvas.GetLeft(safeZone),
Canvas.GetTop(safeZone),
 safeZone.Width,
safeZone.Height);

            rect1.Intersect(rect2);
            return rect1 != Rect.Empty;

        }

    }
}
