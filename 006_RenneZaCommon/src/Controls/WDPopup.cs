/*
 * A borderless, topmost, taskbar-less window that behaves like a popup attached to a target
 * element. Setting IsOpen to true computes a screen position next to PlacementTarget and then
 * shows the window. Setting it to false, or losing activation while StaysOpen is false, closes the
 * window once through a guarded close. Child must be assigned before initialization, because it is
 * wrapped into the window content only then. PresentationSource must be set before IsOpen becomes
 * true, because positioning reads its DPI transform. Positioning tries the requested side and
 * falls back through bottom, top, right and left, then finally the screen origin.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Input;
using System.Runtime.CompilerServices;

namespace RenneZa.Common.Controls
{
    public class WDPopup : Window
    {
        /// <summary>
        /// These plain fields raise no change notification. Changing any of them while the popup is
        /// open neither repositions nor redraws it.
        /// </summary>
        private UIElement placementTarget;
        private PlacementMode placement;
        private bool staysOpen;
        private UIElement child;
        private bool isClosed;

        public static readonly DependencyProperty IsOpenProperty =
        DependencyProperty.Register("IsOpen",
                                     typeof(bool),
                                     typeof(WDPopup),
                                     new PropertyMetadata(false,
                                       delegate (DependencyObject d, DependencyPropertyChangedEventArgs e)
                                       {
                                           var o = d as WDPopup;
                                           if (o != null)
                                           {
                                               // The position is computed before Show so the window
                                               // appears in place instead of jumping after display.
                                               // The false path goes through ClosePopup so that a
                                               // repeated close is ignored.
                                               if (o.IsOpen)
                                               {
                                                   o.CalculatePosition();
                                                   o.Show();
                                               }
                                               else
                                               {
                                                   o.ClosePopup();
                                               }
                                           }

                                       }));

        [MethodImpl(MethodImplOptions.NoInlining)]
        public WDPopup()
        {
            // These defaults make the window behave like a popup: it opens below its target, stays
            // open when focus leaves it, has no chrome, has no taskbar entry, takes focus on show
            // and floats above other windows.
            placement = PlacementMode.Bottom;
            staysOpen = true;
            WindowStyle = WindowStyle.None;
            ShowInTaskbar = false;
            ShowActivated = true;
            Topmost = true;
        }

        public UIElement PlacementTarget
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return placementTarget; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { placementTarget = value; }
        }

        public PlacementMode Placement
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return placement; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { placement = value; }
        }

        public bool StaysOpen
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return staysOpen; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { staysOpen = value; }
        }

        public UIElement Child
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return child; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { child = value; }
        }

        private bool IsClosed
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return isClosed; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { isClosed = value; }
        }

        public bool IsOpen
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return (bool)GetValue(IsOpenProperty); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(IsOpenProperty, value); }
        }

        PresentationSource presentationSource;
        public PresentationSource PresentationSource
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return presentationSource; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { presentationSource = value; }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);
            // Child is read only here, so assigning Child after initialization does not change
            // what is shown. The one-pixel gray border gives the chromeless window a visible edge.
            var b = new Border()
            {
                BorderThickness = new Thickness(1),
                BorderBrush = new SolidColorBrush(Colors.Gray),
                Child = Child
            };
            Content = b;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            // DragMove throws InvalidOperationException unless the left button is down, so the
            // state is checked first. With no title bar, this lets the user drag the popup by its
            // body.
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                DragMove();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void OnDeactivated(EventArgs e)
        {
            base.OnDeactivated(e);
            // With StaysOpen false, clicking anywhere outside the popup deactivates it and closes
            // it, mimicking a light-dismiss popup.
            if (!StaysOpen)
            {
                ClosePopup();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CalculatePosition()
        {

            // PresentationSource must be non-null here, or this throws. M11 and M22 of
            // TransformToDevice are the DPI scale factors. For example, at 144 DPI they are 1.5,
            // so a device point at x = 300 becomes 200 device-independent units, matching the
            // units of SystemParameters and Window.Left.
            var source = PresentationSource;
            var scaleXFactor = source.CompositionTarget.TransformToDevice.M11;
            var scaleYFactor = source.CompositionTarget.TransformToDevice.M22;

            // Width and Height are the explicitly set sizes, not ActualWidth and ActualHeight,
            // because the window has not been measured before it is shown. The caller is expected
            // to set them.
            var thisWidth = Width;
            var thisHeight = Height;

            // A value of -1 marks "not yet placed". Each later stage runs when left or top is
            // still negative, so a failed stage hands over to the next.
            double left = -1;
            double top = -1;

            var placementTargetLeft = 0.0;
            var placementTargetTop = 0.0;
            var placementTargetWidth = 0.0;
            var placementTargetHeight = 0.0;

            // Positions are tested only against the primary screen's size in device-independent
            // units.
            var screenWidth = SystemParameters.PrimaryScreenWidth;
            var screenHeight = SystemParameters.PrimaryScreenHeight;

            if (PlacementTarget != null)
            {
                var p = PlacementTarget.PointToScreen(new Point(0, 0));
                placementTargetLeft = p.X / scaleXFactor;
                placementTargetTop = p.Y / scaleYFactor;

                var otherParentAsFE = PlacementTarget as FrameworkElement;
                if (otherParentAsFE != null)
                {
                    // A target that is not a FrameworkElement keeps width and height of 0, so the
                    // popup is placed against its top-left point only.
                    placementTargetHeight = otherParentAsFE.ActualHeight;
                    placementTargetWidth = otherParentAsFE.ActualWidth;
                }
            }

            //Bottom
            if (Placement == PlacementMode.Bottom && placementTargetTop + placementTargetHeight + thisHeight <= screenHeight)
            {
                //y
                top = placementTargetTop + placementTargetHeight;

                //x
                if (placementTargetLeft <= 0 && thisWidth <= screenWidth)
                {
                    left = 0;
                }
                else if (placementTargetLeft + thisWidth <= screenWidth)
                {
                    left = placementTargetLeft;
                }
                else if (placementTargetLeft + thisWidth >= screenWidth && screenWidth - thisWidth >= 0)
                {
                    // Horizontal clamping keeps the popup on screen. For example, with a 1920-wide
                    // screen, a target at x = 1800 and a popup 300 wide, 2100 exceeds 1920, so
                    // left becomes 1620. When no branch matches, left stays -1 and later stages
                    // take over.
                    left = screenWidth - thisWidth;
                }
            }

            //Top
            if (left < 0 || top < 0 || (Placement == PlacementMode.Top && placementTargetTop - thisHeight >= 0))
            {
                // This stage also runs whenever nothing is placed yet, so it is the fallback for
                // Bottom and a provisional placement for Right or Left requests. Example: screen
                // height 1080, target at (100, 1000) with height 30, popup 300 by 200, Placement
                // Bottom. Since 1000 + 30 + 200 > 1080, Bottom is skipped and this stage sets top
                // to 800 and left to 100. The later stages then leave that result alone.
                top = placementTargetTop - thisHeight;
                if (placementTargetLeft <= 0 && thisWidth <= screenWidth)
                {
                    left = 0;
                }
                else if (placementTargetLeft + thisWidth <= screenWidth)
                {
                    left = placementTargetLeft;
                }
                else if (placementTargetLeft + thisWidth >= screenWidth && screenWidth - thisWidth >= 0)
                {
                    left = screenWidth - thisWidth;
                }
            }

            //Right
            if (left < 0 || top < 0 || (Placement == PlacementMode.Right && placementTargetLeft + placementTargetWidth + thisWidth <= screenWidth))
            {
                // This stage runs for a fitting Right request, overriding the provisional Top
                // result, or when earlier stages left a negative coordinate. Vertically, the popup
                // aligns with the target top, else is pinned to the screen bottom, else placed at
                // 0.
                left = placementTargetLeft + placementTargetWidth;
                if (placementTargetTop + thisHeight <= screenHeight)
                {
                    top = placementTargetTop;
                }
                else if (placementTargetTop >= 0 && screenHeight - thisHeight >= 0)
                {
                    top = screenHeight - thisHeight;
                }
                else if (thisHeight <= screenHeight)
                {
                    top = 0;
                }
            }

            //Left
            if (left < 0 || top < 0 || left + thisWidth > screenWidth || (Placement == PlacementMode.Left && placementTargetLeft - thisWidth >= 0))
            {
                // Besides negative coordinates and a fitting Left request, this stage also runs
                // when the previous stage pushed the popup past the right screen edge.
                left = placementTargetLeft - thisWidth;
                if (placementTargetTop + thisHeight <= screenHeight)
                {
                    top = placementTargetTop;
                }
                else if (placementTargetTop >= 0 && screenHeight - thisHeight >= 0)
                {
                    top = screenHeight - thisHeight;
                }
                else if (thisHeight <= screenHeight)
                {
                    top = 0;
                }
            }

            // As a last resort, any coordinate still negative moves the popup to the screen origin
            // rather than leaving it partly off screen.
            if (left < 0 || top < 0)
            {
                left = 0;
                top = 0;
            }

            Left = left;
            Top = top;

        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ClosePopup()
        {
            // IsLoaded skips windows that were never shown, and IsClosed stops a second Close when
            // deactivation and IsOpen = false both arrive. IsClosed is never reset, and a closed
            // WPF window cannot be shown again, so each instance serves a single open and close
            // cycle.
            if (IsLoaded && !IsClosed)
            {
                IsClosed = true;
                Close();
            }
        }
    }
}
