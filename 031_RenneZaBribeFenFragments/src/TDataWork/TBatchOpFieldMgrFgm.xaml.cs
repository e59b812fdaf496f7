/*
 * Backs a modal fragment where the user picks a TDataField and enters a value, then applies a
 * batch operation through a command the host supplies. The constructor loads the selectable lists
 * from TDataField before the XAML is built. Changing the selected field clears any value entered
 * so far, so a value typed for one field is not carried over to the next.
 */
namespace RenneZa.BribeFen.Fragments.TDataWork
{
    using System.Collections.Generic;
    using System.Data;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Documents;
    using System.Windows.Input;

    using global::BribeFen.TDataWork.Model;

    using RenneZa.Common.Fragments;

    /// <summary>
    /// TBatchOpFieldMgrFgm.xaml 的交互逻辑
    /// </summary>
    public partial class TBatchOpFieldMgrFgm : FragmentModal
    {
        /// <summary>
        /// Both lists are set before InitializeComponent so bindings created while the XAML loads
        /// find them already filled.
        /// </summary>
        public TBatchOpFieldMgrFgm()
        {
            this.BatchOpFieldList = TDataField.Properties;
            this.BatchOpFieldTypeList = TDataField.FieldTypes;
            this.InitializeComponent();
        }

        /// <summary>
        /// The setter raises no change notification, so replacing the list after the view is built
        /// may not reach bound controls.
        /// </summary>
        private List<TDataField> batchOpFieldList;
        public List<TDataField> BatchOpFieldList
        {
            get => this.batchOpFieldList;
            set => this.batchOpFieldList = value;
        }

        private List<TDataField> batchOpFieldTypeList;
        public List<TDataField> BatchOpFieldTypeList
        {
            get => this.batchOpFieldTypeList;
            set => this.batchOpFieldTypeList = value;
        }

        /// <summary>
        /// Registered with BatchOpFieldChanged so that each change of the selected field resets
        /// BatchOpFieldValue.
        /// </summary>
        public static readonly DependencyProperty BatchOpFieldProperty =
            DependencyProperty.Register(nameof(BatchOpField), typeof(TDataField), typeof(TBatchOpFieldMgrFgm), new PropertyMetadata(BatchOpFieldChanged));
        public TDataField BatchOpField
        {
            get => (TDataField)this.GetValue(BatchOpFieldProperty);
            set => this.SetValue(BatchOpFieldProperty, value);
        }

        /// <summary>
        /// WPF calls this only when the new value differs from the old one. The cast holds because
        /// the property is registered on TBatchOpFieldMgrFgm.
        /// </summary>
        private static void BatchOpFieldChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as TBatchOpFieldMgrFgm).BatchOpFieldValue = null;
        }

        /// <summary>
        /// Typed as object so it can hold a value of whatever kind the selected field needs. Null
        /// means no value yet.
        /// </summary>
        public static readonly DependencyProperty BatchOpFieldValueProperty =
            DependencyProperty.Register(nameof(BatchOpFieldValue), typeof(object), typeof(TBatchOpFieldMgrFgm), new PropertyMetadata(null));
        public object BatchOpFieldValue
        {
            get => this.GetValue(BatchOpFieldValueProperty);
            set => this.SetValue(BatchOpFieldValueProperty, value);
        }

        public static readonly DependencyProperty ApplyBatchOpCommandProperty =
            DependencyProperty.Register(nameof(ApplyBatchOpCommand), typeof(ICommand), typeof(TBatchOpFieldMgrFgm), new PropertyMetadata(null));
        public ICommand ApplyBatchOpCommand
        {
            get => (ICommand)this.GetValue(ApplyBatchOpCommandProperty);
            set => this.SetValue(ApplyBatchOpCommandProperty, value);
        }
    }
}
