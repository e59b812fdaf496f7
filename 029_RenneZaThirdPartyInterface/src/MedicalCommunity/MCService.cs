/*
 * Wraps a third-party medical-insurance interface chosen by a type code and forwards login,
 * patient, diagnosis, prescription, exam and lab data to it. Instances come only from New, which
 * creates the implementation through MCInterfaceFactory, calls Init and stores it in Interface.
 * Each forwarding method catches exceptions and returns the user's answer to a continue-or-stop
 * confirm dialog, so true can also mean "go on despite the error". Prescription posting usually
 * first turns prescription codes into detail records through a service request. IsUse reads a
 * semicolon-separated system parameter to decide whether this integration is active.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using RenneZa.His.Common;
using RenneZa.Api.V2.His.Api.Auto;
using RenneZa.Common.Util;
using Renneza.Service.Client;

namespace RenneZa.ThirdParty.Interface.MedicalCommunity
{

    public class MCService
    {
        /// <summary>
        /// Assigned only in New, after Init has run, and never cleared; every Post method and
        /// SignInOrOut call through it.
        /// </summary>
        private IMCInterface Interface;

        private MCService() { }

        /// <summary>
        /// Returns null when the factory gives no implementation for ThirdType, so callers must
        /// check before use.
        /// </summary>
        public static MCService New(int ThirdType)
        {
            IMCInterface _interface = MCInterfaceFactory.Create(ThirdType);
            MCService _service = new MCService();
            if (_interface != null)
            {
                _interface.Init();
                _service.Interface = _interface;
                return _service;
            }
            return null;
        }



        public bool PostLoginInfo(int buzType = 0)
        {
            try
            {
                return this.Interface.PostLoginInfo(buzType);
            }
            catch (Exception ex)
            {
                // The dialog's Yes/No becomes the result, letting the caller continue or stop
                // after a failed call.
                return WdWinUtils.WinConfirm("医保接口执行出错：" + ex.Message + "；是否继续?", "诊间支付提示");
            }
        }

        public bool PostPatientInfo(dynamic patientInfo, int buzType = 0)
        {
            try
            {
                return this.Interface.PostPatientInfo(patientInfo, buzType);
            }
            catch (Exception ex)
            {
                return WdWinUtils.WinConfirm("医保接口执行出错：" + ex.Message + "；是否继续?", "诊间支付提示");
            }
        }

        public async Task<bool> PostDiagnosis(dynamic patientInfo, dynamic diagnosis, int buzType = 0)
        {
            try
            {
                // A null or empty diagnosis list returns false without contacting the interface.
                if (diagnosis != null && diagnosis.Count > 0)
                {
                    return this.Interface.PostDiagnosis(patientInfo, diagnosis, buzType);
                }
                return false;
            }
            catch (Exception ex)
            {
                return WdWinUtils.WinConfirm("医保接口执行出错：" + ex.Message + "；是否继续?", "诊间支付提示");
            }
        }

        public async Task<bool> PostPrescription(dynamic patientInfo, Dictionary<string, dynamic> dictData, int buzType = 0)
        {
            try
            {
                if (patientInfo != null && dictData != null && dictData.Count > 0)
                {
                    // With buzType 1, dictData is posted as given. Any other value needs a
                    // "prescriptionIdList" entry, and the dictionary indexer throws
                    // KeyNotFoundException when it is missing, which ends in the catch dialog
                    // below.
                    if (buzType != 1)
                    {
                        dynamic prescriptionIdList = dictData["prescriptionIdList"];
                        if (prescriptionIdList == null || prescriptionIdList.Count == 0)
                        {
                            return false;
                        }
                        // Holds whatever details were gathered before any failed lookup, and that
                        // list is posted only when the user chooses to go on.
                        List<object> prescriptionList = await this.getPrescriptionList(prescriptionIdList);
                        if (prescriptionList == null)
                        {
                            return false;
                        }
                        // Overwrites or adds the "prescriptionList" key, so the interface
                        // implementation reads the fetched details from the same dictionary it
                        // receives.
                        dictData["prescriptionList"] = prescriptionList;
                    }
                    return this.Interface.PostPrescription(patientInfo, dictData, buzType);
                }
                return false;
            }
            catch (Exception ex)
            {
                return WdWinUtils.WinConfirm("医保接口执行出错：" + ex.Message + "；是否继续?", "诊间支付提示");
            }
        }

        public async Task<bool> PostJCItems(dynamic patientInfo, dynamic jcList, int buzType = 0)
        {
            try
            {
                // A null or empty exam list returns false and nothing is sent.
                if (jcList != null && jcList.Count > 0)
                {
                    return this.Interface.PostJCItems(patientInfo, jcList, buzType);
                }
                return false;
            }
            catch (Exception ex)
            {
                return WdWinUtils.WinConfirm("医保接口执行出错：" + ex.Message + "；是否继续?", "诊间支付提示");
            }
        }

        public async Task<bool> PostJYItems(dynamic patientInfo, dynamic jyList, int buzType = 0)
        {
            try
            {
                // A null or empty lab list returns false and nothing is sent.
                if (jyList != null && jyList.Count > 0)
                {
                    return this.Interface.PostJYItems(patientInfo, jyList, buzType);
                }
                return false;
            }
            catch (Exception ex)
            {
                return WdWinUtils.WinConfirm("医保接口执行出错：" + ex.Message + "；是否继续?", "诊间支付提示");
            }
        }

        /// <summary>
        /// Errors here are only written to the console, with no dialog and no result for the
        /// caller.
        /// </summary>
        public void SignInOrOut(bool isSignIn)
        {
            try
            {
                if (isSignIn)
                {
                    this.Interface.SignIn();
                }
                else
                {
                    DateTime nowTime = DateTimeUtil.GetNowDate("HH:mm");
                    // Sign-out happens only after 23:50. For example, 23:51 signs out, while 23:50
                    // or 22:55 does nothing.
                    if (nowTime.Hour == 23 && nowTime.Minute > 50)
                    {
                        this.Interface.SignOut();
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.StackTrace);
            }
        }

        public static bool IsUse()
        {
            string thirdInterface = HisModule.HisParam(
                ModuleUtil.MODULE_ID,
                HisSysParam.SYS_PA_100327,
                "",
                false
            );
            if (string.IsNullOrWhiteSpace(thirdInterface))
            {
                return false;
            }
            // For a value such as "a;b", only the second part, "b", is compared with
            // MCConstant.MC_CODE_SD. Any parts after it are ignored.
            string[] thirdInterfaceArr = thirdInterface.Split(new char[] { ';' });
            // A value without a semicolon yields one part and counts as not in use.
            if (thirdInterfaceArr.Length < 2)
            {
                return false;
            }
            return string.Equals(MCConstant.MC_CODE_SD, thirdInterfaceArr[1]);
        }

        /// <summary>
        /// 获取处方列表
        /// </summary>
        private async Task<List<object>> getPrescriptionList(dynamic prescriptionIdList)
        {
            List<object> prescriptionList = new List<object>();
            try
            {
                // Codes are fetched one at a time. A failure stops the loop at that code and skips
                // every later code.
                foreach (var xmlCode in prescriptionIdList)
                {
                    // 通过xmlCode获取详情
                    var xmlResult = await ServiceRequestV2.Get("ClinicOrder1/api/xmlResult/getServerXmlDataBaseInfo")
                        .Arg("xmlCode", xmlCode)
                        .Arg("hospitalCode", His.Common.His.his.HospitalCode)
                        .RequestList();
                    // Each code can return several rows, and all of them are appended, so the
                    // result is one flat list.
                    prescriptionList.AddRange(xmlResult);
                }
            }
            catch (Exception ex)
            {
                if (!WdWinUtils.WinConfirm("医保获取处方详情出错：" + ex.Message + "；是否继续?", "诊间支付提示"))
                {
                    // Declining returns null, which PostPrescription treats as a reason to stop
                    // and return false.
                    return null;
                }
            }
            return prescriptionList;
        }

        /// <summary>
        /// 获取住院登记详情
        /// </summary>
        private async Task<dynamic> getZyPatientInfo(string registerId)
        {
            try
            {
                // Looks up the registration by id, scoped to the current hospital code.
                return await ZyRegisterInfoAutoApi.Get(registerId, His.Common.His.his.HospitalCode);
            }
            catch (Exception ex)
            {
                // The dialog's answer is ignored, and null is returned either way.
                WdWinUtils.WinConfirm("医保获取住院登记详情出错：" + ex.Message + "；是否继续?", "诊间支付提示");
            }
            return null;
        }

    }
}
