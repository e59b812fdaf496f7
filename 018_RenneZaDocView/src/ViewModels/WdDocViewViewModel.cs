/*
 * Connects a medical-record editor view to two insert commands and to helper methods that fill,
 * scan and lay out the document. Each insert command opens a list fragment in a modal dialog over
 * the main window. It turns the confirmed selection into a dictionary of element properties and
 * hands it to InsertDeItem, InsertDeGroup or the view's macro-group methods. The value-filling and
 * search methods build a callback and pass it to the base TraverseElement over the header, page
 * and footer areas. Methods that change the document wrap the change in BeginUpdate/EndUpdate on
 * EmrView, with EndUpdate in a finally block.
 */
using EMRView;
using HC.View;
using RenneZa.DocView.Fragments;
using RenneZa.DocView.Models;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Drawing.Printing;
using System.Windows;
using System.Windows.Input;
using RenneZa.Common;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.Emr.View;
using System.Linq;
using System.Data;
using System.Drawing;
using RenneZa.Common.Constant;
using RenneZa.Common.Command;

namespace RenneZa.DocView.ViewModels
{
    /// <summary>
    /// View model for one editor instance, built on WDEmrViewVM; the constructor wires both
    /// commands, so they are usable as soon as the object exists.
    /// </summary>
    public class WdDocViewViewModel : WDEmrViewVM
    {
        /// <summary>
        /// Tags whose macro elements are refilled by SetItemsText even when they already hold a
        /// value (AllocValue true); all other macro elements are filled only once.
        /// </summary>
        public static readonly HashSet<string> DeRuntimeItemTags = new HashSet<string>() { EmrConstant.EMRTAG_SECURITY2 };

        /// <summary>
        /// Typed reference to the same view passed to the base constructor, kept because
        /// InsertMacroGroup and InsertMacroList are called on WDEmrView directly.
        /// </summary>
        private WDEmrView WDEmrView { get; set; }

        private string _ParentModule;

        /// <summary>
        /// Passed unchanged to both list fragments the commands open; only the constructor assigns
        /// it.
        /// </summary>
        public string ParentModule
        {
            get { return _ParentModule; }
            private set { _ParentModule = value; }
        }

        public WdDocViewViewModel(WDEmrView view, string parentModule)
            : base(view)
        {
            // The view is stored before the commands are created, so a command can never run
            // against a null view.
            WDEmrView = view;
            ParentModule = parentModule;
            // Both commands are assigned through their setters, which also raises property-change
            // notifications while the object is being built.
            InsertMacroDECommand = new ActionCommand(OnInsertMacroDECommand);
            InsertDataElementCommand = new ActionCommand(OnInsertDataElementCommand);
        }

        private ICommand _InsertMacroDECommand;

        /// <summary>
        /// Bound command that opens the macro element list; the setter notifies bindings so a
        /// replaced command is picked up by the UI.
        /// </summary>
        public ICommand InsertMacroDECommand
        {
            get { return _InsertMacroDECommand; }
            set
            {
                _InsertMacroDECommand = value;
                RaisePropertyChanged("InsertMacroDECommand");
            }
        }

        private ICommand _InsertDataElementCommand;

        /// <summary>
        /// Bound command that opens the data element list; its parameter must be a DataElementMode
        /// value.
        /// </summary>
        public ICommand InsertDataElementCommand
        {
            get { return _InsertDataElementCommand; }
            set
            {
                _InsertDataElementCommand = value;
                RaisePropertyChanged("InsertDataElementCommand");
            }
        }
        
        /// <summary>
        /// Lets the user pick a macro element in a dialog and inserts it; nothing happens if the
        /// dialog is cancelled or closed without a true result.
        /// </summary>
        private void OnInsertMacroDECommand(object obj)
        {
            MacroDataElementListFgm fgm = new MacroDataElementListFgm(ParentModule);
            FragmentDialogWindow d = new FragmentDialogWindow(fgm, Application.Current.MainWindow);
            // ShowDialog returns a nullable bool, so the comparison with true treats both false
            // and null as cancel.
            if (d.ShowDialog() == true)
            {
                // A selected id of 28 inserts a fixed structure of three macro groups instead of a
                // single macro element.
                if (fgm.Model.SelectedMacroDeItem.Id == 28)
                {
                    #region 插入医嘱列表
                    DictDeMacro mitem = fgm.Model.SelectedMacroDeItem;                    
                
                        // The first group uses the selected item's id and name with the code "00";
                        // the next two follow with "01" and "02".
                        DeGroup dgo = WDEmrView.InsertMacroGroup(mitem.Id, mitem.Name, "00", "生命体征");


                        DeGroup dgorder = WDEmrView.InsertMacroGroup(29, "医嘱", "01");
                        // Each list group is tagged read-only, given the selected macro's id and
                        // flagged for data binding, and these tags are set before the empty
                        // DwListData is inserted into it.
                        dgorder[EmrConstant.EMRTAG_READONLY] = "1";
                        dgorder[EmrTxt.Attribute.MACRO_ID] = mitem.Id.ToString();
                        dgorder[EmrConstant.EMRTAG_BINDDATA] = "1";
                        // Inserts an empty list into the group just created, so the group has a
                        // list in place for bound data to fill.
                        WDEmrView.InsertMacroList(new DwListData(), dgorder);

                        DeGroup dgplan = WDEmrView.InsertMacroGroup(31, "计划", "02");
                        dgplan[EmrConstant.EMRTAG_READONLY] = "1";
                        dgplan[EmrTxt.Attribute.MACRO_ID] = mitem.Id.ToString();
                        dgplan[EmrConstant.EMRTAG_BINDDATA] = "1";
                        WDEmrView.InsertMacroList(new DwListData(), dgplan);

                    #endregion
                }
                else
                {
                    #region 插入宏元素(从医嘱里选择的时候是有Code属性传入的)
                    // Every other macro becomes a single element whose properties carry the macro
                    // type, the SQL script when it qualifies and the order code when one is
                    // present.
                    IDictionary<string, string> dict = new Dictionary<string, string>();

                    dict[EmrTxt.Property.value.ELEMENT_TYPE] = EmrTxt.PropertyValue.value.MACRO_TYPE;

                    string sql = fgm.Model.SelectedMacroDeItem.SqlScript;
                    // The script is stored only when it starts and ends with the
                    // HTML_GLOBAL_STATEMENT_START marker; any other script is left out of the
                    // element.
                    if (sql.StartsWith(EmrTxt.Function.HTML_GLOBAL_STATEMENT_START) && sql.EndsWith(EmrTxt.Function.HTML_GLOBAL_STATEMENT_START))
                    {
                        dict[EmrTxt.Property.MACRO_SQL] = fgm.Model.SelectedMacroDeItem.SqlScript;
                    }
                    // The order code is added only when Code is non-empty, so elements inserted
                    // from outside an order selection carry no ORDER_CODE key.
                    if (!string.IsNullOrEmpty(fgm.Model.SelectedMacroDeItem.Code))
                    {
                        dict[EmrConstant.EMRTAG_ORDER_CODE] = fgm.Model.SelectedMacroDeItem.Code;
                    }
                    // The numeric id is converted to a string because InsertDeItem takes the
                    // element id as text.
                    InsertDeItem(fgm.Model.SelectedMacroDeItem.Id.ToString(), fgm.Model.SelectedMacroDeItem.Name, dict);
                    #endregion
                }
            }
        }

        /// <summary>
        /// Opens the data element list in the mode given by the command parameter and inserts the
        /// confirmed selection in the form that mode requires.
        /// </summary>
        private void OnInsertDataElementCommand(object obj)
        {
            // A direct cast: a null or non-DataElementMode parameter throws here, before any
            // dialog opens.
            DataElementMode mode = (DataElementMode)obj;
            DataElementListFragment fgm = new DataElementListFragment(ParentModule);
            fgm.Model.Mode = mode;
            FragmentDialogWindow d = new FragmentDialogWindow(fgm, Application.Current.MainWindow);
            if (d.ShowDialog() == true)
            {
                // The switch reads the mode back from the model rather than using the parameter,
                // so a mode changed inside the dialog decides the insert.
                switch (fgm.Model.Mode)
                {
                    // Select mode: a single-select or multi-select element whose option list is
                    // serialized to JSON into the element properties.
                    case DataElementMode.选择:
                        DataElement deItem = fgm.Model.SelectedDataElement;
                        IDictionary<string, string> selectDict = new Dictionary<string, string>();
                        string deType = EmrTxt.PropertyValue.value.SELECT_TYPE;
                        if (deItem.Type == DataElementTypeEnum.多选)
                        {
                            deType = EmrTxt.PropertyValue.value.MSELECT_TYPE;
                        }
                        selectDict[EmrTxt.Property.value.ELEMENT_TYPE] = deType;
                        // Option table with the columns the editor reads; the byte[] Code column
                        // is declared but no row fills it, so it is left as DBNull.
                        DataTable selectTable = new DataTable();
                        selectTable.Columns.Add(new DataColumn("Name"));
                        selectTable.Columns.Add(new DataColumn("Idx"));
                        selectTable.Columns.Add(new DataColumn("DEID"));
                        selectTable.Columns.Add(new DataColumn("Searchkey"));
                        selectTable.Columns.Add(new DataColumn("Code", typeof(byte[])));
                        // A null item list still yields an element, with an empty option table
                        // serialized in place of the options.
                        if (fgm.Model.DataElementItems != null)
                        {
                            for (int i = 0; i < fgm.Model.DataElementItems.Count; i++)
                            {
                                DataElementItem deitem = fgm.Model.DataElementItems[i];
                                DataRow dr = selectTable.NewRow();
                                dr["Name"] = deitem.Name;
                                dr["Idx"] = deitem.Idx;
                                dr["DEID"] = deitem.DeId;
                                // Searchkey holds the code PyWbCode.getPyCode produces from the
                                // option name, stored next to each option.
                                dr["Searchkey"] = PyWbCode.getPyCode(deitem.Name);
                                selectTable.Rows.Add(dr);
                            }
                        }
                        // Json.NET writes a DataTable as an array of row objects, for example
                        // [{"Name":"A","Idx":"1","DEID":"7","Searchkey":"..","Code":null}].
                        selectDict[EmrTxt.Property.MSELECT_VALUES] = JsonConvert.SerializeObject(selectTable);
                        // Only select mode checks IsSQL; when it is set, the MACRO_SQL property
                        // holds the fixed MSELECT_SQL_KEY value rather than a script.
                        if (fgm.Model.IsSQL)
                        {
                            selectDict[EmrTxt.Property.MACRO_SQL] = EmrTxt.Function.MSELECT_SQL_KEY;
                        }
                        if (!string.IsNullOrEmpty(deItem.Code))
                        {
                            selectDict[EmrConstant.EMRTAG_ORDER_CODE] = deItem.Code;
                        }
                        InsertDeItem(deItem.Id, deItem.Name, selectDict);
                        break;
                    // Outline mode inserts a group instead of an item; its dictionary holds at
                    // most the order code.
                    case DataElementMode.提纲:
                        DataElement gDeItem = fgm.Model.SelectedDataElement;
                        IDictionary<string, string> gDict = new Dictionary<string, string>();
                        if (!string.IsNullOrEmpty(gDeItem.Code))
                        {
                            gDict[EmrConstant.EMRTAG_ORDER_CODE] = gDeItem.Code;
                        }
                        InsertDeGroup(gDeItem.Id, gDeItem.Name,gDict);
                        break;
                    // Complex mode builds the same type and option table as select mode but never
                    // sets MACRO_SQL.
                    case DataElementMode.复杂:
                        DataElement iDeItem = fgm.Model.SelectedDataElement;
                        IDictionary<string, string> selectDict1 = new Dictionary<string, string>();
                        string deType1 = EmrTxt.PropertyValue.value.SELECT_TYPE;
                        if (iDeItem.Type == DataElementTypeEnum.多选)
                        {
                            deType1 = EmrTxt.PropertyValue.value.MSELECT_TYPE;
                        }
                        selectDict1[EmrTxt.Property.value.ELEMENT_TYPE] = deType1;
                        DataTable selectTable1 = new DataTable();
                        selectTable1.Columns.Add(new DataColumn("Name"));
                        selectTable1.Columns.Add(new DataColumn("Idx"));
                        selectTable1.Columns.Add(new DataColumn("DEID"));
                        selectTable1.Columns.Add(new DataColumn("Searchkey"));
                        selectTable1.Columns.Add(new DataColumn("Code", typeof(byte[])));
                        if (fgm.Model.DataElementItems != null)
                        {
                            for (int i = 0; i < fgm.Model.DataElementItems.Count; i++)
                            {
                                DataElementItem deitem = fgm.Model.DataElementItems[i];
                                DataRow dr = selectTable1.NewRow();
                                dr["Name"] = deitem.Name;
                                dr["Idx"] = deitem.Idx;
                                dr["DEID"] = deitem.DeId;
                                dr["Searchkey"] = PyWbCode.getPyCode(deitem.Name);
                                selectTable1.Rows.Add(dr);
                            }
                        }
                        selectDict1[EmrTxt.Property.MSELECT_VALUES] = JsonConvert.SerializeObject(selectTable1);
                        if (!string.IsNullOrEmpty(iDeItem.Code))
                        {
                            selectDict1[EmrConstant.EMRTAG_ORDER_CODE] = iDeItem.Code;
                        }
                        InsertDeItem(iDeItem.Id, iDeItem.Name, selectDict1);
                        break;
                    // Date, numeric and text modes share one branch; the element type starts as
                    // STDATETIME_DATA_TYPE and only date and text types replace it.
                    case DataElementMode.日期: case DataElementMode.数值: case DataElementMode.文本:
                        DataElement deItem1 = fgm.Model.SelectedDataElement;
                        IDictionary<string, string> dict = new Dictionary<string, string>();
                        string deType2 = EmrTxt.PropertyValue.value.STDATETIME_DATA_TYPE;
                        if (deItem1.Type == DataElementTypeEnum.日期)
                        {
                            // Date elements take their text mask from Remark and their date format
                            // from Format.
                            dict[EmrTxt.Property.TEXT_MASK] = deItem1.Remark;
                            dict[EmrTxt.Property.value.DATE_FORMAT] = deItem1.Format;
                            // Digits picks the precision: 1 gives YMDT, 2 YMDTH, 3 YMDTM, and any
                            // other value, such as 0 or 5, falls back to YMDT.
                            deType2 = deItem1.Digits == 1 ? EmrTxt.PropertyValue.value.YMDTDATETIME_DATA_TYPE : deItem1.Digits == 2 ? EmrTxt.PropertyValue.value.YMDTHDATETIME_DATA_TYPE : deItem1.Digits == 3 ? EmrTxt.PropertyValue.value.YMDTMDATETIME_DATA_TYPE : EmrTxt.PropertyValue.value.YMDTDATETIME_DATA_TYPE;
                        }
                        else if (deItem1.Type == DataElementTypeEnum.文本)
                        {
                            // Text elements use TEXT_TYPE; all other types reach the insert with
                            // the initial STDATETIME_DATA_TYPE.
                            deType2 = EmrTxt.PropertyValue.value.TEXT_TYPE;
                        }
                        dict[EmrTxt.Property.value.ELEMENT_TYPE] = deType2;
                        if (!string.IsNullOrEmpty(deItem1.Code))
                        {
                            dict[EmrConstant.EMRTAG_ORDER_CODE] = deItem1.Code;
                        }
                        InsertDeItem(deItem1.Id, deItem1.Name, dict);
                        break;
                }                
            }
        }

        #region 编辑器方法

        /// <summary>
        /// 文档只读
        /// </summary>
        /// <param name="contentReadOnly">正文只读</param>
        /// <param name="headerReadOnly">页眉只读</param>
        /// <param name="footerReadOnly">页角只读</param>
        public void SetReadOnly( bool contentReadOnly = false, bool headerReadOnly = false, bool footerReadOnly = false )
        {
            
            // BeginUpdate is called before the try so the finally block's EndUpdate is always
            // paired with it, including on the early return.
            this.EmrView.BeginUpdate( );
            try
            {
                // When all three flags are true, only the document-wide ReadOnly is set and the
                // per-section flags are left as they were.
                if ( contentReadOnly && headerReadOnly && footerReadOnly )
                {
                    ReadOnly = true;
                    return;
                }

                // Any other combination clears the document-wide flag first, so the per-section
                // flags take effect; for example (true, false, false) locks every section body
                // while headers and footers stay editable.
                ReadOnly = false;
                this.EmrView.Sections.ForEach(
                    section =>
                    {
                        section.Page.ReadOnly = contentReadOnly;
                        section.Header.ReadOnly = headerReadOnly;
                        section.Footer.ReadOnly = footerReadOnly;
                    } );
         }
         finally
         {
             // Runs on both the early return and the normal path.
             this.EmrView.EndUpdate( );
         }
        }

    

        /// <summary>
        /// 批量设置元素值(数据元类别：文本、提纲、普通单选、普通多选、数值、复杂单选、复杂多选、时间范围(按天|月|年)；挖空、列表)
        /// </summary>
        /// <param name="dataMap">{ "编辑器数据类别"：{ "数据元id" ：  "值" }}</param>
        public void SetItemsText(Dictionary<string, Dictionary<string, string>> dataMap)
        {
            // Shared locals captured by the callback; value is reused across items, which is why
            // the element branch resets it to null before each lookup.
            HCCustomItem vItem = null;
            DeGroup vGroup = null;

            string value = "";
            // All three section areas are scanned, so header and footer elements are filled as
            // well as the body.
            HashSet<SectionArea> areas = new HashSet<SectionArea>() { SectionArea.Header, SectionArea.Page, SectionArea.Footer };

            TraverseItemEventHandle proc = delegate (HCCustomData aData, int aItemNo, int aTags,
                Stack<HCDomainNode> aDomainStack, ref bool aStop)
            {
                // The callback indexes the data's item list by the traversal's item number to get
                // the item being visited.
                vItem = (aData.Items as List<HCCustomItem>)[aItemNo];
                vGroup = vItem as DeGroup;
                // Groups are matched only against the "tip" map, by STYLEID; a group returns
                // whether or not it matched, so it never reaches the element branch.
                if (vGroup != null )
                {
                    if (dataMap.ContainsKey("tip") && dataMap["tip"].ContainsKey(vGroup[EmrAttribute.STYLEID]))
                    {
                        // A null value in the map becomes an empty string, so the group's text is
                        // set to empty rather than skipped.
                        value = dataMap["tip"][vGroup[EmrAttribute.STYLEID]] ?? "";
                        this.EmrView.SetDataDeGroupTextEx(vGroup[EmrAttribute.STYLEID], value);
                    }                    
                    return;
                }
                // Items whose StyleNo is below HCStyle.Null are rectangle items; they are marked
                // FormatDirty and the callback does nothing more with them.
                if (vItem.StyleNo < HCStyle.Null)
                {
                    (vItem as HCCustomRectItem).FormatDirty();
                    return;
                }
                if (vItem is DeItem)
                {
                    var vDeItem = vItem as DeItem;
                    var id = vDeItem[EmrAttribute.STYLEID];
                    // Elements inside a grid are looked up by their parent data element id under
                    // GRID_GET_KEY, and this lookup takes priority over every other map.
                    if (dataMap.ContainsKey(EmrTxt.PropertyValue.value.GRID_GET_KEY) && dataMap[EmrTxt.PropertyValue.value.GRID_GET_KEY].ContainsKey(vDeItem[EmrTxt.Attribute.PARENT_DEID]))
                    {
                        value = dataMap[EmrTxt.PropertyValue.value.GRID_GET_KEY][vDeItem[EmrTxt.Attribute.PARENT_DEID]];
                        if (!string.IsNullOrEmpty(value))
                        {
                            vDeItem.Text = value;
                            vDeItem.AllocValue = true;
                        }
                        // A grid match returns even when its value is empty, so the other maps are
                        // never consulted for that element.
                        return;
                    }
                    // Elements without a STYLEID are not filled from the type, macro or tip maps.
                    if (string.IsNullOrEmpty(id))
                    {
                        return;
                    }
                    var deType = vDeItem[EmrTxt.Property.value.ELEMENT_TYPE];
                    var tag = vDeItem[EmrTxt.Property.TAG];
                    value = null;
                    // Lookup order: the map named by the element type, then the macro map, then
                    // "tip"; the first map that holds the id wins.
                    if (dataMap.ContainsKey(deType) && dataMap[deType].ContainsKey(id))
                    {
                        value = dataMap[deType][id];
                    }
                    else if (dataMap.ContainsKey(EmrTxt.PropertyValue.value.MACRO_TYPE) && dataMap[EmrTxt.PropertyValue.value.MACRO_TYPE].ContainsKey(id) && tag.StartsWith(EmrTxt.Function.HTML_GLOBAL_STATEMENT_START) && tag.EndsWith(EmrTxt.Function.HTML_GLOBAL_STATEMENT_START))
                    {
                        // A macro element whose tag is wrapped in the HTML_GLOBAL_STATEMENT_START
                        // marker is filled only while it has no value yet, unless its tag is in
                        // DeRuntimeItemTags; for example a filled element tagged EMRTAG_SECURITY2
                        // is refilled.
                        if (!vDeItem.AllocValue || DeRuntimeItemTags.Contains(tag))
                        {
                            value = dataMap[EmrTxt.PropertyValue.value.MACRO_TYPE][id];
                        }
                    }
                    else if (dataMap.ContainsKey("tip") && dataMap["tip"].ContainsKey(id))
                    {
                        // Fallback for elements whose type map and macro map did not supply the
                        // id; for example {"tip":{"D1":"x"}} fills element D1 with "x" when no map
                        // is keyed by D1's type.
                        value = dataMap["tip"][id];
                    }
                    // Null or empty values leave the element's text untouched; a non-empty one is
                    // written and AllocValue is set, which blocks later non-runtime macro fills.
                    if (!string.IsNullOrEmpty(value))
                    {
                        vDeItem.Text = value;
                        vDeItem.AllocValue = true;
                    }                    
                }
          };

            this.EmrView.BeginUpdate();
            try
            {
                // The final 0 is passed through to the base TraverseElement unchanged, as in the
                // other scanning methods.
                TraverseElement(proc,areas,0);
            }
            finally
            {
                this.EmrView.EndUpdate();
            }
        }

        /// <summary>
        /// 设置元素值
        /// </summary>
        /// <param name="data">{数据元id:文本}</param>
        public void SetItemsText(Dictionary<string, string> data)
        {
            // Simpler overload: a flat map from STYLEID to text, with no type-based lookup and no
            // AllocValue update.
            HCCustomItem vItem = null;
            DeItem vDeItem = null;
            HashSet<SectionArea> areas = new HashSet<SectionArea>() { SectionArea.Header, SectionArea.Page, SectionArea.Footer };

            TraverseItemEventHandle proc = delegate (HCCustomData aData, int aItemNo, int aTags,
                Stack<HCDomainNode> aDomainStack, ref bool aStop)
            {
                vItem = (aData.Items as List<HCCustomItem>)[aItemNo];

                // Rectangle items get the same FormatDirty-and-return handling as in the other
                // scans.
                if (vItem.StyleNo < HCStyle.Null)
                {
                    (vItem as HCCustomRectItem).FormatDirty();
                    return;
                }

                if (vItem is DeItem)
                {
                    vDeItem = vItem as DeItem;
                    // Matching is by STYLEID only, so every element sharing an id, in any area,
                    // receives the same text.
                    if (data.ContainsKey(vDeItem[EmrAttribute.STYLEID]))
                    {
                        var d = data[vDeItem[EmrAttribute.STYLEID]];
                        // An empty string means "leave as is"; there is no way to clear an
                        // element's text through this overload.
                        if (d != "")
                        {
                            vDeItem.Text = d;
                        }
                    }
                }
            };

            // Bracketed by BeginUpdate/EndUpdate like the map-based overload, with EndUpdate in a
            // finally block.
            this.EmrView.BeginUpdate();
            try
            {
                TraverseElement(proc, areas, 0);
            }
            finally
            {
                this.EmrView.EndUpdate();
            }
        }

        /// <summary>
        /// 设置文档
        /// </summary>
        /// <param name="content">正文数据</param>
        /// <param name="header">页眉数据</param>
        /// <param name="footer">页脚数据</param>
        public void SetContent(string content, string header = null, string footer = null)
        {
            // Loads body, header and footer from Base64 strings; a null header or footer is passed
            // on to the base loader unchanged.
            try
            {
                base.LoadFromBase64String(content, header, footer);
            }
            catch (Exception ex)
            {
                // Any load failure is rethrown with a prefixed message and the original exception
                // kept as InnerException.
                throw new Exception(@"文档加载过程错误：" + ex.Message, ex);
            }
        }

        /// <summary>
        /// 提示是否保存，点击保存会触发OnSave事件
        /// </summary>
        /// <returns>true:关闭 false:取消</returns>
        public bool OnClosing()
        {
            // The prompt appears only when NeedSave reports unsaved changes; otherwise closing
            // goes ahead at once.
            if (NeedSave())
            {
                // YesNoCancel: Yes saves and closes, No closes without saving, and Cancel or
                // closing the box keeps the document open.
                MessageBoxResult mBtn = System.Windows.MessageBox.Show(@"是否保存？", @"保存提示", MessageBoxButton.YesNoCancel);
                if (mBtn == MessageBoxResult.Yes)
                {
                    // Calls the OnSave handler directly with this view model as sender and null
                    // arguments, then reports that closing may continue.
                    this.OnSave(this, null);
                    return true;
                }
                else if (mBtn == MessageBoxResult.No)
                {
                    return true;
                }
                // Any result other than Yes or No is treated as cancel.
                return false;
            }            
            return true;
        }

        /// <summary>
        /// 查找所有数据元，可按属性值筛选
        /// </summary>
        public List<DeItem> FindAllItems(string property = null, string propertyValue = null)
        {
            // Elements are collected in traversal order, header, page and footer areas included;
            // the list is empty, never null, when nothing matches.
            List<DeItem> deItems = new List<DeItem>();
            HCCustomItem vItem = null;

            HashSet<SectionArea> areas = new HashSet<SectionArea>() { SectionArea.Header, SectionArea.Page, SectionArea.Footer };

            TraverseItemEventHandle proc = delegate (HCCustomData aData, int aItemNo, int aTags,
                Stack<HCDomainNode> aDomainStack, ref bool aStop)
            {
                vItem = (aData.Items as List<HCCustomItem>)[aItemNo];

                // Rectangle items are marked FormatDirty and not added to the result.
                if (vItem.StyleNo < HCStyle.Null)
                {
                    (vItem as HCCustomRectItem).FormatDirty();
                    return;
                }

                DeItem item = vItem as DeItem;
                if (item != null)
                {
                    // When property is given and propertyValue is null, this matches only elements
                    // whose stored value is null.
                    if (property == null || (item.Propertys.ContainsKey(property) && item.Propertys[property] == propertyValue))
                    {
                        deItems.Add(item);
                    }
                }
            };

            // Runs without BeginUpdate/EndUpdate, because the callback only reads elements apart
            // from the FormatDirty calls.
            TraverseElement(proc, areas, 0);
            return deItems;
        }

        /// <summary>
        /// 遍历数据元
        /// </summary>
        /// <param name="action"></param>
        public void TraverseElement(Action<DeItem> action)
        {
            // A null action ends the call before any traversal, so nothing is marked FormatDirty
            // either.
            if (action == null)
            {
                return;
            }

            HCCustomItem vItem = null;

            HashSet<SectionArea> areas = new HashSet<SectionArea>() { SectionArea.Header, SectionArea.Page, SectionArea.Footer };

            TraverseItemEventHandle proc = delegate (HCCustomData aData, int aItemNo, int aTags,
                Stack<HCDomainNode> aDomainStack, ref bool aStop)
            {
                // Each visited item is checked; only DeItem instances reach the action, and
                // rectangle items are marked dirty and skipped.
                vItem = (aData.Items as List<HCCustomItem>)[aItemNo];

                if (vItem.StyleNo < HCStyle.Null)
                {
                    (vItem as HCCustomRectItem).FormatDirty();
                    return;
                }

                var vDeItem = vItem as DeItem;
                if (vDeItem != null)
                {
                        action(vDeItem);                    
                }
            };

            TraverseElement(proc, areas, 0);
        }

        /// <summary>
        /// 遍历
        /// </summary>
        /// <param name="action"></param>
        public void TraverseElementEx(Action<HCCustomItem> action)
        {
            // Like TraverseElement(Action<DeItem>), but tables and groups are also passed to the
            // action.
            if (action == null)
            {
                return;
            }

            HCCustomItem vItem = null;

            HashSet<SectionArea> areas = new HashSet<SectionArea>() { SectionArea.Header, SectionArea.Page, SectionArea.Footer };

            TraverseItemEventHandle proc = delegate (HCCustomData aData, int aItemNo, int aTags,
                Stack<HCDomainNode> aDomainStack, ref bool aStop)
            {
                vItem = (aData.Items as List<HCCustomItem>)[aItemNo];

                // Tables and groups are reported before the rectangle check, so a table reaches
                // the action before it is marked FormatDirty and skipped by the return.
                if(vItem is DeTable)
                {
                    action(vItem);
                }

                if (vItem is DeGroup)
                {
                    action(vItem);
                }

                // Rectangle items are marked dirty here and returned from, so only non-rectangle
                // items reach the DeItem check.
                if (vItem.StyleNo < HCStyle.Null)
                {
                    (vItem as HCCustomRectItem).FormatDirty();
                    return;
                }

                var vDeItem = vItem as DeItem;

                // DeItem instances are handed to the action as HCCustomItem, so callers must cast
                // them back themselves.
                if (vDeItem != null)
                {                    
                    action(vItem);                    
                }
            };

            TraverseElement(proc, areas, 0);
        }
        #endregion

        #region MyRegion
        /// <summary>
        /// 安纸张参数对指定section页设置纸张参数
        /// </summary>
        /// <param name="paper">纸张参数</param>
        public void SetPaper(PaperInfo paper)
        {         
            this.EmrView.BeginUpdate();
            try
            {
                this.EmrView.ActiveSection.PaperSize = paper.Size;
                this.EmrView.ActiveSection.PaperOrientation = paper.Orientation;
                // For a Custom size, the width and height in paper are not applied and the section
                // keeps its current dimensions.
                if (paper.Size != WdPaperSize.Custom)
                {
                    // Width and height are swapped for landscape; for example Width 210 and Height
                    // 297 in landscape give PaperWidth 297 and PaperHeight 210.
                    if (paper.Orientation == HC.View.PaperOrientation.cpoPortrait)
                    {
                        this.EmrView.ActiveSection.PaperWidth = paper.Width;
                        this.EmrView.ActiveSection.PaperHeight = paper.Height;
                    }
                    else
                    {
                        this.EmrView.ActiveSection.PaperWidth = paper.Height;
                        this.EmrView.ActiveSection.PaperHeight = paper.Width;
                    }                
                }
                // Margins, symmetric margins and page-number settings are applied for every size,
                // custom included.
                this.EmrView.ActiveSection.PaperMarginTop = paper.MarginTop;
                this.EmrView.ActiveSection.PaperMarginLeft = paper.MarginLeft;
                this.EmrView.ActiveSection.PaperMarginRight = paper.MarginRight;
                this.EmrView.ActiveSection.PaperMarginBottom = paper.MarginBottom;
                this.EmrView.ActiveSection.SymmetryMargin = paper.SymmetryMargin;
                this.EmrView.ActiveSection.PageNoVisible = paper.PageNoVisible;   
                this.EmrView.ActiveSection.PageNoFrom = paper.PageStart;
                // Called after all margins are assigned so the section's layout picks up the new
                // values before EndUpdate.
                this.EmrView.ResetActiveSectionMargin();
            }
            finally
            {
                this.EmrView.EndUpdate();
            }
        }

        /// <summary>
        /// 读取指定section页的页面纸张参数
        /// </summary>
        /// <returns>纸张参数</returns>
        public PaperInfo GetPaper()
        {

            // Copies the active section's current size, orientation, dimensions, margins and
            // page-number visibility into a new PaperInfo.
            return new PaperInfo(null)
            {
                Size = this.EmrView.ActiveSection.PaperSize,
                Orientation = this.EmrView.ActiveSection.PaperOrientation,
                Width = this.EmrView.ActiveSection.PaperWidth,
                Height = this.EmrView.ActiveSection.PaperHeight,
                MarginTop = this.EmrView.ActiveSection.PaperMarginTop,
                MarginLeft = this.EmrView.ActiveSection.PaperMarginLeft,
                MarginRight = this.EmrView.ActiveSection.PaperMarginRight,
                MarginBottom = this.EmrView.ActiveSection.PaperMarginBottom,
                SymmetryMargin = this.EmrView.ActiveSection.SymmetryMargin,
                PageNoVisible = this.EmrView.ActiveSection.PageNoVisible,
            };
        }

        #endregion
        /// <summary>
        /// 创建指定行列以及宽度的DeTable
        /// </summary>
        /// <param name="rowCount">行数</param>
        /// <param name="columnCount">列数</param>
        /// <param name="width">指定宽度。小于1时按照占用比例计算，-1时按照页宽计算</param>
        /// <returns></returns>
        public DeTable CreateTable(int rowCount, int columnCount, double width = -1 )
        {
            // The table is sized against the active section's top-level data, so inside a cell or
            // header the width comes from that area, not the page.
            HCRichData data = this.EmrView.ActiveSectionTopLevelData() as HCRichData;

            // Width rules: 0 or less means full data width; between 0 and 1 is a fraction, so 0.5
            // with a data width of 600 gives 300; 1 or more is an absolute width.
            if ( width <= 0 )
            {
                width = data.Width;
            }
            else if ( width < 1 )
            {
                // The fraction is applied here and truncated to an integer when the table is
                // built.
                width = width * data.Width;
            }

            // An absolute width such as 250.9 is cast to int and becomes 250.
            return new DeTable(data, rowCount, columnCount,  width < 0 ? data.Width : (int)width );
        }
    }
}
