/*
 * Shows a search box over a DataGrid and loads rows one page at a time, either by filtering an
 * in-memory data source (optionally filled from a local cache) or by a remote service request. It
 * signals the outcome through PanelClose when a row is chosen or the user cancels. Host properties
 * are forwarded to Model, which holds the keyword, paging state, items and selection that the grid
 * and the handlers share. The search, page and refresh commands all lead to NetworkLoadPage, which
 * lets PanelSearching handlers cancel or rewrite the keyword, loads one page, builds the grid
 * columns once and resets the selection.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using RenneZa.Common.Config;
using RenneZa.Common.Extension;
using RenneZa.DB.SQLite;
using Renneza.Service.Client;
using ListV1 = System.Collections.Generic.List<object>;
using ListV2 = System.Collections.Generic.List<System.Collections.Generic.IDictionary<string, object>>;
using DataSource = System.Collections.Generic.IEnumerable<object>;
using DataSourceV1 = System.Collections.Generic.IEnumerable<object>;
using DataSourceV2 = System.Collections.Generic.IEnumerable<System.Collections.Generic.IDictionary<string, object>>;
using DataGridRowEventArgs = System.Windows.Controls.DataGridRowEventArgs;
using Keys = System.Windows.Forms.Keys;
using TextBox = System.Windows.Controls.TextBox;
using DataGrid = System.Windows.Controls.DataGrid;
using CheckBox = System.Windows.Controls.CheckBox;
using System.Windows.Input;
using DataGridTextColumn = System.Windows.Controls.DataGridTextColumn;
using RenneZa.Common.Fragments;
using RenneZa.Common.Model.View;

namespace RenneZa.Controls.Component
{
    /// <summary>
    /// SearchBoxPanel.xaml 的交互逻辑
    /// </summary>
    public partial class SearchBoxPanel : UserControl
    {
        /// <summary>
        /// 每页条数
        /// </summary>
        public int PageSize { set => Model.SetPageSize(value); }

        /// <summary>
        /// 最大显示列数
        /// </summary>
        public int MaxShowColumnNum { set => Model.MaxShowColumnNum = value; }

        /// <summary>
        /// 查询关键词
        /// </summary>
        public string Keyword { set => Model.Keyword = value; }

        /// <summary>
        /// 服务名称
        /// </summary>
        public string ServiceName { set => Model.ServiceName = value; }

        /// <summary>
        /// 服务数据库
        /// </summary>
        public string ServiceDatabase { set => Model.ServiceDatabase = value; }

        /// <summary>
        /// 服务SQL
        /// </summary>
        public string ServiceSql { set => Model.ServiceSql = value; }

        /// <summary>
        /// 请求参数
        /// </summary>
        public string RequestParamsStr { set => Model.RequestParamsStr = value; }

        /// <summary>
        /// 当前选择的项
        /// </summary>
        public Object SelectedItem => Model?.SelectedItem;

        /// <summary>
        /// 数据列样式
        /// </summary>
        public string ColumnsStyle
        {
            // Rebuilds Columns from the style string. UpdateColumns copies Columns into the grid
            // only while the grid has no columns, so set this before the first page arrives. Set
            // KVColumns first as well, because BuildColumns attaches converters only for keys
            // present at that moment.
            set => BuildColumns(value);
        }


        /// <summary>
        /// 行样式
        /// </summary>
        public Style RowStyle
        {
            // A null value leaves the current row style in place. BuildDataGridStyle later
            // replaces this style whenever StatusBinding is set.
            set { if (value != null) dg.RowStyle = value; }
        }


        /// <summary>
        /// 数据列集合
        /// </summary>
        public List<DataGridTextColumn> Columns { get; internal set; } = new List<DataGridTextColumn>();
        
        
        
        /// <summary>
        /// 键值转换列集合
        /// </summary>
        public IDictionary<string, IDictionary<object, object>> KVColumns
        {
            // Columns whose bound name is a key here get Model as their value converter, with the
            // column name as the converter parameter.
            set{ Model.KVColumns = value;}
        }

        /// <summary>
        /// 数据源
        /// </summary>
        public DataSource DataSource { get; internal set; }

        /// <summary>
        /// 文字是否有改变
        /// </summary>
        public bool TextChanged { get; set; }

        /// <summary>
        /// 是否缓存数据
        /// </summary>
        public bool IsCache { get; set; } = false;

        /// <summary>
        /// 对话框结果,设置时触发关闭事件
        /// </summary>
        public bool DialogResult
        {
            // PanelClose is raised on every assignment, even when the value does not change, so
            // each set is a close request.
            set
            {
                _DialogResult = value;
                if (PanelClose != null)
                {
                    PanelClose(this, new EventArgs());
                }
            }
            get => _DialogResult;
        }

        /// <summary>
        /// Backing value read by hosts after PanelClose fires: true means a row was confirmed,
        /// false means cancel.
        /// </summary>
        private bool _DialogResult;

        /// <summary>
        /// 错误级别字段颜色
        /// </summary>
        public Brush StatusErrorBrush { get; set; } = Brushes.Red;

        /// <summary>
        /// 警告级别字段颜色
        /// </summary>
        public Brush StatusWarningBrush { get; set; } = Brushes.Orange;

        /// <summary>
        /// 禁用级别字段颜色
        /// </summary>
        public Brush StatusDisableBrush { get; set; } = Brushes.Gray;

        /// <summary>
        /// 状态绑定字段名称
        /// </summary>
        public string StatusBinding { get; set; } = null;

        /// <summary>
        /// 错误级别字段值
        /// </summary>
        public Object StatusErrorValue { get; set; } = null;

        /// <summary>
        /// 警告级别字段值
        /// </summary>
        public Object StatusWarningValue { get; set; } = null;

        /// <summary>
        /// 禁用级别字段值
        /// </summary>
        public Object StatusDisableValue { get; set; } = null;

        /// <summary>
        /// When true, the v2 service request is used even if ServiceId does not contain ".v2.".
        /// </summary>
        public bool IsService2 { get; set; } = false;

        /// <summary>
        /// 构造方法
        /// </summary>
        /// <param name="serviceId">服务ID</param>
        /// <param name="keywordField">关键词查询主键</param>
        public SearchBoxPanel(string serviceId, string keywordField)
        {
            // ServiceId and KeywordField are stored on Model only after InitializeComponent has
            // run.
            InitializeComponent();
            Model.ServiceId = serviceId;
            Model.KeywordField = keywordField;

            MouseLeftButtonDown += SearchBoxPanel_MouseLeftButtonDown;
        }

        protected async override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);
            // All three commands route into NetworkLoadPage: page takes an int page index, search
            // starts at PageIndexStart, and refresh clears the keyword and reloads the current
            // page.
            Model.CommandPage = new Common.Command.ActionCommand(OnCommandPage, 500);
            Model.CommandSearch = new Common.Command.ActionCommand(OnCommandSearch, 500);
            Model.CommandRefresh = new Common.Command.ActionCommand(OnCommandRefresh, 500); 
            
            // The await hands control back to the caller, so the first search and the handler
            // wiring continue afterwards on the UI thread's context.
            await Task.Delay(1);

            Model.CommandSearch.Execute(null);

            // These handlers are attached after the first search starts, so the initial load does
            // not mark the text as changed.
            dg.LoadingRow += DataGrid_LoadingRow;
            beSearch.TextChanged += BeSearchOnTextChanged;
            beSearch.Focus();
            dg.PreviewKeyDown += DgOnPreviewKeyDown;
            dg.MouseDoubleClick += DgOnMouseDoubleClick;

            // Runs last so the status triggers are added to the row style once the panel is set
            // up.
            BuildDataGridStyle();
        }


        private void BuildDataGridStyle()
        {
            // Without a status field name no triggers are built, and any RowStyle set by the host
            // is kept.
            if (string.IsNullOrEmpty(StatusBinding)) return;
            var style = (System.Windows.Style) this.Resources["DataGrid.Row.Style"];
            // Triggers are added in the order warning, error, disable. They test the same field
            // against different values, so their order matters only if two values are equal; in
            // that case the later trigger wins.
            if (StatusWarningValue != null)
                style.Triggers.Add(BuildDataGridRowStyleTrigger(StatusBinding, StatusWarningValue, StatusWarningBrush));
            if (StatusErrorValue != null)
                style.Triggers.Add(BuildDataGridRowStyleTrigger(StatusBinding, StatusErrorValue, StatusErrorBrush));
            if (StatusDisableValue != null)
                style.Triggers.Add(BuildDataGridRowStyleTrigger(StatusBinding, StatusDisableValue, StatusDisableBrush));

            // Replaces any style assigned through the RowStyle property with the resource style
            // that now carries the triggers.
            dg.RowStyle = style;
        }

        private DataTrigger BuildDataGridRowStyleTrigger(string binding, object value, System.Windows.Media.Brush color)
        {
            // The trigger fires when the row item's StatusBinding field equals the given value,
            // and then sets the row foreground to the given brush.
            var trigger = new DataTrigger
            {
                Binding = new System.Windows.Data.Binding(binding), Value = value,
            };
            var setter = new Setter();
            setter.Property = Control.ForegroundProperty;
            setter.Value = color;
            trigger.Setters.Add(setter);
            return trigger;
        }

        private void DgOnMouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Climbs the visual tree from the clicked element. Only a double-click inside a
            // DataGridRow can confirm; clicks on headers or empty space reach the root (null) and
            // do nothing.
            DependencyObject element = e.OriginalSource as DependencyObject;
            while (element != null)
            {
                if (element is System.Windows.Controls.DataGridRow)
                {
                    if (Model.SelectedItem != null)
                        DialogResult = true;
                    break;
                }
                else
                    element = System.Windows.Media.VisualTreeHelper.GetParent(element);
            }
        }

        private void DgOnPreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Marking Enter handled on key-down keeps the DataGrid from moving the selection to
            // the next row; the key-up handler then searches or confirms.
            if (e.Key.Equals(Key.Enter) || e.Key.Equals(Key.Return))
            {
                e.Handled = true;
            }
        }

        private void BeSearchOnTextChanged(object sender, TextChangedEventArgs e)
        {
            // Set by any edit and cleared after a successful load. It decides whether Enter
            // reloads or confirms.
            TextChanged = true;
        }

        private void DataGrid_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            // The row number continues across pages. For example, with PageIndexStart 0, PageIndex
            // 2 and PageSize 20, the first row shows 41.
            e.Row.Header = ((Model.PageIndex - Model.PageIndexStart) * Model.PageSize) + e.Row.GetIndex() + 1;
        }

        private void SearchBoxPanel_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
        }


        protected override void OnPreviewKeyUp(KeyEventArgs e)
        {
            // Up on the first item wraps to the last item and moves focus into the grid. Otherwise
            // it steps back one item and leaves the event unhandled.
            if (e.Key == System.Windows.Input.Key.Up)
            {
                if (Model.Items?.Count > 0)
                {
                    if (Model.SelectedIndex == 0)
                    {
                        Model.SelectedIndex = Model.Items.Count - 1;
                        dg.Focus();
                        e.Handled = true;
                    }
                    else
                    {
                        Model.SelectedIndex--;
                    }
                    return;
                }
            }

            // Down on the last item wraps to the first item and focuses the grid. Otherwise it
            // moves forward one item.
            if (e.Key == System.Windows.Input.Key.Down)
            {
                if (Model.Items?.Count > 0)
                {
                    if (Model.SelectedIndex == Model.Items.Count - 1)
                    {
                        Model.SelectedIndex = 0;
                        dg.Focus();
                        e.Handled = true;
                    }
                    else
                    {
                        Model.SelectedIndex++;
                    }
                    return;
                }
            }

            if (e.Key == System.Windows.Input.Key.Enter || e.Key == System.Windows.Input.Key.Return)
            {
                // Enter after an edit reloads from index 0 with the new text instead of confirming
                // a row that may belong to the old result.
                if (TextChanged)
                {
                    Model.CommandPage?.Execute(0);
                }
                else
                {
                    // Enter with unchanged text confirms the current selection, or shows a warning
                    // when nothing is selected.
                    BtnSelect_Click(null, null);
                    e.Handled = true;
                }
                return;
            }
            base.OnPreviewKeyUp(e);
        }

        protected override void OnKeyUp(KeyEventArgs e)
        {
            base.OnKeyUp(e);
            // Escape closes with a false result through the DialogResult setter.
            if (e.Key == System.Windows.Input.Key.Escape)
            {
                DialogResult = false;
                return;
            }
            

            if (e.Key == System.Windows.Input.Key.Left)
            {
                // Left pages back only while the current page is after PageIndexStart.
                if (Model.PageIndex > Model.PageIndexStart)
                {
                    int index = Model.PageIndex - 1;
                    Model.CommandPage?.Execute(index);
                }

                return;
            }

            if (e.Key == System.Windows.Input.Key.Right)
            {
                // The last page index is the ceiling of PageTotal / PageSize, with PageSize
                // treated as at least 1. For example, 45 rows at 20 per page give 3, so Right
                // advances only while PageIndex is below 3.
                int maxIndex = Math.Max(0, (int)Math.Ceiling(Model.PageTotal * 1.0 / Math.Max(Model.PageSize, 1)));
                if (Model.PageIndex < maxIndex)
                {
                    int index = Model.PageIndex + 1;
                    Model.CommandPage?.Execute(index);
                }

                return;
            }
        }

        private void Dg_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Left || e.Key == System.Windows.Input.Key.Right)
            {
                // Clearing Handled for Left and Right lets these keys reach OnKeyUp for paging
                // even when the grid has focus.
                e.Handled = false;
            }
        }
        private void BeSearch_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Enter || e.Key == System.Windows.Input.Key.Space)
            {
                // Enter or Space in the search box trims the keyword and restarts the search at
                // PageIndexStart.
                Model.Keyword = Model.Keyword.Trim();
                Model.CommandSearch?.Execute(null);
                e.Handled = true;
                return;
            }
            
            if (e.Key == Key.Left || e.Key == Key.Right)
            {
                // Left and Right are consumed here so that caret movement in the search box does
                // not also change the page in OnKeyUp.
                e.Handled = true;
            }
        }

        private void BtnSelect_Click(object sender, RoutedEventArgs e)
        {
            if (Model.SelectedItem != null)
                DialogResult = true;
            else
            {
                // With no selection the panel stays open and shows a localized warning instead of
                // closing.
                Model.Message = Locale.Instance["Common.Select.Data"];
                Model.MessageLevel = Common.Constant.IconType.Warning;
            }
        }

        private void BtnCancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }

        /// <summary>
        /// Lets the host close the panel with a false result, as Escape and the cancel button do.
        /// </summary>
        public void CloseWithCancel()
        {
            DialogResult = false;
        }

        private void OnCommandPage(object parameter)
        {
            // Any parameter that is not an int is ignored.
            if (parameter is int)
            {
                int index = (int)parameter;
                NetworkLoadPage(index);
            }
        }

        private void OnCommandRefresh(object parameter)
        {
            // Clears the keyword before reloading, so the current page is reloaded without a
            // filter.
            Model.Keyword = string.Empty;
            this.NetworkLoadPage(Model.PageIndex);
        }

        public void OnCommandSearch(object parameter)
        {
            NetworkLoadPage(Model.PageIndexStart);
        }

        private async void NetworkLoadPage(int index)
        {
            // The keyword is copied before the PanelSearching event, so a handler can supply
            // NewKeyword without changing Model.Keyword; a null NewKeyword falls back to the
            // current keyword.
            var keyword = Model.Keyword;
            if (PanelSearching != null)
            {
                var arg = new PanelSearchingEventArgs
                {
                    Panel = this,
                    PanelViewModel = this.Model,
                    Cancel = false,
                    Keyword = Model.Keyword,
                    NewKeyword = Model.Keyword
                };
                PanelSearching(this, arg);
                if (arg.Cancel) return;
                keyword = arg.NewKeyword ?? Model.Keyword;
            }

            // With caching on, DataSource is refilled from the local cache before every load,
            // which sends the load down the in-memory path below.
            if (IsCache) this.LoadCache();
            try
            {
                // The wait message is shown only while the list is still empty, so later page
                // loads do not show it.
                Model.WaitMessage = Model.Items.Count == 0 ? "正在加载,请稍候...": null;
                if (DataSource != null)
                {
                    DataSourceLoadPage(DataSource, index, keyword);
                }
                else
                {
                    var keywordParam = $"%{keyword}%";
                    // A value containing '|' is trimmed, has every "Keyword" replaced by the
                    // %-wrapped keyword, and is split on '|'. For example, "A|Keyword" with
                    // keyword ab gives ["A", "%ab%"]. Any other value gives a pair of the raw
                    // string and the wrapped keyword.
                    var paramsArray = Model.RequestParamsStr?.Contains("|") == true ? Model.RequestParamsStr.Trim().Replace("Keyword", keywordParam).Split('|').ToArray() : new object[2] { Model.RequestParamsStr, keywordParam };

                    var auth = "";
                    foreach (var param in paramsArray)
                    {
                        // Each parameter is wrapped in commas after doubling any comma it
                        // contains. For example, "a" then "%x%" build ",a,,%x%,"; a null parameter
                        // adds ",,".
                        auth = auth + "," + param?.ToString().Replace(",", ",,") + ",";
                    }
                    
                    // Drops the final trailing comma, turning ",a,,%x%," into ",a,,%x%".
                    auth = auth.Length > 0 ? auth.Substring(0, auth.Length - 1) : auth;
                    auth = $"{auth}";
                    
                    List<object> dataSource = null;
                    // The v2 request is used when IsService2 is set or ServiceId contains ".v2.".
                    // It sends page size, page index, raw keyword, the comma-joined parameters and
                    // the wrapped keyword, and reads the total from "totalCount".
                    if (IsService2 || Model.ServiceId.IndexOf(".v2.") > -1)
                    {
                        var response = await ServiceRequestV2.Get(Model.ServiceId).Arg("QueryPageSize", Model.PageSize.ToString())
                            .Arg("QueryPage", index.ToString()).Arg("QueryKeyword", keyword)
                            .Arg("QueryColumns", auth).Arg("QuerySql", keywordParam).RequestAsync();
                        Model.PageTotal = response.One<int>("totalCount");
                        dataSource = response.Dynamics();
                    }

                    // PageIndex is updated only after the request has succeeded, so a failed
                    // request keeps the previous page state.
                    Model.PageIndex = index;
                    UpdateColumns(dataSource);
                    Model.Items = new System.Collections.ObjectModel.ObservableCollection<object>(dataSource);
                }

                if (Model.Items?.Count > 0)
                {
                    // Every completed load selects the first row, or clears the selection when the
                    // list is empty.
                    Model.SelectedIndex = 0;
                }
                else
                {
                    Model.SelectedIndex = -1;
                }

                // Focus returns to the search box with the caret at the end, and TextChanged is
                // reset so the next Enter confirms.
                beSearch.Focus();
                beSearch.CaretIndex = beSearch.Text.Length;
                TextChanged = false;
            }
            catch (Exception e)
            {
                // A failure is shown as a warning message, and the items from the previous load
                // stay in place.
                Model.Message = e.GetMessage();
                Model.MessageLevel = Common.Constant.IconType.Warning;
            }
            finally
            {
                // Cleared whether the load succeeded or failed.
                Model.WaitMessage = null;
            }
        }

        private void LoadCache()
        {
            try
            {
                // The cache query receives a literal %Keyword% placeholder instead of the typed
                // keyword; the typed keyword is applied afterwards by DataSourceLoadPage.
                var keywordParams = "%Keyword%";
                var staticParams = Model.RequestParamsStr?.Contains("|") == true
                    ? Model.RequestParamsStr.Trim().Replace("Keyword", keywordParams).Split('|').ToArray()
                    : new object[] { Model.RequestParamsStr, keywordParams };
                // The cache is used only for the "common.query.table" service name. For other
                // names DataSource keeps its previous value.
                if ("common.query.table".Equals(Model.ServiceName))
                {
                    DataSource = LocalDbCacheHelper.QueryDataByParams(Model.ServiceId, staticParams);
                }
            }
            catch (Exception e)
            {
                // Cache errors are only written to the console, so the load goes on with whatever
                // DataSource held before.
                Console.WriteLine(e.Message);
            }
        }

        private void DataSourceLoadPage(DataSource dataSource, int index, string keyword = null)
        {
            // Each item must be an IDictionary<string, object>. A null keyword keeps every row.
            // Otherwise a row is kept when any string-valued field contains the keyword, ignoring
            // case; an empty keyword therefore keeps only rows that have at least one string
            // field.
            var data = dataSource.Where(ds =>
            {
                if (keyword != null)
                {
                    var entity = (System.Collections.Generic.IDictionary<string, object>)ds;

                    // 直接与关键词匹配
                    foreach (var key in entity.Keys)
                    {
                        if (entity[key] is string fieldText && fieldText.ToUpper().Contains(keyword.ToUpper()))
                        {
                            return true;
                        }
                    }

                    return false;
                }

                return true;
            });

            // The page index here is zero-based from the start of the filtered rows. For example,
            // index 1 with PageSize 20 skips 20 rows and takes the next 20.
            var items = data.Skip(Model.PageSize * index).Take(Model.PageSize).ToList();
            Model.PageIndex = index;
            // The total counts every matching row, not only this page, and supplies the page count
            // used by the Right key.
            Model.PageTotal = data.Count();
            UpdateColumns(items);
            Model.Items = new System.Collections.ObjectModel.ObservableCollection<object>(items);
        }

        private void UpdateColumns(List<Object> columns)
        {
            // Columns are built only once, from the first load; later loads with different fields
            // reuse the existing columns.
            if (dg.Columns.Count > 0) return;
            // Columns from ColumnsStyle are added first and count toward MaxShowColumnNum.
            if (Columns.Count > 0)
            {
                // 用xaml定义列
                Columns.ForEach(c => dg.Columns.Add(c));
            }

            if (columns.Count > 0)
            {
                // Extra columns come from the keys of the first row's dictionary, in key order.
                foreach (var columnName in ((System.Collections.Generic.IDictionary<string, object>)columns[0]).Keys)
                {
                    var valid = true;
                    // masterid and isdelete are never shown, in any letter case.
                    if ("masterid".Equals(columnName.ToLower()) || "isdelete".Equals(columnName.ToLower()))
                    {
                        valid = false;
                    }

                    // Once the grid holds MaxShowColumnNum columns, every further field is
                    // skipped. For example, with a limit of 8 and 3 styled columns, at most 5
                    // automatic columns are added.
                    if (dg.Columns.Count > Model.MaxShowColumnNum - 1)
                    {
						valid = false;
                    }
                    
                    // A field already shown by a styled column, matched by header or by binding
                    // path, is not added a second time.
                    if (Columns.Any(c => object.Equals(c.Header ,columnName) || (c.Binding as Binding).Path.Path == columnName))
                    {
						valid = false;
                    }

                    if (valid)
                    {
                        var column = new DataGridTextColumn();
                        var binding = new Binding(columnName);
                        
                        if (Model.KVColumns?.ContainsKey(columnName) == true)
                        {
                            binding.Converter = Model;
                            binding.ConverterParameter = columnName;
                        }

                        column.Binding = binding;
                        column.Header = columnName;
                        dg.Columns.Add(column);
                    }
                }
            }
        }

        private void BuildColumns(string stylies)
        {
            Columns.Clear();
            if (string.IsNullOrWhiteSpace(stylies)) return;

            // colString finds each x:{name ...} block that is not preceded by a backslash or an x;
            // key is the column name up to whitespace or the closing brace, and value is the rest.
            // propString finds key=value pairs whose value is quoted with ' or " or runs up to the
            // next whitespace.
            var colString = @"(?<!\\|x)x:{(?<key>[^\s}]+)(?<value>[^}]*)}";
            var propString = @"(?<key>[^\s]+)\s*=((?<q>[""'])((?<value>.*?)(?=\k<q>))\k<q>|(?<value>.*?)(?=\s))";

            var propRegex = new Regex(propString);
            for (var colMatch = new Regex(colString).Match(stylies); colMatch.Success; colMatch = colMatch.NextMatch())
            {
                // Gets the column name for the attached column
                var columnName = colMatch.Result("${key}");
                // The added space lets the last unquoted value end, since an unquoted value must
                // be followed by whitespace. For example, "x:{Name width=80 format='yyyy-MM-dd'}"
                // gives header Name, width 80 and format "d".
                var otherAttrs = colMatch.Result("${value}") + " ";

                var column = new DataGridTextColumn { Header = columnName };
                Columns.Add(column);

                var originalBindName = columnName;
                string format = null;
                Binding binding = null;
                
                for (var propMatch = propRegex.Match(otherAttrs); propMatch.Success; propMatch = propMatch.NextMatch())
                {
                    var prop = propMatch.Result("${key}");
                    var value = propMatch.Result("${value}");

                    if (string.Equals("width", prop, StringComparison.CurrentCultureIgnoreCase))
                    {
                        // Numeric and boolean values are parsed directly, so a malformed value
                        // throws out of the ColumnsStyle setter.
                        column.Width = new DataGridLength(double.Parse(value));
                    }
                    else if (string.Equals("minWidth", prop, StringComparison.CurrentCultureIgnoreCase))
                    {
                        column.MinWidth = double.Parse(value);
                    }
                    else if (string.Equals("maxWidth", prop, StringComparison.CurrentCultureIgnoreCase))
                    {
                        column.MaxWidth = double.Parse(value);
                    }
                    else if (string.Equals("resizable", prop, StringComparison.CurrentCultureIgnoreCase))
                    {
                        column.CanUserResize = bool.Parse(value);
                    }
                    else if (string.Equals("sortable", prop, StringComparison.CurrentCultureIgnoreCase))
                    {
                        column.CanUserSort = bool.Parse(value);
                    }
                    else if (string.Equals("bind", prop, StringComparison.CurrentCultureIgnoreCase))
                    {
                        // bind changes the bound field while the header keeps the block name. The
                        // KVColumns lookup then uses the bound field name.
                        originalBindName = value;
                        column.Binding = binding = new Binding(value);
                    }
                    else if (string.Equals("format", prop, StringComparison.CurrentCultureIgnoreCase) ||
                             string.Equals("stringformat", prop, StringComparison.CurrentCultureIgnoreCase))
                    {
                        // The two date patterns are mapped to the .NET standard formats "d" (short
                        // date) and "G" (general date and long time), which follow the current
                        // culture; any other format string is used as written.
                        if ("yyyy-MM-dd".Equals(value))
                        {
                            value = "d";
                        }
                        else if ("yyyy-MM-dd hh:mm:ss".Equals(value))
                        {
                            value = "G";
                        }

                        format = value;
                    }
                    
                }

                // Without a bind property the column binds to the field that has the same name as
                // its header.
                if (binding == null)
                {
                    column.Binding = binding = new Binding(columnName);
                }
                if (format != null)
                {
                    binding.StringFormat = format;
                }

                // The converter is attached only if KVColumns already contains the bound name when
                // this runs.
                if (Model.KVColumns?.ContainsKey(originalBindName) == true)
                {
                    binding.Converter = Model;
                    binding.ConverterParameter = originalBindName;
                }
            }
        }

        /// <summary>
        /// Raised before each load. Handlers can cancel the load or supply a replacement keyword.
        /// </summary>
        public event PanelSearchingEventHandler PanelSearching;

        /// <summary>
        /// Raised on every DialogResult assignment, through confirm, double-click, Escape, cancel
        /// or CloseWithCancel.
        /// </summary>
        public event PanelCloseEventHandler PanelClose;
    }
}
