/*
 * Drives a modal screen that maintains data elements of one kind at a time, chosen by Mode,
 * together with the types that group them into a tree. Setting Mode loads a flat list from that
 * kind's API into DEList; BuildTree then links it under a container node whose Children collection
 * becomes ElementList, and search, selection and path display all read this shared state.
 * SelectElement sets SelectedElement (and SelectedDataElement for elements), rebuilds TypePath and
 * fetches the element's details and option items from the server. Commands and the internal add,
 * rename and delete methods call the APIs first and then change the in-memory tree or reload the
 * option items, without reloading the whole tree. Update and delete are refused for entries whose
 * hospital code differs from the current hospital's.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using RenneZa.Api;
using RenneZa.Api.V2.Emr.Api;
using RenneZa.Api.V2.Emr.Api.Auto;
using RenneZa.Common.Command;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.His.Common;
using RenneZa.DocView.Fragments;
using RenneZa.Emr.Main.Model;
using RenneZa.Emr.Models.Db;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using RenneZa.Common.Extension;

namespace RenneZa.Emr.Main.Fragments.BingLiSystemSettings
{
    public class DataElementMgrFragmentVM : ModalViewModel
    {
        #region 命令
        /// <summary>
        /// Each command property is stored through GetValue/SetValue under its own name and is
        /// assigned once in the constructor, wrapping one of the On... handlers further down.
        /// </summary>
        public ICommand DeleteCommand { get => (ICommand)GetValue(nameof(DeleteCommand)); set => SetValue(value, nameof(DeleteCommand)); }
        public ICommand UpdateCommmand { get => (ICommand)GetValue(nameof(UpdateCommmand)); set => SetValue(value, nameof(UpdateCommmand)); }
        public ICommand RemoveItemCommmand { get => (ICommand)GetValue(nameof(RemoveItemCommmand)); set => SetValue(value, nameof(RemoveItemCommmand)); }
        public ICommand MoveItemUpCommmand { get => (ICommand)GetValue(nameof(MoveItemUpCommmand)); set => SetValue(value, nameof(MoveItemUpCommmand)); }
        public ICommand MoveItemDownCommand { get => (ICommand)GetValue(nameof(MoveItemDownCommand)); set => SetValue(value, nameof(MoveItemDownCommand)); }

        public ICommand SearchCommand { get => (ICommand)GetValue(nameof(SearchCommand)); set => SetValue(value, nameof(SearchCommand)); }
        public ICommand RefreshCommand { get => (ICommand)GetValue(nameof(RefreshCommand)); set => SetValue(value, nameof(RefreshCommand)); }

        /// <summary>
        /// Search text used by FindDateElement; it is lowered and matched as a substring against
        /// names and the pinyin and wubi codes, and a null or empty value makes the search do
        /// nothing.
        /// </summary>
        public string Keywords { get => (string)GetValue(nameof(Keywords)); set => SetValue(value, nameof(Keywords)); }
        /// <summary>
        /// 数据元素列表
        /// </summary>
        public ObservableCollection<DataElementBase> ElementList { get => (ObservableCollection<DataElementBase>)GetValue(nameof(ElementList)); set => SetValue(value, nameof(ElementList)); }

        /// <summary>
        /// 普通选中的数据，类型是<see cref="DataElementType"/>或者<see cref="DataElement"/>
        /// </summary>
        public DataElementBase SelectedElement
        {
            get => (DataElementBase)GetValue(nameof(SelectedElement));
            set
            {
                SetValue(value, nameof(SelectedElement));
                // Cleared first so that selecting a type or null leaves SelectedDataElement null;
                // the update command and Validate both require it to be non-null, so selecting a
                // type disables them.
                SelectedDataElement = null;
                if (value is DataElement de)
                {
                    SelectedDataElement = de;
                }
            }
        }
        /// <summary>
        /// 选中的数据元素
        /// </summary>
        public DataElement SelectedDataElement
        {
            get => (DataElement)GetValue(nameof(SelectedDataElement));
            set
            {
                SetValue(value, nameof(SelectedDataElement));
                // The date flags are derived only in date mode and only for a non-null element; in
                // the other modes they keep whatever values they last had.
                if (value != null && Mode == DataElementMode.日期)
                {
                    // At most one flag ends up true: a Digits value equal to the date value sets
                    // only IsDate, and a value matching none of the three clears all of them.
                    IsDateTime = value.Digits == (int)DateElementDigitsEnum.日期时间;
                    IsDate = value.Digits == (int)DateElementDigitsEnum.日期;
                    IsTime = value.Digits == (int)DateElementDigitsEnum.时间;
                }
            }
        }
        /// <summary>
        /// 类型路径
        /// </summary>
        public string TypePath { get => (string)GetValue(nameof(TypePath)); set => SetValue(value, nameof(TypePath)); }
        /// <summary>
        /// 是否使用SQL脚本语句
        /// </summary>
        public bool IsSQL { get => GetBool(nameof(IsSQL)); set { SetValue(value, nameof(IsSQL)); IsNotSQL = !value; } }
        /// <summary>
        /// 不使用SQL
        /// </summary>
        public bool IsNotSQL { get => (bool)GetValue(nameof(IsNotSQL)); set => SetValue(value, nameof(IsNotSQL)); }
        /// <summary>
        /// 选中的数据元素的项目列表：单选类型
        /// </summary>
        public List<DataElementItem> DataElementItems { get => (List<DataElementItem>)GetValue(nameof(DataElementItems)); set => SetValue(value, nameof(DataElementItems)); }
        /// <summary>
        /// 选中的数据元素的选项
        /// </summary>
        public DataElementItem SelectedDataElementItem { get => (DataElementItem)GetValue(nameof(SelectedDataElementItem)); set => SetValue(value, nameof(SelectedDataElementItem)); }
        /// <summary>
        /// 标准代码可供选择的列表
        /// </summary>
        public List<string> StandardCodeList
        {
            get => (List<string>)GetValue(nameof(StandardCodeList));
            set => SetValue(value, nameof(StandardCodeList));
        }



        /// <summary>
        /// 编辑模式，是数据元素管理界面呈现什么模式
        /// </summary>
        public DataElementMode Mode
        {
            get => (DataElementMode)GetValue(nameof(Mode));
            set
            {
                // Every assignment to Mode, including one that sets the same value again, starts a
                // full reload for the current hospital and replaces the tree built for the
                // previous mode.
                SetValue(value, nameof(Mode));
                Title = $"数据元素维护 - {value}";
                LoadData(His.Common.His.his.HospitalCode);
            }
        }

        /// <summary>
        /// 日期时间
        /// </summary>
        public bool IsDateTime { get => GetBool(nameof(IsDateTime)); set => SetValue(value, nameof(IsDateTime)); }
        /// <summary>
        /// 日期
        /// </summary>
        public bool IsDate { get => GetBool(nameof(IsDate)); set => SetValue(value, nameof(IsDate)); }
        /// <summary>
        /// 时间
        /// </summary>
        public bool IsTime { get => GetBool(nameof(IsTime)); set => SetValue(value, nameof(IsTime)); }
        #endregion

        /// <summary>
        /// 存放所有数据元素列表
        /// </summary>
        private List<DataElementBase> DEList = null;

        /// <summary>
        /// Order matters here: IsSQL is set before anything reads IsNotSQL, so the pair starts as
        /// false/true, and Mode is set before the commands exist.
        /// </summary>
        public DataElementMgrFragmentVM()
        {
            //默认值
            IsSQL = false;
            // 来自标准代码表
            StandardCodeList = new List<string>() { "标准院", "协会", "自编" };

            // The Mode setter starts LoadData at once, before ElementList is assigned two lines
            // below; LoadData only reaches ElementList after it awaits the list request.
            Mode = DataElementMode.选择;
            ElementList = new ObservableCollection<DataElementBase>();

            SearchCommand = new ActionCommand(OnSearchCommand, 500);
            UpdateCommmand = new ActionCommand(OnUpdateDataElementCommand, 500);
            RemoveItemCommmand = new ActionCommand(OnRemoveItemCommmand, 500);
            MoveItemUpCommmand = new ActionCommand(OnMoveItemUpCommmand, 500);
            MoveItemDownCommand = new ActionCommand(OnMoveItemDownCommand, 500);
            RefreshCommand = new ActionCommand(OnRefreshCommand, 500);
            DeleteCommand = new ActionCommand(OnDeleteCommand, 500);
        }


        /// <summary>
        /// 加载所有数据元素
        /// </summary>
        public async void LoadData(string hospCode = "")
        {
            try
            {
                // The wait message stays up for the whole load and is cleared in the finally
                // block, so a failed load does not leave it showing.
                WaitMessage = "正在加载数据元素，请稍等...";

                // DEList is replaced wholesale; it is the flat list that search and BuildTree
                // read, and it keeps types and elements together in the order the API returned
                // them.
                DEList = await LoadData(Mode, hospCode);
                //根节点容器
                var root = new DataElementType()
                {
                    Id = "0"
                };
                // The container's Id "0" means the top-level nodes are the rows whose parent id
                // string is "0"; rows whose parent id matches no type reached from there are never
                // placed in the tree.
                BuildTree(root);

                // The old collection is emptied before being swapped out, so anything still bound
                // to it shows no stale nodes.
                ElementList.Clear();
                // ElementList is the container's own Children collection, not a copy, so adding to
                // or removing from the container's children also changes ElementList.
                ElementList = root.Children;

                // The count is the length of the flat list, so it includes type nodes as well as
                // elements.
                this.ShowMessage($"已加载{DEList.Count}个数据元素");
            }
            catch (Exception ex)
            {
                ShowErrorMsg($"加载数据元素失败，原因：{ex.Message}");
            }
            finally { WaitMessage = null; }
        }

        /// <summary>
        /// 加载数据元素数据
        /// </summary>
        /// <returns></returns>
        private async Task<List<DataElementBase>> LoadData(DataElementMode mode, string hospCode)
        {
            // Converts the API rows of the current kind into type nodes and element nodes with
            // string ids and parent ids; a mode that matches no case returns an empty list, which
            // leaves the tree empty.
            List<DataElementBase> list = new();
            switch (mode)
            {
                case DataElementMode.提纲:
                    var dss = await DictDeSyllabusApi.List(hospCode);
                    foreach (var de in dss)
                    {
                        // Rows with Kind 1 become type nodes; every other Kind value becomes an
                        // element.
                        if (de.Kind == 1)
                        {
                            // An empty hospital code is stored as "0", which the update and delete
                            // checks compare with the current hospital code; pinyin and wubi codes
                            // are lowered here so that search can compare them with lowered
                            // keywords without lowering them again.
                            var d = new DataElementType()
                            {
                                Name = de.Name,
                                Id = de.Id.ToString(),
                                PId = de.Pid.ToString(),
                                HospCode = string.IsNullOrEmpty(de.HospCode) ? "0" : de.HospCode,
                                PyCode = de.PyCode?.ToLower(),
                                WbCode = de.WbCode?.ToLower(),
                            };
                            list.Add(d);
                        }
                        else
                        {
                            // Outline elements carry their SQL, SQL parameters and caption (into
                            // Title) straight from the list call, so LoadDataElement has nothing
                            // further to fetch for this mode.
                            var d = new DataElement()
                            {
                                Name = de.Name,
                                Id = de.Id.ToString(),
                                PId = de.Pid.ToString(),
                                HospCode = string.IsNullOrEmpty(de.HospCode) ? "0" : de.HospCode,
                                PyCode = de.PyCode?.ToLower(),
                                WbCode = de.WbCode?.ToLower(),
                                Remark = de.Remark,
                                SQLScript = de.Sql,
                                SQLScriptParams = de.SqlParam,
                                Title = de.Caption,
                                Type = DataElementTypeEnum.提纲,
                                StandardCode = de.StandardCode,
                                Code = de.Code,
                            };
                            list.Add(d);
                        }
                    }
                    break;
                case DataElementMode.选择:
                    var deList = await DictDeListApi.List(hospCode);
                    foreach (var de in deList)
                    {
                        // Here a Type of 0 marks a type node; any other value is cast directly to
                        // DataElementTypeEnum for the element.
                        if (de.Type == 0)//类型
                        {
                            var d = new DataElementType()
                            {
                                Name = de.Name,
                                Id = de.Id.ToString(),
                                PId = de.Pid.ToString(),
                                HospCode = string.IsNullOrEmpty(de.HospCode) ? "0" : de.HospCode,
                                PyCode = de.PyCode?.ToLower(),
                                WbCode = de.WbCode?.ToLower(),
                            };
                            list.Add(d);
                        }
                        else
                        {
                            var d = new DataElement()
                            {
                                Name = de.Name,
                                Id = de.Id.ToString(),
                                PId = de.Pid.ToString(),
                                HospCode = string.IsNullOrEmpty(de.HospCode) ? "0" : de.HospCode,
                                PyCode = de.PyCode?.ToLower(),
                                WbCode = de.WbCode?.ToLower(),
                                Type = (DataElementTypeEnum)de.Type,
                            };
                            list.Add(d);
                        }
                    }
                    break;
                case DataElementMode.日期:
                case DataElementMode.数值:
                case DataElementMode.文本:
                    // The second argument comes from the mode's integer value minus 10, so if a
                    // mode's value were 12 the call would pass 2.
                    var dList = await DictDeDateNumberTextApi.List(hospCode, (int)mode - 10);
                    foreach (var de in dList)
                    {
                        // These kinds mark type rows with an IsType flag rather than a kind
                        // number.
                        if (de.IsType)
                        {
                            var d = new DataElementType()
                            {
                                Name = de.Name,
                                Id = de.Id.ToString(),
                                PId = de.Pid.ToString(),
                                HospCode = string.IsNullOrEmpty(de.HospCode) ? "0" : de.HospCode,
                                PyCode = de.PyCode?.ToLower(),
                                WbCode = de.WbCode?.ToLower(),
                            };
                            list.Add(d);
                        }
                        else
                        {
                            // Elements of these kinds get their Type by casting the mode itself to
                            // DataElementTypeEnum, so the two enums share integer values for these
                            // members.
                            var d = new DataElement()
                            {
                                Name = de.Name,
                                Id = de.Id.ToString(),
                                PId = de.Pid.ToString(),
                                HospCode = string.IsNullOrEmpty(de.HospCode) ? "0" : de.HospCode,
                                PyCode = de.PyCode?.ToLower(),
                                WbCode = de.WbCode?.ToLower(),
                                Type = (DataElementTypeEnum)mode
                            };
                            list.Add(d);
                        }
                    }
                    break;
                case DataElementMode.复杂:
                    // This call reads the current hospital code directly instead of hospCode; both
                    // callers shown pass that same code.
                    var deComplexList = await DictDeComplexApi.List(His.Common.His.his.HospitalCode);
                    foreach (var de in deComplexList)
                    {
                        if (de.IsType)
                        {
                            var d = new DataElementType()
                            {
                                Name = de.Name,
                                Id = de.Id.ToString(),
                                PId = de.Pid.ToString(),
                                HospCode = string.IsNullOrEmpty(de.HospCode) ? "0" : de.HospCode,
                                PyCode = de.PyCode?.ToLower(),
                                WbCode = de.WbCode?.ToLower(),
                            };
                            list.Add(d);
                        }
                        else
                        {
                            var d = new DataElement()
                            {
                                Name = de.Name,
                                Id = de.Id.ToString(),
                                PId = de.Pid.ToString(),
                                HospCode = string.IsNullOrEmpty(de.HospCode) ? "0" : de.HospCode,
                                PyCode = de.PyCode?.ToLower(),
                                WbCode = de.WbCode?.ToLower(),
                                Remark = de.Remark,
                                Type = DataElementTypeEnum.复杂
                            };
                            list.Add(d);
                        }

                    }
                    break;
            }
            return list;
        }

        /// <summary>
        /// 为所有的数据元素构建树状结构
        /// </summary>
        /// <param name="root">存放数据元素的根节点</param>
        private void BuildTree(DataElementType root)
        {
            // Depth-first: for each row whose parent id equals this node's Id, a type is filled
            // with its own children before it is attached. For example, rows A (Id 1, PId 0, type)
            // and B (Id 2, PId 1) give the container the child A, and A the child B.
            foreach (var deb in DEList.FindAll(deb => deb.PId.Equals(root.Id)))
            {
                if (deb is DataElementType d)
                {
                    // Only types are searched for children; any rows that point at an element as
                    // their parent are never attached.
                    BuildTree(d);
                }
                // The Parent link is what BuildTypePath walks and what the delete command uses to
                // remove a node from its owner's children.
                deb.Parent = root;
                root.Children.Add(deb);
            }
        }

        #region 命令函数

        /// <summary>
        /// 查询
        /// </summary>
        /// <param name="obj"></param>
        public void OnSearchCommand(object obj)
        {
            // The command parameter is ignored; the search runs on the current Keywords.
            FindDateElement();
        }

        /// <summary>
        /// 在左侧找数据元素
        /// </summary>
        public void FindDateElement()
        {
            if (!string.IsNullOrEmpty(Keywords))
            {
                // The first match in DEList's flat load order wins, not the first in tree order,
                // and types can match as well as elements.
                var element = DEList?.Find(de =>
                {
                    string words = Keywords.ToLower();
                    // The name is lowered on every comparison, while the codes were already
                    // lowered when loaded.
                    return de.Name.ToLower().Contains(words)
                    || (de.PyCode?.Contains(words) ?? false)
                    || (de.WbCode?.Contains(words) ?? false);
                });
                // Only the found node is marked expanded; SelectElement then marks it selected,
                // builds its path and loads its details.
                if (element != null) { element.IsExpanded = true; SelectElement(element); }
            }
        }

        /// <summary>
        /// 选择了某个元素
        /// </summary>
        /// <param name="element"></param>
        public void SelectElement(DataElementBase element)
        {
            // Setting SelectedElement also updates SelectedDataElement, so the date flags are set
            // before the details below are requested.
            SelectedElement = element;
            // Reset because BuildTypePath prepends to the current value.
            TypePath = "";
            if (element != null)
            {
                element.IsSelected = true;
                BuildTypePath(element);
            }
            // Called for null too, which takes the non-element branch and clears the SQL flag and
            // the option items.
            LoadDataElement(element);
        }

        /// <summary>
        /// 加载数据元素
        /// </summary>
        /// <param name="element"></param>
        private async void LoadDataElement(DataElementBase element)
        {
            try
            {
                // Type nodes and null take the else branch; only elements trigger server requests.
                if (element is DataElement de)
                {
                    switch (Mode)
                    {
                        case DataElementMode.选择:
                            // Details are fetched on each selection and written onto the element
                            // object itself; responses are not checked against the current
                            // selection, so each one lands on the element it was requested for.
                            var dl = await DictDeListAutoApi.Get(de.Id);
                            de.StandardCode = dl.StandardCode;
                            de.Code = dl.Code;
                            de.Remark = dl.Remark;
                            de.SQLScript = dl.Script;
                            // IsSQL is set from the script type, and its setter keeps IsNotSQL the
                            // opposite.
                            if (dl.ScriptType == (int)ExecuteSQLScripEnum.是)
                            {
                                IsSQL = true;
                            }
                            else
                            {
                                IsSQL = false;
                            }
                            // Not awaited, so the option items load in the background after the
                            // details have been applied.
                            LoadDataElementItem(de);
                            break;
                        case DataElementMode.日期:
                        case DataElementMode.数值:
                        case DataElementMode.文本:
                            // Date, number and text elements store their limits, format and length
                            // on the element; none of these modes loads option items.
                            var dn = await DictDeDateNumberTextAutoApi.Get(de.Id);
                            de.StandardCode = dn.StandardCode;
                            de.Code = dn.Code;
                            de.Remark = dn.Remark;
                            de.Digits = dn.Digits;
                            de.Max = dn.MaxValue;
                            de.Min = dn.MinValue;
                            de.NormalMax = dn.NormalMaxValue;
                            de.NormalMin = dn.NormalMinValue;
                            de.Format = dn.Format;
                            de.Length = dn.Length;
                            // Re-applies the date flags now that the digits are loaded.
                            if (de == SelectedDataElement) SelectedDataElement = de;
                            break;
                        // Complex elements have no details to fetch here; only their option list
                        // is loaded.
                        case DataElementMode.复杂:
                            LoadDataElementItem(de);
                            break;
                        case DataElementMode.提纲:
                            break;
                    }
                }
                else
                {
                    // Selecting a type or nothing clears the SQL flag and the option items; the
                    // other flags and fields are left as they were.
                    IsSQL = false;
                    DataElementItems = null;
                }
                de = null;
            }
            catch (Exception ex)
            {
                // Failures are reported through Message and MessageLevel; this is async void, so
                // nothing is thrown to the caller.
                Message = $"加载数据元素发生异常{ex.Message}";
                MessageLevel = Common.Constant.IconType.Error;
            }
        }

        /// <summary>
        /// 加载数据元素项目
        /// </summary>
        /// <param name="de"></param>
        private async void LoadDataElementItem(DataElement de)
        {
            try
            {
            // Only choice and complex elements have option items; the other modes leave
            // DataElementItems unchanged.
            switch (Mode)
            {
                case DataElementMode.选择:
                    var list = await DictDeListItemApi.List(de.Id);
                    // A null or empty result sets DataElementItems to null rather than to an empty
                    // list.
                    if (list != null && list.Count > 0)
                    {
                        var items = new List<DataElementItem>();
                        foreach (var item in list)
                        {
                            // Idx and DeId are kept as strings; the delete and move calls send
                            // them back as they are.
                            items.Add(new DataElementItem()
                            {
                                Name = item.ItemValue,
                                Idx = item.Idx.ToString(),
                                DeId = item.DeId.ToString()
                            });
                        }
                        DataElementItems = items;
                    }
                    else
                    {
                        DataElementItems = null;
                    }

                    break;
                case DataElementMode.复杂:
                    var listComplex = await DictDeComplexOptionApi.List(de.Id);
                    if (listComplex != null && listComplex.Count > 0)
                    {
                        var fullList = new List<DataElementItem>();
                        foreach (var item in listComplex)
                        {
                            // Complex options have no separate index, so the option's Id fills
                            // both Idx and DeId.
                            fullList.Add(new DataElementItem()
                            {
                                Name = item.Name,
                                Idx = item.Id.ToString(),
                                DeId = item.Id.ToString()
                            });
                        }
                        DataElementItems = fullList;
                    }
                    else{
                        DataElementItems = null;
                    }
                    break;
                case DataElementMode.提纲:
                case DataElementMode.日期:
                case DataElementMode.数值:
                case DataElementMode.文本:
                default:
                    break;
            }
            }
            catch (Exception ex)
            {
                Message = $"加载数据元素发生异常{ex.Message}";
                MessageLevel = Common.Constant.IconType.Error;
            }
        }

        /// <summary>
        /// 构建数据元素的类型路径
        /// </summary>
        private void BuildTypePath(DataElementBase element)
        {
            // Only type names are prepended, each followed by " / ", and the walk goes up through
            // Parent links. For type A containing type B containing element x, the result ends in
            // "A / B / ".
            if (element is DataElementType)
            {
                TypePath = $"{element.Name} / {TypePath}";
            }
            // Loaded top-level nodes have the container from LoadData as their Parent, so the walk
            // also passes through that container.
            if (element.Parent != null)
            {
                BuildTypePath(element.Parent);
            }
        }

        /// <summary>
        /// 更新数据元素
        /// </summary>
        /// <param name="obj"></param>
        private async void OnUpdateDataElementCommand(object obj)
        {
            // Both checks are needed: SelectedDataElement supplies the values to save and
            // SelectedElement supplies the id in choice mode.
            if (SelectedDataElement == null || SelectedElement is not DataElement)
            {
                ShowErrorMsg("未选中数据元素");
            }
            else
            {
                // Only elements whose hospital code equals the current one can be saved; elements
                // loaded with an empty code carry "0" and are refused unless the current code is
                // also "0".
                if (SelectedElement is DataElement d && !His.Common.His.his.HospitalCode.Equals(d.HospCode))
                {
                    His.Common.WdWinUtils.Alert("数据元素只允许修改本医院定义的数据元素", "数据元素非本医院元素或者公共元素");
                    return;
                }
                var de = SelectedDataElement;
                try
                {
                    switch (Mode)
                    {
                        case DataElementMode.选择:
                            // The choice update is keyed by SelectedElement's id and sends the
                            // script type as 1 or 0 from IsSQL, together with the script and the
                            // code fields.
                            await DictDeListApi.Update(long.Parse(SelectedElement.Id), new Dictionary<string, object>
                            {
                                {"name", SelectedDataElement.Name },
                                {"id", SelectedDataElement.Id },
                                {"type", (int)SelectedDataElement.Type },
                                {"script_type", IsSQL?1:0 },
                                {"script", SelectedDataElement.SQLScript },
                                {"remark", SelectedDataElement.Remark },
                                {"code", SelectedDataElement.Code },
                                {"standard_code", SelectedDataElement.StandardCode }
                            });
                            break;
                        case DataElementMode.日期:
                        case DataElementMode.数值:
                        case DataElementMode.文本:
                            // Number and text elements keep their own Digits; date mode rebuilds
                            // it from the three flags.
                            int digits = de.Digits;
                            if (Mode == DataElementMode.日期)
                            {
                                // Priority is date-time, then date, then time, then none. For
                                // example, with IsDate true and IsDateTime false the date value is
                                // saved, and with no flag set the none value is saved.
                                digits = IsDateTime ? (int)DateElementDigitsEnum.日期时间 : IsDate ? (int)DateElementDigitsEnum.日期 : IsTime ? (int)DateElementDigitsEnum.时间 : (int)DateElementDigitsEnum.无;
                            }
                            // Pinyin and wubi codes are regenerated from the current name on every
                            // save, so they follow any rename.
                            await DictDeDateNumberTextApi.Update(long.Parse(de.Id), new Dictionary<string, object>
                            {
                                {"id", de.Id },
                                {"name", de.Name },
                                {"py_code", PyWbCode.getPyCode(de.Name) },
                                {"wb_code", PyWbCode.getWbCode(de.Name) },
                                {"digits", digits},
                                {"max_value", de.Max },
                                {"min_value", de.Min },
                                {"normal_max_value", de.NormalMax },
                                {"normal_min_value", de.NormalMin },
                                {"format", de.Format },
                                {"length", de.Length },
                                {"remark", de.Remark },
                                {"code", de.Code },
                                {"standard_code", de.StandardCode }
                            });
                            break;
                        case DataElementMode.提纲:
                            // The caption is sent as the element's name, and the hospital code as
                            // the current hospital's.
                            await DictDeSyllabusApi.Update(long.Parse(de.Id), new Dictionary<string, object>
                            {
                                {"name", de.Name },
                                {"py_code", PyWbCode.getPyCode(de.Name) },
                                {"wb_code", PyWbCode.getWbCode(de.Name) },
                                {"standard_code", de.StandardCode },
                                {"code", de.Code },
                                {"caption", de.Name },
                                {"remark", de.Remark },
                                {"sql", de.SQLScript },
                                {"sql_param", de.SQLScriptParams },
                                {"hosp_code", His.Common.His.his.HospitalCode }
                            });
                            break;
                        // Complex mode and any other unlisted mode end here, before the success
                        // message.
                        default:
                            ShowErrorMsg("无对应模式");
                            return;
                    }
                    // Reached only after one of the handled update calls has completed without an
                    // exception.
                    ShowSuccessMsg("修改成功");
                }
                catch (Exception ex)
                {
                    Message = $"数据元素更新失败，原因：{ex.Message}";
                    MessageLevel = Common.Constant.IconType.Error;
                }
            }
        }

        /// <summary>
        /// 添加数据元素项目
        /// </summary>
        /// <param name="item"></param>
        public async void AddDataElementItem(EditDataElementItemFragmentVM item)
        {
            try
            {
                // Only choice mode inserts an item; every other mode returns with an error message
                // before any request.
                switch (Mode)
                {
                    case DataElementMode.选择:
                        // The new item is sent with Idx 0 and the selected element's id; nothing
                        // here checks for a duplicate value.
                        await DictDeListItemAutoApi.Insert(new DictDeListItem()
                        {
                            Idx = 0,
                            DeId = long.Parse(SelectedDataElement.Id),
                            ItemValue = item.Name
                        });
                        break;
                    default:
                        ShowErrorMsg("数据元素新增只支持选择和复杂类型");
                        return;
                }
                ShowErrorMsg("数据元素项目新增成功");
                // Reloads the option list from the server, not awaited, so the new item appears
                // once that request completes.
                LoadDataElementItem(SelectedDataElement);
            }
            catch (Exception ex)
            {
                Message = $"数据元素项目新增失败，原因：{ex.Message}";
                MessageLevel = Common.Constant.IconType.Error;
            }
        }

        /// <summary>
        /// 移除数据元素的选项
        /// </summary>
        /// <param name="obj"></param>
        private async void OnRemoveItemCommmand(object obj)
        {
            // Nothing is deleted until an option is selected and the user confirms in the dialog.
            if (SelectedDataElementItem == null)
            {
                Message = "未选中项目";
                MessageLevel = Common.Constant.IconType.Error;
            }
            else if (MessageBox.Show("确定要删除该选项吗", "提示", MessageBoxButton.YesNo) == MessageBoxResult.Yes)
            {
                try
                {
                    // An option is identified by its element id and its Idx, both as the strings
                    // loaded by LoadDataElementItem.
                    await DictDeListItemApi.Delete(SelectedDataElementItem.DeId, SelectedDataElementItem.Idx);
                    Message = "数据元素项目删除成功";
                    MessageLevel = Common.Constant.IconType.Error;
                    // The list is reloaded from the server instead of removing the item locally,
                    // so the indexes shown match the stored ones.
                    LoadDataElementItem(SelectedDataElement);
                }
                catch (Exception ex)
                {
                    Message = $"数据元素项目删除失败，原因：{ex.Message}";
                    MessageLevel = Common.Constant.IconType.Error;
                }
            }
        }

        /// <summary>
        /// 子项目上移
        /// </summary>
        /// <param name="obj"></param>
        private void OnMoveItemUpCommmand(object obj)
        {
            // The first item (position 0) cannot move up, and an item that is not in the list
            // gives -1 and is skipped as well.
            if (SelectedDataElementItem != null &&
                DataElementItems.IndexOf(SelectedDataElementItem) > 0)
            {
                int idx = DataElementItems.IndexOf(SelectedDataElementItem);
                // Moves to the neighbour's stored Idx, not its list position. For example, with
                // items whose Idx values are "0", "1" and "2" and the second one selected, the
                // call passes from "1" to "0".
                MoveDataElementItem(SelectedDataElementItem, SelectedDataElementItem.Idx, DataElementItems[idx - 1].Idx);
            }
        }

        /// <summary>
        /// 子项目下移
        /// </summary>
        /// <param name="obj"></param>
        private void OnMoveItemDownCommand(object obj)
        {
            // The last item cannot move down, because its position equals Count - 1.
            if (SelectedDataElementItem != null &&
                DataElementItems.IndexOf(SelectedDataElementItem) < DataElementItems.Count - 1)
            {
                int idx = DataElementItems.IndexOf(SelectedDataElementItem);
                MoveDataElementItem(SelectedDataElementItem, SelectedDataElementItem.Idx, DataElementItems[idx + 1].Idx);
            }
        }

        /// <summary>
        /// 移动数据元素项目位置
        /// </summary>
        /// <param name="element"></param>
        /// <param name="from"></param>
        /// <param name="to"></param>
        private async void MoveDataElementItem(DataElementItem element, string from, string to)
        {
            try
            {
                // Reordering always goes through the list-item API, whatever the current mode is.
                await DictDeListItemApi.Move(element.DeId, from, to);
                Message = "数据元素项目移动成功";
                // The new order is taken from a reload rather than changed locally.
                LoadDataElementItem(SelectedDataElement);
            }
            catch (Exception ex)
            {
                Message = $"数据元素项目移动失败，原因：{ex.Message}";
                MessageLevel = Common.Constant.IconType.Error;
            }
        }

        /// <summary>
        /// 添加类型
        /// </summary>
        internal async void AddType(NormalEditFragmentVM model)
        {
            // The new type goes under the selected type; if an element or nothing is selected it
            // goes at the top level.
            DataElementType parent = null;
            int idx = 0;
            if (SelectedElement is DataElementType selectedType)
            {
                parent = selectedType;
                // The index equals the current child count, so the new type is placed after its
                // existing siblings.
                idx = parent.Children.Count;
            }
            else
            {
                idx = ElementList.Count;
            }
            try
            {
                // The id is generated here so that the inserted row and the local tree node share
                // it without a second request.
                var id = SnowflakeTool.NextId();
                switch (Mode)
                {
                    case DataElementMode.提纲:
                        await DictDeSyllabusAutoApi.Insert(new DictDeSyllabus()
                        {
                            Id = id,
                            Pid = parent != null ? long.Parse(parent.Id) : 0L,
                            Name = model.Name,
                            PyCode = PyWbCode.getPyCode(model.Name),
                            WbCode = PyWbCode.getWbCode(model.Name),
                            StandardCode = "",
                            Code = "",
                            Caption = "",
                            Idx = idx,
                            Kind = 1,
                            IsEnable = true,
                            Remark = model.Name,
                            Sql = "",
                            SqlParam = "",
                            HospCode = His.Common.His.his.HospitalCode
                        });
                        break;
                    case DataElementMode.选择:
                        await DictDeListAutoApi.Insert(new DictDeList()
                        {
                            Id = id,
                            Pid = parent != null ? long.Parse(parent.Id) : 0L,
                            Name = model.Name,
                            PyCode = PyWbCode.getPyCode(model.Name),
                            WbCode = PyWbCode.getWbCode(model.Name),
                            Idx = idx,
                            Type = 0,
                            ScriptType = 0,
                            IsEnable = true,
                            HospCode = His.Common.His.his.HospitalCode
                        });
                        break;
                    case DataElementMode.日期:
                    case DataElementMode.数值:
                    case DataElementMode.文本:
                        await DictDeDateNumberTextAutoApi.Insert(new DictDeDateNumberText()
                        {
                            Id = id,
                            Pid = parent != null ? long.Parse(parent.Id) : 0L,
                            Name = model.Name,
                            PyCode = PyWbCode.getPyCode(model.Name),
                            WbCode = PyWbCode.getWbCode(model.Name),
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
                            HospCode = His.Common.His.his.HospitalCode,
                        });
                        break;
                    default:
                        // Complex mode falls through to here and adds no type.
                        ShowErrorMsg("添加类型仅支持提纲，选择和额外类型");
                        return;
                }
                ShowErrorMsg("添加类型成功");
                // The new node is added only to the tree, not to DEList, so search finds it only
                // after the next load.
                var type = new DataElementType()
                {
                    Id = id.ToString(),
                    PId = "0",
                    Name = model.Name,
                    HospCode = His.Common.His.his.HospitalCode
                };
                //添加新增的类型到树形结构
                if (parent != null)
                {
                    // Linking Parent lets BuildTypePath and the delete command find the new node's
                    // owner.
                    type.Parent = parent;
                    parent.Children.Add(type);
                }
                else
                {
                    // A top-level type added here has no Parent, which sends its later deletion
                    // into the root branch of the delete command.
                    ElementList.Add(type);
                }
            }
            catch (Exception ex)
            {
                ShowErrorMsg($"添加类型失败，原因：{ex.Message}");
            }
        }

        private void OnRefreshCommand(object obj)
        {
            // Reloads the whole tree for the current mode, discarding local changes that were not
            // saved.
            LoadData(His.Common.His.his.HospitalCode);
        }

        /// <summary>
        /// 更新类型名称
        /// </summary>
        internal async void UpdateType(DataElementType type, NormalEditFragmentVM model)
        {
            try
            {
                // Only the name and, for outlines, its pinyin and wubi codes are sent; no other
                // fields are changed.
                switch (Mode)
                {
                    case DataElementMode.提纲:
                        await DictDeSyllabusApi.Update(long.Parse(type.Id), new Dictionary<string, object>()
                        {
                            { "name", model.Name },
                            { "py_code", PyWbCode.getPyCode(model.Name) },
                            { "wb_code", PyWbCode.getWbCode(model.Name) }
                        });
                        break;
                    case DataElementMode.选择:
                        await DictDeListApi.Update(long.Parse(SelectedElement.Id), new Dictionary<string, object>()
                        {
                            { "name", model.Name },
                        });
                        break;
                    case DataElementMode.日期:
                    case DataElementMode.数值:
                    case DataElementMode.文本:
                        await DictDeDateNumberTextApi.Update(long.Parse(type.Id), new Dictionary<string, object>()
                        {
                            { "name", model.Name },
                        });
                        break;
                    default:
                        ShowErrorMsg("重命名类型仅支持提纲，选择和额外类型");
                        return;
                }
                ShowErrorMsg("类型名称更新成功");
                // The tree label changes only after the server call has succeeded.
                type.Name = model.Name;//更新目录树上显示的数据
                // The path is rebuilt starting from the renamed type itself, so its new name is
                // included.
                TypePath = "";
                BuildTypePath(type);
            }
            catch (Exception ex)
            {
                ShowErrorMsg($"类型名称更新失败，原因：{ex.Message}");
            }
        }
        /// <summary>
        /// 添加数据元素
        /// </summary>
        internal async void AddDataElement(DataElementType type, DataElement model)
        {
            try
            {
                // The new element is appended after the type's current children, with an id
                // generated before the insert.
                var id = SnowflakeTool.NextId();
                var idx = type.Children.Count;
                switch (Mode)
                {
                    case DataElementMode.提纲:
                        await DictDeSyllabusAutoApi.Insert(new DictDeSyllabus()
                        {
                            Id = id,
                            Pid = long.Parse(type.Id),
                            Name = model.Name,
                            PyCode = PyWbCode.getPyCode(model.Name),
                            WbCode = PyWbCode.getWbCode(model.Name),
                            StandardCode = model.StandardCode,
                            Code = model.Code,
                            Caption = model.Name,
                            Idx = idx,
                            Kind = 0,
                            IsEnable = true,
                            Remark = model.Remark,
                            Sql = "",
                            SqlParam = "",
                            HospCode = His.Common.His.his.HospitalCode
                        });
                        break;
                    case DataElementMode.选择:
                        // Choice elements are always created as single-choice, and the model keeps
                        // that Type so the tree and later saves see it.
                        model.Type = DataElementTypeEnum.单选;
                        await DictDeListAutoApi.Insert(new DictDeList()
                        {
                            Id = id,
                            Pid = long.Parse(type.Id),
                            Name = model.Name,
                            PyCode = PyWbCode.getPyCode(model.Name),
                            WbCode = PyWbCode.getWbCode(model.Name),
                            Idx = idx,
                            Type = (int)model.Type,
                            ScriptType = 0,
                            IsEnable = true,
                            Remark = model.Remark,
                            Code = model.Code,
                            StandardCode = model.StandardCode,
                            HospCode = His.Common.His.his.HospitalCode
                        });
                        break;
                    case DataElementMode.日期:
                    case DataElementMode.数值:
                    case DataElementMode.文本:
                        // The same flag priority as in the update command decides the stored
                        // digits in date mode.
                        int digits = model.Digits;
                        if (Mode == DataElementMode.日期)
                        {
                            digits = IsDateTime ? (int)DateElementDigitsEnum.日期时间 : IsDate ? (int)DateElementDigitsEnum.日期 : IsTime ? (int)DateElementDigitsEnum.时间 : (int)DateElementDigitsEnum.无;
                        }
                        await DictDeDateNumberTextAutoApi.Insert(new DictDeDateNumberText()
                        {
                            Id = id,
                            Pid = long.Parse(type.Id),
                            Name = model.Name,
                            PyCode = PyWbCode.getPyCode(model.Name),
                            WbCode = PyWbCode.getWbCode(model.Name),
                            Idx = idx,
                            IsType = false,
                            IsEnable = true,
                            Digits = digits,
                            MaxValue = model.Max,
                            MinValue = model.Min,
                            NormalMaxValue = model.NormalMax,
                            NormalMinValue = model.NormalMin,
                            Kind = (int)Mode % 10,
                            Format = model.Format,
                            Length = model.Length,
                            HospCode = His.Common.His.his.HospitalCode,
                            Remark = model.Remark,
                            Code = model.Code,
                            StandardCode = model.StandardCode
                        });
                        break;
                    case DataElementMode.复杂:
                        break;
                    default:
                        // An unlisted mode throws, and the catch below reports it as a failed add.
                        throw new ArgumentOutOfRangeException();
                }
                Message = "添加数据元素成功";
                // The id and hospital code are copied onto the model so that later update and
                // delete checks and detail requests work on it without a reload.
                model.Id = id.ToString();
                model.HospCode = His.Common.His.his.HospitalCode;
                // Added to the tree only; DEList is not changed, so search finds the new element
                // only after a reload.
                type.Children.Add(model);
                model.Parent = type;
                //选中新增的数据元素
                SelectElement(model);
            }
            catch (Exception ex)
            {
                Message = $"添加数据元素失败，原因：{ex.Message}";
                MessageLevel = Common.Constant.IconType.Error;
            }
        }

        /// <summary>
        /// 删除数据元素和数据元素类型
        /// </summary>
        /// <param name="obj"></param>
        private async void OnDeleteCommand(object obj)
        {
            if (SelectedElement == null)
            {
                ShowErrorMsg("请选择要删除的类型或数据元素");
            }
            else
            {
                // The same hospital check as the update command, applied to types as well as
                // elements.
                if (!His.Common.His.his.HospitalCode.Equals(SelectedElement.HospCode))
                {
                    His.Common.WdWinUtils.Alert("数据元素只允许修改本医院定义的数据元素", "数据元素非本医院元素或者公共元素");
                    return;
                }

                // A type can be deleted only when it has no children, so deleting a branch means
                // removing its members bottom-up first.
                if (SelectedElement is DataElementType ty && ty.Children.Count > 0)
                {
                    ShowErrorMsg("请先删除所有子类型和子元素");
                    return;
                }

                // The dialog shows the selected name, and the request is sent only on Yes.
                if (MessageBox.Show($"确认要删除该元素或类型吗？\n{SelectedElement.Name}", "提示", MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                {
                    try
                    {
                        // Deletion is done through each kind's update call with the deleted field,
                        // not through a delete call; complex mode returns without any request.
                        switch (Mode)
                        {
                            case DataElementMode.提纲:
                                await DictDeSyllabusApi.Update(long.Parse(SelectedElement.Id), new Dictionary<string, object>()
                                {
                                    { "deleted", 0 }
                                });
                                break;
                            case DataElementMode.选择:
                                await DictDeListApi.Update(long.Parse(SelectedElement.Id), new Dictionary<string, object>()
                                {
                                    { "deleted", 0 }
                                });
                                break;
                            case DataElementMode.日期:
                            case DataElementMode.数值:
                            case DataElementMode.文本:
                                await DictDeDateNumberTextApi.Update(long.Parse(SelectedElement.Id), new Dictionary<string, object>()
                                {
                                    { "deleted", 0 }
                                });
                                break;
                            default:
                                ShowErrorMsg("删除类型仅支持提纲，选择和额外类型");
                                return;
                        }
                        ShowErrorMsg("删除数据元素或类型成功");
                        #region 删除UI上的树状结构的节点
                        //有父级节点 从父级节点删除
                        if (SelectedElement.Parent != null)
                        {
                            (SelectedElement.Parent as DataElementType).Children.Remove(SelectedElement);
                        }
                        else//无父级节点，则为根节点 则直接将类型从当前根节点删除
                        {
                            // Nodes from LoadData always have a Parent, the container whose
                            // Children is ElementList, so the branch above covers them and also
                            // updates ElementList; only parentless nodes, such as top-level types
                            // from AddType, reach here.
                            ElementList.Remove(SelectedElement);

                            // Only this branch removes the node from DEList and clears the
                            // selection; after the other branch the removed node stays selected.
                            DEList.Remove(SelectedElement);
                            SelectedElement = null;
                        }
                        #endregion
                    }
                    catch (Exception ex)
                    {
                        ShowErrorMsg($"删除数据元素或类型失败，原因：{ex.Message}");
                    }
                }

            }
        }
        #endregion

        /// <summary>
        /// Confirming the dialog requires a selected element, not a type; otherwise an error is
        /// recorded and the base checks are skipped.
        /// </summary>
        public override bool Validate()
        {
            if (SelectedDataElement == null)
            {
                AddError("", "未选中数据元素");
                return false;
            }
            return base.Validate();
        }
    }
}
