/*
 * Fetches the patient results for one application from the service and builds a dynamic
 * ExpandoObject that merges them with the application bill, the patient, the selected item groups
 * and their equipment, then returns it. The service response supplies the code, message and result
 * list. The item groups held on ApplyBillModel supply the joined names, ids and the summed charge.
 * The first group alone picks the equipment and the sample type. The instance lookup maps
 * translate sample and department keys, and OnDictLisComparisons receives the half-built object
 * before the remaining fields are set.
 */
#pragma warning disable 1591
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Dynamic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using RenneZa.Lis.Models;
using System.Windows;
using RenneZa.Lis.Valid;
using Renneza.Service.Client;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
namespace RenneZa.Lis.Business.ViewModel
{
    partial class ApplyModel: ListViewModel<ExpandoObject>
    {
        
        /// <summary>
        /// Awaits the single service request, so the caller gets the finished object only after the
        /// response arrives; birthDay and fileId are copied through unchanged.
        /// </summary>
        public async Task<dynamic> OnCallbackValues(ApplyBill applyInfo, PatientInfo patient, string birthDay, string fileId)
        {
            var response = await ServiceRequestV2.Get(LisConstant.APPLY_PATIENT_INFO)
                     .Arg(KeyConst.APPLY_ID, applyInfo.Id)
                     .RequestAsync();
            string code = response.One<string>("code");
            string message = response.One<string>("message");
            // Each entry is later treated as dynamic, so entries must accept new properties being
            // set on them.
            List<object> lstResults = response.List<object>("lstResults");
            dynamic values = new ExpandoObject();
            values.code = code;
            values.message = message;
            values.id = applyInfo.Id;
            ObservableCollection<AppplyGroup> appGrogroupDatas = ApplyBillModel.ApplyGroupDatas;//多项目申请（A姓名，B姓名）
            List<HospitalEquip> equips = ApplyBillModel.HospitalEquips;//设备类别
            double totalMoney = 0.00;
            StringBuilder sbitemName = new StringBuilder();
            StringBuilder ids = new StringBuilder();
            // Indexing the first group needs at least one selected group, which also keeps the
            // trailing-comma trims below from running on empty builders.
            AppplyGroup one = appGrogroupDatas[0];
            foreach (AppplyGroup item in appGrogroupDatas)
            {
                sbitemName.Append(item.CombinationName).Append(",");
                ids.Append(item.Id).Append(",");
                // Charges are parsed text; for example, charges "12.5" and "30" sum to 42.5, which
                // is later stored as "42.5".
                totalMoney = totalMoney + double.Parse(item.Charge);
            }
            // The equipment of the first group is used for every result, so the code expects a
            // matching equipment entry to exist.
            HospitalEquip hospitalEquip = equips.FirstOrDefault(c => c.Id == one.EquipTypeId);
            foreach (dynamic variantdata in lstResults)
            {
                variantdata.wwsqsbId = hospitalEquip.Id;
                variantdata.wwsqsbName = hospitalEquip.Name;
            }
            // Drops the trailing comma left by the loop, turning "A,B," into "A,B".
            sbitemName.Length -= 1;
            ids.Length -= 1;
            values.wwsqCombinName = sbitemName.ToString();//检查项目名称
            values.exemplarNo = applyInfo.ApplyCode;
            values.noDetails = applyInfo.ApplyCode;
            values.SampleID = applyInfo.MachineNumber;
            values.originalSampleID = applyInfo.SourceCode;
            // The patient source text is mapped to a short code, and any value not listed falls
            // back to "PE".
            if("住院".Equals(applyInfo.PatientSource))
            {
                values.wwsqhuanzhelxName = ("INP");
            }else if("门诊".Equals(applyInfo.PatientSource))
            {
                values.wwsqhuanzhelxName = ("OUT");
            }else if("急诊".Equals(applyInfo.PatientSource)){
                  values.wwsqhuanzhelxName = ("EMR");
            }else{
                  values.wwsqhuanzhelxName = ("PE");
            }
            values.sex = patient.Sex.ToString();
            values.patientName = patient.PatientName;
            values.patientAge = applyInfo.Age.ToString();
            // An age unit other than the two listed falls back to "Y", the same as the first case.
            if("岁".Equals(applyInfo.AgeUnit))
            {
                values.patientAgeunit = ("Y");
            }else if("月".Equals(applyInfo.AgeUnit)){
                values.patientAgeunit = ("M");
            }else{
                values.patientAgeunit=("Y");
            }
            values.birthday = birthDay;
            values.patientId = patient.CardNo;
            values.visitId = "";
            values.patientBednumber = (string.IsNullOrEmpty(patient.Address)?"":patient.Address);
            // Runs before the sample fields are added, so that call sees only the fields set up to
            // this point.
            OnDictLisComparisons(values, hospitalEquip.TypeId);
            string exemplarType = BiaoBenTranMap[one.ExemplarId].ToString();//--标本中文转英文
            values.exemplarType = exemplarType;
            values.exemplarTypeName = JqBiaoBenMap[exemplarType].ToString();
            values.patientDiagnosis = applyInfo.Diagnosis;
            values.patientDiagnosisCode = "";
            // Timestamps are stepped back from the apply time: with 10:00 this gives 09:30 here,
            // 09:40 for the sample date and 09:50 for the register date.
            DateTime cjDate = applyInfo.ApplyTime.AddMinutes(-30);
            values.jcysDate=DateTimeUtil.DateFormatString(cjDate,DateTimeUtil.DateFormatLong);
            values.jcysId = applyInfo.ApplyDoctor;
            values.jcysName = applyInfo.ApplyDoctorName;
            values.jcysdeptId = DeptPtMap[applyInfo.ApplyDept];
            values.jcysdeptName = applyInfo.ApplyDeptName;
            DateTime SampleDate = applyInfo.ApplyTime.AddMinutes(-20);
            values.cyyDate = DateTimeUtil.DateFormatString(SampleDate,DateTimeUtil.DateFormatLong);
            values.djyId = applyInfo.RegisterDocName;
            values.djyName = applyInfo.ApplyDoctorName;
            values.kssqdeptId = DeptPtMap[applyInfo.ApplyDept];
            values.kssqdeptName = applyInfo.ApplyDeptName;
            values.cyyId = code;
            values.cyyName = message;
            DateTime RegisterDate = applyInfo.ApplyTime.AddMinutes(-10);
            values.djyDate = DateTimeUtil.DateFormatString(RegisterDate,DateTimeUtil.DateFormatLong);
            values.djyDocName = applyInfo.RegisterDocName;
            values.sqDate = DateTimeUtil.DateFormatString(applyInfo.ApplyTime,DateTimeUtil.DateFormatLong);
            // Uses the register doctor name when no receiving doctor is given.
            values.jscId = String.IsNullOrWhiteSpace(applyInfo.ReceiveDoc)?applyInfo.RegisterDocName:applyInfo.ReceiveDoc;
            values.wwsqksrkrqDate = DateTimeUtil.DateFormatString(applyInfo.ExamineDate,DateTimeUtil.DateFormatLong);
            values.wwsqksrkrqId = applyInfo.ExamineDocName;
            values.wwsqksrkrqDeptId = DeptPtMap[applyInfo.ExamineDept];
            values.deptId = DeptMap[applyInfo.ExamineDept];
            values.shchsprqDate =DateTimeUtil.DateFormatString(applyInfo.AuditDate,DateTimeUtil.DateFormatLong);
            values.shchspId =  applyInfo.AuditDocName;
            // Reuses the audit date string already formatted for shchsprqDate.
            values.bgsj = values.shchsprqDate;
            values.shsprqDate =applyInfo.AuditDocName;
            values.jfZongJe = totalMoney.ToString();
            values.editTimeStamp = fileId;
            values.dist=applyInfo.SourceCode;
            values.wwsqsbType =BiaoBenTypeMap[one.ExemplarId];
            values.wwsqsbName = code;
            values.wwsqsbCode = message;
            values.wwsqsbunitNode="检验－实验";
            values.wwsqItems=ids.ToString();
            values.wwsqItemNames = sbitemName.ToString();
            // Returns the same result list whose entries were given the equipment id and name
            // above.
            values.lstResults=lstResults;
            return values;
        }
    }
}
