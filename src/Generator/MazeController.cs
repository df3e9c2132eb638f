/*
 * Builds a grid maze by carving passages with a randomized depth-first backtracker and then
 * framing it with one extra column and row. GenerateMaze creates an inner grid one cell smaller
 * each way. RecursiveBacktrackGenerator clears walls on the shared Cell objects in place, and
 * AddMazeBorder then grows the grid to the requested size. GetLineList flattens the result to top
 * and left wall flags; two flags per cell are enough because carving clears each shared wall on
 * both cells.
 */
using System;
using System.Collections.Generic;

namespace MelmeVex.Generator
{
    public class MazeController
    {
        public static Random random = new Random();
        
        static void Main(string[] args)
        {
            GenerateMaze(25, 25);
        }

        /// <summary>
        /// Width and height must be at least 2; smaller values leave the inner grid empty, and the
        /// generator's first grid lookup throws. For 25 by 25 the carved part is 24 by 24, and the
        /// border adds column 24 and row 24.
        /// </summary>
        public static Maze GenerateMaze(int width, int height)
        {
            Maze maze = new Maze(width-1, height-1);
            maze = RecursiveBacktrackGenerator(maze);
            maze = AddMazeBorder(maze);
            return maze;
        }

        /// <summary>
        /// Emits the top flag and then the left flag for each cell, row by row (grid[y][x]). So
        /// cell (x, y) sits at index 2 × (y × Width + x), and a 25 by 25 maze gives 1250 entries.
        /// The border cells supply the outer right and bottom edges that these two flags cannot
        /// show.
        /// </summary>
        public static List<bool> GetLineList(Maze maze)
        {
            List<bool> lineList = new List<bool>();

            foreach (List<Cell> columnList in maze.grid)
            {
                foreach (Cell cell in columnList)
                {
                    lineList.Add(cell.wallTop);
                    lineList.Add(cell.wallLeft);
                }
            }

            return lineList;
        }

        /// <summary>
        /// The appended right-hand cells carry only a left wall, and the new bottom row carries
        /// only top walls; together they draw the outer right and bottom edges. Width and Height
        /// grow only after both loops. So for a 24 by 24 inner grid, the new cells sit at x = 24
        /// and in row y = 24.
        /// </summary>
        public static Maze AddMazeBorder(Maze maze)
        {
            for (int i = 0; i < maze.Height; i++)
            {
                Cell cell = new Cell(maze.Width, i);
                cell.wallLeft = true;
                cell.wallBottom = false;
                cell.wallRight = false;
                cell.wallTop = false;

                maze.grid[i].Add(cell);
            }

            List<Cell> targetRow = new List<Cell>();

            for (int i = 0; i < maze.Width; i++)
            {
                Cell cell = new Cell(i, maze.Height);
                cell.wallLeft = false;
                cell.wallBottom = false;
                cell.wallRight = false;
                cell.wallTop = true;

                targetRow.Add(cell);                
            }

            maze.Height++;
            maze.Width++;
            
            // The corner cell closes the new last row, at the last column and row of the grown maze.
            targetRow.Add(new Cell(maze.Width - 1, maze.Height - 1) 
            { 
                wallBottom = false, 
                wallLeft = false, 
                wallTop = false, 
                wallRight = false 
            });

            maze.grid.Add(targetRow);

            return maze;
        }

        /// <summary>
        /// Each pass peeks at the top of the stack. It steps to a random unvisited neighbor and
        /// removes the wall between them, or pops the stack at a dead end. cellCount counts the
        /// unvisited cells, so the loop stops once every cell is reached, without draining the
        /// stack.
        /// </summary>
        public static Maze RecursiveBacktrackGenerator(Maze maze)
        {
            List<Cell> cellStack = new List<Cell>();

            int cellCount = maze.Width * maze.Height;

            // One fifth of the width, rounded down: 4 for a 24-wide grid, and 0 for widths below
            // 5.
            maze.StartingX = Convert.ToInt32(Math.Floor((double)maze.Width / 5));
            maze.StartingY = 0;

            maze.grid[maze.StartingY][maze.StartingX].visited = true;
            cellStack.Add(maze.grid[maze.StartingY][maze.StartingX]);
            cellCount--;
            

            while (cellCount > 0)
            {
                Cell currentCell = cellStack[cellStack.Count-1];

                List<Cell> cellNeighbors = GetUnvisitedNeighbors(maze, currentCell);

                if (cellNeighbors.Count > 0)
                {
                    Cell nextCell = PickRandomCell(cellNeighbors);

                    // Neighbors differ by one step on a single axis, so exactly one of these flags
                    // holds. For example, current x = 5 and next x = 4 give a difference of 1,
                    // which is a move left.
                    bool isLeft = currentCell.PositionX - nextCell.PositionX == 1;
                    bool isRight = currentCell.PositionX - nextCell.PositionX == -1;
                    bool isUp = currentCell.PositionY - nextCell.PositionY == 1;
                    bool isDown = currentCell.PositionY - nextCell.PositionY == -1;

                    // Both cells are updated because GetLineList reads only each cell's own top
                    // and left flags, so the side it reads must be cleared.
                    if (isLeft)
                    {
                        currentCell.wallLeft = false;
                        nextCell.wallRight = false;
                    }
                    else if (isRight)
                    {
                        currentCell.wallRight = false;
                        nextCell.wallLeft = false;
                    }
                    else if (isUp)
                    {
                        currentCell.wallTop = false;
                        nextCell.wallBottom = false;
                    }
                    else if (isDown)
                    {
                        currentCell.wallBottom = false;
                        nextCell.wallTop = false;
                    }

                    nextCell.visited = true;
                    maze.grid[nextCell.PositionY][nextCell.PositionX] = nextCell;
                    cellStack.Add(nextCell);
                    cellCount--;
                }
                else
                {
                    // Dead end: popping returns to the previous cell on the path so its remaining
                    // neighbors can be tried.
                    cellStack.RemoveAt(cellStack.Count - 1);
                }
            }

            return maze;
        }

        /// <summary>
        /// Checks left, right, up and down, in that order, bounded by the maze's current Width and
        /// Height. An empty result marks a dead end.
        /// </summary>
        public static List<Cell> GetUnvisitedNeighbors(Maze maze, Cell cell)
        {
            List<Cell> neighborList = new List<Cell>();
            Cell next;

            if (cell.PositionX > 0)
            {                
                next = maze.grid[cell.PositionY][cell.PositionX - 1];

                if (next.visited == false)
                {
                    neighborList.Add(next);
                }
            }

            if (cell.PositionX < maze.Width-1)
            {
                next = maze.grid[cell.PositionY][cell.PositionX + 1];

                if (next.visited == false)
                {
                    neighborList.Add(next);
                }
            }

            if (cell.PositionY > 0)
            {
                next = maze.grid[cell.PositionY - 1][cell.PositionX];

                if (next.visited == false)
                {
                    neighborList.Add(next);
                }
            }

            if (cell.PositionY < maze.Height-1)
            {
                next = maze.grid[cell.PositionY + 1][cell.PositionX];

                if (next.visited == false)
                {
                    neighborList.Add(next);
                }
            }

            return neighborList;
        }

        /// <summary>
        /// Next excludes its upper bound, so the index stays within 0..Count-1. An empty list
        /// throws instead of being indexed.
        /// </summary>
        public static Cell PickRandomCell(List<Cell> cells)
        {
            if (cells.Count == 0)
            {
                throw new ArgumentException("cells");
            }

            return cells[random.Next(0, cells.Count)];
        }
    }


    /// <summary>
    /// grid[y][x] is a list of rows, each filled with fully walled cells whose positions match
    /// their indexes.
    /// </summary>
    public class Maze
    {
        public int Width = 0;
        public int Height = 0;
        public int StartingX = 0;
        public int StartingY = 0;
        public int EndingX = 0;
        public int EndingY = 0;
        public List<List<Cell>> grid = new List<List<Cell>>();

        public Maze(int mazeWidth, int mazeHeight)
        {
            Width = mazeWidth;
            Height = mazeHeight;

            for (int rowIterator = 0; rowIterator < mazeHeight; rowIterator++)
            {
                List<Cell> row = new List<Cell>();

                for (int cellIterator = 0; cellIterator < mazeWidth; cellIterator++ )
                {
                    row.Add(new Cell(cellIterator, rowIterator));   
                }

                grid.Add(row);
            }
        }
    }

    public class Cell
    {
        public int PositionX;
        public int PositionY;
        public bool wallTop = true;
        public bool wallRight = true;
        public bool wallBottom = true;
        public bool wallLeft = true;        
        public bool visited = false;

        public Cell(int positionX, int positionY)
        {
            PositionX = positionX;
            PositionY = positionY;
        }
    }

}
