using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using RenneZa.Api.V2.Emr.Api;
using RenneZa.Api.V2.Emr.Api.Auto;
using RenneZa.Common.Command;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.DocView.Fragments;
using RenneZa.Emr.Main.Model;
using RenneZa.Emr.Models.Db;
using RenneZa.His.Common;

namespace RenneZa.Emr.Main.Fragments.BingLiSystemSettings
{
    /// <summary>
    /// View model for the data-element dictionary editor. Every loaded row is kept in the flat
    /// DEList, and the folder tree shown in the view is built from that list.
    /// </summary>
    public class XuanZheElementMgrFragmentVM : ModalViewModel
    {
        /// <summary>
        /// Flat list of every loaded folder and element. Search runs over this list rather than the
        /// tree, so a match is found at any depth.
        /// </summary>
        private List<DataElementBase> DEList;

        public XuanZheElementMgrFragmentVM()
        {
            // Going through the IsSQL setter also sets IsNotSQL to true, so both bound flags start
            // out consistent.
            IsSQL = false;
            StandardCodeList = new List<string>()
            {
                "临床医学（ICD-10）",
                "中医学",
                "卫生信息（WS 445）"
            };


            ElementList = new ObservableCollection<DataElementBase>();
            SearchCommand = new ActionCommand(OnSearchCommand);

            AddDataElementCommand = new ActionCommand(OnAddDataElementCommand);
            UpdateCommmand = new ActionCommand(OnUpdateDataElementCommand);
            RemoveItemCommmand = new ActionCommand(OnRemoveItemCommmand);
            MoveItemUpCommmand = new ActionCommand(OnMoveItemUpCommmand);
            MoveItemDownCommand = new ActionCommand(OnMoveItemDownCommand);
            RefreshCommand = new ActionCommand(OnRefreshCommand);
            DeleteCommand = new ActionCommand(OnDeleteCommand);
        }


        public ICommand AddTypeCommand { get => (ICommand)GetValue(); set => SetValue(value); }

        public ICommand UpdateTypeTitleCommand { get => (ICommand)GetValue(); set => SetValue(value); }

        public ICommand AddDataElementCommand { get => (ICommand)GetValue(); set => SetValue(value); }
        public ICommand DeleteCommand { get => (ICommand)GetValue(); set => SetValue(value); }
        public ICommand UpdateCommmand { get => (ICommand)GetValue(); set => SetValue(value); }

        public ICommand AddItemCommmand { get => (ICommand)GetValue(); set => SetValue(value); }

        public ICommand RemoveItemCommmand { get => (ICommand)GetValue(); set => SetValue(value); }

        public ICommand MoveItemUpCommmand { get => (ICommand)GetValue(); set => SetValue(value); }

        public ICommand MoveItemDownCommand { get => (ICommand)GetValue(); set => SetValue(value); }

        /// <summary>
        /// 搜索框回车
        /// </summary>
        public ICommand SearchCommand { get => (ICommand)GetValue(); set => SetValue(value); }
        public ICommand RefreshCommand { get => (ICommand)GetValue(); set => SetValue(value); }


        /// <summary>
        /// 关键字
        /// </summary>
        public String Keywords { get => (String)GetValue(); set => SetValue(value); }

        public ObservableCollection<DataElementBase> ElementList { get => (ObservableCollection<DataElementBase>)GetValue(); set => SetValue(value); }

        public DataElementBase SelectedElement
        {
            get
            {
                return (DataElementBase)GetValue();
            }
            set
            {

                SetValue(value);
                // SelectedDataElement is cleared on every selection and set again only for
                // elements. Folders leave it null, and the update command then does nothing.
                SelectedDataElement = null;
                if (value is DataElement)
                {
                    SelectedDataElement = value as DataElement;
                }
            }

        }

        public DataElement SelectedDataElement { get => (DataElement)GetValue(); set => SetValue(value); }


        /// <summary>
        /// 类型路径
        /// </summary>
        public String TypePath { get => (String)GetValue(); set => SetValue(value); }

        public Boolean IsSQL
        {
            get
            {

                return GetBool();

            }
            set
            {

                SetValue(value);
                // IsNotSQL is always the inverse of IsSQL. Set it only through IsSQL, or the two
                // flags drift apart.
                IsNotSQL = !value;
            }
        }

        public Boolean IsNotSQL
        {
            get
            {

                return (Boolean)GetValue();

            }
            set
            {

                SetValue(value);
            }
        }
        public List<DataElementItem> DataElementItems { get => (List<DataElementItem>)GetValue(); set => SetValue(value); }
        public DataElementItem SelectedDataElementItem { get => (DataElementItem)GetValue(); set => SetValue(value); }
        public List<String> StandardCodeList { get => (List<String>)GetValue(); set => SetValue(value); }

        /// <summary>
        /// 加载数据
        /// </summary>
        public async void LoadData(String hospCode = "")
        {
            try
            {
                WaitMessage = "正在获取项目列表";

                // Despite its name, count is the list of rows. A row with Type 0 is a folder, and
                // any other value is cast to DataElementTypeEnum.
                var count = await DictDeListApi.List(hospCode);
                DEList = new List<DataElementBase>();
                for (int i = 0; i < count.Count; i++)
                {
                    var map = count[i];
                    if (map.Type == 0)
                    {
                        DataElementType type = new DataElementType();

                        type.Name = map.Name;
                        type.Id = map.Id.ToString();
                        type.PId = map.Pid.ToString();
                        type.HospCode = map.HospCode;
                        DEList.Add(type);
                    }
                    else
                    {
                        DataElement type = new DataElement();
                        type.Name = map.Name;
                        type.Id = map.Id.ToString();
                        type.PId = map.Pid.ToString();
                        type.HospCode = map.HospCode;
                        type.Type = (DataElementTypeEnum)map.Type;
                        DEList.Add(type);
                    }

                }
                // The tree hangs from this fixed root id. Only rows whose Pid chain reaches it
                // show in the tree, though all rows stay in DEList.
                DataElementType root = new DataElementType { Id = "54a0589a125ac71487bf59f3bdee6ee7" };
                BuildTree(root);

                // The collection currently bound to the view is emptied before the property is
                // pointed at the new root's children.
                ElementList.Clear();
                ElementList = root.Children;

                Message = "查询数据成功，数量：" + count.Count;
                MessageLevel = IconType.Info;
            }
            catch (Exception ex)
            {
                Message = "获取页面设置列表失败：" + ex.Message;
                MessageLevel = IconType.Error;
            }
            finally
            {
                WaitMessage = null;
            }
        }

        /// <summary>
        /// 构建树
        /// </summary>
        /// <param name="root"></param>
        private void BuildTree(DataElementType root)
        {
            // Rows must not form a parent cycle. A folder whose PId leads back to itself would
            // recurse without end. Children keep the order the API returned.
            List<DataElementBase> list = DEList.FindAll(deb => deb.PId.Equals(root.Id));
            foreach (DataElementBase item in list)
            {

                if (item is DataElementType)
                {
                    // A folder's subtree is filled before the folder is attached to its parent.
                    BuildTree((DataElementType)item);
                }
                // Parent links are what BuildTypePath and the delete command use to walk upward.
                item.Parent = root;
                root.Children.Add(item);
            }
        }
        /// <summary>
        /// 搜索
        /// </summary>
        /// <param name="obj"></param>
        public void OnSearchCommand(Object obj)
        {
            FindDateElement();
        }

        public void FindDateElement()
        {
            if (!String.IsNullOrEmpty(Keywords))
            {
                // Only the first match in load order is taken, using a case-sensitive substring
                // test. Repeating the same search selects the same element again.
                DataElementBase de = DEList?.Find(item => item.Name.Contains(Keywords));
                if (de != null)
                {
                    // Only the matched node is expanded, not its ancestors.
                    de.IsExpanded = true;
                    SelectElement(de);
                }
            }
        }

        /// <summary>
        /// 选中
        /// </summary>
        /// <param name="element"></param>
        public void SelectElement(DataElementBase element)
        {
            SelectedElement = element;
            // The path must be cleared first, because BuildTypePath prepends to it.
            TypePath = "";
            if (element != null)
            {
                element.IsSelected = true;
                BuildTypePath(element);
            }

            // This also runs for null and for folders. Both fall into the else branch, which
            // clears IsSQL and the item list.
            LoadDataElement(element);


        }

        /// <summary>
        /// 加载数据元
        /// </summary>
        /// <param name="element"></param>
        private async void LoadDataElement(DataElementBase element)
        {
            try
            {
                if (element is DataElement type)
                {
                    var de = await DictDeListAutoApi.Get(type.Id);
                    type.StandardCode = de.StandardCode;
                    type.Code = de.Code;
                    type.Remark = de.Remark;
                    type.SQLScript = de.Script;
                    // ScriptType 1 marks the script as SQL, and any other value is treated as not
                    // SQL.
                    IsSQL = de.ScriptType == 1;
                    // This call is not awaited. The items arrive after this method has returned.
                    LoadDataElementItem(type);
                }
                else
                {
                    IsSQL = false;
                    DataElementItems = null;
                }

            }
            catch (Exception ex)
            {
                Message = "获取项目详情失败：" + ex.Message;
                MessageLevel = IconType.Error;
            }
        }

        /// <summary>
        /// 加载数据词
        /// </summary>
        /// <param name="de"></param>
        private async void LoadDataElementItem(DataElement de)
        {
            try
            {
            // 获取下拉列表
            var list = await DictDeListItemApi.List(de.Id);
            // An empty result sets the list to null rather than to an empty list.
            if (list != null && list.Count > 0)
            {

                List<DataElementItem> temp = new List<DataElementItem>();
                foreach (var map in list)
                {
                    DataElementItem item = new DataElementItem();
                    item.Name = map.ItemValue;
                    // Idx and DeId are kept as strings because they are passed back unchanged as
                    // keys to Delete and Move.
                    item.Idx = map.Idx.ToString();
                    item.DeId = map.DeId.ToString();
                    temp.Add(item);
                }
                DataElementItems = temp;
            }
            else
            {
                DataElementItems = null;
            }
            }
            catch (Exception ex)
            {
                Message = "获取项目详情失败：" + ex.Message;
                MessageLevel = IconType.Error;
            }
        }

        /// <summary>
        /// 构建类型路径
        /// </summary>
        /// <param name="element"></param>
        private void BuildTypePath(DataElementBase element)
        {

            if (element is DataElementType)
            {

                // Each folder name is prepended while walking up to the root. For folder A
                // containing folder B containing element E, the path is "A>B>". The element's own
                // name is not included, and the path ends with ">".
                TypePath = element.Name + ">" + TypePath;
            }

            if (element.Parent != null)
            {
                BuildTypePath(element.Parent);
            }
        }

        /// <summary>
        /// 新增数据元
        /// </summary>
        /// <param name="obj"></param>
        private void OnAddDataElementCommand(Object obj)
        {

        }

        private async void OnUpdateDataElementCommand(object obj)
        {
            try
            {
                if (SelectedDataElement == null)
                {
                    return;
                }

                var param = new Dictionary<string, object>();
                param["Name"] = SelectedDataElement.Name;
                param["Id"] = SelectedDataElement.Id;
                param["Type"] = (int)SelectedDataElement.Type;
                // The script type saved comes from the IsSQL toggle, not from the element object.
                param["ScriptType"] = IsSQL ? 1 : 0;
                param["Script"] = SelectedDataElement.SQLScript;
                param["Remark"] = SelectedDataElement.Remark;
                param["Code"] = SelectedDataElement.Code;
                param["StandardCode"] = SelectedDataElement.StandardCode;
                // SelectedElement and SelectedDataElement are the same object here, because the
                // SelectedElement setter keeps them paired.
                await DictDeListApi.Update(long.Parse(SelectedElement.Id), param);

                Message = "更新成功";

            }
            catch (Exception ex)
            {
                Message = "保存数据元失败：" + ex.Message;
                MessageLevel = IconType.Error;
            }
        }

        public async void AddDataElementItem(EditDataElementItemFragmentVM item)
        {
            try
            {
                await DictDeListItemAutoApi.Insert(new DictDeListItem
                {
                    Idx = 0,
                    // 数据词
                    DeId = long.Parse(SelectedElement.Id),
                    // 数据词类型值
                    ItemValue = item.Name

                });

                Message = "新增成功";

                // The item list is reloaded so the view shows the server's order and Idx values,
                // not the 0 sent above.
                LoadDataElementItem(SelectedDataElement);
            }
            catch (Exception ex)
            {
                Message = "新增数据词类型项失败：" + ex.Message;
                MessageLevel = IconType.Error;
            }
        }

        private async void OnRemoveItemCommmand(object obj)
        {
            if (SelectedDataElementItem == null)
            {
                Message = "请选中需要删除的数据项";
                MessageLevel = IconType.Warning;
                return;
            }
            MessageBoxResult result = MessageBox.Show($"确定删除选中项？", "删除提示", MessageBoxButton.YesNo);
            if (result != MessageBoxResult.Yes)
            {
                return;
            }
            try
            {
                await DictDeListItemApi.Delete(SelectedDataElementItem.DeId, SelectedDataElementItem.Idx);

                Message = "删除成功";
                MessageLevel = IconType.Warning;
                LoadDataElementItem(SelectedDataElement);
            }
            catch (Exception ex)
            {
                Message = "删除数据类型项失败：" + ex.Message;
                MessageLevel = IconType.Error;
            }
        }
        /// <summary>
        /// 上移
        /// </summary>
        /// <param name="obj"></param>
        private void OnMoveItemUpCommmand(object obj)
        {
            // Moving up is allowed only when the item is not already first.
            if (SelectedDataElementItem != null && DataElementItems.IndexOf(SelectedDataElementItem) > 0)
            {
                var index = DataElementItems.IndexOf(SelectedDataElementItem);
                // From and to are Idx values, not list positions. The neighbour's Idx is sent as
                // the target.
                MoveDataElementItem(SelectedDataElementItem, SelectedDataElementItem.Idx, DataElementItems[index - 1].Idx);
            }

        }
        /// <summary>
        /// 下移
        /// </summary>
        /// <param name="obj"></param>
        private void OnMoveItemDownCommand(object obj)
        {
            // Moving down is allowed only when the item is not already last.
            if (SelectedDataElementItem != null && DataElementItems.IndexOf(SelectedDataElementItem) < (DataElementItems.Count - 1))
            {
                var index = DataElementItems.IndexOf(SelectedDataElementItem);
                MoveDataElementItem(SelectedDataElementItem, SelectedDataElementItem.Idx, DataElementItems[index + 1].Idx);
            }
        }

        private async void MoveDataElementItem(DataElementItem element, String from, String to)
        {
            try
            {
                await DictDeListItemApi.Move(element.DeId, from, to);
                Message = "移动成功";

                LoadDataElementItem(SelectedDataElement);
            }
            catch (Exception ex)
            {
                Message = "数据类型项下移动失败：" + ex.Message;
                MessageLevel = IconType.Error;
            }
        }


        /// <summary>
        /// 新增类型
        /// </summary>
        /// <param name="model"></param>
        internal async void AddType(NormalEditFragmentVM model)
        {
            try
            {


                // The new folder goes under the selected folder. With an element or nothing
                // selected, Pid becomes 0.
                DataElementType type = null;
                if (SelectedElement is DataElementType)
                {
                    type = SelectedElement as DataElementType;
                }
                await DictDeListAutoApi.Insert(new RenneZa.Emr.Models.Db.DictDeList
                {
                    Id = SnowflakeTool.NextId(),
                    Pid = type != null ? long.Parse(type.Id) : 0,
                    Name = model.Name,
                    PyCode = PyWbCode.getPyCode(model.Name),
                    WbCode = PyWbCode.getWbCode(model.Name),
                    Idx = 0,
                    Type = 0,
                    ScriptType = 0,
                    IsEnable = true,
                    HospCode = RenneZa.His.Common.His.his.HospitalCode
                });

                Message = "新增成功";

                // A full reload is done so the new folder appears in the tree.
                LoadData(RenneZa.His.Common.His.his.HospitalCode);
            }
            catch (Exception ex)
            {
                Message = "新增类型失败：" + ex.Message;
                MessageLevel = IconType.Error;
            }
        }

        private void OnRefreshCommand(object obj)
        {
            LoadData(RenneZa.His.Common.His.his.HospitalCode);
        }
        /// <summary>
        /// 更新类型
        /// </summary>
        /// <param name="model"></param>
        internal async void UpdateType(DataElementType type, NormalEditFragmentVM model)
        {
            try
            {
                var param = new Dictionary<string, object>();
                param["Name"] = model.Name;

                await DictDeListApi.Update(long.Parse(type.Id), param);

                Message = "更新项目名称成功";
                // The node is renamed locally only after the server update has succeeded. The path
                // is then rebuilt from the renamed folder.
                type.Name = model.Name;
                TypePath = "";
                BuildTypePath(type);
            }
            catch (Exception ex)
            {
                Message = "新增数据元失败：" + ex.Message;
                MessageLevel = IconType.Error;
            }
        }

        /// <summary>
        /// 新增数据元
        /// </summary>
        /// <param name="type"></param>
        /// <param name="model"></param>
        internal async void AddDataElement(DataElementType type, DataElement model)
        {
            try
            {
                // New elements are always created as single-choice.
                model.Type = DataElementTypeEnum.单选;
                var entity = new RenneZa.Emr.Models.Db.DictDeList
                {
                    Id = SnowflakeTool.NextId(),
                    Pid = long.Parse(type.Id),
                    Name = model.Name,
                    Type = (int)model.Type,
                    PyCode = PyWbCode.getPyCode(model.Name),
                    WbCode = PyWbCode.getWbCode(model.Name),
                    Idx = type.Children.Count,
                    ScriptType = 0,
                    IsEnable = true,
                    Remark = model.Remark,
                    Code = model.Code,
                    StandardCode = model.StandardCode,
                    HospCode = RenneZa.His.Common.His.his.HospitalCode

                };
                await DictDeListAutoApi.Insert(entity);

                Message = "新增成功";

                // The generated id is copied to the node so it can be updated or deleted without a
                // reload.
                model.Id = entity.Id.ToString();
                type.Children.Add(model);
                model.Parent = type;
                SelectElement(model);

            }
            catch (Exception ex)
            {
                Message = "新增数据元失败：" + ex.Message;
                MessageLevel = IconType.Error;
            }
        }

        private async void OnDeleteCommand(object obj)
        {
            if (SelectedElement == null)
            {
                Message = "请选中需要删除的项目";
                MessageLevel = IconType.Warning;
                return;
            }
            if (SelectedElement is DataElementType type)
            {
                // A folder that still has loaded children is refused. Only the children in the
                // local tree are counted.
                if (type.Children.Count > 0)
                {
                    ShowErrorMsg("文件夹不空不能删除", IconType.Warning);
                    return;
                }
            }
            MessageBoxResult result = MessageBox.Show($"确定删除选中项，" + SelectedElement.Name, "删除提示", MessageBoxButton.YesNo);
            if (result != MessageBoxResult.Yes)
            {
                return;
            }
            try
            {
                // Deletion only sets IsEnable to 0, so the row remains on the server.
                await DictDeListApi.Update(long.Parse(SelectedElement.Id), new Dictionary<string, object>() { { "IsEnable", 0 } });

                Message = "删除成功";

                // The node is removed only from its parent's children, and the selection is kept.
                if (SelectedElement.Parent != null)
                {
                    (SelectedElement.Parent as DataElementType).Children.Remove(SelectedElement);
                }
                else
                {
                    ElementList.Remove(SelectedElement);
                    DEList.Remove(SelectedElement);
                    SelectedElement = null;
                }
            }
            catch (Exception ex)
            {
                Message = "删除数据元失败：" + ex.Message;
                MessageLevel = IconType.Error;
            }
        }
    }
}
