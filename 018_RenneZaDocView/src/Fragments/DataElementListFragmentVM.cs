/*
 * Loads one kind of data-element dictionary, chosen by Mode, from the API into a flat list and
 * builds it into a tree for display, then lets the user search and select a node. The Mode setter
 * and the refresh command both go through LoadData; LoadData fills DEList, and BuildTree hangs
 * each record under its parent by matching PId to Id, starting from a root with Id "T0". Selecting
 * an element, by hand or through search, sets SelectedElement and TypePath, then asks the API for
 * the element's detail and item list. Which API is called at each step depends on Mode, so Mode
 * must match the data already in DEList. Validate accepts the view only once a leaf DataElement,
 * not a category, is selected.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using System.Linq;
using RenneZa.Common.Command;
using RenneZa.DocView.ViewModels;
using RenneZa.DocView.Models;
using RenneZa.Common.Constant;
using System.Threading.Tasks;
using System.Collections.ObjectModel;

namespace RenneZa.DocView.Fragments
{
    /// <summary>
    /// View model that keeps a flat copy of the loaded records and a tree built from them, and
    /// holds the current selection with its details.
    /// </summary>
    public class DataElementListFragmentVM : DocViewBaseViewModel
    {
        /// <summary>
        /// Flat list of every record from the last successful load, categories and leaves alike. It
        /// stays null until a load succeeds. Search runs over this list, not the tree, so it can
        /// find records that BuildTree never attached to the tree.
        /// </summary>
        private List<DataElementBase> DEList;

        public DataElementListFragmentVM()
        {
            // Goes through the IsSQL setter, so IsNotSQL is set to true here as well.
            IsSQL = false;

            StandardCodeList = new List<string> { "WMR102（代码标准）", "WMR200（医用诊疗项目分类与代码）", "康复信息数据模型" };

            // Setting Mode runs its setter, which sets Title and calls LoadData. LoadData returns
            // at once unless IsReady is already true, so the real first load waits until IsReady
            // is set and a load is triggered.
            Mode = DataElementMode.选择;

            // The first successful load clears this placeholder and then replaces it with the
            // tree's top-level collection.
            ElementList = new ObservableCollection<DataElementBase>();

            SearchCommand = new ActionCommand(OnSearchCommand, 500);
            RefreshCommand = new ActionCommand(OnRefreshCommand, 500);
        }

        /// <summary>
        /// 搜索命令
        /// </summary>
        public ICommand SearchCommand { get => (ICommand)GetValue(nameof(SearchCommand)); set => SetValue(value, nameof(SearchCommand)); }
        /// <summary>
        /// 刷新命令
        /// </summary>
        public ICommand RefreshCommand { get => (ICommand)GetValue(nameof(RefreshCommand)); set => SetValue(value, nameof(RefreshCommand)); }
        /// <summary>
        /// 搜索关键字
        /// </summary>
        public string Keywords { get => (string)GetValue(nameof(Keywords)); set => SetValue(value, nameof(Keywords)); }
        /// <summary>
        /// 数据元列表
        /// </summary>
        public ObservableCollection<DataElementBase> ElementList { get => (ObservableCollection<DataElementBase>)GetValue(nameof(ElementList)); set => SetValue(value, nameof(ElementList)); }
        /// <summary>
        /// Bound to the tree selection. The element may be a category or a leaf, so the setter also
        /// keeps SelectedDataElement in step with it.
        /// </summary>
        public DataElementBase SelectedElement
        {
            get => (DataElementBase)GetValue(nameof(SelectedElement));
            set
            {
                SetValue(value, nameof(SelectedElement));
                // Cleared first so that choosing a category, or null, leaves SelectedDataElement
                // null rather than holding the previous leaf.
                SelectedDataElement = null;

                if (value is DataElement item)
                {
                    SelectedDataElement = item;
                }
            }
        }
        /// <summary>
        /// 当前选中的数据元
        /// </summary>
        public DataElement SelectedDataElement { get => (DataElement)GetValue(nameof(SelectedDataElement)); set => SetValue(value, nameof(SelectedDataElement)); }
        /// <summary>
        /// 类型路径
        /// </summary>
        public string TypePath { get => (string)GetValue(nameof(TypePath)); set => SetValue(value, nameof(TypePath)); }
        /// <summary>
        /// 明细是否是SQL
        /// </summary>
        public bool IsSQL { get => GetBool(nameof(IsSQL)); set { SetValue(value, nameof(IsSQL)); IsNotSQL = !value; } }
        /// <summary>
        /// Kept as the inverse of IsSQL by the IsSQL setter. Assigning it directly breaks that
        /// pairing.
        /// </summary>
        public bool IsNotSQL { get => (bool)GetValue(nameof(IsNotSQL)); set => SetValue(value, nameof(IsNotSQL)); }
        /// <summary>
        /// 当前选中的数据元项目列表
        /// </summary>
        public List<DataElementItem> DataElementItems { get => (List<DataElementItem>)GetValue(nameof(DataElementItems)); set => SetValue(value, nameof(DataElementItems)); }
        /// <summary>
        /// 当前选中的数据元项目
        /// </summary>
        public DataElementItem SelectedDataElementItem { get => (DataElementItem)GetValue(nameof(SelectedDataElementItem)); set => SetValue(value, nameof(SelectedDataElementItem)); }
        /// <summary>
        /// 标准码列表
        /// </summary>
        public List<string> StandardCodeList { get => (List<string>)GetValue(nameof(StandardCodeList)); set => SetValue(value, nameof(StandardCodeList)); }
        /// <summary>
        /// 模式
        /// </summary>
        public DataElementMode Mode
        {
            get => (DataElementMode)GetValue(nameof(Mode));
            set
            {
                SetValue(value, nameof(Mode));
                // The title shows the mode name, for example "数据元列表（日期）" when Mode is 日期.
                Title = $"数据元列表（{value}）";
                // Each change of mode reloads the tree from the API that belongs to the new mode,
                // subject to the IsReady check inside LoadData.
                LoadData();
            }
        }
        /// <summary>
        /// Gate for LoadData. While false, mode changes and refreshes load nothing.
        /// </summary>
        public bool IsReady { get => GetBool(nameof(IsReady)); set => SetValue(value, nameof(IsReady)); }

        /// <summary>
        /// 加载数据
        /// </summary>
        public async void LoadData()
        {
            // Lets the constructor and callers set Mode before the view is ready without starting
            // an API call.
            if (!IsReady)
            {
                return;
            }
            try
            {
                // Shows the busy text during the await. The finally block clears it whether the
                // load succeeds or fails.
                WaitMessage = "加载中...";
                List<DataElementBase> list = await LoadData(Mode);
                DEList = list;

                // Synthetic root that exists only to collect top-level records. Only records whose
                // PId string is "T0" end up directly under it.
                DataElementType root = new DataElementType
                {
                    Id = "T0",
                };

                // Walks DEList from the root down. Records whose PId matches no loaded category
                // are never attached, so they are missing from ElementList but stay in DEList.
                BuildTree(root);

                // Empties the old collection before it is replaced, so anything still bound to
                // that instance also sees no items.
                ElementList.Clear();
                ElementList = root.Children;

                // The count is the size of the flat list, so it includes category nodes as well as
                // data elements.
                Message = $"共加载数据元目录：{DEList.Count.ToString()}条";
                MessageLevel = IconType.Success;
            }
            catch (Exception ex)
            {
                Message = $"加载失败：{ex.Message}";
                MessageLevel = IconType.Error;
            }
            finally
            {
                WaitMessage = null;
            }
        }

        /// <summary>
        /// Turns the raw dictionary rows of one mode into DataElementType nodes (categories) or
        /// DataElement leaves. Ids are turned into strings so that BuildTree can match PId to Id.
        /// Pinyin and Wubi codes are lowercased here so that search can compare them with
        /// lowercased keywords. A null API result becomes an empty list. A mode with no case
        /// returns an empty list.
        /// </summary>
        private async Task<List<DataElementBase>> LoadData(DataElementMode mode)
        {
            List<DataElementBase> list = new List<DataElementBase>();

            switch (mode)
            {
                case DataElementMode.选择:
                    {
                        var fechtList = await Api().DictDeListApi.List() ?? new List<DictDeList>();
                        for (int i = 0; i < fechtList.Count; i++)
                        {
                            var item = fechtList[i];
                            // In this dictionary, a Type of 0 marks a category. Any other value is
                            // kept on the leaf and cast to DataElementTypeEnum.
                            if (item.Type == 0)
                            {
                                list.Add(new DataElementType
                                {
                                    Name = item.Name,
                                    Id = item.Id.ToString(),
                                    PId = item.Pid.ToString(),
                                    HospCode = item.HospCode,
                                    PyCode = item.PyCode?.ToLower(),
                                    WbCode = item.WbCode?.ToLower(),
                                });
                            }
                            else
                            {
                                list.Add(new DataElement
                                {
                                    Name = item.Name,
                                    Id = item.Id.ToString(),
                                    PId = item.Pid.ToString(),
                                    HospCode = item.HospCode,
                                    PyCode = item.PyCode?.ToLower(),
                                    WbCode = item.WbCode?.ToLower(),
                                    Type = (DataElementTypeEnum) item.Type,
                                    StandardCode = item.StandardCode,
                                    Code = item.Code,
                                });
                            }
                        }
                    }
                    break;
                case DataElementMode.日期:
                case DataElementMode.数值:
                case DataElementMode.文本:
                    {
                        // The three simple kinds share one API. It is called with the mode's
                        // integer value minus 10, and each leaf takes the mode itself as its Type.
                        var fechtList = await Api().DictDeDateNumberTextApi.List((int)mode - 10) ?? new List<DictDeDateNumberText>();
                        for (int i = 0; i < fechtList.Count; i++)
                        {
                            var item = fechtList[i];
                            if (item.IsType)
                            {
                                list.Add(new DataElementType
                                {
                                    Name = item.Name,
                                    Id = item.Id.ToString(),
                                    PId = item.Pid.ToString(),
                                    HospCode = item.HospCode,
                                    PyCode = item.PyCode?.ToLower(),
                                    WbCode = item.WbCode?.ToLower(),
                                });
                            }
                            else
                            {
                                list.Add(new DataElement
                                {
                                    Name = item.Name,
                                    Id = item.Id.ToString(),
                                    PId = item.Pid.ToString(),
                                    HospCode = item.HospCode,
                                    PyCode = item.PyCode?.ToLower(),
                                    WbCode = item.WbCode?.ToLower(),
                                    Type = (DataElementTypeEnum)mode,
                                    StandardCode = item.StandardCode,
                                    Code = item.Code,
                                });
                            }
                        }
                    }
                    
                    break;
                case DataElementMode.提纲:
                    {
                        var fechtList = await Api().DictDeSyllabusApi.List() ?? new List<DictDeSyllabus>();
                        for (int i = 0; i < fechtList.Count; i++)
                        {
                            var item = fechtList[i];

                            // The outline dictionary marks categories with Kind 1. Its leaves
                            // already carry their SQL script, parameters and caption, which is why
                            // LoadDataElement fetches nothing more for this mode.
                            if (item.Kind == 1)
                            {
                                list.Add(new DataElementType
                                {
                                    Name = item.Name,
                                    Id = item.Id.ToString(),
                                    PId = item.Pid.ToString(),
                                    HospCode = item.HospCode,
                                    PyCode = item.PyCode?.ToLower(),
                                    WbCode = item.WbCode?.ToLower(),
                                });
                            }
                            else
                            {
                                list.Add(new DataElement
                                {
                                    Name = item.Name,
                                    Id = item.Id.ToString(),
                                    PId = item.Pid.ToString(),
                                    HospCode = item.HospCode,
                                    PyCode = item.PyCode?.ToLower(),
                                    WbCode = item.WbCode?.ToLower(),
                                    Remark = item.Remark,
                                    SQLScript = item.Sql,
                                    SQLScriptParams = item.SqlParam,
                                    Title = item.Caption,
                                    Type = DataElementTypeEnum.提纲,
                                    StandardCode = item.StandardCode,
                                    Code = item.Code,
                                });
                            }
                        }
                    }
                    break;
                case DataElementMode.复杂:
                    {
                        var fechtList = await Api().DictDeComplexApi.List() ?? new List<DictDeComplex>();

                        for (int i = 0; i < fechtList.Count; i++)
                        {
                            var item = fechtList[i];
                            // Complex leaves get only their name, codes and remark here. Their
                            // options are fetched later, on selection, by LoadDataElementItem.
                            if (item.IsType)
                            {
                                list.Add(new DataElementType
                                {
                                    Name = item.Name,
                                    Id = item.Id.ToString(),
                                    PId = item.Pid.ToString(),
                                    HospCode = item.HospCode,
                                    PyCode = item.PyCode?.ToLower(),
                                    WbCode = item.WbCode?.ToLower(),
                                });
                            }
                            else
                            {
                                list.Add(new DataElement
                                {
                                    Name = item.Name,
                                    Id = item.Id.ToString(),
                                    PId = item.Pid.ToString(),
                                    HospCode = item.HospCode,
                                    PyCode = item.PyCode?.ToLower(),
                                    WbCode = item.WbCode?.ToLower(),
                                    Remark = item.Remark,
                                    Type = DataElementTypeEnum.复杂,
                                });
                            }
                        }
                    }
                    
                    break;
            }

            return list;
        }

        /// <summary>
        /// 创建数据元树
        /// </summary>
        /// <param name="root"></param>
        private void BuildTree(DataElementType root)
        {
            // Matches the child's string PId against the parent's string Id. Each call scans all
            // of DEList, so building the tree costs about n squared comparisons for n records.
            var children = DEList.FindAll(deb => deb.PId.Equals(root.Id));

            foreach (var item in children)
            {
                var deType = item as DataElementType;
                if (deType != null)
                {
                    // Builds a category's subtree before attaching it, so by the time it is added
                    // it already holds all its descendants.
                    BuildTree(deType);
                }
                // Top-level items get the synthetic "T0" root as Parent. BuildTypePath later
                // follows these Parent links upward.
                item.Parent = root;
                root.Children.Add(item);
            }
        }

        /// <summary>
        /// 搜索命令
        /// </summary>
        /// <param name="obj"></param>
        public void OnSearchCommand(object obj)
        {
            // 查找数据元
            FindDateElement();
        }

        /// <summary>
        /// 查找数据元
        /// </summary>
        public void FindDateElement()
        {
            // An empty keyword, or a search before any load, does nothing and keeps the current
            // selection.
            if (!string.IsNullOrEmpty(Keywords) && DEList != null)
            {
                string keywords = Keywords.ToLower();
                // Returns only the first match in DEList order, which is the order the API
                // returned the records in. Name is lowercased here, while PyCode and WbCode were
                // already lowercased at load. The "== true" checks turn a null code into no match
                // instead of an error.
                var element = DEList.Find(de => de.Name.ToLower().Contains(keywords) || de.PyCode?.Contains(keywords) == true || de.WbCode?.Contains(keywords) == true);
                if (element != null)
                {
                    // Only the found element itself is expanded. Its ancestors are left as they
                    // are.
                    element.IsExpanded = true;
                    SelectElement(element);
                }
            }
        }

        /// <summary>
        /// 选择数据元
        /// </summary>
        /// <param name="element"></param>
        public void SelectElement(DataElementBase element)
        {
            // 属性赋值
            SelectedElement = element;
            // Cleared first because BuildTypePath prepends segments to the current value.
            TypePath = "";

            // 选中数据元
            if (element != null)
            {
                element.IsSelected = true;
                // For example, an element inside category B, where B is inside category A, gets
                // TypePath "A/B/" with the root's Name placed in front. This is because the
                // synthetic root is also a DataElementType.
                BuildTypePath(element);
            }

            // 获取数据元项目
            LoadDataElement(element);
        }

        /// <summary>
        /// 查询数据元及项目
        /// </summary>
        /// <param name="element"></param>
        private async void LoadDataElement(DataElementBase element)
        {
            try
            {
                if (element is DataElement de)
                {
                    switch (Mode)
                    {
                        case DataElementMode.选择:
                            {
                                var list = await Api().DictDeListApi.Get(de.Id);

                                de.StandardCode = list.StandardCode;
                                de.Code = list.Code;
                                de.Remark = list.Remark;
                                de.SQLScript = list.Script;
                                // A ScriptType of 1 marks the detail as a SQL script, and the
                                // IsSQL setter updates IsNotSQL at the same time.
                                IsSQL = list.ScriptType == 1;

                                // Started without being awaited. LoadDataElementItem reports its
                                // own errors, and they do not reach the catch below.
                                LoadDataElementItem(de);
                            }

                            break;
                        case DataElementMode.日期:
                        case DataElementMode.数值:
                        case DataElementMode.文本:
                            {
                                var list = await Api().DictDeDateNumberTextApi.Get(de.Id);
                                de.StandardCode = list.StandardCode;
                                de.Code = list.Code;
                                de.Remark = list.Remark;
                                de.Digits = list.Digits;
                                de.Max = list.MaxValue;
                                de.Min = list.MinValue;
                                de.NormalMax = list.NormalMaxValue;
                                de.NormalMin = list.NormalMinValue;
                                de.Format = list.Format;
                                de.Length = list.Length;
                            }
                            break;
                        // Nothing to fetch, because the outline leaf already got its SQL,
                        // parameters and caption during LoadData.
                        case DataElementMode.提纲:

                            break;
                        case DataElementMode.复杂:
                            LoadDataElementItem(de);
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
                Message = $"查询数据元项目出错：{ex.Message}";
                MessageLevel = IconType.Error;
            }
        }

        /// <summary>
        /// Fetches the item list for a selected-list or complex leaf and exposes it as
        /// DataElementItems. A null or empty result sets DataElementItems to null rather than to an
        /// empty list. Other modes leave DataElementItems unchanged. The method has its own
        /// try/catch because, as async void, its exceptions would otherwise not be observed by the
        /// caller.
        /// </summary>
        private async void LoadDataElementItem(DataElement de)
        {
            try
            {
            switch(Mode)
            {
                case DataElementMode.选择:
                    var list = await Api().DictDeListItemApi.List(de.Id);
                    if(list != null && list.Count > 0)
                    {
                        var items = new List<DataElementItem>();
                        foreach(var item in list)
                        {
                            items.Add(new DataElementItem
                            {
                                Name = item.ItemValue,
                                Idx = item.Idx.ToString(),
                                DeId = item.DeId.ToString(),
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
                    // Complex options have no separate index, so both Idx and DeId below are
                    // filled from the option's own Id.
                    var opList = await Api().DictDeComplexOptionApi.List(de.Id);
                    if (opList != null && opList.Count > 0)
                    {
                        var items = new List<DataElementItem>();
                        foreach (var item in opList)
                        {
                            items.Add(new DataElementItem
                            {
                                Name = item.Name,
                                Idx = item.Id.ToString(),
                                DeId = item.Id.ToString(),
                            });
                        }
                        DataElementItems = items;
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
                Message = $"查询数据元项目出错：{ex.Message}";
                MessageLevel = IconType.Error;
            }
        }

        /// <summary>
        /// Climbs Parent links recursively and prepends the name of each category found, so the
        /// result reads from the top down. Leaves add nothing for themselves. The recursion ends at
        /// the element whose Parent is null, which is the synthetic root for elements placed by
        /// BuildTree.
        /// </summary>
        private void BuildTypePath(DataElementBase element)
        {
            if (element is DataElementType)
            {
                TypePath = element.Name + "/" + TypePath;
            }

            if (element.Parent != null)
            {
                BuildTypePath(element.Parent);
            }
        }

        /// <summary>
        /// 刷新命令
        /// </summary>
        /// <param name="obj"></param>
        private void OnRefreshCommand(object obj)
        {
            // Reloads the current mode. LoadData's IsReady check still applies.
            LoadData();
        }

        /// <summary>
        /// 验证数据
        /// </summary>
        /// <returns></returns>
        public override bool Validate()
        {
            // A category selection leaves SelectedDataElement null, so only a leaf passes this
            // check.
            if (SelectedDataElement == null)
            {
                AddError("未选择数据元", "请先选择一个可用的数据元目录。");
                return false;
            }

            return base.Validate();
        }

        public override string GetParentModule()
        {
            return ParentModule;
        }
    }
}
