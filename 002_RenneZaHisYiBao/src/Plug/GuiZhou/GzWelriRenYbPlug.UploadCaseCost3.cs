/*
 * Uploads an inpatient case's cost and discharge record to the medical-insurance platform as an
 * XML request. Most cases are sent as transaction 9038; a CobType of "44" goes to
 * UploadCaseCost44b instead. The request body is assembled in order: case fields looked up in
 * CaseInfo, outpatient special-disease items, diagnoses, surgeries, fixed flags, a BCG521 block,
 * and an optional disease name for non-local patients. The reply's aac001 value is written back
 * onto the upload detail as its upload id, together with the local upload time.
 */
using System;
using System.Collections.Generic;
using System.IO.Compression;
using System.Linq;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text;
using System.Xml.Linq;
using RenneZa.His.Common;
using RenneZa.His.YiBao.Exceptions;
using RenneZa.His.YiBao.Interface;
using RenneZa.His.YiBao.Model;
using System.Windows.Forms;
namespace RenneZa.His.YiBao.Plug.GuiZhou
{
    /// <summary>
    /// 贵州银海医保
    /// </summary>
    public sealed partial class GzWelriRenYbPlug : YBBase
    {
        /// <summary>
        /// Fills UploadId and UploadTime on the given detail when it succeeds. Every failure
        /// reaches the caller as a YBException.
        /// </summary>
        public void UploadCaseCost3(YBUploadCostDetail uploadCostDetail)
        {
            // Checks the shared context before any other work, so a "44" case skips all of the
            // request building below.
            if ("44".Equals(context["CobType"]?.ToString()))
            {
                UploadCaseCost44b(uploadCostDetail);
                return;
            }
            try
            {
                string ybjylsh = manage?.YbJylsh;

                // Runs before CaseInfo, Diagnoses, Surgeries and OpspDiseInfo are read, so it is
                // the first step of the upload.
                BuildCaseCostDetail(uploadCostDetail);
                // A set, so a name listed twice, such as "bkc068", produces only one tag.
                HashSet<string> paramNames = new HashSet<string>
                {
                    "akb020","aae117","akc026","dsj002","aae007","baz111","akd107","akd096","akd097","aka130","bkf130","akd108","baz094","bcz023","ppp018",		//医保基础数据接口 0.15
                    "baz136" ,"akc020" ,"abb005", "bkc348" ,"bka828", "akd098", "bkf042", "bkf001", "bkf043", "akd099", "bka831", "bkc068", "aka127", "akd109", "akd100", "ccb005", "akc206", "bka634", "bka657","bkf045", "bkf046", "bkf047", "bkf048", "bkf049", "bkf050", "bkf051",
                    "akc192", "aka068", "akc227", "akc228", "bkc350", "bae012", "bae053", "aae013","akc268",      //医保住院数据接口 0.24
                    "akc130", "bkc034", "bkc035", "bkc376","bkc371","bkc372", "bkc373", "bkf064", "bkc085", "bkc355", "bkc314", "bka554","bkc374","bkf052", "bkf053", "bkf054","bkf055","bkf056", "bkf065", "bkf063", "bkf066", "bkc354", "bkc214", "bkc068", "bkc158", "bkc180", "bkf057"		//医保出院接口 0.23
                 };

                IDictionary<string, object> caseInfo = uploadCostDetail.CaseInfo;
                StringBuilder requestBuilder = new StringBuilder();
                foreach (var paramName in paramNames)
                {
                    // CaseInfo keys are upper case while the emitted tags stay lower case. For
                    // example, "akc192" is read from key "AKC192" and written as
                    // <akc192>value</akc192>.
                    if (caseInfo.ContainsKey(paramName.ToUpper()))
                    {
                        requestBuilder.Append($"<{paramName }>").Append(caseInfo[paramName.ToUpper()]).Append($"</{paramName}>").AppendLine();
                    }
                    else
                    {
                        // A name missing from CaseInfo still gets an empty element, so every
                        // listed tag is always present.
                        requestBuilder.Append($"<{paramName }>").Append("").Append($"</{paramName}>").AppendLine();
                    }
                }

                //医保基础数据接口 0.15
                if (uploadCostDetail?.OpspDiseInfo == null || uploadCostDetail?.OpspDiseInfo.Count == 0)
                {
                    requestBuilder.Append($"<BKC205>").Append("").Append($"</BKC205>").AppendLine();
                }
                else
                {
                    requestBuilder.Append($"<BKC205>").AppendLine();
                    uploadCostDetail?.OpspDiseInfo?.ForEach(t => {
                        // Both ccb005 and bka828 take DiseaseCode, and aaz217 carries IsOpsp.
                        requestBuilder.Append(string.Format(@"<item><ccb005>{0}</ccb005><aaz217>{1}</aaz217><bkc348>{2}</bkc348><bka828>{3}</bka828></item>", t.DiseaseCode, t.IsOpsp, t.DiseaseName, t.DiseaseCode)).AppendLine();
                    });
                    requestBuilder.Append($"</BKC205>").AppendLine();
                }

                //医保住院数据接口 0.24
                List<YBDiagnosis> diagnoses = uploadCostDetail.Diagnoses;
                #region 诊断
                // With no diagnoses, a self-closing AKC264 is written instead.
                if (diagnoses.Count > 0)
                {
                    bool maindiagFlag = false;
                    bool firstMaindiagFlag = true;
                    requestBuilder.Append($"<AKC264>");
                    diagnoses.ForEach(t =>
                    {
                        // Only the first diagnosis in list order gets bka600=1 and a fixed "+" in
                        // bczh. Every later one gets bka600=0.
                        if (firstMaindiagFlag)
                        {
                            // The length of the transaction serial number decides what goes into
                            // akc193. With four characters or fewer it repeats DiseaseCode;
                            // otherwise it uses DiseaseSaasCode. A null serial number throws here
                            // and is wrapped by the general catch below.
                            if (ybjylsh.Length <= 4)
                            {
                                requestBuilder.Append(string.Format(@"
<item>
<akb020>JZDM1</akb020><baz094>{1}</baz094><bczh>+</bczh><akc269>{0}</akc269><akc193>{0}</akc193><aae110>{1}</aae110><bkc349>{1}</bkc349><bka600>1</bka600><bka834>0</bka834>
</item>
", t.DiseaseCode,t.DiseaseName));
                            }
                            else
                            {
                                requestBuilder.Append(string.Format(@"
<item>
<akb020>JZDM1</akb020><baz094>{2}</baz094><bczh>+</bczh><akc269>{0}</akc269><akc193>{1}</akc193><aae110>{2}</aae110><bkc349>{2}</bkc349><bka600>1</bka600><bka834>0</bka834>
</item>
", t.DiseaseCode, t.DiseaseSaasCode, t.DiseaseName));
                            }
                            firstMaindiagFlag = false;
                        }
                        else
                        {
                            if (ybjylsh.Length <= 4)
                            {
                                // Here bczh is "+" when the list's Contains finds the current
                                // item.
                                requestBuilder.Append(string.Format(@"
<item>
<akb020>JZDM1</akb020><baz094>{1}</baz094><bczh>{2}</bczh><akc269>{0}</akc269><akc193>{0}</akc193><aae110>{1}</aae110><bkc349>{1}</bkc349><bka600>0</bka600><bka834>0</bka834>
</item>
", t.DiseaseCode, t.DiseaseName, diagnoses.Contains(item: t) ? "+" : ""));
                            }
                            else
                            {
                                requestBuilder.Append(string.Format(@"
<item>
<akb020>JZDM1</akb020><baz094>{2}</baz094><bczh>{3}</bczh><akc269>{0}</akc269><akc193>{1}</akc193><aae110>{2}</aae110><bkc349>{2}</bkc349><bka600>0</bka600><bka834>0</bka834>
</item>
", t.DiseaseCode, t.DiseaseSaasCode, t.DiseaseName, diagnoses.Contains(item: t) ? "+" : ""));
                            }
                        }

                    });
                    requestBuilder.Append($"</AKC264>").AppendLine();
                }
                else
                {
                    requestBuilder.Append($"<AKC264/>").AppendLine();
                }
                #endregion
                #region 手术
                if (uploadCostDetail.Surgeries.Count > 0)
                {
                    requestBuilder.Append(@"<AKC224>").AppendLine();
                    uploadCostDetail.Surgeries.ForEach(t =>
                    {
                        // aae030, aae031 and bce065 are always sent empty. The anaesthetic method
                        // code goes into the code attribute of akc335, with its name as the
                        // element text.
                        requestBuilder.Append(string.Format(@"
<item><aae030></aae030><aae031></aae031><aaz229>{0}</aaz229><bce065>{1}</bce065><akc335 code='{2}'>{3}</akc335><bkc350 code='@'>{4}</bkc350></item>",                       
                        t.SurgeryCode, "", t.AnaestheticMethod, t.AnaestheticMethodName, t.SurgeryName)).AppendLine();
                    });
                    requestBuilder.Append(@"</AKC224>").AppendLine();
                }
                else
                {
                    requestBuilder.Append(@"<AKC224/>").AppendLine();
                }
                #endregion

                //医保出院接口 0.23
                requestBuilder.Append(@"
<pkb007>5</pkb007>
<pkb013>1</pkb013>
<pkb043>1</pkb043>").AppendLine();


                // Uses the indexer, not ContainsKey, so a CaseInfo without an AKC192 key throws
                // and becomes a YBException. BKC068 and BKC355 are read only when AKC192 is
                // non-empty.
                if (!string.IsNullOrEmpty(caseInfo["AKC192"]?.ToString()))
                {
                    requestBuilder.Append(@"<BCG521>").AppendLine();
                    requestBuilder.Append(@"<item>").AppendLine();
                    requestBuilder.Append($"<aaz227>{caseInfo["AKC192"]}</aaz227>").AppendLine();
                    requestBuilder.Append($"<baz115>{caseInfo["BKC068"]}</baz115>").AppendLine();
                    requestBuilder.Append($"<bca551>{caseInfo["BKC355"]}</bca551>").AppendLine();
                    requestBuilder.Append(@"</item>").AppendLine();
                    requestBuilder.Append(@"</BCG521>").AppendLine();
                }
                else
                {
                    requestBuilder.Append(@"<BCG521/>").AppendLine();
                }

                // The disease name is added only for a non-local patient whose context holds a
                // CobType entry. It is taken from YBProperties, not CaseInfo.
                if (isNonlocal && context.ContainsKey("CobType"))
                {
                    requestBuilder.Append($"<BKF075>{uploadCostDetail.YBProperties["BKC348"]}</BKF075>").AppendLine();//疾病名称
                }
                // The built body is placed into the inputFormat template. The result is kept in
                // the shared astr_jysr_xml field, where it stays after the call.
                astr_jysr_xml = string.Format(inputFormat, requestBuilder);
                string strRtn = "";
                //调用通用平台
                YBException error = null;
                // CallSvr reports failure through its return value rather than by throwing, so a
                // non-null result is thrown here and the upload is not completed.
                error = CallSvr(context, "9038", "9038", astr_jysr_xml, ref strRtn, false);
                if (error != null)
                {//中途出现错误，按失败算
                    throw error;
                }
                // Reads the reply as an XML document whose root has an aac001 child. If that
                // element is missing, the call throws and the error is wrapped below.
                string uploadId = XElement.Parse(strRtn).Element("aac001").Value;
                uploadCostDetail.UploadId = uploadId;
                uploadCostDetail.UploadTime = DateTime.Now;
            }
            catch (YBException)
            {
                // Keeps the YBException raised by CallSvr and the nested upload unchanged, so its
                // context and message reach the caller as they were.
                throw;//医保抛出的异常，之前方法已经处理为自己的异常类了，向上层抛出
            }
            catch (Exception ex)
            {
                // Stores the original exception on the shared context before wrapping it, so
                // callers can still see the underlying cause.
                context.Exception = ex;
                throw new YBException(ex.Message, context);
            }
        }
    }
}
