/*
 * Lets the user drag a rectangle over an image shown in a window and returns its corners in image
 * pixel coordinates. The constructor loads the image and wires the canvas mouse handlers. A plain
 * drag draws a new selection (Shift keeps it square), and an Alt-drag moves the visible one.
 * Releasing a drawn selection asks for confirmation; on Yes, Start and End are set and the dialog
 * closes with DialogResult true. Canvas points become pixels through GetImagePixelPosition, which
 * scales by the ratio of bitmap pixels to the image's displayed size, while AdjustImageSize keeps
 * that displayed size fitted to the window.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using System.Runtime.CompilerServices;

namespace RenneZa.Common.Util
{
    public partial class SelecteImageArea : Window
    {
        /// <summary>
        /// Canvas point where the current drag began; both the Shift square and the reported start
        /// corner are anchored here.
        /// </summary>
        private Point startPoint;
        /// <summary>
        /// Pointer position and rectangle snapshot taken when an Alt-drag starts; moves are applied
        /// as offsets from these, so the rectangle keeps its size.
        /// </summary>
        private Point initialClickPoint;
        /// <summary>
        /// At most one of these flags is set at a time, because mouse-down takes one branch and
        /// mouse-up clears whichever is set.
        /// </summary>
        private bool isSelecting;
        private bool isMoving;
        private Rect currentSelectionRect;

        /// <summary>
        /// Image pixel corners of the confirmed selection; they stay at (0,0) unless the user
        /// answers Yes.
        /// </summary>
        public Point Start { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] private set; }
        public Point End { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] private set; }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public SelecteImageArea(string imagePath)
        {
            InitializeComponent();
            // The path is parsed as an absolute URI, so a relative path makes the Uri constructor
            // throw.
            DisplayedImage.Source = new BitmapImage(new Uri(imagePath));
            SelectionCanvas.MouseLeftButtonDown += SelectionCanvas_MouseLeftButtonDown;
            SelectionCanvas.MouseMove += SelectionCanvas_MouseMove;
            SelectionCanvas.MouseLeftButtonUp += SelectionCanvas_MouseLeftButtonUp;

            this.SizeChanged += MainWindow_SizeChanged;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void MainWindow_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            AdjustImageSize();
        }

        /// <summary>
        /// Fits the image inside the window and keeps its aspect ratio. For a 1000x500 window and
        /// an 800x600 image, the window ratio 2 exceeds 1.33, so the height becomes 500 and the
        /// width 500 x 1.33 = 667.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void AdjustImageSize()
        {
            if (DisplayedImage.Source is BitmapSource bitmapSource)
            {
                double windowAspectRatio = ActualWidth / ActualHeight;
                double imageAspectRatio = (double)bitmapSource.PixelWidth / bitmapSource.PixelHeight;

                if (windowAspectRatio > imageAspectRatio)
                {
                    DisplayedImage.Width = ActualHeight * imageAspectRatio;
                    DisplayedImage.Height = ActualHeight;
                }
                else
                {
                    DisplayedImage.Width = ActualWidth;
                    DisplayedImage.Height = ActualWidth / imageAspectRatio;
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SelectionCanvas_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Point clickPoint = e.GetPosition(SelectionCanvas);

            // With Alt held, the press starts a move of the existing rectangle, but only if one is
            // visible; otherwise an Alt-click does nothing.
            if (Keyboard.IsKeyDown(Key.LeftAlt) || Keyboard.IsKeyDown(Key.RightAlt))
            {
                if (SelectionRectangle.Visibility == Visibility.Visible)
                {
                    isMoving = true;
                    initialClickPoint = clickPoint;
                    currentSelectionRect = new Rect(Canvas.GetLeft(SelectionRectangle), Canvas.GetTop(SelectionRectangle), SelectionRectangle.Width, SelectionRectangle.Height);
                }
            }
            else
            {
                // Without Alt, any earlier rectangle is discarded and a zero-size one starts at
                // the click point.
                startPoint = clickPoint;
                SelectionRectangle.Visibility = Visibility.Visible;
                InfoTextBlock.Visibility = Visibility.Visible;
                Canvas.SetLeft(SelectionRectangle, startPoint.X);
                Canvas.SetTop(SelectionRectangle, startPoint.Y);
                SelectionRectangle.Width = 0;
                SelectionRectangle.Height = 0;
                isSelecting = true;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SelectionCanvas_MouseMove(object sender, MouseEventArgs e)
        {
            if (isSelecting)
            {
                Point currentPoint = e.GetPosition(SelectionCanvas);

                // Min and Abs normalize the rectangle, so dragging up or left still gives a
                // positive size with its top-left corner at x, y.
                double x = Math.Min(currentPoint.X, startPoint.X);
                double y = Math.Min(currentPoint.Y, startPoint.Y);
                double width = Math.Abs(currentPoint.X - startPoint.X);
                double height = Math.Abs(currentPoint.Y - startPoint.Y);

                // Shift cuts the longer side down to the shorter and keeps the square anchored at
                // the start point. From start (100,100) to (40,130), the width is 60 and the
                // height 30, so size is 30; because the drag went left, x becomes 70 while y stays
                // 100.
                if (Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift))
                {
                    double size = Math.Min(width, height);
                    width = height = size;

                    if (currentPoint.X < startPoint.X)
                    {
                        x = startPoint.X - size;
                    }
                    if (currentPoint.Y < startPoint.Y)
                    {
                        y = startPoint.Y - size;
                    }
                }

                Canvas.SetLeft(SelectionRectangle, x);
                Canvas.SetTop(SelectionRectangle, y);
                SelectionRectangle.Width = width;
                SelectionRectangle.Height = height;

                // The start and far corners are shown in image pixels, but width and height are
                // shown in canvas units as drawn.
                var startPixelPoint = GetImagePixelPosition(startPoint);
                var endPixelPoint = GetImagePixelPosition(new Point(x + width, y + height));

                InfoTextBlock.Text = $"起点: ({startPixelPoint.X:F0}, {startPixelPoint.Y:F0})\n" +
                                     $"终点: ({endPixelPoint.X:F0}, {endPixelPoint.Y:F0})\n" +
                                     $"宽度: {width:F0}\n" +
                                     $"高度: {height:F0}";

                Canvas.SetLeft(InfoTextBlock, currentPoint.X + 10);
                Canvas.SetTop(InfoTextBlock, currentPoint.Y - 30);
            }
            else if (isMoving)
            {
                Point currentPoint = e.GetPosition(SelectionCanvas);
                double dx = currentPoint.X - initialClickPoint.X;
                double dy = currentPoint.Y - initialClickPoint.Y;

                // Offsets are added to the snapshot taken at mouse-down, not to the last position,
                // so the rectangle follows the pointer without drifting.
                double newX = currentSelectionRect.X + dx;
                double newY = currentSelectionRect.Y + dy;

                Canvas.SetLeft(SelectionRectangle, newX);
                Canvas.SetTop(SelectionRectangle, newY);

                var startPixelPoint = GetImagePixelPosition(new Point(newX, newY));
                var endPixelPoint = GetImagePixelPosition(new Point(newX + currentSelectionRect.Width, newY + currentSelectionRect.Height));

                InfoTextBlock.Text = $"起点: ({startPixelPoint.X:F0}, {startPixelPoint.Y:F0})\n" +
                                     $"终点: ({endPixelPoint.X:F0}, {endPixelPoint.Y:F0})\n" +
                                     $"宽度: {currentSelectionRect.Width:F0}\n" +
                                     $"高度: {currentSelectionRect.Height:F0}";

                Canvas.SetLeft(InfoTextBlock, currentPoint.X + 10);
                Canvas.SetTop(InfoTextBlock, currentPoint.Y - 30);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SelectionCanvas_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (isSelecting)
            {
                isSelecting = false;
                // The rectangle's left and top alone don't tell which corner the drag ended at, so
                // comparing them with startPoint picks the corner opposite the start. A left edge
                // below startPoint.X means the drag went left, so the end x is that left edge;
                // otherwise it is the right edge.
                double left = Canvas.GetLeft(SelectionRectangle);
                double top = Canvas.GetTop(SelectionRectangle);
                Point endPoint = new Point(left < startPoint.X ? left : left + SelectionRectangle.Width, top < startPoint.Y ? top : top + SelectionRectangle.Height);

                var startPixelPoint = GetImagePixelPosition(startPoint);
                var endPixelPoint = GetImagePixelPosition(endPoint);

                // The rectangle is hidden before the question is asked; answering No leaves the
                // window open for a new selection and leaves Start and End unchanged.
                SelectionRectangle.Visibility = Visibility.Hidden;
                InfoTextBlock.Visibility = Visibility.Hidden;

                MessageBoxResult result = MessageBox.Show($"确定保留所选区域设置为账本页面上面吗？\n\n点坐标：{startPixelPoint}-{endPixelPoint}", "确认", MessageBoxButton.YesNo, MessageBoxImage.Question);
                if (result == MessageBoxResult.Yes)
                {
                    Start = startPixelPoint;
                    End = endPixelPoint;
                    // Setting DialogResult closes the window and is only allowed when the window
                    // was opened with ShowDialog.
                    DialogResult = true;
                    Close();
                }
               
            }
            else if (isMoving)
            {
                // Ending a move only clears the flag; no confirmation is shown.
                isMoving = false;
            }
        }

        /// <summary>
        /// Converts a canvas point to image pixels by scaling each axis by bitmap pixels over
        /// displayed size. A 1600-pixel-wide bitmap shown 800 wide gives a scale of 2, so canvas x
        /// 150 maps to pixel 300. Without a bitmap source it returns (0,0).
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private Point GetImagePixelPosition(Point point)
        {
            if (DisplayedImage.Source is BitmapSource bitmapSource)
            {
                double scaleX = bitmapSource.PixelWidth / DisplayedImage.ActualWidth;
                double scaleY = bitmapSource.PixelHeight / DisplayedImage.ActualHeight;

                double pixelX = point.X * scaleX;
                double pixelY = point.Y * scaleY;

                return new Point(pixelX, pixelY);
            }

            return new Point(0, 0);
        }
    }
}
