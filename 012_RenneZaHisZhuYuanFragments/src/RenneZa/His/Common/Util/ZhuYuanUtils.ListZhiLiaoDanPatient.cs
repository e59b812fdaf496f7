/*
 * Builds order stop and stop-review requests, sends them through CallYiZhuTransaction and returns
 * that call's memo as JSON. It also fetches patient and order lists over HTTP GET and deserializes
 * them with null values ignored. Every request takes its hospital code from BaseContext.HospCode,
 * and each Remarks is a new PatientYiZhuRec with a fresh BaseContext.GetUuid id.
 */
using log4net;
using Microsoft.CSharp.RuntimeBinder;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using RenneZa.Common;
using RenneZa.Common.Interfaces;
using RenneZa.Emr.Models;
using RenneZa.His.Common;
using RenneZa.His.Models.Db;
using RenneZa.His.Models.IN;
using RenneZa.His.Models.OUT;
using RenneZa.His.Models.View;
using RenneZa.His.ZhuYuan.Fragments.DoctorsAdvice;
using RenneZa.Service.Client;
using RenneZa.Util;

namespace RenneZa.His.Common.Util
{
    public static partial class ZhuYuanUtils
	{
		/// <summary>
		/// optState is always YIZHUSTATE.预停, whatever the operation type. optType is OPTTYPE.预停
		/// only for YiZhuOptType.预停; any other value, 预停审核 included, becomes OPTTYPE.停止. The stop
		/// time travels in ext as a DosageAdviceDataExt.
		/// </summary>
		public static async Task<string> DoctorStopYiZhu(List<YiZhuOptLog> list, YiZhuOptType yzOptType, string patientCode, long stopDate)
		{
            YiZhuOperateIN yzOperateIn = new YiZhuOperateIN();
			yzOperateIn.optEntAgreementType = 1;
			yzOperateIn.optState = YIZHUSTATE.预停;
			yzOperateIn.optDatas = list;
			yzOperateIn.optType = (yzOptType == YiZhuOptType.预停) ? OPTTYPE.预停 : OPTTYPE.停止;
			yzOperateIn.hospCode = BaseContext.HospCode;
			yzOperateIn.patientCode = patientCode;
			yzOperateIn.ext = new DosageAdviceDataExt
			{
				StopTime = stopDate
			};
			PatientYiZhuRec zyYzRec = new PatientYiZhuRec();
			zyYzRec.Id = BaseContext.GetUuid();
			zyYzRec.IsNew = true;
			// Remarks carries only the serialized new record (Id and IsNew = true), not the
			// records in list.
			yzOperateIn.Remarks = JsonConvert.SerializeObject(zyYzRec);
			// Only the memo of the transaction result is serialized and returned, not the whole
			// result.
			return JsonConvert.SerializeObject((await ZhuYuanUtils.CallYiZhuTransaction(yzOperateIn)).memo);
		}

		public static async Task<string> OperationYiZhu(List<YiZhuOptLog> list, YiZhuOptType yzOptType, string patientCode, string nurseId = "", string nurseName = "")
		{
            YiZhuOperateIN yzOperateIn = new YiZhuOperateIN();
			// optEntAgreementType is set to 1 only for 预停 and 预停审核. Other types keep the default
			// of YiZhuOperateIN.
			if (yzOptType == YiZhuOptType.预停 || yzOptType == YiZhuOptType.预停审核)
			{
				yzOperateIn.optEntAgreementType = 1;
			}
			yzOperateIn.optState = YIZHUSTATE.预停;
			yzOperateIn.optDatas = list;
			// Both 预停 and 预停审核 map to OPTTYPE.预停审核, and every other type maps to OPTTYPE.停止审核.
			yzOperateIn.optType = (yzOptType == YiZhuOptType.预停 || yzOptType == YiZhuOptType.预停审核) ? OPTTYPE.预停审核 : OPTTYPE.停止审核;
			yzOperateIn.hospCode = BaseContext.HospCode;
			yzOperateIn.patientCode = patientCode;
			yzOperateIn.nurseId = nurseId;
			yzOperateIn.nurseName = nurseName;
			PatientYiZhuRec zyYzRec = new PatientYiZhuRec();
            zyYzRec.Id = BaseContext.GetUuid();
            zyYzRec.IsNew = true;
			yzOperateIn.Remarks = JsonConvert.SerializeObject(zyYzRec);
            return JsonConvert.SerializeObject((await ZhuYuanUtils.CallYiZhuTransaction(yzOperateIn)).memo);
		}

		/// <summary>
		/// Works like the overload above but also sends stopDate as ext.StopTime. A call with only
		/// five arguments binds to the other overload, which sends no ext.
		/// </summary>
		public static async Task<string> OperationYiZhu(List<YiZhuOptLog> list, YiZhuOptType yzOptType, string patientCode, string nurseId, string nurseName, long stopDate)
		{
            YiZhuOperateIN yzOperateIn = new YiZhuOperateIN();
			if (yzOptType == YiZhuOptType.预停 || yzOptType == YiZhuOptType.预停审核)
			{
				yzOperateIn.optEntAgreementType = 1;
			}
			yzOperateIn.optState = YIZHUSTATE.预停;
			yzOperateIn.optDatas = list;
			yzOperateIn.optType = (yzOptType == YiZhuOptType.预停 || yzOptType == YiZhuOptType.预停审核) ? OPTTYPE.预停审核 : OPTTYPE.停止审核;
			yzOperateIn.hospCode = BaseContext.HospCode;
			yzOperateIn.patientCode = patientCode;
			yzOperateIn.nurseId = nurseId;
			yzOperateIn.nurseName = nurseName;
			DosageAdviceDataExt dosageAdviceDataExt = new DosageAdviceDataExt();
			dosageAdviceDataExt.StopTime = stopDate;
			yzOperateIn.ext = dosageAdviceDataExt;
			PatientYiZhuRec zyYzRec = new PatientYiZhuRec();
			zyYzRec.Id = BaseContext.GetUuid();
			zyYzRec.IsNew = true;
			yzOperateIn.Remarks = JsonConvert.SerializeObject(zyYzRec);
            return JsonConvert.SerializeObject((await ZhuYuanUtils.CallYiZhuTransaction(yzOperateIn)).memo);
		}

        public static async Task<List<ZhuYuanRegisterInfo>> ListPingQianPatient(Dictionary<string, object> queryData)
		{
            HttpWebRequester http = new HttpWebRequester();
			// queryData must hold "url" and "data" entries, or the indexer throws
			// KeyNotFoundException. Only "data" is URL-encoded and then appended to "url" as is.
			// For example, url "…?q=" with data "a b" gives "…?q=a+b".
			string text = await http.Get(queryData["url"] as string + WebUtility.UrlEncode(queryData["data"] as string), null);
			return JsonConvert.DeserializeObject<List<ZhuYuanRegisterInfo>>(text, new JsonSerializerSettings
			{
				NullValueHandling = NullValueHandling.Ignore
			});
		}

		public static async Task<List<object>> ListPingQianDetail(Dictionary<string, object> queryData)
        {
            HttpWebRequester http = new HttpWebRequester();
            string text = await http.Get(queryData["url"] as string + WebUtility.UrlEncode(queryData["data"] as string), null);
			return JsonConvert.DeserializeObject<List<PatientYiZhuRec>>(text, new JsonSerializerSettings
			{
				NullValueHandling = NullValueHandling.Ignore
			}).Select(delegate(PatientYiZhuRec a)
			{
				// Each record is changed in place: FormatValueText is copied into ExtDataMessage
				// before the record is boxed as object.
				a.ExtDataMessage = a.FormatValueText;
				return (object)a;
			}).ToList();
		}

        public static async Task<List<object>> ListDateByJiaoDui(Dictionary<string, object> queryData)
		{
            HttpWebRequester http = new HttpWebRequester();
            string text = await http.Get(queryData["url"] as string + WebUtility.UrlEncode(queryData["data"] as string), null);
			return JsonConvert.DeserializeObject<List<ReturnYzDateByJiaoDui>>(text, new JsonSerializerSettings
			{
				NullValueHandling = NullValueHandling.Ignore
			}).OfType<object>().ToList();
		}

		public static async Task<List<object>> ListLongYzZhiXingDan(string hospCode, string registerId, string begin, string end, string babyNum)
        {
            HttpWebRequester http = new HttpWebRequester();
			// The query values go to Get as a dictionary keyed regid, begin, end and babyNum.
			// hospCode is not among them.
			string text = await http.Get("http://203.0.113.10/V3/File/LongYzZhiXingD.ashx", new Dictionary<string, object>
			{
				{
					"regid",
					registerId
				},
				{
					"begin",
					begin
				},
				{
					"end",
					end
				},
				{
					"babyNum",
					babyNum
				}
			});
			return JsonConvert.DeserializeObject<List<PatientYiZhuRec>>(text, new JsonSerializerSettings
			{
				NullValueHandling = NullValueHandling.Ignore
			}).OfType<object>().ToList();
		}

		public static async Task<List<object>> ListZhiLiaoDanPatient(string hospCode, string registerIds, string begin, string end, string gyCode, string printType)
		{
            HttpWebRequester http = new HttpWebRequester();
			// printType is sent under the key "type". The other parameters keep their own names as
			// keys.
			string text = await http.Get("http://203.0.113.10/V3/File/ZhiLiaoDan.aspx", new Dictionary<string, object>
			{
				{
					"hospCode",
					hospCode
				},
				{
					"registerIds",
					registerIds
				},
				{
					"begin",
					begin
				},
				{
					"end",
					end
				},
				{
					"gyCode",
					gyCode
				},
				{
					"type",
					printType
				}
			});
			return JsonConvert.DeserializeObject<List<PatientYiZhuRec>>(text, new JsonSerializerSettings
			{
				NullValueHandling = NullValueHandling.Ignore
			}).OfType<object>().ToList();
		}
	}
}
