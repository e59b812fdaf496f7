/*
 * Splits the edited orders into three groups by their category code and forwards each non-empty
 * group to a medical community service created for a module. Drug orders go with the patient's
 * diagnosis list, which is fetched asynchronously.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net.Http;
using System.Windows.Controls;
using RenneZa.Api.V2.Common;
using RenneZa.Api.V2.Emr.Api;
using RenneZa.Common.Fragments;
using RenneZa.Emr.Models.Db;
using RenneZa.His.Common;
using RenneZa.His.Models.Db;
using RenneZa.His.Models.View;
using RenneZa.His.YiBao.Service;
using RenneZa.ThirdParty.Interface.MedicalCommunity;
using RenneZa.ThirdParty.Interface;
using System.Windows;
using System.Data;
using System.Dynamic;

namespace RenneZa.His.ZhuYuan.Fragments.DoctorsAdvice
{
    public partial class YiZhuEditViewModel : ListViewModel<ExpandoObject>
    {
        /// <summary>
        /// Being async void, the caller cannot await this method, and the later posts run after the
        /// diagnosis fetch returns control.
        /// </summary>
        async void PostMedicalCommunityService(ObservableCollection<PatientYiZhuRec> yzEditDatas)
        {
            var service = MCService.New(ModuleUtil.YGT_YSWN);
            // A null service means nothing is posted.
            if (service != null)
            {
                var yyEditDatas = yzEditDatas.Where(rec => rec.yZLBFBM == "201").ToList(); //药疗医嘱
                if (yyEditDatas.Count > 0)
                {
                    // The payload carries the drug orders and the diagnoses under separate keys.
                    var otherDic = new Dictionary<string, object>();
                    otherDic["yfsj"] = yyEditDatas;
                    var diagnoses = await PatientDiagnosisRecApi.List(PatientInfo.PatientId, true);
                    otherDic["jbsj"] = diagnoses;
                    service?.PostPrescription(PatientInfo, otherDic, 1);
                }
                // Lab and exam orders are posted even when there are no drug orders.
                var jyEditDatas = yzEditDatas.Where(rec => rec.yZLBFBM == "202").ToList(); //检验医嘱
                if (jyEditDatas.Count > 0) { service?.PostJYItems(PatientInfo, jyEditDatas, 1); }
                var jcEditDatas = yzEditDatas.Where(rec => rec.yZLBFBM == "203").ToList(); //检查医嘱
                if (jcEditDatas.Count > 0) { service?.PostJCItems(PatientInfo, jcEditDatas, 1); }
            }
        }
    }
}
