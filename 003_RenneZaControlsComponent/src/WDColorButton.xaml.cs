/*
 * WPF user control whose click handler opens a Windows Forms colour dialog, starting from the
 * current SelectedColor. On OK, the picked colour is converted back to a WPF brush and stored in
 * SelectedColor. It is then applied to the bound WDRichTextBox, if one is set, and finally passed
 * to the bound Command, if that command can execute. The three dependency properties let XAML bind
 * the colour, the target text box and the command.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Forms;
using Color = System.Windows.Media.Color;
using UserControl = System.Windows.Controls.UserControl;

namespace RenneZa.Controls.Component
{
    /// <summary>
    /// WDColorButton.xaml 的交互逻辑
    /// </summary>
    public partial class WDColorButton : UserControl
    {
        public static readonly DependencyProperty CommandProperty =
            DependencyProperty.Register(
                nameof(Command),
                typeof(ICommand),
                typeof(WDColorButton),
                new PropertyMetadata(null));
        /// <summary>
        /// The default is an opaque red brush, used until a brush is bound or assigned.
        /// </summary>
        public static readonly DependencyProperty SelectedColorProperty =
            DependencyProperty.Register(
                nameof(SelectedColor),
                typeof(SolidColorBrush),
                typeof(WDColorButton),
                new PropertyMetadata(new SolidColorBrush(Colors.Red)));
        /// <summary>
        /// 选色后着色的文本框 (its selected text takes the picked colour)
        /// </summary>
        public static readonly DependencyProperty ColorTextBoxProperty =
            DependencyProperty.Register(
                nameof(ColorTextBox),
                typeof(WDRichTextBox),
                typeof(WDColorButton),
                new PropertyMetadata(null));
        public WDColorButton()
        {
            InitializeComponent();
        }
        public WDRichTextBox ColorTextBox
        {
            get
            {
                return (WDRichTextBox)GetValue(ColorTextBoxProperty);
            }
            set
            {
                this.SetValue(ColorTextBoxProperty, value);
            }
        }
        public ICommand Command
        {
            get
            {
                return (ICommand)GetValue(CommandProperty);
            }
            set
            {
                this.SetValue(CommandProperty, value);
            }
        }

        public SolidColorBrush SelectedColor
        {
            get
            {
                return (SolidColorBrush)GetValue(SelectedColorProperty);
            }
            set
            {
                this.SetValue(SelectedColorProperty, value);
            }
        }

        private void btnSelectColor_Click(object sender, RoutedEventArgs e)
        {
            Color mediaColor = SelectedColor.Color;
            ColorDialog diag = new ColorDialog();
            // The dialog's System.Drawing.Color and WPF's Media Color are separate types, so the
            // ARGB channels are copied one by one; opaque red (255,255,0,0) maps across unchanged.
            diag.Color = System.Drawing.Color.FromArgb(mediaColor.A, mediaColor.R, mediaColor.G, mediaColor.B);
            // Cancelling the dialog leaves SelectedColor, the text box and the command all
            // untouched.
            if (diag.ShowDialog() == DialogResult.OK)
            {
                System.Drawing.Color m_color = diag.Color;
                // A new brush is assigned rather than the old one mutated, so the dependency
                // property registers a change and bindings update.
                SelectedColor = new SolidColorBrush(Color.FromArgb(m_color.A, m_color.R, m_color.G, m_color.B));
                // With no ColorTextBox bound, the null-conditional call is skipped, and only the
                // property and the command are updated.
                ColorTextBox?.SetColor(SelectedColor.Color);
                // The command gets the brush, not the bare Color, for both CanExecute and Execute.
                if (Command != null && Command.CanExecute(SelectedColor))
                {
                    Command.Execute(SelectedColor);
                }
            }
        }
    }
}
