/*
 * Builds a side-by-side view of an inpatient's costs, comparing the detail rows held by the
 * insurance service with the hospital's own cost records. The method first calls the
 * "getPatientCostDetail" service, then loads local cost details and pairs the two sets by
 * ItemCode. Each remote row becomes a flat dynamic object tagged uploaded or no local record, and
 * local records left unpaired are added as not uploaded. The combined list goes to a grid dialog
 * whose callback hands the raw remote list to UploadCosts. Failures surface as YBException.
 */
using Newtonsoft.Json;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using System;
using System.Net.Http;
using System.Collections.Generic;
using System.Dynamic;
using System.Text;
using System.Windows;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Runtime.CompilerServices;
using RenneZa.Api.V2.His.Api;
using RenneZa.His.Common;
using RenneZa.His.Models.Db;
using RenneZa.His.YiBao.Fragments;
using RenneZa.His.YiBao.Interface;
using RenneZa.His.YiBao.Util;
using WarpedLink = System.Tuple<string, string>;
using RenneZa.His.YiBao.Model;
using RenneZa.Common.Util;
using RenneZa.His.YiBao.Exceptions;

namespace RenneZa.His.YiBao.Plug.HeiLongJiang
{
    public partial class RaldaVioYbPlug : YBBase
    {
        /// <summary>
        /// NoInlining keeps the JIT from inlining this method, so it always runs as its own frame.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public override void PrintZhuYuanCostDetail(YBZhuYuanPatient patient)
        {
            try
            {
                Dictionary<string, Object> content = new Dictionary<string, Object>();
                Dictionary<string, Object> content1 = new Dictionary<string, Object>();
                content1["YiBaoPatientId"] = patient.YiBaoPatientId;
                // A missing settlement id is sent as an empty string; the other two ids are passed
                // as they are.
                content1["YBJieSuanId"] = patient.YBJieSuanId ?? "";
                content1["YiBaoId"] = patient.YiBaoId;
                // The service expects the fields nested under a single "content" key, not at the
                // top level.
                content["content"] = content1;
                YBException exception = null;
                string outJson = null;
                string serviceName = "getPatientCostDetail";
                // The second argument is decoded from Base64 as ASCII at run time. The reply JSON
                // comes back through outJson, and the patient's "UserId" entry goes in as a
                // string.
                exception = CallService(context, Encoding.ASCII.GetString(Convert.FromBase64String("VXJtU0hpcXlB")), serviceName,
                    content, ref outJson, patient["UserId"].ToString(), false, "");
                // CallService reports failure by returning an exception, not by throwing one. It
                // must be checked before outJson is read.
                if (exception != null)
                {
                    throw exception;
                }
                // Local records are loaded only after the remote call has succeeded. This list is
                // consumed by the pairing loop, which removes each matched entry.
                var localCostDetails = ZyPrescriptionDetailApi.ListPatientCostDetail(Common.His.his.HospitalCode, patient.ZhuYuanNo);

                var list = DynamicUtil.ParseJsonArray(JsonConvert.DeserializeObject(outJson));

                List<dynamic> costs = new List<dynamic>();
                foreach (dynamic item in list)
                {
                    IDictionary<string, object> d = item;
                    dynamic cost = new ExpandoObject();
                    // Remote short field codes are copied one-to-one onto readable property names
                    // that the grid and UploadCosts can read.
                    cost.ybDetailId = d["YiBaoId"];
                    cost.AuditState = d["YBJieSuanId"];
                    cost.DetailID = d["yyMxbm"];
                    cost.AuditorId = d["shr"];
                    cost.AuditDate = d["shsj"];
                    cost.Description = d["beiz"];
                    cost.ExecDate = d["zxsj"];
                    cost.ExecDeptCode = d["zxksbm"];
                    cost.ExecDeptName = d["zxksmc"];
                    cost.ExecDoctCode = d["zxysbm"];
                    cost.ExecDoctName = d["zxysxm"];
                    cost.InpatientId = d["zybm"];
                    cost.ItemAmount = d["mxje"];
                    cost.InpBillCostId = d["zydyydjls"];
                    cost.InpOrdId = d["zyyzbm"];
                    cost.InputDate = d["lrsj"];
                    cost.ItemQuantity = d["mxsl"];
                    cost.PlanBirthTag = d["jhspbz"];
                    cost.OpIdent = d["ylfwlbbz"];
                    cost.MedicareDetailItemNo = d["ybmlmxbh"];
                    cost.MedicareEcoItemsNo = d["ybflxmbh"];
                    cost.MedicareComponentNo = d["ybzxbm"];
                    cost.MedicarePrice = d["ybdj"];
                    cost.MedicineCode = d["ybcpbm"];
                    cost.ItemCode = d["tpxmzxbm"];
                    cost.ItemName = d["tpxmzxmc"];
                    cost.PrescIdent = d["yfflbz"];
                    cost.Remark = d["bz"];
                    cost.SpeclSyndrCode = d["tszhbm"];
                    cost.SpeclSyndrName = d["tszhmc"];
                    cost.SpeclPartTag = d["tsbwbz"];
                    cost.AdmissionsDeptCode = d["ryksbm"];
                    cost.ConfirmDeptCode = d["qrksbm"];
                    cost.ConfirmDoctCode = d["qrysbm"];
                    cost.MedicincCode = d["ypbm"];
                    cost.MedInstDrugNo = d["yyypbh"];
                    cost.OppatientCostId = d["mzfybm"];
                    cost.PaarmacyCode = d["yfbm"];
                    cost.PaarmacyName = d["yfmc"];
                    cost.PaarmacyWindowCode = d["yfckbm"];
                    cost.PrescriptionNo = d["cfh"];
                    cost.ProjectNo = d["xmbh"];
                    cost.SpecDiseasesCode = d["tsbzbm"];
                    cost.SpeclWesternInputCode = d["xylrbm"];
                    cost.SpeclChinaInputCode = d["zylrbm"];
                    cost.RetrospectReasonCode = d["zsyybm"];
                    cost.UnitDeptCode = d["kdksbm"];
                    cost.UnitDoctCode = d["kdysbm"];
                    cost.UsageCode = d["yyfsbm"];
                    cost.VisitDate = d["jzrq"];
                    cost.DocGroupNo = d["ylzbh"];
                    cost.FeeDate = d["fyrq"];
                    cost.FreqCode = d["pcbm"];
                    cost.Maternity = d["sybz"];
                    cost.Memo = d["bzxx"];
                    cost.Organ = d["jgbm"];
                    var costProject = localCostDetails.Find(x => x.ItemCode == cost.ItemCode);
                    if (costProject != null)
                    {
                        cost.Quantity = costProject.Quantity.ToString();
                        cost.SalePrice = costProject.ExecUnitPrice.ToString();
                        cost.Money = costProject.Money;
                        // The remote amount string is parsed as a decimal and compared with the
                        // local Money. Remote "12.50" against local 12.5 counts as equal, so no
                        // flag is set. A non-numeric amount throws FormatException.
                        cost.Difference = decimal.Parse(cost.ItemAmount) != cost.Money ? "金额不符" : "";
                        cost.MatchState = "已上传";
                        // An absent or empty remote quantity is shown as 0 rather than parsed.
                        if (!string.IsNullOrEmpty(cost.ItemQuantity))
                        {
                            cost.YbQuantity = decimal.Parse(cost.ItemQuantity);
                        }
                        else
                        {
                            cost.YbQuantity = 0;
                        }
                        localCostDetails.Remove(costProject);
                    }
                    else
                    {
                        // The row exists only on the insurance side, so the local figures are
                        // zeroed and no amount difference is reported.
                        cost.Quantity = "0";
                        cost.SalePrice = "0";
                        cost.Money = "0";
                        cost.Difference = "";
                        cost.MatchState = "本地无记录";
                        cost.YbQuantity = 0;
                    }
                    costs.Add(cost);
                }

                // Whatever is still in the list had no remote counterpart and is shown as not
                // uploaded.
                if (localCostDetails.Count > 0)
                {
                    foreach (var item in localCostDetails)
                    {
                        // Every remote-side property is set to an empty string so these rows carry
                        // the same members as the remote ones. The grid can then read any column
                        // from any row.
                        dynamic cost = new ExpandoObject();
                        cost.Quantity = item.Quantity.ToString();
                        cost.SalePrice = item.ExecUnitPrice.ToString();
                        cost.Money = item.Money;
                        // With no remote detail id, the local record's Id serves as DetailID.
                        cost.DetailID = item.Id.ToString();
                        cost.ItemCode = item.ItemCode;
                        cost.ItemName = item.ItemName;
                        cost.YbQuantity = 0;
                        cost.Difference = "";
                        cost.MatchState = "未上传";
                        cost.ybDetailId = "";
                        cost.AuditState = "";
                        cost.AuditorId = "";
                        cost.AuditDate = "";
                        cost.Description = "";
                        cost.ExecDate = "";
                        cost.ExecDeptCode = "";
                        cost.ExecDeptName = "";
                        cost.ExecDoctCode = "";
                        cost.ExecDoctName = "";
                        cost.InpatientId = "";
                        cost.ItemAmount = "";
                        cost.InpBillCostId = "";
                        cost.InpOrdId = "";
                        cost.InputDate = "";
                        cost.ItemQuantity = "";
                        cost.PlanBirthTag = "";
                        cost.OpIdent = "";
                        cost.MedicareDetailItemNo = "";
                        cost.MedicareEcoItemsNo = "";
                        cost.MedicareComponentNo = "";
                        cost.MedicarePrice = "";
                        cost.MedicineCode = "";
                        cost.PrescIdent = "";
                        cost.Remark = "";
                        cost.SpeclSyndrCode = "";
                        cost.SpeclSyndrName = "";
                        cost.SpeclPartTag = "";
                        cost.AdmissionsDeptCode = "";
                        cost.ConfirmDeptCode = "";
                        cost.ConfirmDoctCode = "";
                        cost.MedicincCode = "";
                        cost.MedInstDrugNo = "";
                        cost.OppatientCostId = "";
                        cost.PaarmacyCode = "";
                        cost.PaarmacyName = "";
                        cost.PaarmacyWindowCode = "";
                        cost.PrescriptionNo = "";
                        cost.ProjectNo = "";
                        cost.SpecDiseasesCode = "";
                        cost.SpeclWesternInputCode = "";
                        cost.SpeclChinaInputCode = "";
                        cost.RetrospectReasonCode = "";
                        cost.UnitDeptCode = "";
                        cost.UnitDoctCode = "";
                        cost.UsageCode = "";
                        cost.VisitDate = "";
                        cost.DocGroupNo = "";
                        cost.FeeDate = "";
                        cost.FreqCode = "";
                        cost.Maternity = "";
                        cost.Memo = "";
                        cost.Organ = "";
                        costs.Add(cost);
                    }
                }
                // Only these four properties are chosen as columns. The titles list is passed
                // along separately for the dialog to use.
                var keys = new List<string>("ItemName,Quantity,SalePrice,MedicarePrice".Split(','));
                var titles = new List<string>("名称,数量,单价,医保单价,项目类,药品类型,费用明细Id,费用类别Id,病人费用Id,原始费用关联Id,用于退费者,退费原因,医疗机构明细项目代码,是否病理,是否基药,是否选围药品,代本位码,药品厂商名称,药品产地,药品规格,药品剂型,药品批号,会计执行科室Id,保险中心代码".Split(','));
                // The callback gives UploadCosts the original parsed remote list, not the merged
                // rows, together with the dialog's arguments and the patient.
                YiBaoCostDetailListFgmVM.Show(patient.PatientName, costs, keys, titles, "明细",
                     args => UploadCosts(args, patient, list));
            }
            catch (YBException)
            {
                // A YBException is rethrown unchanged so it is not wrapped a second time below.
                throw;
            }
            catch (Exception se)
            {
                // The cause is stored on the shared context before wrapping, so code that holds
                // that context can still inspect the original exception.
                context.Exception = se;
                throw new YBException(se.Message, context);
            }
        }
    }
}
