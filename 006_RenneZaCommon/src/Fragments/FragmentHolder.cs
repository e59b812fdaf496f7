/*
 * Hosts one inner fragment inside a templated frame that has a title bar, an optional loading
 * overlay and a resize grip. The holder sets itself as the inner fragment's ParentFragment and
 * takes its DataContext, from the constructor argument or, when built from XAML, from Content.
 * Once the template is applied, pressing on the title or grip captures the mouse and records a
 * start point. Later moves then rewrite the content border's TranslateTransform and size. Losing
 * capture clears the start point and releases the cursor clip set while dragging the title. Close
 * requests and closing events pass between the inner fragment and the holder's own parent.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using RenneZa.Common.Command;
using RenneZa.Common.Interfaces;

namespace RenneZa.Common.Fragments
{
    public class FragmentHolder : Fragment
    {
        private TextBlock title;
        /// <summary>
        /// The wrapped fragment; OnClosing and OnClosed forward to it, so they need it to be set.
        /// </summary>
        private Fragment fragment;
        private ResizeGrip resizeGrip;
        private Border content;
        /// <summary>
        /// Pointer position at press, relative to the holder; non-null only while a drag or resize
        /// is active.
        /// </summary>
        private Point? start;
        /// <summary>
        /// Content size and translation captured when a resize starts; moves are measured against
        /// them.
        /// </summary>
        private Size? size;
        private Vector? startTranslate;

        public static readonly DependencyProperty CommandCloseProperty = 
            DependencyProperty.Register("CommandClose", typeof(ICommand), typeof(FragmentHolder), new UIPropertyMetadata());
        public static readonly DependencyProperty IsFullScreenProperty = 
            DependencyProperty.Register("IsFullScreen", typeof(bool), typeof(FragmentHolder), new PropertyMetadata(false));

        static FragmentHolder()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(FragmentHolder), new FrameworkPropertyMetadata(typeof(FragmentHolder)));
        }

        public FragmentHolder()
        {
            this.CommandClose = new ActionCommand(OnCommandClose, 0);
        }

        public FragmentHolder(Fragment fragment, bool fullScreen = false) : this()
        {
            this.fragment = fragment;
            this.Content = fragment;
            this.Current = fragment;
            this.IsFullScreen = fullScreen;
            this.DataContext = fragment.DataContext;
            this.fragment.ParentFragment = this;
        }

        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);
            // A holder created by the parameterless constructor gets its inner fragment here, from
            // the Content set in XAML.
            if (this.fragment == null)
            {
                var f = this.Content as Fragment;
                if (f != null)
                {
                    this.fragment = f;
                    this.Content = f;
                    this.Current = f;
                    this.DataContext = f.DataContext;
                    this.fragment.ParentFragment = this;
                }
            }
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            this.Loading = this.Template.FindName("PART_Loading", this) as ILoading;
            this.title = this.Template.FindName("PART_Title", this) as TextBlock;
            if (this.title != null)
            {
                this.title.PreviewMouseLeftButtonDown += TitleBlockPreviewMouseLeftButtonDown;
                this.title.PreviewMouseMove += TitleBlockPreviewMouseMove;
                this.title.PreviewMouseLeftButtonUp += this.TitleBlockPreviewMouseLeftButtonUp;
            }

            this.content = this.Template.FindName("PART_Content", this) as Border;
            // The loading overlay stays visible only for waitable fragments; any other fragment
            // would never clear it.
            if (!(this.fragment is FragmentWaitable))
            {
                var grid = this.Template.FindName("PART_Loading", this) as UIElement;
                if (grid != null)
                {
                    grid.Visibility = Visibility.Collapsed;
                }
            }

            this.resizeGrip = this.Template.FindName("PART_ResizeGrip", this) as ResizeGrip;
            if (this.resizeGrip != null)
            {
                this.resizeGrip.PreviewMouseLeftButtonDown += ResizeGripPreviewMouseLeftButtonDown;
                this.resizeGrip.PreviewMouseMove += ResizeGripPreviewMouseMove;
                this.resizeGrip.PreviewMouseLeftButtonUp += ResizeGripPreviewMouseLeftButtonUp;
            }
        }

        private void ResizeGripPreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            resizeGrip.ReleaseMouseCapture();
        }

        private void ResizeGripPreviewMouseMove(object sender, MouseEventArgs e)
        {
            if (this.start != null && this.size!=null && this.startTranslate != null)
            {
                var mp = this.start.Value;
                var ms = this.size.Value;
                var tf = this.startTranslate.Value;
                // Shifts the translation by half the size change, floored so it never shrinks
                // below the minimum. Example: start width 300 with MinWidth 300 and a drag 40
                // right gives X = 20 + start X and width 340. A drag 50 left gives X = 0 + start
                // X; Width becomes 250, but layout holds the border at its MinWidth of 300.
                var dis = e.GetPosition(this) - mp;

                // The handlers assume PART_Content exists and carries a TranslateTransform; a
                // clone is assigned because the template's transform may be frozen.
                var tff = (this.content.RenderTransform as TranslateTransform).CloneCurrentValue();
                tff.X = Math.Max(dis.X, this.content.MinWidth - ms.Width) / 2 + tf.X;
                tff.Y = Math.Max(dis.Y, this.content.MinHeight - ms.Height) / 2 + tf.Y;
                this.content.RenderTransform = tff;

                this.content.Width = Math.Max(ms.Width + dis.X, 0);
                this.content.Height = Math.Max(ms.Height + dis.Y, 0);
            }
        }

        private void ResizeGripPreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            var tf = this.content.RenderTransform as TranslateTransform;
            resizeGrip.CaptureMouse();
            this.start = e.GetPosition(this);
            this.size = new Size(this.content.ActualWidth, this.content.ActualHeight);
            this.startTranslate = new Vector(tf.X, tf.Y);
            // A zero minimum is replaced by the size at first press, so a resize can never shrink
            // the content below where it started.
            if (this.content.MinWidth == 0)
                this.content.MinWidth = this.content.ActualWidth;
            if (this.content.MinHeight == 0)
                this.content.MinHeight = this.content.ActualHeight;
        }

        private void TitleBlockPreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            title.ReleaseMouseCapture();
        }

        /// <summary>
        /// Both the title and the grip release capture through here, so drag state and the cursor
        /// clip end together, also when capture is lost for another reason.
        /// </summary>
        protected override void OnLostMouseCapture(MouseEventArgs e)
        {
            this.start = null;
            base.OnLostMouseCapture(e);
            // Passing a null rectangle to ClipCursor lets the cursor move freely again.
            ClipCursor(IntPtr.Zero);
        }

        private void TitleBlockPreviewMouseMove(object sender, MouseEventArgs e)
        {
            if (start != null)
            {
                var current = e.GetPosition(this);
                var s = start.Value;
                // start already has the press-time translation taken off, so the new translation
                // is the old one plus the pointer's travel.
                var v = current - s;
                var tf = (this.content.RenderTransform as TranslateTransform).CloneCurrentValue();
                tf.X = v.X;
                tf.Y = v.Y;
                this.content.RenderTransform = tf;
            }
        }

        private void TitleBlockPreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Dragging is disabled in full-screen mode.
            if (!IsFullScreen)
            {
                var tf = this.content.RenderTransform as TranslateTransform;
                this.start = e.GetPosition(this);
                // Example: translation (10,0) and a press at (100,50) give start (90,50). A move
                // to (130,60) then sets the translation to (40,10).
                this.start = this.start - new Vector(tf.X, tf.Y);
                title.CaptureMouse();


                // PointToScreen yields device pixels, while ActualWidth and ActualHeight are in
                // device-independent units, so the size is scaled by the DPI factors before the
                // cursor is confined to the holder.
                var p = this.PointToScreen(new Point());
                var s = PresentationSource.FromVisual(this);
                var scaleX = s.CompositionTarget.TransformToDevice.M11;
                var scaleY = s.CompositionTarget.TransformToDevice.M22;
                var clip = new Clip(p.X, p.Y, this.ActualWidth * scaleX, this.ActualHeight * scaleY);
                ClipCursor(ref clip);
            }
        }

        [DllImport("user32.dll")]
        static extern bool ClipCursor(IntPtr lpRect);

        [DllImport("user32.dll")]
        static extern bool ClipCursor(ref Clip lpRect);

        public override bool FragmentClose(Fragment fragment)
        {
            // Only a close request for the wrapped fragment is honoured: the holder asks its own
            // parent to close the holder. It returns false for any other fragment or when there is
            // no parent.
            if (fragment == this.fragment)
            {
                return this.ParentFragment?.FragmentClose(this) == true;
            }
            return false;
        }

        public override void OnClosing(CancelEventArgs e)
        {
            this.fragment.OnClosing(e);
        }

        public override void OnClosed(EventArgs e)
        {
            this.fragment.OnClosed(e);
        }

        public void OnCommandClose(object obj)
        {
            this.ParentFragment?.FragmentClose(this);
        }

        public ICommand CommandClose { get => GetValue(CommandCloseProperty) as ICommand; set => SetValue(CommandCloseProperty, value); }
        public bool IsFullScreen { get => GetValue(IsFullScreenProperty) is bool v && v; set => SetValue(IsFullScreenProperty, value); }
        /// <summary>
        /// Callers asking for the current fragment get the wrapped one rather than the holder.
        /// </summary>
        public override Fragment Current => this.fragment ?? base.Current;
    }
}
