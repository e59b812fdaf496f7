/*
 * Builds the request XML for an inpatient case's single-disease upload, sends it to the medical
 * insurance service, and on success stamps the upload id and time onto the passed-in upload
 * object. CaseInfo is normalised in place first: one field has a substring removed and a set of
 * fields is defaulted to XmlNode.False when blank. It is then written out as flat tags, followed
 * by OpspDiseInfo, up to ten diagnoses, surgeries, and a Costs block holding cost details and DAID
 * entries. The fragment is placed into TempletXmls.SettlementPublicTool and posted through
 * CallServiceYD under XmlServiceTyes.YD309. Every failure leaves the method as a YBException.
 */
using System;
using System.Xml.Serialization;
using System.Xml.Linq;
using System.Text;
using System.Linq;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using RenneZa.His.YiBao.Exceptions;
using RenneZa.His.YiBao.Model;
using RenneZa.His.Models;

namespace RenneZa.His.YiBao.Plug.GuiZhou
{
    public partial class GuiZhouInpatientPlug : GzOrgYbPlug
    {
        #region 单病种上传
        /// <summary>
        /// 功能号 1609 ：结算前单病种上传 住院 _审批经办单病种结算信息上传
        ///
        /// ，根据患者具体的符合单病种条件的诊断和手术操作进行上传，系统进行标志赋值。经办医院点击审批经办，则将单病种
        ///信息传至输出节点；经办医院点击自动记账时，不进行单病种的上传操作，不需传入相应信息
        /// </summary>
        /// <param name="uploadCostDetail"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void UploadCaseCostDetail1609(YBUploadCostDetail uploadCostDetail)
        {
            // Everything that can fail here, including missing dictionary keys, bad casts and a
            // malformed reply, ends up in the catch blocks below and leaves as a YBException.
            try
            {
                // These are the flat header tags, each written once. Values are looked up by the
                // upper-cased name, so "ifflag" is read from key "IFFLAG", but the emitted tag
                // keeps the casing written here. A name listed twice would collapse to one entry.
                HashSet<string> columnNames = new HashSet<string>()
                {
                    "AAE270",//医院编码
                    "AAB305",//医疗保障业务流水号
                    "AAE003",//清算经办人
                    "DAID",// 单病种标识
                    "AKA030",// 阶段
                    "AKA016",// 定点医药机构入院时间
                    "AAE008",// 出院前公示标志
                    "AKC225",// 出院前公示时间
                    "BKA010",// 出院去向
                    "BKA011",// 出院诊断 ICD-10 编码
                    "BKA012",// 出院诊断 ICD-10 名称
                    "BKA002",// 其它诊断ICD-10编码
                    "BKA003",// 其它诊断ICD-10名称
                    "AKC223",// 取药方式
                    "AKC113",// 取药方式原因
                    "BKA009",// 随访标志
                    "BKC082",// 药械情况
                    "BKC084",// 药械损毁情况
                    "BKC087",// 药械损毁理由
                    "BKA014",// 使用集采药品标识
                    "BKA015",// 集采药品数量合计
                    "BKA016",// 集采药品医保内总金额
                    "AKA069",// 门（急）诊诊断ICD-10编码
                    "AKA093",// 入院病房
                    "AKA100",// 转出病房
                    "AKC129",// 转入病房时间
                    "AKC136",// 转出病房时间
                    "BKC058",// 同源诊断ICD-10编码
                    "AKB020",// 定点医疗机构编码
                    "AKA120",// 病情严重程度分析程度
                    "AKA121",// 病情严重程度分险类别
                    "BKB003",// 分析对象类别
                    "BKB002",// 统筹区编码
                    "AAZ278",// 新生儿入院体重
                    "AKF001",// 出院31天内再住院：目的
                    "AKA064",// 出院31天内再住院：计划再住院时间
                    "BKA273",// 院内感染发生时间
                    "BKA274",// 院内感染部位
                    "BKA275",// 院内感染病原学
                    "BKA271",// 院内感染诊断上报标识
                    "BKB266",// 蒸汽灭菌日期
                    "BKB267",// 蒸汽灭菌有效日期
                    "BKB268",// 环氧乙烷灭菌生物化学监测合格日期
                    "BKB269",// 过氧化氢等离子灭菌物理、化学监测合格日期
                    "BKB270",// 灭菌批号
                    "BKB271",// 植入物版本号
                    "BKB272",// 植入物规格
                    "BKB273",// 植入物型号
                    "BKB274",// 植入物数量
                    "BKB275",// 外购植入物医保电子编码
                    "AAE273",// 阶段累计总费用
                    "AKA105",//院内死亡标志
                    "AKC190",//住院号
                    "ifflag",//单病种标记
                    "MZH",//门诊号
                };

                //请求XML构建 -- 公共入参
                dynamic CaseInfo = uploadCostDetail.CaseInfo;

                // The whole request body is appended here and later substituted into the
                // settlement template as one string.
                var requestBuilder = new StringBuilder();
                // The writes below go through this dictionary view, so they change
                // uploadCostDetail.CaseInfo itself. They are visible to the caller and to the
                // later CaseInfo.AAB305 read.
                var caseInfoDictionary = CaseInfo as IDictionary<string, object>;

                // The key comes from the string table. It must already exist in CaseInfo, because
                // the IDictionary indexer throws on a missing key. A null value stays null because
                // of the ?. operator.
                string trimmedKey = StringTable.StringLookup.Lookup(274200);
                caseInfoDictionary[trimmedKey] = ((dynamic)caseInfoDictionary[trimmedKey])?.Replace(StringTable.StringLookup.Lookup(193582), "");

                // Fields that must never be sent empty. Each is filled with XmlNode.False when its
                // current value is null or an empty string.
                var defaultValues = new Dictionary<string, object>
                {
                    { StringTable.StringLookup.Lookup(274074), XmlNode.False },
                    { StringTable.StringLookup.Lookup(274860), XmlNode.False },
                    { StringTable.StringLookup.Lookup(274892), XmlNode.False },
                    { StringTable.StringLookup.Lookup(274926), XmlNode.False },
                    { StringTable.StringLookup.Lookup(274960), XmlNode.False },
                    { StringTable.StringLookup.Lookup(274994), XmlNode.False },
                    { StringTable.StringLookup.Lookup(275030), XmlNode.False },
                    { StringTable.StringLookup.Lookup(275066), XmlNode.False },
                    { StringTable.StringLookup.Lookup(275100), XmlNode.False },
                    { StringTable.StringLookup.Lookup(275136), XmlNode.False },
                    { StringTable.StringLookup.Lookup(204646), XmlNode.False },
                    { StringTable.StringLookup.Lookup(274372), XmlNode.False },
                    { StringTable.StringLookup.Lookup(274396), XmlNode.False },
                };
                // Runs before the header loop so the defaults are what gets serialised. Each key
                // must already be present in CaseInfo, or the read on the next line throws.
                foreach (var defaultValue in defaultValues)
                {
                    // Only null or empty values are replaced. A value of whitespace, or any
                    // non-empty value, is kept as-is.
                    if (string.IsNullOrEmpty(caseInfoDictionary[defaultValue.Key]?.ToString()))
                    {
                        caseInfoDictionary[defaultValue.Key] = defaultValue.Value;
                    }
                }

                // Absent columns are still emitted, as empty elements, so the header always
                // carries one element per listed name. DAID is in the list, so its value's
                // ToString output also lands here, separate from the structured DAID block near
                // the end.
                foreach (var column in columnNames)
                {
                    if (caseInfoDictionary.ContainsKey(column.ToUpper()))
                    {
                        // A key that exists with a null value produces an empty element, the same
                        // as a missing key.
                        var data = caseInfoDictionary[column.ToUpper()]?.ToString() ?? "";
                        requestBuilder.Append(XmlNode.Left).Append(column).Append(XmlNode.Right).Append(data)
                            .Append(XmlNode.LeftSlash).Append(column).Append(XmlNode.Right)
                            .AppendLine();
                    }
                    else
                    {
                        // This branch handles a column with no matching CaseInfo key.
                        requestBuilder.Append(XmlNode.Left).Append(column).Append(XmlNode.Right)
                            .Append("").Append(XmlNode.LeftSlash).Append(column)
                            .Append(XmlNode.Right)
                            .AppendLine();
                    }
                }
                //授权标识
                if (uploadCostDetail?.OpspDiseInfo == null || uploadCostDetail?.OpspDiseInfo.Count == 0)
                {
                    // A null or empty OpspDiseInfo list still yields an empty OpspDiseInfo
                    // element, so the element is always present.
                    requestBuilder.Append("<OpspDiseInfo>")
                        .Append("</OpspDiseInfo>")
                        .AppendLine();
                }
                else
                {
                    requestBuilder.Append("<OpspDiseInfo>").AppendLine();
                    // Each entry is read dynamically through KeyName and KeyValue. The tag is the
                    // upper-cased KeyName and the value is written as-is.
                    uploadCostDetail?.OpspDiseInfo?.ForEach((dynamic table) =>
                    {
                        requestBuilder.Append(XmlNode.Left).Append(table.KeyName.ToUpper()).Append(XmlNode.Right)
                            .Append(table.KeyValue).Append(XmlNode.LeftSlash).Append(table.KeyName.ToUpper())
                            .Append(XmlNode.Right)
                            .AppendLine();
                    });
                    requestBuilder.Append("</OpspDiseInfo>").AppendLine();
                }

                //诊断信息
                List<YBDiagnosis> diagnosises = uploadCostDetail.Diagnoses;
                // Diagnoses must not be null, because Count is read directly. An empty list yields
                // an empty Diagnosiss element.
                if (diagnosises.Count > 0)
                {
                    // Tracks whether a main diagnosis has been inferred yet, so at most one
                    // inferred Yes is emitted.
                    bool isMain = false;
                    requestBuilder.Append("<Diagnosiss>");
                    // Only the first ten diagnoses are sent. With 13 diagnoses, entries 11 to 13
                    // are dropped.
                    int count = (diagnosises.Count > 10 ? 10 : diagnosises.Count);
                    for (int i = 0; i < count; i++)
                    {
                        YBDiagnosis info = diagnosises[i];
                        //主诊断标识
                        string diagType = XmlNode.False;
                        // An explicit MaindiagFlag always wins and does not set isMain, so a later
                        // unflagged entry can still be inferred as main.
                        if (!string.IsNullOrEmpty(info.MaindiagFlag))
                        {
                            diagType = info.MaindiagFlag;
                        }
                        else if (!isMain && XmlNode.Yes.Equals(info.Type))
                        {
                            // For entries without a flag, the first one whose Type equals
                            // XmlNode.Yes is marked main. For example, two unflagged entries both
                            // typed Yes send Yes and then False.
                            diagType = XmlNode.Yes;
                            isMain = true;
                        }

                        requestBuilder.Append("<Diagnosis>").AppendLine();
                        // The DiagType element carries the raw Type. The computed main flag goes
                        // only into the MaindiagFlag element.
                        requestBuilder.Append(XmlNode.DiagType).Append(info.Type).Append(XmlNode.DiagType_END)
                            .AppendLine();
                        requestBuilder.Append(XmlNode.DiagName).Append(info.Name).Append(XmlNode.DiagName_END)
                            .AppendLine();
                        requestBuilder.Append(XmlNode.DiagCode).Append(info.ICDCode).Append(XmlNode.DiagCode_END)
                            .AppendLine();
                        requestBuilder.Append(XmlNode.AdmCondition).Append(info.InStatus)
                            .Append(XmlNode.AdmCondition_END)
                            .AppendLine();
                        requestBuilder.Append(XmlNode.MaindiagFlag).Append(diagType)
                            .Append(XmlNode.MaindiagFlag_END)
                            .AppendLine();
                        requestBuilder.Append("</Diagnosis>").AppendLine();
                    }

                    requestBuilder.Append("</Diagnosiss>").AppendLine();
                }
                else
                {
                    // An empty diagnosis list still sends the container element.
                    requestBuilder.Append("<Diagnosiss>").Append("</Diagnosiss>").AppendLine();
                }

                //手术操作
                if (uploadCostDetail.Surgeries.Count > 0)
                {
                    requestBuilder.Append("<Surgerys>").AppendLine();
                    // Surgeries must not be null, since Count is read above. All surgeries are
                    // sent with no cap, unlike diagnoses.
                    uploadCostDetail.Surgeries.ForEach(surgery =>
                    {
                        requestBuilder.Append("<Surgery>").AppendLine();
                        requestBuilder.Append(XmlNode.SurType).Append(surgery.Type).Append(XmlNode.SurType_END)
                            .AppendLine();
                        requestBuilder.Append(XmlNode.SurCode).Append(surgery.Code).Append(XmlNode.SurCode_END)
                            .AppendLine();
                        requestBuilder.Append(XmlNode.SurName).Append(surgery.Name).Append(XmlNode.SurName_END)
                            .AppendLine();
                        // The surgery time is sent in 24-hour format with seconds, for example 2
                        // pm becomes "14:00:00".
                        requestBuilder.Append(XmlNode.SurDateTime).Append(surgery.Date.ToString("yyyy-MM-dd HH:mm:ss"))
                            .Append(XmlNode.SurDateTime_END).AppendLine();
                        requestBuilder.Append(XmlNode.SurDoctCode).Append(surgery.DoctorId)
                            .Append(XmlNode.SurDoctCode_END)
                            .AppendLine();
                        requestBuilder.Append(XmlNode.SurDoctName).Append(surgery.DoctorName)
                            .Append(XmlNode.SurDoctName_END)
                            .AppendLine();
                        requestBuilder.Append("</Surgery>").AppendLine();
                    });
                    requestBuilder.Append("</Surgerys>").AppendLine();
                }
                else
                {
                    // No surgeries yields an empty Surgerys element.
                    requestBuilder.Append("<Surgerys>").Append("</Surgerys>").AppendLine();
                }

                //项目信息
                requestBuilder.Append("<Costs>").Append("<Cost>").AppendLine();
                // Costs and Cost wrap both the detail list and the DAID block, so both closing
                // tags are written only after DAID.
                if (uploadCostDetail.CostList == null || uploadCostDetail.CostList.Count == 0)
                {
                    requestBuilder.Append("<Detailss>").Append("</Detailss>").AppendLine();
                }
                else
                {
                    requestBuilder.Append("<Detailss>").AppendLine();
                    // Each cost item is dynamic and must expose Properties() yielding items with
                    // Name and Value. Each property becomes one element named exactly after it,
                    // with no case change.
                    uploadCostDetail.CostList?.ForEach((dynamic cost) =>
                    {
                        requestBuilder.Append("<Details>").AppendLine();
                        foreach (var property in cost.Properties())
                        {
                            requestBuilder.Append(XmlNode.Left).Append(property.Name)
                                .Append(XmlNode.Right)
                                .Append(property.Value).Append(XmlNode.LeftSlash).Append(property.Name)
                                .Append(XmlNode.Right).AppendLine();
                        }

                        requestBuilder.Append("</Details>").AppendLine();
                    });
                    requestBuilder.Append("</Detailss>").AppendLine();
                }

                // DAID is read straight from CaseInfo and is expected to be a list. A null or
                // empty list yields an empty DAID element.
                if (uploadCostDetail.CaseInfo.DAID == null || uploadCostDetail.CaseInfo.DAID.Count == 0)
                {
                    requestBuilder.Append("<DAID>").Append("</DAID>").AppendLine();
                }
                else
                {
                    // The cast below throws if DAID is not a List<dynamic>. The exception is then
                    // wrapped by the outer catch. Each entry contributes a diseCode element
                    // followed by an opcaDiseaseCode element.
                    requestBuilder.Append("<DAID>").AppendLine();

                    ((List<dynamic>)uploadCostDetail.CaseInfo.DAID)?.ForEach(cost =>
                    {
                        requestBuilder.Append(XmlNode.diseCode).Append(cost.diseCode)
                            .Append(XmlNode.diseCode_END).AppendLine();
                        requestBuilder.Append(XmlNode.opcaDiseaseCode).Append(cost.opcaDiseaseCode)
                            .Append(XmlNode.opcaDiseaseCode_END).AppendLine();
                    });
                    requestBuilder.Append("</DAID>").AppendLine();
                }

                requestBuilder.Append("</Cost>").Append("</Costs>").AppendLine();

                // The body is inserted into the shared settlement template through String.Format.
                string xml = String.Format(TempletXmls.SettlementPublicTool, requestBuilder);

                YBException exc = null;
                string outPut = null;
                string orderId = XmlServiceTyes.YD309;
                // CallServiceYD reports failure by returning an exception and fills the reply
                // through ref outPut. The password is read from YBProperties, whose
                // MedicalLogonPWD entry must exist.
                exc = GzOrgYbPlug.CallServiceYD(context, orderId, SendOrderidWithToken, xml,
                    ref outPut, uploadCostDetail.YBProperties[GzYbExtendFields.MedicalLogonPWD].ToString(),
                    isDownloadFile: false);

                if (exc != null) throw exc;

                // An empty reply with no returned exception is treated as a failure. The outer
                // catch turns it into a YBException with context.
                if (string.IsNullOrEmpty(outPut)) throw new Exception("未指定服务编码或逻辑错误无服务Output返回");

                XElement xml2 = GetOutputXmlOne(outPut);
                // A returnCode equal to XmlNode.False means the service rejected the upload, and
                // its returnMessage becomes the exception text. If either element is missing, the
                // null dereference is wrapped by the outer catch.
                if (xml2.Element("returnCode").Value.Equals(XmlNode.False))
                {
                    throw new YBException(xml2.Element("returnMessage").Value, context);
                }

                // The upload id is the case's business serial number (AAB305), not a value from
                // the reply. It and the local timestamp are set only after a successful reply.
                var uploadid = CaseInfo.AAB305;
                uploadCostDetail.UploadId = uploadid;
                uploadCostDetail.UploadTime = DateTime.Now;
            }
            catch (YBException)
            {
                // A YBException is rethrown untouched so it is not wrapped a second time.
                throw;
            }
            catch (Exception ex)
            {
                // The original exception is stored on the shared context before wrapping, so the
                // caller can still reach it.
                context.Exception = ex;
                throw new YBException(ex.Message, context);
            }
        }

        #endregion
    }
}
