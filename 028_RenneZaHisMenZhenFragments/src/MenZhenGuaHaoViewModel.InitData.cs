/*
 * Prepares the outpatient registration form in a single async pass. It waits for the local cache,
 * then fills dictionaries, lists and default selections from cached base data and module
 * parameters. It awaits remote calls for pay types, registration fee items and, for non-admin
 * users, an invoice number, and finally decides how invoices are shown. Any exception stops
 * loading, shows an alert and closes the fragment, and the loading indicator is hidden in every
 * case.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using RenneZa.Api.V2.His.Api;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.His.Common;
using RenneZa.His.Common.HisCache;
using RenneZa.His.Common.Util;
using RenneZa.His.Models.Db;
using RenneZa.His.MenZhen.Util;

namespace RenneZa.His.MenZhen.Fragments
{
    using His = RenneZa.His.Common.His;

    public partial class MenZhenGuaHaoViewModel : ListViewModel<object>
    {
        /// <summary>
        /// Callers cannot await this method, so its errors are handled inside and never reach the
        /// caller.
        /// </summary>
        public async void InitData()
        {
            try
            {
                InitRequiredFeilds();

                Loading?.Show("数据加载中...");
                // Must come before every LoadBaseDict, LoadTableData and Hospital* lookup below,
                // because those read from the local cache.
                await HisLocalCacheUtil.WaitCacheLoaded();

                // Only the exact string "1" turns these flags on; any other value, including the
                // empty default, leaves them false.
                IsShowNonlocalYb = string.Equals(HisModule.HisParam(ModuleId, HisSysParam.SYS_PA_100166, ""), "1");
                IsEditYLZH = string.Equals(HisModule.HisParam(ModuleId, HisSysParam.SYS_PA_100365), "1");

                // Sets StartTime to the day-start value of now, moved back three days, and EndTime
                // to the day-end value of now.
                StartTime = DateTimeUtil.DateTimeToStart(DateTime.Now).AddDays(-3);
                EndTime = DateTimeUtil.DateTimeToEnd(DateTime.Now);
                Csrq = DateTime.Now;
                Age = "0";
                IsRvisit = false;

                Zjlx = HisLocalCacheUtil.LoadBaseDict("ZJLX");
                SelectedZjlx = Zjlx?[0];

                Nldw = HisLocalCacheUtil.LoadBaseDict("NLDW");
                SelectedNldw = Nldw?[0];

                LocalCachedQuery<CachedUser>.New().Query();
                Czy = HisLocalCacheUtil.LoadTableData(HisLocalCacheUtil.Hospital_User);

                Sex = HisLocalCacheUtil.LoadBaseDict("XBBM");
                SelectedSex = Sex?[0];
                SexDict = Sex?.ToDictionary(it => (object)it.Id, it => (object)it.Name);

                // Both dictionaries map TYPE to NAME, but each comes from its own call, so they
                // are separate instances. A duplicate TYPE would make ToDictionary throw, which
                // the catch block handles.
                Brlx = HisLocalCacheUtil.HospitalYiBaoDatas().ToDictionary<dynamic, object, object>(it => it["TYPE"], it => it["NAME"]);
                SelBrlxValue = Brlx?.First().Key.ToString();
                MzDgvBrlx = HisLocalCacheUtil.HospitalYiBaoDatas().ToDictionary<dynamic, object, object>(it => it["TYPE"], it => it["NAME"]);

                Ghlx = HisLocalCacheUtil.LoadBaseDict("GHLX");
                SelectedGhlx = Ghlx?[0];

                Jzzt = HisLocalCacheUtil.LoadBaseDict("JZZT");
                SelectedJzzt = Jzzt?[0];

                // The first returned pay type becomes the default selection.
                var payTypes = await BasePayTypeApi.List(His.his.HospitalCode, SysConstant.MZ);
                PayType = payTypes;

                SelectedPayType = PayType?[0];

                NationDict = HisLocalCacheUtil.LoadBaseDict("YHGJ").ToDictionary(it => it.Id, it => it.Name);
                SelNation = NationDict?.First().Key;

                CountryDict = HisLocalCacheUtil.LoadBaseDict("GJDQ")
                    .ToDictionary(it => it.Id, it => it.Name);
                if (CountryDict != null && CountryDict.Count > 0)
                {
                    // "CHN" is set whenever the dictionary has entries; the code does not check
                    // that this key exists.
                    SelCountry = "CHN";
                }

                MarryDict = HisLocalCacheUtil.LoadBaseDict("HYZK").ToDictionary(it => it.Id, it => it.Name);
                SelMarrry = MarryDict?.First().Key;


                // 加载科室
                var deptDatas = HisLocalCacheUtil.HospitalDeptsByAttr("OUTPNT_ATTR");
                RegDeptList = new List<object>();
                if (deptDatas != null && deptDatas.Count > 0)
                {
                    foreach (dynamic dd in deptDatas)
                    {
                        // Each department object gets a NAMEPYM value computed from its
                        // DepartmentName before it joins RegDeptList.
                        dd.NAMEPYM = PyWbCode.getPyCode(dd.DepartmentName, 9);
                        RegDeptList.Add(dd);
                    }
                }

                //默认科室
                var defaultDeptName = HisModule.HisParam(ModuleId, HisSysParam.SYS_PA_100332);
                if (!string.IsNullOrWhiteSpace(defaultDeptName))
                {
                    // Matches on the exact DepartmentName. When nothing matches, DeptText and
                    // SelectedDept keep their earlier values.
                    var regDeptData = deptDatas.FirstOrDefault(item => { return ((dynamic)item).DepartmentName == defaultDeptName; });
                    if (regDeptData != null)
                    {
                        DeptText = defaultDeptName;
                        SelectedDept = regDeptData;
                    }
                }

                Jgid = His.his.HospitalCode;


                var addressLevel = HisModule.HisParam(ModuleId, HisSysParam.SYS_PA_100104, HisSysParam.VALUE_100104Default);
                AddressList = HisLocalCacheUtil.FindAddressByLevel(addressLevel);

                // 获取挂号费
                RegisterFareItemList = await GyDictZtInfoApi.ListByFeeClassify("SF01", His.his.HospitalCode);
                // Having no fee item is treated as fatal: the exception reaches the catch, which
                // alerts and closes the window.
                if (RegisterFareItemList == null || RegisterFareItemList.Count == 0)
                {
                    throw new Exception("当前没有挂号费用项目，请先维护！");
                }

                RegisterFareItem = RegisterFareItemList[0];

                //获取医院权限
                RBtnResister = !RenneZa.His.Common.His.IsHospitalAdmin;   // 挂号权限
                RBtnReResister = !RenneZa.His.Common.His.IsHospitalAdmin; // 退号权限
                RBtnEditInfo = !RenneZa.His.Common.His.IsHospitalAdmin;   //修改病人信息权限

                if (!RenneZa.His.Common.His.IsHospitalAdmin)
                {
                    string fphm = await CommUtil.GetFPcode((short)SysConstant.MZ);
                    Fphm = fphm;
                }

                // The style depends only on whether the hospital code starts with this prefix.
                IllnessItemStyle = His.his.HospitalCode.StartsWith("36340100") ? "方水山" : "其他医院";
                // Sorts by the first spelling of NAME, and breaks ties with the converted string
                // of the whole item.
                IllnessDatas = HisLocalCacheUtil.FindIllnessDatas()?
                    .OrderBy(item => DictConverter.FirstSpell(((dynamic)item)["NAME"].ToString()))
                    .ThenBy(item => DictConverter.ConvertString(item))
                    .ToList();

                ZhiYeDict = HisLocalCacheUtil.LoadBaseDict("ZHIYE").ToDictionary(it => (object)it.Id, it => (object)$"{it.Name}({it.Id})");
                // Index 0 and the first key describe the same entry only while the dictionary
                // keeps its insertion order.
                SelZhiYeIndex = 0;
                SelZhiYeValue = ZhiYeDict.First().Key.ToString();


                //显示发票模式
                IsShowInvoiceMode = true;
                // If the global parameter is "0", invoice mode is hidden and IsOnlineInvoice is
                // left unset. Otherwise a non-blank local config value decides. For example, a
                // global "1" with a local "0" gives false, and a global "1" with a blank local
                // value gives true.
                if (string.Equals(HisUtils.GetElectronicInvoiceParam(), "0"))
                {
                    IsShowInvoiceMode = false;
                }
                else
                {
                    var yp = HisConfiguration.GetConfig("ElectronicInvoiceParam", "");
                    if (string.IsNullOrWhiteSpace(yp))
                    {
                        IsOnlineInvoice = string.Equals(HisUtils.GetElectronicInvoiceParam(), "1");
                    }
                    else
                    {
                        IsOnlineInvoice = string.Equals(yp, "1");
                    }
                }
                
            }
            catch (Exception ex)
            {
                // Closing the fragment means a half-loaded form is not left open after a failure.
                WdWinUtils.Alert("挂号窗口加载异常," + ex.Message, "提示");
                Fragment.Close();
            }
            finally
            {
                // Runs after success and after failure, so the indicator is also hidden after the
                // fragment closes.
                Loading?.Hide();
            }
        }
    }
}
