/*
 * Lists settled insurance records for a date range, choosing between two remote services by
 * AreaClassify. For any area other than "0", it calls function 3205 with a JSON body, once per day
 * and per 100-row page. It maps coded fields to names through FieldValueMap and returns
 * PatientFilter.FilterPatients as the result filter. For area "0", it posts one XML request per
 * day to queryBalaceinfo, with no paging, and returns PatientListFilter2.FilterPatientsByKey. Both
 * paths copy every field onto each YBZhuYuanPatientQueryPatient and collect display labels in
 * ShowFields.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Xml.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RenneZa.His.YiBao.Exceptions;
using RenneZa.His.YiBao.Interface;
using RenneZa.His.YiBao.Model;

namespace RenneZa.His.YiBao.Plug.GuiZhou
{
	public partial class GzOrgYbPlug : YBBase
	{
		#region 住院

		/// <summary>
		/// 住院结算查询
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public override YBZhuYuanPatientQueryResult PatientJieSuanQuery(YBZhuYuanPatientQueryParams query)
		{
			try
			{
				// Any AreaClassify except exactly "0" takes the paged JSON path; "0" takes the XML
				// path in the else branch.
				if (!string.Equals(query.AreaClassify, "0"))
				{
					var patientFilter = new PatientFilter();
					// Each key is read from a returned row, and its Chinese text becomes the
					// column label in ShowFields.
					var jieGouNewDesc = new Dictionary<string, string>
					{
						{ "PersonNo", "医保卡号" },
						{ "BalanceNo", "结算编号" },
						{ "CertNO", "证件号码" },
						{ "FrmType", "业务类型" },
						{ "BalanceDate", "结算日期" },
						{ "SetlType", "结算类别" },
						{ "HiType", "险种类型" },
						{ "HiTypeName", "险种名称" },
						{ "PsnName", "姓名" },
						{ "RoleTypeName", "人员类别名称" },
						{ "ClinicNo", "门诊号" },
						{ "MdtrtId", "就诊ID" },
						{ "MrNo", "病历号" },
						{ "OrgNo", "定点机构编码" },
						{ "OrgName", "定点机构名称" },
						{ "OwnPayAmt", "个人支付金额" },
						{ "InScpAmt", "本次费用内医保可能统筹支付金额" },
						{ "InScpAmtEstimateMethod", "本次费用内医保可能统筹支付金额的计算方式" },
						{ "OutScpAmt", "本次费用内超出医保支付范围的费用" },
						{ "TotalAmt", "总费用" },
						{ "InEstStlAmt", "本次费用内医保预估基金支付总额" },
						{ "InEstStlAmtEstimateMethod", "本次费用内医保预估基金支付总额的计算方式" },
						{ "OperType", "经办人类型" },
						{ "RemarkType", "备注类型代码" },
						{ "Remark", "备注"},
						{ "SckConfirmNo", "社康确认单号"}
					};

					var showFields = new Dictionary<string, string>();
					patientFilter.patients = new List<YBZhuYuanPatientQueryPatient>();

					// Runs once, before any page is requested: area "3005" passes 2, every other
					// area passes 0.
					InitBuss((query.AreaClassify == "3005" ? 2 : 0), null);

					// TimeSpan.Days truncates, so Begin 08:00 and End two calendar days later at
					// 07:00 give Days 1, hence 2 days queried. If End precedes Begin, days is zero
					// or less, and the result list is empty.
					var days = (query.End - query.Begin).Days + 1;
					for (int t = 0; t < days; t++)
					{
						var querytime = query.Begin;
						var day = querytime.AddDays(t);
						var loop = true;
						var pageNumber = 1;
						var pageSize = 100;

						do
						{
							Dictionary<string, object> Input = new Dictionary<string, object>();

							// The settlement number narrows the query only when Key is
							// "patientId"; otherwise it is sent as an empty string.
							Input["balanceNo"] = string.Equals(query.Key, "patientId") ? (query.Value) : "";
							// Each iteration covers one whole calendar day, from 00:00:00 to
							// 23:59:59, whatever time of day Begin carries.
							Input["balanceStartDate"] = day.ToString("yyyy-MM-dd 00:00:00");
							Input["balanceEndDate"] = day.ToString("yyyy-MM-dd 23:59:59");
							Input["frmType"] = "0";
							Input["pageNo"] = pageNumber;
							Input["pageSize"] = pageSize;
							Input["certNo"] = "";
							Input["psnName"] = "";
							Input["operator"] = "";

							Dictionary<string, object> To = new Dictionary<string, object>();
							To["data"] = Input;

							YBException ex = null;
							string Output = null;
							string FuncCode = "3205";

							ex = CallService(context, FuncCode, "1.0", To, ref Output, "", false, "", false);
							if (ex != null)
								throw ex;

							// The page number is advanced before the end test, so pageNumber - 1
							// is the page just fetched.
							pageNumber = pageNumber + 1;

							var obj = JsonConvert.DeserializeObject<JObject>(Output);
							var pageInfo = obj.Value<JObject>("response_page");
							var recordQty = pageInfo.Value<int>("recordQty");

							// With recordQty 250 and pageSize 100, the tests give 100 < 250, then
							// 200 < 250, then 300 >= 250. That stops after page 3, and the rows of
							// that last page are still added below.
							if (recordQty == 0 || (pageNumber - 1) * pageSize >= recordQty)
							{
								loop = false;
							}

							var data = obj.Value<JArray>("data");
							for (int i = 0; i < data.Count; i++)
							{
								var row = (JObject)(data[i]);

								IDictionary<string, object> resultData = new ExpandoObject();
								foreach (var it in jieGouNewDesc)
								{
									var value = row.Value<string>(it.Key);
									var key = it.Key;
									resultData[key] = value;

									// For fields with a code table, the raw code stays under its
									// own key, and the looked-up name goes under key + "Name". A
									// code missing from the table is copied through as the name.
									if (FieldValueMap.ContainsKey(key))
									{
										if (value != null && FieldValueMap[key].ContainsKey(value.ToString()))
										{
											value = FieldValueMap[key][value.ToString()];
										}
										else
										{
											value = value == null ? null : value.ToString();
										}

										resultData[key + "Name"] = value;
										// Only the "Name" column gets a label here, so the raw
										// coded column stays out of ShowFields.
										showFields[key + "Name"] = it.Value;
									}
									else
									{
										showFields[key] = it.Value;
									}
								}

								// These fields must be present in the row: a null value makes
								// ToString throw, and the outer catch then wraps that error in a
								// YBException.
								var newPatient = new YBZhuYuanPatientQueryPatient()
								{
									ResultData = resultData,
									YiBaoPatientId = resultData["CertNO"].ToString(),
									YiBaoId = resultData["MdtrtId"].ToString(),
									PatientCostType = Id().ToString(),
									InsureType = resultData["HiTypeName"].ToString(),
									YiLiaoType = resultData["FrmType"].ToString(),
									PatientName = resultData["PsnName"].ToString(),
									IsJieSuaned = true,
									YBJieSuanId = resultData["BalanceNo"].ToString(),
									MzOrZy = IsMenZhen(resultData["FrmType"]?.ToString()) ? "0" : "1"
								};

								// Every raw and mapped field is also set through the patient's
								// indexer, so the filters and the caller can reach it by key.
								foreach (var it in resultData)
								{
									newPatient[it.Key] = it.Value;
								}

								patientFilter.patients.Add(newPatient);
							}
						} while (loop);
					}

					// ShowFields holds the union of labels seen across all rows and days.
					var result = new YBZhuYuanPatientQueryResult()
					{
						PatientList = patientFilter.patients,
						ShowFields = showFields,
						OnQueryResultFilterEvent = patientFilter.FilterPatients
					};

					return result;
				}
				else
				{
					var keyFilter = new PatientListFilter2();
					var fieldMap = new Dictionary<string, string>
					{
						{ "BalanceNo", "结算编号" }, //BalanceNo
						{ "CertNO", "证件号码" }, //CertNO
						{ "FrmType", "业务类型" }, //FrmType
						{ "BalanceDate", "结算日期" }, //BalanceDate
						{ "SetlType", "结算类别" }, //SetlType
						{ "HiType", "险种类型" }, //HiType
						{ "PsnName", "姓名" }, //PsnName
						{ "RoleTypeName", "人员类别名称" }, //RoleTypeName
						{ "ClinicNo", "门诊号" }, //ClinicNo
						{ "MdtrtId", "就诊ID" }, //MdtrtId
						{ "MrNo", "病历号" }, //MrNo
						{ "OrgNo", "定点机构编码" }, //OrgNo
						{ "OrgName", "定点机构名称" }, //OrgName
						{ "OwnPayAmt", "个人支付金额" }, //OwnPayAmt
						{ "InScpAmt", "本次费用内医保可能统筹支付金额" }, //InScpAmt
						{ "InScpAmtEstimateMethod", "本次费用内医保可能统筹支付金额的计算方式" }, //InScpAmtEstimateMethod
						{ "OutScpAmt", "本次费用内超出医保支付范围的费用" }, //OutScpAmt
						{ "TotalAmt", "总费用" }, //TotalAmt
						{ "InEstStlAmt", "本次费用内医保预估基金支付总额" }, //InEstStlAmt
						{ "InEstStlAmtEstimateMethod", "本次费用内医保预估基金支付总额的计算方式" }, //InEstStlAmtEstimateMethod
						{ "OperType", "经办人类型" }, //OperType
						{ "RemarkType", "备注类型代码" }, //RemarkType
						{ "Remark", "备注"}, //Remark
						{ "SckConfirmNo", "社康确认单号"} //SckConfirmNo
					};

					var showFields = new Dictionary<string, string>();
					keyFilter.patients = new List<YBZhuYuanPatientQueryPatient>();

					var days = (query.End - query.Begin).Days + 1;
					// One builder serves every day and is cleared at the start of each iteration,
					// so each request holds only that day's XML.
					var str = new StringBuilder();
					for (int t = 0; t < days; t++)
					{
						var querytime = query.Begin;
						var day = querytime.AddDays(t);

						str.Clear();
						str.AppendLine("<?xml version=\"1.0\" encoding=\"utf-8\" ?>");
						str.AppendLine("<request xmlns=\"http://www.his.com.cn/service\">");
						str.AppendLine("  <!-- 请求基础信息数据-->");
						str.Append("  <termPoiInfo>").Append(0).AppendLine("</termPoiInfo>");
						str.Append("  <startDate>").Append(day.ToString("yyyy-MM-dd 00:00:00")).AppendLine("</startDate>");
						str.Append("  <endDate>").Append(day.ToString("yyyy-MM-dd 23:59:59")).AppendLine("</endDate>");
						str.AppendLine("  <frmType></frmType>");
						str.AppendLine("  <certNo></certNo>");
						str.AppendLine("</request>");

						YBException ex = null;
						string Output = null;
						string FuncCode = "queryBalaceinfo";

						// Unlike the JSON path, one call returns the whole day; there is no page
						// parameter or record count.
						ex = CallServiceYD(context, FuncCode, "1.0", str.ToString(), ref Output, "", false, "", false, null);
						if (ex != null)
							throw ex;

						var xmlElement = XElement.Parse(Output).Element("balanceinfos");
						// A response without balanceinfos adds no records for that day.
						foreach (var element in xmlElement?.Elements() ?? Enumerable.Empty<XElement>())
						{
							IDictionary<string, object> resultData = new ExpandoObject();
							foreach (var it in fieldMap)
							{
								// A child element that is absent yields "" rather than null, so
								// the ToString calls below do not fail on missing fields.
								var value = this.GetXElementValue(element, it.Key, "");
								var key = it.Key;
								resultData[key] = value;
								showFields[key] = it.Value;
							}

							// This path sets neither InsureType nor PatientName; those values are
							// reached only through the copied keys.
							var newPatient = new YBZhuYuanPatientQueryPatient()
							{
								ResultData = resultData,
								YiBaoPatientId = resultData["CertNO"].ToString(),
								YiBaoId = resultData["MdtrtId"].ToString(),
								PatientCostType = Id().ToString(),
								YiLiaoType = resultData["FrmType"].ToString(),
								IsJieSuaned = true,
								YBJieSuanId = resultData["BalanceNo"].ToString(),
								MzOrZy = IsMenZhen(resultData["FrmType"]?.ToString()) ? "0" : "1"
							};

							foreach (var it in resultData)
							{
								newPatient[it.Key] = it.Value;
							}

							keyFilter.patients.Add(newPatient);
						}
					}

					// Results from this branch are filtered by key through PatientListFilter2, not
					// by PatientFilter.
					var result = new YBZhuYuanPatientQueryResult()
					{
						PatientList = keyFilter.patients,
						ShowFields = showFields,
						OnQueryResultFilterEvent = keyFilter.FilterPatientsByKey
					};

					return result;
				}
			}
			catch (YBException)
			{
				// Service errors already carry the context, so they are rethrown unchanged.
				throw;
			}
			catch (Exception ex)
			{
				// Any other failure, such as a parse error or a missing JSON property, is stored
				// on the context and raised as a YBException with the same message.
				context.Exception = ex;
				throw new YBException(ex.Message, context);
			}
		}
		#endregion
	}
}
