/*
 * Reconciles insurance settlements for a date range. It sends the panel's summary totals (5301),
 * then, unless the returned result code stops it, asks for a per-record result file (5301.1) and
 * downloads it. The downloaded file is read as GBK tab-separated lines, and each line becomes a
 * filter that is matched against the hospital's own settlement list from GzOrgYbApi.ListDuiZhang.
 * Depending on STMT_RSLT, either unmatched file records collect in context3.ybPatients, or matched
 * hospital records are removed from a copy of the view model's patient list. Both lists are then
 * handed to the view model, and any exception ends as one error message.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.IO;
using System.Linq;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RenneZa.His.Common;
using RenneZa.His.YiBao.Exceptions;
using RenneZa.Api.V2.His.Api;
using RenneZa.Common.Constant;
using RenneZa.His.Models;
using RenneZa.His.YiBao.Interface;
using StringLookup = StringTable.StringLookup;

namespace RenneZa.His.YiBao.Plug.GuiZhou
{
	public partial class GzOrgYbPlug : YBBase
	{
		/// <summary>
		/// Being async void, the caller cannot await this method or catch its errors, so every
		/// failure must end in the catch below.
		/// </summary>
		async void DoDuiZhang()
		{
			if (!this.DuiZhangPanelVM.CanDoDuiZhang)
			{
				this.DuiZhangViewModel.ShowErrorMsg(StringLookup.Lookup(403886), IconType.Error);
				return;
			}

			try
			{
				// Runs before any request is built, so the panel values read below are taken after
				// it.
				this.InitYbDuiZhang();

				#region 明细对账

				// Every request uses the same shape: the field dictionary is nested under a single
				// "data" key.
				Dictionary<string, dynamic> data = new Dictionary<string, dynamic>();
				Dictionary<string, dynamic> dic = new Dictionary<string, dynamic>();
				dic["INSUTYPE"] = this.DuiZhangPanelVM.INSUTYPE;
				dic["CLR_TYPE"] = this.DuiZhangPanelVM.CLR_TYPE;
				dic["SETL_OPTINS"] = this.DuiZhangPanelVM.SETL_OPTINS;
				// A missing date is sent as null rather than formatted with DateTimeFormat.
				dic["STMT_BEGNDATE"] = this.DuiZhangPanelVM.STMT_BEGNDATE != null ? this.DuiZhangPanelVM.STMT_BEGNDATE.Value.ToString(DateTimeFormat) : null;
				dic["STMT_ENDDATE"] = this.DuiZhangPanelVM.STMT_ENDDATE != null ? this.DuiZhangPanelVM.STMT_ENDDATE.Value.ToString(DateTimeFormat) : null;
				dic["MEDFEE_SUMAMT"] = this.DuiZhangPanelVM.MEDFEE_SUMAMT;
				dic["FUND_PAY_SUMAMT"] = this.DuiZhangPanelVM.FUND_PAY_SUMAMT;
				dic["ACCT_PAY"] = this.DuiZhangPanelVM.ACCT_PAY;
				dic["FIXMEDINS_SETL_CNT"] = this.DuiZhangPanelVM.FIXMEDINS_SETL_CNT;
				data["data"] = dic;

				YBException exception = null;

				string requestType = null;
				string funcName = "5301";

				// CallService reports failure by returning a YBException instead of throwing, and
				// fills requestType by ref with the response text. Rethrowing sends the failure to
				// the catch below.
				exception = CallService(this.context, funcName, "tsf_902_dzmxmain", data, ref requestType, "", false, "", false);
				if (exception != null)
				{
					throw exception;
				}

				// The response text is parsed as JSON and one nested object is taken from it.
				// stmt_info_list is read from that object as the reconciliation result code.
				var jOutput = JsonConvert.DeserializeObject<JObject>(requestType).Value<JObject>(StringLookup.Lookup(285146));
				this.DuiZhangPanelVM.STMT_RSLT = jOutput.Value<string>("stmt_info_list");
				this.DuiZhangPanelVM.STMT_RSLT_DSCR = jOutput.Value<string>("stmt_info_dscrb");

				if ("0".Equals(this.DuiZhangPanelVM.STMT_RSLT))
				{
					this.DuiZhangViewModel.ShowErrorMsg(StringLookup.Lookup(403904), IconType.Warning);
					return;
				}

				if (StringLookup.Lookup(125652).Equals(this.DuiZhangPanelVM.STMT_RSLT))
				{
					this.DuiZhangViewModel.ShowErrorMsg(StringLookup.Lookup(423198), IconType.Error);
					return;
				}

				// Collects the file records that are shown as the insurance-side result.
				var context3 = new PatientListHolder();

				#region 获取地市明细对账结果文件

				data = new Dictionary<string, dynamic>();
				dic = new Dictionary<string, dynamic>();
				dic[StringLookup.Lookup(423214)] = this.DuiZhangPanelVM.STMT_BEGNDATE != null ? this.DuiZhangPanelVM.STMT_BEGNDATE.Value.ToString(DateTimeFormat) : null;
				dic[StringLookup.Lookup(205834)] = this.DuiZhangPanelVM.STMT_ENDDATE != null ? this.DuiZhangPanelVM.STMT_ENDDATE.Value.ToString(DateTimeFormat) : null;
				dic[StringLookup.Lookup(423236)] = this.DuiZhangPanelVM.CLR_TYPE;
				data["data"] = dic;

				exception = null;

				requestType = null;
				funcName = "5301.1";

				exception = CallService(this.context, funcName, StringLookup.Lookup(423254), data, ref requestType, "", false, "", false);
				if (exception != null)
				{
					throw exception;
				}
				// The path returned here is only passed on as the input of the download call.
				var outFilePath = JsonConvert.DeserializeObject<JObject>(requestType).Value<string>(StringLookup.Lookup(423296));

				#endregion

				#region 下载地市明细对账

				data = new Dictionary<string, dynamic>();
				dic = new Dictionary<string, dynamic>();
				dic["OUTFILEPATH"] = outFilePath;
				data["data"] = dic;

				exception = null;

				requestType = null;
				funcName = StringLookup.Lookup(423318);

				exception = CallService(this.context, funcName, "下载娄底地市明细对账", data, ref requestType, "", true, "", false);
				if (exception != null)
				{
					throw exception;
				}

				#endregion

				this.DuiZhangViewModel.ShowErrorMsg(requestType, IconType.Error);

				var fileLines = File.ReadAllLines(requestType, Encoding.GetEncoding("GBK"));

				var hisPatients = new List<dynamic>();
				context3.ybPatients = new List<dynamic>();

				var begin = this.DuiZhangViewModel.Begin?.Date;

				// Stretches the end day to its last second, so a record at 23:59:59 on the End
				// date is still inside the range. A null End stays null.
				var end = this.DuiZhangViewModel.End?.Date.AddDays(1).AddSeconds(-1);

				Dictionary<string, dynamic> param = new Dictionary<string, dynamic>
				{
					{ StringLookup.Lookup(254740), ((RenneZa.His.Common.His)RenneZa.His.Common.His.his).HospitalCode },
					{ StringLookup.Lookup(403914), ID },
					{ StringLookup.Lookup(403926), "0" },
					{ StringLookup.Lookup(403956), this.DuiZhangViewModel.QingSuanType }
				};
				param.Add(StringLookup.Lookup(362520), begin);
				param.Add(StringLookup.Lookup(362534), end);
				param.Add(StringLookup.Lookup(403984), this.DuiZhangViewModel.GuiShuType);

				List<dynamic> duiZhangList = await GzOrgYbApi.ListDuiZhang(param);

				// When refunds are excluded, every key that occurs more than once is dropped
				// completely. Two entries with the same BuildStringValue key are both removed,
				// leaving neither.
				if (!this.DuiZhangViewModel.IsHaveRefund)
				{
					foreach (var group in duiZhangList.GroupBy(DelegateCache.Instance.BuildStringValue))
					{
						if (group.Count() > 1)
						{
							foreach (var item in group)
							{
								duiZhangList.Remove(item);
							}
						}
					}
				}

				// Removals below act on this copy, so the view model's Patients collection is not
				// changed.
				var ybOutpatientList = new List<dynamic>(this.DuiZhangViewModel.Patients);

				foreach (string output in fileLines)
				{
					var filter = new HisRecordFilter();
					var outputArr = output.Split('\t');
					// A line with fewer than 47 columns aborts the whole run, and the message
					// includes the file path. Any columns after index 46 are ignored.
					if (outputArr.Length < 47)
					{
						throw new Exception("获取对账结果文件解析错误：" + requestType);
					}

					filter.Params = new ExpandoObject();
					filter.Params["MED_MDTRT_ID"] = outputArr[0];//定点医疗机构就诊流水号
					filter.Params["HI_TYPE"] = outputArr[1];//险种类型
					filter.Params[StringLookup.Lookup(198012)] = outputArr[2];

					filter.Params[StringLookup.Lookup(206902)] = outputArr[3];
					filter.Params[StringLookup.Lookup(212990)] = outputArr[4];
					filter.Params[StringLookup.Lookup(212978)] = outputArr[5];
					filter.Params[StringLookup.Lookup(213774)] = outputArr[6];
					filter.Params[StringLookup.Lookup(213790)] = outputArr[7];
					filter.Params["OTH_PAY"] = outputArr[8];//其他支出
					filter.Params[StringLookup.Lookup(213956)] = outputArr[9];
					filter.Params["INSU_ADM_DVS"] = outputArr[10];//医保区划
					filter.Params["BIZ_NO"] = outputArr[11];//业务编号
					filter.Params["MDRT_TYPE"] = outputArr[12];//就诊类型
					filter.Params[StringLookup.Lookup(213968)] = outputArr[13];
					filter.Params[StringLookup.Lookup(243832)] = outputArr[14];
					filter.Params[StringLookup.Lookup(207008)] = outputArr[15];
					filter.Params["DSCG_DIAG_CODE"] = outputArr[16];//出院诊断编码
					filter.Params["DSCG_DIAG_NAME"] = outputArr[17];//出院诊断名称
					filter.Params["FLY_SIGN"] = outputArr[18];//飞检标识
					filter.Params[StringLookup.Lookup(243848)] = outputArr[19];
					filter.Params[StringLookup.Lookup(243864)] = outputArr[20];
					filter.Params[StringLookup.Lookup(243876)] = outputArr[21];
					filter.Params["RETR_DISE_SIGN"] = outputArr[22];//重大疾病标识
					filter.Params[StringLookup.Lookup(243890)] = outputArr[23];
					filter.Params[StringLookup.Lookup(243906)] = outputArr[24];
					filter.Params[StringLookup.Lookup(243930)] = outputArr[25];
					filter.Params["CPY_22"] = outputArr[26];//补偿(历史遗留变量)
					filter.Params[StringLookup.Lookup(243950)] = outputArr[27];
					filter.Params[StringLookup.Lookup(243974)] = outputArr[28];
					filter.Params[StringLookup.Lookup(244002)] = outputArr[29];
					filter.Params[StringLookup.Lookup(244026)] = outputArr[30];
					filter.Params["HIFES_PAY"] = outputArr[31];//医疗救助基金统筹支付
					filter.Params[StringLookup.Lookup(244054)] = outputArr[32];
					filter.Params[StringLookup.Lookup(207022)] = outputArr[33];
					filter.Params["INSU_EXCD_SUP_PAY"] = outputArr[34];//医保范围外补助
					filter.Params["FORGN_BUSI_SIGN"] = outputArr[35];//涉外标识
					filter.Params[StringLookup.Lookup(214322)] = outputArr[36];
					filter.Params[StringLookup.Lookup(244070)] = outputArr[37];
					filter.Params["STAY_DAYS"] = outputArr[38];//住院天数
					filter.Params[StringLookup.Lookup(244092)] = outputArr[39];
					filter.Params["SYST_CMNT"] = outputArr[40];//报销信息
					filter.Params["ITMAMT_INFO"] = outputArr[41];//诊目信息
					filter.Params["MEDSVC_INFO"] = outputArr[42];//报销明细
					filter.Params["HOSP_INFO"] = outputArr[43];//医院信息

					filter.Params[StringLookup.Lookup(244204)] = outputArr[44];
					filter.Params[StringLookup.Lookup(244224)] = outputArr[45];
					filter.Params["LVL1_DISE_NAME"] = outputArr[46];//第一级病种名称

					#region 对账结果匹配

					// Reads the column value already stored under each map key and stores its
					// looked-up result under that key plus a suffix. Each map key therefore has to
					// be one of the columns filled above.
					foreach (var item in DUI_ZHANG_RESULT_MAP)
					{
						filter.Params[item.Key + StringLookup.Lookup(404118)] = GetFieldValueByKey(item.Value, filter.Params[item.Key].ToString());
					}

					#endregion

					hisPatients.Add(filter.Params);

					// Find returns the first hospital record that filter.Matches accepts. If no
					// record matches, or the list is null, the result is null.
					dynamic ybPatient = duiZhangList?.Find(filter.Matches);

					// Under one result code, file records with no hospital match are kept for the
					// insurance side. Under the other code, matched hospital records are removed,
					// so the copy ends up holding only hospital records that the file did not
					// cover.
					if (StringLookup.Lookup(804).Equals(this.DuiZhangPanelVM.STMT_RSLT))
					{
						if (ybPatient == null)
						{
							context3.ybPatients.Add(filter.Params);
						}
					}
					else if (StringLookup.Lookup(125596).Equals(this.DuiZhangPanelVM.STMT_RSLT))
					{
						if (ybPatient != null)
						{
							ybOutpatientList.Remove(ybPatient);
						}
					}
				}

				// Under the first code the hospital-side list is emptied. Otherwise only the
				// entries accepted by CheckInsuranceType remain.
				if (StringLookup.Lookup(804).Equals(this.DuiZhangPanelVM.STMT_RSLT))
				{
					ybOutpatientList.Clear();
				}
				else
				{
					ybOutpatientList = ybOutpatientList.FindAll(CheckInsuranceType);
				}

				// Only records accepted by IsNotPresent go through MatchAndUpdatePatient, and this
				// happens before the list is handed to the view model.
				context3.ybPatients.FindAll(DelegateCache.Instance.IsNotPresent).ForEach(context3.MatchAndUpdatePatient);
				this.DuiZhangViewModel.SetYBResultPatients(context3.ybPatients);

				this.DuiZhangViewModel.SetHisResultPatients(ybOutpatientList);

				#endregion
			}
			catch (Exception ex)
			{
				// Errors from service calls, file reading and parsing all end here as one message:
				// a fixed prefix followed by the exception text.
				this.DuiZhangViewModel.ShowErrorMsg(StringLookup.Lookup(404132) + ex.Message, IconType.Error);
			}
		}
	}
}
