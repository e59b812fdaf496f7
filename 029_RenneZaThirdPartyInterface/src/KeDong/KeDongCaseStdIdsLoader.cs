/*
 * Adds a "stdCodes" entry to the request dictionary stored in the context under DataId. Its value
 * is a comma-separated list built from the JSON string map in system parameter SYS_PA_100261. Keys
 * ending in "Text" and empty values are skipped.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using BribeFen.TDataWork;
using RenneZa.His.Common;

namespace RenneZa.ThirdParty.Interface.KeDong
{
	public class KeDongCaseStdIdsLoader: ITDataLoader
	{
		/// <summary>
		/// 构造科东病种StdId查询
		/// </summary>
		public override object Load(TDataWorkContext context)
		{
			var sysParam = global::RenneZa.His.Common.His.his.SysParam;
			var config = sysParam[HisSysParam.SYS_PA_100261.ToString()]?.ToString();
			if (string.IsNullOrEmpty(config))
			{
				throw new System.Exception("请先配置病种字典来源");
			}
			var mapping = JsonConvert.DeserializeObject<Dictionary<string, string>>(config);
			var ids = "";
			foreach (var en in mapping)
			{
				if (en.Key.EndsWith("Text") || string.IsNullOrEmpty(en.Value))
				{ continue; }
				ids += en.Value + ",";
			}
			// A config whose every entry is skipped leaves ids empty and throws the same error as
			// a missing config.
			if (string.IsNullOrEmpty(ids))
			{
				throw new System.Exception("请先配置病种字典来源");
			}
			var request = (IDictionary<string, object>)context[DataId];
			// The trailing comma is cut off: {"A":"1","AText":"x","B":"2"} builds "1,2," and sends
			// "1,2".
			request["stdCodes"] = ids.Substring(0, ids.Length - 1);
			return request;
		}
	}
}
