/*
 * Turns a flat list of flags into black wall rectangles for a grid maze, ready to add to a Canvas.
 * GetMaze walks the grid row by row. Each cell owns two consecutive flags: the first adds a
 * horizontal wall along its top edge and the second a vertical wall along its left edge, both
 * starting at the cell's corner.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;

namespace MelmeVex
{
    public class Maze
    {
        /// <summary>
        /// Filled in grid order, with each cell's horizontal wall added before its vertical one.
        /// </summary>
        public List<Rectangle> Lines = new List<Rectangle>();

        public Maze() { }

        /// <summary>
        /// LinePattern needs at least rows*columns*2 entries, or the indexer throws.
        /// </summary>
        public static Maze GetMaze(
            List<bool> LinePattern,
            int columns,
            int rows,
            int rowSize,
            int columnSize,
            int offset)
        {
            Maze returnMaze = new Maze();

            for (int i = 0; i < rows; i++)
            {
                for (int j = 0; j < columns; j++)
                {
                    // With columnSize 20 and offset 5, column 3 starts at x 65.
                    double x = j * columnSize + offset;
                    double y = i * rowSize + offset;

                    Point point = new Point(x, y);

                    // With 4 columns, the cell at row 1, column 2 reads flags 12 and 13.
                    int arrayIndex = (i * columns + j) * 2;
                    int nextIndex = arrayIndex + 1;


                    bool hasHorizontalLine = LinePattern[arrayIndex];
                    bool hasVerticalLine = LinePattern[nextIndex];
                    if (hasHorizontalLine == true)
                    {

                        Rectangle horizontalLine = getHorizontalLine(columnSize, point);
                        returnMaze.Lines.Add(horizontalLine);
                    }

                    if (hasVerticalLine == true)
                    {
                        Rectangle verticalLine = getVerticalLine(rowSize, point);
                        returnMaze.Lines.Add(verticalLine);

                    }

                }
            }

            return returnMaze;
        }

        private static Rectangle getHorizontalLine(int columnSize, Point point)
        {
            Rectangle obj = new Rectangle();
            obj.StrokeThickness = 3;
            SolidColorBrush brush = new SolidColorBrush();
            brush.Color = Colors.Black;
            obj.Stroke = brush;
            obj.Fill = brush;

            obj.SetValue(Canvas.LeftProperty, point.X);
            // The 1 offset is to get rid of the ugly white dot that would appear.
            obj.SetValue(Canvas.TopProperty, point.Y - 1);
            // Spans a full cell, so neighbouring horizontal walls meet end to end.
            obj.Width = columnSize;
            obj.Height = 2;
            return obj;
        }

        private static Rectangle getVerticalLine(int rowSize, Point point)
        {


            Rectangle obj = new Rectangle();
            obj.StrokeThickness = 3;
            SolidColorBrush brush = new SolidColorBrush();
            brush.Color = Colors.Black;
            obj.Stroke = brush;
            obj.Fill = brush;

            // Shifted by 1 like the horizontal wall's top, so the 2-pixel bar straddles the grid
            // line.
            obj.SetValue(Canvas.LeftProperty, point.X - 1);
            obj.SetValue(Canvas.TopProperty, point.Y);
            obj.Width = 2;
            obj.Height = rowSize;
            return obj;

        }

    }
}
