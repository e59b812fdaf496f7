/*
 * Prepares the patient-information view model in the doctor workstation. One method verifies a
 * Guangzhou health code and may copy its ID number into the certificate-number field. LoadViewData
 * first stores the caller's patient, department, room and operation type, then reads system
 * parameters and waits for the local cache. After that it builds the lookup dictionaries the form
 * binds to, picks diagnosis column styles by hospital code prefix, and loads the existing patient
 * unless a new one is being added. Exceptions in either method are shown to the user rather than
 * rethrown.
 */
using Microsoft.Win32;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using RenneZa.His.Common;
using RenneZa.His.Common.HisCache;
using RenneZa.Common.Util;
using RenneZa.His.MenZhen.Util;
using RenneZa.His.MenZhen.ViewModel;
using RenneZa.Api.V2.His.Api;
using RenneZa.His.Common.Util;
using RenneZa.Common.Fragments;
using System.Windows.Forms;
using Renneza.Service.Client;
using RenneZa.ThirdParty.Api;
using System.Net.Http;
using RenneZa.ThirdParty;
using RenneZa.ThirdParty.Api.GzHealthCode.Response;
using RenneZa.ThirdParty.Api.GzHealthCode;

namespace RenneZa.His.MenZhen.Fragments.DoctorWorkstation
{
    public partial class PatientInfoViewModel : ListViewModel<object>
    {
        /// <summary>
        /// 广州健康码验证方法
        /// </summary>
        public async void VerifyGzHealthCode()
        {
            try
            {
                HealthCodeVerifyResponse healthCodeVerifyResponse = await HealthCodeUtil.HealthCodeVerify("284900000100");
                isVerified = true;
                // The response is cached keyed by its ID number, so verifying the same person
                // again overwrites the earlier entry.
                HealthCodeUtil.IdNoHealthCodeMap[healthCodeVerifyResponse.IdNumber] = healthCodeVerifyResponse;

                // In edit mode (OptType 2) the certificate number is left alone; only the verified
                // flag and the cache are updated.
                if (!IsEditing)
                {
                    // If a different non-blank number is already entered, the user must confirm
                    // before it is replaced. A blank field, or the same number, is filled without
                    // asking.
                    if (!string.IsNullOrWhiteSpace(Zjhm) && !healthCodeVerifyResponse.IdNumber.Equals(Zjhm))
                    {
                        if (WdWinUtils.WinConfirm("身份证读取成功，是否使用此身份证信息？", "提示"))
                        {
                            Zjhm = healthCodeVerifyResponse.IdNumber;
                        }
                    }
                    else
                    {
                        Zjhm = healthCodeVerifyResponse.IdNumber;
                    }
                }
            }
            catch (System.Exception ex)
            {

                // When the verify call itself throws, isVerified keeps its previous value and only
                // the message is shown.
                WdWinUtils.Alert(ex.Message, "提示");
            }
        }

        public async void LoadViewData(object patientInfo, string deptCode, string zhenShiCode, int optType)
        {

            // These are assigned before the try block, so they hold the caller's values even if
            // the rest of the loading fails.
            this.patientInfo = patientInfo;
            this._deptCode = deptCode;
            this._zhenShiCode = zhenShiCode;
            this.OptType = optType;
            // Only operation type 2 counts as editing, which is the check VerifyGzHealthCode
            // relies on.
            this.IsEditing = optType == 2;

            try
            {


                // Parameter 100364 set to "1" makes FaBingRiQi below use the long date format; the
                // default "0" keeps the short format.
                ShowHHMMSS = "1".Equals(HisModule.HisParam(ModuleId, HisSysParam.SYS_PA_100364, "0", false));


                InitRequiredFeilds();


                // The dictionaries built below come from the local cache, so loading waits for it
                // first; the Loading indicator is handed to the wait.
                await HisLocalCacheUtil.WaitCacheLoaded(Loading);





                IsExeYb = HisConfiguration.GetBoolConfig(HisConfigCodeConstant.AUTO_CALL_WAIT_NO);
                Loading?.Show();
                BrlxDict = CommDataCache.BingRenType?.ToDictionary(i => i, i => i);
                SexDict = HisLocalCacheUtil.LoadBaseDict(SysConstant.XingBie).ToDictionary(i => (object)i.Code, i => (object)i.Name);

                ZjlxDict = HisLocalCacheUtil.LoadBaseDict(SysConstant.ZhengJian).ToDictionary(i => (object)i.Code, i => (object)i.Name);



                ParticipantCodeList = HisLocalCacheUtil.LoadBaseDict(HisBaseTables.HISK11_PARTICIPANT).ToDictionary(i => i.Code, i => i.Name);

                CountryList = HisLocalCacheUtil.LoadBaseDict(SysConstant.GuoJi).ToDictionary(i => i.Code, i => i.Name);
                // A default country is chosen only when the country list has entries.
                if (CountryList != null && CountryList.Count > 0)
                {
                    CountryCode = "156";
                }

                EthnicGroupCodeList = HisLocalCacheUtil.LoadBaseDict(SysConstant.MinZu).ToDictionary(i => i.Code, i => i.Name);
                DiagTypeDict = new Dictionary<object, object>();
                // The entries are copied into a new dictionary, so the view's dictionary is a
                // separate object from the cache's.
                foreach (string fzlx in CommDataCache.DiagTypeDict.Keys)
                {
                    DiagTypeDict[fzlx] = CommDataCache.DiagTypeDict[fzlx];
                }

                // First() throws on an empty dictionary; the catch then reports the error and
                // every later step is skipped.
                SelDiagTypeValue = DiagTypeDict.First().Key.ToString();
                ZhiYeDict = HisLocalCacheUtil.LoadBaseDict(SysConstant.ZhiYe).ToDictionary(i => (object)i.Code, i => (object)i.Name);
                SelZhiYeIndex = 0;
                SelZhiYeValue = ZhiYeDict.First().Key.ToString();
                HunYinDict = HisLocalCacheUtil.LoadBaseDict(SysConstant.HunYin).ToDictionary(i => (object)i.Code, i => (object)i.Name);
                NldwDict = HisLocalCacheUtil.LoadBaseDict(HisBaseTables.NLDW).ToDictionary(i => (object)i.Code, i => (object)i.Name);
                Csrq = DateTimeUtil.GetNowDate(DateTimeUtil.DateFormatShort);
                // With ShowHHMMSS true the onset date gets DateFormatLong, otherwise it gets the
                // same short format as Csrq.
                FaBingRiQi = ShowHHMMSS ? DateTimeUtil.GetNowDate(DateTimeUtil.DateFormatLong) : DateTimeUtil.GetNowDate(DateTimeUtil.DateFormatShort);
                ChangeDjlxDict("2");


                IsYiMiaoShow = true;
                //AH为阿克苏地区疾病诊断样式
                if (RenneZa.His.Common.His.his.HospitalCode.StartsWith(HospitalVersion.AKESU_AH))
                {
                    IllnessItemStyle = "Icd_MC_Country_AH";
                    IllnessItemStyleDgv = "Dgv_ICD_MC";
                    ICDHeader = "诊断编码";
                    ICDNameHeader = "诊断名称";
                    ICDCountryHeader = "国编编码";
                    ICDNameCountryHeader = "诊断名称";
                }
                else
                {
                    IllnessItemStyle = "Icd_MC_Country";
                    IllnessItemStyleDgv = "Dgv_ICD_MC_Country_Name";
                    ICDHeader = "西医编码";
                    ICDNameHeader = "诊断名称";
                    ICDCountryHeader = "国编编码";
                    ICDNameCountryHeader = "诊断名称";
                }

                string addressModel = HisModule.HisParam(ModuleId, HisSysParam.SYS_PA_100104, "广州");
                AddressList = HisLocalCacheUtil.FindAddressByLevel(addressModel);

                // Adding skips the patient load and instead picks the default patient type.
                if (optType != PatientInfoWindow.ADD)
                {
                    await LoadPatientInfo();
                    if (optType == PatientInfoWindow.JIE_ZHEN)
                    {
                        MzRegisterInfoApi.Get(
                            this.patientInfo.brid.ToString());
                    }
                }
                else
                {
                    // The parameter is 1-based. For example, "3" selects index 2, while "1" or an
                    // unparsable value (parsed as 0) selects index 0.
                    int.TryParse(HisModule.HisParam(ModuleId, HisSysParam.SYS_PA_100184, "1", false), out int selBrIndex);
                    if (selBrIndex > 0) selBrIndex -= 1;
                    SelBrlxIndex = selBrIndex;
                }

                // The default "2" leaves this hidden unless the parameter is set to "1".
                IsShowYiShiTong = "1".Equals(HisModule.HisParam(ModuleId, HisSysParam.SYS_PA_100204, "2", false));

                // Keeps only illness entries with a non-blank PyCodeBZ, sorted by code and then by
                // that code.
                IllnessDatasBZ = HisLocalCacheUtil.FindIllnessDatas().FindAll(i => !string.IsNullOrWhiteSpace(((dynamic)i).PyCodeBZ)).OrderBy(i => ((dynamic)i)[HisCacheColumn.CODE]).ThenBy(i => ((dynamic)i)[HisCacheColumn.PY_CODE_BZ]).ToList();
                IsShowYZ = RenneZa.His.Common.His.his.HospitalCode.StartsWith(HospitalVersion.JIAXING_YZ);
            }
            catch (Exception e)
            {
                ShowErrorMsg(e);
            }
            finally
            {
                // Runs after success or failure, so the loading indicator is hidden even when an
                // exception was reported.
                Loading?.Hide();
            }

        }

    }
}
