/*
 * Works out the case code and admission count for a patient's record. The inpatient number falls
 * back to the register id. Unless multiple admissions are both present and enabled by a system
 * parameter, the code and count come from the archived admission records returned by the case info
 * API. A second parameter can force the code back to the inpatient number while keeping the
 * computed count. A small helper forwards a patient code and detail dictionary to the case info
 * search.
 */
using Microsoft.Win32;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using BribeFen;
using RenneZa.His.Models;
using RenneZa.Api.V2.Emr.Api;
using RenneZa.Common;
using RenneZa.Common.Fragments;
using RenneZa.Controls;
using RenneZa.Emr.Models;
using RenneZa.Emr.View;
using RenneZa.Emr.Main.Fragments.BingLi;
using RenneZa.His.Common;
using RenneZa.BribeFen;
using RenneZa.His.Dip;
using Xceed.Wpf.AvalonDock.Layout;
using log4net;
using RenneZa.His.YiBao;
using System.Windows.Controls.Primitives;
using System.Net.Http;
using System.Xaml;
using System.Security.Policy;
using Newtonsoft.Json.Linq;
using System.Windows.Shell;



using System.Windows.Media.Effects;

namespace RenneZa.Emr.Main.Fragments.BingLi {
    using His = RenneZa.His.Common.His;
    public partial class PatientBLHomeFgmVM : ModalViewModel {
        private async Task<CaseCodeInfo> GetCaseCodeInfo(string zyCode, string registerId, string idNo, DateTime ruYuanDate) {
            CaseCodeInfo result;
            // An empty or null inpatient number is replaced by the register id, so isMultiple is
            // then false.
            string code1 = String.IsNullOrEmpty(zyCode) ? registerId : zyCode;
            zyCode = code1;
            // 是否多次住院
            var isMultiple = !Equals(registerId, zyCode);
            // 是否支持多次住院
            var isSupportMultiple = MultipleAdmissionEnabledValue.Equals(HisModule.HisParam(PatientBLHomeListFgm.MODULE_ID, HisSysParam.SYS_PA_100035, ParamEnabledValue, false));
            var caseCodeInfo = new CaseCodeInfo { Code = zyCode, Times = 1};
            // Both conditions must hold to skip the archive lookup; the defaults already hold
            // zyCode and 1.
            if (isMultiple && isSupportMultiple) {
                caseCodeInfo.Code = zyCode;
                caseCodeInfo.Times = 1;
            }
            else {
                // 不支持多次住院或者单次住院, 根据归档病历主索引去取
                var resList = await PatientCaseInfoApi.FindPatientZhuYuanRecord(His.his.HospitalCode, idNo, registerId, ruYuanDate);
                // A null or empty result leaves the defaults of zyCode and 1 untouched.
                if (resList?.Count > 0) {
                    var index = 0;
                    var code = "";
                    // The first record sets code and makes index 1. Each later record increments
                    // index until one has that case code. For example, case codes C, X, C give
                    // index 2 at the break, so Times is 3.
                    foreach (var r in resList) {
                        if (String.IsNullOrEmpty(code)) {
                            index++;
                            if (String.Equals(registerId, r.GetString(EMR_PATIENT_CASEINFO_BASIC_TABLE.FIELD_INP_NO)))
                                code = r.GetString(EMR_PATIENT_CASEINFO_BASIC_TABLE.FIELD_CASE_CODE);
                            else code = r.GetString(EMR_PATIENT_CASEINFO_BASIC_TABLE.FIELD_INP_NO); // 因为归档接口缺陷, 无法承接多次住院
                        }
                        else {
                            if (String.Equals(code, r.GetString(EMR_PATIENT_CASEINFO_BASIC_TABLE.FIELD_CASE_CODE))) break;
                            else {
                                index++;
                            }
                        }
                    }
                    caseCodeInfo.Code = code;
                    caseCodeInfo.Times = index + 1;
                }
            }

            // This overrides only Code, so Times from the archive lookup is kept.
            if (ParamEnabledValue.Equals(HisModule.HisParam(PatientBLHomeFgm.MODULE_ID, HisSysParam.SYS_PA_100288, "", false))) caseCodeInfo.Code = zyCode;
            result = caseCodeInfo;
            return result;
        }

        /// <summary>
        /// Any result is left in whatever the API does with the passed dictionary; nothing is
        /// returned here.
        /// </summary>
        private async Task SearchCaseDetail(string patientCode, IDictionary<string, object> detail) {
            await PatientCaseInfoApi.GetSearchInfo(patientCode, detail);
        }
    }
}
