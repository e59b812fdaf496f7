/*
 * Reconciles cost or settlement records with the remote insurance service in batches of 100. Each
 * batch is written into one text request and sent through CallServiceYD with the BSSJ_MODEL mark.
 * Each child of LIST_BSSJ in the XML reply becomes a dynamic row, and rows from all batches are
 * added to one result list. param.IsYbData decides which item properties are read and whether they
 * are sent as they are or converted first. The shared context field goes to both the service call
 * and the wrapping exception.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using RenneZa.Common.Util;
using RenneZa.His.YiBao.Model;
using RenneZa.His.YiBao.Exceptions;
using RenneZa.His.YiBao.Interface;

namespace RenneZa.His.YiBao.Plug.GuiZhou
{
    public partial class GzOrgYbPlug : YBBase
    {
        #region 医保对接,医保对账相关
        /// <summary>
        /// Returns the reply rows of all batches in batch order. An empty input list gives zero
        /// batches, so no request is sent and an empty list comes back.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public List<object> YBDuiZhangYDBaseLine(YBDuiZhangParam param, List<object> hisCostDetail)
        {
            try
            {
                List<object> retList = new List<object>();
                int count = hisCostDetail.Count;
                int step = 100;
                // The decimal cast keeps the last partial batch. For 250 items, 250/100 rounds up
                // to 3, giving batches 0–99, 100–199 and 200–249. Plain integer division would
                // give 2 and drop the last 50 items.
                int times = (int)Math.Ceiling(((decimal)count) / step);
                for (int j = 0; j < times; j++)
                {
                    int start = j * step;
                    // Math.Min keeps the last batch inside the list, so item 250 is never read
                    // when count is 250.
                    int end = Math.Min(start + step, count);

                    StringBuilder billsb = new StringBuilder();
                    // The request wraps the record list in INPUT=({ ... }). Each record is closed
                    // with "}," inside the loop, and the list and wrapper are closed after it.
                    billsb.AppendLine("INPUT=({");
                    billsb.AppendLine("\"INPUT_BSSJ\" :{ \"LIST_BSSJ_MODEL\" :[");
                    for (int i = start; i < end; i++)
                    {
                        dynamic item = hisCostDetail[i];
                        billsb.AppendLine("{");
                        // Both branches write the same ten keys in the same order. Only the source
                        // of each value differs.
                        if (param.IsYbData)
                        {
                            billsb.Append(StringTable.StringLookup.Lookup(269928)).Append(item.DzCode).AppendLine(StringTable.StringLookup.Lookup(269968));
                            billsb.Append(StringTable.StringLookup.Lookup(269854)).Append(item.DzType).AppendLine(StringTable.StringLookup.Lookup(269890));
                            // The organization code comes from the global His instance rather than
                            // from the item, so every record in a request carries the same code.
                            billsb.Append(StringTable.StringLookup.Lookup(270966)).Append(((RenneZa.His.Common.His)RenneZa.His.Common.His.his).PointOrgCode).AppendLine(StringTable.StringLookup.Lookup(270998));
                            billsb.Append(StringTable.StringLookup.Lookup(271032)).Append(item.FydjId).AppendLine(StringTable.StringLookup.Lookup(271052));
                            billsb.Append(StringTable.StringLookup.Lookup(262088)).Append(item.Price).AppendLine(StringTable.StringLookup.Lookup(262122));
                            billsb.Append(StringTable.StringLookup.Lookup(284064)).Append(item.Total).AppendLine(StringTable.StringLookup.Lookup(284106));
                            billsb.Append(StringTable.StringLookup.Lookup(284150)).Append(item.SettleTime).AppendLine(StringTable.StringLookup.Lookup(284188));
                            // In this branch the refund field is always the fixed lookup value
                            // rather than a value read from the item.
                            billsb.Append(StringTable.StringLookup.Lookup(284228)).Append(StringTable.StringLookup.Lookup(804)).AppendLine(StringTable.StringLookup.Lookup(284254));
                            billsb.Append(StringTable.StringLookup.Lookup(261236)).Append(item.Bah).AppendLine(StringTable.StringLookup.Lookup(261262));
                            billsb.Append(StringTable.StringLookup.Lookup(265150)).Append(item.ClinicNo).AppendLine(StringTable.StringLookup.Lookup(265172));
                        }
                        else
                        {
                            string dzdm = item.AreaCode;
                            // A blank or whitespace AreaCode falls back to AREA_YD_CODE, so the
                            // area key is never sent empty from this branch.
                            if (string.IsNullOrWhiteSpace(dzdm)) dzdm = AREA_YD_CODE;
                            decimal dj = NumberUtil.ToDecimal(item.UPrice);
                            // The total is the sum of nine payment parts. With PoolPay 30,
                            // AccountPay 20, CashPay 50 and the other six at zero, the total sent
                            // is 100.
                            decimal sumfee = NumberUtil.ToDecimal(item.PoolPay)
                                + NumberUtil.ToDecimal(item.AccountPay)
                                + NumberUtil.ToDecimal(item.CivilServantPay)
                                + NumberUtil.ToDecimal(item.MajorIllnessPay)
                                + NumberUtil.ToDecimal(item.LargeAmountPay)
                                + NumberUtil.ToDecimal(item.MedicalAidPay)
                                + NumberUtil.ToDecimal(item.HospitalPay)
                                + NumberUtil.ToDecimal(item.OtherPay)
                                + NumberUtil.ToDecimal(item.CashPay);

                            billsb.Append(StringTable.StringLookup.Lookup(269928)).Append(dzdm).AppendLine(StringTable.StringLookup.Lookup(269968));
                            billsb.Append(StringTable.StringLookup.Lookup(269854)).Append(item.Dzlx + "").AppendLine(StringTable.StringLookup.Lookup(269890));
                            billsb.Append(StringTable.StringLookup.Lookup(270966)).Append(((RenneZa.His.Common.His)RenneZa.His.Common.His.his).PointOrgCode).AppendLine(StringTable.StringLookup.Lookup(270998));
                            billsb.Append(StringTable.StringLookup.Lookup(271032)).Append(item.SettlementID).AppendLine(StringTable.StringLookup.Lookup(271052));
                            billsb.Append(StringTable.StringLookup.Lookup(262088)).Append(dj.ToString(StringTable.StringLookup.Lookup(284376))).AppendLine(StringTable.StringLookup.Lookup(262122));
                            billsb.Append(StringTable.StringLookup.Lookup(284064)).Append(sumfee.ToString(StringTable.StringLookup.Lookup(284376))).AppendLine(StringTable.StringLookup.Lookup(284106));
                            billsb.Append(StringTable.StringLookup.Lookup(284150)).Append(DateTimeUtil.GetDateTime(item.SettleDate).ToString(StringTable.StringLookup.Lookup(124606))).AppendLine(StringTable.StringLookup.Lookup(284188));
                            // Appending "" turns RefundFlag into text, so a null flag becomes
                            // empty. An empty flag does not match the compared lookup value and
                            // takes the second value.
                            billsb.Append(StringTable.StringLookup.Lookup(284228)).Append(string.Equals(item.RefundFlag + "", StringTable.StringLookup.Lookup(798)) ? StringTable.StringLookup.Lookup(804) : StringTable.StringLookup.Lookup(142948)).AppendLine(StringTable.StringLookup.Lookup(284254));
                            billsb.Append(StringTable.StringLookup.Lookup(261236)).Append(item.MedicalRecordNo).AppendLine(StringTable.StringLookup.Lookup(261262));
                            billsb.Append(StringTable.StringLookup.Lookup(265150)).Append(item.ClinicNumber).AppendLine(StringTable.StringLookup.Lookup(265172));
                        }

                        billsb.AppendLine("},");
                    }
                    billsb.AppendLine("]}");
                    billsb.AppendLine("})");
                    string outputstr = null;
                    string xmlmark = "BSSJ_MODEL";
                    // outputstr is filled by reference with the reply text that is parsed below.
                    var errmsg = CallServiceYD(context, xmlmark, "INPUT", billsb.ToString(), ref outputstr, "", false, "", false, null);
                    // An error whose message contains the no-result text is not thrown, and
                    // parsing then goes ahead. Any other error stops all remaining batches.
                    if (errmsg != null && !errmsg.Message.Contains("没有查询到结果"))
                    {
                        throw errmsg;
                    }
                    // If the reply has no LIST_BSSJ element, the null-conditional falls back to an
                    // empty sequence, so the batch adds no rows.
                    foreach (var e in System.Xml.Linq.XElement.Parse(outputstr).Element("LIST_BSSJ")?.Elements() ?? Enumerable.Empty<XElement>())
                    {
                        dynamic model = new System.Dynamic.ExpandoObject();
                        model.dzdm = GetXElementValue(e, "DZDM", "");
                        // The same dzdm comparison sets both the fixed name here and emptyFlag
                        // below, so the two always agree for a row.
                        model.dzmc = string.Equals(model.dzdm, StringTable.StringLookup.Lookup(804)) ? StringTable.StringLookup.Lookup(216712) : GetXElementValue(e, "DZMC", "");
                        model.dzlx = GetXElementValue(e, "DZLX", "");
                        model.mzzyh = GetXElementValue(e, "MZZYH", "");
                        model.yhkh = GetXElementValue(e, "YHKH", "");
                        model.grzfje = GetXElementValue(e, "GRZFJE", "");
                        model.grxjzf = GetXElementValue(e, "GRXJZF", "");
                        model.grzhye = GetXElementValue(e, "GRZHYE", "");
                        model.emptyFlag = string.Equals(model.dzdm, StringTable.StringLookup.Lookup(804)) ? StringTable.StringLookup.Lookup(798) : StringTable.StringLookup.Lookup(804);
                        retList.Add(model);
                    }
                }
                return retList;
            }
            catch (Exception ex)
            {
                // Any failure, including the service error thrown above, is raised again as a
                // YBException that carries only the message text and the current context.
                throw new YBException(ex.Message, this.context);
            }
        }
        #endregion
    }
}
