/*
 * Drives a department maintenance screen. It loads every department record from the service and
 * links each one under its superior to build a tree beneath a root node it creates itself. When a
 * tree node is selected, it fetches that node's sub-departments and extension data, and the
 * SubDeptItem setter then fetches attribute rows. InitData must run first: it waits for the local
 * cache, fills the lookup lists and the BaseAtrrDatas checkbox set, and then starts the tree load.
 * The add and update commands share DeptInfo, IsAdd and DeptAttrServiceName, and the tree is
 * rebuilt from the service after a save or a copy.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Dynamic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Controls;
using System.Windows.Input;
using Renneza.Service.Client;
using RenneZa.Api.V2.His.Api;
using RenneZa.Common.Command;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.Controls.Component;
using RenneZa.His.Common;
using RenneZa.His.Common.HisCache;
using RenneZa.His.Models.Db;
using RenneZa.His.Models.View;
using RenneZa.His.WeiHu.Dialogs;

namespace RenneZa.His.WeiHu.Fragments
{
    /// <summary>
    /// 科室设置
    /// </summary>
    public class XinKeShiManageViewModel : ListViewModel<ExpandoObject>
    {
        /// <summary>
        /// Names of the base attributes the department under edit already has. CommandUpdate fills
        /// it, ClearXinKeShiSheZhiData empties it, and CommandSaveOrUpdate compares it with the
        /// checked boxes to decide whether attributes changed.
        /// </summary>
        private readonly List<string> DeptAttrServiceName = new List<string>();
        // 该科室是否可以操作房间设置
        private bool IsCanOptRoom;
        #region 结构
        //科室信息扩展----------------------
        internal Fragment Fragment { get; set; }
        // 科室缓存数据集
        private List<WDTreeItem> DataList { get; set; }
        // 科室树
        public ObservableCollection<WDTreeItem> TreeList
        {
            get { return (ObservableCollection<WDTreeItem>)GetValue(nameof(TreeList)); }
            set { SetValue(value, nameof(TreeList)); }
        }
        // 科室编辑的选中项
        public WDTreeItem SelItem { get { return (WDTreeItem)GetValue(nameof(SelItem)); } set { SetValue(value, nameof(SelItem)); } }


        /// <summary>
        /// 是否可以删除或修改，修改操作要在科室信息定义页面使用
        /// </summary>
        public bool CanRemoveOrUpdate { get { return GetBool(nameof(CanRemoveOrUpdate)); } set { SetBool(value, nameof(CanRemoveOrUpdate)); } }

        /// <summary>
        /// 是否可设置房间操作。
        /// </summary>
        public bool IsCanSetRoom { get { return GetBool(nameof(IsCanSetRoom)); } set { SetBool(value, nameof(IsCanSetRoom)); } }


        // 子科室数据集
        public ObservableCollection<GyDictDeptInfo> SubDeptDatas { get { return (ObservableCollection<GyDictDeptInfo>)GetValue(nameof(SubDeptDatas)); } set { SetValue(value, nameof(SubDeptDatas)); } }


        /// <summary>
        /// Setting this also loads the attribute rows of the new value, so LoadSubDeptData
        /// refreshes DeptAttrDatas just by assigning it.
        /// </summary>
        public GyDictDeptInfo SubDeptItem
        {
            get { return (GyDictDeptInfo)GetValue(nameof(SubDeptItem)); }
            set
            {
                SetValue(value, nameof(SubDeptItem));
                // The value is stored before LoadAttrData reads it, so the request uses the new
                // sub-department; a null value makes no request.
                LoadAttrData();
            }
        }


        /// <summary>
        /// Attribute rows of the chosen sub-department. OnItemSelected sets it to null before
        /// reloading, so rows of the previous department are not left on screen.
        /// </summary>
        public ObservableCollection<GyDictDeptAttr> DeptAttrDatas
        {
            get { return (ObservableCollection<GyDictDeptAttr>)GetValue(nameof(DeptAttrDatas)); }
            set { SetValue(value, nameof(DeptAttrDatas)); }
        }
        /// <summary>
        /// 基础科室属性
        /// </summary>
        public ObservableCollection<BaseDeptAtrrExt> BaseAtrrDatas
        {
            // Checkbox source in which each item's IsSelected marks a chosen attribute.
            // CommandUpdate sets the flags, ClearXinKeShiSheZhiData resets them and
            // CommandSaveOrUpdate reads them.
            get { return (ObservableCollection<BaseDeptAtrrExt>)GetValue(nameof(BaseAtrrDatas)); }
            set { SetValue(value, nameof(BaseAtrrDatas)); }
        }



        // 科室属性界面的选项卡切换
        public int TabSelectIndex { get { return GetInt(0, nameof(TabSelectIndex)); } set { SetValue(value, nameof(TabSelectIndex)); } }


        /// <summary>
        /// 科室设置界面的科室信息
        /// </summary>
        public GyDictDeptInfo DeptInfo { get { return (GyDictDeptInfo)GetValue(nameof(DeptInfo)); } set { SetValue(value, nameof(DeptInfo)); } }


        /// <summary>
        /// 科室扩展数据
        /// </summary>
        public DeptExtends DeptExt { get { return (DeptExtends)GetValue(nameof(DeptExt)); } set { SetValue(value, nameof(DeptExt)); } }


        /// <summary>
        /// 服务下拉框明细集合。
        /// </summary>
        public Dictionary<object, object> ServiceMap { get { return (Dictionary<object, object>)GetValue(nameof(ServiceMap)); } set { SetValue(value, nameof(ServiceMap)); } }


        /// <summary>
        /// 科室属性
        /// </summary>
        public Dictionary<object, object> DeptAttrMap { get { return (Dictionary<object, object>)GetValue(nameof(DeptAttrMap)); } set { SetValue(value, nameof(DeptAttrMap)); } }
        /// <summary>
        /// 来往单位信息
        /// </summary>
        public List<object> DeptComeDatas { get { return (List<object>)GetValue(nameof(DeptComeDatas)); } set { SetValue(value, nameof(DeptComeDatas)); } }

        /// <summary>
        /// 第三方科室数据集
        /// </summary>
        public List<object> ThirdDeptDatas { get { return (List<object>)GetValue(nameof(ThirdDeptDatas)); } set { SetValue(value, nameof(ThirdDeptDatas)); } }

        /// <summary>
        /// 国家医保科室数据集
        /// </summary>
        public List<object> CountryDeptDatas { get { return (List<object>)GetValue(nameof(CountryDeptDatas)); } set { SetValue(value, nameof(CountryDeptDatas)); } }


        /// <summary>
        /// 使用范围
        /// </summary>
        public String UseRange { get { return GetString(nameof(UseRange)); } set { SetValue(value, nameof(UseRange)); } }



        #endregion
        /// <summary>
        /// Constructor of this class.
        /// </summary>
        public XinKeShiManageViewModel()
        {
            // Only the tree collection exists after construction. BaseAtrrDatas and the lookup
            // lists stay null until InitData completes, so the clear, update and save paths need
            // InitData to have finished first.
            TreeList = new ObservableCollection<WDTreeItem>();
        }

        /// <summary>
        /// Async void, so callers cannot await it and every failure is caught here. The tree load
        /// is started at the end and runs on its own.
        /// </summary>
        public async void InitData()
        {
            #region 服务下拉框集合
            // Fixed code-to-label map for the service drop-down; the keys are strings, so a bound
            // value must be a string code to match.
            ServiceMap = new Dictionary<object, object>()
            {
                { "1","诊断" },{ "2","门诊收费" },
                { "3","住院记费" },{ "4","手术麻醉" }
            };
            #endregion
            try
            {
                Loading?.Show();
                // The cache must be ready before LoadGroupData reads from it further down.
                await HisLocalCacheUtil.WaitCacheLoaded(Loading);

                #region  第三方科室映射
                // The raw rows are stored as untyped objects for binding.
                var thirdDeptdatas = await ServiceRequestV2.Get("eisu/third-dept-map/all").RequestList();
                ThirdDeptDatas = thirdDeptdatas;
                #endregion

                #region 国家医保科室

                var CountryDept = await ServiceRequestV2.Get("eisu/gy-dict-dept-info/country_dept").RequestList();
                CountryDeptDatas = CountryDept;
                #endregion

                #region  基础科室属性（子科室属性复选框）
                // A single typed list, read from the "data" field, feeds both the name-to-remark
                // map and the checkbox collection.
                var basedeptAttrdatas = await ServiceRequestV2.Get("eisu/base-dept-atrr/all").RequestList<BaseDeptAtrrExt>("data");
                // ToDictionary throws on a duplicate or null Name. The catch then skips everything
                // that follows, including the tree load.
                DeptAttrMap = basedeptAttrdatas.ToDictionary(p => p.Name as object, v => v.Remark as object);
                BaseAtrrDatas = new ObservableCollection<BaseDeptAtrrExt>(basedeptAttrdatas);
                #endregion

                #region   来往单位

                // Read from the local cache under this group key; no request is made.
                DeptComeDatas = HisLocalCacheUtil.LoadGroupData("INTERESCOMPANY");

                #endregion


                //复制来往单位
                CommandCopy = new ActionCommand(SynchronizationData);
                // Stored once here; SetButtonEnable combines it with the current selection to
                // decide whether room setting is allowed.
                IsCanOptRoom = SysConstant.ControlKuFangType == 2;
                // Started after the lookups are filled; when it finishes it selects the root node.
                LoadKeShiTreeList();
            }
            catch (Exception ex)
            {
                WdWinUtils.Alert(Messager, "初始化数据失败!" + ex.Message, IconType.Warning, "SmartCaptain智能医生助手:温馨提示！");
            }
            finally
            {
                Loading?.Hide();
            }
        }

        /// <summary>
        /// 科室树的选择时的响应
        /// </summary>
        /// <param name="selItem">选中科室项</param>
        public void OnItemSelected(WDTreeItem selItem)
        {
            // A null selection is ignored and leaves the current state unchanged.
            if (selItem == null)
                return;
            // Room setting is switched off first, and SetButtonEnable turns it back on only when a
            // real department is selected.
            IsCanSetRoom = false;
            selItem.IsExpanded = true;
            selItem.IsSelected = true;
            SelItem = selItem;
            // Cleared so the previous department's attributes vanish before the new sub-department
            // list arrives.
            DeptAttrDatas = null;

            // Both loaders are async void and run at the same time; each one sets only its own
            // property when its request returns.
            LoadSubDeptData();
            LoadDeptExtendsData();

            SetButtonEnable(selItem);
        }



        /// <summary>
        /// 常规科室初始化
        /// </summary>
        public void ClearXinKeShiSheZhiData()
        {
            // Replaces DeptInfo with a new empty record. CommandAdd sets UsePlace on that record
            // afterwards, so this call must come first.
            DeptInfo = new GyDictDeptInfo();
            DeptAttrServiceName.Clear();
            // 清除基础科室属性
            BaseAtrrDatas.ToList().ForEach(p => p.IsSelected = false);
        }

        #region 属性
        /// <summary>
        /// Defaults to true, so the form stays in add mode until CommandUpdate sets it to false.
        /// </summary>
        public bool IsAdd { get { return GetBool(true, nameof(IsAdd)); } set { SetValue(value, nameof(IsAdd)); } }
        #endregion
        #region 方法
        private void SetButtonEnable(WDTreeItem selItem)
        {
            // The root node has an empty ID, so selecting it disables remove and update. Loaded
            // departments carry their numeric Id as the ID string.
            CanRemoveOrUpdate = !string.IsNullOrEmpty(selItem.ID);
            IsCanSetRoom = IsCanOptRoom && CanRemoveOrUpdate;

        }
        /// <summary>
        /// 格式化科室树显示文本
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        private string FormatTreeText(GyDictDeptInfo data)
        {
            // The flag markers are appended in a fixed order: fee, then drug, then medical.
            StringBuilder sb = new StringBuilder();
            if (data.Billing == 1)
            {
                sb.Append("[费]");
            }
            if (data.Receive == 1)
            {
                sb.Append("[药]");
            }
            if (data.MedicalTech == 1)
            {
                sb.Append("[医]");
            }

            // Concatenating with "" turns a null UsePlace into an empty string, which falls to the
            // "？" branch. For example, UsePlace 2 gives "组".
            string sType = data.UsePlace + "";
            if (sType.Equals("0"))
            {
                sType = "-";
            }
            else if (sType.Equals("1"))
            {
                sType = "科";
            }
            else if (sType.Equals("2"))
            {
                sType = "组";
            }
            else if (sType.Equals("3"))
            {
                sType = "病";
            }
            else if (sType.Equals("4"))
            {
                sType = "房";
            }
            else
            {
                sType = "？";
            }

            // Disabled departments get a "-停-" marker after the flags.
            string stop = "";
            if (!data.IsUse)
            {
                stop = "-停-";
            }
            // Pads with full-width spaces to 15 characters so that names line up; longer names are
            // kept whole. Example: Name "内科", UsePlace 1, Billing 1, IsUse false gives "内科" plus
            // 13 full-width spaces, then "[科][费]-停-" and four spaces.
            string name = data.Name.PadRight(15, '　');
            return name + "[" + sType + "]" + sb.ToString() + stop + "    ";
        }

        /// <summary>
        /// 构建科室树的树节点
        /// </summary>
        /// <param name="root"></param>
        private void BuildTreeData(WDTreeItem root)
        {
            // Children are the items whose PID equals this node's ID or its display Name. For the
            // root, whose ID is empty, this picks records with a null SuperiorDept, because a null
            // long? prints as an empty string. The recursion assumes the superior links contain no
            // cycle.
            List<WDTreeItem> list = DataList.FindAll(deb => string.Equals(deb.PID, root.ID) || string.Equals(deb.PID, root.Name));
            // Type becomes 1 when the node has children and 0 when it is a leaf, overriding the 1
            // set at creation.
            root.Type = list.Count > 0 ? 1 : 0;
            foreach (WDTreeItem deb in list)
            {
                if (deb != null)
                {
                    WDTreeItem wDTreeItem = deb;
                    BuildTreeData(wDTreeItem);
                }
                // Parent is set after the subtree below this child has been built.
                deb.Parent = root;
                root.Children.Add(deb);
            }
        }
        private WDTreeItem BuildRootTreeItem()
        {
            // The empty ID marks the root for both the child lookup and SetButtonEnable.
            return new WDTreeItem()
            {
                ID = "",
                Name = "末端ODS",
                Type = 1,
                IsExpanded = true,
            };
        }
        /// <summary>
        /// 加载科室树的数据
        /// </summary>
        private async void LoadKeShiTreeList()
        {
            try
            {
                Loading?.Show();
                // Fetches every department; the "data" field holds the list.
                List<GyDictDeptInfo> list = await ServiceRequestV2.Get("eisu/gy-dict-dept-info/all").RequestList<GyDictDeptInfo>("data");
                // A null list leaves the current tree untouched.
                if (list == null)
                {
                    Messager?.Warning("未拉取到科室数据！");
                    return;
                }

                List<WDTreeItem> wdlist = new List<WDTreeItem>();
                list.ForEach(item =>
                {
                    // Each record becomes one node. Its ID and PID are string forms of Id and
                    // SuperiorDept, and Data keeps the record itself for later edits.
                    wdlist.Add(new WDTreeItem()
                    {
                        ID = item.Id.ToString(),
                        PID = item.SuperiorDept.ToString(),
                        Name = FormatTreeText(item),
                        Type = 1,
                        Data = item,
                    });
                });
                // Replaced as a whole, so the tree is rebuilt only from this fetch.
                DataList = wdlist;
                WDTreeItem root = BuildRootTreeItem();
                BuildTreeData(root);
                // The tree always holds exactly one top-level item, the root.
                TreeList.Clear();
                TreeList.Add(root);
                // Selecting the root loads sub-departments for an empty ID and disables the edit
                // buttons.
                OnItemSelected(root);
            }
            catch (Exception ex)
            {
                Messager?.Warning("加载科室数据失败：" + ex.Message);
            }
            finally
            {
                Loading?.Hide();
            }
        }
        /// <summary>
        /// 加载子科室数据
        /// </summary>
        private async void LoadSubDeptData()
        {
            try
            {
                if (SelItem == null)
                {
                    return;
                }
                Loading?.Show();

                // Sends the selected node's ID, which is empty for the root.
                List<GyDictDeptInfo> list = await ServiceRequestV2.Get("eisu/gy-dict-dept-info/sub-dept").Arg("id", SelItem.ID).RequestList<GyDictDeptInfo>("data");

                // A null list makes the ObservableCollection constructor throw, and the catch
                // reports the error.
                SubDeptDatas = new ObservableCollection<GyDictDeptInfo>(list);
                if (list?.Count > 0)
                {
                    // Assigning the first row triggers the attribute load through the setter. With
                    // no rows, SubDeptItem keeps its previous value.
                    SubDeptItem = list[0];
                }
            }
            catch (Exception ex)
            {
                ShowErrorMsg(ex.Message, IconType.Warning);
            }
            finally
            {
                Loading?.Hide();
            }
        }

        /// <summary>
        /// 加载科室扩展数据
        /// </summary>
        private async void LoadDeptExtendsData()
        {
            try
            {
                // The root or no selection skips the request, so DeptExt keeps whatever it held
                // before.
                if (SelItem == null || string.IsNullOrEmpty(SelItem.ID))
                {
                    return;
                }
                DeptExtends deptExtend = await ServiceRequestV2.Get("eisu/dept-extends/dept-by-id").Arg("id", SelItem.ID).RequestOne<DeptExtends>("data");

                // With no stored record, a new one starts with begin and open dates of now and no
                // end date. Its Id stays at its default, which the save command treats as new.
                if (deptExtend == null)
                {
                    deptExtend = new DeptExtends();
                    deptExtend.BeginTime = DateTime.Now;
                    deptExtend.EndTime = null;
                    deptExtend.OpenDate = DateTime.Now;
                }
                DeptExt = deptExtend;
            }
            catch (Exception)
            {
                // Any failure leaves a blank record for the form.
                DeptExt = new DeptExtends();
            }
        }
        /// <summary>
        /// 加载科室属性数据
        /// </summary>
        private async void LoadAttrData()
        {
            // The sub-department is captured before the await, so the request uses the row
            // selected at call time.
            GyDictDeptInfo gyDeptInfo = SubDeptItem;
            if (gyDeptInfo == null)
            {
                return;
            }
            try
            {
                List<GyDictDeptAttr> datas = await ServiceRequestV2.Get("eisu/gy-dict-dept-attr/atrr-by-id").Arg("id", gyDeptInfo.Id.ToString()).RequestList<GyDictDeptAttr>("data");

                DeptAttrDatas = new ObservableCollection<GyDictDeptAttr>(datas);
            }
            catch (Exception ex)
            {
                ShowErrorMsg(ex.Message, IconType.Warning);
            }
        }

        #endregion

        #region 命令

        public ICommand CommandRefresh { get { return (ICommand)GetValue(nameof(CommandRefresh)); } set { SetValue(value, nameof(CommandRefresh)); } }
        /// <summary>
        /// Assigned in InitData to start the copy flow.
        /// </summary>
        public ICommand CommandCopy { get { return (ICommand)GetValue(nameof(CommandCopy)); } set { SetValue(value, nameof(CommandCopy)); } }
        /// <summary>
        /// 添加新科室命令
        /// </summary>
        public ICommand CommandAdd
        {
            get
            {
                // Each read of the property builds a new command.
                return new ActionCommand(obj =>
                {
                    // Tab 1 is the edit form.
                    TabSelectIndex = 1;
                    IsAdd = true;
                    // Must run before UsePlace is set, because it replaces DeptInfo.
                    ClearXinKeShiSheZhiData();
                    UseRange = "科";
                    DeptInfo.UsePlace = 0;
                });
            }
        }
        /// <summary>
        /// 修改科室命令
        /// </summary>
        public ICommand CommandUpdate
        {
            get
            {
                return new ActionCommand(async (query) =>
                {
                    try
                    {
                        WDTreeItem selItem = SelItem;
                        if (selItem == null)
                        {
                            return;
                        }
                        Loading?.Show();

                        // DeptInfo becomes the same object as the node's Data, so edits in the
                        // form change that record in memory before saving.
                        GyDictDeptInfo info = (GyDictDeptInfo)selItem.Data;
                        // Null when UsePlace is null.
                        UseRange = info.UsePlace?.ToString();
                        DeptInfo = info;
                        DeptAttrServiceName.Clear();

                        // Loads the department's attributes by the node ID to mark the checkboxes.
                        List<GyDictDeptAttr> datas = await ServiceRequestV2.Get("eisu/gy-dict-dept-attr/atrr-by-id").Arg("id", selItem.ID).RequestList<GyDictDeptAttr>("data");

                        // A base attribute is checked when a fetched row has the same Name, and
                        // each matched name is recorded for the change check at save time. A
                        // fetched row with a null Name throws.
                        BaseAtrrDatas.ToList().ForEach(item =>
                        {
                            GyDictDeptAttr attr = datas.FirstOrDefault(a => a.Name.Equals(item.Name));
                            if (attr != null)
                            {
                                DeptAttrServiceName.Add(attr.Name);
                                item.IsSelected = true;
                                return;
                            }
                            item.IsSelected = false;
                        });
                        // Switches to the edit tab in update mode.
                        TabSelectIndex = 1;
                        IsAdd = false;
                    }
                    catch (Exception eb)
                    {
                        WdWinUtils.Alert(Messager, eb.Message, IconType.Warning, "SmartCaptain智能医生助手:温馨提示！");
                    }
                    finally
                    {
                        Loading?.Hide();
                    }
                });
            }
        }
        /// <summary>
        /// 删除科室(数据库层面删除，谨慎操作。)
        /// </summary>
        public ICommand CommandDel
        {
            get
            {
                return new ActionCommand(async (query) =>
                {
                    // A department that still has child nodes in the tree cannot be removed.
                    if (SelItem.Children?.Count > 0)
                    {
                        WdWinUtils.Alert("该科室存在子科室，不能删除", "SmartCaptain智能医生助手:删除");
                        return;
                    }

                    if (WdWinUtils.AlertConfirm("确定删除该科室吗？", "SmartCaptain智能医生助手:删除"))
                    {
                        return;
                    }
                    try
                    {
                        // Sends the selected ID as the "id" field.
                        await ServiceRequestV2.Post("eisu/gy-dict-dept-info/remove").Add("id", SelItem.ID, false).RequestAsync("", true, 1);
                        Messager?.Success("SmartCaptain智能医生助手:删除成功！");
                        // Rebuilds the tree through the refresh command after a successful
                        // removal.
                        CommandRefresh.Execute(null);
                    }
                    catch (Exception eb)
                    {
                        ShowErrorMsg("删除失败！" + eb.Message, IconType.Warning);
                    }
                });
            }
        }

        /// <summary>
        /// 保存或是修改。保存的时候要看科室保存还是修改。科室扩展表的也保存一下。
        /// </summary>
        public ICommand CommandSaveOrUpdate
        {
            get
            {
                return new ActionCommand(async (query) =>
                {

                    // Checks name, code and YbCode in that order, and the first empty one stops
                    // the save.
                    GyDictDeptInfo info = DeptInfo;
                    if (string.IsNullOrEmpty(info.Name))
                    {
                        WdWinUtils.Alert(Messager, "SmartCaptain智能医生助手:科室名不能为空！", IconType.Warning, "SmartCaptain智能医生助手:温馨提示！");
                        return;
                    }
                    if (string.IsNullOrEmpty(info.Code))
                    {
                        WdWinUtils.Alert(Messager, "SmartCaptain智能医生助手:科室编码不能为空！", IconType.Warning, "SmartCaptain智能医生助手:温馨提示！");
                        return;
                    }
                    if (string.IsNullOrEmpty(info.YbCode))
                    {
                        WdWinUtils.Alert(Messager, "SmartCaptain智能医生助手:医保类别编码不能为空！", IconType.Warning, "SmartCaptain智能医生助手:温馨提示！");
                        return;
                    }

                    // Attributes count as changed when the number of checked boxes differs from
                    // the stored names, or when any checked name is not stored. Example: stored
                    // A,B and checked A,C give equal counts, but C is missing, so the flag becomes
                    // true.
                    bool isUpdateAttr = false;

                    List<(string Name, long? Service)> list = BaseAtrrDatas.ToList()
                        .FindAll(a => a.IsSelected)
                        .Select(a => (a.Name, a.Service))
                        .ToList();
                    if (list.Count != DeptAttrServiceName.Count)
                    {
                        isUpdateAttr = true;
                    }
                    else
                    {
                        foreach ((string Name, long? Service) s in list)
                        {
                            if (!DeptAttrServiceName.Contains(s.Name))
                            {
                                isUpdateAttr = true;
                                break;
                            }
                        }
                    }
                    // Department and attributes go out together in one JSON request.
                    ServiceRequestV2 request = ServiceRequestV2.Post("eisu/gy-dict-dept-attr/atrr")
                        .Json();

                    if (isUpdateAttr)
                    {
                        request.Add("datas", list);
                    }
                    else
                    {
                        // An empty list is sent when the selection is unchanged.
                        request.Add("datas", new List<object>());
                    }

                    WDTreeItem item = SelItem;
                    // Only a new department gets a parent. It goes under the selected node, and
                    // the root, whose Data is null, makes it top-level with grade 0.
                    if (IsAdd)
                    {
                        if (item == null || item.Data == null)
                        {
                            info.SuperiorDept = null;
                            info.Grade = 0;
                        }
                        else
                        {
                            // Non-root IDs are numeric strings, so the parse succeeds for them.
                            info.SuperiorDept = long.Parse(item.ID);
                            GyDictDeptInfo gyDeptInfo = (GyDictDeptInfo)item.Data;
                            // The child's grade is the parent's grade plus one; a parent with
                            // grade 0 gives 1. Example: parent grade 2 gives 3.
                            info.Grade = gyDeptInfo.Grade > 0 ? gyDeptInfo.Grade + 1 : 1;
                        }
                    }
                    //保存科室以及属性
                    try
                    {
                        request.Add("info", info, true);
                        // The returned id is not used; the tree reload that follows picks up the
                        // change.
                        await request.RequestOne<long>("data");

                        WdWinUtils.Alert(Messager, IsAdd ? "SmartCaptain智能医生助手：操作成功!" : "SmartCaptain智能医生助手:更新成功！", IconType.Info, "SmartCaptain智能医生助手:温馨提示！");
                        //保存之后刷新科室列表。
                        LoadKeShiTreeList();
                        // Resets the form to an empty add state on the list tab.
                        ClearXinKeShiSheZhiData();
                        TabSelectIndex = 0;
                        IsAdd = true;
                    }
                    catch (Exception eb)
                    {
                        ShowErrorMsg("保存失败：" + eb.Message, IconType.Warning);
                    }
                });
            }
        }
        /// <summary>
        /// 保存科室扩展
        /// </summary>
        public ICommand CommandSaveDeptExtends
        {
            get
            {
                return new ActionCommand(async (query) =>
                {

                    try
                    {
                        WDTreeItem item = SelItem;
                        if (item == null)
                        {
                            return;
                        }

                        DeptExtends deptExt = DeptExt;
                        // Id 0 marks a record not saved before, so it is tied to the selected
                        // department; existing records keep their DeptId.
                        if (deptExt.Id == 0)
                        {
                            deptExt.DeptId = long.Parse(item.ID);
                        }

                        // The bed count may be empty, but when present it must parse as an int.
                        if (!string.IsNullOrEmpty(deptExt.YbBedCount) && !int.TryParse(deptExt.YbBedCount, out _))
                        {
                            WdWinUtils.Alert("医保床位数必须是数字", "SmartCaptain智能医生助手:温馨提示！");
                            return;
                        }

                        // Posts the extension fields as JSON and reads the resulting id from
                        // "data".
                        long id = await ServiceRequestV2.Post("eisu/dept-extends/save-update")
                            .Json()
                            .AddDataValues(DeptExt, true, false)
                            .RequestOne<long>("data");
                        // Keeping the returned id makes the next save target the same record.
                        DeptExt.Id = id;
                        WdWinUtils.Alert("保存成功！", "SmartCaptain智能医生助手:温馨提示！");
                    }
                    catch (Exception eb)
                    {
                        WdWinUtils.Alert(eb.Message, "SmartCaptain智能医生助手:温馨提示！");
                    }

                });
            }
        }

        /// <summary>
        /// 返回按钮
        /// </summary>
        public ICommand CommandBack
        {
            get
            {
                return new ActionCommand((query) =>
                {
                    // In update mode the user must confirm before the edit is dropped and the form
                    // returns to add mode.
                    if (!IsAdd)
                    {
                        if (WdWinUtils.WinConfirm("当前是修改科室信息标签,是否返回至科室信息新增标签？", "提示"))
                        {
                            ClearXinKeShiSheZhiData();
                            IsAdd = true;
                            TabSelectIndex = 0;
                        }
                    }
                    else
                    {
                        TabSelectIndex = 0;
                    }
                });
            }
        }

        public ICommand RadioChangeCommand
        {
            get
            {
                return new ActionCommand((query) =>
                {
                    // The parameter is expected to be a RadioButton whose Tag holds a numeric
                    // string.
                    RadioButton radioButton = query as RadioButton;
                    String tag = radioButton.Tag.ToString();
                    // Only buttons in the "useRange" group change the usage place.
                    if (radioButton.GroupName == "useRange")
                    {
                        UseRange = tag;
                        // A non-numeric tag makes int.Parse throw.
                        DeptInfo.UsePlace = int.Parse(tag);
                    }
                });
            }
        }
        /// <summary>
        /// 刷新
        /// </summary>
        public void OnRefreshData(object obj)
        {
            // Refresh only rebuilds the tree; the edit form keeps its contents.
            this.LoadKeShiTreeList();
        }


        /// <summary>
        /// 复制数据
        /// </summary>
        public async void SynchronizationData(object obj)
        {

            // The hospital list feeds the search panel for choosing the copy source.
            List<object> hospitals = await GyDictHospitalInfoApi.Hospitals();
            FindSearchBoxPanel findSearchBoxPanel = new FindSearchBoxPanel("医疗机构名称", "科室信息管理复制")
            {
                Items = hospitals,
                ActionTask = async (rowData) =>
                {
                    string url = "eisu/gy-dict-dept-info/cp-dept";
                    // Reads Id from the chosen row dynamically and posts it as "hosid".
                    await ServiceRequestV2.Post(url).Add("hosid", (rowData as dynamic).Id).RequestAsync();
                    // Reloads the tree so the copied departments appear.
                    LoadKeShiTreeList();
                },
            };

            // Pushed onto the parent fragment's stack, so Fragment must have been set before this
            // runs.
            Fragment.ParentFragment.FragmentStackPush(new FragmentHolder(findSearchBoxPanel, false));

        }
        /// <summary>
        /// 禁用自动处理药房按钮的命令
        /// </summary>
        public ICommand CanHandleStoreCommand
        {
            get
            {
                return new ActionCommand((query) =>
                {
                    // Users outside the configured store-control mode are stopped with a warning.
                    if (!SysConstant.IsControlKuFang)
                    {
                        WdWinUtils.Alert("非药房药库用户，请屏蔽该菜单！", "SmartCaptain智能医生助手:非药房药库用户");
                        return;
                    }


                    if (SelItem == null)
                    {
                        Messager?.Warning("请先选择科室");
                        return;
                    }


                    WDTreeItem selItem = this.SelItem;
                    if (null == selItem)
                        return;

                    // Opens the store settings for the selected department's Id, passing the mode
                    // value 2.
                    SetOperationStoreHouseFragment win =
               new SetOperationStoreHouseFragment(
                   (((GyDictDeptInfo)selItem.Data).Id),
                   2);
                    win.Model.Title = "设置禁用药房复制";
                    // Pushed onto this fragment's own stack, unlike the copy panel.
                    this.Fragment.FragmentStackPush(new FragmentHolder(win, false));
                });
            }
        }

        #endregion

    }

}
