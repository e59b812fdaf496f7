/*
 * Loads a data-element dictionary from one of several remote list APIs, chosen by Mode, and shows
 * it in a modal dialog as a tree where DataElementType nodes group DataElement leaves. Setting
 * Mode (the constructor does this) starts LoadData, which fills the flat DEList cache, links rows
 * by PId under a synthetic root whose Id is "0", and publishes that root's children as
 * ElementList. A keyword search or SelectElement picks an entry from the cache, builds TypePath
 * from its Parent chain, then fetches details and option items for leaves, again switching on
 * Mode. Validate passes only when the selection is a DataElement leaf.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using RenneZa.Common;
using RenneZa.Common.Command;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.Emr.Main.Model;
using RenneZa.Emr.Models.Db;
using RenneZa.His.Common;
using RenneZa.Api;
using RenneZa.Api.V2;
using RenneZa.Api.V2.Emr;
using RenneZa.Api.V2.Emr.Api;
using RenneZa.Api.V2.Emr.Api.Auto;

namespace RenneZa.Emr.Main.Fragments.BingLiSystemSettings
{
    public class XuanZheElementListFragmentVM : ModalViewModel
    {
        /// <summary>
        /// Flat list of every row from the last successful load, holding both type nodes and
        /// leaves; it is null until a load completes. BuildTree and FindDateElement read it, and
        /// the objects in it are the same instances placed in the tree.
        /// </summary>
        private List<DataElementBase> DEList = null;
        public XuanZheElementListFragmentVM()
        {
            // Sets IsNotSQL to its inverse as well, so both flags have a value before any element
            // is selected.
            IsSQL = false;
            // 标准分类
            StandardCodeList = new List<string> { STANDARD_CODE.基础信息_93, STANDARD_CODE.事件管理_95, STANDARD_CODE.病历质控_94 };
            // Assigning Mode is what starts the first load (its setter calls LoadData) and sets
            // Title; LoadData is async void, so the constructor goes on while the API call is
            // awaited.
            Mode = DataElementMode.选择;
            ElementList = new ObservableCollection<DataElementBase>();
            SearchCommand = new ActionCommand(OnSearchCommand);
            RefreshCommand = new ActionCommand(OnRefreshCommand);
        }

        public ICommand SearchCommand
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }

        public ICommand RefreshCommand
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }

        public string Keywords
        {
            get { return (string)GetValue(); }
            set { SetValue(value); }
        }

        public ObservableCollection<DataElementBase> ElementList
        {
            get { return (ObservableCollection<DataElementBase>)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// Writing this also recomputes SelectedDataElement: it becomes the same object when the
        /// value is a DataElement leaf and null for a type node or null. Validate relies on that.
        /// Setting this property directly does not fetch details; SelectElement does.
        /// </summary>
        public DataElementBase SelectedElement
        {
            get { return (DataElementBase)GetValue(); }
            set
            {
                SetValue(value);
                SelectedDataElement = null;
                if (value is DataElement de)
                {
                    SelectedDataElement = de;
                }
            }
        }

        public DataElement SelectedDataElement
        {
            get { return (DataElement)GetValue(); }
            set { SetValue(value); }
        }

        public string TypePath
        {
            get { return (string)GetValue(); }
            set { SetValue(value); }
        }

        public bool IsSQL
        {
            get { return GetBool(); }
            // IsNotSQL is only kept as the inverse when the value is written through this setter.
            set
            {
                SetValue(value);
                IsNotSQL = !value;
            }
        }

        public bool IsNotSQL
        {
            get { return (bool)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// Option rows for the selected leaf. It is null when the leaf has no options and when a
        /// type node or nothing is selected.
        /// </summary>
        public List<DataElementItem> DataElementItems
        {
            get { return (List<DataElementItem>)GetValue(); }
            set { SetValue(value); }
        }

        public DataElementItem SelectedDataElementItem
        {
            get { return (DataElementItem)GetValue(); }
            set
            {
                SetValue(value);
            }
        }

        public List<string> StandardCodeList
        {
            get { return (List<string>)GetValue(); }
            set
            {
                SetValue(value);
            }
        }

        public DataElementMode Mode
        {
            get { return (DataElementMode)GetValue(); }
            // Each assignment retitles the dialog and reloads using the global hospital code,
            // unless IsReady is already true.
            set
            {
                SetValue(value);
                Title = $"数据元选择（{value}）";
                LoadData(RenneZa.His.Common.His.his.HospitalCode);
            }
        }

        /// <summary>
        /// 加载完成,可点击选择
        /// </summary>
        public bool IsReady
        {
            get { return GetBool(); }
            set { SetValue(value); }
        }


        /// <summary>
        /// 加载数据
        /// </summary>
        public async void LoadData(string hospCode = "")
        {
            // When IsReady is true the method returns at once, so neither a Mode change nor the
            // refresh command reloads anything.
            if (IsReady)
            {
                return;
            }
            // The wait message stays up for the whole await and is cleared in finally, whether the
            // load succeeds or throws.
            WaitMessage = "数据加载中...";
            try
            {
                // Uses the Mode in effect at the moment of the call and replaces the whole cache,
                // so BuildTree below always works on the fresh rows.
                DEList = await LoadData(Mode, hospCode);

                // Rows with Pid 0 become "0" through string interpolation in the loader, so they
                // match this Id and form the top level. The root itself is never shown: only its
                // Children are published.
                DataElementType root = new DataElementType { Id = "0" };
                BuildTree(root);

                // Clears the previous collection before the property is replaced, so anything
                // still holding the old instance sees it empty.
                this.ElementList.Clear();
                this.ElementList = root.Children;
                // The count covers every row, type nodes included, and also rows that BuildTree
                // could not attach anywhere.
                Message = $"系统中已经存在数据元数：{DEList.Count}";
                MessageLevel = IconType.Success;
            }
            catch (Exception exp)
            {
                // On failure ElementList and DEList keep whatever they held before.
                Message = $"数据读取错误：{exp.Message}";
                MessageLevel = IconType.Error;
            }
            finally
            {
                WaitMessage = null;
            }
        }

        /// <summary>
        /// 加载列表数据
        /// </summary>
        private async System.Threading.Tasks.Task<List<DataElementBase>> LoadData(DataElementMode mode, string hospCode)
        {
            // Maps API rows into the shared model. Each case uses its own test for a type node:
            // Type == 0, IsType, or Kind == 1. Ids and parent ids are turned into strings, so
            // BuildTree matches them by string equality. PyCode and WbCode are lowercased so the
            // keyword search can compare them with a lowercased keyword. Any mode not listed here
            // gives an empty list.
            var list = new List<DataElementBase>();
            switch (mode)
            {
                case DataElementMode.选择:
                    {
                        var options = await DictDeListApi.List(hospCode);
                        for (int i = 0; i < options.Count; i++)
                        {
                            var item = options[i];
                            // Any non-zero Type is a leaf, and that same integer is cast to
                            // DataElementTypeEnum as its element type.
                            if (item.Type == 0)
                            {
                                var option = new DataElementType()
                                {
                                    Name = item.Name,
                                    Id = $"{item.Id}",
                                    PId = $"{item.Pid}",
                                    HospCode = item.HospCode,
                                    PyCode = item.PyCode?.ToLower(),
                                    WbCode = item.WbCode?.ToLower(),
                                };
                                list.Add(option);
                            }
                            else
                            {
                                var option = new DataElement()
                                {
                                    Name = item.Name,
                                    Id = $"{item.Id}",
                                    PId = $"{item.Pid}",
                                    HospCode = item.HospCode,
                                    PyCode = item.PyCode?.ToLower(),
                                    WbCode = item.WbCode?.ToLower(),
                                    Type = (DataElementTypeEnum)item.Type,
                                    StandardCode = item.StandardCode,
                                    Code = item.Code
                                };
                                list.Add(option);
                            }
                        }
                    }
                    break;
                case DataElementMode.文本:
                case DataElementMode.数值:
                case DataElementMode.日期:
                    {
                        // The API receives the mode's integer value less 10, while the leaf Type
                        // below reuses the mode's integer value unchanged.
                        var options = await DictDeDateNumberTextApi.List(hospCode, (int)mode - 10);
                        for (int i = 0; i < options.Count; i++)
                        {
                            var item = options[i];
                            if (item.IsType)
                            {
                                var option = new DataElementType()
                                {
                                    Name = item.Name,
                                    Id = $"{item.Id}",
                                    PId = $"{item.Pid}",
                                    HospCode = item.HospCode,
                                    PyCode = item.PyCode?.ToLower(),
                                    WbCode = item.WbCode?.ToLower(),
                                };
                                list.Add(option);
                            }
                            else
                            {
                                var option = new DataElement()
                                {
                                    Name = item.Name,
                                    Id = $"{item.Id}",
                                    PId = $"{item.Pid}",
                                    HospCode = item.HospCode,
                                    PyCode = item.PyCode?.ToLower(),
                                    WbCode = item.WbCode?.ToLower(),
                                    Type = (DataElementTypeEnum)mode,
                                    StandardCode = item.StandardCode,
                                    Code = item.Code
                                };
                                list.Add(option);
                            }
                        }
                    }
                    break;
                case DataElementMode.提纲:
                    {
                        var options = await DictDeSyllabusApi.List(hospCode);
                        for (int i = 0; i < options.Count; i++)
                        {
                            var item = options[i];
                            // In this case Kind == 1 marks a type node, so every other Kind value
                            // becomes a leaf.
                            if (item.Kind == 1)
                            {
                                var option = new DataElementType()
                                {
                                    Name = item.Name,
                                    Id = $"{item.Id}",
                                    PId = $"{item.Pid}",
                                    HospCode = item.HospCode,
                                    PyCode = item.PyCode?.ToLower(),
                                    WbCode = item.WbCode?.ToLower(),
                                };
                                list.Add(option);
                            }
                            else
                            {
                                // These leaves get their script, its parameters, Caption as Title,
                                // and Remark now, because LoadDataElement fetches nothing more for
                                // this mode.
                                var option = new DataElement()
                                {
                                    Name = item.Name,
                                    Id = $"{item.Id}",
                                    PId = $"{item.Pid}",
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
                                };
                                list.Add(option);
                            }
                        }
                    }
                    break;
                case DataElementMode.复杂:
                    {
                        // This case queries with His.his.HospitalCode, not the hospCode argument.
                        var options = await DictDeComplexApi.List(RenneZa.His.Common.His.his.HospitalCode);
                        for (int i = 0; i < options.Count; i++)
                        {
                            var item = options[i];
                            if (item.IsType)
                            {
                                var option = new DataElementType()
                                {
                                    Name = item.Name,
                                    Id = $"{item.Id}",
                                    PId = $"{item.Pid}",
                                    HospCode = item.HospCode,
                                    PyCode = item.PyCode?.ToLower(),
                                    WbCode = item.WbCode?.ToLower(),
                                };
                                list.Add(option);
                            }
                            else
                            {
                                // Only Remark is copied here, with no StandardCode or Code. The
                                // options of these leaves are loaded later by LoadDataElementItem.
                                var option = new DataElement()
                                {
                                    Name = item.Name,
                                    Id = $"{item.Id}",
                                    PId = $"{item.Pid}",
                                    HospCode = item.HospCode,
                                    PyCode = item.PyCode?.ToLower(),
                                    WbCode = item.WbCode?.ToLower(),
                                    Remark = item.Remark,
                                    Type = DataElementTypeEnum.复杂
                                };
                                list.Add(option);
                            }
                        }
                    }
                    break;
            }
            return list;
        }


        /// <summary>
        /// 构建数据元树
        /// </summary>
        /// <param name="root"></param>
        private void BuildTree(DataElementType root)
        {
            // Depth-first: for each row whose PId equals this node's Id, in DEList order, the
            // row's own subtree is built first, then it is linked to its parent and appended. Only
            // DataElementType rows recurse, so a row whose PId points at a leaf, or at an Id that
            // is not in the list, never appears in the tree. Each call scans the whole list, so
            // the cost grows with rows times type nodes.
            foreach (var deb in DEList.FindAll(deb => deb.PId.Equals(root.Id)))
            {
                if (deb is DataElementType det)
                {
                    BuildTree(det);
                }
                deb.Parent = root;
                root.Children.Add(deb);
            }
        }

        /// <summary>
        /// 搜索点击
        /// </summary>
        /// <param name="obj"></param>
        public void OnSearchCommand(object obj)
        {
            FindDateElement();
        }

        /// <summary>
        /// 根据关键字查询
        /// </summary>
        public void FindDateElement()
        {
            // Does nothing when the keyword is empty or no load has completed yet.
            if (!string.IsNullOrEmpty(Keywords) && DEList != null)
            {
                // Find returns the first match in DEList order, which is API order and not the
                // order seen in the tree. Example: Keywords "ABC" becomes "abc" and matches a Name
                // containing "Abc" or a PyCode or WbCode containing "abc", those codes having been
                // lowercased at load.
                var deb = DEList.Find(de =>
                {
                    var keywords = Keywords.ToLower();
                    return de.Name.ToLower().Contains(keywords) || (de.PyCode?.Contains(keywords) ?? false) || (de.WbCode?.Contains(keywords) ?? false);
                });
                if (deb != null)
                {
                    // Only the matched entry is expanded here; its ancestors' IsExpanded is left
                    // as it was.
                    deb.IsExpanded = true;
                    SelectElement(deb);
                }
            }
        }

        /// <summary>
        /// 选择元素
        /// </summary>
        /// <param name="element"></param>
        public void SelectElement(DataElementBase element)
        {
            // SelectedElement is set first so SelectedDataElement is updated before details load.
            // TypePath is emptied because BuildTypePath prepends to its current value.
            SelectedElement = element;
            TypePath = "";
            if (element != null)
            {
                // 选择当前
                element.IsSelected = true;
                // 创建路径信息
                BuildTypePath(element);
            }
            // 加载数据元信息
            LoadDataElement(element);
        }

        /// <summary>
        /// 加载数据元信息
        /// </summary>
        /// <param name="element"></param>
        private async void LoadDataElement(DataElementBase element)
        {
            // Fetched details are written onto the DataElement object itself. Because it is the
            // same instance held in DEList and the tree, later selections of it show the updated
            // fields. This method is async void, so callers do not wait for it.
            if (element is DataElement de)
            {
                try
                {
                    switch (this.Mode)
                    {
                        case DataElementMode.选择:
                            // A ScriptType of 1 turns on IsSQL; every other value turns it off.
                            // The option items load only after the detail record has arrived.
                            var list = await DictDeListAutoApi.Get(de.Id);
                            if (list != null)
                            {
                                de.StandardCode = list.StandardCode;
                                de.Code = list.Code;
                                de.Remark = list.Remark;
                                de.SQLScript = list.Script;
                                IsSQL = list.ScriptType==1;
                                LoadDataElementItem(de);
                            }
                            break;
                        case DataElementMode.复杂:
                            // No detail record is fetched for this mode; only its options are
                            // loaded.
                            LoadDataElementItem(de);
                            break;
                        case DataElementMode.提纲:
                            // Nothing is fetched for this mode: its script and caption were filled
                            // in by the list load.
                            break;
                        case DataElementMode.文本:
                        case DataElementMode.数值:
                        case DataElementMode.日期:
                            // Fills the numeric and format limits (digits, max/min, normal range,
                            // format, length) that only these three modes carry.
                            var dn = await DictDeDateNumberTextAutoApi.Get(de.Id);
                            if (dn != null)
                            {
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
                            }
                            break;
                    }
                }
                catch (Exception exp)
                {
                    // Failures surface only through Message; the fields set before the exception
                    // keep their new values.
                    Message = $"引用列表：{exp.Message}";
                    MessageLevel = IconType.Error;
                }
            }
            else
            {
                IsSQL = false;
                DataElementItems = null;
            }
        }

        /// <summary>
        /// 加载数据元选项
        /// </summary>
        /// <param name="de"></param>
        private async void LoadDataElementItem(DataElement de)
        {
            // Called without await from LoadDataElement, so exceptions are caught by this method's
            // own try/catch, not by the caller's.
            try
            {
            switch (this.Mode)
            {
                case DataElementMode.选择:
                    var options = await DictDeListItemApi.List(de.Id);
                    // A null or empty reply sets DataElementItems to null, not to an empty list.
                    if (options != null && options.Count > 0)
                    {
                        var elements = new List<DataElementItem>();
                        foreach (var option in options)
                        {
                            var element = new DataElementItem()
                            {
                                Name = option.ItemValue,
                                Idx = $"{option.Idx}",
                                DeId = $"{option.DeId}"
                            };
                            elements.Add(element);
                        }
                        DataElementItems = elements;
                    }
                    else
                    {
                        DataElementItems = null;
                    }
                    break;
                case DataElementMode.复杂:
                    var complexOptions = await DictDeComplexOptionApi.List(de.Id);
                    if (complexOptions != null && complexOptions.Count > 0)
                    {
                        var elements = new List<DataElementItem>();
                        foreach (var option in complexOptions)
                        {
                            var element = new DataElementItem()
                            {
                                Name = option.Name,
                                Idx = $"{option.Id}",
                                DeId = $"{option.Id}"
                            };
                            elements.Add(element);
                        }
                        DataElementItems = elements;
                    }
                    else
                    {
                        DataElementItems = null;
                    }
                    break;
                // The remaining modes leave DataElementItems as it was.
                case DataElementMode.提纲:
                    break;
                case DataElementMode.文本:
                    break;
                case DataElementMode.数值:
                    break;
                case DataElementMode.日期:
                    break;
                default:
                    break;
            }
            }
            catch (Exception exp)
            {
                Message = $"引用列表：{exp.Message}";
                MessageLevel = IconType.Error;
            }
        }

        /// <summary>
        /// 构建类型路径
        /// </summary>
        private void BuildTypePath(DataElementBase element)
        {
            // Walks up the Parent chain, putting each type node's name plus " / " in front of
            // TypePath. Leaves add nothing, and a selected type node adds its own name. Example:
            // leaf L under type B under type A gives "B / " and then "A / B / ". The synthetic
            // root from LoadData is also a DataElementType on this chain, so its Name, which
            // LoadData never sets, is prepended too.
            if (element is DataElementType)
            {
                TypePath = element.Name + " / " + TypePath;
            }
            if (element.Parent != null)
            {
                BuildTypePath(element.Parent);
            }
        }

        /// <summary>
        /// 刷新数据
        /// </summary>
        /// <param name="obj"></param>
        private void OnRefreshCommand(object obj)
        {
            // Reloads with the global hospital code, but only when IsReady is false.
            LoadData(RenneZa.His.Common.His.his.HospitalCode);
        }

        /// <summary>
        /// 验证数据
        /// </summary>
        /// <returns></returns>
        public override bool Validate()
        {
            // Fails when nothing is selected and also when the selection is a type node, because
            // in both cases SelectedDataElement is null. Only a leaf passes on to the base checks.
            if (SelectedDataElement == null)
            {
                AddError("请选择一个有效的数据元");
                return false;
            }
            return base.Validate();
        }
    }
}
