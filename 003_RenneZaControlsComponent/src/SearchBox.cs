/*
 * A WPF text box, derived from ButtonEdit, that opens a search panel (SearchBoxPanel inside a
 * WDPopup) below itself and writes the chosen row back into Text, Value, SelectedData and, if set,
 * an external dictionary. Space key-ups, gaining focus when IsFocusOpen is set, changes of IsOpen
 * and the DefaultCommand created in OnInitialized all lead to OpenSearchPanel. OpenSearchPanel
 * either hands a ContinueOpen callback to PanelOpeningAwait subscribers or raises PanelOpening,
 * which can cancel. Only then does OnOpenSearchPanel build the panel from the current property
 * values. When the popup closes it stamps _CloseTime and IsPanelReturn, and OnGotFocus reads them
 * so the panel does not reopen at once. In key-value mode, assigning Value looks up the matching
 * DataSource row and shows its text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Input;
using System.Windows.Controls;
using System.Collections;


using RenneZa.Common.Controls;
using RenneZa.Common.Command;
using RenneZa.DB.SQLite;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using Newtonsoft.Json;

namespace RenneZa.Controls.Component
{
    /// <summary>
    /// 远程搜索框
    /// </summary>
    public class SearchBox : ButtonEdit
    {
        #region Private Variables
        /// <summary>
        /// 每页数量
        /// </summary>
        int _PageSize = 50;

        /// <summary>
        /// 编辑框绑定字段名称
        /// </summary>
        string _KeywordField;


         /// <summary>
         /// Time the popup last closed. Starting at MinValue lets the first focus gain pass the
         /// 1000 ms check in OnGotFocus, and OnLostFocus puts it back to MinValue after a panel
         /// return.
         /// </summary>
         DateTime _CloseTime = DateTime.MinValue;
         /// <summary>
         /// Time of the previous Space key-up, compared with the next one in OnKeyUp. It is updated
         /// on every Space while space search is on, in both single and double mode.
         /// </summary>
         DateTime _PreSpaceKeyUpTime = DateTime.Now;
         /// <summary>
         /// Count of Space key-ups that each came within 200 ms of the one before. In double-space
         /// mode a count of 2 opens the panel, and the count is then reset to 0.
         /// </summary>
         int _PreSpaceKeyUpCount = 0;
        /// <summary>
        /// 异常状态文本颜色
        /// </summary>
        Brush _StatusErrorBrush = Brushes.Red;
        /// <summary>
        /// The warning and disabled brushes, like the error brush, are only passed to
        /// SearchBoxPanel when it opens.
        /// </summary>
        Brush _StatusWarningBrush = Brushes.Orange;
        Brush _StatusDisableBrush = Brushes.Gray;

        /// <summary>
        /// 状态绑定字段
        /// </summary>
        string _StatusBinding;

        /// <summary>
        /// These values go to the panel unchanged together with StatusBinding; this control never
        /// compares them itself.
        /// </summary>
        object _StatusErrorValue;
        object _StatusWarningValue;
        object _StatusDisableValue;

        /// <summary>
        /// Enables the DataSource lookup in ValuePropertyChanged, which turns an assigned Value
        /// back into display text.
        /// </summary>
        bool _IsKeyValueMode = false;

        /// <summary>
        /// Static, so one setting switches Space-key searching on or off for every SearchBox at
        /// once.
        /// </summary>
        static bool _IsUseSpaceSearch;
        #endregion

        #region Public Properties

        /// <summary>
        /// 返回当中选中的项
        /// </summary>
        public object SelectedData
        {
            get
            {
                return GetValue(SelectedDataProperty);
            }
            set
            {
                SetValue(SelectedDataProperty, value);
            }
        }
        /// <summary>
        /// Binds two-way by default, so the row picked in the panel reaches a bound property. The
        /// popup's Closed handler sets it before OnSearchReturn reads it.
        /// </summary>
        public static readonly DependencyProperty SelectedDataProperty =
            DependencyProperty.Register("SelectedData", typeof(object), typeof(SearchBox), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));


        /// <summary>
        /// 每页数量
        /// </summary>
        public int PageSize { get => _PageSize; set => _PageSize = value; }

        /// <summary>
        /// 编辑框绑定字段名称
        /// </summary>
        public string KeywordField { get => _KeywordField; set => _KeywordField = value; }

        /// <summary>
        /// 异常状态文本颜色
        /// </summary>
        public Brush StatusErrorBrush { get => _StatusErrorBrush; set => _StatusErrorBrush = value; }
        public Brush StatusWarningBrush { get => _StatusWarningBrush; set => _StatusWarningBrush = value; }
        public Brush StatusDisableBrush { get => _StatusDisableBrush; set => _StatusDisableBrush = value; }

        /// <summary>
        /// 状态绑定字段
        /// </summary>
        public string StatusBinding { get => _StatusBinding; set => _StatusBinding = value; }
        public object StatusErrorValue { get => _StatusErrorValue; set => _StatusErrorValue = value; }
        public object StatusWarningValue { get => _StatusWarningValue; set => _StatusWarningValue = value; }
        public object StatusDisableValue { get => _StatusDisableValue; set => _StatusDisableValue = value; }


        /// <summary>
        /// Passed to the panel as it stands each time the panel opens.
        /// </summary>
        public IDictionary<string, IDictionary<object, object>> KVColumns
        {
            get
            {
                return (IDictionary<string, IDictionary<object, object>>)GetValue(KVColumnsProperty);
            }
            set
            {
                SetValue(KVColumnsProperty, value);
            }
        }
        public static readonly DependencyProperty KVColumnsProperty =
            DependencyProperty.Register("KVColumns", typeof(IDictionary<string, IDictionary<object, object>>), typeof(SearchBox));

        /// <summary>
        /// panel显示时，宽度
        /// </summary>
        public int SearchPanelWidth
        {
            get
            {
                return (int)GetValue(SearchPanelWidthProperty);
            }
            set
            {
                SetValue(SearchPanelWidthProperty, value);
            }
        }
        /// <summary>
        /// The default of 350 becomes the panel's width and, through it, the popup's width.
        /// </summary>
        public static readonly DependencyProperty SearchPanelWidthProperty =
            DependencyProperty.Register("SearchPanelWidth", typeof(int), typeof(SearchBox), new PropertyMetadata(350));


        public int SearchPanelHeight
        {
            get
            {
                return (int)GetValue(SearchPanelHeightProperty);
            }
            set
            {
                SetValue(SearchPanelHeightProperty, value);
            }
        }
        /// <summary>
        /// 0 means no explicit height: the panel keeps its own Height and OnOpenSearchPanel copies
        /// that to the popup.
        /// </summary>
        public static readonly DependencyProperty SearchPanelHeightProperty =
            DependencyProperty.Register("SearchPanelHeight", typeof(int), typeof(SearchBox), new PropertyMetadata(0));

        /// <summary>
        /// 文本字段
        /// </summary>
        public string TextValueField
        {
            get
            {
                return (string)GetValue(TextValueFieldProperty);
            }
            set
            {
                // Example: "Name,Id" sets TextField to "Name" and ValueFiled to "Id". A third part
                // is ignored, and a value without a comma leaves both fields unchanged. The split
                // only happens when this CLR setter runs, not when the property is changed
                // directly through SetValue.
                if (value != null && value.Contains(","))
                {
                    var f = value.Split(',');
                    TextField = f[0];
                    ValueFiled = f[1];
                }
                SetValue(TextValueFieldProperty, value);
            }
        }
        public static readonly DependencyProperty TextValueFieldProperty =
            DependencyProperty.Register("TextValueField", typeof(string), typeof(SearchBox), new PropertyMetadata(null));

        /// <summary>
        /// 文本字段
        /// </summary>
        public string TextField
        {
            get
            {
                return (string)GetValue(TextFieldProperty);
            }
            set
            {
                // Empty or whitespace names are stored as null, which makes OnSearchReturn fall
                // back to the row's first key.
                SetValue(TextFieldProperty, String.IsNullOrWhiteSpace(value) ? null : value);
            }
        }
        public static readonly DependencyProperty TextFieldProperty =
            DependencyProperty.Register("TextField", typeof(string), typeof(SearchBox), new PropertyMetadata(null));
        /// <summary>
        /// 值字段
        /// </summary>
        public string ValueFiled
        {
            get
            {
                return (string)GetValue(ValueFiledProperty);
            }
            set
            {
                // Stored as null when blank, so OnSearchReturn then takes Value from the row's
                // second key.
                SetValue(ValueFiledProperty, String.IsNullOrWhiteSpace(value) ? null : value);
            }
        }
        public static readonly DependencyProperty ValueFiledProperty =
            DependencyProperty.Register("ValueFiled", typeof(string), typeof(SearchBox), new PropertyMetadata(null));
        public bool IsKeyValueMode { get => _IsKeyValueMode; set => _IsKeyValueMode = value; }


        /// <summary>
        /// 值字段值
        /// </summary>
        public object Value
        {
            get
            {
                return GetValue(ValueProperty);
            }
            set
            {
                SetValue(ValueProperty, value);
            }
        }

        public static readonly DependencyProperty ValueProperty =
                DependencyProperty.Register("Value", typeof(object), typeof(SearchBox), new PropertyMetadata(new PropertyChangedCallback(ValuePropertyChanged)));
        /// <summary>
        /// Maps an assigned Value back to display text. This happens only in key-value mode, with
        /// both field names set and a DataSource present. It scans the rows in order and stops at
        /// the first IDictionary row whose ValueFiled entry matches.
        /// </summary>
        private static void ValuePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            
            SearchBox box = d as SearchBox;
            // Both sides are compared as strings, so an int Value of 5 matches a row holding "5",
            // and a null Value matches a row whose value entry is null.
            var data = e.NewValue?.ToString();
            if (box.IsKeyValueMode && !String.IsNullOrEmpty(box.ValueFiled) && !string.IsNullOrEmpty(box.TextField) && box.DataSource != null)
            {
                var it = box.DataSource.GetEnumerator();
                while (it.MoveNext())
                {
                    var item = it.Current as IDictionary<string, object>;
                    if (item != null && item.ContainsKey(box.ValueFiled))
                    {
                        if (string.Equals(data,item[box.ValueFiled]?.ToString()) && item.ContainsKey(box.TextField))
                        {
                            // Writing Text through SetValue runs OnTextChanged, which sets Value
                            // to null if the found text is empty. When no row matches, Text is
                            // left as it was.
                            box.SetValue(TextBox.TextProperty, item[box.TextField]?.ToString());
                            return;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 列表样式
        /// 和DataGrid.columns中的内容一样
        /// </summary>
        public string ColumnsStyle
        {
            get
            {
                return (string)GetValue(ColumnsStyleProperty);
            }
            set
            {
                SetValue(ColumnsStyleProperty, value);
            }
        }
        public static readonly DependencyProperty ColumnsStyleProperty =
            DependencyProperty.Register("ColumnsStyle", typeof(string), typeof(SearchBox), new PropertyMetadata(""));


        /// <summary>
        /// 最大可见列数，超过次数后会显示滚动条
        /// </summary>
        public int MaxShowColumnNum
        {
            get
            {
                return (int)GetValue(MaxShowColumnNumProperty);
            }
            set
            {
                SetValue(MaxShowColumnNumProperty, value);
            }
        }
        public static readonly DependencyProperty MaxShowColumnNumProperty =
            DependencyProperty.Register("MaxShowColumnNum", typeof(int), typeof(SearchBox), new PropertyMetadata(6));
        /// <summary>
        /// 服务id
        /// </summary>
        public string ServiceId
        {
            get
            {
                return (string)GetValue(ServiceIdProperty);
            }
            set
            {
                SetValue(ServiceIdProperty, value);
            }
        }
        public static readonly DependencyProperty ServiceIdProperty =
            DependencyProperty.Register("ServiceId", typeof(string), typeof(SearchBox), new PropertyMetadata(null));


        public string ServiceName
        {
            get
            {
                return (string)GetValue(ServiceNameProperty);
            }
            set
            {
                SetValue(ServiceNameProperty, value);
            }
        }
        public static readonly DependencyProperty ServiceNameProperty =
            DependencyProperty.Register("ServiceName", typeof(string), typeof(SearchBox), new PropertyMetadata(null));

        /// <summary>
        /// 默认Service数据源
        /// </summary>
        public string ServiceDatabase
        {
            get
            {
                return (string)GetValue(ServiceDatabaseProperty);
            }
            set
            {
                SetValue(ServiceDatabaseProperty, value);
            }
        }
        public static readonly DependencyProperty ServiceDatabaseProperty =
            DependencyProperty.Register("ServiceDatabase", typeof(string), typeof(SearchBox), new PropertyMetadata(null));

        /// <summary>
        /// 服务Sql
        /// </summary>
        public string ServiceSql
        {
            get
            {
                // A null SQL is read as an empty string, so the panel receives "" rather than
                // null.
                return (string)GetValue(ServiceSqlProperty) ?? "";
            }
            set
            {
                SetValue(ServiceSqlProperty, value);
            }
        }
        public static readonly DependencyProperty ServiceSqlProperty =
            DependencyProperty.Register("ServiceSql", typeof(string), typeof(SearchBox), new PropertyMetadata(null));
        /// <summary>
        ///  请求参数
        /// </summary>
        public string RequestParamsStr
        {
            get
            {
                return (string)GetValue(RequestParamsStrProperty);
            }
            set
            {
                SetValue(RequestParamsStrProperty, value);
            }
        }
        public static readonly DependencyProperty RequestParamsStrProperty =
            DependencyProperty.Register("RequestParamsStr", typeof(string), typeof(SearchBox), new PropertyMetadata(""));


        /// <summary>
        /// 行样式
        /// </summary>
        public Style RowStyle
        {
            get
            {
                return (Style)GetValue(RowStyleProperty);
            }
            set
            {
                SetValue(RowStyleProperty, value);
            }
        }
        public static readonly DependencyProperty RowStyleProperty =
            DependencyProperty.Register("RowStyle", typeof(Style), typeof(SearchBox), new PropertyMetadata(null));


        /// <summary>
        /// panel是否正在显示
        /// </summary>
        public bool IsPanelShowing
        {
            get
            {
                return (bool)GetValue(IsPanelShowingProperty);
            }
            set
            {
                SetValue(IsPanelShowingProperty, value);
            }
        }
        /// <summary>
        /// Set to true at the start of OnOpenSearchPanel and back to false right after the popup's
        /// IsOpen is set. It is not tied to the popup closing.
        /// </summary>
        public static readonly DependencyProperty IsPanelShowingProperty =
            DependencyProperty.Register("IsPanelShowing", typeof(bool), typeof(SearchBox), new PropertyMetadata(false));


        /// <summary>
        /// 如果此值不为空时,以此值为数据源,否则使用ServiceId.
        /// </summary>
        public IEnumerable<object> DataSource
        {
            get
            {
                return (IEnumerable<object>)GetValue(DataSourceProperty);
            }
            set
            {
                SetValue(DataSourceProperty, value);
            }
        }
        /// <summary>
        /// Also scanned by ValuePropertyChanged in key-value mode; only rows that are
        /// IDictionary&lt;string, object&gt; can match there.
        /// </summary>
        public static readonly DependencyProperty DataSourceProperty =
            DependencyProperty.Register("DataSource", typeof(IEnumerable<object>), typeof(SearchBox), new PropertyMetadata(null));


        /// <summary>
        /// 可编辑
        /// </summary>
        public bool IsEditable
        {
            get
            {
                return (bool)GetValue(IsEditableProperty);
            }
            set
            {
                SetValue(IsEditableProperty, value);
            }
        }
        /// <summary>
        /// OnPropertyChanged mirrors changes into IsReadOnly as its inverse.
        /// </summary>
        public static readonly DependencyProperty IsEditableProperty =
            DependencyProperty.Register("IsEditable", typeof(bool), typeof(SearchBox), new PropertyMetadata(true));

        /// <summary>
        /// PackageNo (set from XAML; the box only keeps it)
        /// </summary>
        public bool PackageNo
        {
            get { return (bool)GetValue(PackageNoProperty); }
            set { SetValue(PackageNoProperty, value); }
        }
        public static readonly DependencyProperty PackageNoProperty =
            DependencyProperty.Register("PackageNo", typeof(bool), typeof(SearchBox), new PropertyMetadata(false));

        /// <summary>
        /// 编辑框失去焦点返回时，不再重新显示panel
        ///由于编辑框使用了触发器，会在第二次获得焦点时重新弹出panel，这里暂时通过设定PanelReturn与CloseTime来判断返回方式，判断除窗口以外的返回方式
        /// </summary>
        public bool IsPanelReturn { get => _IsPanelReturn; set => _IsPanelReturn = value; }
       
        /// <summary>
        /// 是否打开下拉框
        /// </summary>
        public bool IsOpen
        {
            get
            {
                return (bool)GetValue(IsOpenProperty);
            }
            set
            {
                SetValue(IsOpenProperty, value);
            }
        }

        /// <summary>
        /// 获得焦点后是否打开
        /// </summary>
        public bool IsFocusOpen
        {
            get
            {
                return (bool)GetValue(IsFocusShowProperty);
            }
            set
            {
                SetValue(IsFocusShowProperty, value);
            }
        }

        public static bool IsUseSpaceSearch { get => _IsUseSpaceSearch; set => _IsUseSpaceSearch = value; }

        public bool IsDoubleSpaceOpen
        {
            get
            {
                return (bool)GetValue(IsDoubleSpaceOpenProperty);
            }
            set
            {
                SetValue(IsDoubleSpaceOpenProperty, value);
            }
        }

        /// <summary>
        /// 是否默认缓存
        /// </summary>
        public bool IsCache
        {
            get { return (bool)GetValue(IsCacheProperty); }
            set { SetValue(IsCacheProperty, value); }
        }

        /// <summary>
        /// 当控件数据发生变化时，自动绑定它到指定的--数据源键值对--字典里
        /// </summary>
        public IDictionary<string,object> AutoBindingData
        {
            get { return (IDictionary<string, object>)GetValue(AutoBindingDataProperty); }
            set { SetValue(AutoBindingDataProperty, value); }
        }

        public IDictionary<string, string> AutoBindingDataMapping
        {
            get { return (IDictionary<string, string>)GetValue(AutoBindingDataMappingProperty); }
            set { SetValue(AutoBindingDataMappingProperty, value); }
        }

        public string AutoBindingDataMappingJson
        {
            get { return (string)GetValue(AutoBindingDataMappingJsonProperty); }
            set { SetValue(AutoBindingDataMappingJsonProperty, value); }
        }

        public bool IsService2 { get => _IsService2; set => _IsService2 =  value; }
       
        /// <summary>
        /// Every change, from false to true or from true to false, runs OnIsOpenChanged and so
        /// calls OpenSearchPanel.
        /// </summary>
        public static readonly DependencyProperty IsOpenProperty =
DependencyProperty.Register("IsOpen", typeof(bool), typeof(SearchBox), new PropertyMetadata(false, new PropertyChangedCallback(OnIsOpenChanged)));

        public static readonly DependencyProperty IsFocusShowProperty =
DependencyProperty.Register("IsFocusShow", typeof(bool), typeof(SearchBox), new PropertyMetadata(false));

        public static readonly DependencyProperty IsDoubleSpaceOpenProperty =
DependencyProperty.Register("IsDoubleSpaceOpen", typeof(bool), typeof(SearchBox), new PropertyMetadata(false));
        public static readonly DependencyProperty IsCacheProperty =
    DependencyProperty.Register("IsCache", typeof(bool), typeof(SearchBox), new PropertyMetadata(false));

        public static readonly DependencyProperty AutoBindingDataProperty =
    DependencyProperty.Register("AutoBindingData", typeof(IDictionary<string,object>), typeof(SearchBox), new PropertyMetadata(null));
        public static readonly DependencyProperty AutoBindingDataMappingProperty =
    DependencyProperty.Register("AutoBindingDataMapping", typeof(IDictionary<string,string>), typeof(SearchBox), new PropertyMetadata(null));
        /// <summary>
        /// Parses the mapping text by hand into AutoBindingDataMapping: trim, drop the outer first
        /// and last characters, split pairs on ',' and key from value on ':'.
        /// </summary>
        public static readonly DependencyProperty AutoBindingDataMappingJsonProperty =
    DependencyProperty.Register("AutoBindingDataMappingJson", typeof(string), typeof(SearchBox), new PropertyMetadata(null, (obj,args) => {
        SearchBox box = obj as SearchBox;
        if(box != null) 
        {
            var value = args.NewValue as string;
            if(value != null) 
            {
                try {
                    value = value.Trim();
                    // Trace: {"Code":"ItemCode","Name":"ItemName"} becomes "Code":"ItemCode" and
                    // "Name":"ItemName". Each of these then becomes a pair such as Code →
                    // ItemCode.
                    var kvs = value.Substring(1, value.Length-2).Split(',');
                    Dictionary<string, string> dic = new Dictionary<string, string>();
                    foreach(var c in kvs) 
                    {
                         var arr = c.Trim().Split(':');
                        var key = arr[0].Trim();
                        // Removes the first and last character of both key and value, so each must
                        // be wrapped in single-character quotes.
                        key = key.Substring(1,key.Length-2);
                        var value2 = arr[1].Trim();
                        value2 = value2.Substring(1,value2.Length-2);
                        // A repeated key keeps the last value given for it.
                        dic[key] = value2;
                    }
                    box.AutoBindingDataMapping = dic;
                }catch(Exception ex) 
                {
                   // On malformed text, such as an empty string, a pair without a colon or a value
                   // containing a comma, the message goes to the console and
                   // AutoBindingDataMapping keeps its previous value.
                   Console.WriteLine(ex.Message); 
                }
            }
        }
    }));
        /// <summary>
        /// Because these events are declared with new, they hide the ButtonEdit events of the same
        /// name. Only handlers added through a SearchBox reference land in these fields and are
        /// raised by this class.
        /// </summary>
        private PanelEventHandler _panelOpening;
        /// <summary>
        /// 出现panel之前触发
        /// </summary>
        public new event PanelEventHandler PanelOpening
        {
            add { this._panelOpening += value; }
            remove { this._panelOpening -= value; }
        }
        private PanelSearchingEventHandler _panelSearching;
        /// <summary>
        /// 数据检索之前触发
        /// </summary>
        public new event PanelSearchingEventHandler PanelSearching
        {
            add { this._panelSearching += value; }
            remove { this._panelSearching -= value; }
        }

        /// <summary>
        /// panel关闭时
        /// </summary>
        public new event EventHandler PanelClosed;

        /// <summary>
        /// 检索数据之前，用于等待面板中某部分数据加载完毕
        /// </summary>
        public new event PanelEventHandler PanelOpeningAwait;

        #endregion
        #region 构造函数

         bool _IsPanelReturn;
        bool _IsService2;
        #endregion
        #region 初始化
        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);
            // Keeps a command assigned before initialization, for example from XAML. In that case
            // Space runs that command instead of this one.
            if (DefaultCommand == null)
                DefaultCommand = new ActionCommand(this.OnDefaultCommand, 500);
        }
        private void OnDefaultCommand(object obj)
        {
            OpenSearchPanel();
        }


        #endregion



        #region Handel Events
        protected override void OnKeyUp(KeyEventArgs e)
        {
            // Space search: when IsDoubleSpaceOpen is false, one Space opens the panel. When it is
            // true, two Space key-ups within 200 ms of each other are needed.
            if(e.Key == Key.Space && _IsUseSpaceSearch) 
            {
                var isReThrow = false;
                if(IsDoubleSpaceOpen) 
                {
                    // Trace: Space at t=0 after a long pause gives a count of 1 and returns. Space
                    // at t=150 gives a count of 2 and opens, then the count resets to 0. Space at
                    // t=300 starts over at 1.
                    if((DateTime.Now- _PreSpaceKeyUpTime).TotalMilliseconds <200) 
                    {
                        _PreSpaceKeyUpCount++;
                    }
                    else 
                    {
                        _PreSpaceKeyUpCount = 1;
                    }

                    if(_PreSpaceKeyUpCount < 2) 
                    {
                        isReThrow = true;
                    }
                }
                _PreSpaceKeyUpTime = DateTime.Now;
                if(isReThrow) 
                {
                    // The first Space of a pair returns without marking the event handled and
                    // without calling base.OnKeyUp.
                    return;
                }
                _PreSpaceKeyUpCount = 0;

                e.Handled = true;
                // Removes the typed space and any other surrounding blanks before the text serves
                // as the search keyword.
                this.Text = this.Text.Trim();
                // A command that can run takes priority. The default command from OnInitialized
                // also ends in OpenSearchPanel.
                if (DefaultCommand != null && DefaultCommand.CanExecute(DefaultCommandParameter))
                    DefaultCommand.Execute(DefaultCommandParameter);
                else
                {
                    this.OpenSearchPanel();
                }

                // Returning here keeps base.OnKeyUp from receiving the handled Space.
                return;
            }

            base.OnKeyUp(e);
        }
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            if (e.Property == IsEditableProperty)
            {
                // This is how IsEditable takes effect: it never changes anything directly and only
                // inverts IsReadOnly.
                IsReadOnly = !IsEditable;
            }
        }
        protected override void OnTextChanged(TextChangedEventArgs e)
        {
            base.OnTextChanged(e);

            // An empty text clears Value. OnSearchReturn sets Text before Value, so an empty
            // display text cannot wipe the value it then assigns.
            if (string.IsNullOrEmpty(Text))
                this.Value = null;
        }
        protected override void OnLostFocus(RoutedEventArgs e)
        {
            base.OnLostFocus(e);
            // After a panel return, clearing _CloseTime lets the next focus gain open the panel
            // without waiting out the 1000 ms window.
            if (IsPanelReturn)
                _CloseTime = DateTime.MinValue;
        }
        protected override void OnGotFocus(RoutedEventArgs e)
        {
            base.OnGotFocus(e);
            if (e.Handled)
                return;

            // Resets IsPanelReturn on each focus gain while IsFocusOpen is on. The popup's Closed
            // handler sets it to true again.
            if (IsFocusOpen)
            {
                IsPanelReturn = false;
                //上次关闭时间和当前事件相差1000毫秒以上才能显示;
                if ((DateTime.Now - _CloseTime).TotalMilliseconds > 1000)
                    OpenSearchPanel();
            }
            
        }
        #endregion

            #region 打开searchPanel

            /// <summary>
            /// 打开检索面板
            /// </summary>
            public void OpenSearchPanel()
            {
                // Stops only when IsReadOnly is true while IsEditable is still true. Setting
                // IsEditable to false makes IsReadOnly true, but the panel can still open.
                if (IsReadOnly && IsEditable)
                    return;

                PanelOpeningEventArgs args = new PanelOpeningEventArgs() { Box = this };
                // With any PanelOpeningAwait subscriber, the panel opens only when a handler calls
                // args.ContinueOpen. PanelOpening and args.Cancel are not consulted on that path.
                if (PanelOpeningAwait != null)
                {
                    args.ContinueOpen = ContinueOpen;
                    PanelOpeningAwait(this, args);
                    return;
                }
                // PanelOpening handlers share args, so any of them can set Cancel to stop the
                // open.
                if (_panelOpening != null)
                    _panelOpening(this, args);

                if (args.Cancel)
                    return;

                OnOpenSearchPanel();
            }
           
            private void OnOpenSearchPanel()
            {
                // Builds a new popup and panel on every call and opens them under this box.
                IsPanelShowing = true;

                WDPopup pw = new WDPopup();
                // Every setting is read once here, so later changes to this box do not reach a
                // panel that is already open.
                SearchBoxPanel panel = new SearchBoxPanel(ServiceId, KeywordField)
                {
                    Keyword = this.Text.Trim(),
                    PageSize = this.PageSize,
                    KVColumns = this.KVColumns,
                    DataSource = this.DataSource,
                    ServiceName = this.ServiceName ?? "",
                    ServiceDatabase = this.ServiceDatabase ?? "",
                    RequestParamsStr = this.RequestParamsStr ?? "",
                    RowStyle = this.RowStyle ?? null,
                    ColumnsStyle = this.ColumnsStyle,
                    MaxShowColumnNum = this.MaxShowColumnNum,
                    ServiceSql = this.ServiceSql,
                    IsCache = this.IsCache,
                    StatusBinding = this.StatusBinding,
                    StatusWarningValue = this.StatusWarningValue,
                    StatusErrorValue = this.StatusErrorValue,
                    StatusDisableValue = this.StatusDisableValue,
                    StatusWarningBrush = this.StatusWarningBrush,
                    StatusErrorBrush = this.StatusErrorBrush,
                    StatusDisableBrush = this.StatusDisableBrush,
                    IsService2 = this.IsService2,
                };
                panel.Width = SearchPanelWidth;

                // With SearchPanelHeight at 0 or below, no height is set on the panel.
                if (SearchPanelHeight > 0)
                    panel.Height = SearchPanelHeight;

                // Attaches the handlers subscribed at this moment. Delegates are immutable, so
                // handlers added to PanelSearching later miss this panel; a null delegate adds
                // nothing.
                panel.PanelSearching += _panelSearching;
                // Closing the popup here runs the Closed handler below, which performs the
                // write-back.
                panel.PanelClose += (s, e) =>
                {
                    pw.IsOpen = false;
                };

                // Copied from the panel so the popup takes the panel's size.
                pw.Width = panel.Width;
                pw.Height = panel.Height;
                pw.PlacementTarget = this;
                pw.Placement = PlacementMode.Bottom;

                pw.Child = panel;
                pw.StaysOpen = false;
                pw.AllowsTransparency = true;
                // Runs on every close. It stamps the close time, refocuses the box, copies the
                // selection back if the panel has a result, then raises PanelClosed.
                pw.Closed += (sender, e) => {
                    _CloseTime = DateTime.Now;
                    IsPanelReturn = true;
                    // Refocusing can fire OnGotFocus just after _CloseTime was stamped, and the
                    // 1000 ms check there keeps the panel from reopening at once.
                    this.Focus();
                    // When DialogResult is false, SelectedData, Text and Value keep their earlier
                    // values.
                    if (panel.DialogResult)
                    {
                        SelectedData = panel.SelectedItem;
                        OnSearchReturn();
                    }
                    // Moves the caret to the end of the new text so typing continues after it.
                    this.CaretIndex = this.Text.Length;
                    
                    // Raised with the popup as sender, whether or not a row was taken.
                    PanelClosed?.Invoke(sender, e);
                };

                pw.PresentationSource = PresentationSource.FromVisual(this);

                pw.IsOpen = true;

                IsPanelShowing = false;
            }


            

            /// <summary>
            /// Passed to PanelOpeningAwait handlers as args.ContinueOpen. It skips the PanelOpening
            /// and Cancel steps and builds the panel directly.
            /// </summary>
            private void ContinueOpen()
            {
            OnOpenSearchPanel();
            }

       


            #endregion
        #region 返回后接收数据
        /// <summary>
        /// Copies the chosen row into the box. It only acts when SelectedData is an
        /// IDictionary&lt;string, object&gt;; other row types leave Text and Value unchanged.
        /// </summary>
        private void OnSearchReturn()
        {
            var selectData = SelectedData as IDictionary<string, object>;
            if (selectData != null)
            {
                
                // Assigning the property to itself runs the CLR setter again, which splits a
                // "text,value" string into TextField and ValueFiled before they are read below.
                TextValueField = this.TextValueField;

                // The row must contain TextField. A null entry shows as an empty string.
                if (TextField != null)
                    Text = selectData[TextField]?.ToString()??"";
                else
                    Text = selectData[selectData.Keys.ToArray()[0]]?.ToString()??"";
                
                if (ValueFiled != null)
                    Value = selectData[ValueFiled];
                else
                    Value = selectData[selectData.Keys.ToArray()[1]];

                // Both the target dictionary and the mapping must be set; row keys missing from
                // the mapping are skipped.
                if(AutoBindingData != null && AutoBindingDataMapping != null) 
                {
                    foreach(var kv in selectData) 
                    {
                        if(AutoBindingDataMapping.ContainsKey(kv.Key)) 
                        {
                            // Example: with mapping {"Code": "ItemCode"} and row {"Code": 7,
                            // "Name": "Bolt"}, AutoBindingData["ItemCode"] becomes 7 and Name is
                            // ignored.
                            AutoBindingData[AutoBindingDataMapping[kv.Key]] = kv.Value;
                        }
                    }
                }
            }
        }
            #endregion
        /// <summary>
        /// Called by WPF for any change of IsOpen. It never reads e.NewValue and always tries to
        /// open the panel.
        /// </summary>
        private static void OnIsOpenChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            SearchBox editor = d as SearchBox;
            if (editor != null)
            {
                editor.OpenSearchPanel();
            }
        }


    }



}
