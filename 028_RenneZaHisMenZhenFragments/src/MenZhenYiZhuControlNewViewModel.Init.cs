/*
 * Prepares the outpatient order view model for use. It waits for the local HIS cache, then creates
 * the order and cost collections and builds code-to-name lookup dictionaries from cached
 * dictionary data. It reads module system parameters into display and feature switches, and
 * finally creates the command objects the view binds to. The lookups are built only after the
 * cache wait, because they read from CommDataCache and HisLocalCacheUtil. Any exception ends
 * initialization early with an error alert, and the loading indicator is hidden in every case.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using RenneZa.Common.Command;
using RenneZa.Common.Fragments;
using RenneZa.His.MenZhen.Util;
using RenneZa.His.Common;
using RenneZa.His.Models.Model;
using RenneZa.His.Models.Db;
using Renneza.Service.Client;
using RenneZa.Admin;
using System.Collections.ObjectModel;
using RenneZa.His.MenZhen.ViewModel;
using RenneZa.His.Common.HisCache;

namespace RenneZa.His.MenZhen.Fragments
{
    public partial class MenZhenYiZhuControlNewViewModel : ListViewModel<object>
    {
        /// <summary>
        /// Being async void, callers cannot await this method, so the collections, dictionaries and
        /// commands below are only assigned once both awaits have completed.
        /// </summary>
        internal async void Init()
        {
            // Every step sits in this one try, so a failure at any point skips all later
            // assignments, including the commands near the end.
            try
            {
                // The cache wait comes before Loading?.Show, so the indicator is shown only after
                // the shared cache is ready.
                await HisLocalCacheUtil.WaitCacheLoaded(Loading);
                YiZhuList = new ObservableCollection<MzYzRecViewModel>();
                // The handler is attached to the freshly created collection; because Init replaces
                // YiZhuList, it must be attached to each new instance.
                YiZhuList.CollectionChanged += OnYiZhuListChanged;
                // Cost rows are held twice: YzCostCacheList as an observable collection, and
                // YiZhuFeiYongList as a plain list.
                YzCostCacheList = new ObservableCollection<MzYzCostRecViewModel>();
                YiZhuFeiYongList = new List<MzYzCostRecViewModel>();
                Loading?.Show();
                #region 基础资料加载
                //长期医嘱发药倍数字典，医嘱发药倍数，主要给长期医嘱发药使用
                YzFyBsDict = new Dictionary<object, object>();
                // Keys are order-kind constants and the multiples are kept as text, for example
                // "3" for the DOR_ORDERS_KIND_XI kind and "0" for the decoct kind.
                YzFyBsDict.Add(EnumTypeString.DOR_ORDERS_KIND_DECOCT, "0");
                YzFyBsDict.Add(EnumTypeString.DOR_ORDERS_KIND_CAO, "1");
                YzFyBsDict.Add(EnumTypeString.DOR_ORDERS_KIND_ZHONG, "0");
                YzFyBsDict.Add(EnumTypeString.DOR_ORDERS_KIND_XI, "3");
                YzFyBsDict.Add(EnumTypeString.DOR_ORDERS_KIND_GC, "0");
                // Preview is switched on unconditionally at every initialization.
                IsPreview = true;
                // The flag is true only when the parameter text is exactly "1"; with the default
                // "0" it stays false.
                IsShowAssistDept = "1".Equals(HisModule.HisParam(ModuleId, HisSysParam.SYS_PA_100103, "0"));//医嘱会诊类型启用 0：常规会诊 1：开放式会诊  默认0)
                IsUseCopyYiZhu = "1".Equals(HisModule.HisParam(ModuleId, HisSysParam.SYS_PA_100136, "0"));
                //是否启用AI审核功能
                string aiHisParam = HisModule.HisParam(ModuleId, HisSysParam.SYS_PA_100355, "");
                if (!string.IsNullOrWhiteSpace(aiHisParam))
                {
                    // Only the first ';'-separated segment decides the switch, so a value of "1;x"
                    // turns AI audit on and "0;x" turns it off.
                    string[] aiHisParamArr = aiHisParam.Split(';');
                    if (aiHisParamArr != null && aiHisParamArr.Length > 0)
                    {
                        // When the parameter is empty or whitespace, this assignment is skipped
                        // and IsShowAIAudit keeps whatever value it already had.
                        IsShowAIAudit = aiHisParamArr[0] == "1";
                    }
                }
                // When the parameter is unset, its default follows his.IsShowCountryInfo, so the
                // global flag decides unless the module overrides it.
                IsShowCountryYbInfo = "1".Equals(HisModule.HisParam(ModuleId, HisSysParam.SYS_PA_100203, RenneZa.His.Common.His.his.IsShowCountryInfo ? "1" : "0"));
                // The order types are requested from the service only when the shared cache list
                // is null or empty. The result is stored back in CommDataCache, so later
                // initializations reuse it. ToDictionary then throws on a duplicate ItemCode.
                if (CommDataCache.MzYiZhuLeiXingList == null || CommDataCache.MzYiZhuLeiXingList.Count == 0)
                    CommDataCache.MzYiZhuLeiXingList = await ServiceRequestV2.Get("OrderService/GetDicYzType").Arg("type", SysConstant.MZ.ToString()).RequestList<GyDictYzType>("1.0.0");
                //医嘱类型
                YzlxDict = CommDataCache.MzYiZhuLeiXingList.ToDictionary(z => (object)z.ItemCode, z => (object)z.ItemName);
                // The departments are selected by attribute "2". Their DepartmentId and
                // DepartmentName are read through dynamic binding, so a row without these
                // properties fails at run time and lands in the catch.
                _jieDanDeptList = HisLocalCacheUtil.HospitalDeptsByAttr("2");
                //接单科室
                ZxksDict = _jieDanDeptList.ToDictionary(z => (object)((dynamic)z).DepartmentId, z => (object)((dynamic)z).DepartmentName);
                //剂型
                JxDict = CommDataCache.JiXing?.ToDictionary(z => z.Code, z => z.Name);
                //费用类型
                FylxDict = CommDataCache.FyLx?.ToDictionary(z => z.Code, z => z.Name);
                //计价单位
                DwDict = CommDataCache.ProjectUnit?.ToDictionary(z => z.Code, z => z.Name);
                //存药方的医院编码，查询出院方费用较常用模板的时候需要根据登陆医院编码和选中医院编码，两个医院编码进行查询即可
                ChosCode = RenneZa.His.Common.His.his.HospitalCode;
                //公用的现行通知单（选中医院编码|全局医院编码）
                GYParam = RenneZa.His.Common.His.his.HospitalCode + "|";
                //批量医嘱添加的静态资源
                YzplParam = RenneZa.His.Common.His.his.HospitalCode + "|";
                // The status keys are text codes "0" through "5", so a lookup with a numeric
                // status would not match them.
                YZStatusDict = new Dictionary<object, object>
                {
                    {"0","未下达"},
                    {"1","已下达"},
                    {"2","已发送"},
                    {"3","待撤销"},
                    {"4","医嘱将销"},
                    {"5","已发药"},
                };
                // Each list and its code-to-name map come from the same cache list: the route rows
                // (cHowId, cHowName) and the frequency rows (cGiveCode, cGiveName), keyed by the code
                // as text, as the orders hold it. A duplicate code throws.
                GyTuJinDatas = CommDataCache.DrugWayList;
                GyTuJinMap = CommDataCache.DrugWayList?.ToDictionary(z => (object)z.cHowId?.ToString(), z => (object)z.cHowName);
                GyPinLvDatas = CommDataCache.FrequenceList;
                GyPinLvMap = CommDataCache.FrequenceList?.ToDictionary(z => (object)z.cGiveCode?.ToString(), z => (object)z.cGiveName);
                // Both template lists come from the same GY_DICTTEMPLATE table and differ only in
                // the MMODULAR filter: "0" here and "1" for the next list.
                DoctorZtDatas = HisLocalCacheUtil.LoadTableData("GY_DICTTEMPLATE", new Dictionary<string, object>() { { "MMODULAR", "0" } });
                SpecialUseDatas = HisLocalCacheUtil.LoadTableData("GY_DICTTEMPLATE", new Dictionary<string, object>() { { "MMODULAR", "1" } });
                YaoFangDatas = HisLocalCacheUtil.YaoFangDatas(true, false);
                KuCunDatas = HisLocalCacheUtil.KuCunCacheData(true, false);
                // The outpatient orderable-item list (HisLocalCacheUtil.Mz_Flag), with or without a selected patient.
                if (SelectJiuZhenPatient != null)
                    OpenYiZhuDatas = HisLocalCacheUtil.YiZhuDatas(HisLocalCacheUtil.Mz_Flag);
                else
                    OpenYiZhuDatas = HisLocalCacheUtil.YiZhuDatas(HisLocalCacheUtil.Mz_Flag);
                // ToList gives the view list and the cache list two separate List instances, so
                // adding or removing rows in one leaves the other unchanged.
                OpenYiZhuViewDatas = OpenYiZhuDatas.ToList();
                OpenYiZhuDatasCache = OpenYiZhuDatas.ToList();
                // DelBindPrompt is replaced only when the parameter is "1"; otherwise it keeps its
                // existing text.
                if (String.Equals(HisModule.HisParam(ModuleId, HisSysParam.SYS_PA_100065, ""), "1"))
                    DelBindPrompt = "当前删除操作会删除已转开的医嘱,是否确定删除？";

                #endregion
                //是否为直辖市
                string _btnYbPro = HisModule.HisParam(ModuleId, HisSysParam.SYS_PA_100202, "0");
                // The city level is shown only when both the parameter is "1" and
                // his.IsShowCountryInfo is true. Otherwise IsShowCityLevel is left as it was
                // rather than set to false.
                if ("1".Equals(_btnYbPro) && RenneZa.His.Common.His.his.IsShowCountryInfo)
                    IsShowCityLevel = true;
                //是否显示该院特殊检查图片选择控件
                IsShowYiShiTong = "1".Equals(HisModule.HisParam(ModuleId, HisSysParam.SYS_PA_100204, "0"));
                //是否可打印模块显示
                if ("1".Equals(HisModule.HisParam(ModuleId, HisSysParam.SYS_PA_100223, "")))
                    IsPrintVis = false;
                //医嘱录入弹筐延迟
                CommandYzZhuTuoLostFocus = new ActionCommand(LoseAnchorFocus, 500);
                // Most commands are built with a second argument of 500. This one, like the
                // checked and price-change commands further down, is built with the handler alone.
                CommandDoctZtGotFocus = new ActionCommand(DoctZtGotFocus);
                //打开医嘱主托弹框
                CommandOpeningDoctZt = new ActionCommand(OnOpeningZhuTuo);
                //医嘱添加
                CommandYzAdd = new RenneZa.Common.Command.ActionCommand(OnCommandYzAdd, 500);
                //执行日期修改后
                CommandDateLostFocus = new ActionCommand(NextRow, 500);
                //医嘱添加
                CommandYzAddChild = new RenneZa.Common.Command.ActionCommand(OnCommandYzAddChild, 500);
                //成组医嘱
                CommandSetGroup = new RenneZa.Common.Command.ActionCommand(OnCommandSetGroup, 500);
                //撤销成组
                CommandUndoGroup = new RenneZa.Common.Command.ActionCommand(OnCommandUndoGroup, 500);
                //医嘱插入
                CommandYzInsert = new RenneZa.Common.Command.ActionCommand(OnCommandYzInsert, 500);
                //医嘱删除
                CommandYzDel = new RenneZa.Common.Command.ActionCommand(OnCommandYzDel, 500);
                //医嘱批量删除
                CommandYzBatchDel = new RenneZa.Common.Command.ActionCommand(OnCommandYzBatchDel, 500);
                //医嘱保存
                CommandYzSave = new RenneZa.Common.Command.ActionCommand(OnCommandYzSave, 500);
                //医嘱提交
                CommandYzSubmit = new RenneZa.Common.Command.ActionCommand(OnCommandYzSubmit, 500);
                //费用添加
                CommandFyAdd = new RenneZa.Common.Command.ActionCommand(OnCommandFyAdd, 500);
                //费用删除
                CommandFyDel = new RenneZa.Common.Command.ActionCommand(OnCommandFyDel, 500);
                //医嘱类型切换
                CommandYzlxChanged = new RenneZa.Common.Command.ActionCommand(OnCommandYzlxChanged, 500);
                //费用切换
                CommandYzfyChanged = new RenneZa.Common.Command.ActionCommand(OnCommandYzfyChanged, 500);
                //标本列表
                OpeningYzThingCommand = new ActionCommand(OnOpeningYzThingCommand, 500);
                // OpeningYzFareItemCommand is built the same way as the specimen-list command
                // above it, with OnOpeningYzFareItemCommand and 500.
                OpeningYzFareItemCommand = new ActionCommand(OnOpeningYzFareItemCommand, 500);
                //药品按统筹选中
                YzPsCheckedCommand = new RenneZa.Common.Command.ActionCommand(OnYzPsCheckedCommand);
                //药品按医保选中
                YzLPCheckedCommand = new RenneZa.Common.Command.ActionCommand(OnYzLPCheckedCommand);
                //药品按自费选中
                YzSelfFundCheckedCommand = new RenneZa.Common.Command.ActionCommand(OnYzSelfFundCheckedCommand);
                //医嘱费用点选
                YzCheckedCommand = new RenneZa.Common.Command.ActionCommand(OnYzCheckedCommand);
                //计算总价
                CommandCalculateTotal = new RenneZa.Common.Command.ActionCommand(OnCommandCalculateTotal);
                //费用数量修改
                CommandFareMxPriceChanged = new RenneZa.Common.Command.ActionCommand(OnCommandFareMxPriceChanged);
                //型号选择后
                CommandKDate = new RenneZa.Common.Command.ActionCommand(OnCommandKDate, 500);
                //费用页面右键
                CommandMenu = new RenneZa.Common.Command.ActionCommand(OnCommandMenu, 500);
                // The print command uses the same ActionCommand type as the others, with 500 as
                // its second argument. Whether printing is shown in the view depends on
                // IsPrintVis, set above.
                CommandPrint = new ActionCommand(OnCommandPrint, 500);
                CommandCheckBodyOpening = new RenneZa.Common.Command.ActionCommand(CheckBodyOpening, 500);//默认费用需 用药隔天和最小取药数量
                //允许修改的医嘱总量
                CommandMTotalNumChanged = new RenneZa.Common.Command.ActionCommand(OnCommandMTotalNumChanged);
                //最小成药数量
                CommandMinPackageNumChanged = new RenneZa.Common.Command.ActionCommand(OnCommandMinPackageNumChanged);
                //新的医技项目
                CommandNewYjRow = new RenneZa.Common.Command.ActionCommand(NewYjRow, 500);
                //一站通上传
                CommandYzUpload = new RenneZa.Common.Command.ActionCommand(YiShiTongUpload, 500);
                //不参与统计列显示设置
                SettingColumnVisibility();
                //AI审核日志
                CommandAIAuditLog = new ActionCommand(OnCommandAIAuditLog, 500);
            }
            catch (Exception error)
            {
                // Only the exception message is shown to the user. The view model stays partly
                // initialized, with everything after the failing step unassigned.
                WdWinUtils.Alert("加载资料报错：" + error.Message, "错误");
            }
            finally
            {
                // Hide runs even if the cache wait itself threw before Show was reached, so
                // Loading?.Hide is called in every case.
                Loading?.Hide();
            }
        }
    }
}
