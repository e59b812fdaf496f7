/*
 * Loads the dropdown lookup data for the inpatient dispensing view model once the local cache is
 * ready. It fills ID-to-name maps for pharmacies, departments, staff, doctors, patient types,
 * billing units, fee types, containers, dosage forms and drugs, and sets the default selection for
 * each filter. One shared placeholder record with an empty ID and the "all types" name is put at
 * the head of several lists so their filters can start unrestricted. A required list that comes
 * back null or empty raises an exception that stops the rest of the setup, and the catch shows its
 * message in an error alert. The loading indicator is hidden and the begin-date field focused
 * either way.
 */
using System.Collections.Generic;
using RenneZa.His.Common;
using RenneZa.His.Common.Util;
using RenneZa.Common.Constant;
using RenneZa.Controls;
using System.Linq;
using System;
using RenneZa.Common.Fragments;
using RenneZa.His.Common.HisCache;
using RenneZa.His.Models.View;
using System.Dynamic;
using Newtonsoft.Json;

namespace RenneZa.His.YaoFang.Fragments
{
    public partial class ZhuYuanFaYaoViewModel : ListViewModel<ExpandoObject>
    {
        /// <summary>
        /// 初始化药房相关，在创建ViewModel的时候调用
        /// </summary>
        public async void YaoFangInit()
        {
            // For hospital administrators IsNotAdmin is cleared and an info alert is shown, and
            // setup then continues as for everyone else.
            if (RenneZa.His.Common.His.IsHospitalAdmin)
            {
                IsNotAdmin = false;
                WdWinUtils.Alert(Messager, "",IconType.Info,"提示");
            }
            // Waits for the local cache before any of the cache reads below, so the maps are built
            // from loaded data; the indicator is shown again once the wait ends.
            await HisLocalCacheUtil.WaitCacheLoaded(Loading);
            Loading?.Show();
            FaYaoState = true;
            // The default query window starts 14 days before the current moment and keeps the time
            // of day.
            BeginDate = DateTime.Now.AddDays(-14);
            PrintSizeType = HisConfiguration.GetBoolConfig("PrintSizeType", false);

            IsShowMerged = HisModule.HaveHisParam(ModuleId, HisSysParam.SYS_PA_100346, "1", "0", false);
            // A single placeholder instance that carries only the ID and name fields is reused at
            // the head of the pharmacy, department, staff and patient-type lists.
            dynamic aa = new ExpandoObject();
            ((IDictionary<string, object>)aa)[DataConstant.ID_FIELD_NAME] = "";
            aa.name = "--全部类型--";
            try
            {
                List<object> yaoFangMes = HisLocalCacheUtil.YaoFangDatas(true, false);
                if (yaoFangMes == null || yaoFangMes.Count == 0)
                {
                    throw new Exception("系统中不存在药方，请先添加药方后再重试");
                }
                
                // When this parameter check returns true, the placeholder leads the pharmacy list
                // and the selection starts on it; otherwise the first real pharmacy's ID becomes
                // the default.
                bool isHide = HisModule.HaveHisParam(ModuleId, HisSysParam.SYS_PA_100326, "0", "0", false);
                if (isHide)
                {
                    yaoFangMes.Insert(0, aa);
                }
                // ToDictionary throws on a repeated key, so two entries with the same ID land in
                // the catch and skip everything after this point.
                YaoFangMap = yaoFangMes.ToDictionary(d => d.GetValue(DataConstant.ID_FIELD_NAME), d => d.GetValue(DataConstant.NAME_FIELD_NAME));
                if (isHide)
                {
                    YaoFangCode = "";
                }
                else
                {
                    YaoFangCode = yaoFangMes[0].GetValue(DataConstant.ID_FIELD_NAME);
                }

                List<object> KaiDanKeShiList = HisLocalCacheUtil.LoadTableData(HisLocalCacheUtil.Department, null, "name");
                if (KaiDanKeShiList == null || KaiDanKeShiList.Count == 0)
                {
                    throw new Exception("系统中不存在科室，请先添加科室后再重试");
                }
                KaiDanKeShiList.Insert(0, aa);
                KaiDanKeShiMap = KaiDanKeShiList.ToDictionary(d => d.GetValue(DataConstant.ID_FIELD_NAME), d => d.GetValue(DataConstant.NAME_FIELD_NAME));
                KaiDanKeShiCode = "";

                List<object> FaYaoRenYuanList = HisLocalCacheUtil.LoadTableData(HisLocalCacheUtil.Hospital_User, null, "name");
                if (FaYaoRenYuanList == null || FaYaoRenYuanList.Count == 0)
                {
                    throw new Exception("系统中不存在人员，请先添加人员后再重试");
                }
                FaYaoRenYuanList.Insert(0, aa);
                FaYaoRenYuanMap = FaYaoRenYuanList.ToDictionary(d => d.GetValue(DataConstant.ID_FIELD_NAME), d => d.GetValue(DataConstant.NAME_FIELD_NAME));
                // The staff filter is set by name rather than by code, matching the placeholder's
                // name.
                FaYaoRenYuanName = "--全部类型--";

                List<object> KaiDanYiShengList = HisLocalCacheUtil.LoadTableData(HisLocalCacheUtil.Doctor_Info, null, "name");
                if (KaiDanYiShengList == null || KaiDanYiShengList.Count == 0)
                {
                    throw new Exception("系统中不存在开单医生，请先添加科室后再重试");
                }
                // The doctor, billing-unit and fee-type maps get no placeholder, so they hold only
                // real entries.
                KaiDanYiShengMap = KaiDanYiShengList.ToDictionary(d => d.GetValue(DataConstant.ID_FIELD_NAME), d => d.GetValue(DataConstant.NAME_FIELD_NAME));

                List<object> BingRenTypeList = HisLocalCacheUtil.LoadGroupData(GroupConstant.Patient_Type);
                if (BingRenTypeList == null || BingRenTypeList.Count == 0)
                {
                    throw new Exception("系统中不存在病人类型，请先添加后再重试");
                }
                BingRenTypeList.Insert(0, aa);
                // This map is keyed by the group and entry-name fields, which the placeholder does
                // not set.
                BingRenTypeMap = BingRenTypeList.ToDictionary(d => d.GetValue(DataConstant.COUNTER_OR_GROUP_FIELD_NAME), d => d.GetValue(DataConstant.ENTRY_NAME_FIELD_NAME));

                List<object> JiJiaDanWeiList = HisLocalCacheUtil.LoadTableData(HisLocalCacheUtil.Project_Unit, null, "name");
                if (JiJiaDanWeiList == null || JiJiaDanWeiList.Count == 0)
                {
                    throw new Exception("系统中不存在计价单位，请先添加后再重试");
                }
                JiJiaDanWeiMap = JiJiaDanWeiList.ToDictionary(d => d.GetValue(DataConstant.ID_FIELD_NAME), d => d.GetValue(DataConstant.NAME_FIELD_NAME));

                List<object> FeiYongTypeList = HisLocalCacheUtil.LoadTableData(HisLocalCacheUtil.Fare_Type, null, "name");
                if (FeiYongTypeList == null || FeiYongTypeList.Count == 0)
                {
                    throw new Exception("系统中不存在费用类型，请先添加后再重试");
                }
                FeiYongTypeMap = FeiYongTypeList.ToDictionary(d => d.GetValue(DataConstant.ID_FIELD_NAME), d => d.GetValue(DataConstant.NAME_FIELD_NAME));

                // From here on the lists are not checked for null or empty; a null list makes
                // ToDictionary throw, and the catch reports it like the explicit errors.
                List<object> TrueFalseList = HisLocalCacheUtil.LoadGroupData(GroupConstant.GROUP_11);
                TrueFalseMap = TrueFalseList.ToDictionary(d => d.GetValue(DataConstant.COUNTER_OR_GROUP_FIELD_NAME), d => d.GetValue(DataConstant.ENTRY_NAME_FIELD_NAME));

                List<object> ContainerNumberList = HisLocalCacheUtil.LoadTableData(HisLocalCacheUtil.YaoFang_Container_Info, null, "");
                ContainerNumberMap = ContainerNumberList.ToDictionary(d => d.GetValue(DataConstant.ID_FIELD_NAME), d => d.GetValue(DataConstant.NAME_FIELD_NAME));

                // Source codes are fixed here: "0" is outpatient and "1" is inpatient.
                ComeFromMap = new Dictionary<object, object>() { { "0", "门诊" }, { "1", "住院" } };

                //剂型配置
                List<object> collation_type = HisLocalCacheUtil.LoadGroupData("1");
                JiXingMap = collation_type.ToDictionary(d => d.GetValue(DataConstant.COUNTER_OR_GROUP_FIELD_NAME), d => d.GetValue(DataConstant.ENTRY_NAME_FIELD_NAME));

                List<object> yaopins = HisLocalCacheUtil.LoadTableData(HisLocalCacheUtil.YaoPin_Info, null, "");
                YaoPinDatas = yaopins;
                // Drugs are kept both as the full record list and as a map from serial number to
                // generic name.
                MaterialModes = yaopins.ToDictionary(
                    t => t.GetValue(DataConstant.SERIAL_NUMBER_FILED_NAME), t => t.GetValue(DataConstant.YAOPIN_GENERIC_NAME)
                    );

                PackageSettings = HisLocalCacheUtil.PackageSettingMap();
                UseTracingCode = HisModule.HaveHisParam(ModuleId, HisSysParam.SYS_PA_100322, "1", "0", false);
            }
            catch (Exception ex)
            {
                // Only the message is shown; maps set before the failure keep their new values and
                // the later ones are not assigned.
                WdWinUtils.Alert(Messager, ex.Message, IconType.Error, "提示");
            }
            // This runs after success or after a caught failure, so the indicator is hidden in
            // both cases.
            Loading?.Hide();
            BeginDateFocus = true;
        }
    }
}
