/*
 * Loads a tree of template categories of the current Type from DictDeDocTmplApi, lists the
 * templates under the chosen node, and pushes the content of checked templates into an
 * IDeDocTmplDocument. LoadData fills the flat DEList and builds ElementList from it with
 * BuildTree, then selects the first node. Setting SelectedElement starts LoadDataElement, which
 * fetches that node's templates and decodes each template's base64 JSON content. Template lists
 * are cached per node id and contents per template id. Save, rename and delete call the API first,
 * then drop the affected cache entry and reload the node's list.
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
using RenneZa.Common.Fragments;
using RenneZa.Common.Model.View;
using RenneZa.Common.Util;
using RenneZa.DocView.Common;
using RenneZa.DocView.Interface;
using RenneZa.DocView.Models;
using RenneZa.DocView.ViewModels;
using Newtonsoft.Json;
using System.Threading;

namespace RenneZa.DocView.Fragments
{
    /// <summary>
    /// Both public caches live as long as this instance and are only trimmed entry by entry. A
    /// refresh through LoadData leaves them as they are.
    /// </summary>
    public class DeDocTemplateMgrFragmentVM : DocViewBaseViewModel
    {
        /// <summary>
        /// Lets only one LoadDataElement fetch template content at a time. Several loads can
        /// overlap because LoadDataElement is async void and starts on every selection change.
        /// </summary>
        private readonly SemaphoreSlim _semaphoreSlim = new SemaphoreSlim(1, 1);
        /// <summary>
        /// 查询模式（病历组、流程、会诊）
        /// </summary>
        private int _Type = 1;
        /// <summary>
        /// 范围类型
        /// </summary>
        private int _DeType = 2;
        /// <summary>
        /// 挂载类型
        /// </summary>
        private long _RootId = 0;


        /// <summary>
        /// de缓存
        /// </summary>
        public Dictionary<long, Dictionary<string, string>> _DeContentCache = new Dictionary<long, Dictionary<string, string>>();

        /// <summary>
        /// de缓存
        /// </summary>
        public Dictionary<string, List<DictDeDocTmplModel>> _DeDocTemplateListCache = new Dictionary<string, List<DictDeDocTmplModel>>();

        /// <summary>
        /// Starts in tree mode with an empty, non-null ElementList, so LoadData can call Clear on
        /// it before the first real load.
        /// </summary>
        public DeDocTemplateMgrFragmentVM()
        {
            IsListMode = false;
            ElementList = new ObservableCollection<DataElementBase>();
            SearchCommand = new ActionCommand(OnSearchCommand, 500L, null);
            UpdateCommmand = new ActionCommand(OnUpdateDataElementCommand, 500L, null);
            RemoveItemCommmand = new ActionCommand(OnRemoveItemCommmand, 500L, null);
            RefreshCommand = new ActionCommand(OnRefreshCommand, 500L, null);
            DeleteCommand = new ActionCommand(OnDeleteCommand, 500L, null);
            SelectedDeCommand = new ActionCommand(OnSelectedDeCommand, 500L, null);
            UnSelectedDeCommand = new ActionCommand(OnUnSelectedDeCommand, 500L, null);
            DeleteItemCommand = new ActionCommand(OnDeleteItemCommand, 500L, null);
            RenameItemCommand = new ActionCommand(OnRenameItemCommand, 500L, null);
        }

        /// <summary>
        /// 数据元的删除命令
        /// </summary>
        public ICommand DeleteCommand
        {
            get => (ICommand)GetValue();
            set => SetValue(value);
        }
        /// <summary>
        /// 模板的删除命令
        /// </summary>
        public ICommand DeleteItemCommand
        {
            get => (ICommand)GetValue();
            set => SetValue(value);
        }

        /// <summary>
        /// 模板的重命名命令
        /// </summary>
        public ICommand RenameItemCommand
        {
            get => (ICommand)GetValue();
            set => SetValue(value);
        }

        /// <summary>
        /// 数据元的保存命令
        /// </summary>
        public ICommand UpdateCommmand
        {
            get => (ICommand)GetValue();
            set => SetValue(value);
        }

        /// <summary>
        /// 数据元条目的删除命令
        /// </summary>
        public ICommand RemoveItemCommmand
        {
            get => (ICommand)GetValue();
            set => SetValue(value);
        }

        /// <summary>
        /// 数据元条目上移
        /// </summary>
        public ICommand MoveItemUpCommmand
        {
            get => (ICommand)GetValue();
            set => SetValue(value);
        }

        /// <summary>
        /// 数据元条目下移
        /// </summary>
        public ICommand MoveItemDownCommand
        {
            get => (ICommand)GetValue();
            set => SetValue(value);
        }

        /// <summary>
        /// 数据元搜索条件变化
        /// </summary>
        public ICommand SearchCommand
        {
            get => (ICommand)GetValue();
            set => SetValue(value);
        }

        /// <summary>
        /// 刷新命令
        /// </summary>
        public ICommand RefreshCommand
        {
            get => (ICommand)GetValue();
            set => SetValue(value);
        }

        /// <summary>
        /// 数据元的选中命令
        /// </summary>
        public ICommand SelectedDeCommand
        {
            get => (ICommand)GetValue();
            set => SetValue(value);
        }

        /// <summary>
        /// 数据元的取消选中命令
        /// </summary>
        public ICommand UnSelectedDeCommand
        {
            get => (ICommand)GetValue();
            set => SetValue(value);
        }

        /// <summary>
        /// 新建数据元类型的命令
        /// </summary>
        public ICommand AddTypeCommand
        {
            get => (ICommand)GetValue();
            set => SetValue(value);
        }

        /// <summary>
        /// 查询模式（病历组、流程、会诊）
        /// </summary>
        public int Type
        {
            // Type is passed to the category query in LoadData and also filters the returned rows
            // on the client. AddType sends it as Rank.
            get => _Type;
            set { _Type = value; }
        }

        public int DeType
        {
            // DeType selects which templates LoadDataElement lists under a node, and
            // SaveAsTemplate sends it as Rank for new templates.
            get => _DeType;
            set => _DeType = value;
        }

        public long RootId
        {
            // A root of 1 shows the four fixed groups. Any other value builds the tree directly
            // under that id, and LoadData always reloads when the root is 0.
            get => _RootId;
            set => _RootId = value;
        }

        /// <summary>
        /// FindDateElement lowercases the keywords and compares them with the lowercased name and
        /// with PyCode and WbCode, which LoadData already stored in lower case.
        /// </summary>
        public string Keywords
        {
            get => (string)GetValue();
            set => SetValue(value);
        }

        public ObservableCollection<DataElementBase> ElementList
        {
            get => (ObservableCollection<DataElementBase>)GetValue();
            set => SetValue(value);
        }

        public DataElementBase SelectedElement
        {
            get => (DataElementBase)GetValue();
            set
            {
                // The value is stored before loading so LoadDataElement reads the new node. Any
                // assignment, including null, starts a template list reload.
                SetValue(value);
                LoadDataElement(value);
            }
        }

        public bool IsListMode
        {
            get => GetBool();
            set => SetValue(value);
        }

        public List<DictDeDocTmplModel> DeDocTemplateList
        {
            get => (List<DictDeDocTmplModel>)GetValue();
            set => SetValue(value);
        }

        public DictDeDocTmplModel SelectedDeTemplate
        {
            get => (DictDeDocTmplModel)GetValue();
            set => SetValue(value);
        }

        private IDeDocTmplDocument _DeDocTmplDocument;
        /// <summary>
        /// The owner must assign this before checking or unchecking templates has any effect,
        /// because SelectedChangedDeCommand returns early while it is null.
        /// </summary>
        public IDeDocTmplDocument DeDocTmplDocument { get => _DeDocTmplDocument; set => _DeDocTmplDocument = value; }

        public async Task LoadData(long rootId, bool reload = false)
        {
            try
            {
                // WaitMessage is cleared in the finally block, whether the load succeeds, fails,
                // or takes the early return.
                WaitMessage = "正在加载数据中...";
                // A repeated non-zero root only clears template check marks and keeps the tree,
                // unless reload is set, as the refresh command does. Root 0 always reloads.
                if (!reload && rootId != 0 && RootId == rootId)
                {
                    if (DeDocTemplateList != null)
                    {
                        foreach (var item in DeDocTemplateList)
                        {
                            item.IsSelected = false;
                        }
                    }
                    return;
                }
                // RootId is stored before the fetch. If the fetch then throws, a later call with
                // the same non-zero root and reload false takes the early return.
                RootId = rootId;

                //加载源数据
                var data = await Api().DictDeDocTmplApi.List(DocSysParam.HospitalCode, Type, null, null, null);
                // Each row of the matching Type becomes a DataElementType with string ids. An
                // empty HospCode becomes "1", and a null PyCode or WbCode stays null.
                List<DataElementBase> des = new List<DataElementBase>();
                for (int i = 0; i < data.Count; i++)
                {
                    DictDeDocTmpl de = data[i];
                    // Rows are filtered again by Type even though Type was already passed to the
                    // query.
                    if (de.Type != Type)
                    {
                        continue;
                    }
                    DataElementType deb = new DataElementType
                    {
                        Name = de.Name,
                        Id = de.Id.ToString(),
                        PId = de.Pid.ToString(),
                        HospCode = string.IsNullOrEmpty(de.HospCode) ? "1" : de.HospCode,
                        PyCode = de.PyCode?.ToLower(),
                        WbCode = de.WbCode?.ToLower()
                    };
                    des.Add(deb);
                }
                // DEList is the flat source for BuildTree, keyword search and delete. It stays
                // null until the first successful load.
                DEList = des;
                // With root 1, the tree hangs under the four fixed groups with ids -1 to -4. A row
                // with Pid -4, for example, lands under the last group. Rows whose Pid is "1" are
                // not attached in this branch, because only the groups are passed to BuildTree.
                DataElementType root = new DataElementType() { Id = "1" };
                root.Children.Add(new DataElementType { Id = "-1", Name = "全部" });
                root.Children.Add(new DataElementType { Id = "-2", Name = "未启用" });
                root.Children.Add(new DataElementType { Id = "-3", Name = "未用到" });
                root.Children.Add(new DataElementType { Id = "-4", Name = "最近使用" });
                if (RootId.ToString().Equals("1"))
                {
                    foreach (DataElementType type in root.Children)
                    {
                        BuildTree(type);
                    }
                }
                else
                {
                    // For any other root, a fresh node with RootId's id collects its descendants,
                    // and the fixed groups are dropped.
                    root = new DataElementType() { Id = RootId.ToString() };
                    BuildTree(root);
                }
                // The old collection is emptied before ElementList is pointed at root.Children.
                // The new top-level collection is therefore the same instance as the root's
                // Children.
                ElementList.Clear();
                ElementList = root.Children;
                // The template list is emptied first so the panel is blank until the first node's
                // load completes.
                DeDocTemplateList = new List<DictDeDocTmplModel>();
                if (ElementList.Any())
                {
                    // Selecting the first top-level node loads its templates through the
                    // SelectedElement setter.
                    SelectedElement = ElementList.First();
                }
                // The count is every row of the matching Type in DEList, including rows the tree
                // did not attach.
                this.ShowErrorMsg("检索到：" + DEList.Count.ToString() + "个模板。", IconType.Info);
            }
            catch (Exception e)
            {
                // The error is only shown, not rethrown. If the failure came before the swap,
                // ElementList keeps its previous contents.
                ShowErrorMsg("加载数据报错：" + e.Message, IconType.Warning);
            }
            finally
            {
                WaitMessage = null;
            }


        }


        /// <summary>
        /// Depth first: every DEList entry whose PId string equals root.Id is built out first, then
        /// linked to root. Each entry is a DataElementType, so each one recurses.
        /// </summary>
        private void BuildTree(DataElementType root)
        {
            foreach (DataElementBase de in DEList.FindAll(deb => deb.PId.Equals(root.Id)))
            {
                if (de is DataElementType)
                {
                    BuildTree((DataElementType)de);
                }
                // For top-level nodes, Parent is the fixed group or the synthetic root.
                // OnDeleteCommand relies on this when it removes a node from its parent's
                // Children.
                de.Parent = root;
                root.Children.Add(de);
            }
        }

        private List<DataElementBase> DEList;

        private void OnSearchCommand(object obj)
        {
            FindDateElement();
        }

        public void FindDateElement()
        {
            if (!string.IsNullOrEmpty(Keywords) && DEList != null)
            {
                // Only the first match in DEList order is taken, so repeating the same keywords
                // selects the same node again. For example, "ABC" matches a PyCode of "abc".
                DataElementBase de = DEList.Find(deb => deb.Name.ToLower().Contains(Keywords.ToLower())
                  || deb.PyCode?.Contains(Keywords.ToLower()) == true || deb.WbCode?.Contains(Keywords.ToLower()) == true
                );
                if (de != null)
                {
                    // Only the found node is marked expanded.
                    de.IsExpanded = true;
                    SelectElement(de);
                }
            }

        }

        /// <summary>
        /// The setter already starts a load. The explicit LoadDataElement call below starts a
        /// second one, and the content cache and semaphore keep their content fetches from
        /// overlapping.
        /// </summary>
        internal void SelectElement(DataElementBase element)
        {
            SelectedElement = element;
            if (element != null)
            {
                element.IsSelected = true;
            }
            LoadDataElement(element);
        }

        /// <summary>
        /// Callers cannot await this method, so every failure is caught inside and reported through
        /// Message.
        /// </summary>
        private async void LoadDataElement(DataElementBase element)
        {

            // A null node or any node that is not a DataElementType just empties the list.
            if (!(element is DataElementType))
            {
                DeDocTemplateList = new List<DictDeDocTmplModel>();
                return;
            }

            try
            {
                DataElementType tree = (DataElementType)element;
                // On a cache hit, the same list instance comes back, so the IsSelected marks on
                // templates survive when the user leaves a node and returns.
                if (_DeDocTemplateListCache.ContainsKey(tree.Id ?? ""))
                {
                    DeDocTemplateList = _DeDocTemplateListCache[tree.Id];
                    return;
                }

                // The node id is the last query argument and DeType is the type.
                var data = await Api().DictDeDocTmplApi.List(DocSysParam.HospitalCode, DeType, null, null, tree.Id);
                // Serializing and deserializing through JSON turns the API records into
                // DictDeDocTmplModel objects, which carry ContentData, IsLoaded and IsSelected.
                List<DictDeDocTmplModel> deList = JsonConvert.DeserializeObject<List<DictDeDocTmplModel>>(JsonConvert.SerializeObject(data));

                var waitingDe = deList.Where(de => !de.IsLoaded);
                foreach (var item in waitingDe)
                {
                    DictDeDocTmplModel de = item;
                    // This first check runs without the semaphore so cached contents never wait on
                    // another load.
                    if (_DeContentCache.ContainsKey(de.Id))
                    {
                        de.ContentData = _DeContentCache[de.Id];
                        de.IsLoaded = true;
                        continue;
                    }
                    try
                    {
                        // WaitAsync sits inside the try, so the finally releases it on every path,
                        // including the continue below and a failed fetch.
                        await _semaphoreSlim.WaitAsync();
                        // The cache is checked again under the semaphore because a concurrent load
                        // may have stored this id while this one waited.
                        if (_DeContentCache.ContainsKey(de.Id))
                        {
                            de.ContentData = _DeContentCache[de.Id];
                            de.IsLoaded = true;
                            continue;
                        }
                        DictDeDocTmplContent deDocTmplContent = await Api().DictDeDocTmplApi.GetContent(de.Id);
                        // An empty content leaves ContentData unset and IsLoaded false, and
                        // nothing is cached, so that template is fetched again on a later uncached
                        // load.
                        if (!string.IsNullOrEmpty(deDocTmplContent.Content))
                        {
                            // Content travels as base64 of UTF-8 JSON holding a map from tag key
                            // to text. SaveAsTemplate writes it in the same form.
                            byte[] s = System.Convert.FromBase64String(deDocTmplContent.Content);
                            string me = System.Text.Encoding.UTF8.GetString(s);
                            de.ContentData = JsonConvert.DeserializeObject<Dictionary<string, string>>(me);
                            de.IsLoaded = true;
                            _DeContentCache[de.Id] = de.ContentData;
                        }
                    }
                    finally
                    {
                        _semaphoreSlim.Release();
                    }

                }
                // An empty result is shown but not cached, so a node without templates is queried
                // again on every visit.
                DeDocTemplateList = deList;
                if (deList.Any())
                {
                    _DeDocTemplateListCache[tree.Id] = deList;
                }
            }
            catch (Exception e)
            {
                // On failure, DeDocTemplateList keeps whatever it held before.
                Message = "加载数据报错：" + e.Message;
                MessageLevel = IconType.Error;
            }
        }


        private void OnUpdateDataElementCommand(object obj)
        {
        }

        public void AddDataElementItem(EditDataElementItemFragmentVM item)
        {

        }

        private void OnRemoveItemCommmand(object obj)
        {

        }

        internal async void AddType(DataElementType parent, NormalEditFragmentVM model)
        {
            try
            {
                // The Snowflake id is made on the client so the local node and the stored row
                // share one id without a reload.
                long id = SnowflakeTool.NextId();
                await Api().DictDeDocTmplApi.Add(new Dictionary<string, object>(){
                    {"Name",  model.Name},
                    {"Code", "" },
                    {"Rank",Type },
                    {"Type","1"},
                    {"Id", id},
                    {"Pid",parent != null ? parent.Id : RootId.ToString() },
                    {"PyCode",PyWbCode.getPyCode(model.Name, 9)},
                    {"WbCode",PyWbCode.getWbCode(model.Name, 9)},
                    {"Idx",0},
                    {"InUsed",1},
                    {"Remark","1" },
                    {"RefreshTime", DateTime.Now},
                    {"HospCode", DocSysParam.HospitalCode},
                    {"ContentJson","" }
                }, true);
                ShowErrorMsg("新建成功", IconType.Success);
                // The local node always gets PId "1" and is not added to DEList, so keyword search
                // finds it only after a reload.
                DataElementType deb = new DataElementType()
                {
                    Id = id.ToString(),
                    PId = "1",
                    Name = model.Name,
                    HospCode = DocSysParam.HospitalCode
                };
                if (parent != null)
                {
                    deb.Parent = parent;
                    parent.Children.Add(deb);
                }
                else
                {
                    ElementList.Add(deb);
                }
            }
            catch (Exception e)
            {
                ShowErrorMsg("新建失败：" + e.Message, IconType.Warning);
            }
        }

        /// <summary>
        /// reload true skips the same-root shortcut. The per-node and per-content caches are kept.
        /// </summary>
        private async void OnRefreshCommand(object obj)
        {
            await LoadData(RootId, true);
        }

        /// <summary>
        /// 编辑树节点名称
        /// </summary>
        internal async void UpdateType(DataElementType type, NormalEditFragmentVM model)
        {
            try
            {
                // type.Id must parse as a long, or the exception lands in the catch below. The
                // local name changes only after the API call succeeds.
                await Api().DictDeDocTmplApi.Update(new Dictionary<string, object>() { { "Id", long.Parse(type.Id) }, { "Name", model.Name } });
                ShowErrorMsg("编辑成功", IconType.Success);
                type.Name = model.Name;
            }
            catch (Exception e)
            {
                ShowErrorMsg("编辑失败：" + e.Message, IconType.Warning);
            }
        }

        internal void AddDataElement(DataElementType type, DataElement model)
        {

        }

        private async void OnDeleteCommand(object obj)
        {
            // Checks run in this order: a selection exists, it belongs to the current hospital, it
            // is a leaf, and the user confirms.
            if (SelectedElement == null)
            {
                Message = "请先选中要删除的数据元";
                MessageLevel = IconType.Warning;
                return;
            }
            // The fixed groups have no HospCode, so this check always blocks deleting them. Rows
            // stored with an empty HospCode became "1", so they can be deleted only when the
            // hospital code is "1".
            if (!DocSysParam.HospitalCode.Equals(SelectedElement.HospCode))
            {
                ShowErrorMsg("当前医院不可以修改该数据。", IconType.Warning);
                return;
            }
            // Only leaf categories can be deleted.
            if (SelectedElement is DataElementType type && type.Children.Count > 0)
            {
                ShowErrorMsg("当前选中不是树末级节点，不可删除该节点。", IconType.Warning);
                return;
            }
            MessageBoxResult result = MessageBox.Show("确定要删除数据吗？" + SelectedElement.Name, "询问", MessageBoxButton.YesNo);
            if (result != MessageBoxResult.Yes)
            {
                return;
            }

            try
            {
                await Api().DictDeDocTmplApi.Delete(SelectedElement.Id);
                ShowErrorMsg("删除成功", IconType.Success);
                // Nodes built under a synthetic root have that root as Parent, and its Children is
                // the ElementList instance, so the list on screen updates. This branch leaves
                // DEList and SelectedElement as they are.
                if (SelectedElement.Parent != null)
                {
                    ((DataElementType)SelectedElement.Parent).Children.Remove(SelectedElement);
                }
                else
                {
                    ElementList.Remove(SelectedElement);
                    DEList.Remove(SelectedElement);
                    // Setting SelectedElement to null makes LoadDataElement empty the template
                    // list.
                    SelectedElement = null;
                }
            }
            catch (Exception e)
            {
                ShowErrorMsg("数据元删除出错：" + e.Message, IconType.Warning);
            }

        }

        private void OnSelectedDeCommand(object obj)
        {
            SelectedChangedDeCommand(obj, true);
        }

        /// <summary>
        /// obj is the id of the template whose check mark changed. The merge is rebuilt from every
        /// currently checked template, not just the changed one.
        /// </summary>
        private void SelectedChangedDeCommand(object obj, bool isSelected)
        {

            if (DeDocTmplDocument == null)
            {
                return;
            }

            if (DeDocTemplateList == null)
            {
                return;
            }

            // Contents are merged in list order. The first value for a key is kept, and each later
            // non-empty value is appended after CRLF. For example, A {x:"a"} and B {x:"b", y:""}
            // give x "a\r\nb" and y "". An empty first value followed by "b" gives "\r\nb".
            var SelectedDeTemplateList = DeDocTemplateList.FindAll(de => de.IsSelected == true);
            try
            {
                //如果存在tag重复，需要合并
                Dictionary<string, string> mergedTmplData = new Dictionary<string, string>();
                List<Dictionary<string, string>> Docs = new List<Dictionary<string, string>>();

                foreach (var de in SelectedDeTemplateList)
                {
                    foreach (var item in de.ContentData)
                    {
                        if (mergedTmplData.ContainsKey(item.Key))
                        {
                            if (!string.IsNullOrEmpty(item.Value))
                            {
                                mergedTmplData[item.Key] = mergedTmplData[item.Key] + "\r\n" + item.Value;
                            }
                        }
                        else
                        {
                            mergedTmplData[item.Key] = item.Value;
                        }
                    }
                    Docs.Add(de.ContentData);
                }
                // The document receives each checked template's map, in list order, together with
                // the merged map. Each merged pair is then pushed one by one.
                DeDocTmplDocument.SetTmplContent(Docs, mergedTmplData);
                foreach (var item in mergedTmplData)
                {
                    DeDocTmplDocument.SetMergedTmplContentWithProperty(item.Key, item.Value);
                }

                // Finally, the changed template's own pairs are set when it was checked and
                // replaced when it was unchecked. If obj matches no template, or a template's
                // ContentData was never loaded, the exception is swallowed after any earlier steps
                // have already run.
                foreach (var item in DeDocTemplateList.FirstOrDefault(a => a.Id == long.Parse(obj.ToString())).ContentData)
                {
                    if (isSelected)
                    {
                        DeDocTmplDocument.SetTmplContentWithProperty(item.Key, item.Value);
                    }
                    else
                    {
                        DeDocTmplDocument.ReplaceTmplContentWithProperty(item.Key, item.Value);
                    }
                }
            }
            catch (Exception)
            {
            }


        }

        private void OnUnSelectedDeCommand(object obj)
        {
            SelectedChangedDeCommand(obj, false);
        }

        private async void OnDeleteItemCommand(object obj)
        {
            if (SelectedDeTemplate == null)
            {
                ShowErrorMsg("请先选中要重命名的模板", IconType.Warning);
                return;
            }
            if (WdMessageBox.AskYesNo("确定要删除这条数据吗？", "提示") != MessageBoxResult.Yes)
            {
                return;
            }
            try
            {
                await Api().DictDeDocTmplApi.Delete(SelectedDeTemplate.Id);
                // This list is the same instance held in the node's cache entry, so the cache
                // loses the item too.
                DeDocTemplateList.Remove(SelectedDeTemplate);

                // The property gets a new list instance, while the cache keeps the old instance,
                // which already lacks the item.
                DeDocTemplateList = new List<DictDeDocTmplModel>(DeDocTemplateList);
            }
            catch (Exception e)
            {
                ShowErrorMsg("数据元删除出错：" + e.Message, IconType.Warning);
            }

        }

        private async void OnRenameItemCommand(object obj)
        {
            if (SelectedDeTemplate == null)
            {
                ShowErrorMsg("请先选中要重命名的模板", IconType.Warning);
                return;
            }
            if (!DocSysParam.HospitalCode.Equals(SelectedDeTemplate.HospCode))
            {
                ShowErrorMsg("当前医院无法修改该数据！", IconType.Warning);
                return;
            }

            // The template is captured before the modal dialog opens.
            DictDeDocTmplModel de = SelectedDeTemplate;

            NormalEditFragment fragment = new NormalEditFragment();
            fragment.Model.Title = "编辑名称";
            fragment.Model.InputName = "模板名称：";
            fragment.Model.Name = de.Name;
            FragmentDialogWindow window = new FragmentDialogWindow(fragment, null);
            var b = window.ShowDialog();
            if (b != true)
            {
                return;
            }

            try
            {
                await Api().DictDeDocTmplApi.Update(new Dictionary<string, object>() { { "Id", de.Id }, { "Name", fragment.Model.Name } });
            }
            catch (Exception e)
            {
                ShowErrorMsg("模板名称更新失败：" + e.Message, IconType.Warning);
                return;
            }
            WdMessageBox.Alert("模板名称更新成功！", "提示");
            // The cached list for the current node is dropped so the reload picks up the new name
            // from the server.
            _DeDocTemplateListCache.Remove(SelectedElement?.Id ?? "");
            LoadDataElement(SelectedElement);
        }


        public override string GetParentModule()
        {
            return ParentModule;
        }

        /// <summary>
        /// 保存或更新模板
        /// </summary>
        public async Task SaveAsTemplate(DataElementType type, Dictionary<string, string> tmplData)
        {
            // Saving is refused for a node owned by another hospital. Templates are created under
            // type, which need not be the selected node.
            if (!DocSysParam.HospitalCode.Equals(type.HospCode))
            {
                ShowErrorMsg("当前医院无法修改该数据！", IconType.Warning);
                return;
            }
            // This local shadows the property, and null means a new template is created. Yes
            // updates the checked, selected template of this hospital, No falls through to create,
            // and Cancel aborts. If the selected template is not checked, no question is asked and
            // a new one is created.
            DictDeDocTmplModel SelectedDeTemplate = null;
            if (this.SelectedDeTemplate != null && this.SelectedDeTemplate.IsSelected && DocSysParam.HospitalCode.Equals(this.SelectedDeTemplate.HospCode))
            {
                MessageBoxResult result = MessageBox.Show("当前选中了" + this.SelectedDeTemplate.Name
                    + "，请问是否要更新？\r\n更新点击【Yes】,新建点击【No】", "询问", MessageBoxButton.YesNoCancel);
                if (result == MessageBoxResult.Cancel)
                {
                    return;
                }
                if (result == MessageBoxResult.Yes)
                {
                    SelectedDeTemplate = this.SelectedDeTemplate;
                }
            }
            if (SelectedDeTemplate != null)
            {
                // API exceptions here and in Add below are not caught, so they reach the caller.
                await Api().DictDeDocTmplApi.Edit(new Dictionary<string, object>()
                {
                    {"Id",SelectedDeTemplate.Id },
                    {"RefreshTime",DateTime.Now},
                    {"ContentJson",System.Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes( JsonConvert.SerializeObject(tmplData))) }
                }, false);
                // The stale content entry is removed so the next load fetches the new content.
                _DeContentCache.Remove(SelectedDeTemplate.Id);
            }
            else
            {
                NormalEditFragment fragment = new NormalEditFragment();
                fragment.Model.Title = "编辑名称";
                fragment.Model.InputName = "模板名称：";
                FragmentDialogWindow window = new FragmentDialogWindow(fragment, null);
                var b = window.ShowDialog();
                if (b != true)
                {
                    return;
                }
                string name = fragment.Model.Name;
                // The new Idx is the Idx of the last template in list order plus one, or 1 for an
                // empty list. For example, a last Idx of 4 gives 5.
                int num = 1;
                if (DeDocTemplateList != null && DeDocTemplateList.Any())
                {
                    num = DeDocTemplateList[DeDocTemplateList.Count - 1].Idx + 1;
                }

                long id = SnowflakeTool.NextId();
                await Api().DictDeDocTmplApi.Add(new Dictionary<string, object>(){
                    {"Name", fragment.Model.Name},
                    {"Code", "" },
                    {"Rank", DeType},
                    {"Type", "1"},
                    {"Id", id},
                    {"Pid", type.Id},
                    {"PyCode", PyWbCode.getPyCode(name, 9)},
                    {"WbCode", PyWbCode.getWbCode(name, 9)},
                    {"Idx", num},
                    {"InUsed", 1},
                    {"Remark", "1"},
                    {"RefreshTime", DateTime.Now},
                    {"HospCode", DocSysParam.HospitalCode},
                    {"ContentJson",System.Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes( JsonConvert.SerializeObject(tmplData))) }
                }, false);
            }
            // The node's cached list is dropped and reloaded. The reload is not awaited, so
            // SaveAsTemplate can finish before the list refreshes.
            _DeDocTemplateListCache.Remove(type.Id ?? "");
            WdMessageBox.Alert("模板保存成功！", "提示");
            LoadDataElement(type);

        }
    }
}
