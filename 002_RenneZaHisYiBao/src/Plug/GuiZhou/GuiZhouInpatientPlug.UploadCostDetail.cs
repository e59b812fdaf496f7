/*
 * Uploads an inpatient's cost detail items to the insurance service and returns one uploaded
 * record per accepted item. It first rejects the whole batch if any item lacks an insurance item
 * code. Patients that IsYdPatient does not accept are handed to the base class. For the rest, a
 * request fragment is built per item, wrapped with the patient's YiBaoId, and sent in a single
 * CallServiceYD call. Area type 2 builds its results from Request2361 tokens while the request is
 * assembled, and area type 1 builds them from the service response. Per-item amount totals are
 * added to patient.SourceData only after the call succeeds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Web;
using System.Xml.Linq;
using RenneZa.His.YiBao.Exceptions;
using RenneZa.His.YiBao.Model;
using Newtonsoft.Json.Linq;

namespace RenneZa.His.YiBao.Plug.GuiZhou
{
    public partial class GuiZhouInpatientPlug : GzOrgYbPlug
    {

        /// <summary>
        /// Keeps the JIT from inlining this override. For Yd patients the result is built in one of
        /// two ways: AreaType 2 fills the list inside the request loop, and AreaType 1 fills it
        /// from the response. Any other Yd area type still sends the request but returns an empty
        /// list.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override List<YBUploadedCostDetailItem> UploadCostDetail(YBZhuYuanPatient patient, List<YBZhuYuanCostDetailItem> detailList)
        {
            // Validation runs before any request is built or sent, so a single item without an
            // insurance item code stops the whole upload and nothing reaches the service.
            var needMatch = detailList.FindAll(DelegateCache.Instance.HasNoYbItemCode);
            if (needMatch != null && needMatch.Count > 0)
            {
                // sbErr is assigned before ForEach runs AppendCostError on each unmatched item,
                // and the builder is read back afterwards as one combined message.
                var errorCollector = new CostErrorCollector();
                errorCollector.sbErr = new StringBuilder();
                needMatch.ForEach(errorCollector.AppendCostError);

                // The combined per-item text, followed by a fixed lookup trailer, is thrown as a
                // plain Exception rather than a YBException.
                throw new Exception(errorCollector.sbErr.Append(StringTable.StringLookup.Lookup(194818)).ToString());
            }

            // AreaType is passed as a string. When IsYdPatient rejects it, the base implementation
            // handles the entire upload and nothing below runs.
            if (!IsYdPatient(patient.AreaType.ToString()))
            {
                return base.UploadCostDetail(patient, detailList);
            }

            List<JToken> result2361;
            // Only AreaType 2 queries Request2361. A null reply leaves result2361 null, so the
            // first item's lookup below finds no match and throws.
            if (patient.AreaType == 2)
            {
                result2361 = Request2361(patient, detailList)?.ToList();
            }
            else
            {
                result2361 = null;
            }


            // ybUploadItems is the returned list. pendingTotals collects per-key sums that are
            // applied to the patient only after the call succeeds.
            var ybUploadItems = new List<YBUploadedCostDetailItem>();
            var pendingTotals = new Dictionary<string, object>();

            // Fragments are appended item by item. Each item opens with one fixed fragment and is
            // closed with another after its area-specific fields.
            var reqXml = "";

            foreach (var cost in detailList)
            {
                // The context carries the current item so that MatchesToken can compare it against
                // each Request2361 token.
                var costContext = new CostDetailContext();
                costContext.DetailItem = cost;

                reqXml += StringTable.StringLookup.Lookup(265340);

                // A null name becomes empty before the replacement, and the result is then run
                // through SecurityElement.Escape so that characters such as < and & do not break
                // the markup.
                var hisName = cost.HisItemName ?? "";
                hisName = hisName.Replace(StringTable.StringLookup.Lookup(270054), StringTable.StringLookup.Lookup(270060));

                reqXml += StringTable.StringLookup.Lookup(265748) + cost.ItemSerialNumber + StringTable.StringLookup.Lookup(265776);
                reqXml += StringTable.StringLookup.Lookup(265806) + cost.HisItemCode + StringTable.StringLookup.Lookup(265846);
                reqXml += StringTable.StringLookup.Lookup(265888) + System.Security.SecurityElement.Escape(hisName) + StringTable.StringLookup.Lookup(265928);
                reqXml += StringTable.StringLookup.Lookup(265970) + cost.YBItemCode + StringTable.StringLookup.Lookup(266000);
                reqXml += StringTable.StringLookup.Lookup(266032) + System.Security.SecurityElement.Escape(cost.YBItemName) + StringTable.StringLookup.Lookup(266062);
                // A missing value under this key contributes nothing to the fragment. The next
                // line has no null check, so a missing value there throws NullReferenceException.
                reqXml += StringTable.StringLookup.Lookup(266094) + cost[StringTable.StringLookup.Lookup(194868)]?.ToString() + StringTable.StringLookup.Lookup(266124);
                reqXml += StringTable.StringLookup.Lookup(266224) + GetMedInvoItemType(cost[StringTable.StringLookup.Lookup(270068)].ToString()) + StringTable.StringLookup.Lookup(266268);
                reqXml += StringTable.StringLookup.Lookup(266314) + cost.UnitPrice.ToString() + StringTable.StringLookup.Lookup(266330);
                reqXml += StringTable.StringLookup.Lookup(266348) + cost.Quantity.ToString() + StringTable.StringLookup.Lookup(266362);
                reqXml += StringTable.StringLookup.Lookup(266378) + cost.TotalAmount.ToString() + StringTable.StringLookup.Lookup(266392);

                reqXml += StringTable.StringLookup.Lookup(266408) + cost.JiXing + StringTable.StringLookup.Lookup(266430);

                reqXml += StringTable.StringLookup.Lookup(266454) + cost.Unit + StringTable.StringLookup.Lookup(266474);
                reqXml += StringTable.StringLookup.Lookup(266496) + cost.YongLiang + StringTable.StringLookup.Lookup(266518);
                // A null Spec contributes nothing. Spec gets a different replacement string from
                // the name and is not passed through Escape.
                reqXml += StringTable.StringLookup.Lookup(266542) + cost.Spec?.Replace(StringTable.StringLookup.Lookup(270054), StringTable.StringLookup.Lookup(254494)) + StringTable.StringLookup.Lookup(266558);
                reqXml += StringTable.StringLookup.Lookup(266576) + cost.Company + StringTable.StringLookup.Lookup(266594);
                reqXml += StringTable.StringLookup.Lookup(266614) + cost.YongFa + StringTable.StringLookup.Lookup(266638);
                // DateTime.Parse throws on a missing or unparsable ChuFangDate, which aborts the
                // upload before anything is sent.
                reqXml += StringTable.StringLookup.Lookup(266664) + DateTime.Parse(cost.ChuFangDate).ToString(YdDateTimeFormat) + StringTable.StringLookup.Lookup(266700);
                // The department id is converted to its insurance code. The ToString call has no
                // null check, so a missing id throws here.
                reqXml += StringTable.StringLookup.Lookup(261752) + FindYdDeptYBCodeById(cost[StringTable.StringLookup.Lookup(195818)].ToString()) + StringTable.StringLookup.Lookup(261774);
                reqXml += StringTable.StringLookup.Lookup(261852) + cost[StringTable.StringLookup.Lookup(195906)]?.ToString() + StringTable.StringLookup.Lookup(261886);
                reqXml += StringTable.StringLookup.Lookup(261922) + patient.MenZhenDoctor + StringTable.StringLookup.Lookup(261952);
                reqXml += StringTable.StringLookup.Lookup(262262) + RenneZa.His.Common.His.his.UserName + StringTable.StringLookup.Lookup(262290);
                // The timestamp is taken while each item is built, so items in one request can
                // carry slightly different times.
                reqXml += StringTable.StringLookup.Lookup(266738) + DateTime.Now.ToString(YdDateTimeFormat) + StringTable.StringLookup.Lookup(266762);

                reqXml += StringTable.StringLookup.Lookup(270084);

                // For AreaType 2 each item must match a Request2361 token. The token supplies the
                // extra request fields and the uploaded record.
                if (patient.AreaType == 2)
                {
                    // List.Find returns the first token that MatchesToken accepts. When there is
                    // none, the YBException names the item's HIS name and code, and nothing has
                    // been sent yet.
                    var ybMatch = result2361?.Find(costContext.MatchesToken);
                    if (ybMatch == null)
                    {
                        throw new YBException(StringTable.StringLookup.Lookup(270148) + cost.HisItemName + StringTable.StringLookup.Lookup(193582) + cost.HisItemCode + StringTable.StringLookup.Lookup(270164), context);
                    }

                    var ybMatchValue = ybMatch.Value<string>(StringTable.StringLookup.Lookup(196202));
                    // Rounded with Math.Round's default midpoint-to-even rule, so 12.345 becomes
                    // 12.34 and 12.355 becomes 12.36.
                    reqXml += StringTable.StringLookup.Lookup(266824) + Math.Round(ybMatch.Value<decimal>(StringTable.StringLookup.Lookup(198344)), 2).ToString() + StringTable.StringLookup.Lookup(266860);
                    reqXml += StringTable.StringLookup.Lookup(266898) + ybMatch.Value<string>(StringTable.StringLookup.Lookup(198388)) + StringTable.StringLookup.Lookup(266930);
                    reqXml += StringTable.StringLookup.Lookup(266964) + ybMatch.Value<string>(StringTable.StringLookup.Lookup(261144)) + StringTable.StringLookup.Lookup(267004);
                    reqXml += StringTable.StringLookup.Lookup(267046) + ybMatch.Value<string>(StringTable.StringLookup.Lookup(196878)) + StringTable.StringLookup.Lookup(267082);

                    // Derived from the item total minus three token amounts. For example, a total
                    // of 100 with token values of 30, 50 and 10 gives 10.
                    var YBPatient884ZFY = cost.TotalAmount - ybMatch.Value<decimal>(StringTable.StringLookup.Lookup(261144)) - ybMatch.Value<decimal>(StringTable.StringLookup.Lookup(196878)) - ybMatch.Value<decimal>(StringTable.StringLookup.Lookup(196844));
                    reqXml += StringTable.StringLookup.Lookup(267120) + YBPatient884ZFY.ToString() + StringTable.StringLookup.Lookup(267156);
                    reqXml += StringTable.StringLookup.Lookup(267194) + ybMatch.Value<string>(StringTable.StringLookup.Lookup(196844)) + StringTable.StringLookup.Lookup(267232);

                    // The field is read as an int, so a non-integer value fails here instead of
                    // being passed through.
                    reqXml += StringTable.StringLookup.Lookup(267272) + ybMatch.Value<int>(StringTable.StringLookup.Lookup(129296)).ToString() + StringTable.StringLookup.Lookup(267300);

                    // For AreaType 2 the record is built from the local item plus its token.
                    // YBCostId is the item's own serial number.
                    var ybItem = new YBUploadedCostDetailItem();
                    ybItem.YBCostId = cost.ItemSerialNumber;
                    ybItem.SelfPayProp = ybMatch.Value<decimal>(StringTable.StringLookup.Lookup(198388));
                    ybItem.ChrgitmLevel = ybMatch.Value<string>(StringTable.StringLookup.Lookup(129296));

                    // The amount and quantity fields come from the local item. The token-based
                    // fields below are stored as raw strings, so the field rounded in the request
                    // is stored here unrounded.
                    ybItem[StringTable.StringLookup.Lookup(209280)] = cost.ItemSerialNumber;
                    ybItem[StringTable.StringLookup.Lookup(270200)] = cost.TotalAmount;
                    ybItem[StringTable.StringLookup.Lookup(270242)] = cost.Quantity;
                    ybItem[StringTable.StringLookup.Lookup(270252)] = cost.UnitPrice;
                    ybItem[StringTable.StringLookup.Lookup(270264)] = ybMatch.Value<string>(StringTable.StringLookup.Lookup(198344));
                    ybItem[StringTable.StringLookup.Lookup(270296)] = ybMatch.Value<string>(StringTable.StringLookup.Lookup(198388));
                    ybItem[StringTable.StringLookup.Lookup(243580)] = ybMatch.Value<string>(StringTable.StringLookup.Lookup(196806));
                    ybItem[StringTable.StringLookup.Lookup(243554)] = ybMatch.Value<string>(StringTable.StringLookup.Lookup(196844));
                    ybItem[StringTable.StringLookup.Lookup(270324)] = ybMatch.Value<string>(StringTable.StringLookup.Lookup(196878));
                    ybItem[StringTable.StringLookup.Lookup(270356)] = ybMatch.Value<string>(StringTable.StringLookup.Lookup(261144));
                    ybItem[StringTable.StringLookup.Lookup(270386)] = ybMatch.Value<string>(StringTable.StringLookup.Lookup(129296));
                    ybItem[StringTable.StringLookup.Lookup(270410)] = ybMatch.Value<string>(StringTable.StringLookup.Lookup(131882));
                    ybItem[StringTable.StringLookup.Lookup(270446)] = ybMatch.Value<string>(StringTable.StringLookup.Lookup(129228));
                    ybItem[StringTable.StringLookup.Lookup(270476)] = ybMatch.Value<string>(StringTable.StringLookup.Lookup(129258));
                    ybItem[StringTable.StringLookup.Lookup(270514)] = ybMatch.Value<string>(StringTable.StringLookup.Lookup(134138));
                    ybItem[StringTable.StringLookup.Lookup(270546)] = ybMatch.Value<string>(StringTable.StringLookup.Lookup(131652));
                    ybItem[StringTable.StringLookup.Lookup(270584)] = ybMatch.Value<string>(StringTable.StringLookup.Lookup(129136));
                    ybItem[StringTable.StringLookup.Lookup(270614)] = ybMatch.Value<string>(StringTable.StringLookup.Lookup(132154));
                    // This reuses the value read from the token before the request fields were
                    // appended.
                    ybItem[StringTable.StringLookup.Lookup(218660)] = ybMatchValue;
                    ybItem[StringTable.StringLookup.Lookup(270644)] = cost.YBItemCode;
                    ybItem[StringTable.StringLookup.Lookup(270662)] = cost.YBItemName;

                    // 统计结算信息
                    decimal nonInsuredAmount;
                    // The running totals live in patient.SourceData and are added to, never reset,
                    // so repeated calls for the same patient keep summing. A value that fails to
                    // parse is skipped rather than counted as zero. The stored value must be a
                    // boxed decimal or the cast throws. These totals are collected per item and
                    // added to the patient only after the service call succeeds.
                    if (decimal.TryParse(ybMatch.Value<string>(StringTable.StringLookup.Lookup(261144)), out nonInsuredAmount))
                    {
                        // The first item to parse creates the key and later items add to it. The
                        // unboxing cast is valid because pendingTotals only ever receives
                        // decimals. For example, items with 5.00 and 7.50 leave 12.50.
                        if (pendingTotals.ContainsKey(StringTable.StringLookup.Lookup(259308)))
                        {
                            pendingTotals[StringTable.StringLookup.Lookup(259308)] = (decimal)pendingTotals[StringTable.StringLookup.Lookup(259308)] + nonInsuredAmount;
                        }
                        else
                        {
                            pendingTotals[StringTable.StringLookup.Lookup(259308)] = nonInsuredAmount;
                        }
                    }

                    // Same accumulation for a second token amount under its own key. An unparsable
                    // value leaves the total unchanged.
                    decimal einsuredamt;
                    if (decimal.TryParse(ybMatch.Value<string>(StringTable.StringLookup.Lookup(196878)), out einsuredamt))
                    {
                        if (pendingTotals.ContainsKey(StringTable.StringLookup.Lookup(259500)))
                        {
                            pendingTotals[StringTable.StringLookup.Lookup(259500)] = (decimal)pendingTotals[StringTable.StringLookup.Lookup(259500)] + einsuredamt;
                        }
                        else
                        {
                            pendingTotals[StringTable.StringLookup.Lookup(259500)] = einsuredamt;
                        }
                    }

                    // Same accumulation for a third token amount.
                    decimal medfeeSumAmt;
                    if (decimal.TryParse(ybMatch.Value<string>(StringTable.StringLookup.Lookup(196806)), out medfeeSumAmt))
                    {
                        if (pendingTotals.ContainsKey(StringTable.StringLookup.Lookup(259108)))
                        {
                            pendingTotals[StringTable.StringLookup.Lookup(259108)] = (decimal)pendingTotals[StringTable.StringLookup.Lookup(259108)] + medfeeSumAmt;
                        }
                        else
                        {
                            pendingTotals[StringTable.StringLookup.Lookup(259108)] = medfeeSumAmt;
                        }
                    }

                    // Same accumulation for a fourth token amount.
                    decimal cashPayAmt;
                    if (decimal.TryParse(ybMatch.Value<string>(StringTable.StringLookup.Lookup(196844)), out cashPayAmt))
                    {
                        if (pendingTotals.ContainsKey(StringTable.StringLookup.Lookup(259420)))
                        {
                            pendingTotals[StringTable.StringLookup.Lookup(259420)] = (decimal)pendingTotals[StringTable.StringLookup.Lookup(259420)] + cashPayAmt;
                        }
                        else
                        {
                            pendingTotals[StringTable.StringLookup.Lookup(259420)] = cashPayAmt;
                        }
                    }

                    // Every token property is copied onto the record after the explicit fields. A
                    // property whose name matches a key set above overwrites it, and the copied
                    // values are JToken objects, not strings.
                    if (ybMatch is JObject)
                    {
                        foreach (var kvp in (ybMatch as JObject))
                        {
                            ybItem[kvp.Key] = kvp.Value;
                        }
                    }

                    // Records are added inside the loop only for AreaType 2, and in the same order
                    // as detailList.
                    ybUploadItems.Add(ybItem);
                }

                // AreaType 1 adds extra fields to the request and does no token matching. Its
                // records are created later from the response.
                if (patient.AreaType == 1)
                {
                    // A missing value yields a null cf, which adds nothing to the fragment.
                    var cf = cost[StringTable.StringLookup.Lookup(195962)]?.ToString().Replace(StringTable.StringLookup.Lookup(270054), StringTable.StringLookup.Lookup(254494));
                    reqXml += StringTable.StringLookup.Lookup(267330) + FindYdDeptYBCodeById(cost[StringTable.StringLookup.Lookup(195818)].ToString()) + StringTable.StringLookup.Lookup(267366);
                    reqXml += StringTable.StringLookup.Lookup(267404) + cost[StringTable.StringLookup.Lookup(195866)]?.ToString() + StringTable.StringLookup.Lookup(267440);
                    reqXml += StringTable.StringLookup.Lookup(267478) + cost[StringTable.StringLookup.Lookup(195906)]?.ToString() + StringTable.StringLookup.Lookup(267510);
                    reqXml += StringTable.StringLookup.Lookup(267544) + cf + StringTable.StringLookup.Lookup(267576);
                    // A second department lookup, keyed by a different field. It also throws when
                    // that field is missing.
                    reqXml += StringTable.StringLookup.Lookup(267610) + FindYdDeptYBCodeById(cost[StringTable.StringLookup.Lookup(196008)].ToString()) + StringTable.StringLookup.Lookup(267648);
                    reqXml += StringTable.StringLookup.Lookup(267688) + cost[StringTable.StringLookup.Lookup(196058)]?.ToString() + StringTable.StringLookup.Lookup(267726);
                    // FindYBCodeById receives two item values. Either may be null.
                    reqXml += StringTable.StringLookup.Lookup(267766) + FindYBCodeById(cost[StringTable.StringLookup.Lookup(196102)]?.ToString(), cost[StringTable.StringLookup.Lookup(195906)]?.ToString()) + StringTable.StringLookup.Lookup(267802);
                    reqXml += StringTable.StringLookup.Lookup(267840) + cost[StringTable.StringLookup.Lookup(196150)]?.ToString() + StringTable.StringLookup.Lookup(267876);

                    // A missing or empty value falls back to the lookup default. Otherwise the raw
                    // indexer value is used.
                    object groupValue = string.IsNullOrEmpty(cost[StringTable.StringLookup.Lookup(196162)]?.ToString())
                        ? StringTable.StringLookup.Lookup(804)
                        : cost[StringTable.StringLookup.Lookup(196162)];
                    reqXml += StringTable.StringLookup.Lookup(267914) + groupValue?.ToString() + StringTable.StringLookup.Lookup(267948);
                    reqXml += StringTable.StringLookup.Lookup(267984) + cost[StringTable.StringLookup.Lookup(270680)]?.ToString() + StringTable.StringLookup.Lookup(268020);

                    // When the controlling field equals the lookup default, a fixed lookup value
                    // is sent. Otherwise the second field is sent, or the default if it is empty.
                    // A missing controlling field compares unequal and so takes the first branch.
                    object flagValue;
                    if (!StringTable.StringLookup.Lookup(804).Equals(cost[StringTable.StringLookup.Lookup(270696)]?.ToString()))
                    {
                        flagValue = string.IsNullOrEmpty(cost[StringTable.StringLookup.Lookup(270722)]?.ToString())
                            ? StringTable.StringLookup.Lookup(804)
                            : cost[StringTable.StringLookup.Lookup(270722)];
                    }
                    else
                    {
                        flagValue = StringTable.StringLookup.Lookup(125596);
                    }
                    reqXml += StringTable.StringLookup.Lookup(268058) + flagValue?.ToString() + StringTable.StringLookup.Lookup(268094);
                }

                // Closes this item's fragment. This runs for every area type.
                reqXml += StringTable.StringLookup.Lookup(265622);
            }

            // All item fragments are wrapped once with the patient's YiBaoId. An empty detailList
            // still sends a request containing no items.
            reqXml = StringTable.StringLookup.Lookup(261236) + patient.YiBaoId + StringTable.StringLookup.Lookup(270730) + reqXml + StringTable.StringLookup.Lookup(263038);

            // 构建XML
            var inputXml = BuildDataInputsInputXml(reqXml);

            // The complete XML is URL-encoded before being handed to the service call.
            inputXml = HttpUtility.UrlEncode(inputXml);

            YBException lastException = null;
            string output = null;
            string data = StringTable.StringLookup.Lookup(160346);

            // 调用医保
            lastException = CallServiceYD(context, data, StringTable.StringLookup.Lookup(270776), inputXml, ref output, patient.InsuplcAdmdvs, false, "", false, new Dictionary<string, object>() {
                    { StringTable.StringLookup.Lookup(204574), patient.YiBaoPatientId }
                });

            // CallServiceYD returns its failure instead of throwing, fills output by ref, and
            // receives YiBaoPatientId through the extra dictionary. Throwing here leaves
            // patient.SourceData untouched.
            if (lastException != null)
            {
                throw lastException;
            }

            // For example, an existing 20 plus a pending 12.50 becomes 32.50. A key absent from
            // SourceData stores the pending value as it is.
            foreach (var kvp in pendingTotals)
            {
                if (patient.SourceData.ContainsKey(kvp.Key))
                {
                    patient.SourceData[kvp.Key] = (decimal)patient.SourceData[kvp.Key] + (decimal)kvp.Value;
                }
                else
                {
                    patient.SourceData[kvp.Key] = kvp.Value;
                }
            }

            // AreaType 1 records come only from the response, one per returned element.
            if (patient.AreaType == 1)
            {
                // The container element is read without a null check, so a response lacking it
                // throws NullReferenceException.
                foreach (var item in GetOutputXmlOne(output).Element(StringTable.StringLookup.Lookup(270804)).Elements(StringTable.StringLookup.Lookup(270822)))
                {
                    // A fresh matcher is made for each element. Its ybItem is set before Find so
                    // that MatchesYbCost compares against this record.
                    var matcher = new UploadedCostItemMatcher();
                    var result = item.Element(StringTable.StringLookup.Lookup(270832))?.Value;
                    // A failing element throws, discarding the records built so far. By this point
                    // the totals have already been added to patient.SourceData.
                    if (StringTable.StringLookup.Lookup(798).Equals(result))
                    {
                        throw new YBException(item.Element(StringTable.StringLookup.Lookup(269772))?.Value, context);
                    }

                    var ybItem = new YBUploadedCostDetailItem();
                    matcher.ybItem = ybItem;
                    // These two elements are required. A missing element throws
                    // NullReferenceException, and an unparsable proportion makes decimal.Parse
                    // throw.
                    ybItem.YBCostId = item.Element(StringTable.StringLookup.Lookup(270854)).Value;
                    ybItem.SelfPayProp = decimal.Parse(item.Element(StringTable.StringLookup.Lookup(270296)).Value);
                    ybItem.ChrgitmLevel = item.Element(StringTable.StringLookup.Lookup(270386))?.Value ?? "";

                    // When no detail item matches, zyCost is null and the next line throws
                    // NullReferenceException.
                    var zyCost = detailList.Find(matcher.MatchesYbCost);

                    ybItem[StringTable.StringLookup.Lookup(209280)] = zyCost.ItemSerialNumber;
                    ybItem[StringTable.StringLookup.Lookup(270200)] = zyCost.TotalAmount;
                    ybItem[StringTable.StringLookup.Lookup(270242)] = zyCost.Quantity;
                    ybItem[StringTable.StringLookup.Lookup(270252)] = zyCost.UnitPrice;
                    ybItem[StringTable.StringLookup.Lookup(270264)] = item.Element(StringTable.StringLookup.Lookup(270264))?.Value;
                    ybItem[StringTable.StringLookup.Lookup(270296)] = item.Element(StringTable.StringLookup.Lookup(270296))?.Value;

                    // These fields are read from response elements named with the same lookups
                    // used as pendingTotals keys.
                    ybItem[StringTable.StringLookup.Lookup(243580)] = item.Element(StringTable.StringLookup.Lookup(259108))?.Value;
                    ybItem[StringTable.StringLookup.Lookup(243554)] = item.Element(StringTable.StringLookup.Lookup(259420))?.Value;
                    ybItem[StringTable.StringLookup.Lookup(270324)] = item.Element(StringTable.StringLookup.Lookup(270324))?.Value;

                    ybItem[StringTable.StringLookup.Lookup(270356)] = item.Element(StringTable.StringLookup.Lookup(259308))?.Value;
                    ybItem[StringTable.StringLookup.Lookup(270386)] = item.Element(StringTable.StringLookup.Lookup(270386))?.Value;
                    // Fields that AreaType 2 takes from the token get a fixed lookup value or an
                    // empty string here.
                    ybItem[StringTable.StringLookup.Lookup(270410)] = StringTable.StringLookup.Lookup(142948);
                    ybItem[StringTable.StringLookup.Lookup(270446)] = "";
                    ybItem[StringTable.StringLookup.Lookup(270476)] = "";
                    ybItem[StringTable.StringLookup.Lookup(270514)] = "";
                    ybItem[StringTable.StringLookup.Lookup(270546)] = "";
                    ybItem[StringTable.StringLookup.Lookup(270584)] = StringTable.StringLookup.Lookup(142948);
                    ybItem[StringTable.StringLookup.Lookup(270614)] = "";
                    ybItem[StringTable.StringLookup.Lookup(218660)] = "";

                    ybUploadItems.Add(ybItem);
                }
            }

            // Records appear in detailList order for AreaType 2 and in response order for AreaType
            // 1.
            return ybUploadItems;
        }
    }
}
