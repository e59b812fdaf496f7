/*
 * Builds the medical-insurance outpatient record for a registration, combining the saved
 * registration, the insurance patient lookup and the view model's current patient, diagnosis,
 * department and doctor selections into a single object with one diagnosis entry.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Windows.Threading;
using RenneZa.Calling.Core;
using RenneZa.Common;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.His.Common;
using RenneZa.His.Models.Db;
using RenneZa.His.MenZhen.Util;
using RenneZa.His.YiBao.Model;
using RenneZa.His.YiBao.Service;
using RenneZa.Controls;
using RenneZa.DocView;
using RenneZa.His.Common.Util;
using RenneZa.Api;
using RenneZa.His.Models;

namespace RenneZa.His.MenZhen.Fragments
{
    public partial class MenZhenGuaHaoViewModel : ListViewModel<object>
    {
        /// <summary>
        /// Reads the view model's current diagnosis, name, ID number and payment-type selection, so
        /// these must be set before calling.
        /// </summary>
        private YBMenZhenPatient GetYBMenZhenPatient(MzRegisterInfo regModel, YBPatient ybPatientInfo)
        {
            var ybwarpper = new YBMenZhenPatient
            {
                MenZhenNo = regModel.RegisterId,
                ZhenDuanCode = ICDCode,
                ZhenDuanName = ICDName,

                YBPayType = SelectedDjlx.Key,
                Name = Brxm,

                ZhenJianHaoMa = Zjhm,
                SourceData = ybPatientInfo?.SourceData,
                YBPatientInfo = ybPatientInfo,
                AreaType = ybPatientInfo.AreaType,
                ChronicDiseaseCode = ybPatientInfo.ChronicDiseaseCode,
                ChronicDiseaseName = ybPatientInfo.ChronicDiseaseName,
                DiagList = new List<dynamic>()
            };

            // The diagnosis entry is an ExpandoObject, so its property names are set dynamically
            // here and are not checked at compile time.
            dynamic diagItem = new ExpandoObject();
            diagItem.DiagNo = "1";
            // Takes the first diagnosis type in the cache; First throws if that dictionary is
            // empty.
            diagItem.DiagType = CommDataCache.DiagTypeDict.First().Key;
            diagItem.Code = ICDCode;
            diagItem.Name = ICDName;
            diagItem.DeptCode = SelectedDept.DepartmentId.ToString();
            // With no doctor selected, the logged-in user stands in as the diagnosing doctor.
            diagItem.DoctorCode = SelectedDoctor == null ? (Common.His.his.UserId.ToString() ?? "") : SelectedDoctor.Id + "";
            diagItem.DoctorName = SelectedDoctor == null ? Common.His.his.UserName : SelectedDoctor.Name + "";
            diagItem.CreateTime = DateTime.Now.ToString(DateTimeUtil.DateFormatLong);
            ybwarpper.DiagList.Add(diagItem);

            return ybwarpper;
        }
    }
}
