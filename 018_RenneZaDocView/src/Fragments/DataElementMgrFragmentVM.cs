/*
 * Drives the editing screen for dictionary data elements of the kinds named in DataElementMode:
 * 选择, 文本, 数值, 日期, 提纲 and 复杂. Setting Mode retitles the screen and calls LoadData. LoadData fetches
 * that kind's flat rows from the matching API and turns each row into a DataElementType (a
 * grouping node with Children) or a DataElement (a leaf). It keeps them in DEList and links them
 * under a synthetic root whose Children become ElementList. SelectElement fills the selection
 * properties and TypePath, then fetches the leaf's details and option items on demand. Command
 * handlers and the internal Add/Update/Delete methods call the API first and patch the in-memory
 * tree afterwards instead of reloading.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using RenneZa.Common.Command;
using RenneZa.Common.Constant;
using RenneZa.Common.Extension;
using RenneZa.Common.Util;
using RenneZa.DocView.Common;
using RenneZa.DocView.ViewModels;
using RenneZa.DocView.Models;

namespace RenneZa.DocView.Fragments
{
    /// <summary>
    /// DataElementMgr 编辑界面
    /// </summary>
    public partial class DataElementMgrFragmentVM : DocViewBaseViewModel
    {
        /// <summary>
        /// 删除命令
        /// </summary>
        public ICommand DeleteCommand
        {
            // Like every property in this class, the value lives in the base view model's
            // GetValue/SetValue store under its own key. The constructor binds this one to
            // OnDeleteCommand, which disables the selected node on the server.
            get
            {
                return (ICommand)GetValue(__DeleteCommand);
            }
            set
            {
                SetValue(value, __DeleteCommand);
            }
        }

        /// <summary>
        /// 修改数据元命令
        /// </summary>
        public ICommand UpdateCommmand
        {
            // The constructor assigns OnUpdateDataElementCommand here; it saves the edited fields
            // of the selected leaf for the current Mode.
            get
            {
                return (ICommand)GetValue(__UpdateCommmand);
            }
            set
            {
                SetValue(value, __UpdateCommmand);
            }
        }

        /// <summary>
        /// 删除明细项命令
        /// </summary>
        public ICommand RemoveItemCommmand
        {
            // Runs OnRemoveItemCommmand, which deletes SelectedDataElementItem after a Yes/No
            // confirmation and then reloads the item list.
            get
            {
                return (ICommand)GetValue(__RemoveItemCommmand);
            }
            set
            {
                SetValue(value, __RemoveItemCommmand);
            }
        }

        /// <summary>
        /// 上移明细项命令
        /// </summary>
        public ICommand MoveItemUpCommmand
        {
            // Runs OnMoveItemUpCommmand, which asks the server to move the selected item from its
            // own Idx to its upper neighbour's Idx and then reloads the item list.
            get
            {
                return (ICommand)GetValue(__MoveItemUpCommmand);
            }
            set
            {
                SetValue(value, __MoveItemUpCommmand);
            }
        }

        /// <summary>
        /// 下移命令
        /// </summary>
        public ICommand MoveItemDownCommand
        {
            // Runs OnMoveItemDownCommand, the same move towards the lower neighbour's Idx.
            get
            {
                return (ICommand)GetValue(__MoveItemDownCommand);
            }
            set
            {
                SetValue(value, __MoveItemDownCommand);
            }
        }

        /// <summary>
        /// 搜索命令
        /// </summary>
        public ICommand SearchCommand
        {
            // Runs FindDateElement with the current Keywords.
            get
            {
                return (ICommand)GetValue(__SearchCommand);
            }
            set
            {
                SetValue(value, __SearchCommand);
            }
        }

        /// <summary>
        /// 刷新命令
        /// </summary>
        public ICommand RefreshCommand
        {
            // Runs LoadData again for the current Mode, which rebuilds the tree from the server.
            get
            {
                return (ICommand)GetValue(__RefreshCommand);
            }
            set
            {
                SetValue(value, __RefreshCommand);
            }
        }

        /// <summary>
        /// 检索关键字
        /// </summary>
        public string Keywords
        {
            // Search text. It is matched case-insensitively against names, and against
            // PyCode/WbCode, which LoadData stores lower-cased.
            get
            {
                return (string)GetValue(__Keywords);
            }
            set
            {
                SetValue(value, __Keywords);
            }
        }

        /// <summary>
        /// 数据加载列表
        /// </summary>
        public ObservableCollection<DataElementBase> ElementList
        {
            // Top-level nodes shown in the tree. After each LoadData this is the Children
            // collection of the synthetic root, so removing a loaded node through its Parent also
            // removes it from this list.
            get
            {
                return (ObservableCollection<DataElementBase>)GetValue(__ElementList);
            }
            set
            {
                SetValue(value, __ElementList);
            }
        }

        /// <summary>
        /// 选择的列表项
        /// </summary>
        public DataElementBase SelectedElement
        {
            get
            {
                return (DataElementBase)GetValue(__SelectedElement);
            }
            set
            {
                SetValue(value, __SelectedElement);
                // Cleared first, so picking a type node or null leaves no earlier leaf in
                // SelectedDataElement; only a DataElement is copied across.
                SelectedDataElement = null;
                if (value is DataElement)
                {
                    SelectedDataElement = value as DataElement;
                }
            }
        }

        /// <summary>
        /// 选择的列表项
        /// </summary>
        public DataElement SelectedDataElement
        {
            get
            {
                return (DataElement)GetValue(__SelectedDataElement);
            }
            set
            {
                SetValue(value, __SelectedDataElement);
                // Acts only in 日期 mode and only switches one flag on: Digits 1 sets IsDateTime, 2
                // sets IsDate, 3 sets IsTime, and any other value sets none. Flags already on stay
                // on until LoadDataElement assigns all three from the fetched details.
                if (value != null && Mode == DataElementMode.日期)
                {
                    if (value.Digits == 1)
                    {
                        IsDateTime = true;
                    }
                    else if (value.Digits == 2)
                    {
                        IsDate = true;
                    }
                    else if (value.Digits == 3)
                    {
                        IsTime = true;
                    }
                }
            }
        }


        /// <summary>
        /// 类型路径
        /// </summary>
        public string TypePath
        {
            // Names of the type nodes above the selection, separated by backslashes, outermost
            // first. SelectElement and UpdateType rebuild it from scratch through BuildTypePath.
            get
            {
                return (string)GetValue(__TypePath);
            }
            set
            {
                SetValue(value, __TypePath);
            }
        }

        /// <summary>
        /// SQL数据
        /// </summary>
        public bool IsSQL
        {
            get
            {
                return GetBool(__IsSQL);
            }
            set
            {
                SetValue(value, __IsSQL);
                // Writing IsSQL always writes IsNotSQL as its negation, so the pair stays
                // consistent for bindings; setting IsNotSQL directly would bypass that pairing.
                IsNotSQL = !value;
            }
        }

        /// <summary>
        /// 非SQL数据
        /// </summary>
        public bool IsNotSQL
        {
            // Read with a plain cast, unlike IsSQL's GetBool. It gets its first value when the
            // constructor sets IsSQL.
            get
            {
                return (bool)GetValue(__IsNotSQL);
            }
            set
            {
                SetValue(value, __IsNotSQL);
            }
        }

        /// <summary>
        /// 数据元集合
        /// </summary>
        public List<DataElementItem> DataElementItems
        {
            // Option items of the selected leaf in 选择 or 复杂 mode, or null when there are none. A
            // List<T> raises no change events, so LoadDataElementItem always assigns a new list
            // instead of editing this one.
            get
            {
                return (List<DataElementItem>)GetValue(__DataElementItems);
            }
            set
            {
                SetValue(value, __DataElementItems);
            }
        }

        /// <summary>
        /// 数据元选择
        /// </summary>
        public DataElementItem SelectedDataElementItem
        {
            // The option row targeted by the remove and move commands; its DeId and Idx are the
            // keys sent to the item API.
            get
            {
                return (DataElementItem)GetValue(__SelectedDataElementItem);
            }
            set
            {
                SetValue(value, __SelectedDataElementItem);
            }
        }



        /// <summary>
        /// Standard code choices offered for editing. The constructor seeds it with three fixed
        /// entries.
        /// </summary>
        public List<string> StandardCodeList
        {
            get
            {
                return (List<string>)GetValue(__StandardCodeList);
            }
            set
            {
                SetValue(value, __StandardCodeList);
            }
        }

        /// <summary>
        /// 操作模式
        /// </summary>
        public DataElementMode Mode
        {
            get
            {
                return (DataElementMode)GetValue(__Mode);
            }
            set
            {
                SetValue(value, __Mode);
                // Example: Mode 日期 gives the title 日期数据管理.
                Title = $"{value}数据管理";
                // Every assignment, even of the same value, reloads the whole tree for the new
                // kind and replaces ElementList and DEList.
                LoadData();
            }
        }

        /// <summary>
        /// 是否日期时间
        /// </summary>
        public bool IsDateTime
        {
            // IsDateTime, IsDate and IsTime stand for Digits 1, 2 and 3 in 日期 mode. Saving reads
            // them in that priority order, so when more than one is on, the first one wins.
            get
            {
                return GetBool(__IsDateTime);
            }
            set
            {
                SetValue(value, __IsDateTime);
            }
        }

        /// <summary>
        /// 是否日期
        /// </summary>
        public bool IsDate
        {
            get
            {
                return GetBool(__IsDate);
            }
            set
            {
                SetValue(value, __IsDate);
            }
        }

        /// <summary>
        /// 是否时间
        /// </summary>
        public bool IsTime
        {
            get
            {
                return GetBool(__IsTime);
            }
            set
            {
                SetValue(value, __IsTime);
            }
        }


        /// <summary>
        /// Flat list of every node from the last load, in API order, including rows whose parent
        /// was not found. It is null until the first load completes. BuildTree links nodes from it
        /// and FindDateElement searches it.
        /// </summary>
        private List<DataElementBase> DEList;

        /// <summary>
        /// 数据源管理初始参数
        /// </summary>
        public DataElementMgrFragmentVM()
        {
            // Also gives IsNotSQL its first value through IsSQL's setter.
            IsSQL = false;
            StandardCodeList = new List<string>()
            {
                "卫医统计〔2001〕41号",
                "ISO3166",
                "ISO4217"
            };
            // Goes through the Mode setter, so this line already sets Title and starts the first
            // LoadData. That load reaches ElementList only after its first await.
            Mode = DataElementMode.选择;
            ElementList = new ObservableCollection<DataElementBase>();
            // Each handler receives the command parameter but ignores it and acts on the current
            // selection instead.
            SearchCommand = new ActionCommand(OnSearchCommand, 500);
            UpdateCommmand = new ActionCommand(OnUpdateDataElementCommand, 500);
            RemoveItemCommmand = new ActionCommand(OnRemoveItemCommmand, 500);
            MoveItemUpCommmand = new ActionCommand(OnMoveItemUpCommmand, 500);
            MoveItemDownCommand = new ActionCommand(OnMoveItemDownCommand, 500);
            RefreshCommand = new ActionCommand(OnRefreshCommand, 500);
            DeleteCommand = new ActionCommand(OnDeleteCommand, 500);
        }

        /// <summary>
        /// 加载数据
        /// </summary>
        /// <param name="hospCode"></param>
        public async void LoadData(string hospCode = "")
        {
            // LoadData is async void, so callers do not wait for it, and the try/catch here is the
            // only place its failures are reported. WaitMessage stays set until the finally block,
            // whatever the outcome.
            WaitMessage = "正在加载数据...";
            try
            {
                // DEList is replaced before the tree is built, because BuildTree reads DEList
                // rather than taking the list as an argument.
                DEList = await LoadData(Mode, hospCode);
                // Synthetic root with Id "0": rows whose PId is "0" become top-level nodes. The
                // root itself is not shown, but loaded top-level nodes keep it as their Parent.
                DataElementType type = new DataElementType()
                {
                    Id = "0"
                };
                BuildTree(type);
                // The old collection is emptied and then replaced by the root's Children, so the
                // tree view binds to the new collection from here on.
                ElementList.Clear();
                ElementList = type.Children;
                // The count covers every row in DEList, types and leaves alike, including
                // unattached ones; for example 3 types and 10 elements report 13. The message goes
                // through ShowErrorMsg but with IconType.Success.
                this.ShowErrorMsg($"共加载{DEList.Count}条数据。", IconType.Success);
            }
            catch (Exception ex)
            {
                // If the fetch throws, DEList and ElementList keep their previous contents, and
                // the message shows the exception's text.
                ShowErrorMsg("数据加载发生错误:\n" + ex.Message);
            }
            finally { WaitMessage = null; }
        }

        /// <summary>
        /// 加载数据
        /// </summary>
        /// <returns></returns>
        private async Task<List<DataElementBase>> LoadData(DataElementMode mode, string hospCode)
        {
            // A Mode without a case here returns an empty list, so the tree comes out empty rather
            // than failing.
            List<DataElementBase> dEList = new List<DataElementBase>();
            switch (mode)
            {
                //选择类型数据集
                case DataElementMode.选择:
                    // A null reply is treated as an empty list. In this mode Type 0 marks a
                    // grouping row; any other value is kept as the leaf's DataElementTypeEnum.
                    List<DictDeList> list = await Api().DictDeListApi.List() ?? new List<DictDeList>();
                    for (int i = 0; i < list.Count; i++)
                    {
                        DictDeList dictDeList = list[i];
                        if (dictDeList.Type == 0)
                        {
                            DataElementType der = new DataElementType();
                            {
                                der.Name = dictDeList.Name;
                                der.Id = dictDeList.Id.ToString();
                                der.PId = dictDeList.Pid.ToString();
                                // An empty or null HospCode is stored as "0".
                                // OnUpdateDataElementCommand and OnDeleteCommand compare it with
                                // DocSysParam.HospitalCode, so such rows can be changed only when
                                // that code is also "0".
                                der.HospCode = string.IsNullOrEmpty(dictDeList.HospCode) ? "0" : dictDeList.HospCode;
                                // Codes are lower-cased here because FindDateElement lower-cases
                                // only the keyword when matching them; a null code stays null.
                                der.PyCode = dictDeList.PyCode?.ToLower();
                                der.WbCode = dictDeList.WbCode?.ToLower();
                            }
                            dEList.Add(der);
                        }
                        else
                        {
                            DataElement de = new DataElement();
                            {
                                de.Name = dictDeList.Name;
                                de.Id = dictDeList.Id.ToString();
                                de.PId = dictDeList.Pid.ToString();
                                de.HospCode = string.IsNullOrEmpty(dictDeList.HospCode) ? "0" : dictDeList.HospCode;
                                de.PyCode = dictDeList.PyCode?.ToLower();
                                de.WbCode = dictDeList.WbCode?.ToLower();
                                de.Type = (DataElementTypeEnum)dictDeList.Type;
                            }
                            dEList.Add(de);
                        }
                    }
                    break;
                //数值or文本类型数据集
                case DataElementMode.文本:
                case DataElementMode.数值:
                case DataElementMode.日期:
                    // The three modes share one API, filtered by (int)mode - 10. For enum values
                    // from 10 to 19 this equals the (int)Mode % 10 Kind that AddType and
                    // AddDataElement write, so new rows come back under the same filter.
                    List<DictDeDateNumberText> dateNumberTextList = await Api().DictDeDateNumberTextApi.List((int)mode - 10) ?? new List<DictDeDateNumberText>();
                    for (int i = 0; i < dateNumberTextList.Count; i++)
                    {
                        DictDeDateNumberText dictDeDateNumberText = dateNumberTextList[i];
                        // Here the IsType flag, not a numeric type, decides between a grouping row
                        // and a leaf.
                        if (dictDeDateNumberText.IsType)
                        {
                            DataElementType der = new DataElementType();
                            {
                                der.Name = dictDeDateNumberText.Name;
                                der.Id = dictDeDateNumberText.Id.ToString();
                                der.PId = dictDeDateNumberText.Pid.ToString();
                                der.HospCode = string.IsNullOrEmpty(dictDeDateNumberText.HospCode) ? "0" : dictDeDateNumberText.HospCode;
                                der.PyCode = dictDeDateNumberText.PyCode?.ToLower();
                                der.WbCode = dictDeDateNumberText.WbCode?.ToLower();
                            }
                            dEList.Add(der);
                        }
                        else
                        {
                            DataElement de = new DataElement();
                            {
                                de.Name = dictDeDateNumberText.Name;
                                de.Id = dictDeDateNumberText.Id.ToString();
                                de.PId = dictDeDateNumberText.Pid.ToString();
                                de.HospCode = string.IsNullOrEmpty(dictDeDateNumberText.HospCode) ? "0" : dictDeDateNumberText.HospCode;
                                de.PyCode = dictDeDateNumberText.PyCode?.ToLower();
                                de.WbCode = dictDeDateNumberText.WbCode?.ToLower();
                                // The leaf's type is the mode's own integer value cast to
                                // DataElementTypeEnum.
                                de.Type = (DataElementTypeEnum)mode;
                            }
                            dEList.Add(de);
                        }
                    }
                    break;
                //提纲类型
                case DataElementMode.提纲:
                    // Outline rows arrive with all their details, so LoadDataElement fetches
                    // nothing more for them.
                    List<DictDeSyllabus> syllabusList = await Api().DictDeSyllabusApi.List() ?? new List<DictDeSyllabus>();
                    for (int i = 0; i < syllabusList.Count; i++)
                    {
                        DictDeSyllabus dictDeDateSyllabus = syllabusList[i];
                        // Kind 1 marks a grouping row; AddType writes 1 and AddDataElement writes
                        // 0 to match.
                        if (dictDeDateSyllabus.Kind == 1)
                        {
                            DataElementType der = new DataElementType();
                            {
                                der.Name = dictDeDateSyllabus.Name;
                                der.Id = dictDeDateSyllabus.Id.ToString();
                                der.PId = dictDeDateSyllabus.Pid.ToString();
                                der.HospCode = string.IsNullOrEmpty(dictDeDateSyllabus.HospCode) ? "0" : dictDeDateSyllabus.HospCode;
                                der.PyCode = dictDeDateSyllabus.PyCode?.ToLower();
                                der.WbCode = dictDeDateSyllabus.WbCode?.ToLower();
                            }
                            dEList.Add(der);
                        }
                        else
                        {
                            DataElement de = new DataElement();
                            {
                                de.Name = dictDeDateSyllabus.Name;
                                de.Id = dictDeDateSyllabus.Id.ToString();
                                de.PId = dictDeDateSyllabus.Pid.ToString();
                                de.HospCode = string.IsNullOrEmpty(dictDeDateSyllabus.HospCode) ? "0" : dictDeDateSyllabus.HospCode;
                                de.PyCode = dictDeDateSyllabus.PyCode?.ToLower();
                                de.WbCode = dictDeDateSyllabus.WbCode?.ToLower();
                                de.Remark = dictDeDateSyllabus.Remark;
                                de.SQLScript = dictDeDateSyllabus.Sql;
                                de.SQLScriptParams = dictDeDateSyllabus.SqlParam;
                                // Title comes from the row's Caption, which AddDataElement and
                                // OnUpdateDataElementCommand fill with the name.
                                de.Title = dictDeDateSyllabus.Caption;
                                de.Type = DataElementTypeEnum.提纲;
                                de.StandardCode = dictDeDateSyllabus.StandardCode;
                                de.Code = dictDeDateSyllabus.Code;
                            }
                            dEList.Add(de);
                        }
                    }
                    break;
                //复杂类型数据集
                case DataElementMode.复杂:
                    // IsType decides grouping, and leaves get the fixed type 复杂. Their option
                    // items are loaded later by LoadDataElementItem.
                    List<DictDeComplex> listDE = await Api().DictDeComplexApi.List();
                    for (int i = 0; i < listDE.Count; i++)
                    {
                        DictDeComplex dictDeList = listDE[i];
                        if (dictDeList.IsType)
                        {
                            DataElementType der = new DataElementType();
                            {
                                der.Name = dictDeList.Name;
                                der.Id = dictDeList.Id.ToString();
                                der.PId = dictDeList.Pid.ToString();
                                der.HospCode = string.IsNullOrEmpty(dictDeList.HospCode) ? "0" : dictDeList.HospCode;
                                der.PyCode = dictDeList.PyCode?.ToLower();
                                der.WbCode = dictDeList.WbCode?.ToLower();
                            }
                            dEList.Add(der);
                        }
                        else
                        {
                            DataElement de = new DataElement();
                            {
                                de.Name = dictDeList.Name;
                                de.Id = dictDeList.Id.ToString();
                                de.PId = dictDeList.Pid.ToString();
                                de.HospCode = string.IsNullOrEmpty(dictDeList.HospCode) ? "0" : dictDeList.HospCode;
                                de.PyCode = dictDeList.PyCode?.ToLower();
                                de.WbCode = dictDeList.WbCode?.ToLower();
                                de.Remark = dictDeList.Remark;
                                de.Type = DataElementTypeEnum.复杂;
                            }
                            dEList.Add(de);
                        }
                    }
                    break;
                default:
                    break;
            }
            return dEList;
        }

        /// <summary>
        /// 构建树
        /// </summary>
        /// <param name="root"></param>
        private void BuildTree(DataElementType root)
        {
            // Finds root's direct children by comparing PId with Id as strings, scanning the whole
            // DEList once per type node. Rows whose PId matches no loaded Id are never attached
            // and remain only in DEList.
            List<DataElementBase> subList = DEList.FindAll(deb => deb.PId.Equals(root.Id));
            foreach (DataElementBase deb in subList)
            {
                // A child type's subtree is built before the child is added, depth first. Parent
                // links must form a tree: a type that is its own ancestor would recurse without
                // end.
                if (deb is DataElementType der)
                {
                    BuildTree(der);
                }
                // Top-level nodes get the synthetic root as Parent, not null; OnDeleteCommand and
                // BuildTypePath walk upward through Parent.
                deb.Parent = root;
                root.Children.Add(deb);
            }
        }

        /// <summary>
        /// 搜索
        /// </summary>
        /// <param name="obj"></param>
        public void OnSearchCommand(object obj)
        {
            // Runs the same first-match search each time, so repeated searches with the same
            // Keywords select the same node.
            FindDateElement();
        }

        public void FindDateElement()
        {
            // Does nothing when Keywords is empty or before the first load has filled DEList.
            if (!string.IsNullOrEmpty(Keywords) && DEList != null)
            {
                // Takes the first hit in DEList order, which is the API's order rather than tree
                // order. Nodes added since the last load are not in DEList and cannot be found.
                // Example: Keywords "AB" matches a Name containing "ab" or a PyCode containing
                // "ab".
                var root = DEList.Find(de => de.Name.ToLower().Contains(Keywords.ToLower()) ||
                                               de.PyCode?.Contains(Keywords.ToLower()) == true ||
                                               de.WbCode?.Contains(Keywords.ToLower()) == true);
                if (root != null)
                {
                    // Only the hit itself is expanded; its ancestors' IsExpanded values are left
                    // unchanged.
                    root.IsExpanded = true;
                    SelectElement(root);
                }
            }
        }

        /// <summary>
        /// 选择界面
        /// </summary>
        /// <param name="element"></param>
        public void SelectElement(DataElementBase element)
        {
            // Goes through the SelectedElement setter, which also sets or clears
            // SelectedDataElement.
            SelectedElement = element;
            // Cleared before BuildTypePath, because that method prepends to the current value.
            TypePath = "";
            if (element != null)
            {
                element.IsSelected = true;
                BuildTypePath(element);
            }
            // Runs even for null, in which case LoadDataElement clears IsSQL and DataElementItems.
            // LoadDataElement is async void, so SelectElement returns before the details arrive.
            LoadDataElement(element);
        }

        /// <summary>
        /// 加载数据元
        /// </summary>
        private async void LoadDataElement(DataElementBase element)
        {
            try
            {
                // Only leaves have details; a type node or null falls to the else branch.
                if (element is DataElement de)
                {
                    switch (Mode)
                    {
                        //选择类型数据集
                        case DataElementMode.选择:
                            // Fetched fields are written onto the tree node itself rather than
                            // into separate properties.
                            DictDeList data = await Api().DictDeListApi.Get(de.Id);
                            if (data != null)
                            {
                                de.StandardCode = data.StandardCode;
                                de.Code = data.Code;
                                de.Remark = data.Remark;
                                de.SQLScript = data.Script;
                                // ScriptType 1 turns IsSQL on; every other value turns it off.
                                if (data.ScriptType == 1)
                                {
                                    IsSQL = true;
                                }
                                else
                                {
                                    IsSQL = false;
                                }
                            }
                            // Items are loaded even when the detail fetch returned null.
                            LoadDataElementItem(de);
                            break;

                        //数值or文本类型数据集
                        case DataElementMode.文本:
                        case DataElementMode.数值:
                        case DataElementMode.日期:
                            // The range, normal range, format and length details are copied onto
                            // the node.
                            DictDeDateNumberText dateNumberText = await Api().DictDeDateNumberTextApi.Get(de.Id);
                            if (dateNumberText != null)
                            {
                                de.StandardCode = dateNumberText.StandardCode;
                                de.Code = dateNumberText.Code;
                                de.Remark = dateNumberText.Remark;
                                de.Digits = dateNumberText.Digits;
                                de.Max = dateNumberText.MaxValue;
                                de.Min = dateNumberText.MinValue;
                                de.NormalMax = dateNumberText.NormalMaxValue;
                                de.NormalMin = dateNumberText.NormalMinValue;
                                de.Format = dateNumberText.Format;
                                de.Length = dateNumberText.Length;
                                // All three flags are assigned here, so exactly one is on for
                                // Digits 1, 2 or 3, and none is on for any other value.
                                if (Mode == DataElementMode.日期)
                                {
                                    IsDateTime = de.Digits == 1;
                                    IsDate = de.Digits == 2;
                                    IsTime = de.Digits == 3;
                                }
                            }
                            break;
                        //复杂类型数据集
                        case DataElementMode.复杂:
                            // Complex leaves have no detail fetch; only their option items are
                            // loaded.
                            LoadDataElementItem(de);
                            break;
                        // Reached by 提纲, whose details came with the list load, and by any other
                        // mode.
                        default:
                            IsSQL = false;
                            DataElementItems = null;
                            break;
                    }
                }
                else
                {
                    IsSQL = false;
                    DataElementItems = null;
                }
            }
            catch (Exception ex)
            {
                // A failure only sets a warning message; fields already copied onto the node stay
                // there.
                Message = $"数据元详情加载失败:{ex.Message}";
                MessageLevel = IconType.Warning;
            }
        }

        /// <summary>
        /// 选择类型数据集
        /// </summary>
        /// <param name="de"></param>
        private async void LoadDataElementItem(DataElement de)
        {
            try
            {
            // Modes other than 选择 and 复杂 leave DataElementItems unchanged.
            switch (Mode)
            {
                case DataElementMode.选择:
                    // Option items for a choice leaf, keyed by the leaf's Id.
                    List<DictDeListItem> dataList = await Api().DictDeListItemApi.List(de.Id);

                    // A null or empty reply sets DataElementItems to null rather than to an empty
                    // list.
                    if (dataList != null && dataList.Count > 0)
                    {
                        List<DataElementItem> list = new List<DataElementItem>();
                        foreach (DictDeListItem data in dataList)
                        {
                            DataElementItem item = new DataElementItem();
                            {
                                // Idx and DeId are kept as strings; the move and remove commands
                                // send them back to the API unchanged.
                                item.Name = data.ItemValue;
                                item.Idx = data.Idx.ToString();
                                item.DeId = data.DeId.ToString();
                            }
                            list.Add(item);
                        }
                        DataElementItems = list;
                    }
                    else
                    {
                        DataElementItems = null;
                    }
                    break;
                case DataElementMode.复杂:
                    // Options for a complex leaf, keyed by the leaf's Id.
                    List<DictDeComplexOption> dictDeComplexOptions = await Api().DictDeComplexOptionApi.List(de.Id);
                    if (dictDeComplexOptions != null && dictDeComplexOptions.Count > 0)
                    {
                        List<DataElementItem> deItems = new List<DataElementItem>();
                        for (int i = 0; i < dictDeComplexOptions.Count; i++)
                        {
                            DictDeComplexOption dictDeComplexOption = dictDeComplexOptions[i];
                            DataElementItem item = new DataElementItem();
                            {
                                item.Name = dictDeComplexOption.Name;
                                // Here Idx and DeId both take the option's own Id, unlike the
                                // choice items above, where DeId is the owning leaf's Id.
                                item.Idx = dictDeComplexOption.Id.ToString();
                                item.DeId = dictDeComplexOption.Id.ToString();
                            }
                            deItems.Add(item);
                        }
                        DataElementItems = deItems;
                    }
                    else
                    {
                        DataElementItems = null;
                    }
                    break;

            }
            }
            catch (Exception ex)
            {
                Message = $"数据元详情加载失败:{ex.Message}";
                MessageLevel = IconType.Warning;
            }
        }

        /// <summary>
        /// 构建父节点路径
        /// </summary>
        /// <param name="element"></param>
        private void BuildTypePath(DataElementBase element)
        {
            // Only type nodes contribute names; the leaf itself is skipped. Each name is
            // prepended, so walking upward puts the outermost type first. Example: a leaf under B
            // inside A gives "B \ " and then "A \ B \ ".
            if (element is DataElementType)
            {
                TypePath = element.Name + " \\ " + TypePath;
            }
            // Recurses until a node with no Parent. Loaded nodes end at the synthetic root, while
            // types added at top level by AddType end at themselves.
            if (element.Parent != null)
                BuildTypePath(element.Parent);
        }

        /// <summary>
        /// 修改保存数据元信息
        /// </summary>
        /// <param name="obj"></param>
        private async void OnUpdateDataElementCommand(object obj)
        {
            try
            {
                // A leaf must be selected; a selected type node is refused with a message.
                if (SelectedDataElement == null || (!(SelectedElement is DataElement)))
                {
                    ShowErrorMsg("没有选择需要修改的数据元");
                    return;
                }

                if (SelectedElement != null && (SelectedElement is DataElement de))
                {
                    // Only rows whose HospCode equals the current DocSysParam.HospitalCode can be
                    // edited, and this check runs before any request is sent.
                    if (!DocSysParam.HospitalCode.Equals(de.HospCode))
                    {
                        ShowErrorMsg(DocCommonValue.HospCodeTipsMessage);
                        return;
                    }
                }
                DataElement dataElement = SelectedDataElement;
                switch (Mode)
                {
                    //选择类型数据集
                    case DataElementMode.选择:
                        // In 选择 mode the row is keyed by SelectedElement.Id, and script_type is 1
                        // when IsSQL is on and 0 otherwise. PyCode and WbCode are not recomputed
                        // in this mode.
                        await Api().DictDeListApi.Update(long.Parse(SelectedElement.Id), new Dictionary<string, object>()
                        {
                            { "value",SelectedDataElement.Name},
                            { "id",SelectedDataElement.Id},
                            { "type",(int)SelectedDataElement.Type},
                            { "script_type",(IsSQL?1:0) },
                            { "script",SelectedDataElement.SQLScript },
                            { "Remark",SelectedDataElement.Remark },
                            { "code",SelectedDataElement.Code},
                            { "standard_code",SelectedDataElement.StandardCode }
                        });
                        break;

                    //数值or文本类型数据集
                    case DataElementMode.文本:
                    case DataElementMode.数值:
                    case DataElementMode.日期:
                        // Digits is taken from the node, except in 日期 mode, where the date/time
                        // flags override it.
                        int digts = dataElement.Digits;
                        if (Mode == DataElementMode.日期)
                        {
                            // Priority order: IsDateTime gives 1, else IsDate gives 2, else IsTime
                            // gives 3, else 0. Example: with IsDate and IsTime both on, 2 is
                            // saved.
                            digts = IsDateTime ? 1 : IsDate ? 2 : IsTime ? 3 : 0;

                        }
                        // PyCode and WbCode are recomputed from the edited name on the server row.
                        // The node keeps its loaded codes, so keyword search sees the new codes
                        // only after the next LoadData.
                        await Api().DictDeDateNumberTextApi.Update(long.Parse(dataElement.Id), new Dictionary<string, object>()
                        {
                            {"id",dataElement.Id },
                            {"value",dataElement.Name },
                            {"py_code",PyWbCode.getPyCode(dataElement.Name,9) },
                            {"wb_code",PyWbCode.getWbCode(dataElement.Name,9) },
                            {"digits",digts },
                            {"max_value",dataElement.Max },
                            {"min_value",dataElement.Min },
                            {"normal_max_value",dataElement.NormalMax },
                            {"normal_min_value",dataElement.NormalMin },
                            {"format",dataElement.Format },
                            {"length",dataElement.Length },
                            {"Remark",dataElement.Remark },
                            {"code",dataElement.Code},
                            {"standard_code",dataElement.StandardCode }
                        });
                        break;
                    //文本类型 提纲
                    case DataElementMode.提纲:
                        // Outline rows also get Caption set to the name and hosp_code set to the
                        // current hospital code.
                        await Api().DictDeSyllabusApi.Update(long.Parse(dataElement.Id), new Dictionary<string, object>()
                        {
                            { "value", dataElement.Name},
                            { "py_code", PyWbCode.getPyCode(dataElement.Name,9)},
                            { "wb_code", PyWbCode.getWbCode(dataElement.Name,9)},
                            { "StandardCode", dataElement.StandardCode},
                            { "code", dataElement.Code},
                            { "Caption", dataElement.Name},
                            { "Remark", dataElement.Remark},
                            { "sql", dataElement.SQLScript},
                            { "sql_param", dataElement.SQLScriptParams},
                            { "hosp_code", DocSysParam.HospitalCode}
                        });
                        break;
                    // Modes without an update here, such as 复杂, show an error and return before
                    // the success message.
                    default:
                        ShowErrorMsg(DocCommonValue.EmrMessagePageVM_Message_4);
                        return;
                }

                // Reached only after the awaited update has completed without throwing.
                ShowSuccessMsg("保存成功");
            }
            catch (Exception ex)
            {
                // A failed update leaves any edits on the node in place; only the warning message
                // reports the failure.
                this.Message = "保存失败" + ex.Message;
                this.MessageLevel = IconType.Warning;
            }
        }

        /// <summary>
        /// 项目数据添加
        /// </summary>
        /// <param name="item"></param>
        public async void AddDataElementItem(EditDataElementItemFragmentVM item)
        {
            try
            {
                // Items can be added only in 选择 and 复杂 mode. SelectedElement must be a node with a
                // numeric Id; otherwise long.Parse or the null access throws and the catch reports
                // a save failure.
                switch (Mode)
                {
                    case DataElementMode.选择:
                        // Idx is sent as 0; the order shown afterwards is whatever the reloaded
                        // list returns.
                        await Api().DictDeListItemApi.Insert(new DictDeListItem()
                        {
                            Idx = 0,
                            DeId = long.Parse(SelectedElement.Id),
                            ItemValue = item.Name
                        });
                        break;
                    case DataElementMode.复杂:
                        // Complex options go to their own API with the same fields.
                        await Api().DictDeComplexOptionApi.Insert(new DictDeComplexOption() 
                        {
                           Idx=0,
                           DeId=long.Parse(SelectedElement.Id),
                           Name=item.Name
                        });
                        break;
                    default:
                        ShowErrorMsg("当前类型不支持添加明细数据项");
                        return;

                }
                ShowSuccessMsg("存储数据项成功...");
                // Reloads items for SelectedDataElement, not SelectedElement. The reload is async
                // void, so the new list may arrive after the success message.
                LoadDataElementItem(SelectedDataElement);
            }
            catch (Exception ex)
            {
                Message = "保存失败:" + ex.Message;
                MessageLevel = IconType.Warning;
            }
        }

        /// <summary>
        /// 移除选中的明细项
        /// </summary>
        /// <param name="obj"></param>
        private async void OnRemoveItemCommmand(object obj)
        {
            // Nothing is sent unless an item is selected.
            if (SelectedDataElementItem == null)
            {
                Message = "请选择需要的条目信息";
                MessageLevel = IconType.Warning;
                return;
            }
            // Blocks on a modal Yes/No box; any answer other than Yes does nothing.
            MessageBoxResult mb = MessageBox.Show("是否确定移除选中的条目信息?", "提示", MessageBoxButton.YesNo);
            if (mb == MessageBoxResult.Yes)
            {
                try
                {
                    // The row is identified by the item's DeId and Idx strings and is deleted
                    // through DictDeListItemApi in every Mode.
                    await Api().DictDeListItemApi.Delete(SelectedDataElementItem.DeId, SelectedDataElementItem.Idx);

                    Message = "操作成功";
                    MessageLevel = IconType.Warning;

                    // Reloads the list so that the shown items and later Idx values come from the
                    // server.
                    LoadDataElementItem(SelectedDataElement);
                }
                catch (Exception ex)
                {
                    Message = "保存失败" + ex.Message;
                    MessageLevel = IconType.Warning;
                }
            }
        }

        /// <summary>
        /// 移动子节点上移
        /// </summary>
        /// <param name="obj"></param>
        private void OnMoveItemUpCommmand(object obj)
        {
            // Acts only when an item is selected and is not already first. Example: with three
            // items and the third selected, Move is asked to go from its Idx to the second item's
            // Idx.
            if (SelectedDataElementItem != null && DataElementItems.IndexOf(SelectedDataElementItem) > 0)
            {
                int idx = DataElementItems.IndexOf(SelectedDataElementItem);
                MoveDataElementItem(SelectedDataElementItem, SelectedDataElementItem.Idx, DataElementItems[idx - 1].Idx);
            }
        }

        /// <summary>
        /// 移动子节点下移
        /// </summary>
        /// <param name="obj"></param>
        private void OnMoveItemDownCommand(object obj)
        {
            // Acts only when the item is not already last, that is, when its index is below Count
            // - 1.
            if (SelectedDataElementItem != null && DataElementItems.IndexOf(SelectedDataElementItem) < DataElementItems.Count - 1)
            {
                int idx = DataElementItems.IndexOf(SelectedDataElementItem);
                MoveDataElementItem(SelectedDataElementItem, SelectedDataElementItem.Idx, DataElementItems[idx + 1].Idx);
            }
        }

        /// <summary>
        /// 移动
        /// </summary>
        /// <param name="element"></param>
        /// <param name="from"></param>
        /// <param name="to"></param>
        private async void MoveDataElementItem(DataElementItem element, string from, string to)
        {
            try
            {
                // Moves the item through DictDeListItemApi using its DeId and the two Idx strings.
                await Api().DictDeListItemApi.Move(element.DeId, from, to);
                Message = "位置调动成功";
                // The list is reloaded rather than reordered locally, so the shown order and the
                // Idx values match the server.
                LoadDataElementItem(SelectedDataElement);
            }
            catch (Exception ex)
            {
                Message = "位置调动失败" + ex.Message;
                MessageLevel = IconType.Warning;
            }
        }


        /// <summary>
        /// 本类型下添加数据类型
        /// </summary>
        /// <param name="model"></param>
        internal async void AddType(NormalEditFragmentVM model)
        {
            try
            {
                int idx = 0;
                DataElementType der = null;
                // A new type goes under the selected type node. With a leaf or nothing selected,
                // it goes to the top level with Pid 0.
                if (SelectedElement is DataElementType)
                {
                    der = SelectedElement as DataElementType;
                    // Idx appends after the existing children. Example: a selected type with 3
                    // children gives Idx 3.
                    idx = der.Children.Count;
                }
                else
                {
                    // At top level, Idx appends after the nodes in ElementList.
                    idx = ElementList.Count;
                }
                // The id is generated here so the local node can carry the same Id without a
                // reload.
                long id = SnowflakeTool.NextId();
                switch (Mode)
                {
                    //选择类型
                    case DataElementMode.选择:
                        // Type 0 is what LoadData reads back as a grouping row.
                        DictDeList typeItem = new DictDeList()
                        {
                            Id = id,
                            Pid = der != null ? long.Parse(der.Id) : 0,
                            Name = model.Name,
                            PyCode = PyWbCode.getPyCode(model.Name, 9),
                            WbCode = PyWbCode.getWbCode(model.Name, 9),
                            Idx = idx,
                            Type = 0,
                            ScriptType = 0,
                            IsEnable = true
                        };
                        await Api().DictDeListApi.Insert(typeItem);

                        break;

                    //数字类型
                    case DataElementMode.文本:
                    case DataElementMode.数值:
                    case DataElementMode.日期:
                        // IsType true marks the row as grouping, and Kind is (int)Mode % 10,
                        // matching the filter LoadData uses. Digits is written as 1 and the ranges
                        // as zero.
                        DictDeDateNumberText typeItem2 = new DictDeDateNumberText()
                        {
                            Id = id,
                            Pid = der != null ? long.Parse(der.Id) : 0,
                            Name = model.Name,
                            PyCode = PyWbCode.getPyCode(model.Name, 9),
                            WbCode = PyWbCode.getWbCode(model.Name, 9),
                            Idx = idx,
                            IsType = true,
                            IsEnable = true,
                            Digits = 1,
                            MaxValue = 0,
                            MinValue = 0,
                            NormalMaxValue = 0,
                            NormalMinValue = 0,
                            Kind = (int)Mode % 10,
                            Format = "",
                            Length = 0,
                        };
                        await Api().DictDeDateNumberTextApi.Insert(typeItem2);
                        break;
                    //提纲类型
                    case DataElementMode.提纲:
                        // Kind 1 is what LoadData reads back as a grouping row; Remark is set to
                        // the name.
                        DictDeSyllabus typeItem3 = new DictDeSyllabus()
                        {
                            Id = id,
                            Pid = der != null ? long.Parse(der.Id) : 0,
                            Name = model.Name,
                            PyCode = PyWbCode.getPyCode(model.Name, 9),
                            WbCode = PyWbCode.getWbCode(model.Name, 9),
                            StandardCode = "",
                            Code = "",
                            Caption = "",
                            Idx = idx,
                            Kind = 1,
                            IsEnable = true,
                            Remark = model.Name,
                            Sql = "",
                            SqlParam = ""
                        };
                        await Api().DictDeSyllabusApi.Insert(typeItem3);
                        break;
                    // 复杂 and any other mode cannot add types here.
                    default:
                        ShowErrorMsg(DocCommonValue.EmrMessagePageVM_Message_4);
                        return;

                }
                ShowErrorMsg(DocCommonValue.EmrMessagePageVM_Message_1);
                // The local node is patched in rather than reloaded. Its PId is "0" whatever its
                // parent, and it is not added to DEList, so search cannot find it until the next
                // LoadData.
                DataElementType newType = new DataElementType()
                {
                    Id = id.ToString(),
                    PId = "0",
                    Name = model.Name
                };
                // Under a type, the node gets that type as Parent. At top level it has no Parent,
                // and OnDeleteCommand handles that case by removing it from ElementList directly.
                if (der != null)
                {
                    newType.Parent = der;
                    der.Children.Add(newType);
                }
                else
                {
                    ElementList.Add(newType);
                }
            }
            catch (Exception ex)
            {
                ShowErrorMsg(DocCommonValue.EmrMessagePageVM_Message_2 + ex.Message);
            }
        }

        /// <summary>
        /// 刷新命令
        /// </summary>
        /// <param name="obj"></param>
        private void OnRefreshCommand(object obj)
        {
            // Reloads with the default hospCode argument.
            LoadData();
        }

        /// <summary>
        /// 更新数据类型
        /// </summary>
        /// <param name="type"></param>
        /// <param name="model"></param>
        internal async void UpdateType(DataElementType type, NormalEditFragmentVM model)
        {
            try
            {
                switch (Mode)
                {
                    //选择类型
                    case DataElementMode.选择:
                        // Here the row is keyed by SelectedElement.Id, not by type, so in this
                        // mode the type being renamed must be the selected node.
                        await Api().DictDeListApi.Update(long.Parse(SelectedElement.Id), new Dictionary<string, object>()
                        {
                            {"value",model.Name },
                        });

                        break;
                    //数字类型
                    case DataElementMode.文本:
                    case DataElementMode.数值:
                    case DataElementMode.日期:
                        // Only the name is sent; PyCode and WbCode are left unchanged.
                        await Api().DictDeDateNumberTextApi.Update(long.Parse(type.Id), new Dictionary<string, object>()
                        {
                             {"value",model.Name },
                        });
                        break;
                    //提纲类型
                    case DataElementMode.提纲:
                        // Outline types also get a new PyCode and WbCode.
                        await Api().DictDeSyllabusApi.Update(long.Parse(type.Id), new Dictionary<string, object>()
                        {
                            {"value",model.Name },
                            {"py_code",PyWbCode.getPyCode(model.Name,9) },
                            {"wb_code",PyWbCode.getWbCode(model.Name,9) }
                        });
                        break;
                    default:
                        ShowErrorMsg(DocCommonValue.EmrMessagePageVM_Message_4);
                        return;
                }
                ShowErrorMsg("更新数据成功!");
                // The node is renamed only after the server has accepted the update.
                type.Name = model.Name;
                // The path is rebuilt from the renamed type itself, so it ends with that type's
                // own name. Example: renaming B inside A gives "A \ B \ ".
                TypePath = "";
                BuildTypePath(type);
            }
            catch (Exception ex)
            {
                ShowErrorMsg("更新数据集信息发生错误:" + ex.Message);
            }
        }

        /// <summary>
        /// 给数据元添加子项
        /// </summary>
        /// <param name="type"></param>
        /// <param name="model"></param>
        internal async void AddDataElement(DataElementType type, DataElement model)
        {
            try
            {
                // Requires a non-null type with a numeric Id; long.Parse failures are caught and
                // reported as an add failure.
                long id = SnowflakeTool.NextId();
                switch (Mode)
                {
                    //选择类型数据集
                    case DataElementMode.选择:
                        // Choice leaves are always created as 单选, overwriting whatever Type the
                        // model had.
                        model.Type = DataElementTypeEnum.单选;
                        DictDeList deList = new DictDeList()
                        {
                            Id = id,
                            Pid = long.Parse(type.Id),
                            Name = model.Name,
                            PyCode = PyWbCode.getPyCode(model.Name, 9),
                            WbCode = PyWbCode.getWbCode(model.Name, 9),
                            Idx = type.Children.Count,
                            Type = (int)model.Type,
                            ScriptType = 0,
                            IsEnable = true,
                            Remark = model.Remark,
                            Code = model.Code,
                            StandardCode = model.StandardCode
                        };
                        await Api().DictDeListApi.Insert(deList);

                        break;

                    //数值or文本类型数据集
                    case DataElementMode.文本:
                    case DataElementMode.数值:
                    case DataElementMode.日期:
                        // As when saving, 日期 mode takes Digits from the current date/time flags,
                        // which still reflect the last selection or edit.
                        int digts = model.Digits;
                        if (Mode == DataElementMode.日期)
                        {
                            digts = IsDateTime ? 1 : IsDate ? 2 : IsTime ? 3 : 0;

                        }
                        // Idx appends after the type's current children, and Kind matches
                        // LoadData's filter for this mode.
                        await Api().DictDeDateNumberTextApi.Insert(new DictDeDateNumberText()
                        {
                            Id = id,
                            Pid = long.Parse(type.Id),
                            Name = model.Name,
                            PyCode = PyWbCode.getPyCode(model.Name, 9),
                            WbCode = PyWbCode.getWbCode(model.Name, 9),
                            Idx = type.Children.Count,
                            IsType = false,
                            IsEnable = true,
                            Digits = digts,
                            MaxValue = model.Max,
                            MinValue = model.Min,
                            NormalMaxValue = model.NormalMax,
                            NormalMinValue = model.NormalMin,
                            Kind = (int)Mode % 10,
                            Format = model.Format,
                            Length = model.Length,
                            Remark = model.Remark,
                            Code = model.Code,
                            StandardCode = model.StandardCode
                        });
                        break;

                    //文本类型 提纲
                    case DataElementMode.提纲:
                        // Kind 0 makes LoadData read the row back as a leaf; Caption is set to the
                        // name.
                        await Api().DictDeSyllabusApi.Insert(new DictDeSyllabus()
                        {
                            Id = id,
                            Pid = long.Parse(type.Id),
                            Name = model.Name,
                            PyCode = PyWbCode.getPyCode(model.Name, 9),
                            WbCode = PyWbCode.getWbCode(model.Name, 9),
                            StandardCode = model.StandardCode,
                            Code = model.Code,
                            Caption = model.Name,
                            Idx = type.Children.Count,
                            Kind = 0,
                            IsEnable = true,
                            Remark = model.Remark,
                            Sql = "",
                            SqlParam = ""
                        });
                        break;
                    default:
                        ShowErrorMsg(DocCommonValue.EmrMessagePageVM_Message_4);
                        return;
                }
                Message = DocCommonValue.EmrMessagePageVM_Message_1;
                // The model object itself becomes the tree node, carrying the generated id; it is
                // not added to DEList.
                model.Id = id.ToString();
                type.Children.Add(model);
                model.Parent = type;
                // Selecting the new node triggers LoadDataElement. In modes with a detail fetch,
                // that call reads the saved row and overwrites the node's fields with the server's
                // values.
                SelectElement(model);
            }
            catch (Exception ex)
            {
                Message = "数据元新增失败" + ex.Message;
                MessageLevel = IconType.Warning;
            }
        }

        private async void OnDeleteCommand(object obj)
        {
            // Checks run in order: a selection, then a matching hospital code, then an empty type.
            // Each failed check shows a message and sends nothing.
            if (SelectedElement == null)
            {
                Message = "没有选择需要删除的数据元";
                MessageLevel = IconType.Warning;
                return;
            }
            if (!DocSysParam.HospitalCode.Equals(SelectedElement.HospCode))
            {
                ShowErrorMsg(DocCommonValue.HospCodeTipsMessage);
                return;
            }
            //类型非空 提示
            if (SelectedElement is DataElementType der && der.Children.Count > 0)
            {
                // Only types with children are refused; a leaf is deleted even if it has option
                // items.
                ShowErrorMsg(DocCommonValue.EmrMessagePageVM_Message_5);
                return;
            }
            // The confirmation text includes the node's name.
            if (MessageBox.Show(DocCommonValue.EmrMessagePageVM_Message_6 + SelectedElement.Name, "提示", MessageBoxButton.YesNo) == MessageBoxResult.Yes)
            {
                try
                {
                    switch (Mode)
                    {
                        //选择类型数据集
                        case DataElementMode.选择:
                            // Deletion is a soft disable: the row's is_enable is set to 0, the
                            // same flag that AddType and AddDataElement set to true.
                            await Api().DictDeListApi.Update(long.Parse(SelectedElement.Id), new Dictionary<string, object>()
                            {
                                { "is_enable", 0 }
                            });
                            break;

                        //数字类型
                        case DataElementMode.文本:
                        case DataElementMode.数值:
                        case DataElementMode.日期:
                            await Api().DictDeDateNumberTextApi.Update(long.Parse(SelectedElement.Id), new Dictionary<string, object>()
                            {
                                {"is_enable",0 }
                            });
                            break;
                        case DataElementMode.提纲:
                            await Api().DictDeSyllabusApi.Update(long.Parse(SelectedElement.Id), new Dictionary<string, object>()
                            {
                                { "is_enable", 0 }
                            });
                            break;
                        // 复杂 mode has no disable call here and stops with an error.
                        default:
                            ShowErrorMsg(DocCommonValue.EmrMessagePageVM_Message_4);
                            return;
                    }
                    ShowErrorMsg(DocCommonValue.EmrMessagePageVM_Message_2);
                    // Loaded top-level nodes have the synthetic root as Parent, and its Children
                    // collection is ElementList, so this branch also removes them from the visible
                    // list. The node stays in DEList.
                    if (SelectedElement.Parent != null)
                    {
                        ((SelectedElement.Parent) as DataElementType).Children.Remove(SelectedElement);
                    }
                    else
                    {
                        // Reached by types added at top level by AddType, which have no Parent;
                        // the selection is cleared here.
                        ElementList.Remove(SelectedElement);
                        DEList.Remove(SelectedElement);
                        SelectedElement = null;
                    }
                }
                catch (Exception ex)
                {
                    ShowErrorMsg(DocCommonValue.EmrMessagePageVM_Message_3 + ex.Message);
                }
            }
        }

        /// <summary>
        /// 数据有效性检查
        /// </summary>
        /// <returns></returns>
        public override bool Validate()
        {
            // Valid only while a leaf is selected. Otherwise error A2001 is recorded and the base
            // checks are skipped.
            if (SelectedDataElement == null)
            {
                AddError("A2001", DocCommonValue.DataElementMgrFragmentVM_Message_1);
                return false;
            }
            return base.Validate();
        }


        public override string GetParentModule()
        {
            // Returns the ParentModule value as it stands.
            return ParentModule;
        }
    }
}
