/*
 * Asks the insurance service for inpatients in a date range and turns the tab-separated file it
 * writes into patient records. An XML request naming a temp file goes to CallSvr under function
 * code AC63 or AC80. After the call, the file is read back in gb2312 and each row's columns are
 * matched in order to the keys of a fixed field dictionary. Coded values are translated through
 * FieldValueMap into extra "_val" entries, while a label dictionary records which fields to show.
 * The finally block then tries to delete the temp file.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;
using RenneZa.His.YiBao.Exceptions;
using RenneZa.His.YiBao.Interface;
using RenneZa.His.YiBao.Model;

namespace RenneZa.His.YiBao.Plug.GuiZhou
{
    /// <summary>
    /// 银海医保插件实现。
    /// </summary>
    public sealed partial class GzWelriRenYbPlug : YBBase
    {
       /// <summary>
       /// Returns the patient list, the field labels and a filter callback. CallSvr failures pass
       /// through unchanged, and any other exception is stored on context and rethrown wrapped in a
       /// YBException.
       /// </summary>
       [MethodImpl(MethodImplOptions.NoInlining)]
        public override YBZhuYuanPatientQueryResult ZhuYuanPatientQuery(YBZhuYuanPatientQueryParams query)
        {
            // Declared outside the try so that finally can still delete the temp file when a later
            // step throws.
            string fileName = null;
            try
            {
                PatientListFilter result = new PatientListFilter();
                string astr_fun_code = "AC63";
                // Only the exact string "1" selects AC80; any other TimeType, including null,
                // keeps AC63.
                if (query.TimeType == "1")
                {
                    astr_fun_code = "AC80";
                }
                string pi_medical_type = "1010";
                // The service gets this path through FILE_PATHNAME, and its rows are read back
                // from the same file after the call.
                fileName = Path.GetTempFileName();
                StringBuilder AST_jysr_xml = new StringBuilder(500);
                // Both bounds are sent as yyyyMMdd, so the time of day on Begin and End is
                // dropped.
                AST_jysr_xml.Append("<START_TIME>" + query.Begin.ToString("yyyyMMdd") + "</START_TIME>").AppendLine();
                AST_jysr_xml.Append("<END_TIME>" + query.End.ToString("yyyyMMdd") + "</END_TIME>").AppendLine();
                AST_jysr_xml.Append("<MEDICAL_AREA>" + Common.His.his.YBHospitalCode + "</MEDICAL_AREA>").AppendLine();
                AST_jysr_xml.Append("<FILE_PATHNAME>" + fileName + "</FILE_PATHNAME>").AppendLine();
                // Equals(object, object) compares the stored value with the string "1". A
                // PersonType stored as the integer 1 does not match and gives NONLOCAL_HG.
                if (isNonlocal && context.ContainsKey("PersonType"))
                {
                    string xmlNode = Equals(context["PersonType"], "1") ? "NONLOCAL" : "NONLOCAL_HG";
                    AST_jysr_xml.Append("<" + xmlNode + ">1</" + xmlNode + ">").AppendLine();
                }
                // The field lines fill inputFormat's placeholder, and the result goes to the
                // astr_jysr_xml member that is passed to CallSvr.
                astr_jysr_xml = string.Format(inputFormat, AST_jysr_xml.ToString());
                string ErrMsg = "";
                YBException ea;
                // CallSvr reports failure by returning an exception rather than throwing it. That
                // exception is thrown here and passes through the YBException catch unchanged.
                ea = CallSvr(context, pi_medical_type, astr_fun_code, astr_jysr_xml, ref ErrMsg, false);
                if (ea != null)
                {
                    throw ea;
                }
                // Position matters: the n-th column of a row is stored under the n-th key. The
                // loop relies on enumeration following insertion order, and the 23 entries match
                // the 23-column minimum below.
                Dictionary<string, string> output = new Dictionary<string, string>
                {
                    {
                        "PERSONNO",
                        "银海患者唯一号"
                    },
                    {
                        "YLRYID",
                        "医疗人员ID,为空这不出现在打点病友列表"
                    },
                    {
                        "YBPERSONNAME",
                        "患者姓名"
                    },
                    {
                        "IN_AREA",
                        "住院医疗机构编码"
                    },
                    {
                        "DOCTYPE",
                        "医师类型"
                    },
                    {
                        "REGION_CODE",
                        "险种类型"
                    },
                    {
                        "INTIME",
                        "住院时间"
                    },
                    {
                        "PERSONNERCNO",
                        "住院号"
                    },
                    {
                        "SICK_TYPE",
                        "疾病编码"
                    },
                    {
                        "PHONE",
                        "联系电话"
                    },
                    {
                        "PERSONID",
                        "人员编号"
                    },
                    {
                        "SEX",
                        "性别"
                    },
                    {
                        "BIRTH_DATE",
                        "出生日期"
                    },
                    {
                        "AGE",
                        "年龄"
                    },
                    {
                        "DEPT_CODE",
                        "科室编码"
                    },
                    {
                        "DEPT_NAME",
                        "科室名称"
                    },
                    {
                        "IN_NO",
                        "交易编号"
                    },
                    {
                        "PERSONNAME",
                        "患者姓名"
                    },
                    {
                        "IN_DATE",
                        "住院时间"
                    },
                    {
                        "SICK_CODE",
                        "疾病编码"
                    },
                    {
                        "SICK_NAME",
                        "疾病名称"
                    },
                    {
                        "BED_CODE",
                        "床位号"
                    },
                    {
                        "APPKZ",
                        "限制报销标记，8特殊病种普统分解报销部分，9特殊病种门诊特殊病种报销部分"
                    }
                };
                string[] sss = File.ReadAllLines(fileName, Encoding.GetEncoding("gb2312"));
                int line = 0;
                // Typed as object because it holds first the raw column text and then whatever
                // label FieldValueMap returns.
                object tempValue = null;
                // Filled again for every valid row with the same keys and labels, so it ends as
                // after the first valid row. It stays empty when no row qualifies.
                Dictionary<string, string> fieldNoans = new Dictionary<string, string>();
                result.patients = (new List<YBZhuYuanPatientQueryPatient>());
                string[] array = sss;
                int i;
                for (i = 0; i < array.Length; i++)
                {
                    string s = array[i];
                    string[] strarr = s.Split('\t');
                    // Lines with fewer than 23 tab-separated columns are skipped. In a 25-column
                    // row only the first 23 are read and the last two are ignored.
                    if (strarr.Length < 23)
                    {
                        continue;
                    }
                    // Reset for each row so the first key always takes column 0.
                    line = 0;
                    IDictionary<string, object> exo = new ExpandoObject();
                    foreach (KeyValuePair<string, string> field in output)
                    {
                        tempValue = strarr[line];
                        string fieldKey = field.Key;
                        exo[fieldKey] = tempValue;
                        // A map keyed with the BRIRELIX prefix wins over a map under the plain
                        // key. In both cases the raw value stays under the key and the label goes
                        // under key + "_val". An unknown code is kept as the label.
                        if (FieldValueMap.ContainsKey("BRIRELIX" + fieldKey))
                        {
                            if (FieldValueMap["BRIRELIX" + fieldKey].ContainsKey(tempValue.ToString()))
                            {
                                tempValue = FieldValueMap["BRIRELIX" + fieldKey][tempValue.ToString()];
                            }
                            exo[fieldKey + "_val"] = tempValue;
                            fieldNoans[fieldKey + "_val"] = field.Value;
                        }
                        else if (FieldValueMap.ContainsKey(fieldKey))
                        {
                            if (FieldValueMap[fieldKey].ContainsKey(tempValue.ToString()))
                            {
                                tempValue = FieldValueMap[fieldKey][tempValue.ToString()];
                            }
                            else
                            {
                                // Here an unknown code is stored as its string form; the BRIRELIX
                                // branch above stores the raw value unchanged.
                                tempValue = tempValue.ToString();
                            }
                            exo[fieldKey + "_val"] = tempValue;
                            fieldNoans[fieldKey + "_val"] = field.Value;
                        }
                        else
                        {
                            // A field with no map is listed under its own key, so the raw value
                            // itself is shown.
                            fieldNoans[fieldKey] = field.Value;
                        }
                        line++;
                    }
                    // PatientCostType comes from this plug's Id(). Every other property is read
                    // from the row's ExpandoObject by key.
                    YBZhuYuanPatientQueryPatient yyy = new YBZhuYuanPatientQueryPatient
                    {
                        ResultData = exo,
                        YiBaoPatientId = exo["YLRYID"].ToString(),
                        YiBaoId = exo["PERSONNO"].ToString(),
                        PatientCostType = Id().ToString(),
                        InsureType = exo["APPKZ"].ToString(),
                        YiLiaoType = exo["DOCTYPE"].ToString(),
                        PatientName = exo["YBPERSONNAME"].ToString()
                    };
                    // This indexer entry takes APPKZ, while the YiLiaoType property above takes
                    // DOCTYPE.
                    yyy["yiLiaoType"] = exo["APPKZ"].ToString();
                    result.patients.Add(yyy);
                }
                // The filter callback belongs to the same PatientListFilter whose list is
                // returned, so filtering works on these patients.
                return new YBZhuYuanPatientQueryResult
                {
                    PatientList = result.patients,
                    ShowFields = fieldNoans,
                    OnQueryResultFilterEvent = result.FilterPatientsByKey
                };
            }
            catch (YBException)
            {
                // A bare throw keeps the original stack trace and stops the general catch below
                // from wrapping the exception a second time.
                throw;
            }
            catch (Exception ea)
            {
                // Covers failures such as a missing or unreadable result file. The original
                // exception stays on context, while the new YBException keeps only its message.
                context.Exception = ea;
                throw new YBException(ea.Message, context);
            }
            finally
            {
                // fileName stays null only when the failure came before GetTempFileName returned.
                if (fileName != null)
                {
                    try
                    {
                        // Only IOException is ignored, so a locked file does not replace the
                        // return value or the exception in flight. Other errors from Delete still
                        // propagate.
                        File.Delete(fileName);
                    }
                    catch (IOException)
                    {
                    }
                }
            }
        }
    }
}
