/*
 * Base for typed requests: subclasses contribute their fields through PrepareParam, and callers
 * add extra entries through AddParam. GetParam merges both into a fresh dictionary, keeping the
 * PrepareParam value when a key appears twice, and serializes it to JSON. BuildParams instead
 * writes the PrepareParam output into the internal added-parameter dictionary itself and returns
 * it.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using RenneZa.ThirdParty.Api.Core;
using System.Xml.Serialization;
using RenneZa.ThirdParty.Api.Util;
using System.Net.Http;

namespace RenneZa.ThirdParty.Api
{
	public abstract class WdRequestBase<T> : IWdRequest<T>, IValidate where T : WdResponse
	{
		[XmlIgnore]
		private Dictionary<string, object> _addedParamters;

		protected WdRequestBase()
		{
			_addedParamters = new Dictionary<string, object>();
		}

		[XmlIgnore]
		public abstract string ServiceName {
			get;
		}

		protected abstract void PrepareParam (IDictionary<string, object> paramters);

		public void AddParam (string key, object value)
		{
			// Dictionary.Add throws on a duplicate key.
			_addedParamters.Add(key, value);
		}

		public bool RemoveParam (string key)
		{
			return _addedParamters.Remove(key);
		}

		public virtual string GetParam (string format)
		{
			var tmpDic = new Dictionary<string, object>();
			PrepareParam(tmpDic);
			foreach (var item in _addedParamters) {
				if (!tmpDic.ContainsKey(item.Key)) {
					tmpDic.Add(item.Key, item.Value);
				}
			}
			// Only "json" is accepted; any other value, including null, falls to default and
			// throws WdException with code "3101".
			switch (format) {
			case "json":
				return JsonConvert.SerializeObject(tmpDic, BelviVexUtils.GetJsonConverters());
			default:
				throw new WdException("3101", "the format:" + format + " is unsupported.");
			}
		}

		public virtual void Validate ()
		{
		}

		public Dictionary<string, object> BuildParams ()
		{
			// This mutates the internal dictionary, so a later BuildParams or GetParam sees these
			// entries, and a second call reruns PrepareParam over keys it already wrote.
			PrepareParam(_addedParamters);
			return _addedParamters;
		}
	}
}
