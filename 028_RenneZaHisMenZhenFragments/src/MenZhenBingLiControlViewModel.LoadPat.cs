/*
 * Loads one outpatient's case record and diagnoses into the view model's bound properties, and
 * shows knowledge-base reminders for that patient. LoadPat requests the record by card id and
 * hospital code, then fills vitals, histories and eye values from it, or from a blank MzCaseRec
 * when none is returned. GetRemind reads the patientInfo that LoadPat stored, so it depends on
 * LoadPat having run first.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using RenneZa.Api.V2.His.Api;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.His.Models.Db;
using Renneza.Service.Client;

namespace RenneZa.His.MenZhen.Fragments
{
    /// <summary>
    /// 门诊病历
    /// </summary>
    public partial class MenZhenBingLiControlViewModel : ListViewModel<object>
    {
        public async Task LoadPat(dynamic patientInfo)
        {
            // Cleared before any early return, so a null patient or blank card id never leaves the
            // previous patient's diagnoses on screen.
            this.ICDList = null;
            if (patientInfo == null)
            {
                return;
            }
            // Stored before the card id check, so GetRemind can still read this patient even when
            // loading stops early.
            this.patientInfo = patientInfo;
            string cardId = patientInfo.CardId;
            if (string.IsNullOrWhiteSpace(cardId))
            {
                return;
            }
            ResponseEntityV2 responseEntity = await ServiceRequestV2.Get(GetApi.Name).Arg(GetApi.ArgCardId, cardId).Arg(GetApi.ArgHospitalCode, Common.His.his.HospitalCode).RequestAsync("", true, 1);
            this.caseRec = responseEntity.One<MzCaseRec>("caseRec", true);
            List<MzDiagRecord> diagRecords = responseEntity.List<MzDiagRecord>("diagRecords", true);
            // With no case record, ICDList is reset and every other field is cleared.
            if (this.caseRec == null)
            {
                // A fresh MzCaseRec supplies the model's own defaults for the narrative and eye
                // fields, while the vitals text boxes are emptied directly.
                MzCaseRec emptyRec = new MzCaseRec();
                this.ZhuSu = emptyRec.Narration;
                this.BingShi = emptyRec.MedicalHistory;
                this.JiWangShi = emptyRec.JiWangShi;
                this.IsGuoMingShi = emptyRec.IsGm;
                this.GuoMingShi = emptyRec.AllergyHistory;
                this.TiWen = "";
                this.MaiBo = "";
                this.HuXi = "";
                this.XueYang = "";
                this.XueTang = "";
                this.CanHouXueTang = "";
                this.XueYaDi = "";
                this.XueYaGao = "";
                this.PingJunYa = "";
                this.TiJian = "";
                this.ChuLi = "";
                this.ShenGao = "";
                this.TiZhong = "";
                this.XinLv = "";
                this.SuiJiXueTang = emptyRec.RandomBloodSugar;
                this.BMI = emptyRec.Bmi;
                this.YouYanShiLi = emptyRec.RgihtEyeVision;
                this.YouYanJiaoZhengShiLi = emptyRec.RightEyeCorrectedVision;
                this.YouYanYanYa = emptyRec.IopOd;
                this.ZuoYanShiLi = emptyRec.LeftEyeVision;
                this.ZuoYanJiaoZhengShiLi = emptyRec.LeftEyeCorrectedVision;
                this.ZuoYanYanYa = emptyRec.IopOs;
                this.IsShowBtnZYGBL = false;
            }
            if (this.caseRec != null)
            {
                // Returned diagnosis records take priority. Without them the list is rebuilt from
                // the code and name pairs stored on the case record itself.
                if (diagRecords != null && diagRecords.Count > 0)
                {
                    this.ICDList = new ObservableCollection<MzDiagRecord>(diagRecords);
                }
                else
                {
                    this.ICDList = new ObservableCollection<MzDiagRecord>(Util.CommUtil.DiagToList(this.caseRec.MzDiagnosisCode, this.caseRec.MzDiagnosis, this.caseRec.MzQtDiagCode, this.caseRec.MzQtDiag));
                }
                this.ZhuSu = this.caseRec.Narration;
                this.BingShi = this.caseRec.MedicalHistory;
                this.JiWangShi = this.caseRec.JiWangShi;
                this.IsGuoMingShi = this.caseRec.IsGm;
                this.GuoMingShi = this.caseRec.AllergyHistory;
                // A zero numeric vital is shown as an empty box rather than "0". For example,
                // Pulse 0 gives "" and Pulse 72 gives "72".
                this.TiWen = ((this.caseRec.Temperate == 0m) ? "" : this.caseRec.Temperate.ToString());
                this.MaiBo = ((this.caseRec.Pulse == 0) ? "" : this.caseRec.Pulse.ToString());
                this.HuXi = ((this.caseRec.Breath == 0) ? "" : this.caseRec.Breath.ToString());
                this.XueYang = ((this.caseRec.BloodOxygen == 0) ? "" : this.caseRec.BloodOxygen.ToString());
                // Text vitals arrive as strings, so only null needs mapping to "".
                this.XueTang = this.caseRec.BloodSugar ?? "";
                this.CanHouXueTang = this.caseRec.PostprandialBloodSugar ?? "";
                this.XueYaDi = ((this.caseRec.BloodLow == 0) ? "" : this.caseRec.BloodLow.ToString());
                this.XueYaGao = ((this.caseRec.BloodHigh == 0) ? "" : this.caseRec.BloodHigh.ToString());
                this.PingJunYa = ((this.caseRec.BloodAverage == 0) ? "" : this.caseRec.BloodAverage.ToString());
                this.TiJian = this.caseRec.PhysicalExam ?? "";
                this.ChuLi = this.caseRec.DealOpinion ?? "";
                this.ShenGao = this.caseRec.Height ?? "";
                this.TiZhong = this.caseRec.Weight ?? "";
                this.XinLv = this.caseRec.HeartRate.ToString() ?? "";
                this.SuiJiXueTang = this.caseRec.RandomBloodSugar;
                this.BMI = this.caseRec.Bmi;
                this.YouYanShiLi = this.caseRec.RgihtEyeVision;
                this.YouYanJiaoZhengShiLi = this.caseRec.RightEyeCorrectedVision;
                this.YouYanYanYa = this.caseRec.IopOd;
                this.ZuoYanShiLi = this.caseRec.LeftEyeVision;
                this.ZuoYanJiaoZhengShiLi = this.caseRec.LeftEyeCorrectedVision;
                this.ZuoYanYanYa = this.caseRec.IopOs;
                // The button is hidden by default and becomes visible only when the MellaTix
                // plug-in is in use and at least one returned diagnosis record has DiseaseDict 1.
                // Diagnoses rebuilt from the case record are not checked.
                this.IsShowBtnZYGBL = false;
                if (ThirdParty.Interface.MellaTix.MellaTixPlug.IsUse)
                {
                    if (diagRecords?.FindAll((MzDiagRecord f) => f.DiseaseDict == 1)?.Count > 0)
                    {
                        this.IsShowBtnZYGBL = true;
                    }
                }
            }
        }

        /// <summary>
        /// Declared async void, so callers cannot await it, and any exception, including one from a
        /// missing patientInfo, ends in the empty catch.
        /// </summary>
        public async void GetRemind()
        {
            try
            {
                // Nothing is requested unless the reminder feature is enabled.
                if (this.IsEnableCRB)
                {
                    List<object> remindList = await ThirdIdrsEmrActivityInfoApi.GetRemind(patientInfo.CardId.ToString(), "");
                    // Entries whose text is empty are dropped, so a reply holding only blanks
                    // raises no alert.
                    remindList = remindList?.FindAll((object w) => w.ToString() != "");
                    if (remindList != null && remindList.Any())
                    {
                        // Remaining reminders are joined with commas. For example, "A" and "B"
                        // become "A,B" inside the alert text.
                        string text = string.Join(",", remindList.ToList().Select((object f) => f));
                        WdWinUtils.Alert("知识库提醒：" + text + "请核实", "提示");
                    }
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
