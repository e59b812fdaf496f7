/*
 * Builds the parameters for a patient's order sheet and sends them to a report template chosen by
 * sheet type. PrintEvent fills one dictionary with hospital, ward, bed, patient and date-range
 * values, sets the patient's identity fields for babies, then switches on the type in the print
 * setting. Some types go straight to ReportHelper.PrintAsync, prescription types go through
 * PrintCF, "cqyz" goes to LongYZExe, and the other types print the numbers of the selected orders.
 * The two-argument LongYZExe posts an execution request for a patient code.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using RenneZa.His.Common;
using RenneZa.His.Common.Helper;
using RenneZa.His.Models;
using RenneZa.His.Models.View;
using RenneZa.His.ZhuYuan.Fragments.DoctorsAdvice;
using Renneza.Service.Client;

namespace RenneZa.His.ZhuYuan.Common.Utils
{
    partial class YzPrintUtil
    {
        /// <summary>
        /// Wrapped around an order-category code to build the queryConditions value for the "yzcf"
        /// and "ybyzcf" prescription reports.
        /// </summary>
        private const string YzflConditionPrefix = "<yzfl-condition-prefix>";
        private const string YzflConditionSuffix = "<yzfl-condition-suffix>";

        /// <summary>
        /// Each call builds a new dictionary, so keys added here cannot collide with keys from an
        /// earlier print.
        /// </summary>
        async Task PrintEvent(string bedNo, string registerId, string zyCode, YiZhuZhiXingDanFgm printSetting, string babyNnm, string sickName, string sickSex, string sickAge, bool isPreview)
        {
            Dictionary<string, object> pa = new Dictionary<string, object>()
            {
                {"hospitalname", RenneZa.His.Common.His.his.HospitalName },
                {"wardname", PatientInfo.EnterDeptName },
                {"bedno", bedNo },
                {"virtue", registerId },
                {"zycode", zyCode},
                {"patientcode", registerId },
                {"currentuser", RenneZa.His.Common.His.his.UserName},
                {"begintime", printSetting.Model.Begin?.ToString("M月d日")},
                {"fromtime", printSetting.Model.Begin?.ToString("yyyy年M月d日")},
                {"totime", printSetting.Model.End?.ToString("yyyy年M月d日") },
                {"babynnm", babyNnm },
            };
            // When babyNnm parses to a positive number, the sheet is for a baby: the name gets a
            // fixed suffix and sex and age take fixed strings. A value that does not parse, or is
            // zero or negative, keeps the patient's own name, sex and age.
            if(int.TryParse(babyNnm, out int babyNum))
            {
                if(babyNum > 0)
                {
                    pa.Add("sickname", sickName+ "之儿");
                    pa.Add("sicksex", "女");
                    pa.Add("sickage", "婴儿");
                }
                else
                {
                    pa.Add("sickname", sickName);
                    pa.Add("sicksex", sickSex);
                    pa.Add("sickage", sickAge);
                }
            }
            else
            {
                pa.Add("sickname", sickName);
                pa.Add("sicksex", sickSex);
                pa.Add("sickage", sickAge);
            }
            // This is empty when IsPrintStoped is true and "是" otherwise.
            pa.Add("isstoped", printSetting.Model.IsPrintStoped ? "" : "是");
            // This has three outcomes: "是" when IsYiZhuAll is set, otherwise "" when
            // IsYiZhuYaoPing is set, otherwise "否".
            pa.Add("isScreened", printSetting.Model.IsYiZhuAll ? "是": printSetting.Model.IsYiZhuYaoPing ? "" : "否");
            // Quotes each comma-separated item, so "a,b" becomes "'a','b'".
            pa.Add("geiYaoTuJin", $"'{printSetting.Model.GeiYaoTuJin.Replace(",", "','")}'");
            // Added as empty here so every report gets this key. The prescription cases below
            // replace it with the indexer, because Add would throw on the existing key.
            pa.Add("queryConditions", "");
            pa.Add("type", printSetting.Model.Type);
            pa.Add("geiYaoRateConf", printSetting.Model.GeiYaoRateConf);
            switch (printSetting.Model.Type)
            {
                case "bqyz":
                    await ReportHelper.PrintAsync(HisModule.HisReport(YiZhuZhiXingDanFgm.MODULE_ID, "PrintYadingtuiluYizhuTemplate"), pa, isPreview);
                    break;
                case "bqyz2":
                    await ReportHelper.PrintAsync(HisModule.HisReport(YiZhuZhiXingDanFgm.MODULE_ID, "PrintYadingtuiluYizhuTemplate2"), pa, isPreview);
                    break;
                case "cqyz":
                    // Begin and End must have values on this path, since Nullable.Value throws
                    // InvalidOperationException when they are empty.
                    LongYZExe(pa, printSetting.Model.Begin.Value, printSetting.Model.End.Value, registerId, isPreview);
                    break;
                case "yzcf":
                    string text = $"{YzflConditionPrefix}{SysConstant.ZlDanGyCode}{YzflConditionSuffix}";
                    pa["queryConditions"] = text;
                    await PrintCF(HisModule.HisReport(YiZhuZhiXingDanFgm.MODULE_ID, "YzcfTemplate2"), pa, isPreview);
                    break;
                case "ybyzcf":
                    string text2 = $"{YzflConditionPrefix}{SysConstant.YbZlDanGyCode}{YzflConditionSuffix}";
                    pa["queryConditions"] = text2;
                    await PrintCF(HisModule.HisReport(YiZhuZhiXingDanFgm.MODULE_ID, "YbyzcfTemplate2"), pa, isPreview);
                    break;
                case "cfsum":
                    await PrintCF(HisModule.HisReport(YiZhuZhiXingDanFgm.MODULE_ID, "cfsumTemplate"), pa, isPreview);
                    break;
                default:
                    {
			            // The indexer adds these keys, because none of them are in the dictionary
			            // yet.
			            pa["yizhuleixingmingcheng"] = printSetting.Model.TypeList[printSetting.Model.Type];
			            pa["isRongheYz"] = "0";
                        pa["begin"] = printSetting.Model.Begin?.ToString(HisUtils.DateFomatLong);
                        pa["end"] = printSetting.Model.End?.ToString(HisUtils.DateFomatLong);
                        pa["zyNo"] = registerId;
                        var selectYizhuList = YiZhuDatas.FindAll(m => m.Selected);
                        //没有选中的医嘱且类型不在忽略集合中时不打印
                        if (selectYizhuList.Count > 0 || printSetting.Model.IgnoreIdsSet.Contains(printSetting.Model.Type))
                        {
                            var yzidsStr = "";

                            // Joins the selected order numbers with commas, so numbers 5 and 8
                            // give "5,8". An ignored type with nothing selected passes "".
                            foreach (var m in selectYizhuList)
                            {
                                if (string.IsNullOrEmpty(yzidsStr))
                                {
                                    yzidsStr = m.YzNo.ToString();
                                }
                                else
                                {
                                    yzidsStr = $"{yzidsStr},{m.YzNo.ToString()}";
                                }

                            }
                            pa.Add("yzidsStr", yzidsStr);

                            string type = printSetting.Model.Type;
                            string reportId = HisModule.HisReport(YiZhuZhiXingDanFgm.MODULE_ID, type);
                            // If no report is registered for the type, the type string itself is
                            // used as the report id.
                            await ReportHelper.PrintAsync(string.IsNullOrEmpty(reportId) ? type : reportId, pa, isPreview);
                        }
                        break;
                    }
                   
            }
        }
        /// <summary>
        /// Does nothing for a null or empty patient code. isLong sends fromCmd "1", and false sends
        /// "0".
        /// </summary>
        private async Task LongYZExe(string patientCode, bool isLong)
        {
            if (string.IsNullOrEmpty(patientCode))
            {
                return;
            }
            await ServiceRequestV2.Post("yz/ZhangHeYzExec")
                .Add("patientCode", patientCode)
                .Add("fromCmd", isLong ? "1" : "0")
                .RequestAsync();
        }
    }
}
