/*
 * Builds one CSV row per exported case record and returns the rows, with an optional header row
 * first. Four API calls, each given a fresh BuildQueryData(), load the case records, discharge
 * diagnoses, surgeries and department transfers. Each case is a dynamic record that is also read
 * and written as a string-keyed dictionary. The method fills defaults, derives RYTJ from two
 * dates, flattens that patient's diagnoses and surgeries into numbered columns, passes the
 * dictionary to BuildN041CostV2, and swaps doctor codes through DoctorMap. Values are then written
 * in _headers order, and that order fixes the column order of every row.
 */
#region Imports
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using RenneZa.Api.V2.Emr.Api;
using RenneZa.Common;
using RenneZa.Common.Converter;
using RenneZa.Common.Fragments;
using RenneZa.Common.Interfaces;
using RenneZa.Controls;
using RenneZa.Emr.View;
using RenneZa.His.Common;
using RenneZa.His.Dip;

#endregion

namespace RenneZa.Emr.Main.Fragments.BingLi
{
    public partial class PatientBLHomeExportFgmVM : ListViewModel<object>
    {

        public async Task<List<string>> BuildN041Data(bool isExportDip)
		{
			Loading?.Show("正在获取首页数据...");
			List<dynamic> cases = await PatientCaseInfoApi.ListN041(BuildQueryData());
			// With no cases the user is alerted and null is returned rather than an empty list, so
			// callers must check for null.
			if (cases == null || cases.Count == 0)
			{
				WdWinUtils.Alert("没有找到首页.", "提示");
				return null;
			}
			Loading?.Show("找到首页数：" + cases.Count);

			Loading?.Show("正在获取出院诊断数据...");
			List<dynamic> diagnoses = await PatientCaseInfoApi.ListPatientChuYuanDiagOnlyCase(BuildQueryData());
			List<dynamic> surgeries = await PatientCaseInfoApi.ListSurgeryOnlyCase(BuildQueryData());
			List<dynamic> transfers = await PatientCaseInfoApi.ListZhuanKe(BuildQueryData());
			ExportPatientName = "";
			List<string> lines = new List<string>();
			if (IsExportHeader)
			{
				string headerLine = "";
				foreach (string header in _headers)
				{
					headerLine = headerLine + header + ",";
				}
				// Drops the trailing comma from the header row only. An empty _headers makes
				// Length - 1 equal -1, so Substring throws.
				headerLine = headerLine.Substring(0, headerLine.Length - 1);
				lines.Add(headerLine);
			}
			for (int j = 0; j < cases.Count; j++)
			{
				dynamic case_info = cases[j];
				Loading?.Show($"正在导出{case_info.name}的首页：{j + 1}/{cases.Count}");

				// The cast succeeds only for a record that implements the dictionary interface, so
				// case_info and dictionary are the same object. Property writes through case_info
				// later in the loop also change the exported values.
				IDictionary<string, object> dictionary = (IDictionary<string, object>)case_info;
				long pid = case_info.patient_id;
				string caseNo = case_info.case_no;
				// ExportPatientName holds the case being processed, so if a row throws it still
				// names that case.
				ExportPatientName = case_info.name;
				dictionary["hosp_name"] = HospName;
				if (isExportDip)
				{
					// The code is the hospital code followed directly by the case number, with no
					// separator.
					dictionary["hosp_code"] = His.Common.His.his.HospitalCode + case_info.case_no;
					dictionary["diag_hosp_code"] = His.Common.His.his.YBHospitalCode;
				}
				if (IsSetNotNullFieldToDefault)
				{
					foreach (KeyValuePair<string, string> fieldDefault in _N041NotNullFieldDefault)
					{
						// A default replaces a key that is missing or whose value is null or an
						// empty string.
						if (!dictionary.ContainsKey(fieldDefault.Key) || string.IsNullOrEmpty(dictionary[fieldDefault.Key]?.ToString()))
						{
							dictionary[fieldDefault.Key] = fieldDefault.Value;
						}
					}
				}
				if (!string.IsNullOrEmpty(case_info.RYTJ + ""))
				{
					// Inserting dashes at positions 4 and 7 turns an eight-digit yyyyMMdd string
					// into yyyy-MM-dd, which DateTime.Parse accepts.
					DateTime dgrq = DateTime.Parse(case_info.DGRQ.Insert(4, "-").Insert(7, "-"));
					DateTime ryrq = DateTime.Parse(case_info.RYRQ.Insert(4, "-").Insert(7, "-"));
					if (dgrq > ryrq)
					{
						TimeSpan timeSpan = dgrq.Date - ryrq.Date;
						if (timeSpan.Days < 365)
						{
							dictionary["RYFS"] = "5";
							if (dgrq.Date == ryrq.Date)
							{
								dictionary["RYTJ"] = "3";
							}
							else
							{
								int months = 0;
								// Counts whole months after admission that still fall before
								// discharge. For a 70-day gap, one month later is before discharge
								// (1) and two months later is still before it (2), but three
								// months is not, so the result is 2.
								for (DateTime dateTime = ryrq.AddMonths(1); dateTime < dgrq; dateTime = dateTime.AddMonths(1))
								{
									months++;
								}
								// A gap shorter than one month counts 0 in the loop and is raised
								// to 1.
								months = ((months == 0) ? 1 : months);
								dictionary["RYTJ"] = months.ToString();
							}
						}
						else
						{
							dictionary["RYTJ"] = "5";
						}
					}
					else
					{
						dictionary["RYTJ"] = "5";
					}
				}
				if ("智能提数_过期病例标出院日期".Equals(CsvStyle))
				{
					dictionary["DGRQ_CSV"] = Begin?.ToString("yyyy-MM-dd H:mm:ss");
					dictionary["DGRQ"] = WJWID;
					dictionary["CYRQ"] = YLJGID;
					dictionary["出院日期"] = case_info.DGRQ_RAW;
					dictionary["CYZD_FLAG_NAME"] = "无";
				}
				// patient_id is parsed to long on each record so that numeric and string ids both
				// compare to pid. The diagnosis list is filtered once per case.
				List<dynamic> patientDiagnoses = ((diagnoses == null) ? null : diagnoses.FindAll((dynamic x) => long.Parse(x.patient_id.ToString()) == pid));
				if (patientDiagnoses != null && patientDiagnoses.Count() > 0)
				{
					// With no record marked cxzd == 1, the null-conditional reads leave the main
					// diagnosis columns null.
					dynamic mainDiagnosis = patientDiagnoses.Find((dynamic y) => y.cxzd == 1);
					dictionary["CYZD_CONTENT"] = mainDiagnosis?.content;
					dictionary["CYZD_ICD10"] = mainDiagnosis?.icd10;
					dictionary["CYZD_FLAG"] = mainDiagnosis?.flag;
					dictionary["CYZD_FLAG_NAME"] = (string.IsNullOrEmpty(mainDiagnosis?.flag) ? "无" : chu_yuan_result_map[mainDiagnosis?.flag]);
					List<dynamic> otherDiagnoses = patientDiagnoses.FindAll((dynamic x) => x.cxzd == 0);
					// At most 15 secondary diagnoses are written, taken in list order, and any
					// extra ones are dropped.
					int otherDiagnosisCount = ((otherDiagnoses.Count() <= 15) ? otherDiagnoses.Count : 15);
					for (int l = 0; l < otherDiagnosisCount; l++)
					{
						dictionary[$"QTZD_CONTENT_{l + 1}"] = otherDiagnoses[l].content;
						dictionary[$"QTZD_ICD10_{l + 1}"] = otherDiagnoses[l].icd10;
						dictionary[$"QTZD_FLAG_{l + 1}"] = otherDiagnoses[l].flag;
					}
				}
				List<dynamic> patientSurgeries = ((surgeries == null) ? null : surgeries.FindAll((dynamic x) => long.Parse(x.patient_id.ToString()) == pid));
				if (patientSurgeries != null && patientSurgeries.Count() > 0)
				{
					// At most 7 surgeries fill SSSZ columns 1 through 7, in list order.
					int surgeryCount = ((patientSurgeries.Count() <= 7) ? patientSurgeries.Count : 7);
					for (int m = 0; m < surgeryCount; m++)
					{
						dictionary[$"SSSZ_CODE_{m + 1}"] = patientSurgeries[m].code;
						dictionary[$"SSSZ_CONTENT_{m + 1}"] = patientSurgeries[m].content;
						dictionary[$"SSSZ_DATE_{m + 1}"] = patientSurgeries[m].time;
						dictionary[$"SSSZ_OPERATOR_{m + 1}"] = patientSurgeries[m].operator_name;
						dictionary[$"SSSZ_ASSIST_{m + 1}"] = patientSurgeries[m].second_operator;
						dictionary[$"SSSZ_ANESTHESIA_{m + 1}"] = patientSurgeries[m].anesthesia_code;
						dictionary[$"SSSZ_INCISION_{m + 1}"] = patientSurgeries[m].incision_code;
						dictionary[$"SSSZ_GENIMPLANT_FLAG_{m + 1}"] = patientSurgeries[m].embolism;
						dictionary[$"SSSZ_COMPLIC_FLAG_{m + 1}"] = patientSurgeries[m].buzheng;
						dictionary[$"SSSZ_HEALING_{m + 1}"] = patientSurgeries[m].healing_level;
						dictionary[$"SSSZ_LEVEL_{m + 1}"] = patientSurgeries[m].operation_level;
					}
				}
				// Passes this row's dictionary, keyed by caseNo, so anything BuildN041CostV2
				// writes lands in this row before it is serialized.
				await BuildN041CostV2(caseNo, dictionary);
				List<dynamic> patientTransfers = transfers?.FindAll((dynamic x) => long.Parse(x.patient_id.ToString()) == pid);
				if (patientTransfers != null && patientTransfers.Count > 0)
				{
					// Any transfer for the patient forces ZK_DISEASE_CODE to an empty string, so
					// that column exports blank.
					dictionary["ZK_DISEASE_CODE"] = "";
				}
				if (case_info.ZZY != null && DoctorMap.ContainsKey(case_info.ZZY))
				{
					case_info.ZZY = DoctorMap[case_info.ZZY];
				}
				if (case_info.ZLR != null && DoctorMap.ContainsKey(case_info.ZLR))
				{
					case_info.ZLR = DoctorMap[case_info.ZLR];
				}
				if (case_info.ZYZYS != null && DoctorMap.ContainsKey(case_info.ZYZYS))
				{
					case_info.ZYZYS = DoctorMap[case_info.ZYZYS];
				}
				if (case_info.ZRYS != null && DoctorMap.ContainsKey(case_info.ZRYS))
				{
					case_info.ZRYS = DoctorMap[case_info.ZRYS];
				}
				if (!string.IsNullOrEmpty(case_info.PATIENT_NAME))
				{
					case_info.PATIENT_NAME = NurseConverter.Convert(case_info.PATIENT_NAME, typeof(string), null, CultureInfo.DefaultThreadCurrentCulture);
				}
				if (case_info.ZZRYS != null && DoctorMap.ContainsKey(case_info.ZZRYS))
				{
					case_info.ZZRYS = DoctorMap[case_info.ZZRYS];
				}
				if (case_info.ZKYS != null && DoctorMap.ContainsKey(case_info.ZKYS))
				{
					case_info.ZKYS = DoctorMap[case_info.ZKYS];
				}
				string line = "";
				foreach (string header in _headers)
				{
					// _codeFields is pipe-delimited, so wrapping the header in pipes matches whole
					// names only. A null or one-character code is prefixed with "5", so null
					// becomes "5" and "2" becomes "52".
					if (_codeFields.Contains("|" + header + "|"))
					{
						if (dictionary[header] == null || ((string)dictionary[header]).Length == 1)
						{
							dictionary[header] = "5" + dictionary[header]?.ToString();
						}
					}
					// The value is read under the upper-cased header, while the code-field step
					// above writes under the header as given.
					string value = dictionary[header.ToUpper()]?.ToString();
					if (IsCheckRule && _N041NotNullFieldMap.ContainsKey(header) && string.IsNullOrEmpty(value))
					{
						string message = string.Format("{0}的{1}不能为空", dictionary["name"], _N041NotNullFieldMap[header]);
						WdWinUtils.Alert(message, "提示");
						// One empty required field, when IsCheckRule is set, aborts the whole
						// export after the alert, and none of the rows built so far are returned.
						throw new Exception(message);
					}
					if (!string.IsNullOrEmpty(value))
					{
						// Quotes are doubled, so a"b becomes "a""b" once it is wrapped. Values
						// containing a comma or quote, or listed in _StringFields, are wrapped in
						// quotes.
						value = value.Replace("\"", "\"\"");
						if (value.Contains(",") || value.Contains("\"") || _StringFields.Contains(header.ToUpper()))
						{
							line = line + "\"" + value + "\",";
						}
						else
						{
							line = line + value + ",";
						}
					}
					else
					{
						line += ",";
					}
				}
				// Newlines are removed from the finished row, quoted values included, so each
				// record stays on one line. Data rows keep their trailing comma.
				lines.Add(line.Replace("\n", ""));
			}
			return lines;
		}
    }
}
