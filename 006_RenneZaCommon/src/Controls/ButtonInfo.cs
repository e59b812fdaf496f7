/*
 * Describes buttons as data rather than as controls. Each ButtonInfo carries dependency properties
 * for a default-button flag, foreground brush, margin, optional glyph, command with parameter, and
 * height, so each value can be set in XAML, styled or bound. ButtonInfoBase holds the appearance
 * values and ButtonInfo adds the glyph, command and height. ButtonInfoCollection keeps these
 * entries in an observable list, so a bound consumer is notified when entries are added or
 * removed.
 */
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

namespace RenneZa.Common.Controls
{
	/// <summary>
	/// As a FrameworkContentElement it can take part in bindings, styles and resource lookup, but
	/// it is not a visual and renders nothing itself.
	/// </summary>
	public class ButtonInfoBase : FrameworkContentElement
	{
		public static readonly DependencyProperty IsDefaultButtonProperty = DependencyProperty.Register("IsDefaultButton", typeof(bool), typeof(ButtonInfoBase), new PropertyMetadata(false));

		public static readonly DependencyProperty ForegroundProperty = DependencyProperty.Register("Foreground", typeof(Brush), typeof(ButtonInfoBase), new PropertyMetadata(null));

		/// <summary>
		/// The default is a uniform 1 on every side. This Margin is registered on this type because
		/// FrameworkContentElement has no Margin of its own.
		/// </summary>
		public static readonly DependencyProperty MarginProperty = DependencyProperty.Register("Margin", typeof(Thickness), typeof(ButtonInfoBase), new PropertyMetadata(new Thickness(1.0)));

		public bool IsDefaultButton
		{
			get
			{
				return (bool)base.GetValue(ButtonInfoBase.IsDefaultButtonProperty);
			}
			set
			{
				base.SetValue(ButtonInfoBase.IsDefaultButtonProperty, value);
			}
		}

		public Brush Foreground
		{
			get
			{
				return (Brush)base.GetValue(ButtonInfoBase.ForegroundProperty);
			}
			set
			{
				base.SetValue(ButtonInfoBase.ForegroundProperty, value);
			}
		}

		public Thickness Margin
		{
			get
			{
				return (Thickness)base.GetValue(ButtonInfoBase.MarginProperty);
			}
			set
			{
				base.SetValue(ButtonInfoBase.MarginProperty, value);
			}
		}
	}

	public class ButtonInfo : ButtonInfoBase
	{
		/// <summary>
		/// Nullable, so the default null is distinguishable from any real GlyphKind value.
		/// </summary>
		public static readonly DependencyProperty GlyphKindProperty = DependencyProperty.Register("GlyphKind", typeof(GlyphKind?), typeof(ButtonInfo), new PropertyMetadata(null));

		public static readonly DependencyProperty CommandProperty = DependencyProperty.Register("Command", typeof(ICommand), typeof(ButtonInfo), new PropertyMetadata(null));

		public static readonly DependencyProperty CommandParameterProperty = DependencyProperty.Register("CommandParameter", typeof(object), typeof(ButtonInfo), new PropertyMetadata(null));

		/// <summary>
		/// The default must be the double literal 20.0. Register checks the default against the
		/// registered double type and throws an ArgumentException during type initialization for a
		/// boxed int 20.
		/// </summary>
		public static readonly DependencyProperty HeightProperty = DependencyProperty.Register("Height", typeof(double), typeof(ButtonInfo), new PropertyMetadata(20.0));

		public GlyphKind? GlyphKind
		{
			get
			{
				return (GlyphKind?)base.GetValue(ButtonInfo.GlyphKindProperty);
			}
			set
			{
				base.SetValue(ButtonInfo.GlyphKindProperty, value);
			}
		}

		public ICommand Command
		{
			get
			{
				return (ICommand)base.GetValue(ButtonInfo.CommandProperty);
			}
			set
			{
				base.SetValue(ButtonInfo.CommandProperty, value);
			}
		}

		public object CommandParameter
		{
			get
			{
				return base.GetValue(ButtonInfo.CommandParameterProperty);
			}
			set
			{
				base.SetValue(ButtonInfo.CommandParameterProperty, value);
			}
		}

		public double Height
		{
			get
			{
				return (double)base.GetValue(ButtonInfo.HeightProperty);
			}
			set
			{
				base.SetValue(ButtonInfo.HeightProperty, value);
			}
		}
	}

	/// <summary>
	/// Raises collection-change notifications on add, remove and replace, so XAML-declared lists of
	/// ButtonInfo update any bound view.
	/// </summary>
	public class ButtonInfoCollection : ObservableCollection<ButtonInfo>
	{
	}
}
