/*
 * Runs a maze level: it draws walls built by the generator, then ticks every 25 ms by restarting
 * an empty storyboard from its Completed handler. On each tick, pageTimer turns held keys into
 * pending movement and checks whether the player has reached the target. moveObjects then applies
 * that movement one axis at a time against nearby walls, scrolls the page and queues a one-pixel
 * centering nudge. Reaching the target starts a 120-tick growth animation before the page returns
 * to the title page.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using System.Collections.Generic;

namespace MelmeVex
{
    public partial class MazePage : UserControl
    {
        private Maze maze;
        private int borderOffset = 15;
        private Storyboard _gameLoop = new Storyboard();
        private bool autoCenterEnabled = true;
        private int xPosition = 0;
        private int yPosition = 4;
        private int xModifier = 0;
        private int yModifier = 0;
        private int movementSpeed = 4;
        private int cellWidth = 30;
        private bool isLevelCompleted = false;
        /// <summary>
        /// 120 ticks of 25 ms, about three seconds of growth before leaving.
        /// </summary>
        private int ticksLeftUntilLevelExit = 120;
        private int columns = 35;
        private int rows = 19;
        private bool isRunning = true;

        public MazePage(int pColumns, int pRows)
        {            
            InitializeComponent();
            columns = pColumns;
            rows = pRows;
            // Starts the player in the top row's last carved column, opposite the target at the
            // top-left cell. For 35 columns this gives 33 × 30 + 5 + 15 = 1010.
            xPosition = (columns - 2) * cellWidth + 5 + borderOffset;
            yPosition += borderOffset;

            setupMaze();
            InitializeControls();            
            this.Focus();
            _gameLoop.Begin();
        }

        /// <summary>
        /// View disables a page when a transition away from it ends. Removing the Completed handler
        /// then stops pageTimer from restarting the storyboard, which ends the loop.
        /// </summary>
        private void MazePage_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (this.IsEnabled == false)
            {
                _gameLoop.Completed -= new EventHandler(pageTimer);
                this.IsEnabledChanged -= new DependencyPropertyChangedEventHandler(MazePage_IsEnabledChanged);
            }
            else
            {
                InitializeControls();
            }
        }

        private void InitializeControls()
        {
            player.Width = 15.0;
            player.Height = 15.0;
            target.Width = 20.0;
            target.Height = 20.0;

            _gameLoop.Duration = TimeSpan.FromMilliseconds(25);
            _gameLoop.Completed += new EventHandler(pageTimer);
            this.IsEnabledChanged += new DependencyPropertyChangedEventHandler(MazePage_IsEnabledChanged);
        }

        public void setupMaze()
        {
            player.SetValue(Canvas.LeftProperty, Convert.ToDouble(xPosition));
            player.SetValue(Canvas.TopProperty, Convert.ToDouble(yPosition));

            target.SetValue(Canvas.LeftProperty, Convert.ToDouble(borderOffset));
            target.SetValue(Canvas.TopProperty, Convert.ToDouble(borderOffset));

            this.Width = columns * cellWidth;
            this.Height = rows * cellWidth;

            if (this.Width < ViewControl.screenWidth)
                this.Width = ViewControl.screenWidth;
            if (this.Height < ViewControl.screenHeight)
                this.Height = ViewControl.screenHeight;

            // The generated maze has exactly columns by rows cells. The resulting Lines rectangles
            // are drawn here and are also the obstacles tested in moveObjects.
            List<bool> lineList = Generator.MazeController.GetLineList(Generator.MazeController.GenerateMaze(columns, rows));
            maze = Maze.GetMaze(lineList, columns, rows, cellWidth, cellWidth, borderOffset);

            foreach (Rectangle mazeLine in maze.Lines)
                mainGrid.Children.Add(mazeLine);
        }

        private void pageTimer(object sender, EventArgs e)
        {
            // Opens the menu only outside a transition and only while RootCanvas holds just this
            // page, so a second menu is never stacked on an open one.
            if (KeyState.GetKeyPressed(Key.Escape) &&
                ViewControl.CurrentView.InTransition == false)
            {
                if (ViewControl.CurrentView.RootCanvas.Children.Count <= 1)
                {
                    showMenu();
                }
            }

            if (KeyState.GetKeyPressed(Key.F))
            {
                Application.Current.Host.Content.IsFullScreen = true;
            }

            if (KeyState.GetKeyPressed(Key.S))
            {
                Application.Current.Host.Content.IsFullScreen = true;
            }

            // Opposite keys cancel each other out; moveObjects applies the sum and clears it.
            if (isRunning)
            {
                if (KeyState.GetKeyHeld(Key.Down))
                {
                    yModifier += movementSpeed;
                }

                if (KeyState.GetKeyHeld(Key.Up))
                {
                    yModifier -= movementSpeed;
                }

                if (KeyState.GetKeyHeld(Key.Left))
                {
                    xModifier -= movementSpeed;
                }

                if (KeyState.GetKeyHeld(Key.Right))
                {
                    xModifier += movementSpeed;
                }

                // While this is true, moveObjects runs the growth animation instead of moving the
                // player.
                this.isLevelCompleted = Collision.CheckCollision(target, player);

                if (isLevelCompleted && ticksLeftUntilLevelExit <= 0)
                {                                        
                    // The loop keeps ticking until View disables this page; isRunning only stops
                    // input and the target check.
                    ViewControl.CurrentView.Navigate(new TitlePage());
                    isRunning = false;
                }
            }

            moveObjects();
            _gameLoop.Begin();
        }


        /// <summary>
        /// Uses a square window: keeps rectangles whose top-left corner is within maxDistance of
        /// the point on both axes. As moveObjects calls it at the start, that distance is 45
        /// pixels.
        /// </summary>
        protected List<Rectangle> getCloseObstacles(double xPosition, double yPosition, double maxDistance, List<Rectangle> obstacles)
        {
            List<Rectangle> returnMe = new List<Rectangle>();


            foreach (Rectangle r in obstacles)
            {
                if (Math.Abs(xPosition - (double)r.GetValue(Canvas.LeftProperty)) <= maxDistance &&
                        Math.Abs(yPosition - (double)r.GetValue(Canvas.TopProperty)) <= maxDistance)
                {
                    returnMe.Add(r);
                }
            }

            return returnMe;
        }


        protected void moveObjects()
        {
            if (this.isLevelCompleted && ticksLeftUntilLevelExit > 0)
            {
                this.runLevelCompleteAnimation();
            }
            else if (xModifier != 0 || yModifier != 0)
            {
                // The axes are tested separately so the player slides along a wall: a blocked axis
                // keeps its old value while the other axis still moves.
                int newXPos = xPosition + xModifier;
                int newYPos = yPosition + yModifier;

                // The element itself is moved to each trial position because CheckCollision takes
                // elements, not coordinates.
                this.setPlayerPosition(newXPos, yPosition);
                // Walls are checked only outside the safe middle of a cell; inside it, both
                // collision flags stay false.
                bool nearWall = inCollisionArea(newXPos, newYPos);

                bool horizontalCollision = false;

                List<Rectangle> closestObstacles = new List<Rectangle>();

                if (nearWall)
                {
                    closestObstacles = getCloseObstacles(newXPos, newYPos, player.Width + cellWidth, maze.Lines);
                }

                int closestCount = closestObstacles.Count;
                for (int i = 0; i < closestCount && !horizontalCollision && nearWall; i++)
                {
                    Rectangle r = closestObstacles[i];
                    horizontalCollision = Collision.CheckCollision(r, player);
                }



                this.setPlayerPosition(xPosition, newYPos);

                bool verticalCollision = false;

                for (int i = 0; i < closestCount && !verticalCollision && nearWall; i++)
                {
                    Rectangle r = closestObstacles[i];
                    verticalCollision = Collision.CheckCollision(r, player);
                }



                if (!horizontalCollision)
                {
                    xPosition = newXPos;
                }

                if (!verticalCollision)
                {
                    yPosition = newYPos;
                }

                // After this reset, centerPlayer may add a one-pixel nudge, which the next tick
                // applies together with any key input.
                this.setPlayerPosition(xPosition, yPosition);
                xModifier = 0;
                yModifier = 0;

                this.alignScreenViewscreen();
            }

            if (autoCenterEnabled)
            {
                centerPlayer();
            }
        }  

        /// <summary>
        /// On each axis that is more than one pixel off, nudges the pending move by one pixel
        /// toward the centre of the current cell. At the start, x gives 1010 - 15 + 7 = 1002
        /// against a cell centre of 33 × 30 + 15 = 1005, so xModifier rises. y gives 11 against 15,
        /// so yModifier rises too.
        /// </summary>
        protected void centerPlayer()
        {
            int playerXCenter = xPosition - borderOffset + Convert.ToInt32(System.Math.Floor(player.Width / 2)) + xModifier;
            int playerYCenter = yPosition - borderOffset + Convert.ToInt32(System.Math.Floor(player.Height / 2)) + yModifier;

            int cellXCenter = Convert.ToInt32(Math.Floor((double)(playerXCenter / cellWidth))) * cellWidth + (cellWidth / 2);
            int cellYCenter = Convert.ToInt32(Math.Floor((double)(playerYCenter / cellWidth))) * cellWidth + (cellWidth / 2);

            if (playerXCenter - cellXCenter > 1) xModifier--;
            if (playerXCenter - cellXCenter < -1) xModifier++;

            if (playerYCenter - cellYCenter > 1) yModifier--;
            if (playerYCenter - cellYCenter < -1) yModifier++;
        }

        private void showMenu()
        {
            if (ViewControl.CurrentView.RootCanvas.Children.Count <= 1)
            {
                ModalMenu menu = new ModalMenu();
                ViewControl.CurrentView.ShowModal(menu);
            }
        }


        /// <summary>
        /// Grows the player by 6 percent per tick while counting down the exit delay.
        /// </summary>
        private void runLevelCompleteAnimation()
        {
            ticksLeftUntilLevelExit--;            
            player.Width += player.Width * 0.06;
            player.Height += player.Height * 0.06;
        }

        private void setPlayerPosition(double x, double y)
        {
            player.SetValue(Canvas.LeftProperty, x);
            player.SetValue(Canvas.TopProperty, y);
        }

        /// <summary>
        /// Scrolls by setting the page's own position so the player sits at screen centre, clamped
        /// so no gap shows at any edge. Take an 800-wide screen, a 1050-wide page and xPosition
        /// 1010. Then left = 400 - 1010 = -610 would expose 360 pixels past the right edge, so left
        /// becomes 800 - 1050 = -250.
        /// </summary>
        private void alignScreenViewscreen()
        {
            double left = (ViewControl.screenWidth / 2.0) - xPosition;
            double top = (ViewControl.screenHeight / 2.0) - yPosition;

            if (left > 0) left = 0;
            if (this.Width <= ViewControl.screenWidth) left = 0;            

            if ((ViewControl.screenWidth - left) > this.Width && left < 0)
            {
                left = ViewControl.screenWidth - this.Width;                
            }

            this.SetValue(Canvas.LeftProperty, left);

            if (top > 0) top = 0;

            if (this.Height <= ViewControl.screenHeight) top = 0;

            if ((ViewControl.screenHeight - top) > this.Height && top < 0)
            {
                top = ViewControl.screenHeight - this.Height;
            }

            this.SetValue(Canvas.TopProperty, top);
        }

        /// <summary>
        /// Returns true when the player's centre is more than (cellWidth - size) / 2 - 2 pixels
        /// from its cell centre on x, or failing that on y. For a 15-pixel player that limit is 5.5
        /// pixels. The start position is 3 and 4 pixels off, so no wall check is needed there.
        /// </summary>
        private bool inCollisionArea(double playerXPosition, double playerYPosition)
        {
            bool inRange = false;
            double playerXCenter = playerXPosition + Math.Floor(player.Width / 2);
            double playerYCenter = playerYPosition + Math.Floor(player.Height / 2);

            int gridXCenter = (Convert.ToInt32(Math.Floor(playerXCenter / cellWidth)) * cellWidth) + (cellWidth / 2) + borderOffset;
            int gridYCenter = (Convert.ToInt32(Math.Floor(playerYCenter / cellWidth)) * cellWidth) + (cellWidth / 2) + borderOffset;

            if (Math.Abs(playerXCenter - gridXCenter) > ((cellWidth - player.Width) / 2) - 2)
            {
                inRange = true;
            }
            else
            {
                if (Math.Abs(playerYCenter - gridYCenter) > ((cellWidth - player.Height) / 2) - 2)
                {
                    inRange = true;
                }
            }

            return inRange;
        }
    }
}
