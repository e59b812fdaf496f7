/*
 * Builds the inpatient cost-detail upload request with command key 1609, sends it through
 * CallServiceYD and, on success, stamps the upload with an id and time. Patient fields from the
 * dynamic CaseInfo become flat XML elements, followed by outpatient, diagnosis, history and
 * surgery sections. All of these are appended in fixed order to one StringBuilder and wrapped in
 * Root/Acckb22. A failure at any step reaches the caller as a YBException. Non-YBException
 * failures are first stored on context.Exception.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Security;
using System.Text;
using System.Xml.Linq;
using RenneZa.Common.Util;
using RenneZa.His.YiBao.Exceptions;
using RenneZa.His.YiBao.Model;

namespace RenneZa.His.YiBao.Plug.GuiZhou
{
    public partial class GuiZhouInpatientPlug : GzOrgYbPlug
    {
        #region 明细上传（住院）

        /// <summary>
        /// 明细上传（住院）
        /// </summary>
        /// <param name="uploadCostDetail"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void UploadCaseCostDetail1609A(YBUploadCostDetail uploadCostDetail)
        {
            try
            {
                // Passes each string through unchanged, so the values it wraps reach EscapeXmlText
                // exactly as stored.
                Func<string, string> xmlDecode = str =>
                {
                    return str;
                };

                // Every name here yields one element, filled from the patient map or left empty
                // when the key is absent. Element order follows the set's enumeration.
                HashSet<string> required = new HashSet<string>()
                {
                    "GMSFZHM",
                    "SR",
                    "ZYH",
                    "HZXM",
                    "CSD_SZ_S",
                    "CSD_SZ_X",
                    "JJLXR",
                    "HZLX",
                    "RYBQ",
                    "XB",
                    "LXRGX",
                    "JGFZR_XM",
                    "MZ",
                    "GJ",
                    "GZDW",
                    "ZRNL",
                    "RYSJ",
                    "ZYBQ",
                    "CYSJ",
                    "SER_CLINIC",
                    "JGP",
                    "JGQHX",
                    "JGQHXMC",
                    "CSD_NG_S",
                    "CSD_NG_X",
                    "JJLXRDZ",
                    "JGTGR_SFZ",
                    "JGTGR_XM",
                    "JGFZR_SFZ",
                    "ZFJE",
                    "HZLB",
                    "ZFLQBZ",
                    "ZFLQSJ",
                    "CYZT",
                    "SYS",
                    "ZXCS",
                    "SCYZCS",
                    "ZGCYBM",
                    "ZGCYMC",
                    "DRYBM",
                    "DRYXM",
                    "BQBM",
                    "BQMC",
                    "YPZSP",
                    "SPJSP",
                    "SPKSR",
                    "SPZSY",
                    "SPJSY",
                    "SPYX",
                    "HSPY",
                    "HSZY",
                    "SPSYSSL",
                    "SPRYSSL",
                    "SPZASSL",
                    "DYWZ",
                    "SSFY",
                    "ZLFHL",
                    "ZLXMF",
                    "HYF",
                    "YFHJ",
                    "XYF",
                    "ZCYF",
                    "ZYF",
                    "BLZDF",
                    "HYL",
                    "JCYLF",
                    "ZFZ",
                    "XYZLF",
                    "ZLF",
                    "JCCZF",
                    "JCF",
                    "HLF",
                    "QTF",
                    "CWF",
                    "YCLGM"
                };

                dynamic patient = uploadCostDetail.CaseInfo;
                // The null-conditional leaves a missing value as null instead of throwing, and
                // null later becomes an empty element.
                patient.CSD_NG_S = patient.CSD_NG_S?.Replace(StringTable.StringLookup.Lookup(193582), "");
                patient.SPZSY = xmlDecode(patient.SPZSY);
                patient.SPJSY = xmlDecode(patient.SPJSY);
                patient.SPYX = xmlDecode(patient.SPYX);
                patient.HSPY = xmlDecode(patient.HSPY);

                // A null ID number is treated as empty, so StartsWith cannot throw. An ID with the
                // looked-up prefix is replaced wholesale by another looked-up value.
                string idNumber = patient.GMSFZHM ?? "";
                if (idNumber.StartsWith(StringTable.StringLookup.Lookup(194570)))
                {
                    patient.GMSFZHM = StringTable.StringLookup.Lookup(96100);
                }

                // This assignment requires CaseInfo to implement IDictionary<string, object>. Any
                // other runtime type fails here and is wrapped by the outer catch.
                IDictionary<string, object> patientMaps = patient;

                StringBuilder requestBuilder = new StringBuilder();

                foreach (var item in required)
                {
                    // Keys are matched in upper case. Element names are written as listed, so the
                    // map must hold upper-case keys for values to appear.
                    if (patientMaps.ContainsKey(item.ToUpper()))
                    {
                        string value = patientMaps[item.ToUpper()]?.ToString() ?? "";
                        // Null values become empty text. The rest are escaped so characters such
                        // as < or & cannot break the element.
                        requestBuilder.Append("<").Append(item).Append(">").Append(EscapeXmlText(value)).Append("</").Append(item).Append(">").AppendLine();
                    }
                    else
                    {
                        requestBuilder.Append("<").Append(item).Append(">").Append("").Append("</").Append(item).Append(">").AppendLine();
                    }
                }

                // A null list and an empty list both produce the same empty OPSP_DISE_INFO
                // element. Each entry otherwise becomes one row holding a single CFH element.
                if (uploadCostDetail?.OpspDiseInfo == null || uploadCostDetail?.OpspDiseInfo.Count == 0)//无门诊用药情况
                {
                    requestBuilder
                        .Append("<OPSP_DISE_INFO>")
                        .Append("</OPSP_DISE_INFO>")
                                .AppendLine();
                }
                else
                {
                    requestBuilder
                        .Append("<OPSP_DISE_INFO>")
                        .AppendLine();

                    uploadCostDetail?.OpspDiseInfo?.ForEach(x =>
                    {
                        requestBuilder.Append("<OPSP_DISE_ROW>")
.Append("<CFH>").Append(EscapeXmlText(x)).Append("</CFH>")
.Append("</OPSP_DISE_ROW>")
                                .AppendLine();
                    });


                    requestBuilder
                        .Append("</OPSP_DISE_INFO>")
                        .AppendLine();
                }

                List<YBDiagnosis> diagnosis = uploadCostDetail.Diagnoses;

                // Diagnoses is read without a null check, so a null list throws and surfaces as a
                // YBException.
                if (diagnosis.Count > 0)
                {
                    bool hasMain = false;//是否含主诊断
                    requestBuilder.Append("<DISE_INFO>");
                    // At most the first ten diagnoses are sent. For example, 13 entries give
                    // diagCount 10 and entries 11 to 13 are dropped.
                    int diagCount = diagnosis.Count > 10 ? 10 : diagnosis.Count;//过滤掉超出10条诊断
                    for (int i = 0; i < diagCount; i++)
                    {
                        YBDiagnosis d = diagnosis[i];
                        // An explicit MaindiagFlag always wins. Otherwise the first diagnosis of
                        // Type "1" is marked "1" and every other one is "2". Example: types 2, 1,
                        // 1 with no flags give ZDBZ 2, 1, 2.
                        string mainDiag = "2";
                        if (!string.IsNullOrEmpty(d.MaindiagFlag))
                        {
                            mainDiag = d.MaindiagFlag;
                        }
                        else if (!hasMain && "1".Equals(d.Type))
                        {
                            mainDiag = "1";
                            hasMain = true;
                        }
                        requestBuilder.Append("<DISE_INFO_ROW>").AppendLine();
                        requestBuilder.Append("<JBLX>").Append(EscapeXmlText(d.Type)).Append("</JBLX>").AppendLine();
                        requestBuilder.Append("<JBMC>").Append(EscapeXmlText(xmlDecode(d.Name))).Append("</JBMC>").AppendLine();
                        requestBuilder.Append("<ICD_CODE>").Append(EscapeXmlText(xmlDecode(d.ICDCode))).Append("</ICD_CODE>").AppendLine();
                        requestBuilder.Append("<JBZT>").Append(EscapeXmlText(d.InStatus)).Append("</JBZT>").AppendLine();
                        requestBuilder.Append("<ZDBZ>").Append(EscapeXmlText(mainDiag)).Append("</ZDBZ>").AppendLine();
                        requestBuilder.Append("</DISE_INFO_ROW>").AppendLine();
                    }
                    requestBuilder.Append("</DISE_INFO>").AppendLine();
                }
                else
                {
                    requestBuilder
                        .Append("<DISE_INFO>")
                        .Append("</DISE_INFO>")
                                .AppendLine();
                }

                // The dictionary indexer is used here, unlike the ContainsKey check above, so a
                // missing key throws instead of yielding an empty element.
                dynamic diseaseHistory = patientMaps[StringTable.StringLookup.Lookup(259140)];
                // When the value is present it must be a List<object>. Each item is written by
                // AppendCost of a helper that shares this same StringBuilder.
                if (diseaseHistory == null || diseaseHistory.Count == 0)
                {
                    requestBuilder
                        .Append("<DISE_INFO_HIS>")
                        .Append("</DISE_INFO_HIS>")
                        .AppendLine();
                }
                else
                {
                    requestBuilder
                        .Append("<DISE_INFO_HIS>")
                        .AppendLine();

                    ((List<object>)diseaseHistory)?.ForEach(new CostDetailRequestBuilder { requestBuilder = requestBuilder }.AppendCost);

                    requestBuilder
                        .Append("</DISE_INFO_HIS>")
                        .AppendLine();
                }

                // Surgeries is read without a null check. Each text value goes into a CDATA
                // section instead of being entity-escaped.
                if (uploadCostDetail.Surgeries.Count > 0)
                {
                    requestBuilder.Append("<SSSZ_INFO>")
                        .AppendLine();
                    uploadCostDetail.Surgeries.ForEach(x =>
                    {
                        requestBuilder.Append("<SSSZ_INFO_ROW>")
.Append("<SSMS><![CDATA[")
.Append(EscapeCData(x.MethodName))
.Append("]]>")
.Append("</SSMS>")
.Append("<SSRQ><![CDATA[")
.Append(EscapeCData(x.Begin?.ToString(YdDateTimeFormat)))
.Append("]]></SSRQ>")
.Append("<SSBM2><![CDATA[")
.Append(EscapeCData(x.Code))
.Append("]]></SSBM2>")
.Append("<SSMC><![CDATA[")
.Append(EscapeCData(x.Name))
.Append("]]></SSMC>")
.Append("</SSSZ_INFO_ROW>")
                                .AppendLine();
                    });


                    requestBuilder.Append("</SSSZ_INFO>")
                           .AppendLine();
                }
                else
                {
                    requestBuilder.Append("<SSSZ_INFO>")
.Append("</SSSZ_INFO>")
                            .AppendLine();
                }

                // YLBXLX and ZY_CYSJ are always sent empty, whatever the case data holds.
                requestBuilder.Append("<YLBXLX>")
.Append("</YLBXLX>")
                        .AppendLine();

                requestBuilder.Append("<ZY_CYSJ>")
.Append("</ZY_CYSJ>")
                        .AppendLine();

                // string.Format calls ToString on the builder, inserting all accumulated elements
                // inside Acckb22.
                string xml = string.Format(@"<?xml version=""1.0"" encoding=""UTF-8""?>
<Root>
	<Acckb22>
		{0}
	</Acckb22>
</Root>", requestBuilder);
                YBException error = null;
                string output = null;

                string commandKey = "1609";
                string caseNumber = "1609";
                // The call reports failure by returning an error and writes the reply into output
                // by reference. A missing InPatientNumber property throws before the call is made.
                error = CallServiceYD(context, commandKey, caseNumber, xml, ref output, uploadCostDetail.YBProperties["InPatientNumber"].ToString());
                if (error != null)
                {
                    throw error;
                }

                // A call that returns no error but an empty reply is still treated as a failure.
                if (string.IsNullOrEmpty(output))
                {
                    throw new Exception("未接到医保返回信息");
                }

                XElement outElement = GetOutputXmlOne(output);

                // A reply whose OUTPUT element is "-1" is a rejection, and the ERROR element's
                // text becomes the exception message.
                if (outElement.Element(OUTPUT).Value.Equals("-1"))
                    throw new YBException(outElement.Element(ERROR).Value, context);

                // The id and time are set only after the reply passes every check, so a failed
                // upload leaves both unchanged.
                uploadCostDetail.UploadId = SnowflakeTool.NextId().ToString();
                uploadCostDetail.UploadTime = DateTime.Now;

            }
            catch (YBException)
            {
                // YBExceptions are rethrown as they are, so their context is not wrapped a second
                // time.
                throw;
            }
            catch (Exception ex)
            {
                // Any other exception is recorded on the shared context, then converted so callers
                // only ever see YBException.
                context.Exception = ex;
                throw new YBException(ex.Message, context);
            }
        }

        private static string EscapeXmlText(object value)
        {
            // Null becomes empty. SecurityElement.Escape replaces <, >, &, " and ' with entities,
            // for example "a<b" becomes "a&lt;b".
            return SecurityElement.Escape(value?.ToString() ?? "");
        }

        private static string EscapeCData(object value)
        {
            // Splits any "]]>" across two CDATA sections so the text cannot close its section
            // early. For example, "a]]>b" becomes "a]]]]><![CDATA[>b", which reads back as
            // "a]]>b".
            return (value?.ToString() ?? "").Replace("]]>", "]]]]><![CDATA[>");
        }
        #endregion
    }
}
