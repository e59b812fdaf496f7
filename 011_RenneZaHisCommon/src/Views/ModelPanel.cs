using System.Windows;
using System.Windows.Controls;

namespace RenneZa.His.Common.Views
{
    /// <summary>
    /// A panel whose content binds to Model: while Model is set it is the content's data context,
    /// otherwise the inherited one is.
    /// </summary>
    public class ModelPanel : ContentControl
    {
        public static readonly DependencyProperty ModelProperty = DependencyProperty.Register(
            nameof(Model), typeof(object), typeof(ModelPanel), new PropertyMetadata(null, OnModelChanged));

        public object Model
        {
            get => GetValue(ModelProperty);
            set => SetValue(ModelProperty, value);
        }

        private static void OnModelChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var panel = (ModelPanel)d;
            if (e.NewValue != null) panel.DataContext = e.NewValue;
            else panel.ClearValue(DataContextProperty);
        }
    }
}
