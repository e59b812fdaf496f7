/*
 * Response base carrying the raw response body and the request URL and body, all excluded from XML
 * and JSON serialization. IsError is true unless a subclass overrides it, and Success is always
 * its negation.
 */
using System;
using Newtonsoft.Json;
using System.Xml.Serialization;

namespace RenneZa.ThirdParty.Api
{
	[Serializable]
	public class WdResponse
	{
		private String resBody;
		private String reqUrl;
		private String reqBody;

		[XmlIgnore,JsonIgnore]
		public String ResBody {
			get { return resBody; }
			set { resBody = value; }
		}
		[XmlIgnore,JsonIgnore]
		public String ReqUrl {
			get { return reqUrl; }
			set { reqUrl = value; }
		}
		[XmlIgnore,JsonIgnore]
		public String ReqBody {
			get { return reqBody; }
			set { reqBody = value; }
		}

		[XmlIgnore,JsonIgnore]
		public virtual bool IsError {
			get{ return true; }
		}


		[XmlIgnore,JsonIgnore]
		public virtual bool Success {
			get{ return !IsError; }
		}
	}
}
