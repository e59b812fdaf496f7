/*
 * Uploads a patient's inpatient cost details to the medical insurance service and returns one
 * uploaded-item record for each detail the service confirms. The method rejects an empty list and
 * any detail without a HIS item code before sending anything. It then splits the details into two
 * batches by the YXYF value and loads pack sizes for drug items from the local cache. Each batch
 * becomes a request of field maps, which are checked for required values and sent through
 * CallService using the shared context field. Response rows are matched back to details by serial
 * number, and any non-insurance exception is recorded on context and rethrown as a YBException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RenneZa.Api.V2;
using RenneZa.Common.Util;
using RenneZa.His.Common.HisCache;
using RenneZa.His.Common.Util;
using RenneZa.His.YiBao.Exceptions;
using RenneZa.His.YiBao.Interface;
using RenneZa.His.YiBao.Model;
using System.Collections.Concurrent;

namespace RenneZa.His.YiBao.Plug.LiaoNing
{
    public partial class HuaXinYbPlug : YBBase
    {
        /// <summary>
        /// Results from both batches are gathered into one list, in batch order and then in the
        /// order of the service's response rows.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override List<YBUploadedCostDetailItem> UploadCostDetail(YBZhuYuanPatient patient, List<YBZhuYuanCostDetailItem> detailList)
        {
            try
            {
                List<YBUploadedCostDetailItem> list = new List<YBUploadedCostDetailItem>();
                if (detailList.Count == 0)
                {
                    // An empty detail list is an error, so the service is never called with an
                    // empty request.
                    throw new Exception(Lang.str("没有费用"));
                }
                // Every detail without a HIS item code is collected first, so the error message
                // lists all of them at once rather than only the first.
                List<YBZhuYuanCostDetailItem> missingCodeItems = detailList.FindAll((YBZhuYuanCostDetailItem x) => string.IsNullOrEmpty(x.HisItemCode));
                if (missingCodeItems != null && missingCodeItems.Count > 0)
                {
                    StringBuilder sbErr = new StringBuilder();
                    missingCodeItems.ForEach(delegate(YBZhuYuanCostDetailItem dItem)
                    {
                        sbErr.Append(Lang.str("His项目编号为空的费用明细为：级联编号：") + dItem["CascadeNo"] + Lang.str("+His项目编号：") + dItem.HisItemCode + Lang.str("+医保项目代码:") + dItem.YBItemCode + Lang.str("+费用金额:") + dItem.TotalAmount + Lang.str("；"));
                    });
                    throw new Exception(sbErr.Append(Lang.str("请注意,他们无法被上传！")).ToString());
                }
                List<List<YBZhuYuanCostDetailItem>> batches = new List<List<YBZhuYuanCostDetailItem>>();
                list = new List<YBUploadedCostDetailItem>();
                // The first batch takes details whose YXYF is zero or negative, and the second
                // takes those equal to one; each batch is sent in a separate call.
                batches.Add(detailList.FindAll((YBZhuYuanCostDetailItem x) => Convert.ToInt64(x["YXYF"]) <= 0L));
                batches.Add(detailList.FindAll((YBZhuYuanCostDetailItem x) => Convert.ToInt64(x["YXYF"]) == 1));
                List<string> drugCodes = new List<string>();
                Dictionary<object, object> packSizeRows = new Dictionary<object, object>();
                // Drug codes are collected once each, even when several details share a code, so
                // the IN list in the query below has no repeats.
                foreach (YBZhuYuanCostDetailItem item in detailList)
                {
                    if (string.Equals(item["drugflag"]?.ToString(), "1") && !drugCodes.Contains(item.HisItemCode))
                    {
                        drugCodes.Add(item.HisItemCode);
                    }
                }
                if (drugCodes.Count > 0)
                {
                    Dictionary<string, object> queryParams = new Dictionary<string, object>();
                    List<string> paramNames = new List<string>();
                    // Each code gets its own numbered parameter; for example, two codes give the
                    // clause "IN(@MC0,@MC1)" with values bound to MC0 and MC1.
                    for (int i = 0; i < drugCodes.Count; i++)
                    {
                        paramNames.Add("@MC" + i);
                        queryParams.Add("MC" + i, drugCodes[i]);
                    }
                    string queryStr = "SELECT WZSL,MC FROM DJK_YYXMGL WHERE MC IN(" + string.Join(",", paramNames) + ") AND YYBM=@YYBM";
                    // The lookup is limited to rows for the current hospital code.
                    queryParams.Add("YYBM", RenneZa.His.Common.His.his.HospitalCode);
                    // Rows are keyed by MC, so ToDictionary needs MC to be unique among the
                    // returned rows; a duplicate raises an exception, which the outer catch wraps.
                    packSizeRows = HisLocalCacheUtil.QueryDatas(queryStr, queryParams).ToDictionary((object h) => ((dynamic)h).MC, (object h) => h);
                }
                foreach (List<YBZhuYuanCostDetailItem> dList in batches)
                {
                    // An empty batch is skipped, so no service call is made for it.
                    if (dList.Count == 0)
                    {
                        continue;
                    }
                    Dictionary<string, object> request = new Dictionary<string, object>();
                    List<Dictionary<string, object>> checkList = new List<Dictionary<string, object>>();
                    request["checkList"] = checkList;
                    foreach (YBZhuYuanCostDetailItem costItem in dList)
                    {
                        // These local copies hold the values to send, and the pack-size conversion
                        // below changes only them, not the cost item.
                        decimal quantity = costItem.Quantity;
                        decimal unitPrice = costItem.UnitPrice;
                        decimal totalAmount = costItem.TotalAmount;
                        Dictionary<string, object> supplementInfo = new Dictionary<string, object>();
                        supplementInfo["drugUsageMethod"] = "";
                        supplementInfo["drugflag"] = "0";
                        if (string.Equals(costItem["drugflag"]?.ToString(), "1"))
                        {
                            supplementInfo["drugflag"] = "1";
                            // A drug with no cache row keeps its original quantity and price.
                            if (packSizeRows.TryGetValue(costItem.HisItemCode, out var value))
                            {
                                decimal d = NumberUtil.ToDecimal(((dynamic)value).WZSL, 1);
                                // A pack size of zero counts as one, and sizes of one or less
                                // leave the values unchanged.
                                if (d == 0m)
                                {
                                    d = 1m;
                                }
                                // For example, quantity 2, pack size 10 and total 30 give quantity
                                // 20, and the unit price becomes TruncateDecimal(30 / 20, 6), that
                                // is of 1.5; the total amount sent stays 30.
                                if (d > 1m)
                                {
                                    quantity *= d;
                                    unitPrice = TruncateDecimal(totalAmount / quantity, 6);
                                }
                            }
                        }
                        // The refund serial number is filled only for negative quantities. The
                        // prescription date must parse with DateTime.Parse, or the upload fails
                        // through the outer catch. The supplement info is sent as a JSON string.
                        Dictionary<string, object> item = new Dictionary<string, object>
                        {
                            { "brdxh", costItem.ItemSerialNumber },
                            { "thdxh", costItem.Quantity < 0m ? costItem.TuiFeiItemSerialNumber : "" },
                            {
                                "insuplc_admdvs",
                                patient.YiBaoId
                            },
                            { "mdtrt_id", costItem["MedicalTreatmentId"] },
                            {
                                "psn_no",
                                patient.YiBaoPatientId
                            },
                            {
                                "med_type",
                                patient.YiLiaoType
                            },
                            {
                                "feedetl_sn",
                                DateTime.Parse(costItem.ChuFangDate).ToString(DateTimeFormat)
                            },
                            { "drord_no", costItem.YBItemCode },
                            { "medins_list_codg", costItem.HisItemCode },
                            {
                                "medfee_sumamt",
                                costItem.TotalAmount
                            },
                            { "cnt", quantity },
                            { "pric", unitPrice },
                            {
                                "ordering_dept",
                                FindDeptYBCodeById(costItem["OrderingOffice"].ToString())
                            },
                            {
                                "ordering_psn_no",
                                costItem["OrderingDoctor"]
                            },
                            {
                                "ordering_psn_job",
                                costItem["OrderingDoctorDutyCode"]
                            },
                            {
                                "ordering_psn_name",
                                costItem["OrderingDoctorName"]
                            },
                            {
                                "input_dept",
                                FindDeptYBCodeById(costItem["OrderingOffice"].ToString())
                            },
                            {
                                "input_psn_no",
                                costItem["OrderingDoctor"]
                            },
                            {
                                "bilg_dr_code",
                                FindYBCodeById(costItem["OrderingOffice"]?.ToString(), costItem["OrderingDoctor"]?.ToString())
                            },
                            {
                                "bilg_dr_name",
                                costItem["OrderingDoctorName"]
                            },
                            {
                                "wm_prsc_flag",
                                string.IsNullOrEmpty(costItem["OrderType"]?.ToString()) ? "1" : costItem["OrderType"].ToString()
                            },
                            { "prsc_docrpt_memo", "" },
                            {
                                "wjhos_flag",
                                costItem.WaiJianFlag
                            },
                            {
                                "wjhos_code",
                                costItem.WaiJianHospCode
                            },
                            { "rcptno", "" },
                            { "dise_codg", "" },
                            { "hsorg_bchno", "" },
                            { "mdtrtareaSup5datainfo", JsonConvert.SerializeObject(supplementInfo) }
                        };
                        foreach (KeyValuePair<string, object> field in item)
                        {
                            // Each key is wrapped in commas before the search, so only a whole
                            // name in the field list matches, not part of a longer name. The first
                            // required field found empty stops the whole upload.
                            if (CHECK_FEE_DETAIL_FIELDS.Contains("," + field.Key + ",") && string.IsNullOrEmpty(field.Value?.ToString()))
                            {
                                // The error message carries a JSON view of the whole item, built
                                // by BuildShowObject, to help locate the bad detail.
                                Dictionary<string, object> showObject = BuildShowObject(item);
                                throw new Exception("华信科技：" + ShowFieldMap[field.Key] + "(" + field.Key + ")不能为空，请检查上传的明细内容" + JsonConvert.SerializeObject(showObject));
                            }
                        }
                        checkList.Add(item);
                    }
                    string resultReader = null;
                    // Transaction code "01" is sent with the count of the full detail list padded
                    // to ten digits, so 37 details give "0000000037". The patient's SearchNo is
                    // also passed.
                    YBException yBException = CallService(context, "01", string.Format("{0:0000000000}", detailList.Count), request, ref resultReader, patient["SearchNo"].ToString());
                    if (yBException != null)
                    {
                        // CallService reports a refusal through its return value instead of
                        // throwing, so the result must be checked here.
                        throw yBException;
                    }
                    ((List<object>)DynamicUtil.ParseJsonArray(JsonConvert.DeserializeObject<JObject>(resultReader).Value<JArray>("detail"))).ForEach(delegate(dynamic row)
                    {
                        // A response row is matched by comparing each detail's serial number as a
                        // string with the row's brdxh; every matching detail gets its own record,
                        // and a detail with no matching row gets none.
                        List<YBZhuYuanCostDetailItem> matchedItems = dList.FindAll((YBZhuYuanCostDetailItem f) => f.ItemSerialNumber.ToString() == row.brdxh);
                        foreach (YBZhuYuanCostDetailItem cItem in matchedItems)
                        {
                            // The service's feedetl_sn from the response row is stored as the
                            // insurance flowing number for the detail.
                            list.Add(new YBUploadedCostDetailItem
                            {
                                ["CascadeNo"] = cItem["CascadeNo"],
                                ["CostId"] = cItem["CostId"],
                                ["OutpatientCostId"] = "",
                                ["HospitalCode"] = RenneZa.His.Common.His.his.HospitalCode,
                                ["HospitalName"] = RenneZa.His.Common.His.his.HospitalName,
                                ["YBFlowingNo"] = row.feedetl_sn,
                                ["OutPut1"] = ""
                            });
                        }
                    });
                }
                return list;
            }
            catch (YBException)
            {
                // Insurance exceptions, including the one rethrown after CallService, pass through
                // unchanged so their own context is kept.
                throw;
            }
            catch (Exception ex)
            {
                // Any other failure, such as a bad date or a failed cache query, is stored on the
                // shared context before being wrapped, so callers see only YBException.
                context.Exception = ex;
                throw new YBException(ex.Message, context);
            }
        }
    }
}
