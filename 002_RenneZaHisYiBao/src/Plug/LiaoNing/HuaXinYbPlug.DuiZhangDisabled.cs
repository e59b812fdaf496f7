/*
 * Runs a two-step insurance operation for the patient selected in DuiZhangViewModel. A first
 * service call ("1259") with the patient's code, query card number and extra fields may return an
 * "rs" object; that object supplies the card number, card serial, admission id, insurance type and
 * balance. The insurance type picks the values for the second step. After the user confirms, a
 * second call ("2243") is made, and on success the patient's card number is updated. Any exception
 * ends in a single error message that shows the exception text and stack trace.
 */
using Microsoft.CSharp.RuntimeBinder;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.His.Models;
using RenneZa.His.YiBao.Exceptions;
using RenneZa.His.YiBao.Interface;
using RenneZa.His.YiBao.Model;
using RenneZa.Api.V2.His.Api;

namespace RenneZa.His.YiBao.Plug.LiaoNing
{
	public partial class HuaXinYbPlug : YBBase
	{
		public async Task DuiZhang()
		{
			// Without a selected patient, no service is called and only an error is shown.
			if (DuiZhangViewModel.YBPatient == null)
			{
				((FragmentViewModel)DuiZhangViewModel).ShowErrorMsg("请选择病人.", IconType.Error);
			}
			else
			{
				try
				{
					InitYbDuiZhang();
					var ybPatient = DuiZhangViewModel.YBPatient;
					var member = ybPatient.PatientCode;
					var result2 = ybPatient.PatientCode;
					var result = ybPatient.CardNo;
					string result3 = string.Empty;
					string qingSuanType = DuiZhangViewModel.QingSuanType;
					var dictionary = new Dictionary<string, object>();
					dictionary[StringTable.StringLookup.Lookup(193098)] = ybPatient.PatientCode;
					dictionary[StringTable.StringLookup.Lookup(193748)] = ybPatient.QueryCardNo;
					dictionary[StringTable.StringLookup.Lookup(197798)] = ybPatient.ExtraFields;
					// Both requests wrap their fields under an "fs" key.
					Dictionary<string, object> obj = new Dictionary<string, object>
					{
						["fs"] = dictionary
					};
					YBException ex = null;
					string reponseinfo = null;
					// member keeps the original PatientCode for the API fallbacks below, even if
					// the response replaces result2.
					ex = CallService(context, "1259", StringTable.StringLookup.Lookup(205156), obj, out reponseinfo, "");
					if (ex != null)
					{
						throw ex;
					}
					JObject val = JsonConvert.DeserializeObject<JObject>(reponseinfo).Value<JObject>("rs");
					if (val != null)
					{
						result = val.Value<string>("cardno");
						result3 = val.Value<string>("cardsn");
						result2 = val.Value<string>("admid");
						qingSuanType = val.Value<string>("insutype");
						decimal num = val.Value<decimal>("acctbal");
						// Only a negative balance stops here; a zero balance continues.
						if (num < 0m)
						{
							((FragmentViewModel)DuiZhangViewModel).ShowErrorMsg($"账户余额不足!! 帐户余额:<{num}>", IconType.Error);
							return;
						}
					}
					else
					{
						// If ExtraFields is shorter than six characters, Substring throws and
						// control goes to the catch block.
						result3 = ybPatient.ExtraFields.Substring(0, 6);
					}
					string yBType;
					string idcode;
					// Only types "310" and "390" continue, and each fixes the paramjson value and
					// the code shown for confirmation. Without an "rs" object, an API call
					// replaces the ExtraFields prefix.
					if ("310".Equals(qingSuanType))
					{
						yBType = "310";
						idcode = "99007";
						if (val == null)
						{
							result3 = (await HuaXinYbApi.YBHX_getSettleParam(member, ID, RenneZa.His.Common.His.his.HospitalCode)).Result;
						}
					}
					else if ("390".Equals(qingSuanType))
					{
						yBType = "390";
						idcode = "99009";
						if (val == null)
						{
							result3 = (await HuaXinYbApi.YBHX_rollback(member, ID, RenneZa.His.Common.His.his.HospitalCode)).Result;
						}
					}
					else
					{
						((FragmentViewModel)DuiZhangViewModel).ShowErrorMsg(string.Format("病人未参加医保!!", ybPatient.Name), IconType.Error);
						return;
					}
					// result2 is the admission id from "rs", otherwise the patient code; declining
					// skips the second call.
					if (WdWinUtils.AskYesNo(string.Format(StringTable.StringLookup.Lookup(244574), result2, idcode), StringTable.StringLookup.Lookup(122024)) != MessageBoxResult.Yes)
					{
						return;
					}
					Dictionary<string, object> dictionary3 = new Dictionary<string, object>
					{
						[StringTable.StringLookup.Lookup(193098)] = ybPatient.PatientCode,
						["cardno"] = result,
						["paramjson"] = yBType
					};
					Dictionary<string, object> dictionary4 = new Dictionary<string, object>
					{
						["fs"] = dictionary3
					};
					ex = null;
					reponseinfo = null;
					// result3 is passed as the extra argument of this call.
					ex = CallService(context, "2243", string.Concat(StringTable.StringLookup.Lookup(244618), yBType, StringTable.StringLookup.Lookup(192048)), dictionary4, out reponseinfo, result3, false, "");
					if (ex != null)
					{
						throw ex;
					}
					// The card number from "rs" is stored only after the second call succeeds.
					ybPatient.CardNo = result;
					WdWinUtils.Alert("医保划账成功!!", "消息");
				}
				catch (Exception ex3)
				{
					((FragmentViewModel)DuiZhangViewModel).ShowErrorMsg("医保划账失败,请重试!!\n" + ex3.Message + "\n" + ex3.StackTrace, IconType.Error);
				}
			}
		}
	}
}
