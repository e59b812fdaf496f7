/*
 * Turns a dynamic case record into the XML body for transaction 1101 and sends it through CallSvr.
 * The record is read as a string-keyed dictionary. First the performer text is mapped to a code,
 * and the nested lists and the card-field map are pulled out and removed. Every scalar entry left
 * over is then written as a lowercased element, followed by the card, order, diagnosis, surgery
 * and cost sections. The body is wrapped by inputFormat into the astr_jysr_xml field before the
 * call, and every failure reaches the caller as a YBException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using RenneZa.His.Common;
using RenneZa.His.YiBao.Exceptions;
using RenneZa.His.YiBao.Model;
using RenneZa.His.YiBao.Interface;

namespace RenneZa.His.YiBao.Plug.GuiZhou
{
    public sealed partial class GzWelriRenYbPlug : YBBase
    {
        /// <summary>
        /// NoInlining keeps this method as its own stack frame, so the JIT never folds it into a
        /// caller.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void UploadCaseCost(dynamic caseInfo)
        {
            try
            {
                // Finds the first space-separated token of PerformedBy that appears among the
                // values of the cf_txb_convert map and replaces PerformedBy with that entry's key.
                // For "A B" with an entry K whose value is "B", A is skipped and PerformedBy
                // becomes "K". If no token matches, PerformedBy stays as it was.
                if (!string.IsNullOrEmpty(caseInfo.PerformedBy))
                {
                    // Split(' ') yields empty tokens for doubled spaces; the check below skips
                    // them.
                    dynamic performers = caseInfo.PerformedBy.Split(' ');
                    Dictionary<string, string> cf_txb_convert = FieldValueMap["cf_txb_convert"];
                    for (int i = 0; i < performers.Length; i++)
                    {
                        if (!string.IsNullOrEmpty(performers[i]) && cf_txb_convert.ContainsValue(performers[i]))
                        {
                            // When several entries share the same value, the first one in
                            // enumeration order wins.
                            foreach (var item in cf_txb_convert)
                            {
                                if (performers[i].Equals(item.Value))
                                {
                                    caseInfo.PerformedBy = item.Key;
                                    break;
                                }
                            }
                            // Stops after the first matching token so that a later token cannot
                            // overwrite the mapped code.
                            break;
                        }
                    }
                }

                //填充疾病字段
                IDictionary<string, object> info = (IDictionary<string, object>)caseInfo;
                // The cast yields the same object as caseInfo, so each Remove takes a key out of
                // the record itself. Only what is left after these removals is serialized as flat
                // elements. The value of cf_zd is kept only to decide the ZD flag.
                object cf_zd = info.ContainsKey("cf_zd") ? info["cf_zd"] : null;
                if (info.ContainsKey("cf_zd"))
                    info.Remove("cf_zd");
                // Diagnosis, ssjc, surgery, fyjc and FYJCfields must all be present with these
                // types. A missing key makes the IDictionary indexer throw, and a wrong type fails
                // the cast; the final catch wraps either error. A null list gives an empty
                // section, but a null FYJCfields makes the foreach below throw.
                List<YBDiagnosis> yBDiagnosis = (List<YBDiagnosis>)info["Diagnosis"];
                info.Remove("Diagnosis");

                //填充手术字段
                List<object> ssjc = (List<object>)info["ssjc"];
                info.Remove("ssjc");
                List<YBSurgery> yBSurgery = (List<YBSurgery>)info["surgery"];
                info.Remove("surgery");
                List<object> fyjc = (List<object>)info["fyjc"];
                info.Remove("fyjc");

                Dictionary<string, string> FYJCfields = (Dictionary<string, string>)info["FYJCfields"];
                info.Remove("FYJCfields");

                // These defaults are set on the same object after the removals, so cybz and
                // TransFlag are always emitted, as "0" when null or empty.
                if (string.IsNullOrEmpty(caseInfo.cybz))
                {
                    caseInfo.cybz = "0";
                }
                if (string.IsNullOrEmpty(caseInfo.TransFlag))
                {
                    caseInfo.TransFlag = "0";
                }

                //返回结果
                YBException ex = null;

                //构造入参
                StringBuilder requestBuilder = new StringBuilder();
                // The memo comment is added only for nonlocal cases and only when context has a
                // Memo key; its text comes from caseInfo.Memo.
                if (isNonlocal && context.ContainsKey("Memo"))
                {
                    requestBuilder.Append("<!--").Append(caseInfo.Memo).Append("-->");
                }

                // Each remaining entry becomes one line with its key lowercased; for example,
                // TransFlag = "0" gives <transflag>0</transflag>. Values go through
                // Append(object), so a null value gives an empty element.
                foreach (var item in info)
                {
                    requestBuilder.Append("<" + item.Key.ToLower() + ">").Append(item.Value).Append("</" + item.Key.ToLower() + ">").AppendLine();
                }

                //读卡信息
                requestBuilder.Append("<kaxx>").AppendLine();
                // Card fields with an empty value are left out. Each other pair becomes an item
                // whose bzmmc is the field name and whose bzmbh is its value. An empty map still
                // yields the bare kaxx wrapper.
                foreach (var item in FYJCfields)
                {
                    if (!string.IsNullOrEmpty(item.Value))
                    {
                        requestBuilder.Append("<item>").AppendLine();
                        requestBuilder.Append("<bzmmc>").Append(item.Key).Append("</bzmmc>").AppendLine();
                        requestBuilder.Append("<bzmbh>").Append(item.Value).Append("</bzmbh>").AppendLine();
                        requestBuilder.Append("</item>").AppendLine();
                    }
                }
                requestBuilder.Append("</kaxx>").AppendLine();

                // ZD is sent only when cf_zd existed with a non-null value; otherwise the element
                // is omitted.
                if (cf_zd != null)
                    requestBuilder.Append("<ZD>1</ZD>").AppendLine();

                #region 医嘱
                // Each order entry must itself be a string-keyed dictionary, and its keys become
                // lowercased child tags inside one item.
                if (ssjc == null || ssjc.Count == 0)
                {
                    requestBuilder.Append("<ssjcInfo/>").AppendLine();
                }
                else
                {
                    requestBuilder.Append("<ssjcInfo>").AppendLine();
                    ssjc?.ForEach(q =>
                    {
                        requestBuilder.Append("<item>").AppendLine();
                        foreach (var t in (IDictionary<string, object>)q)
                        {
                            requestBuilder.Append("<" + t.Key.ToLower() + ">").Append(t.Value).Append("</" + t.Key.ToLower() + ">").AppendLine();
                        }
                        requestBuilder.Append("</item>").AppendLine();
                    });
                    requestBuilder.Append("</ssjcInfo>").AppendLine();
                }
                #endregion

                #region 诊断

                // Diagnoses with a blank ICDCode are skipped. A non-empty list whose codes are all
                // blank therefore still produces an open and closed ghPatAdmDiagInfo_ary with no
                // items, not the self-closing form.
                if (yBDiagnosis != null && yBDiagnosis.Count > 0)
                {
                    requestBuilder.Append("<ghPatAdmDiagInfo_ary>");
                    foreach (YBDiagnosis obj in yBDiagnosis)
                    {
                        if (!string.IsNullOrWhiteSpace(obj.ICDCode))
                        {
                            requestBuilder.Append("<item>").AppendLine();
                            requestBuilder.Append("<aae170>").Append(obj.Type).Append("</aae170>").AppendLine();
                            requestBuilder.Append("<aae130>").Append(obj.ICDCode).Append("</aae130>").AppendLine();
                            requestBuilder.Append("<aae171>").Append(obj.Name).Append("</aae171>").AppendLine();
                            requestBuilder.Append("<aae272>").Append(obj.InStatus).Append("</aae272>").AppendLine();
                            requestBuilder.Append("</item>").AppendLine();
                        }
                    }
                    requestBuilder.Append("</ghPatAdmDiagInfo_ary>").AppendLine();
                }
                else
                {
                    requestBuilder.Append("<ghPatAdmDiagInfo_ary/>").AppendLine();
                }
                #endregion

                #region 入参：手术
                // Only the Code and Name of each surgery are sent.
                if (yBSurgery != null && yBSurgery.Count > 0)
                {
                    requestBuilder.Append("<ghOpsInfo_ary>").AppendLine();
                    yBSurgery?.ForEach(y =>
                    {
                        requestBuilder.Append("<item>").AppendLine();
                        requestBuilder.Append("<aae151>").Append(y.Code).Append("</aae151>").AppendLine();
                        requestBuilder.Append("<aae192>").Append(y.Name).Append("</aae192>").AppendLine();
                        requestBuilder.Append("</item>").AppendLine();
                    });
                    requestBuilder.Append("</ghOpsInfo_ary>").AppendLine();
                }
                else
                {
                    requestBuilder.Append("<ghOpsInfo_ary/>").AppendLine();
                }
                #endregion

                #region 费用
                // Cost entries are serialized the same way as order entries: one item per
                // dictionary, with lowercased keys as tags.
                if (fyjc != null && fyjc.Count > 0)
                {
                    requestBuilder.Append("<ghCostInfo_ary>").AppendLine();
                    fyjc?.ForEach(f =>
                    {
                        requestBuilder.Append("<item>").AppendLine();
                        foreach (var t in (IDictionary<string, object>)f)
                        {
                            requestBuilder.Append("<" + t.Key.ToLower() + ">").Append(t.Value).Append("</" + t.Key.ToLower() + ">").AppendLine();
                        }
                        requestBuilder.Append("</item>").AppendLine();
                    });
                    requestBuilder.Append("</ghCostInfo_ary>").AppendLine();
                }
                else
                {
                    requestBuilder.Append("<ghCostInfo_ary/>").AppendLine();
                }
                #endregion

                #region 设置最终
                // The body is passed as a format argument, so braces inside it are not parsed;
                // inputFormat decides where the body lands.
                astr_jysr_xml = string.Format(inputFormat, requestBuilder.ToString());
                #endregion

                #region 费用明细上传
                string gs_fh = "";
                // CallSvr reports failure by returning a YBException rather than throwing it, so
                // it is thrown here. The reply written into gs_fh is not read afterward.
                ex = CallSvr(context, "1101", "病案费用上传", astr_jysr_xml, ref gs_fh, false);
                if (ex != null)
                {
                    throw ex;
                }
                #endregion
            }
            catch (YBException)
            {
                // YBExceptions, including the one from CallSvr, pass through unchanged so they are
                // not wrapped twice.
                throw;
            }
            catch (Exception e)
            {
                // Other errors, such as failed casts, missing keys or dynamic binding failures,
                // are stored on context and then wrapped with the same message.
                context.Exception = e;
                throw new YBException(e.Message, context);
            }
        }
    }
}
