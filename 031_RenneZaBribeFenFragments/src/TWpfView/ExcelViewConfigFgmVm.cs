/*
 * Turns the first sheet of an .xls workbook into a list of cell settings, builds a WPF Grid of
 * toggle buttons from them, and lets each cell be bound to a mapping field. OnOpenExcelCommand
 * reads column widths, merged regions, row heights and single cells into FieldCells through
 * BuildCell. OnBuildPanelCommand writes XAML from those values and hands the loaded Grid to
 * Fragment. Cell PropertyChanged events come back through OnCellPropertyChanged, which keeps a
 * single selected cell and splits FieldList into bound and unbound fields. BuildViewConfig and
 * SetViewConfig move the whole setup to and from a JSON-shaped dictionary, and SetViewConfig
 * rebuilds the panel afterwards.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;
using System.Xml;
using BribeFen.Model;
using BribeFen.TDataDriver;
using BribeFen.TMapping;
using RenneZa.Common.Command;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.BribeFen.Utils;

namespace RenneZa.BribeFen.Fragments.TWpfView
{
    public class ExcelViewConfigFgmVm : ModalViewModel
    {
        /// <summary>
        /// Held in a plain field rather than through SetValue. OnBuildPanelCommand calls
        /// Fragment.SetViewPanel, so it must be assigned before a panel is built; otherwise the
        /// exception is caught and shown as an error message.
        /// </summary>
        private ExcelViewConfigFgm fragment;

        public double PageWidth
        {
            get => GetDouble();
            set => SetValue(value);
        }

        public double PageHeight
        {
            get => GetDouble();
            set => SetValue(value);
        }

        public string ExcelPath
        {
            get => GetString();
            set => SetValue(value);
        }

        public ICommand OpenExcelCommand
        {
            get => (ICommand)GetValue();
            set => SetValue(value);
        }

        public int ColumnCount
        {
            get => GetInt();
            set => SetValue(value);
        }

        /// <summary>
        /// Comma-separated widths, one per column, taken from sheet.GetColumnWidth, for example
        /// "2048,4096". OnBuildPanelCommand turns each entry into a star width.
        /// </summary>
        public string ColumnWidths
        {
            get => GetString();
            set => SetValue(value);
        }

        public int RowCount
        {
            get => GetInt();
            set => SetValue(value);
        }

        /// <summary>
        /// Comma-separated row heights, one entry per row index up to the sheet's last row. A row
        /// that has no row object leaves an empty entry, so "300,,300" describes three rows.
        /// </summary>
        public string RowHeights
        {
            get => GetString();
            set => SetValue(value);
        }

        public List<MappingFieldObject> FieldList
        {
            get => (List<MappingFieldObject>)GetValue();
            // Besides storing the list, the setter rebuilds FieldListMap and re-splits the bound
            // and unbound lists. RefreshBindingFieldList iterates FieldCells, so FieldCells has to
            // be set before this setter runs.
            set
            {
                SetValue(value);
                if (value != null)
                {
                    FieldListMap = new List<MappingFieldObject>(value);
                    // FieldListMap gets an extra first entry whose Name and Code are both empty.
                    // BindingItem ignores items with an empty Code, so choosing this entry leaves
                    // the selected cell unchanged.
                    FieldListMap.Insert(0, new MappingFieldObject() { Name = "", Code = "" });
                    FieldListMap = new List<MappingFieldObject>(FieldListMap);
                }
                RefreshBindingFieldList();
            }
        }

        public List<MappingFieldObject> FieldListMap
        {
            get => (List<MappingFieldObject>)GetValue();
            set => SetValue(value);
        }

        public FieldCellConf SelectedCell
        {
            get => (FieldCellConf)GetValue();
            set => SetValue(value);
        }

        public Dictionary<int, string> VerticalAlignmentMap
        {
            get => (Dictionary<int, string>)GetValue();
            set => SetValue(value);
        }
        public Dictionary<int, string> HorizontalAlignmentMap
        {
            get => (Dictionary<int, string>)GetValue();
            set => SetValue(value);
        }

        public Dictionary<string, string> BindingTypeMap
        {
            get => (Dictionary<string, string>)GetValue();
            set => SetValue(value);
        }

        public List<FieldCellConf> FieldCells
        {
            get => (List<FieldCellConf>)GetValue();
            set => SetValue(value);
        }

        public ICommand BuildPanelCommand
        {
            get => (ICommand)GetValue();
            set => SetValue(value);
        }

        public ExcelViewConfigFgm Fragment
        {
            get => fragment;
            set => fragment = value;
        }

        public List<MappingFieldObject> BindingFieldList
        {
            get => (List<MappingFieldObject>)GetValue();
            set => SetValue(value);
        }

        public MappingFieldObject SelectedBindingField
        {
            get => (MappingFieldObject)GetValue();
            set => SetValue(value);
        }

        public List<MappingFieldObject> NotBindingFieldList
        {
            get => (List<MappingFieldObject>)GetValue();
            set => SetValue(value);
        }

        public MappingFieldObject SelectedNotBindingField
        {
            get => (MappingFieldObject)GetValue();
            set => SetValue(value);
        }

        public MappingFieldObject BindingItem
        {
            get => (MappingFieldObject)GetValue();
            // Applies a chosen field to SelectedCell by copying the field's Code into both Binding
            // and Text. An existing BindingType such as EXCUTE is kept, and FIELD is only filled
            // in when the type is empty. Nothing happens when there is no selected cell or the
            // Code is empty.
            set
            {
                SetValue(value);
                if (value != null)
                {
                    if (SelectedCell != null && !string.IsNullOrEmpty(value.Code))
                    {
                        SelectedCell.Binding = value.Code;
                        SelectedCell.Text = value.Code;
                        if (string.IsNullOrEmpty(SelectedCell.BindingType))
                        {
                            SelectedCell.BindingType = "FIELD";
                        }
                        RefreshBindingFieldList();
                    }
                }
            }
        }

        public ExcelViewConfigFgmVm()
        {
            // The keys FIELD, EXCUTE and STATIC are the exact strings written into
            // FieldCellConf.BindingType elsewhere in this class. The alignment maps use keys 0 to
            // 3, which match the numbers that BuildCell assigns.
            BindingTypeMap = new Dictionary<string, string>() { { "FIELD", "绑定值" }, { "EXCUTE", "执行逻辑" }, { "STATIC", "静态" } };
            VerticalAlignmentMap = new Dictionary<int, string>() { { 0, "顶对齐" }, { 1, "垂直居中" }, { 2, "底对齐" }, { 3, "顶点对齐" } };
            HorizontalAlignmentMap = new Dictionary<int, string>() { { 0, "左对齐" }, { 1, "垂直居中" }, { 2, "右对齐" }, { 3, "顶点对齐" } };
            OpenExcelCommand = new ActionCommand(OnOpenExcelCommand);
            BuildPanelCommand = new ActionCommand(OnBuildPanelCommand);
            // PageHeight is left at 0, which OnBuildPanelCommand writes as "auto".
            this.PageWidth = 1024;
            // FieldCells must be created before FieldList is assigned, because the FieldList
            // setter refreshes the binding lists by walking FieldCells.
            FieldCells = new List<FieldCellConf>();
            FieldList = new List<MappingFieldObject>();
            BindingFieldList = new List<MappingFieldObject>();
        }

        /// <summary>
        /// The starting path passed to the dialog is the current ExcelPath. A cancelled dialog
        /// returns an empty name and leaves everything unchanged. Only the legacy .xls format is
        /// offered, which is the format HSSFWorkbook reads.
        /// </summary>
        private void OnOpenExcelCommand(object obj)
        {
            // 打开Excel文件，读取单元格表达式
            string filename = BribeFen.Utils.FileUtils.OpenFile(ExcelPath, "Excel文件|*.xls", "选择Excel文件");
            if (String.IsNullOrEmpty(filename))
            {
                return;
            }
            // The path is stored before the file is read, so it stays set even when reading fails.
            ExcelPath = filename;
            try
            {
                using (FileStream stream = new FileStream(ExcelPath, FileMode.Open, FileAccess.Read))
                {
                    NPOI.SS.UserModel.IWorkbook workbook = new NPOI.HSSF.UserModel.HSSFWorkbook(stream);
                    NPOI.SS.UserModel.ISheet sheet = workbook.GetSheetAt(0);
                    List<FieldCellConf> cells = new List<FieldCellConf>();

                    // 1. 读取表格列宽信息
                    int maxEndColumnCount = 0;
                    // The widest row sets ColumnCount. LastCellNum is one past the last cell
                    // index, so a row whose last cell is in column E gives 5. If the sheet has no
                    // row 0 and no row is wider, maxEndColumnRow stays null and the catch reports
                    // the resulting exception.
                    NPOI.SS.UserModel.IRow maxEndColumnRow = sheet.GetRow(0);
                    foreach (NPOI.SS.UserModel.IRow row in sheet)
                    {
                        int rowEndColumnCount = row.LastCellNum;
                        if (rowEndColumnCount > maxEndColumnCount)
                        {
                            maxEndColumnRow = row;
                            maxEndColumnCount = rowEndColumnCount;
                        }
                    }
                    ColumnCount = maxEndColumnRow.LastCellNum;
                    ColumnWidths = "";
                    for (int i = 0; i < ColumnCount; i++)
                    {
                        int columnWidth = (int)sheet.GetColumnWidth(i);
                        ColumnWidths = ColumnWidths + "," + columnWidth;
                    }
                    // Every width was appended with a leading comma, and this strips the first
                    // one. When ColumnCount is 0 the string is empty and Substring(1) throws,
                    // which the catch reports as an error.
                    ColumnWidths = ColumnWidths.Substring(1);

                    // 2. 读取合并单元格
                    int mergedRegionCount = sheet.NumMergedRegions;
                    for (int i = 0; i < mergedRegionCount; i++)
                    {
                        NPOI.SS.Util.CellRangeAddress mergedRegion = sheet.GetMergedRegion(i);
                        // Only the top-left cell of a merged region supplies text and style. A
                        // region whose top-left cell does not exist is skipped entirely.
                        NPOI.SS.UserModel.ICell iCell = sheet.GetRow(mergedRegion.FirstRow).GetCell(mergedRegion.FirstColumn);
                        if (iCell == null)
                        {
                            continue;
                        }
                        FieldCellConf cell = BuildCell(iCell);
                        cell.Row = mergedRegion.FirstRow;
                        // The spans are inclusive counts. For example, a region covering rows 1 to
                        // 2 and columns 0 to 3 becomes Row 1, RowSpan 2, Column 0, ColumnSpan 4.
                        cell.RowSpan = mergedRegion.LastRow - mergedRegion.FirstRow + 1;
                        cell.Column = mergedRegion.FirstColumn;
                        cell.ColumnSpan = mergedRegion.LastColumn - mergedRegion.FirstColumn + 1;
                        cells.Add(cell);
                    }

                    // 3. 读取表格行高信息
                    RowHeights = "";
                    // LastRowNum is a zero-based index, so adding 1 gives the number of rows,
                    // counting rows that have no row object.
                    RowCount = sheet.LastRowNum + 1;
                    for (int i = 0; i < RowCount; i++)
                    {
                        NPOI.SS.UserModel.IRow row = sheet.GetRow(i);
                        if (row == null)
                        {
                            RowHeights = RowHeights + ",";
                            continue;
                        }
                        RowHeights = RowHeights + "," + row.Height;

                        //4. 读取单元格信息
                        for (short j = row.FirstCellNum; j < row.LastCellNum; j++)
                        {
                            NPOI.SS.UserModel.ICell cell = row.GetCell(j);
                            // Every cell that lies inside a merged region is skipped here,
                            // including the top-left one, because step 2 already added that cell
                            // with its spans.
                            if (cell == null || IsMergedRegionCell(cell))
                            {
                                continue;
                            }
                            FieldCellConf confCell = BuildCell(cell);
                            cells.Add(confCell);
                        }
                    }
                    // FieldCells is replaced only after the whole sheet is read. A failure partway
                    // through keeps the previous cells, but ColumnCount, ColumnWidths and RowCount
                    // may already hold the new sheet's values. The panel is not rebuilt here.
                    RowHeights = RowHeights.Substring(1);
                    FieldCells = cells;
                }
            }
            catch (Exception ex)
            {
                ShowErrorMsg(ex.Message);
            }
        }

        /// <summary>
        /// Scans every merged region of the cell's sheet, so the read loop costs cells times
        /// regions.
        /// </summary>
        private bool IsMergedRegionCell(NPOI.SS.UserModel.ICell cell)
        {
            int mergedRegionCount = cell.Sheet.NumMergedRegions;
            for (int i = 0; i < mergedRegionCount; i++)
            {
                NPOI.SS.Util.CellRangeAddress mergedRegion = cell.Sheet.GetMergedRegion(i);
                if (mergedRegion.IsInRange(cell.RowIndex, cell.ColumnIndex))
                {
                    return true;
                }
            }
            return false;
        }

        private FieldCellConf BuildCell(NPOI.SS.UserModel.ICell iCell)
        {
            // Non-text cells are read as shown; a formula cell gives its stored result, not the
            // formula.
            string textValue = new NPOI.SS.UserModel.DataFormatter() { UseCachedValuesForFormulaCells = true }.FormatCellValue(iCell);
            NPOI.SS.UserModel.ICellStyle cellStyle = iCell.CellStyle;

            FieldCellConf cell = new FieldCellConf();
            cell.Row = iCell.RowIndex;
            cell.RowSpan = 1;
            cell.Column = iCell.ColumnIndex;
            cell.ColumnSpan = 1;
            cell.Text = textValue;
            // Each cell starts as STATIC with no binding. It becomes FIELD only if its displayed
            // text exactly equals some field's Code.
            cell.BindingType = "STATIC";

            // 3. 读取单元格样式
            switch (cellStyle.Alignment)
            {
                case NPOI.SS.UserModel.HorizontalAlignment.Left:
                    cell.HorizontalAlignment = 0;
                    break;
                case NPOI.SS.UserModel.HorizontalAlignment.Center:
                    cell.HorizontalAlignment = 1;
                    break;
                case NPOI.SS.UserModel.HorizontalAlignment.Right:
                    cell.HorizontalAlignment = 2;
                    break;
                case NPOI.SS.UserModel.HorizontalAlignment.Fill:
                    cell.HorizontalAlignment = 3;
                    break;
                // General, Justify and any other horizontal alignment fall back to 0.
                default:
                    cell.HorizontalAlignment = 0;
                    break;
            }
            switch ((int)cellStyle.VerticalAlignment)
            {
                case 0:
                    cell.VerticalAlignment = 0;
                    break;
                case 1:
                    cell.VerticalAlignment = 1;
                    break;
                case 2:
                    cell.VerticalAlignment = 2;
                    break;
                case 3:
                    cell.VerticalAlignment = 3;
                    break;
                // The numeric values 0 to 3 pass through unchanged, and any other vertical
                // alignment is mapped to 3.
                default:
                    cell.VerticalAlignment = 3;
                    break;
            }

            MappingFieldObject field = FieldList?.Find(f => f.Code.Equals(textValue));
            if (field != null)
            {
                cell.BindingType = "FIELD";
                cell.Binding = field.Code;
            }

            // The subscription is how selection and binding-type changes on this cell reach the
            // view model. Cells created any other way need the same handler attached, as
            // SetViewConfig does.
            cell.PropertyChanged += OnCellPropertyChanged;
            return cell;
        }

        private void OnCellPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (sender is FieldCellConf cell)
            {
                // Only a cell becoming selected is handled. Deselection events, including the ones
                // OnCellSelected raises on other cells, are ignored, so those calls do not
                // recurse.
                if (nameof(cell.IsSelected).Equals(e.PropertyName))
                {
                    if (cell.IsSelected)
                    {
                        OnCellSelected(cell);
                    }
                }
                else if ("BindingType".Equals(e.PropertyName))
                {
                    RefreshBindingFieldList();
                }

            }
        }

        /// <summary>
        /// Splits FieldList into fields used by some cell's Binding and the rest. Any non-empty
        /// Binding counts, whatever its BindingType. Each field is taken from the pool once, so it
        /// appears in at most one list. For example, with fields A, B, C and cells bound to B, A,
        /// B, BindingFieldList is B, A and NotBindingFieldList is C.
        /// </summary>
        private void RefreshBindingFieldList()
        {
            List<MappingFieldObject> bindingFieldList = new List<MappingFieldObject>(FieldList);
            List<MappingFieldObject> bindingFieldListNew = new List<MappingFieldObject>();
            foreach (FieldCellConf cell in FieldCells.Where(c => !string.IsNullOrEmpty(c.Binding)))
            {
                MappingFieldObject field = bindingFieldList.Find(f => f.Code.Equals(cell.Binding));
                if (field != null)
                {
                    bindingFieldListNew.Add(field);
                    bindingFieldList.Remove(field);
                }
            }
            BindingFieldList = bindingFieldListNew;
            NotBindingFieldList = bindingFieldList;
        }

        private void OnBuildPanelCommand(object obj)
        {
            try
            {
                // 3. 生成Xaml
                string height = (PageHeight > 0) ? "" + PageHeight : "auto";
                string width = (PageWidth > 0) ? "" + PageWidth : "auto";
                string xaml = @"<Grid xmlns=""http://schemas.microsoft.com/winfx/2006/xaml/presentation""
    xmlns:x=""http://schemas.microsoft.com/winfx/2006/xaml""
    xmlns:d=""http://schemas.microsoft.com/expression/blend/2008""
    xmlns:mc=""http://schemas.openxmlformats.org/markup-compatibility/2006""
    mc:Ignorable=""d"" "
    + WorkDriver.XamlHeader
    + $"Height=\"{height}\""
    + $" Width=\"{width}\">";

                // 3.1 定义布局的行高
                string[] rowHeights = RowHeights.Split(',');
                string rowdefinitions = "";
                // Every row is auto-sized, and the stored heights only decide how many rows there
                // are. An empty RowHeights still splits into one entry, so at least one row
                // definition is always written.
                foreach (string rowHeight in rowHeights)
                {
                    string height1 = "auto";
                    rowdefinitions = rowdefinitions + $"<RowDefinition Height = \"{height1 }\"/>";
                }
                if (!string.IsNullOrEmpty(rowdefinitions))
                {
                    xaml = xaml + "<Grid.RowDefinitions>" + rowdefinitions + "</Grid.RowDefinitions>";
                }

                string[] columnWidths = ColumnWidths.Split(',');
                string columndefinitions = "";
                foreach (string columnWidth in columnWidths)
                {
                    // Widths become star sizes, so the columns share the page width in proportion.
                    // For example, "2048,4096" gives 2048* and 4096*, a 1:2 split.
                    string width1 = $"{columnWidth}" + "*";
                    columndefinitions = columndefinitions + $"<ColumnDefinition Width = \"{width1}\"/>";
                }
                if (!string.IsNullOrEmpty(columndefinitions))
                {
                    xaml = xaml + "<Grid.ColumnDefinitions>" + columndefinitions + "</Grid.ColumnDefinitions>";
                }
                for (int i = 0; i < FieldCells.Count; i++)
                {
                    FieldCellConf cell = FieldCells[i];
                    // Each button is bound by index to FieldCells[i] on the Grid's DataContext.
                    // The panel therefore has to be rebuilt whenever FieldCells is replaced.
                    // IsChecked binds two-way by default, so clicking a button sets the cell's
                    // IsSelected.
                    xaml = xaml + $"<ToggleButton Grid.Row=\"{cell.Row}\" Grid.RowSpan=\"{cell.RowSpan}\" "
                        + $"Grid.Column=\"{cell.Column}\" Grid.ColumnSpan=\"{cell.ColumnSpan}\" "
                        + "HorizontalContentAlignment=\"Stretch\" VerticalContentAlignment=\"Stretch\" "
                        + $"DataContext=\"{{Binding FieldCells[{i}]}}\" "
                        + "IsChecked=\"{Binding IsSelected}\" Content=\"{Binding Text}\"/>";
                }

                xaml += @"</Grid>";

                // 4. 构建布局Panel
                Grid viewPanel = XamlReader.Load(
                    new XmlTextReader(new StringReader(xaml))) as Grid;

                if (viewPanel != null)
                {
                    // The loaded Grid gets this view model as its DataContext, which is what the
                    // FieldCells[i] bindings resolve against.
                    viewPanel.DataContext = this;
                    Fragment.SetViewPanel(viewPanel);
                }

                RefreshBindingFieldList();
            }
            catch (Exception ex)
            {
                ShowErrorMsg(ex.Message);
            }
        }

        private void OnCellSelected(FieldCellConf cell)
        {
            this.SelectedCell = cell;
            // Every other cell is cleared so that at most one cell stays selected. SelectedCell is
            // set first, before the others are cleared.
            FieldCells?.ForEach(c =>
            {
                if (c != cell)
                {
                    c.IsSelected = false;
                }
            });
        }

        public void BindingField(MappingFieldObject field, FieldCellConf cell)
        {
            cell.Binding = field.Code;
            cell.BindingType = "FIELD";
            cell.Text = field.Code;
            // Setting IsSelected last routes through OnCellPropertyChanged when the cell raises
            // the change, and that makes this cell the SelectedCell. The BindingType change
            // likewise triggers the list refresh.
            cell.IsSelected = true;
        }

        /// <summary>
        /// 构建界面配置
        /// </summary>
        public Dictionary<string, object> BuildViewConfig()
        {
            // 序列化成字符串，方便保存在实体里，写入数据库或磁盘
            string confStr = JsonConvert.SerializeObject(new CellGridViewConfig
            {
                PageWidth = PageWidth,
                PageHeight = PageHeight,
                ExcelPath = ExcelPath,
                ColumnCount = ColumnCount,
                ColumnWidths = ColumnWidths,
                RowCount = RowCount,
                RowHeights = RowHeights,
                Cells = new List<FieldCell>(FieldCells.Select(c => c))
            });
            // The object is sent through JSON once to get a plain dictionary. Json.NET turns
            // nested values such as Cells into JToken objects rather than typed lists.
            return JsonConvert.DeserializeObject<Dictionary<string, object>>(confStr);
        }

        /// <summary>
        /// 根据配置生成界面配置
        /// </summary>
        public void SetViewConfig(Dictionary<string, object> config)
        {
            // The PageWidth key is treated as the sign of a stored grid configuration. Any other
            // dictionary, or null, is ignored.
            if (config == null || !config.ContainsKey("PageWidth"))
            {
                return;
            }
            string cfgStr = JsonConvert.SerializeObject(config);

            CellGridViewConfig conf = JsonConvert.DeserializeObject<CellGridViewConfig>(cfgStr);
            this.PageWidth = conf.PageWidth;
            this.PageHeight = conf.PageHeight;
            this.ExcelPath = conf.ExcelPath;
            this.ColumnCount = conf.ColumnCount;
            this.ColumnWidths = conf.ColumnWidths;
            this.RowCount = conf.RowCount;
            this.RowHeights = conf.RowHeights;
            // The cells go through JSON a second time to become FieldCellConf instances. The
            // deserialized cells are new objects, so the loop below attaches the change handler
            // that BuildCell would otherwise have attached.
            this.FieldCells = JsonConvert.DeserializeObject<List<FieldCellConf>>(JsonConvert.SerializeObject(conf.Cells));
            foreach (FieldCellConf cell in this.FieldCells)
            {
                cell.PropertyChanged += OnCellPropertyChanged;
            }
            // Rebuilding the panel makes the buttons bind to the new FieldCells and also refreshes
            // the bound and unbound field lists.
            OnBuildPanelCommand(null);
        }
    }
}
