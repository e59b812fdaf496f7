/*
 * Backs a screen that links lab equipment to test groups, with a hospital mode and a base mode
 * chosen by IsHospital. InitDatas must run first: it loads the lookup dictionaries, sets the group
 * page size and creates the commands. LoadEquipmentDatas fetches a page of equipment and selects
 * the first row, and that selection's setter loads the equipment's linked groups and the first
 * page of candidate groups. The add, delete and move commands then change EquipmentGroupDatas, and
 * CommandGroupOrderSave sends its current order to the server. Every property is stored in the
 * base class's value store under a key obtained from NameT.
 */
using Renneza.Service.Client;
using System;
using RenneZa.His.Common;
using RenneZa.Lis.Models;
using RenneZa.Lis.Utils;
using RenneZa.Lis.Valid;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Dynamic;
using System.Linq;
using System.Text;
using RenneZa.Common.Fragments;
using System.Windows.Input;
using RenneZa.Common.Command;
using static RenneZa.Lis.HiddenStrings;

namespace RenneZa.Lis.DictManagement.ViewModel
{
    /// <summary>
    /// 设备检验组合
    /// </summary>
    internal class EquipmentGroupModel : ListViewModel<ExpandoObject>
    {
        #region 类内变量

        /// <summary>
        /// 是否是医院版本(检验条码)
        /// </summary>
        public bool IsHospital
        {
            // Set once in InitDatas. It decides which of the two equipment lists and selections
            // the load, add and save methods read.
            get { return GetBool(NameT("7Dc4a40f590f440f2M20e811B4W")); }
            set { SetValue(value, NameT("7Dc4a40f590f440f2M20e811B4W")); }
        }

        /// <summary>
        /// Maps TypeId to TypeName. InitDatas puts an empty-id "全部" entry first.
        /// </summary>
        public Dictionary<object, object> TestTypeDatas
        {
            get { return (Dictionary<object, object>)GetValue(NameT("aD63d4a5g73g4ea3JAMVZKIUCkpe3")); }
            set { SetValue(value, NameT("aD63d4a5g73g4ea3JAMVZKIUCkpe3")); }
        }

        /// <summary>
        /// Sent as the type filter on both equipment queries.
        /// </summary>
        public string TestType
        {
            get { return GetString(NameT("BD63d845b7dg4b52J8FNTBAGQ29113")); }
            set { SetValue(value, NameT("BD63d845b7dg4b52J8FNTBAGQ29113")); }
        }

        /// <summary>
        /// Filled in InitDatas from the key/value pairs returned by LisApiUtils.MonitorTypeDatas.
        /// </summary>
        public Dictionary<object, object> MonitorTypeDatas
        {
            get { return (Dictionary<object, object>)GetValue(NameT("5T52b1a1T4ed5T476aYWU7M1DNab15")); }
            set { SetValue(value, NameT("5T52b1a1T4ed5T476aYWU7M1DNab15")); }
        }
        
        /// <summary>
        /// 设备列表查询关键字
        /// </summary>
        public string SearchEquipmentKey
        {
            // Sent as the search text on both equipment queries.
            get { return GetString(NameT("eD63d484g7d4g45c7J0FFIQUAbef8")); }
            set { SetValue(value, NameT("eD63d484g7d4g45c7J0FFIQUAbef8")); }
        }

        /// <summary>
        /// 设备检验组合查询关键字
        /// </summary>
        public string SearchGroupKey
        {
            // Sent as the search text to LisApiUtils.GroupDatas in LoadGroupDatas.
            get { return GetString(NameT("6Db4992ce8e6497461b5g5e7bcW")); }
            set { SetValue(value, NameT("6Db4992ce8e6497461b5g5e7bcW")); }
        }

        /// <summary>
        /// 基础设备列表
        /// </summary>
        public List<BaseEquipInfo> BaseEquipmentDatas
        {
            get { return (List<BaseEquipInfo>)GetValue(NameT("Cdeee6dc8eb447e6gb1ga4be4cf6c")); }
            set { SetValue(value, NameT("Cdeee6dc8eb447e6gb1ga4be4cf6c")); }
        }

        /// <summary>
        /// 基础设备对象
        /// </summary>
        public BaseEquipInfo BaseEquipmentItem
        {
            get { return (BaseEquipInfo)GetValue(NameT("50e59bd2c522481466Y80f148T8b")); }
            // Stores the value first, so the two loaders it starts already see the new equipment.
            // A null value is stored without reloading, so both group lists keep their previous
            // contents.
            set
            {
                SetValue(value, NameT("50e59bd2c522481466Y80f148T8b"));
                if(value != null)
                {
                    // Both calls are async void and are not awaited. The linked-group load and the
                    // first page of candidate groups run side by side, and each shows and hides
                    // Loading on its own.
                    LoadEquipGroupDatas();
                    LoadGroupDatas(0);
                }
            }
        }

        /// <summary>
        /// 医院设备列表
        /// </summary>
        public List<HospitalEquip> HospitalEquipmentDatas
        {
            get { return (List<HospitalEquip>)GetValue(NameT("3d201e2b445f4ca4JCRNM0i7agfb8")); }
            set { SetValue(value, NameT("3d201e2b445f4ca4JCRNM0i7agfb8")); }
        }

        /// <summary>
        /// 医院设备对象
        /// </summary>
        public HospitalEquip HospitalEquipmentItem
        {
            get { return (HospitalEquip)GetValue(NameT("2Df51adg38eg44deJTKIkzZEZce14")); }
            // Same as BaseEquipmentItem's setter: store first, then reload both group lists only
            // for a non-null value.
            set
            {
                SetValue(value, NameT("2Df51adg38eg44deJTKIkzZEZce14"));
                if(value != null)
                {
                    LoadEquipGroupDatas();
                    LoadGroupDatas(0);
                }
            }
        }

        /// <summary>
        /// 设备组合列表
        /// </summary>
        public ObservableCollection<EquipTestGroup> EquipmentGroupDatas
        {
            // An ObservableCollection, so adds, removals and swaps update the view in place. Its
            // order is the order saved by EquipGroupOrderSave.
            get { return (ObservableCollection<EquipTestGroup>)GetValue(NameT("eef3e62a44474785Ea5c0684b062")); }
            set { SetValue(value, NameT("eef3e62a44474785Ea5c0684b062")); }
        }

        /// <summary>
        /// 设备组合对象
        /// </summary>
        public EquipTestGroup EquipmentGroupItem
        {
            get { return (EquipTestGroup)GetValue(NameT("9aeadc8g7c5d4148D2FOP1MMBbeg12")); }
            set { SetValue(value, NameT("9aeadc8g7c5d4148D2FOP1MMBbeg12")); }
        }

        /// <summary>
        /// 检验组合列表
        /// </summary>
        public List<TestGroup> GroupDatas
        {
            // One page of candidate test groups for the selected equipment's TypeId. It is set to
            // null when the query fails.
            get { return (List<TestGroup>)GetValue(NameT("74df71D85fd64f4daJJDG0pcF8be3")); }
            set { SetValue(value, NameT("74df71D85fd64f4daJJDG0pcF8be3")); }
        }

        /// <summary>
        /// 检验组合
        /// </summary>
        public TestGroup GroupItem
        {
            get { return (TestGroup)GetValue(NameT("V16eaZd3e80b418c51f8Y1y94529538")); }
            set { SetValue(value, NameT("V16eaZd3e80b418c51f8Y1y94529538")); }
        }

        /// <summary>
        /// 性别数据源
        /// </summary>
        public Dictionary<object, object> SexDatas
        {
            get { return (Dictionary<object, object>)GetValue(NameT("11e81fe9695c456aE73a1p7283T9")); }
            set { SetValue(value, NameT("11e81fe9695c456aE73a1p7283T9")); }
        }

        /// <summary>
        /// 项目组数据源
        /// </summary>
        public Dictionary<object, object> WorkSiteDatas
        {
            // Loaded only in hospital mode. In base mode it stays unset.
            get { return (Dictionary<object, object>)GetValue(NameT("1c2d6a7e0b3f4e59A84b2q6391R5")); }
            set { SetValue(value, NameT("1c2d6a7e0b3f4e59A84b2q6391R5")); }
        }

        /// <summary>
        /// 分页起始页
        /// </summary>
        public int GroupPageIndexStart
        {
            // Used as the first page number when GroupPageSize resets the page, and passed into
            // GroupPageIndex's getter.
            get { return GetInt(NameT("U6a8afd1e4b64d48m8a387015ed4")); }
            set { SetInt(value, NameT("U6a8afd1e4b64d48m8a387015ed4")); }
        }

        /// <summary>
        /// 分页大小
        /// </summary>
        public int GroupPageSize
        {
            get
            {
                return GetInt(NameT("fa9aea8Cbee44f42EBY18a0X4efa2"));
            }
            set
            {
                // Reads the old size before storing, so the search is repeated only when the size
                // actually changes.
                int pageSize = GetInt(NameT("fa9aea8Cbee44f42EBY18a0X4efa2"));

                SetInt(value, NameT("fa9aea8Cbee44f42EBY18a0X4efa2"));

                if(pageSize != value)
                {
                    // Resets to the first page when the current offset passes the stored total.
                    // Example: start 0, index 3, new size 20, total 50 gives 3*20 = 60 > 50, so
                    // the index becomes 0.
                    if((GroupPageIndex-GroupPageIndexStart)*value> GroupPageTotal)
                    {
                        GroupPageIndex = GroupPageIndexStart;
                    }

                    // While the command is still null, the null-conditional gives false and no
                    // search runs. This is why InitDatas can set the size before creating the
                    // commands.
                    if(CommandFindGroup?.CanExecute(GroupPageIndex) ?? false)
                    {
                        CommandFindGroup.Execute(GroupPageIndex);
                    }
                }
            }
        }

        /// <summary>
        /// 分页页码
        /// </summary>
        public int GroupPageIndex
        {
            // Unlike the other int properties, this reads through GetInt's two-argument form, with
            // GroupPageIndexStart as the first argument.
            get { return GetInt(GroupPageIndexStart, NameT("806681abc07a47cbWS4b41Hcd9911")); }
            set { SetInt(value, NameT("806681abc07a47cbWS4b41Hcd9911")); }
        }

        /// <summary>
        /// 分组总页码
        /// </summary>
        public int GroupPageTotal
        {
            // Filled from the group query's TotalCount, and compared against index times size in
            // GroupPageSize's setter.
            get { return GetInt(NameT("23Bdf347e08u456aK23b2c1c5195")); }
            set { SetInt(value, NameT("23Bdf347e08u456aK23b2c1c5195")); }
        }

        /// <summary>
        /// 设备搜索
        /// </summary>
        public ICommand CommandFindEquipment
        {
            get { return (ICommand)GetValue(NameT("ff90C2dc2f6a4c6cU2ebad11f232")); }
            set { SetValue(value, NameT("ff90C2dc2f6a4c6cU2ebad11f232")); }
        }

        /// <summary>
        /// 设备组合检索
        /// </summary>
        public ICommand CommandFindGroup
        {
            // Runs LoadGroupDatas. Its parameter is the page index.
            get { return (ICommand)GetValue(NameT("fa1bX931g33a4dcbO9f9f8EWW5Qf3b")); }
            set { SetValue(value, NameT("fa1bX931g33a4dcbO9f9f8EWW5Qf3b")); }
        }

        /// <summary>
        /// 添加设备 - 指定设备组合
        /// </summary>
        public ICommand CommandAddGroup
        {
            get { return (ICommand)GetValue(NameT("88ff877fK387p480bW81bf2e0f184")); }
            set { SetValue(value, NameT("88ff877fK387p480bW81bf2e0f184")); }
        }

        /// <summary>
        /// 删除设备关系
        /// </summary>
        public ICommand CommandDelGroup
        {
            get { return (ICommand)GetValue(NameT("3ed5anebZ547H491a38dbV840IIb2")); }
            set { SetValue(value, NameT("3ed5anebZ547H491a38dbV840IIb2")); }
        }

        /// <summary>
        /// 设备关系排序
        /// </summary>
        public ICommand CommandGroupMove
        {
            get { return (ICommand)GetValue(NameT("d12edc2d6eg64564b805f11UU2X11")); }
            set { SetValue(value, NameT("d12edc2d6eg64564b805f11UU2X11")); }
        }

        /// <summary>
        /// 保存设备关系顺序
        /// </summary>
        public ICommand CommandGroupOrderSave
        {
            get { return (ICommand)GetValue(NameT("U0V2VcefJZ3hU4u062Z268WEYZ9BeW")); }
            set { SetValue(value, NameT("U0V2VcefJZ3hU4u062Z268WEYZ9BeW")); }
        }

        #endregion

        #region 类内方法

        /// <summary>
        /// 初始化数据
        /// </summary>
        internal async void InitDatas()
        {
            // Hospital mode means the global hospital code is not the empty string.
            IsHospital = !His.Common.His.his.HospitalCode.Equals("");

            try
            {
                // Every exit path, including exceptions, reaches the finally block that hides
                // Loading.
                Loading?.Show();

                // If the API returns null, the null-conditional leaves the dictionary null instead
                // of throwing.
                MonitorTypeDatas = (await LisApiUtils.MonitorTypeDatas())?.ToDictionary(k => (object)k.Key, v => (object)v.Value);

                var testType = await LisApiUtils.TestTypdDatas(StateType.Use);
                // The leading entry has an empty TypeId. Choosing "全部" therefore sends "" as
                // TestType to the equipment queries.
                testType?.Insert(0, new TestType
                {
                    TypeId = "",
                    TypeName = "全部",
                });
                // ToDictionary throws on a duplicate TypeId. Any exception here lands in the
                // catch, and the commands created further down are never assigned.
                TestTypeDatas = testType?.ToDictionary(k => (object)k.TypeId, v => (object)v.TypeName);

                SexDatas = (await LisApiUtils.SexDatas())?.ToDictionary(k => (object)k.Key, v => (object)v.Value);

                // Work sites are only requested in hospital mode.
                if(IsHospital)
                {
                    WorkSiteDatas = (await LisApiUtils.WorkSiteDatas(StateType.Use))?.ToDictionary(k => (object)k.Id, v => (object)v.Name);
                }

                // Runs before CommandFindGroup exists, so the size setter stores 20 without
                // starting a group search.
                GroupPageSize = 20;

                // Commands are created last, after all lookups have loaded. CommandGroupMove is
                // the only one built without the second argument.
                CommandFindEquipment = new ActionCommand(LoadEquipmentDatas, 500);
                CommandFindGroup = new ActionCommand(LoadGroupDatas, 500);

                CommandAddGroup = new ActionCommand(EquipmentAddGroup, 500);
                CommandDelGroup = new ActionCommand(EquipmentDelGroup, 500);
                CommandGroupMove = new ActionCommand(EquipmentGroupMove);
                CommandGroupOrderSave = new ActionCommand(EquipGroupOrderSave, 500);
            }
            catch (System.Exception e)
            {
                Messager?.Warning(e.Message);
            }
            finally
            {
                Loading?.Hide();
            }
        }

        /// <summary>
        /// 刷新数据
        /// </summary>
        /// <param name="parameter"></param>
        public override void OnCommandRefresh(object parameter)
        {
            // Reloads only if an earlier load found equipment. The command parameter is passed on
            // as the page index.
            if (PageTotal > 0)
            {
                LoadEquipmentDatas(parameter);
            }
        }

        /// <summary>
        /// 加载设备列表
        /// </summary>
        internal async void LoadEquipmentDatas(object pageIndex)
        {
            try
            {
                Loading?.Show();

                ResponseEntityV2 response;
                if(IsHospital)
                {
                    // A null or non-int pageIndex falls back to page 0. PageSize comes from the
                    // base list model, not from GroupPageSize.
                    response = await LisApiUtils.HospitalEquipmentDatas(StateType.Use, SearchEquipmentKey, PageSize, (pageIndex as int?) ?? 0, TestType);
                }
                else
                {
                    response = await LisApiUtils.BaseEquipmentDatas(StateType.Use, SearchEquipmentKey, PageSize, (pageIndex as int?) ?? 0, TestType);
                }

                // TotalCount is the record count and drives the branch below.
                PageTotal = response.One<int>("TotalCount");

                if (PageTotal > 0)
                {
                    if (IsHospital)
                    {
                        var dics = response.List<HospitalEquip>("Datas");
                        HospitalEquipmentDatas = dics;
                        // Assigning the first row triggers the setter, which starts the
                        // linked-group and candidate-group loads.
                        HospitalEquipmentItem = dics[0];
                    }
                    else
                    {
                        var dics = response.List<BaseEquipInfo>("Datas");
                        BaseEquipmentDatas = dics;
                        BaseEquipmentItem = dics[0];
                    }
                }
                else
                {
                    // Both lists are cleared whichever mode is active. The selected equipment
                    // items are left as they were.
                    BaseEquipmentDatas = null;
                    HospitalEquipmentDatas = null;
                }
            }
            catch (Exception e)
            {
                Messager.Warning(e.Message);
            }
            finally
            {
                Loading?.Hide();
            }
        }

        /// <summary>
        /// 加载设备组合关系
        /// </summary>
        private async void LoadEquipGroupDatas()
        {
            try
            {
                // Checks that some equipment is selected. The branch below then reads the item
                // that matches IsHospital.
                if(BaseEquipmentItem == null && HospitalEquipmentItem == null)
                {
                    Messager?.Warning("未选择设备！");
                    return;
                }

                Loading?.Show();

                // A single request with page size 200 and index 0, so at most the first 200
                // relations of the equipment are loaded.
                var parameter = new Dictionary<object, object>()
                {
                    { "PageSize", 200 },
                    { "PageIndex", 0 },
                    { "State", 1 },
                };

                if(IsHospital)
                {
                    parameter.Add("EquipId", HospitalEquipmentItem.Id);
                }
                else
                {
                    parameter.Add("EquipId", BaseEquipmentItem.Id);
                }

                // isBase tells the endpoint which equipment table the EquipId refers to.
                var response = await ServiceRequestV2.Post(LisConstant.EQUIPMENT_GROUP_DATAS)
                    .AddDataValues(parameter)
                    .Add("isBase", !IsHospital)
                    .RequestAsync();

                var datas = response.List<EquipTestGroup>("Datas");

                // A fresh collection replaces the old one. If Datas is null, the
                // ObservableCollection constructor throws and the catch shows the warning.
                EquipmentGroupDatas = new ObservableCollection<EquipTestGroup>(datas);
                if(EquipmentGroupDatas?.Count > 0)
                {
                    EquipmentGroupItem = EquipmentGroupDatas[0];

                    // Each row is stamped with the selected equipment's name, matching what
                    // EquipmentAddGroup sets on new rows.
                    foreach(var item in EquipmentGroupDatas)
                    {
                        item.EquipName = IsHospital ? HospitalEquipmentItem.Name : BaseEquipmentItem.Name;
                    }
                }
                else
                {
                    // Clears the selection so delete and move cannot act on a row from the
                    // previous equipment.
                    EquipmentGroupItem = null;
                }
            }
            catch (Exception e)
            {
                Messager.Warning(e.Message);
            }
            finally
            {
                Loading?.Hide();
            }
        }

        /// <summary>
        /// 检验组合查询
        /// </summary>
        /// <param name="pageIndex">检验组合分页页码</param>
        internal async void LoadGroupDatas(object pageIndex)
        {
            try
            {
                Loading?.Show();

                // This guard returns after Loading is shown; the finally block still hides it.
                if (BaseEquipmentItem == null && HospitalEquipmentItem == null)
                {
                    Messager?.Warning("未选择设备！");
                    return;
                }

                string typeId;

                if(IsHospital)
                {
                    typeId = HospitalEquipmentItem.TypeId;
                }
                else
                {
                    typeId = BaseEquipmentItem.TypeId;
                }

                // Candidate groups are limited to the selected equipment's TypeId. Paging uses
                // GroupPageSize and a page index that falls back to 0.
                var response = await LisApiUtils.GroupDatas(StateType.Use, SearchGroupKey, GroupPageSize, (pageIndex as int?) ?? 0, typeId);

                GroupPageTotal = response.One<int>("TotalCount");
                GroupDatas = response.List<TestGroup>("Datas");

                // When the total is 0, GroupItem keeps its previous value.
                if(GroupPageTotal > 0)
                {
                    GroupItem = GroupDatas[0];
                }
            }
            catch (Exception e)
            {
                // Clearing the list on failure stops the view from showing results that do not
                // match the new query.
                GroupDatas = null;
                Messager.Warning(e.Message);
            }
            finally
            {
                Loading?.Hide();
            }
        }

        /// <summary>
        /// 添加设备组合关系
        /// </summary>
        /// <param name="obj"></param>
        internal async void EquipmentAddGroup(object obj)
        {
            try
            {
                Loading?.Show();

                if (HospitalEquipmentItem == null && BaseEquipmentItem == null)
                {
                    WdWinUtils.Alert("未选择设备！");
                    return;
                }

                if(GroupItem == null)
                {
                    WdWinUtils.Alert("未选择检验组合！");
                    return;
                }

                // Rejects a test group that is already linked, comparing by the group's Id.
                if (EquipmentGroupDatas.FirstOrDefault(i => i.Id.Equals(GroupItem.Id)) != null)
                {
                    WdWinUtils.Alert("已存在相同数据！");
                    return;
                }

                // Sort is placed after the existing rows: 3 rows gives Sort 4. Hospital mode sends
                // the item's EquipId as EquipId and its Id as EquipTypeId. Base mode sends the
                // item's Id and an empty EquipTypeId. The returned Id becomes the relation's
                // RelateId.
                var id = await ServiceRequestV2.Post(LisConstant.EQUIP_GROUP_ADD)
                    .Add("TestGroupId", GroupItem.Id)
                    .Add("EquipId", IsHospital ? HospitalEquipmentItem.EquipId : BaseEquipmentItem.Id)
                    .Add("EquipTypeId", IsHospital ? HospitalEquipmentItem.Id : "")
                    .Add("Sort", EquipmentGroupDatas.Count + 1)
                    .RequestOne<string>("Id");

                // The row is built locally rather than reloading the list. RelateId is the key
                // that delete and order save send back.
                var item = new EquipTestGroup();

                item.RelateId = id;
                item.Id = GroupItem.Id;
                item.CombinationName = GroupItem.CombinationName;
                item.EquipName = IsHospital ? HospitalEquipmentItem.Name : BaseEquipmentItem.Name;
                item.ApplySex = GroupItem.ApplySex;
                item.ClinicSense = GroupItem.ClinicSense;

                EquipmentGroupDatas.Add(item);

                Messager?.Success("设备组合关系添加成功！");
            }
            catch (Exception e)
            {
                Messager.Warning(e.Message);
            }
            finally
            {
                Loading?.Hide();
            }
        }

        /// <summary>
        /// 删除设备组合关系
        /// </summary>
        /// <param name="obj"></param>
        internal async void EquipmentDelGroup(object obj)
        {
            try
            {
                Loading?.Show();

                if (EquipmentGroupItem == null)
                {
                    WdWinUtils.Alert("未选择设备组合！");
                    return;
                }

                // The relation is deleted by RelateId, not by the test group Id.
                await ServiceRequestV2.Post(LisConstant.EQUIP_GROUP_DELETE)
                    .Add("Id", EquipmentGroupItem.RelateId)
                    .Add("State", StateType.Delete)
                    .RequestAsync();

                // Keeps the selection at the same position, or moves it to the previous row when
                // the last row was removed. Example: 3 rows, delete index 2, count becomes 2,
                // index equals count, so row 1 is selected. When the list becomes empty, the
                // selection is not reassigned.
                var index = EquipmentGroupDatas.IndexOf(EquipmentGroupItem);
                EquipmentGroupDatas.RemoveAt(index);

                if (EquipmentGroupDatas.Count > 0)
                {
                    if (index == EquipmentGroupDatas.Count && index > 0)
                    {
                        index -= 1;
                    }
                    EquipmentGroupItem = EquipmentGroupDatas[index];
                }

                Messager?.Success("设备组合关系删除成功！");
            }
            catch (Exception e)
            {
                Messager.Warning(e.Message);
            }
            finally
            {
                Loading?.Hide();
            }
        }

        /// <summary>
        /// 设备组合关系排序
        /// </summary>
        /// <param name="obj"></param>
        private void EquipmentGroupMove(object obj)
        {
            // Moves are local only. The new order reaches the server only through
            // CommandGroupOrderSave.
            if (EquipmentGroupItem == null)
            {
                WdWinUtils.Alert("未选择设备组合！");
                return;
            }

            if (obj == null)
            {
                return;
            }

            // Any parameter other than "down" is treated as a move up.
            bool md = "down".Equals(obj.ToString());

            int oldIndex = EquipmentGroupDatas.IndexOf(EquipmentGroupItem);

            int lastIndex = EquipmentGroupDatas.Count - 1;

            int newIndex = -1;

            if (md)
            {
                if (oldIndex == lastIndex)
                {
                    Messager?.Warning("当前已经最后一条数据！");
                    return;
                }
                else
                {
                    newIndex = oldIndex + 1;
                }
            }
            else
            {
                if (oldIndex == 0)
                {
                    Messager?.Warning("当前已经第一条数据!");
                    return;
                }
                else
                {
                    newIndex = oldIndex - 1;
                }
            }

            // Swaps through the indexer, which raises a replace notification for each position
            // instead of rebuilding the list.
            var oldItem = EquipmentGroupDatas[oldIndex];
            var newItem = EquipmentGroupDatas[newIndex];

            // 交换位置
            EquipmentGroupDatas[oldIndex] = newItem;
            EquipmentGroupDatas[newIndex] = oldItem;

            // Keeps the moved row selected, so repeated clicks keep moving the same row.
            EquipmentGroupItem = EquipmentGroupDatas[newIndex];
        }

        /// <summary>
        /// 保存设备组合关系排序
        /// </summary>
        /// <param name="obj"></param>
        private async void EquipGroupOrderSave(object obj)
        {
            try
            {
                Loading?.Show();

                if (BaseEquipmentItem == null && HospitalEquipmentItem == null)
                {
                    WdWinUtils.Alert("未选择设备！");
                    return;
                }

                // Guarantees at least one RelateId below, so trimming the trailing comma cannot go
                // below length zero.
                if ((EquipmentGroupDatas?.Count ?? 0) == 0)
                {
                    WdWinUtils.Alert("设备组合列表为空！");
                    return;
                }

                // Joins RelateIds in the current display order. For rows a, b, c this builds
                // "a,b,c," before the trim.
                StringBuilder sb = new StringBuilder();
                foreach (var item in EquipmentGroupDatas)
                {
                    sb.Append($"{item.RelateId},");
                }

                // Removes the trailing comma left by the loop.
                sb.Length -= 1;
                    
                // The server gets the ordered id list together with the Id of the equipment item
                // for the active mode.
                await ServiceRequestV2.Post(LisConstant.EQUIP_GROUP_ORDER)
                    .Add("EquipTypeId", IsHospital ? HospitalEquipmentItem.Id : BaseEquipmentItem.Id)
                    .Add("RelateIds", sb.ToString())
                    .RequestAsync();

                Messager?.Success("设备组合关系排序保存成功！");
            }
            catch (Exception e)
            {
                Messager.Warning(e.Message);
            }
            finally
            {
                Loading?.Hide();
            }
        }
        #endregion
    }
}
