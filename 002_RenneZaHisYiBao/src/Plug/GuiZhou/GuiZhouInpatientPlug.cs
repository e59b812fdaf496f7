/*
 * Handles inpatient medical-insurance calls (registration, undoing it, editing the record,
 * deleting cost details) for patients that IsYdPatient accepts; every other patient goes to the
 * base class's version of the same method. Each override builds its request as an XML fragment by
 * string concatenation, wraps it with BuildDataInputsInputXml, sends it through
 * GzOrgYbPlug.CallServiceYD and throws the returned YBException if one comes back. Registration
 * also parses the reply with GetOutputXmlOne and turns it into output groups. A static
 * department-code map is filled from a system parameter once, before the class is first used.
 */
using System;
using System.Collections.Generic;
using RenneZa.His.YiBao.Interface;
using System.Data;
using RenneZa.Common;
using System.Windows;
using RenneZa.His.YiBao.Model;
using RenneZa.His.YiBao.Exceptions;
using System.Xml.Linq;

namespace RenneZa.His.YiBao.Plug.GuiZhou
{
    public partial class GuiZhouInpatientPlug : GzOrgYbPlug
    {

        static string YdDateTimeFormat = YBconstant.YD_DATETIME_FORMAT;
        static string YdDateFormat = YBconstant.YD_DATE_FORMAT;
        /// <summary>
        /// Filled by the static constructor from configuration text; the key is the part before ':'
        /// and the value the part after it.
        /// </summary>
        static Dictionary<string, string> YdDeptCodeMap = new Dictionary<string, string>();

        /// <summary>
        /// Runs once per process before any member of the class is used, so the map is ready before
        /// any request is built.
        /// </summary>
        static GuiZhouInpatientPlug()
        {
            // Any failure while reading or parsing the parameter is swallowed, which leaves the
            // map empty or partly filled rather than failing the class load.
            try
            {
                string yzDeptConf = RenneZa.His.Common.HisModule.HisParam(YBBase.MODULE_ID, RenneZa.His.Common.HisSysParam.SYS_PA_100323, "", false);
                if (!String.IsNullOrEmpty(yzDeptConf))
                {
                    // The parameter is a '|'-separated list of "key:value" pairs. For example
                    // "A:1|B:2|C" gives A→1 and B→2. C has no ':' and is skipped.
                    string[] items = yzDeptConf.Split('|');
                    foreach (var item in items)
                    {
                        string[] kv = item.Split(':');
                        if (kv.Length > 1)
                        {
                            // A repeated key overwrites the earlier one, so the last pair wins.
                            // Text after a second ':' is dropped because only kv[1] is kept.
                            YdDeptCodeMap[kv[0]] = kv[1];
                        }
                    }
                }
            }
            catch (Exception) { }

        }



        public override List<RenneZa.His.YiBao.Model.YBOutputPropertyGroup> ZhuYuanDengJi(RenneZa.His.YiBao.Model.YBZhuYuanPatient patient)
        {

            var context = base.context;

            Dictionary<string, object> input = context.Input;

            Dictionary<string, object> output = context.Output;


            YBPatient pat = context.GetData<YBPatient>(YBDataProperty.Patient);
            object yiliaoType = context.GetInput(InputProperty.YiLiaoType);

            // Patients this plugin does not handle go to the base registration unchanged, before
            // any dialog is shown or any request is built.
            if (!IsYdPatient(pat.AreaType.ToString())) return base.ZhuYuanDengJi(patient);

            object sex = pat[YBPatientProperty.Gender];
            if (("1").Equals(pat[YBPatientProperty.Gender])) sex = "2";


            string accntNo = "";
            // Asks the operator for the admission type. If the dialog is cancelled, accntNo stays
            // empty and is still sent as med_type and optns_name.
            var fg = new RenneZa.His.YiBao.Fragments.SelectDialogFgm();
            fg.Model.FieldName = "入院方式";

            fg.Model.FieldMap = new Dictionary<string, string>(){
                {"240101","急诊门诊入院"},
                {"240102","急诊直接入院"},
                {"240103","门诊入院"},
                {"240104","门诊转住院"}
            };
            var dialog = new RenneZa.Common.Fragments.FragmentDialogWindow(fg, null);
            if (dialog.ShowDialog() == true)
            {
                accntNo = fg.Model.FieldValue;
            }


            // RuYuanZhenDuan holds the admission diagnoses as a JSON array.
            var rList = Newtonsoft.Json.JsonConvert.DeserializeObject<List<Emr.Models.Db.PatientDiagnosisRec>>(patient.RuYuanZhenDuanList);
            // The entry marked as the main diagnosis is the principal one. It goes in
            // diag_code/diag_name, and it is removed from the list so it is not repeated under
            // diag_infos.
            var yzZhenDuan = rList.Find((z) => { return z.IsZhuZhenDuan; });
            rList.Remove(yzZhenDuan);

            string par = "";
            // The snowflake id is sent as "hji-<id>" in trns_no. The bare number is also kept as
            // the YiBao id returned to the caller.
            long transNo = RenneZa.Common.Util.SnowflakeTool.NextId();
            par += "<inpt_mdtrt>" + "<psn_no>" + pat[YBPatientProperty.InsuplcPsnno]?.ToString() + "</psn_no>";
            par += "<certno>" + patient.IDNumber + "</certno>";
            par += "<psn_cert_type>" + pat[YBPatientProperty.InsuplcCertType]?.ToString() + "</psn_cert_type>";
            par += "<psn_name>" + patient.PatientName + "</psn_name>";
            par += "<trns_no>" + $"hji-{transNo}" + "</trns_no>";
            par += "<atddr_no>" + yiliaoType + "</atddr_no>";
            // A status of 4 or lower sends "0", and anything higher sends "1". For example, status
            // 3 gives "0" and status 5 gives "1".
            par += "<acct_used_flag>" + (patient.ZhuYuanStatus <= 4 ? "0" : "1")+ "</acct_used_flag>";
            par += "<begntime>" + (patient.RuYuanDateTime?.ToString(YBconstant.YD_DATETIME_FORMAT)) + "</begntime>";
            par += "<med_type>" + accntNo + "</med_type>";
            par += "<diag_code>"+ yzZhenDuan.YbCode+ "</diag_code>";
            par += "<diag_name>" +  yzZhenDuan.YbName + "</diag_name>";
            par += "<dscg_cond>" +  patient.BingQing + "</dscg_cond>";
            par += "<dise_code>" + FindYdDeptYBCodeById(patient.RuYuanKeShi) + "</dise_code>";
            par += "<dise_name>" + patient.RuYuanKeShiName + "</dise_name>";
            par += "<divo_code>" +FindYBCodeById(patient.MenZhenDoctorId)+ "</divo_code>";
            par += "<divo_name>" + patient.MenZhenDoctor + "</divo_name>";
            par += "<bed_no>" + patient.BedNo + "</bed_no>";
            // Uses the case-record number when it is present and falls back to the inpatient
            // number when it is empty or null.
            par += "<hosp_med_rcd_no>" + (!String.IsNullOrEmpty(patient.BingLiNo) ? patient.BingLiNo : patient.ZhuYuanNo) + "</hosp_med_rcd_no>";
            par += "<nurs_ward_no>" + patient.BedNo + "</nurs_ward_no>";

            par += "<fix_blng_adm>";
            par += "<reg_optins>" + YBconstant.AREA_CODE + "</reg_optins>";
            par += "<reg_opter>" + Common.His.his.UserName + "</reg_opter>";
            par += "</fix_blng_adm>";
            par += "<dise_name>" + yzZhenDuan.YbName + "</dise_name>";

            par += "<diag_infos>";
            // Loops over the diagnoses left after the main one was removed. Chinese-medicine
            // diagnoses and causes are skipped, and only western diagnoses are written.
            for (int i = 0; i < rList.Count; i++)
            {
                var item = rList[i];
                if (YBconstant.CHINESE_ZHENGDUAN.Equals(item.Type) || YBconstant.CHINESE_BINGYIN.Equals(item.Type))
                {

                }
                else if (YBconstant.WEST_ZHENGDUAN.Equals(item.Type))
                {
                    par += "<infos>";

                    // The sort number is the list index plus one, not a count of the written
                    // entries. For example, [western, Chinese, western] produces sort numbers 1
                    // and 3.
                    par += $"<diag_srt_no>{i + 1}</diag_srt_no>";
                    par += "<diag_code>"+item.YbCode+"</diag_code>";
                    par += "<diag_name>" + item.YbName + "</diag_name>";
         
                    par += "</infos>";
                }
            }
            par += "</diag_infos>";


            // These elements are sent empty, so the request carries the full set of tags with no
            // content.
            par += "<dise_infos>";
            par += "</dise_infos>";

            par += "<fpsc_no>";
            par += "</fpsc_no>";

            par += "<paytWays>";
            par += "</paytWays>";
            par += "<psnOsCras>";
            par += "</psnOsCras>";
            par += "<spclUseFlag>";
            par += "</spclUseFlag>";
            par += "<psnPointFlag>";
            par += "</psnPointFlag>";
            par += ("<optns_name>" + accntNo + "</optns_name>");

            par += ("<opter_name>" + Common.His.his.UserName + "</opter_name>");
            par += "<ipt_no>";
            par += "</ipt_no>";


            par += "</inpt_mdtrt>";


            par = BuildDataInputsInputXml(par);

            YBException exec = null;
            string outPut = null;

            string apiUid = "461108300008";



            // CallServiceYD returns an exception instead of throwing it and fills outPut by ref.
            // The patient id goes in the extra dictionary under IS_OP_KEY, and pat.CenterCode
            // selects the centre.
            exec = GzOrgYbPlug.CallServiceYD(context, apiUid, "移动版住院登记", par, ref outPut,pat.CenterCode,false,"",false,new Dictionary<string, object>() { { YBconstant.IS_OP_KEY, pat.Id } });
            if (exec != null)
            {
                throw exec;
            }

            XElement ouputXml = GetOutputXmlOne(outPut);


            // The registration id handed back is the locally generated transaction number, not a
            // value read from the reply.
            long yiBaoId = transNo;


            var baseGroup = new Model.YBOutputPropertyGroup() { Id = patient.ZhuYuanNo, Name = "医保基本" };

            // Each reply field is copied by element name, and a missing element adds a null value.
            // The chosen admission type is added after the reply fields.
            AddGroupProperty(baseGroup, YBOutputPropertyName.MEDICAL_ORDER, ouputXml.Element(YBOutputPropertyName.MEDICAL_ORDER)?.Value);
            AddGroupProperty(baseGroup, YBOutputPropertyName.MDTRT_ID, ouputXml.Element(YBOutputPropertyName.MDTRT_ID)?.Value);
            AddGroupProperty(baseGroup, YBOutputPropertyName.NATY_CODE, ouputXml.Element(YBOutputPropertyName.NATY_CODE)?.Value);
            AddGroupProperty(baseGroup, YBOutputPropertyName.PSN_NO, ouputXml.Element(YBOutputPropertyName.PSN_NO)?.Value);
            AddGroupProperty(baseGroup, YBOutputPropertyName.PSN_NAME, ouputXml.Element(YBOutputPropertyName.PSN_NAME)?.Value);
            AddGroupProperty(baseGroup, YBOutputPropertyName.GEND, ouputXml.Element(YBOutputPropertyName.GEND)?.Value);

            AddGroupProperty(baseGroup, YBOutputPropertyName.BEGNTIME, ouputXml.Element(YBOutputPropertyName.BEGNTIME)?.Value);
            AddGroupProperty(baseGroup, YBOutputPropertyName.ACCT_NO, ouputXml.Element(YBOutputPropertyName.ACCT_NO)?.Value);

            AddGroupProperty(baseGroup, YBOutputPropertyName.OptNs_NAME, accntNo);

            var result = new List<Model.YBOutputPropertyGroup>();
            result.Add(baseGroup);

            // The base group comes first in the result, followed by one converted group per group
            // on the context patient.
            pat.Groups.ForEach(t => result.Add(ToOutputGroup(t)));

            // The YiBao id and the centre code are put into the context output so that later calls
            // for this patient can refer to them.
            context.SetOutput(OutputProperty.YiBaoId, yiBaoId).SetOutput(OutputProperty.DataCenterCode, pat.CenterCode);

            return result;
        }


        public override void ZhuYuanDengJiUndo(YBZhuYuanPatient patient)
        {
            YBPatient pat = context.GetData<YBPatient>(YBDataProperty.Patient);

            // The area check uses the patient held in the context, not the patient argument.
            if (!IsYdPatient(pat.AreaType.ToString()))
            {
                base.ZhuYuanDengJiUndo(patient);
                return;
            }

            string par = "";
            // The registration to cancel is identified by the YiBao id held on the patient
            // argument.
            par += "<data>"+"<ipt_medreg_id>" + patient.YiBaoId + "</ipt_medreg_id> ";
            par += "<canc_optins>" + Common.His.his.UserName + "</canc_optins>";
            par += "</data>";
            par = BuildDataInputsInputXml(par);
            YBException exec = null;
            string outPut = null;
            exec = GzOrgYbPlug.CallServiceYD(context,YdServiceApi.移动版_业务撤销, "业务撤销(YD-21)", par, ref outPut, pat.CenterCode, false, "",false, new Dictionary<string, object>() { { YBconstant.IS_OP_KEY, patient.YiBaoPatientId } });
            if (exec != null)
            {
                throw exec;
            }

            // An error_msg in a successful reply only raises an alert. The cancellation call
            // itself is not treated as failed.
            XElement ouputXml = GetOutputXmlOne(outPut);
            string msg = ouputXml.Element("error_msg")?.Value;
            if (!String.IsNullOrEmpty(msg))
            {
                RenneZa.His.Common.WdWinUtils.Alert("业务撤消提示："+msg,"提示");
            }
        }

        public override void EditZhuYuanPatientInfo(YBZhuYuanPatient patient)
        {

            // Unlike registration, this check reads AreaType from the argument rather than from
            // the context patient.
            if (!IsYdPatient(patient.AreaType.ToString()))
            {
                base.EditZhuYuanPatientInfo(patient);
                return;
            }
           
            string par = "";
            par += "<inpt_mdtrt>" + "<ipt_medreg_id>" + patient.YiBaoId + "</ipt_medreg_id> ";


            // The admission time is sent in the date-only format here, while registration sends
            // the date-time format.
            par += "<begntime>" + (patient.RuYuanDateTime?.ToString(YBconstant.YD_DATE_FORMAT)) + "</begntime>";
            par += "<dscg_cond>" + patient.RuYuanZhenDuan + "</dscg_cond>";
            par += "<dise_code>" + FindYdDeptYBCodeById(patient.RuYuanKeShi) + "</dise_code>";
            par += "<dise_name>" + patient.RuYuanKeShiName + "</dise_name>";
            par += "<divo_code>" + FindYBCodeById(patient.MenZhenDoctorId) + "</divo_code>";
            par += "<divo_name>" + patient.MenZhenDoctor + "</divo_name>";
            par += "<bed_no>" + patient.BedNo + "</bed_no>";
            par += "<hosp_med_rcd_no>" + (!String.IsNullOrEmpty(patient.BingLiNo) ? patient.BingLiNo : patient.ZhuYuanNo) + "</hosp_med_rcd_no>";
            par += "<opter_name>" + Common.His.his.UserName + "</opter_name>";

            // The admission way is read from the patient's InAdmWay property instead of being
            // asked for again in a dialog.
            par += ("<optns_name>" + patient[YBPatientProperty.InAdmWay]?.ToString() + "</optns_name>");
           
            par += "<spclUseFlag>";
            par += "</spclUseFlag>";
            par += "<psnPointFlag>";
            par += "</psnPointFlag>";


            par += "</inpt_mdtrt>";
            par = BuildDataInputsInputXml(par);
            YBException exec = null;
            string outPut = null;

            // The insured area code on the patient selects the centre for this call. The reply is
            // not parsed, so only a returned exception signals failure.
            exec = GzOrgYbPlug.CallServiceYD(context, YdServiceApi.移动版_业务更新, "移动现更新", par, ref outPut, patient.InsuplcAdmdvs, false, "",false, new Dictionary<string, object>() { { YBconstant.IS_OP_KEY, patient.YiBaoPatientId } });
            if (exec != null)
            {
                throw exec;
            }
           
        }


        public override void DeleteZhuYuanCostDetail(YBZhuYuanPatient patient)
        {

            if (!IsYdPatient(patient.AreaType.ToString()))
            {
                base.DeleteZhuYuanCostDetail(patient);
                return;
            }

            // These fields are passed to BuildDataInputsInputXml as siblings, with no enclosing
            // element around them.
            string par = "";
            par += "<opspdetail_no>" + patient.InsuplcAdmdvs + "</opspdetail_no>";
            par += "<updt_stff>" + GzOrgYbPlug.AREA_CODE + "</updt_stff>";

            par += "<ipt_medreg_id>" + patient.YiBaoId + "</ipt_medreg_id>";
            par = BuildDataInputsInputXml(par);
            YBException exec = null;
            string outPut = null;
            string apiUid = "461108300036";
            // Only a returned exception is acted on, and the reply text is ignored.
            exec = GzOrgYbPlug.CallServiceYD(context,apiUid, "移动版删除住院费用明细", par, ref outPut, patient.InsuplcAdmdvs, false, "",false, new Dictionary<string, object>() { { YBconstant.IS_OP_KEY, patient.YiBaoPatientId } });
            if (exec != null)
            {
                throw exec;
            }
        }



    }
}
