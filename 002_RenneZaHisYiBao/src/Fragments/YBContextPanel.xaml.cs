/*
 * Modal dialog panel that holds a YBContextVM in a WPF dependency property so XAML bindings can
 * supply its view model, which in turn hands out YBContext instances.
 */
using BribeFen;
using System.Windows;
using RenneZa.Common.Fragments;
using System.Windows.Controls;
using RenneZa.His.YiBao.Model;
using RenneZa.His.YiBao.Service;
using RenneZa.Common;

namespace RenneZa.His.YiBao.Fragments
{
    public partial class YBContextPanel : DialogFragmentModal
    {
        /// <summary>
        /// Default metadata gives the property a null default and no change callback.
        /// </summary>
        public static readonly DependencyProperty ModelProperty = DependencyProperty.Register("Model", typeof(YBContextVM), typeof(YBContextPanel), new PropertyMetadata());
        public YBContextPanel()
        {
        }

        public YBContextVM Model
        {
            get
            {
                return (YBContextVM)GetValue(ModelProperty);
            }
            set
            {
                SetValue(ModelProperty, value);
            }
        }
    }

    public class YBContextVM : ModalViewModel
    {
        public virtual YBContext NewContext(YBContext context = null)
        {
            // Returns the caller's context unchanged, or a new YBContext when null is passed.
            return context == null ? (context = new YBContext()) : context;
        }
    }
}
