/*
 * Fills this view model's lookup data before the form is used. LoadData shows the loading
 * indicator and waits for the local HIS cache. It then copies pharmacy, patient type, sex,
 * department, doctor, usage, charge class, record type and disease lists from that cache into
 * bound properties, picks the column layout from a system parameter, reads saved history records
 * from a file beside the executable, and finally requests an invoice number. Any exception stops
 * the rest of the load and appears as one warning. InitYiLiaoCode asks a service for the
 * institution code only when the selected patient type is not an insurance patient.
 */
using Microsoft.Win32;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Printing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using RenneZa.Admin;
using RenneZa.Common;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.Controls;
using RenneZa.Emr.View;
using RenneZa.His.Common;
using RenneZa.His.Models;
using RenneZa.His.MenZhen.ViewModel;
using RenneZa.His.YiBao;
using RenneZa.His.Models.Db;
using RenneZa.ThirdParty.Api;
using System.Data;
using RenneZa.His.YiBao.Api;
using RenneZa.His.MenZhen.Util;
using Renneza.Service.Client;
using System.Windows.Forms;
using System.Security.Cryptography;
using Newtonsoft.Json.Linq;
using RenneZa.Calling.Core;
using RenneZa.His.YiBao.Util;
using System.Dynamic;
using Renneza.Service.Client.Data;
using RenneZa.His.Common.HisCache;
using HisCache = RenneZa.His.Common.HisCache;

namespace RenneZa.His.MenZhen.Fragments
{
    public partial class BelvoVanShouFeiViewModelNew : ListViewModel<ExpandoObject>
    {
        /// <summary>
        /// Being async void, this cannot be awaited, so callers cannot tell when the properties
        /// below are set; its own failures are caught and shown as a warning.
        /// </summary>
        public async void LoadData()
        {
            try
            {

                // Only the exact value "是" turns this on; any other value, including the ""
                // default, leaves it false.
                IsEditYLZH = HisModule.HisParam(ModuleId, HisSysParam.SYS_PA_100365, "", false) == "是";
                Loading?.Show();
                // Every cache read below runs only after this wait completes.
                await HisCache.HisLocalCacheUtil.WaitCacheLoaded(Loading);
                IsOutline = RenneZa.His.Common.His.IsOutline;
                IsShowNonlocalYb = HisModule.HisParam(ModuleId, HisSysParam.SYS_PA_100166, "", false) == "是";
                YaoPinDgDatas = new ObservableCollection<ExpandoObject>();
                // 药房
                var dic1 = HisCache.HisLocalCacheUtil.YaoFangDatas(true, false);
                YaoFangCombox = dic1;

                // 病人类型
                var dic19 = HisCache.HisLocalCacheUtil.HospitalYiBaoDatas();
                // In offline mode, rows whose 保险类型标志 converts to 2 are left out. A non-numeric
                // flag makes Convert.ToInt32 throw, which ends the load.
                if (IsOutline)
                {
                    BingRenType = dic19?.FindAll(x => Convert.ToInt32(DataUtil.GetItemValue(x, "保险类型标志")) != 2).ToDictionary(x => DataUtil.GetItemValue(x, "医保类型"), x => DataUtil.GetItemValue(x, "医保类型"));
                }
                else
                {
                    // Key and value are both the 医保类型 text. A duplicate type makes ToDictionary
                    // throw, and a null cache result leaves BingRenType null.
                    BingRenType = dic19?.ToDictionary(x => DataUtil.GetItemValue(x, "医保类型"), x => DataUtil.GetItemValue(x, "医保类型"));
                }
                // Resets the selection to the first entry of whichever list was built above.
                BingRenTypeIndex = 0;
                // 性别
                var dic20 = HisCache.HisLocalCacheUtil.LoadTableData("PUB_SEX_DIC_V", new Dictionary<string, object>
                {
                    { "SKIN_TEST_SITE", 1121 }

                }, "DISP_INDEX");
                // Maps XINGBIE_ID to XINGBIE; a repeated id throws and ends the load.
                XingBie = dic20.ToDictionary(k => DataUtil.GetItemValue(k, "XINGBIE_ID"), k => DataUtil.GetItemValue(k, "XINGBIE"));
                // 开单科室(所内部门)

                KaiDanKeShiDatas = HisCache.HisLocalCacheUtil.DepartmentDatas(true);
                // 接诊科室(临床科室)
                JieDanKeShiDatas = HisCache.HisLocalCacheUtil.DepartmentDatas(false);
                // Id-to-name map over the same clinical department rows bound to JieDanKeShiDatas.
                JieDanDept = JieDanKeShiDatas.ToDictionary(x => DataUtil.GetItemValue(x, "BUMEN_ID"), x => DataUtil.GetItemValue(x, "BUMEN"));
                DoctorStyle = "DOCTOR_TEST";
                KaiDanDoctorDatas = HisCache.HisLocalCacheUtil.DoctorDatas(true, false);
                JieDanDoctorDatas = HisCache.HisLocalCacheUtil.DoctorDatas(false, false);
                var ypUsage = HisLocalCacheUtil.LoadTableData("HIS_YP_USAGE_DIC_V", null);
                // Gives every usage row a VALUE entry equal to its NAME. The same rows then serve
                // as both YaoPinUnitDatas and the source of the id-to-name map.
                ypUsage.ForEach(x => ((IDictionary<string, object>)x)["VALUE"] = DataUtil.GetItemValue(x, "NAME"));
                YaoPinUnitDatas = ypUsage;
                YaoPinUnit = ypUsage.ToDictionary(k => DataUtil.GetItemValue(k, "USAGE_ID"), k => DataUtil.GetItemValue(k, "NAME"));
                // 费用类型
                var feiYongListData = HisCache.HisLocalCacheUtil.LoadTableData("HIS_CHARGE_ITEM_CLASS_DIC_V", null);
                FeiYongType = feiYongListData.ToDictionary(k => DataUtil.GetItemValue(k, "ITEM_CLASS_ID"), k => DataUtil.GetItemValue(k, "ITEM_CLASS"));
                // 病历类型
                var bilileixing = HisCache.HisLocalCacheUtil.LoadTableData("PUB_SEX_DIC_V", new Dictionary<string, object>
                {
                    { "SKIN_TEST_SITE", 22 }
                }, "DISP_INDEX");
                // Reads the same view as the sex list, filtered on 22 instead of 1121, through the
                // REP_TYPE_ID and REP_TYPE fields.
                JiuZhenTypeDatas = bilileixing.ToDictionary(k => DataUtil.GetItemValue(k, "REP_TYPE_ID"), k => DataUtil.GetItemValue(k, "REP_TYPE"));

                // 初始化样式
                IllnessItemStyle = "DISEASE";
                // Sorted by ICD10 code, then by name; if the cache returns null, the whole chain
                // short-circuits and IllnessDatas is null.
                IllnessDatas = HisCache.HisLocalCacheUtil.FindIllnessDatas()?.OrderBy(x => DataUtil.GetItemValue(x, "ICD10")).ThenBy(x => DataUtil.GetItemValue(x, "ICD10_NAME")).ToList();

                // The column count and the item style change together: 16 columns with
                // "BelvoVanShouFeiTwo" and 14 with "BelvoVanShouFeiThree".
                if (HisModule.HaveHisParam(ModuleId, HisSysParam.SYS_PA_100203, "是", RenneZa.His.Common.His.his.IsShowCountryInfo ? "是" : "否", false))
                {
                    ColumnCount = 16;
                    NameItemStyle = "BelvoVanShouFeiTwo";
                }
                else
                {
                    ColumnCount = 14;
                    NameItemStyle = "BelvoVanShouFeiThree";
                }
                // FileName is appended directly to the base directory string with no separator
                // added.
                string fileName = AppDomain.CurrentDomain.BaseDirectory + FileName;
                if (!File.Exists(fileName))
                {
                    // Creating an empty file on first run lets ReadAllLines succeed and return no
                    // lines.
                    File.Create(fileName)?.Close();
                }
                var str = File.ReadAllLines(fileName);
                BelvoVanHistoryDatas = new ObservableCollection<BelvoVanModel>();
                // Each line of the history file holds one JSON BelvoVanModel. A blank line
                // deserializes to null and is skipped. A malformed line throws, which ends the
                // whole load in the catch.
                foreach (var item in str)
                {
                    var data = JsonConvert.DeserializeObject<BelvoVanModel>(item);
                    if (data != null)
                    {
                        BelvoVanHistoryDatas.Add(data);
                    }
                }
                NewRowFocus = true;
                // Runs only if every step above succeeded.
                GetInvoiceNumber();
            }
            catch (Exception ex)
            {
                Messager.Warning("初始化加载数据失败!" + ex.Message);
            }
            finally
            {
                // Hides the indicator on both success and failure.
                Loading?.Hide();
            }
        }
        public async void InitYiLiaoCode()
        {
            try
            {
                // A null BingRenTypeItem or a non-numeric flag throws here and is reported by the
                // catch below.
                int insuranceType = int.Parse(BingRenTypeItem.YIBAO_TYPE_FLAG);
                if (!YBCommUtil.IsYbPatient(insuranceType))
                {
                    // The query is keyed only on the current hospital code.
                    var resData = await ServiceRequestV2.Get("sl.internal.hospitalYiLiaoCode").Arg("query.hospitalCode", RenneZa.His.Common.His.his.HospitalCode).RequestAsync("", true);
                    if (resData != null)
                    {
                        // Set only when a response arrives; a null Data gives null, and a null
                        // response keeps the previous code.
                        YiLiaoCode = resData.Data?.ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                Messager.Warning("加载医疗机构代码失败:" + ex.Message);
            }
        }
    }
}
