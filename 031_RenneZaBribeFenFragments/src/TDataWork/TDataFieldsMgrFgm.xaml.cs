/*
 * Backs a modal fragment for editing a list of TDataField definitions. DataFieldList is the master
 * list, and ShowDataFieldList is the filtered view of it. Changing the list, the search key, the
 * search field or the nullable filter reruns FilterData, which rebuilds that view. List-box
 * selection fills DataFields, which copy, delete and batch-apply act on. DataFiled is the single
 * selected field, and it drives a property editor that WorkDriverManager builds. Commands that
 * edit the list assign a new List instance, because a dependency property only raises its change
 * callback when the value it receives is a different object.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using RenneZa.Common.Command;
using RenneZa.Common.Fragments;
using System.Windows.Input;
using RenneZa.BribeFen.Utils;

using Newtonsoft.Json;

using BribeFen.TDataDriver;
using BribeFen.Utils;
using BribeFen.TDataWork.Model;
using RenneZa.His.Common;

namespace RenneZa.BribeFen.Fragments.TDataWork
{
    /// <summary>
    /// TDataFieldsMgrFgm.xaml 的交互逻辑
    /// </summary>
    public partial class TDataFieldsMgrFgm : FragmentModal
    {
        /// <summary>
        /// Supplies the Tool work that builds the field editor; while it is null, selecting a field
        /// only clears the editor.
        /// </summary>
        public static readonly DependencyProperty WorkDriverManagerProperty =
            DependencyProperty.Register(nameof(WorkDriverManager), typeof(WorkDriverManager), typeof(TDataFieldsMgrFgm),
                new PropertyMetadata(null));
        public WorkDriverManager WorkDriverManager
        {
            get { return (WorkDriverManager)GetValue(WorkDriverManagerProperty); }
            set { SetValue(WorkDriverManagerProperty, value); }
        }

        /// <summary>
        /// Mutating this list in place raises no callback, so every command that edits it ends by
        /// assigning a new list.
        /// </summary>
        public static readonly DependencyProperty DataFieldListProperty =
            DependencyProperty.Register(nameof(DataFieldList), typeof(List<TDataField>), typeof(TDataFieldsMgrFgm),
                new PropertyMetadata(OnDataFieldListChanged));
        public List<TDataField> DataFieldList
        {
            get { return (List<TDataField>)GetValue(DataFieldListProperty); }
            set { SetValue(DataFieldListProperty, value); }
        }
        private static void OnDataFieldListChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            TDataFieldsMgrFgm _this = d as TDataFieldsMgrFgm;
            if (_this == null)
                return;

            _this.FilterData();
        }

        /// <summary>
        /// Overwritten on every FilterData run, so edits made here are lost; change DataFieldList
        /// instead.
        /// </summary>
        public static readonly DependencyProperty ShowDataFieldListProperty =
            DependencyProperty.Register(nameof(ShowDataFieldList), typeof(List<TDataField>), typeof(TDataFieldsMgrFgm),
                new PropertyMetadata(null));
        public List<TDataField> ShowDataFieldList
        {
            get { return (List<TDataField>)GetValue(ShowDataFieldListProperty); }
            set { SetValue(ShowDataFieldListProperty, value); }
        }

        public static readonly DependencyProperty DataFieldKeyProperty =
            DependencyProperty.Register(nameof(DataFieldKey), typeof(string), typeof(TDataFieldsMgrFgm),
                new PropertyMetadata(OnDataFieldKeyChanged));
        public string DataFieldKey
        {
            get { return (string)GetValue(DataFieldKeyProperty); }
            set { SetValue(DataFieldKeyProperty, value); }
        }
        private static void OnDataFieldKeyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            TDataFieldsMgrFgm _this = d as TDataFieldsMgrFgm;
            if (_this == null)
                return;

            _this.FilterData();
        }

        /// <summary>
        /// Besides loading the editor, this is the anchor for Insert paste, which puts the pasted
        /// fields after it.
        /// </summary>
        public static readonly DependencyProperty DataFiledProperty =
            DependencyProperty.Register(nameof(DataFiled), typeof(TDataField), typeof(TDataFieldsMgrFgm),
                new PropertyMetadata(OnDataFieldChanged));
        public TDataField DataFiled
        {
            get { return (TDataField)GetValue(DataFiledProperty); }
            set { SetValue(DataFiledProperty, value); }
        }
        private static void OnDataFieldChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            TDataFieldsMgrFgm _this = d as TDataFieldsMgrFgm;
            if (_this == null)
                return;

            _this.OnSelectedDataField(e.NewValue as TDataField);
        }

        /// <summary>
        /// The metadata default is one collection for the whole type; lbDataFields_SelectionChanged
        /// replaces it with a new one on each selection change.
        /// </summary>
        public static readonly DependencyProperty DataFieldsProperty =
            DependencyProperty.Register(nameof(DataFields), typeof(ObservableCollection<TDataField>), typeof(TDataFieldsMgrFgm),
                new PropertyMetadata(new ObservableCollection<TDataField>()));
        public ObservableCollection<TDataField> DataFields
        {
            get { return (ObservableCollection<TDataField>)GetValue(DataFieldsProperty); }
            set { SetValue(DataFieldsProperty, value); }
        }

        /// <summary>
        /// The editor is cleared first so a null selection leaves it empty rather than showing the
        /// previous field. The "pnAssignField" view of the Tool work is bound into ccDataFieldProp,
        /// with a lambda that binds the field and a predicate that matches nodes by Id.
        /// </summary>
        private void OnSelectedDataField(TDataField field)
        {
            ccDataFieldProp.Content = null;

            if (field == null || WorkDriverManager == null)
                return;

            var nodeId = "pnAssignField";

            WorkDriverManager.GetWork(TDataWorkType.Tool)
                .BindingView(nodeId, ccDataFieldProp)
                .InitDataDriver((node) => { node.BindingData(field); }
                , (node) => nodeId.Equals(node.Id));
        }

        /// <summary>
        /// "1" keeps only nullable fields and "0" only non-nullable ones; "" or any other value
        /// applies no nullable filter.
        /// </summary>
        public static readonly DependencyProperty NullableTypeProperty =
            DependencyProperty.Register(nameof(NullableType), typeof(string), typeof(TDataFieldsMgrFgm),
                new PropertyMetadata("", OnNullableTypeChanged));
        public string NullableType
        {
            get { return (string)GetValue(NullableTypeProperty); }
            set { SetValue(NullableTypeProperty, value); }
        }
        private static void OnNullableTypeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            TDataFieldsMgrFgm _this = d as TDataFieldsMgrFgm;
            if (_this == null)
                return;

            _this.FilterData();
        }

        /// <summary>
        /// Keys are the NullableType values that FilterData handles; the values are the labels
        /// shown for them.
        /// </summary>
        private Dictionary<string, string> nullableTypeMap = new Dictionary<string, string>()
        {
            {"", "全部" },
            {"0", "不允许" },
            {"1", "允许" }
        };
        public Dictionary<string, string> NullableTypeMap
        {
            get { return nullableTypeMap; }
            set { nullableTypeMap = value; }
        }

        /// <summary>
        /// The constructor starts this at the entry with an empty Code, which makes Filter search
        /// Code, Name and Tag together.
        /// </summary>
        public static readonly DependencyProperty SearchFieldProperty =
            DependencyProperty.Register(nameof(SearchField), typeof(TDataField), typeof(TDataFieldsMgrFgm),
                new PropertyMetadata(null, SearchFieldChanged));
        public TDataField SearchField
        {
            get { return (TDataField)GetValue(SearchFieldProperty); }
            set { SetValue(SearchFieldProperty, value); }
        }
        private static void SearchFieldChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            TDataFieldsMgrFgm _this = d as TDataFieldsMgrFgm;
            if (_this == null)
                return;

            _this.FilterData();
        }

        /// <summary>
        /// Starts from DataFieldList, applies the nullable filter, then the text filter; a null
        /// DataFieldList stays null through the ?. calls. For example, take userId (nullable) and
        /// age (not nullable) with NullableType "1" and key "ID": the first step keeps userId, and
        /// "USERID" contains "ID", so only userId is shown. FindAll returns a new list even when
        /// nothing is filtered out.
        /// </summary>
        void FilterData()
        {
            ShowDataFieldList = DataFieldList;

            var nullableType = NullableType;
            if ("1".Equals(nullableType))
                ShowDataFieldList = ShowDataFieldList?.FindAll((df) => df.IsNullable);
            else if ("0".Equals(nullableType))
                ShowDataFieldList = ShowDataFieldList?.FindAll((df) => !df.IsNullable);

            ShowDataFieldList = ShowDataFieldList?.FindAll(df => Filter(df));
        }
        /// <summary>
        /// Global mode is a case-insensitive substring test, so an empty key matches any field that
        /// has a non-null Code, Name or Tag. A field whose three values are all null is hidden.
        /// Specific mode compares the property's ToString exactly and case-sensitively, so a value
        /// of 100 matches "100" but not "10". A null value becomes "" and matches an empty key.
        /// </summary>
        private bool Filter(TDataField df)
        {
            if (string.IsNullOrEmpty(SearchField?.Code))
            {// 全局搜索
                var value = DataFieldKey ?? "";
                return (df.Code?.ToUpper().Contains(value.ToUpper()) ?? false)
                || (df.Name?.ToUpper().Contains(value.ToUpper()) ?? false)
                || (df.Tag?.ToUpper().Contains(value.ToUpper()) ?? false);
            }
            else
            {// 搜索指定字段
                var fieldText = df.GetValue(SearchField.Code)?.ToString() ?? "";
                var filter = DataFieldKey ?? "";
                return fieldText.Equals(filter);
            }
        }

        /// <summary>
        /// Only Code is read from it; that Code is looked up in TDataField.Properties to find how
        /// values are converted.
        /// </summary>
        public static readonly DependencyProperty BatchOpFieldProperty =
            DependencyProperty.Register(nameof(BatchOpField), typeof(TDataField), typeof(TDataFieldsMgrFgm),
                new PropertyMetadata(null));
        public TDataField BatchOpField
        {
            get { return (TDataField)GetValue(BatchOpFieldProperty); }
            set { SetValue(BatchOpFieldProperty, value); }
        }

        public static readonly DependencyProperty BatchOpFieldValueProperty =
            DependencyProperty.Register(nameof(BatchOpFieldValue), typeof(object), typeof(TDataFieldsMgrFgm),
                new PropertyMetadata(null));
        public object BatchOpFieldValue
        {
            get { return GetValue(BatchOpFieldValueProperty); }
            set { SetValue(BatchOpFieldValueProperty, value); }
        }

        public static readonly DependencyProperty ApplyBatchOpCommandProperty =
            DependencyProperty.Register(nameof(ApplyBatchOpCommand), typeof(ICommand), typeof(TDataFieldsMgrFgm),
                new PropertyMetadata(null));
        public ICommand ApplyBatchOpCommand
        {
            get { return (ICommand)GetValue(ApplyBatchOpCommandProperty); }
            set { SetValue(ApplyBatchOpCommandProperty, value); }
        }
        /// <summary>
        /// Needs a chosen property and a non-empty selection, then asks for confirmation. It then
        /// writes the converted value into every selected field object. DataFieldList is not
        /// reassigned, so FilterData does not run afterwards.
        /// </summary>
        private void OnApplyBatchOpCommand(object obj)
        {
            if (BatchOpField == null)
                return;
            if (DataFields == null || DataFields.Count == 0)
                return;
            var rlt = WdWinUtils.AskYesNo("确认修改选中字段？");
            if (rlt != MessageBoxResult.Yes)
                return;

            // Builds a node-field descriptor from the matching property definition so that
            // BuildDataValue can convert BatchOpFieldValue.
            var df = TDataConvert.ToDataNodeFields(new TDataField[] { TDataField.Properties.Find(p => p.Code.Equals(BatchOpField.Code)) })[0];

            for (int i = 0; i < DataFields.Count; i++)
            {
                DataFields[i].SetValue(BatchOpField.Code, DataDriver.BuildDataValue(df, false, BatchOpFieldValue));
            }
        }

        public ICommand CopyCommand { get; set; }
        public ICommand PasteCommand { get; set; }
        public ICommand AddCommand { get; set; }
        public ICommand DeleteCommand { get; set; }
        /// <summary>
        /// Stores the current selection under the DataFields key; OnPasteCommand reads it back
        /// through GetDynamicObject.
        /// </summary>
        private void OnCopyCommand(object obj)
        {
            if (DataFields == null || DataFields.Count == 0)
                return;

            TDataClipboardUtil.CopyData(TDataClipboardUtil.Key.DataFields, DataFields);
        }

        /// <summary>
        /// Mode "Text" generates fields from tab-separated clipboard text, and "Insert" places
        /// copied fields after DataFiled. Any other mode replaces the whole list with the copied
        /// fields. Exceptions are written to the console and swallowed.
        /// </summary>
        private void OnPasteCommand(object mode)
        {
            try
            {
                if ("Text".Equals(mode))
                {
                    var txt = System.Windows.Clipboard.GetText();
                    if (string.IsNullOrEmpty(txt))
                        return;

                    // Works on a copy, so a line that throws partway through leaves DataFieldList
                    // untouched; the later assignment is also a new reference and so refreshes the
                    // view.
                    var batch = new List<TDataField>(DataFieldList);
                    // Each line is "prefixes\tfrom-to". For example, "a/b\t1-2" adds a1, b1, a2,
                    // b2, looping numbers outside and prefixes inside. Lines with fewer than two
                    // columns are skipped, and extra columns are ignored. When from is greater
                    // than to, nothing is added. A range without "-" throws, so the whole paste is
                    // dropped.
                    foreach (var str in txt.Replace("\r\n", "\n").Split('\n'))
                    {
                        var kvs = str.Split('\t');
                        if (kvs.Length >= 2)
                        {
                            var ps = kvs[0].Split('/');
                            var rs = kvs[1].Split('-');
                            var r1 = int.Parse(rs[0]);
                            var r2 = int.Parse(rs[1]);
                            for (var i = r1; i <= r2; i++)
                            {
                                foreach (var p in ps)
                                {
                                    batch.Add(new TDataField()
                                    {
                                        Name = p + i,
                                        Code = p + i,
                                        IsNullable = true,
                                        Tag = "Batch"
                                    });
                                }
                            }
                        }
                    }
                    DataFieldList = batch;
                    return;
                }

                var dyn = TDataClipboardUtil.GetDynamicObject();
                if (dyn == null)
                    return;

                // The clipboard object is round-tripped through JSON with TypeOnlyContractResolver
                // settings to get a typed TDataField list.
                var list = Newtonsoft.Json.JsonConvert.DeserializeObject<List<TDataField>>(JsonConvert.SerializeObject(dyn, TypeOnlyContractResolver<TDataField>.Settings()));
                if ("Insert".Equals(mode))
                {
                    // Defaults to appending. With a selection at index 2 of 5, the fields go in at
                    // 3. A DataFiled not in the list gives IndexOf -1, so they go in at 0.
                    var index = DataFieldList.Count;
                    if (DataFiled != null)
                        index = DataFieldList.IndexOf(DataFiled) + 1;
                    DataFieldList.InsertRange(index, list);
                    DataFieldList = new List<TDataField>(DataFieldList);
                    return;
                }

                DataFieldList = list;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Numbering comes from the list count, so with 3 fields the new one is fieldName4. After a
        /// delete, the number can repeat an existing Code.
        /// </summary>
        private void OnAddCommand(object obj)
        {
            if (DataFieldList == null)
                return;

            var df = new TDataField();
            df.Name = "字段名称" + (DataFieldList.Count + 1);
            df.Code = "fieldName" + (DataFieldList.Count + 1);
            df.Type = "varchar(100)";
            df.Length = 100;
            df.IsNullable = true;

            DataFieldList.Add(df);
            DataFieldList = new List<TDataField>(DataFieldList);

            // Selecting the new field loads its editor through OnDataFieldChanged.
            DataFiled = df;
        }

        /// <summary>
        /// Asks for confirmation with the selection count. It then removes every list entry that
        /// List.IndexOf finds in the copied selection, which uses TDataField's equality.
        /// </summary>
        private void OnDeleteCommand(object obj)
        {
            if (DataFields == null || DataFields.Count == 0)
                return;

            var rlt = WdWinUtils.AskYesNo($"确认删除选定的{DataFields.Count}行单元格？");
            if (rlt != MessageBoxResult.Yes)
                return;

            var list = new List<TDataField>(DataFields.ToArray<TDataField>());
            DataFieldList.RemoveAll(df => list.IndexOf(df) > -1);

            DataFieldList = new List<TDataField>(DataFieldList);
        }

        /// <summary>
        /// Choices for SearchField, filled once in the constructor; it is a plain property, so
        /// replacing it raises no notification.
        /// </summary>
        public List<TDataField> SearchFieldList
        {
            get { return searchFieldList; }
            set { searchFieldList = value; }
        }
        #region
        private List<TDataField> searchFieldList;
        #endregion

        /// <summary>
        /// The copy and delete commands act on the fields picked in the list (DataFields).
        /// </summary>
        private void lbDataFields_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Copies SelectedItems into a new collection, so DataFields is a snapshot of the
            // selection at this moment, not a live view.
            DataFields = new ObservableCollection<TDataField>(((ListBox)sender).SelectedItems.Cast<TDataField>());
        }

        /// <summary>
        /// SearchFieldList must exist before SearchField is set. Setting SearchField runs
        /// FilterData, which leaves ShowDataFieldList null while DataFieldList is unset. The
        /// commands are created before InitializeComponent, so they already exist when the XAML is
        /// loaded.
        /// </summary>
        public TDataFieldsMgrFgm()
        {
            SearchFieldList = new List<TDataField>(TDataField.Properties);
            SearchFieldList.Insert(0, new TDataField() { Name = "全局", Code = "" });
            SearchField = SearchFieldList[0];

            CopyCommand = new ActionCommand(OnCopyCommand, 500);
            PasteCommand = new ActionCommand(OnPasteCommand, 500);
            AddCommand = new ActionCommand(OnAddCommand, 500);
            DeleteCommand = new ActionCommand(OnDeleteCommand, 500);

            ApplyBatchOpCommand = new ActionCommand(OnApplyBatchOpCommand, 500);

            InitializeComponent();
        }
    }
}
