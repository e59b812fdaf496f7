/*
 * Drives an electronic medical record editor for one record view. It inserts data elements,
 * groups, reference elements, equations and diagnosis selections that the user picks in modal
 * dialogs, fills element text from keyed maps, builds SQL-backed option lists for select elements,
 * and sets paper, read-only state and tables. Each insert command gathers a property dictionary
 * (Index type, Code, Value, Source and others) and hands it to InsertDeItem or InsertDeGroup from
 * the base view model, so the Value markers written here are the ones that SetItemsText and
 * DoGetDeDomain later test. Every traversal wraps one TraverseItemEventHandle lambda that is
 * passed to TraverseElement, and the bulk edits bracket their work with BeginUpdate and EndUpdate.
 * Option tables built from domain scripts are kept in DeDomainCache, keyed by domain id, for the
 * life of the view model.
 */
using EMRView;
using HC.View;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows;
using System.Windows.Input;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.Emr.Main.Fragments.BingLi;
using RenneZa.Emr.Main.Fragments.BingLiSystemSettings;
using RenneZa.Emr.Main.Model;
using RenneZa.Emr.Models;
using RenneZa.Emr.Models.Db;
using RenneZa.His.Common;
using RenneZa.His.Common.Helper;

namespace RenneZa.Emr.Main.ViewModel
{
    using RenneZa.Emr.View;
    using RenneZa.Common.Command;
    using PaperInfo = RenneZa.DocView.Models.PaperInfo;
    using System.Drawing.Printing;
    using PaperOrientation = HC.View.PaperOrientation;
    /// <summary>
    /// 病历视图模型
    /// </summary>
    public class WDEmrBaseVM : WDEmrViewVM
    {
        #region Static
        /// <summary>
        /// Runs once, before the type is first used. It reads system parameter SYS_PA_100311, with
        /// "60" as the default, and when the value parses as an integer it may set the editor-wide
        /// minimum row height. For example "45" sets 45, while "abc" leaves the library default in
        /// place. Every exception thrown while reading is swallowed, so a failure here does not
        /// stop the type from loading.
        /// </summary>
        static WDEmrBaseVM()
        {
            try
            {
                if (int.TryParse(HisModule.HisParam(180000, HisSysParam.SYS_PA_100311, "60"), out int i))
                {
                    // Values under 10 are ignored, so a small setting such as "8" leaves
                    // MinRowHeight as the library had it.
                    if (i >= 10)
                    {
                        #region 设置病历行高
                        HC.View.WdHC.MinRowHeight = i;
                        #endregion
                    }
                }
            }
            catch (Exception)
            {

            }
        }
        #endregion
        /// <summary>
        /// Binds the view model to a record view: the element-insert commands, the document
        /// worker of the view's editor and an empty cache of select-element domains.
        /// </summary>
        public WDEmrBaseVM(RenneZa.Emr.View.WDEmrView view)
            : base(view)
        {
            // The view is stored before CaseDocWorker is built, because the worker wraps the same
            // view's HCEmrView editor. DeDomainCache starts empty and is filled lazily by
            // DoGetDeDomain.
            WDEmrView = view;
            DeDomainCache = new Dictionary<string, DataTable>();
            CaseDocWorker = new BribeFen.Fragments.Emr.TEmrCaseDocWorker(view.HCEmrView);
            InsertMacroDECommand = new ActionCommand(OnInsertMacroDECommand);
            InsertDataElementCommand = new ActionCommand(OnInsertDataElementCommand);
            InsertListDataTableCommand = new ActionCommand(OnInsertListDataTableCommand);
            InsertDeEquationCommand = new ActionCommand(OnInsertDeEquationCommand);
            InsertYinYongDECommand = new ActionCommand(OnInsertYinYongDECommand);
            InsertDiagSelectCommand = new ActionCommand(OnInsertDiagSelectCommand);
        }

        #region 字段
        /// <summary>
        /// 域控制缓存
        /// </summary>
        private Dictionary<string, DataTable> DeDomainCache;

        /// <summary>
        /// Backing fields for the bindable commands. The constructor assigns each one once through
        /// its property setter, which also raises PropertyChanged.
        /// </summary>
        private ICommand _InsertMacroDECommand;
        private ICommand _InsertDataElementCommand;
        private ICommand _InsertListDataTableCommand;
        private ICommand _InsertDeEquationCommand;
        private ICommand _InsertYinYongDECommand;
        private ICommand _InsertDiagSelectCommand;
        #endregion


        #region 属性
        /// <summary>
        /// 对话框Vm
        /// </summary>
        public FragmentViewModel FragmentViewModel { get; set; }

        /// <summary>
        /// 病历视图
        /// </summary>
        private RenneZa.Emr.View.WDEmrView WDEmrView { get => (RenneZa.Emr.View.WDEmrView)_wdEmrView; set => _wdEmrView = value; }

        // Kept as object so that the view model loads without WPF (its tests under Mono).
        private object _wdEmrView;

        /// <summary>
        /// 病历文书操作器
        /// </summary>
        public BribeFen.Fragments.Emr.TEmrCaseDocWorker CaseDocWorker { get; set; }
        #endregion

        #region 插入元素的命令
        #region 绑定的命令
        /// <summary>
        /// Bound to the macro data element picker. It runs OnInsertMacroDECommand and ignores the
        /// command parameter.
        /// </summary>
        public ICommand InsertMacroDECommand
        {
            get => _InsertMacroDECommand;
            set
            {
                _InsertMacroDECommand = value;
                RaisePropertyChanged(nameof(InsertMacroDECommand));
            }
        }

        /// <summary>
        /// The command parameter must be a DataElementMode. Any other object, including null, makes
        /// the cast in OnInsertDataElementCommand throw.
        /// </summary>
        public ICommand InsertDataElementCommand
        {
            get => _InsertDataElementCommand;
            set
            {
                _InsertDataElementCommand = value;
                RaisePropertyChanged(nameof(InsertDataElementCommand));
            }
        }

        public ICommand InsertListDataTableCommand
        {
            get => _InsertListDataTableCommand;
            set
            {
                _InsertListDataTableCommand = value;
                RaisePropertyChanged(nameof(InsertListDataTableCommand));
            }
        }

        public object Data { get; set; }

        public ICommand InsertDeEquationCommand
        {
            get => _InsertDeEquationCommand;
            set
            {
                _InsertDeEquationCommand = value;
                RaisePropertyChanged(nameof(InsertDeEquationCommand));
            }
        }

        public ICommand InsertYinYongDECommand
        {
            get => _InsertYinYongDECommand;
            set
            {
                _InsertYinYongDECommand = value;
                RaisePropertyChanged(nameof(InsertYinYongDECommand));
            }
        }

        public ICommand InsertDiagSelectCommand
        {
            get => _InsertDiagSelectCommand;
            set
            {
                _InsertDiagSelectCommand = value;
                RaisePropertyChanged(nameof(InsertDiagSelectCommand));
            }
        }

        #endregion

        #region 实际的绑定方法
        /// <summary>
        /// Shows the macro list dialog over the main window. Only when the user presses OK does it
        /// insert the chosen macro, as a plain DataElement-type item.
        /// </summary>
        private void OnInsertMacroDECommand(object obj)
        {
            MacroDataElementListFgm macroDataElementListFgm = new MacroDataElementListFgm();
            if (new FragmentDialog(macroDataElementListFgm, System.Windows.Application.Current.MainWindow).ShowDialog() == true)
            {
                DictDeMacro macroDEItem = macroDataElementListFgm.Model.SelectedMacroDeItem;
                // 定义基本属性
                Dictionary<string, string> props = new Dictionary<string, string>
                {
                    { DeProp.Index, DeType.DataElement }, // 数据元类型
                };

                //根据数据元宏类型决定DeProp.Value取0是否同code一样
                string sqlScript = macroDEItem.SqlScript;
                // Value is set to the script only when the script starts and ends with MacroFlag.
                // SetItemsText later checks exactly this wrapped form to decide whether an item
                // may take text from the MacroItem map. Any other script leaves Value unset.
                if (sqlScript.StartsWith(DeValue.MacroFlag) && sqlScript.EndsWith(DeValue.MacroFlag))
                {
                    props[DeProp.Value] = macroDEItem.SqlScript;
                }
                // Code is stored only when it is non-empty, so an element without a code carries
                // no Code key at all rather than an empty value.
                if (!string.IsNullOrEmpty(macroDEItem.Code))
                {
                    props[DeProp.Code] = macroDEItem.Code;
                }

                // The macro's numeric Id, turned into a string, becomes the element's code flag.
                // The macro's Code goes separately into the Code property.
                InsertDeItem(macroDEItem.Id.ToString(), // code 标志
                    macroDEItem.Name, // 数据元名称
                    props);
            }
        }

        /// <summary>
        /// Opens the element picker in the mode given by the command parameter. On OK it inserts an
        /// element whose shape depends on the mode: an option element, an outline group, or a typed
        /// input.
        /// </summary>
        private void OnInsertDataElementCommand(object obj)
        {
            DataElementMode viewMode = (DataElementMode)obj;

            XuanZheElementListFragment fragment = new XuanZheElementListFragment();
            fragment.Model.Mode = viewMode;
            FragmentDialog dialog = new FragmentDialog(fragment, System.Windows.Application.Current.MainWindow);

            if (dialog.ShowDialog() != true)
            {
                return;
            }

            // The branch is chosen from the mode the fragment model holds after the dialog closes,
            // not from the command parameter itself.
            switch (fragment.Model.Mode)
            {
                // 插入选择数据元
                case DataElementMode.选择:
                    #region 插入选择数据元
                    DataElement selectedDataElement = fragment.Model.SelectedDataElement;
                    Dictionary<string, string> propsSelect = new Dictionary<string, string>();

                    // Single choice is the default. Only the 多选 type switches to multi-select, so
                    // every other element type becomes a single-choice select.
                    string sType = DeType.SelectOneTextItem;
                    if (selectedDataElement.Type == DataElementTypeEnum.多选)
                    {
                        sType = DeType.SelectMultiTextItem;
                    }

                    propsSelect[DeProp.Index] = sType;

                    // The option table has the same columns as the table DoGetDeDomain builds for
                    // script-backed elements: Text, Index, HosCode, PyCode and a byte[] Source.
                    // Source is left unset for every row here.
                    DataTable selectTable = new DataTable();
                    selectTable.Columns.Add(new DataColumn("Text"));
                    selectTable.Columns.Add(new DataColumn("Index"));
                    selectTable.Columns.Add(new DataColumn("HosCode"));
                    selectTable.Columns.Add(new DataColumn("PyCode"));
                    selectTable.Columns.Add(new DataColumn("Source", typeof(byte[])));


                    if (fragment.Model.DataElementItems != null)
                    {
                        for (int i = 0; i < fragment.Model.DataElementItems.Count; i++)
                        {
                            DataElementItem de = fragment.Model.DataElementItems[i];
                            DataRow row = selectTable.NewRow();
                            row["Text"] = de.Name;
                            row["Index"] = de.Idx;
                            row["HosCode"] = de.DeId;
                            // PyCode is derived from the option's display name by PyWbCode, not
                            // taken from the item.
                            row["PyCode"] = PyWbCode.getPyCode(de.Name);

                            selectTable.Rows.Add(row);
                        }
                    }
                    // The whole DataTable is serialised to JSON with Json.NET and stored as the
                    // Source property, so the options travel inside the element. When
                    // DataElementItems is null, the table has its columns but no rows.
                    propsSelect[DeProp.Source] = JsonConvert.SerializeObject(selectTable);

                    //根据自定义选择类型决定DeProp.Value取0是否同code一样
                    if (fragment.Model.IsSQL)
                    {
                        // DoGetDeDomain runs a domain script only for select elements whose Value
                        // equals SchemaDll, and this line is where that marker is set.
                        propsSelect[DeProp.Value] = DeValue.SchemaDll;
                    }
                    if (!string.IsNullOrEmpty(selectedDataElement.Code))
                    {
                        propsSelect[DeProp.Code] = selectedDataElement.Code;
                    }
                    // For the option and input branches, the element's Id is the code flag and its
                    // Name is the display name.
                    InsertDeItem(selectedDataElement.Id, // code 标志
                        selectedDataElement.Name, // 数据元名称  
                        propsSelect
                        );
                    #endregion
                    break;
                // 插入纲目标记
                case DataElementMode.提纲:
                    // Outline mode inserts a group instead of an item. The group carries only the
                    // Code, when there is one, with no Index and no option source.
                    DataElement selectedDataElement2 = fragment.Model.SelectedDataElement;
                    Dictionary<string, string> propsGroup = new Dictionary<string, string>();
                    if (!string.IsNullOrEmpty(selectedDataElement2.Code))
                    {
                        propsGroup[DeProp.Code] = selectedDataElement2.Code;
                    }
                    InsertDeGroup(selectedDataElement2.Id, // code 标志
                        selectedDataElement2.Name, // 数据元名称
                        propsGroup
                        );
                    break;
                // 插入扩展数据元
                case DataElementMode.复杂:
                    // Complex mode builds the same option table as the select branch but never
                    // writes SchemaDll into Value. As a result, DoGetDeDomain does not run a
                    // script for these elements.
                    DataElement selectedDataElement3 = fragment.Model.SelectedDataElement;
                    Dictionary<string, string> propsScus = new Dictionary<string, string>();

                    string scusType = DeType.SelectOneTextItem;
                    if (selectedDataElement3.Type == DataElementTypeEnum.多选)
                    {
                        scusType = DeType.SelectMultiTextItem;
                    }

                    propsScus[DeProp.Index] = scusType;

                    DataTable complexTable = new DataTable();
                    complexTable.Columns.Add(new DataColumn("Text"));
                    complexTable.Columns.Add(new DataColumn("Index"));
                    complexTable.Columns.Add(new DataColumn("HosCode"));
                    complexTable.Columns.Add(new DataColumn("PyCode"));
                    complexTable.Columns.Add(new DataColumn("Source", typeof(byte[])));

                    if (fragment.Model.DataElementItems != null)
                    {
                        for (int i = 0; i < fragment.Model.DataElementItems.Count; i++)
                        {
                            DataElementItem de = fragment.Model.DataElementItems[i];
                            DataRow row = complexTable.NewRow();
                            row["Text"] = de.Name;
                            row["Index"] = de.Idx;
                            row["HosCode"] = de.DeId;
                            row["PyCode"] = PyWbCode.getPyCode(de.Name);

                            complexTable.Rows.Add(row);
                        }
                    }

                    propsScus[DeProp.Source] = JsonConvert.SerializeObject(complexTable);

                    if (!string.IsNullOrEmpty(selectedDataElement3.Code))
                    {
                        propsScus[DeProp.Code] = selectedDataElement3.Code;
                    }
                    InsertDeItem(selectedDataElement3.Id, // code 标志
                        selectedDataElement3.Name, // 数据元名称 
                        propsScus
                        );
                    break;
                // 插入数据元信息
                case DataElementMode.文本: case DataElementMode.数值: case DataElementMode.日期:
                    DataElement selectedDataElement4 = fragment.Model.SelectedDataElement;
                    Dictionary<string, string> propsMsg = new Dictionary<string, string>();

                    // The input type defaults to DataElementInput, and the 数值 type keeps that
                    // default. Dates and text get their own item types below.
                    string type = DeType.DataElementInput;
                    if (selectedDataElement4.Type == DataElementTypeEnum.日期)
                    {
                        // For dates, Remark is stored as the initial Value and Format as the
                        // display format.
                        propsMsg[DeProp.Value] = selectedDataElement4.Remark;
                        propsMsg[DeProp.Format] = selectedDataElement4.Format;

                        // Digits picks the date kind: 1 gives date-time, 2 date only, 3 time only,
                        // and any other value falls back to date-time. For example, Digits 2
                        // yields DateItem and Digits 0 yields DateTimeItem.
                        type = selectedDataElement4.Digits == 1 ? DeType.DateTimeItem :
                            selectedDataElement4.Digits == 2 ? DeType.DateItem :
                            selectedDataElement4.Digits == 3 ? DeType.TimeItem : DeType.DateTimeItem;
                    }
                    else if (selectedDataElement4.Type == DataElementTypeEnum.文本)
                    {
                        type = DeType.TextItem;
                    }

                    // 定义基本属性
                    propsMsg[DeProp.Index] = type;

                    if (!string.IsNullOrEmpty(selectedDataElement4.Code))
                    {
                        propsMsg[DeProp.Code] = selectedDataElement4.Code;
                    }
                    InsertDeItem(selectedDataElement4.Id, // code 标志
                        selectedDataElement4.Name, // 数据元名称 
                        propsMsg
                        );
                    break;
                // Modes that have no branch insert nothing, even after the user presses OK.
                default:
                    break;
            }
        }

        /// <summary>
        /// Public so that a caller can preselect a patient for the picker. On OK it inserts the
        /// chosen syllabus item with RefItem as its Index and the RefType and Code keys that
        /// IsWdRefDeItem checks for. In SetItemsText, items inserted this way take their text from
        /// the RefItem map through their Index.
        /// </summary>
        public void InsertYinYongDE(long? patientId = null, string patientName = null)
        {
            InsertYinYongDEFgm inputFgm = new InsertYinYongDEFgm();
            inputFgm.Model.Init(patientId, patientName);
            if ((new FragmentDialogWindow(inputFgm)).ShowDialog() == true)
            {
                DictDeSyllabus deItem = inputFgm.Model.SelectedDeItem;
                Dictionary<string, string> props = new Dictionary<string, string>
                {
                    // 定义基本属性
                    { DeProp.Index, DeType.RefItem },
                    { DeProp.RefType, DeValue.ValueReference },
                    { DeProp.Code, deItem.Code }
                };

                // Edit mode inserts the reference as a whole group. Insert mode inserts a single
                // item prefilled with ItemContent. Any other mode inserts nothing.
                if (inputFgm.Model.InsertMode == InsertYinYongDEFgmVM.DeInsertMode.Edit)//整组方式
                {
                    InsertDeGroup(deItem.Code, deItem.Name, props);
                }
                else if (inputFgm.Model.InsertMode == InsertYinYongDEFgmVM.DeInsertMode.Insert)//单项数据元方式
                {
                    InsertDeItem(deItem.Code, deItem.Name, props, inputFgm.Model.ItemContent);
                }
            }
        }
        #endregion
        #endregion


        /// <summary>
        /// 设置编辑器只读属性
        /// </summary>
        /// <param name="contentReadOnly">内容区</param>
        /// <param name="headerReadOnly">页眉</param>
        /// <param name="footerReadOnly">页脚</param>
        public void SetReadOnly(bool contentReadOnly = false, bool headerReadOnly = false, bool footerReadOnly = false)
        {
            // Locks the whole view only when all three areas are requested. Otherwise it clears
            // the view-wide flag and applies the three flags to every section. For example, (true,
            // false, false) locks body text but leaves headers and footers editable, and a call
            // with no arguments unlocks everything. EndUpdate sits in finally so the update
            // bracket is always closed.
            EmrView.BeginUpdate();
            try
            {
                if (contentReadOnly && headerReadOnly && footerReadOnly)
                {
                    // With the view-wide flag set, the per-section flags are left as they were.
                    this.ReadOnly = true;
                }
                else
                {
                    this.ReadOnly = false;

                    EmrView.Sections.ForEach(section =>
                    {
                        section.Page.ReadOnly = contentReadOnly;
                        section.Header.ReadOnly = headerReadOnly;
                        section.Footer.ReadOnly = footerReadOnly;
                    });
                }
            }
            finally
            {
                EmrView.EndUpdate();
            }
        }

        /// <summary>
        /// Fills element text from a two-level map. The outer key is an element type (an Index
        /// value, EquationItem, MacroItem or RefItem), and the inner key is a domain id or an
        /// equation key. Groups are handled first. For items, a matching equation key wins, then
        /// the item's Index map, then the MacroItem map, then the RefItem map. A null or empty
        /// value never overwrites an item's text. All changes happen inside one
        /// BeginUpdate/EndUpdate pair.
        /// </summary>
        public void SetItemsText(Dictionary<string, Dictionary<string, string>> dataMap)
        {
            HCCustomItem vItem = null;
            EMRView.DeItem vDeItem = null;
            // Every traversal in this class passes this same set of three section areas to
            // TraverseElement.
            HashSet<SectionArea> skipArea = new HashSet<SectionArea>
            {
                SectionArea.Header, SectionArea.Footer, SectionArea.Page
            };

            // vItem and vDeItem are shared by every call of the lambda but only hold the current
            // item; nothing is carried from one item to the next.
            TraverseItemEventHandle proc = (HCCustomData aData, int aItemNo, int aTags, Stack<HCDomainNode> aDomainStack, ref bool aStop) =>
            {
                vItem = aData.Items[aItemNo];

                // 如果元素是参考数据元组，特殊处理【更换之前准备的参考数据】
                if (vItem is DeGroup deGroup && IsWdRefDeItem(deGroup.Propertys))
                {
                    // Reference groups are looked up by DomainId in the RefItem map. A null value
                    // becomes an empty string, so a matched group is cleared rather than skipped.
                    // Processing of a reference group always stops at the return below, whether or
                    // not it matched.
                    string id = deGroup[DeProp.DomainId]; // 参考数据元组的Code【据元项目DE_ID】
                    if (dataMap.ContainsKey(DeType.RefItem))
                    {
                        if (dataMap[DeType.RefItem].ContainsKey(id))//引用类型的数据域，数据值都存储在同一个字典中
                        {
                            string text = dataMap[DeType.RefItem][id] ?? "";
                            this.EmrView.SetDataDeGroupTextEx(id, text);
                        }
                    }

                    return;
                }
                else
                {
                    // 数据域组也要按照普通数据域的方式进行图
                    if (vItem is DeGroup _deGroup && dataMap.ContainsKey(DeType.RefItem) && dataMap[DeType.RefItem].ContainsKey(_deGroup[DeProp.DomainId]))
                    {
                        string text = dataMap[DeType.RefItem][_deGroup[DeProp.DomainId]] ?? "";
                        this.EmrView.SetDataDeGroupTextEx(_deGroup[DeProp.DomainId], text);
                        return;
                    }
                }

                // Items with a StyleNo below HCStyle.Null are only marked for reformatting through
                // FormatDirty. They are never filled.
                if (vItem.StyleNo < HCStyle.Null)
                {
                    (vItem as HCCustomRectItem).FormatDirty();
                    return;
                }
                else if (vItem is DeItem)
                {
                    vDeItem = vItem as DeItem;
                    string id = vDeItem[DeProp.DomainId]; // 数据元ID

                    // 公式数据元按照公式值赋值
                    if (dataMap.ContainsKey(DeType.EquationItem) && dataMap[DeType.EquationItem].ContainsKey(vDeItem[DeProp.EquationKey]))
                    {
                        string equationText = dataMap[DeType.EquationItem][vDeItem[DeProp.EquationKey]];
                        if (!string.IsNullOrEmpty(equationText))
                        {
                            vDeItem.Text = equationText;
                            vDeItem.AllocValue = true;
                        }
                        return;
                    }

                    // Items without a DomainId cannot match any of the maps below, so they are
                    // left untouched.
                    if (string.IsNullOrEmpty(id))
                    {
                        return;
                    }

                    string index = vDeItem[DeProp.Index]; // 标志
                    string tag = vDeItem[DeProp.Value];
                    string text = null;

                    // 优先按照数据元Index类型赋值
                    if (dataMap.ContainsKey(index) && dataMap[index].ContainsKey(id))
                    {
                        // Example: an item with Index X and DomainId "12", where dataMap[X]["12"]
                        // is "38.5", gets Text "38.5". The MacroItem and RefItem maps are tried,
                        // in that order, only when map X has no entry for "12".
                        text = dataMap[index][id];
                    }
                    // 再按照数据元Tag类型赋值
                    else if (!vDeItem.AllocValue && dataMap.ContainsKey(DeType.MacroItem) && dataMap[DeType.MacroItem].ContainsKey(id)
                        && tag.StartsWith(DeValue.MacroFlag) && tag.EndsWith(DeValue.MacroFlag))
                    {
                        // The macro map applies only to items not yet filled (AllocValue false)
                        // whose Value is wrapped in MacroFlag, which is the form
                        // OnInsertMacroDECommand writes. Once an item has been filled, later calls
                        // no longer take its text from macros.
                        text = dataMap[DeType.MacroItem][id];
                    }
                    // 最后按照数据元ID类型赋值
                    else if (dataMap.ContainsKey(DeType.RefItem) && dataMap[DeType.RefItem].ContainsKey(id))//引用类型的数据域，数据值都存储在同一个字典中
                    {
                        text = dataMap[DeType.RefItem][id];
                    }

                    if (!string.IsNullOrEmpty(text))
                    {
                        // AllocValue marks the item as filled. The Index and RefItem branches do
                        // not check it, so they overwrite the text on every call.
                        vDeItem.Text = text;
                        vDeItem.AllocValue = true;
                    }
                }
            };

            _view.BeginUpdate();
            try
            {
                TraverseElement(proc, skipArea);
            }
            finally
            {
                _view.EndUpdate();
            }
        }

        /// <summary>
        /// A simpler variant keyed by DomainId alone, with no type map, no group handling and no
        /// equation or macro rules. It does not set AllocValue, so items filled here can still take
        /// text from the MacroItem map in the other overload.
        /// </summary>
        public void SetItemsText(Dictionary<string, string> data)
        {
            HCCustomItem vItem = null;
            EMRView.DeItem vDeItem = null;
            HashSet<SectionArea> skipArea = new HashSet<SectionArea>
            {
                SectionArea.Header, SectionArea.Footer, SectionArea.Page
            };

            TraverseItemEventHandle proc = (HCCustomData aData, int aItemNo, int aTags, Stack<HCDomainNode> aDomainStack, ref bool aStop) =>
            {
                vItem = aData.Items[aItemNo];
                if (vItem.StyleNo < HCStyle.Null)
                {
                    (vItem as HCCustomRectItem).FormatDirty();
                    return;
                }
                else if (vItem is DeItem)
                {
                    vDeItem = vItem as DeItem;
                    string id = vDeItem[DeProp.DomainId]; // 数据元ID
                    if (data.ContainsKey(id))
                    {
                        string text = data[id];
                        // Only the exact empty string is skipped, and the existing text is kept in
                        // that case.
                        if (text != "")
                        {
                            vDeItem.Text = text;
                        }
                    }
                }
            };

            _view.BeginUpdate();
            try
            {
                TraverseElement(proc, skipArea);
            }
            finally
            {
                _view.EndUpdate();
            }
        }

        #region 实际绑定方法

        private void OnInsertListDataTableCommand(object obj)
        {
            // List tables are added by the document worker bound in the constructor, not through
            // InsertDeItem.
            CaseDocWorker.AddListEditor();
        }
        private void OnInsertDeEquationCommand(object obj)
        {
            // The equation element uses fixed constants for its key, formula and type.
            // SetItemsText matches it through EquationKey.
            Dictionary<string, string> props = new Dictionary<string, string>
            {
                // 定义基本属性
                { DeProp.Index, DeType.EquationItem },
                { DeProp.EquationKey, DeValue.Equation },
                { DeProp.ValueFormula, DeValue.EquationFormula },
                { DeProp.EquationType, DeValue.Equation }
            };

            // The code, name and default text are fixed constants, and the final true is passed
            // straight on to the base InsertDeItem.
            InsertDeItem(DeCode.Code103, DeName.Nam103, props, DeText.Text103, true);
        }
        #endregion

        /// <summary>
        /// 是引用数据元组
        /// </summary>
        /// <param name="props"></param>
        /// <returns></returns>
        private bool IsWdRefDeItem(Dictionary<string, string> props)
        {
            // All three checks must hold: RefType is present, its value equals ValueReference, and
            // a Code key exists. Because the constant is the receiver of Equals, a null stored
            // RefType compares false.
            return props.ContainsKey(DeProp.RefType) && DeValue.ValueReference.Equals(props[DeProp.RefType]) && props.ContainsKey(DeProp.Code);
        }

        private void OnInsertYinYongDECommand(object obj)
        {
            // 引用数据元裸插
            InsertYinYongDE();
            return;
        }

        /// <summary>
        /// 插入诊断选择
        /// </summary>
        /// <param name="obj"></param>
        private void OnInsertDiagSelectCommand(object obj)
        {
            InsertDiagSelectTextFgm fgm = new InsertDiagSelectTextFgm();
            FragmentDialogWindow dialog = new FragmentDialogWindow(fgm);
            // Insertion happens inside the submit handler while the dialog is still open, and
            // ResultOk is called only after InsertDeItem returns. If the user closes the dialog
            // without submitting, nothing is inserted.
            fgm.ActionSubmited += model =>
            {
                // The element's properties come entirely from the dialog model's
                // BuildDiagSelectTextProperties. Only the code constant and the text name are
                // chosen here.
                InsertDeItem(DeCode.Code88, // code 标志
                   model.TextName, // 数据元名称 
                   model.BuildDiagSelectTextProperties()
                   );

                dialog.ResultOk();
            };

            dialog.ShowDialog();
        }

        /// <summary>
        /// 获取数据域域名
        /// </summary>
        /// <param name="aDeItem">数据域元素</param>
        /// <returns></returns>
        private DataTable DoGetDeDomain(DeItem aDeItem)
        {
            // Returns null unless the item is a single or multi select whose Value is SchemaDll.
            // For those items it returns a cached table or runs the domain's script and converts
            // the result.
            DataTable lSelectDataList = null;
            try
            {
                string lIndex = aDeItem[DeProp.Index];
                string lDomainId = aDeItem[DeProp.DomainId];
                if (lIndex == DeType.SelectOneTextItem || lIndex == DeType.SelectMultiTextItem)
                {
                    if (DeValue.SchemaDll.Equals(aDeItem[DeProp.Value]))
                    {
                        if (DeDomainCache.ContainsKey(lDomainId))
                        {
                            // A cache hit returns the same DataTable instance that earlier callers
                            // received, not a copy.
                            lSelectDataList = DeDomainCache[lDomainId];
                        }
                        else
                        {
                            // The domain definition is fetched synchronously by the item's
                            // DomainId. If the definition has no script, the method returns null
                            // and nothing is cached.
                            DictDeList domainItem = RenneZa.Api.V2.Emr.Api.DictDeListApi.GetSync(aDeItem[DeProp.DomainId]);
                            if (domainItem.Script != null)
                            {
                                string lDomainSql = domainItem.Script;

                                // Before the query runs, placeholders in the script are replaced
                                // with the current session's user id, hospital code, department
                                // id, doctor id, WsjCode and user account.
                                lDomainSql = lDomainSql.Replace(DeProp.StrUserId, RenneZa.His.Common.His.his.UserId.ToString() ?? "")
                                    .Replace(DeProp.StrHospitalCode, RenneZa.His.Common.His.his.HospitalCode)
                                    .Replace(DeProp.StrDepartmentId, RenneZa.His.Common.His.his.DepartmentIdInt.ToString() ?? "")
                                    .Replace(DeProp.StrDoctorId, RenneZa.His.Common.His.his.DoctorId.ToString() ?? "")
                                    .Replace(DeProp.StrWsjCode, (RenneZa.His.Common.His.his.WsjCode ?? ""))
                                    .Replace(DeProp.StrUserAccount, RenneZa.His.Common.His.his.UserAccount);

                                // Scripts that contain the remark tag need text from the user, so
                                // a prompt asks for it, and an empty answer is allowed. Single
                                // quotes are doubled, three markers get the text wrapped in quotes
                                // and FlagRemark_New3 gets it bare. For example, O'Brien becomes
                                // 'O''Brien'. Cancelling the prompt returns null without running
                                // the query.
                                if (lDomainSql.IndexOf(DeProp.FlagRemarkTag) > -1)
                                {
                                    NormalEditFragment fragment = new NormalEditFragment();
                                    fragment.Model.Title = "请输入选项名";
                                    fragment.Model.InputName = "输入文本";
                                    fragment.Model.SubmitButtonName = "确 认";
                                    fragment.Model.CanNull = true;
                                    FragmentDialog dialog = new FragmentDialog(fragment);
                                    if (dialog.ShowDialog() == true)
                                    {
                                        string inputText = (fragment.Model.Name ?? "").Replace("'", "''");

                                        lDomainSql = lDomainSql.Replace(DeProp.FlagRemark, "'" + inputText + "'")
                                            .Replace(DeProp.FlagRemark_New, "'" + inputText + "'")
                                            .Replace(DeProp.FlagRemark_New2, "'" + inputText + "'")
                                            .Replace(DeProp.FlagRemark_New3, inputText);
                                    }
                                    else
                                    {
                                        return lSelectDataList;
                                    }
                                }

                                // Only the statement before the first semicolon is run. For
                                // example, "select a,b from t; select c" runs just "select a,b
                                // from t".
                                if (lDomainSql.IndexOf(';') > -1)
                                {
                                    string[] lStr = lDomainSql.Split(';');
                                    lDomainSql = lStr[0];
                                }

                                DataTable lData = new DataAccessor().Find(lDomainSql);
                                if (lData != null)
                                {
                                    lSelectDataList = new DataTable();
                                    lSelectDataList.Columns.Add(new DataColumn("Text"));
                                    lSelectDataList.Columns.Add(new DataColumn("Index"));
                                    lSelectDataList.Columns.Add(new DataColumn("HosCode"));
                                    lSelectDataList.Columns.Add(new DataColumn("PyCode"));
                                    lSelectDataList.Columns.Add(new DataColumn("Source", typeof(byte[])));

                                    for (int i = 0; i < lData.Rows.Count; i++)
                                    {
                                        // Each result row needs at least two columns. Column 0
                                        // becomes both Index and HosCode, and column 1 becomes
                                        // Text and the source of PyCode. For example, a row ("01",
                                        // "Fever") gives Text "Fever", Index "01" and HosCode
                                        // "01".
                                        DataRow lRow = lData.Rows[i];
                                        DataRow lNewRow = lSelectDataList.NewRow();
                                        lNewRow["Text"] = lRow[1].ToString();
                                        lNewRow["Index"] = lRow[0].ToString();
                                        lNewRow["HosCode"] = lRow[0].ToString();
                                        lNewRow["PyCode"] = PyWbCode.getPyCode(lRow[1].ToString());
                                        lSelectDataList.Rows.Add(lNewRow);
                                    }

                                    // Tables built from remark-prompted scripts depend on what the
                                    // user typed, so only scripts without the tag are cached. The
                                    // check reads the original script, not the substituted one.
                                    if (domainItem.Script.IndexOf(DeProp.FlagRemarkTag) < 0)
                                    {
                                        DeDomainCache[lDomainId] = lSelectDataList;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Every failure is reported through FragmentViewModel when one is set, and then
                // swallowed. The method returns whatever lSelectDataList holds at that point,
                // which is null if the failure came before the table was created.
                FragmentViewModel?.ShowErrorMsg("插入选择类型数据元数据源获取失败：" + aDeItem[DeProp.Name] + "-" + e.Message);
            }

            return lSelectDataList;
        }

        /// <summary>
        /// 设置病历
        /// </summary>
        /// <param name="content"></param>
        /// <summary>
        /// Inserts a document (the inner Base64, as LoadFromBase64String takes it) at the caret.
        /// </summary>
        public void InsertBase64String(string content)
        {
            // Decodes the Base64 text into bytes and inserts the resulting stream at the caret. A
            // malformed string makes Convert.FromBase64String throw FormatException, and the
            // stream is disposed once insertion returns.
            using (var stream = new System.IO.MemoryStream(Convert.FromBase64String(content)))
            {
                EmrView.InsertStream(stream);
            }
        }

        public void SetContent(string content, string header = null, string footer = null)
        {
            try
            {
                // Any loading failure is rethrown as a new Exception with a fixed message prefix,
                // keeping the original as InnerException.
                LoadFromBase64String(content, header, footer);
            }
            catch (Exception ex)
            {
                throw new Exception("病历画面初始化失败：" + ex.Message, ex);
            }
        }

        public bool OnClosing()
        {
            // Returns true when the view may close: there is nothing to save, or the user chose
            // Yes or No. Cancel, or dismissing the message box, returns false and keeps the view
            // open.
            if (NeedSave())
            {
                var result = MessageBox.Show("病历内容已改变，是否保存？", "病历编辑", MessageBoxButton.YesNoCancel);
                if (result == MessageBoxResult.Yes)
                {
                    // OnSave is called with this as the sender and no event args, and the method
                    // returns true once OnSave returns.
                    OnSave(this, null);
                    return true;
                }
                else if (result == MessageBoxResult.No)
                {
                    return true;
                }
                return false;
            }
            return true;
        }

        /// <summary>
        /// 获取所有数据域元素
        /// </summary>
        /// <returns>所有数据域集合</returns>
        public List<DeItem> FindAllItems(string property = null, string propertyValue = null)
        {
            // With property null, every DeItem is collected. Otherwise only items that have that
            // key with a value equal to propertyValue (compared with string ==) are collected, in
            // traversal order. For example, ("Index", X) returns only items whose Index is X.
            List<DeItem> deItems = new List<DeItem>();
            HCCustomItem vItem = null;

            HashSet<SectionArea> skipArea = new HashSet<SectionArea>
            {
                SectionArea.Header, SectionArea.Footer, SectionArea.Page
            };

            TraverseItemEventHandle proc = (HCCustomData aData, int aItemNo, int aTags, Stack<HCDomainNode> aDomainStack, ref bool aStop) =>
            {
                vItem = aData.Items[aItemNo];
                // Items with a StyleNo below HCStyle.Null are only marked dirty and are never
                // collected.
                if (vItem.StyleNo < HCStyle.Null)
                {
                    (vItem as HCCustomRectItem).FormatDirty();
                    return;
                }
                if (vItem is EMRView.DeItem deItem)
                {
                    if (property == null || (deItem.Propertys.ContainsKey(property) && deItem.Propertys[property] == propertyValue))
                    {
                        deItems.Add(deItem);
                    }
                }
            };

            TraverseElement(proc, skipArea);

            return deItems;
        }

        public void TraverseElement(Action<DeItem> action)
        {
            // A null action makes the method do nothing: there is no traversal and no reformat
            // marking.
            if (action == null)
            {
                return;
            }

            HCCustomItem vItem = null;

            HashSet<SectionArea> skipArea = new HashSet<SectionArea>
            {
                SectionArea.Header, SectionArea.Footer, SectionArea.Page
            };

            TraverseItemEventHandle proc = (HCCustomData aData, int aItemNo, int aTags, Stack<HCDomainNode> aDomainStack, ref bool aStop) =>
            {
                vItem = aData.Items[aItemNo];
                if (vItem.StyleNo < HCStyle.Null)
                {
                    (vItem as HCCustomRectItem).FormatDirty();
                    return;
                }

                if (vItem is EMRView.DeItem deItem)
                {
                    action(deItem);
                }
            };

            TraverseElement(proc, skipArea);
        }

        public void TraverseElementEx(Action<HCCustomItem> action)
        {
            if (action == null)
            {
                return;
            }

            HCCustomItem vItem = null;

            HashSet<SectionArea> skipArea = new HashSet<SectionArea>
            {
                SectionArea.Header, SectionArea.Footer, SectionArea.Page
            };

            TraverseItemEventHandle proc = (HCCustomData aData, int aItemNo, int aTags, Stack<HCDomainNode> aDomainStack, ref bool aStop) =>
            {
                vItem = aData.Items[aItemNo];
                // DeTable and DeGroup items are handed to the action before the StyleNo check. So
                // they reach the action even when their StyleNo is below HCStyle.Null and they are
                // then marked dirty.
                if (vItem is EMRView.DeTable || vItem is EMRView.DeGroup)
                {
                    action(vItem);
                }

                if (vItem.StyleNo < HCStyle.Null)
                {
                    (vItem as HCCustomRectItem).FormatDirty();
                    return;
                }

                if (vItem is EMRView.DeItem deItem)
                {
                    // Plain DeItems reach the action typed as HCCustomItem, so the action must
                    // cast them itself.
                    action(vItem);
                }
            };

            TraverseElement(proc, skipArea);
        }

        public void SetPaper(PaperInfo paper)
        {
            _view.BeginUpdate();
            try
            {
                _view.ActiveSection.PaperSize = paper.Size;
                _view.ActiveSection.PaperOrientation = paper.Orientation;
                // Width and height are copied only for standard sizes, and they are swapped for
                // landscape. For example, Width 210 and Height 297 give a page 210 wide in
                // portrait and 297 wide in landscape. For PaperKind.Custom the section keeps its
                // current width and height.
                if (paper.Size != PaperKind.Custom)
                {
                    if (paper.Orientation == PaperOrientation.Portrait)
                    {
                        _view.ActiveSection.PaperWidth = paper.Width;
                        _view.ActiveSection.PaperHeight = paper.Height;
                    }
                    else
                    {
                        _view.ActiveSection.PaperWidth = paper.Height;
                        _view.ActiveSection.PaperHeight = paper.Width;
                    }
                }
                _view.ActiveSection.PaperMarginTop = paper.MarginTop;
                _view.ActiveSection.PaperMarginLeft = paper.MarginLeft;
                _view.ActiveSection.PaperMarginRight = paper.MarginRight;
                _view.ActiveSection.PaperMarginBottom = paper.MarginBottom;
                _view.ActiveSection.SymmetryMargin = paper.SymmetryMargin;
                _view.ActiveSection.PageNoVisible = paper.PageNoVisible;
                _view.ActiveSection.PageNoFrom = paper.PageStart;
                // ResetActiveSectionMargin is called only after all margins, symmetry and
                // page-number settings are set. Everything happens inside one
                // BeginUpdate/EndUpdate pair.
                _view.ResetActiveSectionMargin();
            }
            finally
            {
                _view.EndUpdate();
            }
        }

        public PaperInfo GetPaper()
        {
            // Reads the active section's current settings into a new PaperInfo. Width and height
            // are returned as the section holds them, not swapped back for landscape.
            PaperInfo paper = new PaperInfo(null)
            {
                Size = _view.ActiveSection.PaperSize,
                Orientation = _view.ActiveSection.PaperOrientation,
                Width = _view.ActiveSection.PaperWidth,
                Height = _view.ActiveSection.PaperHeight,
                MarginTop = _view.ActiveSection.PaperMarginTop,
                MarginLeft = _view.ActiveSection.PaperMarginLeft,
                MarginRight = _view.ActiveSection.PaperMarginRight,
                MarginBottom = _view.ActiveSection.PaperMarginBottom,
                SymmetryMargin = _view.ActiveSection.SymmetryMargin,
                PageNoVisible = _view.ActiveSection.PageNoVisible
            };

            return paper;
        }

        /// <summary>
        /// 创建表格
        /// </summary>
        /// <param name="rowCount">行数</param>
        /// <param name="columnCount">列数</param>
        /// <param name="width">宽度 -1：与页面内容区等宽；0-1：内容区宽度比；大于1实际宽度</param>
        /// <returns></returns>
        public DeTable CreateTable(int rowCount, int columnCount, double width = -1)
        {
            // Width rules: zero or negative uses the full width of the active section's top-level
            // data, values between 0 and 1 are a fraction of it, and 1 or more is an absolute
            // width truncated to int. For example, with a content width of 600, 0.5 gives 300 and
            // 250.7 gives 250.
            var data = EmrView.ActiveSectionTopLevelData() as HCRichData;

            if (width <= 0)
            {
                width = data.Width;
            }
            else if (width < 1)
            {
                width *= data.Width;
            }

            return new DeTable(data, rowCount, columnCount, width < 0 ? data.Width : (int)width);
        }
    }
}
