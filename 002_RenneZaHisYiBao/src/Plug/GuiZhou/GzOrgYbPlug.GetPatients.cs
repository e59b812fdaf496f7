/*
 * Runs patient sign-in for this insurance plug. It builds a card-reading fragment, wires the
 * fragment's query events to loader methods of this partial class and to a CardReadSubmitter, and
 * shows it in a modal dialog. Once the dialog closes, it stores the model's IsDefFace flag, asks
 * for confirmation when chronic-disease records exist but none was picked, and copies the chosen
 * chronic disease or disease type onto the selected patient and its first group. The one selected
 * patient is returned in a list.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Windows;
using Newtonsoft.Json.Linq;
using RenneZa.Common.Command;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.His.Common.Util;
using RenneZa.His.YiBao.Exceptions;
using RenneZa.His.YiBao.Interface;
using RenneZa.His.YiBao.Model;
using RenneZa.His.YiBao.Plug.GuiZhou.GzOrg.Fragments;
using RenneZa.His.YiBao.Util;

namespace RenneZa.His.YiBao.Plug.GuiZhou {
    public partial class GzOrgYbPlug : YBBase {

        #region 贵州患者签到

        /// <summary>
        /// 贵州
        /// </summary>
        /// <exception cref="YBException"></exception>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override List<YBPatient> GetPatients() {
            try {
                CardReadSubmitter submitter = new CardReadSubmitter();
                submitter.Owner = this;
                InitBuss(0);

                #region 贵州个人签到
                GzOrgReadCardFgm fgm = new GzOrgReadCardFgm();
                submitter.CardReadFragment = fgm;
                // DevInfo is assigned before Init(true) runs, so the value is already set while
                // the model initialises.
                fgm.Model.DevInfo = READ_CAR_NET_CODE;
                fgm.Model.Init(true);
                // This handler is assigned with '=' and so replaces any earlier one, while the
                // events below are added with '+='.
                fgm.Model.OnQueryPatients = LoadPatientsFromCard;
                fgm.Model.OnQueryManTe += LoadFeeDetails;  //查询门诊慢特病
                fgm.Model.OnCheckDaiYu += LoadTreatmentInfo;  //查询门诊慢特病的待遇  
                fgm.Model.OnQueryLeiJi += LoadCumulativeInfo;  //查询门诊慢病的累计缴费
                fgm.Model.OnQuery5205 += LoadFeeDetails5205;
                fgm.Model.OnQuery5302 += LoadFixedMedicalInfo;
                fgm.Model.OnQuery5303 += LoadData5303;
                fgm.Model.OnRuYuanUndoBy5303 += BindInpatientPatient;
                fgm.Model.OnQuery5304 += LoadMedicalRecords;
                fgm.Model.UpdatePasswordCommand = new ActionCommand(submitter.SubmitCardRead, 500);

                //需要显示病种信息，用于和诊断匹配
                fgm.Model.OnQueryBingZhong += LoadDiseaseTypes;
                fgm.Model.OnSYMZCQJJ += submitter.RunOperation;
                fgm.Model.OnCXZJ += submitter.ProcessCxzjOperation;
                fgm.Model.OnGZ7204 += submitter.ProcessGz7205Operation;


                FragmentDialogWindow win = new FragmentDialogWindow(fgm);
                // The IsDefFace flag is saved on this cancel path as well as after it, so the
                // choice persists even when sign-in is abandoned.
                if (win.ShowDialog() != true || fgm.Model.SelectedPatient == null) {
                    HisConfiguration.SetConfig(HisConfiguration.YB_REGISTER_CARD, fgm.Model.IsDefFace);
                    throw new YBException("取消操作！", context) { IsCancel = true };
                }
                HisConfiguration.SetConfig(HisConfiguration.YB_REGISTER_CARD, fgm.Model.IsDefFace);
                // The checks short-circuit, so the prompt appears only when chronic-disease rows
                // were loaded and none is selected. Any answer but Yes cancels.
                if (fgm.Model.FEEDETAIL != null
                    && fgm.Model.FEEDETAIL.Count > 0
                    && fgm.Model.SelectedFEEDETAIL == null
                    && WdWinUtils.AskYesNo("注意：医保人员，需要同时登记长慢病，如果无长慢病，请点击否，返回操作。继续登记，请点击是。", "提示") != MessageBoxResult.Yes) {
                    throw new YBException("取消操作！", context) { IsCancel = true };
                }

                #endregion

                #region 统筹病种 - 长慢病
                // The chronic-disease code and name go to three places: the typed properties, the
                // patient's indexer and Groups[0]. A patient with no groups would throw here, and
                // the outer catch wraps that error.
                if (fgm.Model.SelectedFEEDETAIL != null) {
                    string code = fgm.Model.SelectedFEEDETAIL.Value<string>("sj_dise_no");  //慢性病登记号
                    string name = fgm.Model.SelectedFEEDETAIL.Value<string>("sj_dise_name");//慢性病登记名
                    YBPatientGroup pg = fgm.Model.SelectedPatient.Groups[0];
                    fgm.Model.SelectedPatient.ChronicDiseaseCode = code;
                    fgm.Model.SelectedPatient.ChronicDiseaseName = name;
                    fgm.Model.SelectedPatient["sj_dise_no"] = code;
                    fgm.Model.SelectedPatient["sj_dise_name"] = name;
                    AddGroupProperty(pg, "sj_dise_no", code);
                    AddGroupProperty(pg, "sj_dise_name", name);
                }
                #endregion

                #region 病种
                string BingZhongType = "";
                string BingZhongCode = "";
                string BingZhongName = "";
                bool save_bz = false;
                // A selected chronic-disease row takes priority over SelectedBingZhong. In that
                // case BingZhongType stays "", because only YbDiseaseType supplies a type.
                if (fgm.Model.SelectedFEEDETAIL != null) {
                    JToken feedetail = fgm.Model.SelectedFEEDETAIL;
                    BingZhongCode = feedetail.Value<string>("sj_dise_no");
                    BingZhongName = feedetail.Value<string>("sj_dise_name");
                    save_bz = true;
                } else if (fgm.Model.SelectedBingZhong != null) {
                    YbDiseaseType bz = fgm.Model.SelectedBingZhong;
                    BingZhongType = bz.DiseType;  //门规病
                    BingZhongCode = bz.DiseNo;    //病种编码
                    BingZhongName = bz.DiseName;  //病种名称
                    save_bz = true;
                }

                // When neither a row nor a disease type was chosen, the patient's disease fields
                // are left as the fragment set them.
                if (save_bz) {
                    fgm.Model.SelectedPatient.BingZhongType = BingZhongType;
                    fgm.Model.SelectedPatient.BingZhong = BingZhongName;
                    fgm.Model.SelectedPatient.BingZhongCode = BingZhongCode;
                    fgm.Model.SelectedPatient["BingZhongCode"] = BingZhongCode;
                    fgm.Model.SelectedPatient["BingZhongName"] = BingZhongName;
                    fgm.Model.SelectedPatient["BingZhongType"] = BingZhongType;

                    YBPatientGroup pg = fgm.Model.SelectedPatient.Groups[0];
                    AddGroupProperty(pg, "BingZhongCode", BingZhongCode);
                    AddGroupProperty(pg, "BingZhongName", BingZhongName);
                    AddGroupProperty(pg, "BingZhongType", BingZhongType);
                }
                #endregion

                return new List<YBPatient> { fgm.Model.SelectedPatient };
            } catch (YBException) {
                throw;
            } catch (Exception ex) {
                // The stack trace goes to the log, and only ex.Message is carried into the
                // YBException raised for the caller.
                YBLogger.Log(ID, "签到时发生错误", ex.StackTrace, "");
                throw new YBException("签到时发生错误：" + ex.Message, context);
            }
        }
        #endregion

    }
}
