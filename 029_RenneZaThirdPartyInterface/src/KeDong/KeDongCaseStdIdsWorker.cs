/*
 * Tags rows of the paged response with the configured key whose value equals the row's Code. It
 * inverts the SYS_PA_100261 map, skipping "Text" keys and empty values. Then it writes that key
 * into both KeDongCaseKind and Txt_KeDongCaseKind.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using BribeFen.Model;
using BribeFen.TDataWork;
using RenneZa.His.Common;

namespace RenneZa.ThirdParty.Interface.KeDong
{
	/// <summary>
	/// 获取科动病种列表
	/// </summary>
	public class KeDongCaseStdIdsWorker : ITDataWorker
	{
		public override void Run(TDataWorkContext context)
		{
			var sysParam = global::RenneZa.His.Common.His.his.SysParam;
			var config = sysParam[HisSysParam.SYS_PA_100261.ToString()]?.ToString();
			if (string.IsNullOrEmpty(config))
			{
				throw new System.Exception("请先配置病种字典来源");
			}
			var mapping = JsonConvert.DeserializeObject<Dictionary<string, string>>(config);
			TPaged<object> paged = (TPaged<object>)context["DataExchangeState_Response_Input_Content"];
			if (paged == null)
			{
				// A missing response page leaves the context unchanged, but the config is still
				// checked first and can throw.
				return;
			}
			Dictionary<string, string> revMapping = new Dictionary<string, string>();
			foreach (var en in mapping)
			{
				if (string.IsNullOrEmpty(en.Value) || en.Key.EndsWith("Text"))
				{ continue; }
				// If two keys share a value, the later key in the parsed order overwrites the
				// earlier one.
				revMapping[en.Value] = en.Key;
			}
			foreach (IDictionary<string, object> data in paged.DataList)
			{
				// Rows whose Code has no configured key are left without the two KeDongCaseKind
				// fields.
				if (revMapping.ContainsKey(data["Code"].ToString()))
				{
					data["KeDongCaseKind"] = revMapping[data["Code"].ToString()];
					data["Txt_KeDongCaseKind"] = revMapping[data["Code"].ToString()];
				}
			}
		}
	}
}
