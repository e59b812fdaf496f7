/*
 * Implements one slice of an insurance plug-in: cancelling and querying chronic-disease filings,
 * setting up the reconciliation view, uploading inpatient cases and syncing the status of a cost
 * detail. Each service method builds a nested dictionary, passes it to CallService with a function
 * code and a service name, and throws any YBException it gets back. Any other exception is first
 * stored on the shared context and then rethrown as a YBException. The methods share the context,
 * and InitDuiZhang replaces it through Init before it wires the reconciliation view model, its
 * panel and its commands.
 */
using System;
using System.Collections.Generic;
using RenneZa.His.YiBao.Interface;
using RenneZa.His.YiBao.Model;
using RenneZa.His.YiBao.Exceptions;
using System.Security.Cryptography.X509Certificates;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RenneZa.Common.Command;
using RenneZa.His.YiBao.Plug.HeiLongJiang.Fragments;
using System.Net.Http;
using System.Web;
using RenneZa.His.YiBao.Plug.GuiZhou.Fragments;
using RenneZa.His.YiBao.Fragments;

namespace RenneZa.His.YiBao.Plug.HeiLongJiang
{
    public partial class RaldaVioYbPlug : YBBase
    {
        /// <summary>
        /// Reads docNo, defDocName and opTime from data into the bBasicInfoData sub-form. A missing
        /// key or a null value raises an ordinary exception, which the last catch turns into a
        /// YBException.
        /// </summary>
        public override bool ChronicDiseaseRecUndo(IDictionary<string, object> data)
        {
            try
            {
                var bBasicInfoData = new Dictionary<string, string>();
                bBasicInfoData["DocNo"] = data["docNo"].ToString();
                bBasicInfoData["DefDocName"] = data["defDocName"].ToString();
                bBasicInfoData["OpTime"] = data["opTime"].ToString();
                // opName is not put in the form. It goes to CallService as a separate argument.
                var opName = data["opName"].ToString();

                var form = new Dictionary<string, object>();
                form["bBasicInfoData"] = bBasicInfoData;
                YBException e = null;
                String outPut = null;
                {
                    var func = "4.2.1-1";
                    e = CallService(context, func, "DrugFilingCancel", form, ref outPut, opName);
                    // The method reaches return true only when CallService returns no error, so a
                    // false result never occurs.
                    if (e != null) { throw e; }
                }

                return true;
            }
            catch (YBException)
            {
                // A YBException from CallService is rethrown unchanged, so its own context is kept
                // and it is not wrapped again.
                throw;
            }
            catch (Exception ex)
            {
                // The original exception is recorded on the context before wrapping, so the
                // wrapped YBException carries only its message, while the full exception stays
                // reachable through the context.
                context.Exception = ex;
                throw new YBException(ex.Message, context);
            }
        }

        /// <summary>
        /// Sends defDocName as the only field and maps each entry of the returned array to a
        /// YBChronicDisease.
        /// </summary>
        public override List<YBChronicDisease> ChronicDiseaseRecQuery(IDictionary<string, object> data)
        {
            try
            {
                var aac001 = new Dictionary<string, string>();
                aac001["DefDocName"] = data["defDocName"].ToString();

                var form = new Dictionary<string, object>();
                form["bBasicInfoData"] = aac001;
                YBException e = null;
                string outPut = null;
                {
                    var func = "4.2.2-1";
                    e = CallService(context, func, "getDiseaseOrderSta", form, ref outPut);
                    if (e != null) { throw e; }
                }

                // outPut must be a JSON object with its records under "ybBasicIfo". A parse
                // failure or a missing array ends as a YBException through the general catch.
                JArray arr = JsonConvert.DeserializeObject<JObject>(outPut).Value<JArray>("ybBasicIfo");
                List<YBChronicDisease> records = new List<YBChronicDisease>();
                foreach (JToken item in arr)
                {
                    YBChronicDisease record = new YBChronicDisease();
                    record.Code = item.Value<string>("disDOrderCode");
                    record.Name = item.Value<string>("disDName");
                    // begnDate is read as a non-nullable DateTime, while endDate is nullable, so a
                    // record with no end date gives a null Enddate.
                    record.Begndate = item.Value<DateTime>("begnDate");
                    record.Enddate = item.Value<DateTime?>("endDate");

                    records.Add(record);
                }

                return records;
            }
            catch (YBException)
            {
                throw;
            }
            catch (Exception ex)
            {
                context.Exception = ex;
                throw new YBException(ex.Message, context);
            }
        }

        public override void PrintJieSuanDan(YBMenZhenPatient patient)
        {

        }

        public override void PrintZhuYuanJieSuanDan(YBZhuYuanPatient patient)
        {

        }

        /// <summary>
        /// Init runs first and gives the plug-in a fresh YBContext, so later calls from the
        /// reconciliation screen do not reuse a previous context.
        /// </summary>
        public override void InitDuiZhang(YBDuiZhangVMBase vm)
        {
            Init(new YBContext());

            vm.IsHaveRefund = true;

            // The view model is kept in DuiZhangViewModel so the command handlers bound below can
            // reach it.
            DuiZhangViewModel = vm;
            // Both lookups index FieldValueMap directly, so a missing "zxdjlb" or "bf_fk_qsbz"
            // entry throws here.
            vm.InsureTypeMap = FieldValueMap["zxdjlb"];
            vm.QingSuanTypeMap = FieldValueMap["bf_fk_qsbz"];
            // Several source keys share one target: jszh and grbhnbbm both map to YLZH, brlx and
            // dn_zxlx to DEFODERTYPECODE, and lxdz and dz to ADDR.
            var props = new Dictionary<string, string>
            {
                { "jszh", "YLZH" },
                { "zycsc", "CYCS" },
                { "grbhnbbm", "YLZH" },
                { "dqjhmxid", "JHZH" },
                { "dryljgzzjgdm", "DEFODEPTCODE" },
                { "sfzhm", "PERSONID" },
                { "clrq", "BIRTHDAY" },
                { "brxb", "SEX" },
                { "brlx", "DEFODERTYPECODE" },
                { "xm", "PATIENTNAME" },
                { "dn_zxlx", "DEFODERTYPECODE" },
                { "lxdz", "ADDR" },
                { "dz", "ADDR" },
                { "tc", "Pitch" },
                { "jtjsdm", "BackCode" },
                { "jmbrlb", "Familytype" },
                { "mzbm", "DOCNO" }
            };

            // The same dictionary instance is passed to both setters, so the patient map and the
            // HIS-result map start out identical.
            vm.SetPatientFieldMap(props);
            vm.SetHisResultPatientFieldMap(props);
            // Most entries map a name to itself. The renamed ones include REGISTERNO to DOCNO,
            // TRADENO to YLLSH, CARDNO to JHZH, RECORDSTARTDATE to ADM_DATE and CYEY to CYEYDT.
            vm.SetYBResultPatientFieldMap(new Dictionary<string, string>()
            {
                { "MDTRTKLBOOPENSERNAME", "MDTRTKLBOOPENSERNAME" },
                { "INSUTYPE", "INSUTYPE" },
                { "INITYPE", "INITYPE" },
                { "EXPENSETYPE", "EXPENSETYPE" },
                { "MDTRTKLBHOSPLEVEL", "MDTRTKLBHOSPLEVEL" },
                { "CYCS", "CYCS" },
                { "CYEY", "CYEYDT" },
                { "DEFODEPTCODE", "DEFODEPTCODE" },
                { "DEFODEPTNAME", "DEFODEPTNAME" },
                { "FILLER", "FILLER" },
                { "REGISTERNO", "DOCNO" },
                { "DEFODERTYPENAME", "DEFODICTNAME" },
                { "patienttype", "DEFODERTYPECODE" },
                { "TRADENO", "YLLSH" },
                { "ILLKDS", "DOCTYPE" },
                { "BIRTHDAY", "BIRTHDAY" },
                { "SEX", "SEX" },
                { "PERSONID", "PERSONID" },
                { "PATIENTNAME", "PATIENTNAME" },
                { "NATION", "NATION" },
                { "PHONENO", "PHONENO" },
                { "ADDR", "ADDR" },
                { "COMPANYNAME", "COMPANYNAME" },
                { "DEFODEPTCODE1", "DEFODEPTCODE1" },
                { "DEFODEPTCODE2", "DEFODEPTCODE2" },

                { "CIRCARESIGN", "CIRCARESIGN" },
                { "CNITTM", "CNITTM" },
                { "CNITDT", "CNITDT" },
                { "CLINTM", "CLINTM" },
                { "TRADEDT", "TRADEDT" },

                { "YJDIAGCODE", "YJDIAGCODE" },
                { "YJDIAGCODE1", "YJDIAGCODE1" },
                { "YJDIAGCODE2", "YJDIAGCODE2" },
                { "YJDIAGCODE3", "YJDIAGCODE3" },

                { "YJDIAGNAME", "YJDIAGNAME" },
                { "YJDIAGNAME1", "YJDIAGNAME1" },
                { "YJDIAGNAME2", "YJDIAGNAME2" },
                { "YJDIAGNAME3", "YJDIAGNAME3" },

                { "CIADIAGCODE", "CIADIAGCODE" },
                { "CIADIAGNAME", "CIADIAGNAME" },
                { "SUPMATDIAGO1", "SUPMATDIAGO1" },

                { "RECORDENDDATE", "RECORDENDDATE" },
                { "RECORDSTARTDATE", "ADM_DATE" },
                { "CARDNO", "JHZH" },
                { "URGENNAME", "URGENNAME" },
                { "URGENPHO", "URGENPHO" },
                { "EMPPHO", "EMPPHO" },
            });

            // The panel type comes from the GuiZhou namespace. Its Model is kept in
            // DuiZhangPanelVM for the handlers, and the panel itself is attached to the view
            // model.
            var panel = new GuiZhou.GzOrg.Fragments.GzOrgDuiZhangPanel();
            DuiZhangPanelVM = panel.Model;
            vm.SetDuiZhangPanel(panel);
            // Each screen action is bound to its OnDuiZhang handler through an ActionCommand built
            // with the same 500 argument.
            vm.SearchCommand = new ActionCommand(OnDuiZhangSearchCommand, 500);
            vm.JieSuanUndoCommand = new ActionCommand(OnDuiZhangJieSuanUndoCommand, 500);
            vm.JieSuanRefundCommand = new ActionCommand(OnDuiZhangJieSuanRefundCommand, 500);
            vm.DeleteChuYuanCommand = new ActionCommand(OnDuiZhangDeleteChuYuanCommand, 500);
            vm.DeleteRuYuanCommand = new ActionCommand(OnDuiZhangDeleteRuYuanCommand, 500);
            // The reconcile command is set on the panel's model, not on the view model, unlike the
            // other commands.
            panel.Model.DuiZhangCommand = new ActionCommand(OnDuiZhangCommand, 500);
            // The empty key labelled "所有" (all) stands for no business-type filter. The other
            // three keys come from YLBIZTYPE constants.
            vm.GuiShuTypeMap = new Dictionary<string, string>
            {
                { "", "所有" },
                { YLBIZTYPE.普通门诊, "普通门诊" },
                { YLBIZTYPE.目录下门诊特殊病, "目录下门诊特殊病" },
                { YLBIZTYPE.门诊大病_门诊特殊病, "门诊大病特殊病" },
            };
            // Selecting the empty key makes the filter start at "all".
            vm.GuiShuType = "";
        }

        /// <summary>
        /// A new GzWelriRenParamsPanel is built on every call, and the data argument is not used.
        /// </summary>
        public override YBContextPanel BuildContextPanel(object data = null)
        {
            return new GzWelriRenParamsPanel();
        }

        /// <summary>
        /// caseInfo is sent as the form exactly as given, with no extra wrapping, unlike the other
        /// calls in this class.
        /// </summary>
        public override object UploadZyCase(IDictionary<string, object> caseInfo)
        {
            try
            {
                YBException e = null;
                String outPut = null;
                {
                    var func = "4.1.4-3";
                    e = CallService(context, func, "SyncDPoint", caseInfo, ref outPut);
                    if (e != null) { throw e; }
                }

                // On success the result is true boxed as object. Any failure comes back as an
                // exception, never as false.
                return true;
            }
            catch (YBException)
            {
                throw;
            }
            catch (Exception ex)
            {
                context.Exception = ex;
                throw new YBException(ex.Message, context);
            }
        }
        /// <summary>
        /// Builds the form {bBasicInfoData: {aaz227_list: [detail]}}, whose list always holds
        /// exactly one entry. That entry takes DefDocName from the case's DOCNO, aaz217 from YLLSH
        /// and aae070 from NewStatus.
        /// </summary>
        public override void UpdateCaseCostDetailStatus(YBUploadCostDetailStatus statusInfo)
        {
            try
            {
                var detail = new Dictionary<string, object>();
                // A null CostDetail or CaseInfo fails here, and the general catch turns it into a
                // YBException.
                detail["DefDocName"] = statusInfo.CostDetail.CaseInfo.DOCNO;
                detail["aaz217"] = statusInfo.CostDetail.CaseInfo.YLLSH;
                detail["aae070"] = statusInfo.NewStatus;
                var details = new List<Dictionary<string, object>>();
                details.Add(detail);

                var form = new Dictionary<string, object>();
                form["aaz227_list"] = details;

                var form2 = new Dictionary<string, object>();
                form2["bBasicInfoData"] = form;
                YBException e = null;
                String outPut = null;
                {
                    var func = "4.1.2-22";
                    // The method returns nothing on success, and outPut is not read afterwards.
                    e = CallService(context, func, "syncInputDetailsList", form2, ref outPut);
                    if (e != null) { throw e; }
                }
            }
            catch (YBException)
            {
                throw;
            }
            catch (Exception ex)
            {
                context.Exception = ex;
                throw new YBException(ex.Message, context);
            }
        }
    }
}
