/*
 * Exposes a record's six fields as properties serialized with Newtonsoft.Json and backed by the
 * DictionaryModel key-value store. All six are strings, including Id and PId.
 */
using RenneZa.Common;
using RenneZa.Common.Model;

namespace RenneZa.His.Models.Db
{
	public class BaseModule : DictionaryModel
	{
		/// <summary>
		/// The getter and setter share the literal key "Id". SetValue takes the value first and the
		/// key second, the same order every setter in these models follows.
		/// </summary>
		[Newtonsoft.Json.JsonProperty]
		public string Id
		{
			get
			{
				return base.GetString("Id");
			}
			set
			{
				base.SetValue(value, "Id");
			}
		}

		[Newtonsoft.Json.JsonProperty]
		public string PId
		{
			get
			{
				return base.GetString("PId");
			}
			set
			{
				base.SetValue(value, "PId");
			}
		}

		[Newtonsoft.Json.JsonProperty]
		public string Name
		{
			get
			{
				return base.GetString("Name");
			}
			set
			{
				base.SetValue(value, "Name");
			}
		}

		[Newtonsoft.Json.JsonProperty]
		public string Path
		{
			get
			{
				return base.GetString("Path");
			}
			set
			{
				base.SetValue(value, "Path");
			}
		}

		[Newtonsoft.Json.JsonProperty]
		public string Remark
		{
			get
			{
				return base.GetString("Remark");
			}
			set
			{
				base.SetValue(value, "Remark");
			}
		}

		/// <summary>
		/// ReportConf is read and written as plain text, and nothing in this class parses its
		/// contents.
		/// </summary>
		[Newtonsoft.Json.JsonProperty]
		public string ReportConf
		{
			get
			{
				return base.GetString("ReportConf");
			}
			set
			{
				base.SetValue(value, "ReportConf");
			}
		}

		public BaseModule()
		{
		}
	}
}
