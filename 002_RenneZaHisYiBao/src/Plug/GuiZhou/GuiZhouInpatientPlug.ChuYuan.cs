/*
 * Handles inpatient discharge registration and its undo. Patients for whom IsYdPatient returns
 * false go straight to the base implementation. For the others, when InHospitalState is "1" or
 * YiLiaoType is "4", an XML discharge message with exchange code 3502 is built and sent through
 * CallServiceYD. After that, a dialog collects the settlement type and the personal-account
 * choice, which are written into the shared context before the status becomes ChuYuan.
 */
using RenneZa.His.YiBao.Exceptions;
using RenneZa.His.YiBao.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.Api.V2;
using System.Runtime.CompilerServices;
using System.IO.Compression;
using System.Windows.Forms;
using System.Security.Cryptography;
using RenneZa.His.YiBao.Plug.GuiZhou.GzOrg.Fragments;
using static RenneZa.His.YiBao.Plug.GuiZhou.GzOrgYbPlug;
using RenneZa.Controls;
using Renneza.Service.Client;
using RenneZa.His.YiBao.Plug.GuiZhou;
using Newtonsoft.Json;

namespace RenneZa.His.YiBao.Plug.GuiZhou
{
    /// <summary>
    /// 贵州职工住院医保类。
    /// </summary>
    public partial class GuiZhouInpatientPlug : GzOrgYbPlug
    {
        #region 办理类方法


        #region  出院登记
        /// <summary>
        /// 出院登记
        /// </summary>
        /// <param name="patient"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void ChuYuan(YBZhuYuanPatient patient)
        {
            //贵阳职工医保使用地医接口

            if (!IsYdPatient(patient.AreaType.ToString()))
            {
                // Patients rejected by IsYdPatient take the base discharge flow and skip
                // everything below.
                base.ChuYuan(patient);
                return;
            }


            // This runs before the XML is built and before the dialog opens, so both read patient
            // as it stands after this call.
            EditZhuYuanPatientInfo(patient);
            YBException ex = null;            

            //记账申请
            string outputXml = null;
            string businessId = "";

            {
                //先做离院接诊
                if ("1".Equals(patient["InHospitalState"]) || patient.YiLiaoType == "4")
                {
                    // A disease code is required, and this throws before any request is sent. For
                    // example, YiLiaoType "4" with an empty BingZhongCode never reaches the
                    // service.
                    if (string.IsNullOrEmpty(patient.BingZhongCode))
                    {
                        throw new Exception("地医入院需要选择病种编码");
                    }

                    // Values are concatenated into the XML as they are. The disease, diagnosis and
                    // procedure elements are sent empty, and inhosp_stas is fixed at 4.
                    string sXml = "";
                    sXml += @"<data_inputs>";
                    sXml += @"<insutype>" + AreaCode + @"</insutype>";
                    sXml += @"<insuplc_admdvs>" + patient.InsuplcAdmdvs + @"</insuplc_admdvs>";
                    sXml += @"<fixmedins_code>" + Common.His.his.YBHospitalCode + @"</fixmedins_code>";
                    sXml += @"<mdtrt_id>" + patient.YiBaoPatientId + @"</mdtrt_id>";
                    // The psn_no element is filled from the InHospitalNumber field of the patient.
                    sXml += @"<psn_no>" + patient["InHospitalNumber"] + @"</psn_no>";
                    sXml += @"<certno>" + patient.IDNumber + @"</certno>";
                    sXml += @"<psn_name>" + patient.PatientName + @"</psn_name>";
                    sXml += @"<gend>" + patient.Sex + @"</gend>";
                    sXml += @"<brdy>";
                    // If BirthDay is null, the null-conditional call yields null and the brdy
                    // element is left empty; RuYuanDateTime behaves the same way.
                    sXml += patient.BirthDay?.ToString(YdDateFormat);
                    sXml += @"</brdy>";
                    sXml += @"<adm_time>";
                    sXml += patient.RuYuanDateTime?.ToString(YdDateFormat);
                    sXml += @"</adm_time>";                    
                    sXml += @"<dscg_time>" + patient.ChuYuanDate.ToString(YdDateFormat) + @"</dscg_time>";
                    sXml += @"<psn_type>" + patient.InsureType + @"</psn_type>";
                    sXml += @"<emp_name>" + patient["EmployeeName"] + @"</emp_name>";
                    // The ipt_otp_no element takes the current user name, not a patient value.
                    sXml += @"<ipt_otp_no>" + Common.His.his.UserName + @"</ipt_otp_no>";
                    sXml += @"<biz_diise_ipt_type>" + patient.BingZhongCode + @"</biz_diise_ipt_type>";
                    sXml += @"<biz_diise_ipt_name>" + patient.BingZhongName + @"</biz_diise_ipt_name>";
                    sXml += @"<biz_dise_code></biz_dise_code>";
                    sXml += @"<dise_name></dise_name>";
                    sXml += @"<adm_diag_dscr/>";
                    sXml += @"<dscg_diag_dscr/>";
                    sXml += @"<diag_info>";
                    sXml += @"<diag><diag_code></diag_code><diag_name></diag_name><vali_flag></vali_flag></diag>";
                    sXml += @"</diag_info>";
                    sXml += @"<oprn_info>";
                    sXml += @"</oprn_info>";
                    sXml += @"<inhosp_stas>4</inhosp_stas>";
                    sXml += @"<chfpdr_name>" + patient.ParticipantName + @"</chfpdr_name>";
                    sXml += @"<chfpdr_tel>" + patient.ParticipantTelecom + @"</chfpdr_tel>";
                    sXml += @"</data_inputs>";
                    ex = null;
                    outputXml = null;
                    //交换编码
                    businessId = "3502";
                    // The data_inputs fragment is passed through BuildDataInputsInputXml before it
                    // is sent.
                    sXml = BuildDataInputsInputXml(sXml);

                    // Failures come back as a returned exception rather than being thrown here.
                    // The extra dictionary pairs mdtrtinfo.mdtrt_id with YiBaoPatientId, and
                    // outputXml is filled by reference.
                    ex = CallServiceYD(context, businessId, "3502", sXml, ref outputXml, patient.InsuplcAdmdvs,false,"",false,new Dictionary<string, dynamic>() { { "mdtrtinfo.mdtrt_id", patient.YiBaoPatientId } });

                    if(ex != null)
                    {
                        // An error whose message contains either of these texts is ignored, so the
                        // discharge goes on to settlement; any other error is rethrown.
                        if(ex.Message?.Contains("就诊登记重复")==true || ex.Message?.Contains("出院疾病查询")==true)
                        {

                        }
                        else
                        {
                            throw ex;
                        }
                    }                                        
                    
                }
            }
            // The dialog starts from DanWeiJieSuanType, with use of the personal account turned
            // on.
            string sJieSuanType = DanWeiJieSuanType;

            bool jiSuanGeRenAccount = true; 

            RenneZa.His.YiBao.Plug.GuiZhou.GzOrg.Fragments.GzOrgJieSuanFgm gzHb = new GzOrg.Fragments.GzOrgJieSuanFgm();

            // The settlement choices offered in the dialog come from the map for
            // ChuYuanJieSuanType.
            gzHb.Model.GeRenJieSuanTypeMap = GetMapByField(PatientProperty.ChuYuanJieSuanType);
            gzHb.Model.GeRenJieSuanType = sJieSuanType;
            gzHb.Model.IsUseGeRen = jiSuanGeRenAccount;

            FragmentDialogWindow win = new FragmentDialogWindow(gzHb);

            // Cancelling throws a YBException marked IsCancel, and the context is left untouched,
            // even though a 3502 request may already have been sent.
            if (win.ShowDialog() != true)
            {
                throw new YBException("用户取消", context) { IsCancel = true };
            }
            sJieSuanType = gzHb.Model.GeRenJieSuanType;
            jiSuanGeRenAccount = gzHb.Model.IsUseGeRen;

            // The personal-account choice is stored as both an input and an output, and the chosen
            // settlement type is stored on the context.
            context.SetInput(InputProperty.IsUseGeRen, jiSuanGeRenAccount);
            context[PatientProperty.ChuYuanJieSuanType] = sJieSuanType;
            context.SetOutput(OutputProperty.IsUseGeRen, jiSuanGeRenAccount);
            context.YBStatus = YBStatus.ChuYuan;
        }
        #endregion

        #region  出院登记 补偿（出院登记撤销）
        /// <summary>
        /// 出院登记撤销
        /// </summary>
        /// <param name="patient"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void ChuYuanUndo(YBZhuYuanPatient patient)
        {
            //贵阳职工医保使用地医接口

            if (!IsYdPatient(patient.AreaType.ToString()))
            {
                // Only patients rejected by IsYdPatient are handled here, through the base method.
                // For the rest, this returns without doing anything.
                base.ChuYuanUndo(patient);
                return;
            }

            
        }
        #endregion



        #endregion
    }
}
