/*
 * Runs when the inpatient summary-dispensing view is navigated to and prepares its state. It
 * creates a new summary key, flags hospital-admin accounts, waits for the local cache, then fills
 * the lookup maps for the view from cached tables and groups. Most required lists are checked to
 * be non-empty. A failing check throws, the catch shows its message as an error alert, and every
 * later step is skipped, including command creation. The loading indicator is hidden and focus
 * moves to the begin date on both paths.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Dynamic;
using RenneZa.His.Common;
using RenneZa.His.Common.HisCache;
using RenneZa.Common.Fragments;
using RenneZa.Common.Command;
using RenneZa.Common.Constant;
using RenneZa.Common.Util;
using RenneZa.His.Models.View;

namespace RenneZa.His.YaoFang.Fragments
{
    /// <summary>
    /// 住院汇总发药VM
    /// </summary>
    public partial class ZYHuiZongFaYaoViewModel : ListViewModel<ExpandoObject>
    {
        public async void OnNavigatedTo(object navigationContext)
        {
            // The key joins the hospital code and a fresh snowflake id, so each navigation gets a
            // new summary key.
            HzKey = string.Format("{0}_{1}", His.Common.His.his.HospitalCode, SnowflakeTool.NextId());

            // An admin account only clears IsNotAdmin and gets an informational alert; loading
            // carries on.
            if (His.Common.His.IsHospitalAdmin)
            {
                IsNotAdmin = false;
                WdWinUtils.Alert(Messager, "当前管理员账号!", IconType.Info);
            }

            try
            {
                //1、等待药品缓存加载完毕
                await HisLocalCacheUtil.WaitCacheLoaded(Loading);

                //2、药房
                dynamic dynamicHos = new ExpandoObject();
                // This single blank row goes first in the warehouse, department and user lists,
                // giving each an empty first option; the same object is shared by all three.
                dynamicHos.warehouse_id = "";
                ((IDictionary<string, object>)dynamicHos)["status=1"] = "";
                // Shown only after the cache wait, and skipped if Loading is null.
                Loading?.Show();

                var dic_yaofang = HisLocalCacheUtil.YaoFangDatas(true);
                // Checked before Insert, since inserting into a null list would throw a different
                // exception.
                if (dic_yaofang == null || dic_yaofang.Count == 0)
                {
                    throw new Exception("药房参数未配置");
                }
                dic_yaofang.Insert(0, dynamicHos);
                // Each row is both key and value. ExpandoObject keeps reference equality, so the
                // shared blank row is a distinct key in every map it joins.
                YaoFangMap = dic_yaofang.ToDictionary(x => x, x => x);
                // Both warehouse selections are cleared on every navigation, so no earlier choice
                // carries over.
                ResYaoFangCode = "";
                ResHuiZongYaoFangCode = "";

                // 加载用药方式字典数据
                var usageDatas = HisLocalCacheUtil.LoadTableData(HisLocalCacheUtil.How_Give);
                if (usageDatas == null || usageDatas.Count == 0)
                {
                    throw new Exception("用药方式未配置");
                }
                UsageDatas = usageDatas;

                // 加载科室字典数据
                var keShiMap = HisLocalCacheUtil.LoadTableData(HisLocalCacheUtil.Department, null, "status=1");
                if (keShiMap == null || keShiMap.Count == 0)
                {
                    throw new Exception("科室参数未配置");
                }
                keShiMap.Insert(0, dynamicHos);
                KeShiMap = keShiMap.ToDictionary(x => x, x => x);
                KeShiCode = "";

                // 加载会诊人员类别字典
                var userMap = HisLocalCacheUtil.LoadTableData(HisLocalCacheUtil.Hospital_User, null, "status=1");
                if (userMap == null || userMap.Count == 0)
                {
                    throw new Exception("会诊人员类别未配置");
                }
                userMap.Insert(0, dynamicHos);
                HuiZongRenYuanMap = userMap.ToDictionary(x => x, x => x);

                var doctorMap = HisLocalCacheUtil.LoadTableData(HisLocalCacheUtil.Doctor_Info, null, "status=1");
                if (doctorMap == null || doctorMap.Count == 0)
                {
                    throw new Exception("医生数据字典未配置");
                }
                // Unlike the department and user lists, the doctor list gets no blank first row.
                KaiDanYiShengMap = doctorMap.ToDictionary(x => x, x => x);

                // 加载群组数据-病人类型
                var illGroup = HisLocalCacheUtil.LoadGroupData("190009");
                if (illGroup == null || illGroup.Count == 0)
                {
                    throw new Exception("病人类型未配置");
                }
                BingRenTypeMap = illGroup.ToDictionary(x => x, x => x);

                // 加载计价单位数据
                var valueUnitMap = HisLocalCacheUtil.LoadTableData(HisLocalCacheUtil.Project_Unit, null, "status=1");
                if (valueUnitMap == null || valueUnitMap.Count == 0)
                {
                    throw new Exception("计价单位未配置");
                }
                JiJiaDanWeiMap = valueUnitMap.ToDictionary(x => x, x => x);


                // Group 9012 is loaded without the empty check used for the other lists.
                var trueFalseMap = HisLocalCacheUtil.LoadGroupData("9012");
                TrueFalseMap = trueFalseMap.ToDictionary(x => x, x => x);

                // 加载药品批次数据
                var batchUnitMap = HisLocalCacheUtil.LoadTableData(HisLocalCacheUtil.YaoPin_Info);
                // The same drug-info list backs both the container-number map and the batch-code
                // map.
                ContainerNumberMap = batchUnitMap.ToDictionary(x => x, x => x);
                BatchCodeMap = batchUnitMap.ToDictionary(x => x, x => x);

                // 加载药品基础数据
                var medicineModes = HisLocalCacheUtil.LoadTableData(HisLocalCacheUtil.YaoPin_Info);
                MaterialModes = medicineModes.ToDictionary(x => x, x => x);

                PackageSettings = HisLocalCacheUtil.PackageSettingMap();

                // UseTracingCode comes from module parameter SYS_PA_100322 for this ModuleId.
                UseTracingCode = His.Common.HisModule.HaveHisParam(ModuleId, HisSysParam.SYS_PA_100322, "1", "0");

                #region 汇总相关字段

                // Source codes "0" and "1" map to Chinese-medicine and Western-medicine
                // prescriptions.
                ComeFromMap = new Dictionary<dynamic, dynamic>
                {
                    {"0", "中药处方"},
                    {"1", "西药处方"}
                };

                HuiZongTypeMap = new Dictionary<dynamic, dynamic>
                {
                    {"0", "中药处方单"},
                    {"1", "西药处方单"}
                };

                // The request begin date defaults to 14 days before now, e.g. opened on the 20th
                // it starts on the 6th at the same time.
                ReqBeginDate = DateTime.Now.AddDays(-14);

                // Each navigation starts with a new, empty set of chosen summary rows.
                HuiZongChooseDatas = new ObservableCollection<ZyPrescriptionDetailExt>();

                CommandLoadChuFang = new ActionCommand(obj => OnBtnSearch());
                CommandHuiZong = new ActionCommand(obj => HuiZongFaYao());
                CommandChooseAll = new ActionCommand(OnCommandChooseAll);
                CommandChooseClear = new ActionCommand(OnCommandChooseClear);
                CommandLoadHuiZong = new ActionCommand(async obj => await QueryHuiZongRecord());
                CommandFaYao = new ActionCommand(obj => FaYao_Click());
                CommandRollback = new ActionCommand(HuiZongDanRollback);
                CommandPrint = new ActionCommand(obj => PrintZyHzSendDrugRec());
                CommandRowCheckedChanged = new ActionCommand(RowCheckedChanged);


                #endregion

            }
            catch (Exception ex)
            {
                // Commands created after the failing step stay unset, so their buttons have
                // nothing to run.
                WdWinUtils.Alert(Messager, ex.Message, IconType.Error);
            }
            // Outside the try, so the indicator is hidden after success or a caught failure.
            Loading?.Hide();
            BeginDateFocus = true;
        }
    }
}
