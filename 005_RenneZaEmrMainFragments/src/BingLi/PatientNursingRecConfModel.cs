/*
 * Reads a JSON configuration from a PatientNursingRecConf and turns it into display settings plus
 * a work driver for the "护理记录" node. The constructor runs Init once, and both BindingData and
 * BuildData rely on the Work it sets: one fills that node from record JSON, the other reads the
 * edited values back as JSON.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.Windows.Controls;
using BribeFen.TDataDriver;
using RenneZa.Common.Model;
using RenneZa.Emr.Models.Db;

namespace RenneZa.Emr.Main.Fragments.BingLi
{
	public class PatientNursingRecConfModel : DictionaryModel
	{
		public PatientNursingRecConf Conf { get => (PatientNursingRecConf)GetValue(nameof(Conf)); set => SetValue(value, nameof(Conf)); }

		public string ContentTitle { get => GetString(nameof(ContentTitle)); set => SetValue(value, nameof(ContentTitle)); }

		public bool IsShowContent { get => GetBool(nameof(IsShowContent)); set => SetValue(value, nameof(IsShowContent)); }

		public WorkDriverManager WorkDriverManager { get; private set; }

		public WorkDriver Work { get; private set; }

		public DataNode DataNode { get; private set; }

		public string ReportTmplId { get; private set; }

		public double WordsPerLine { get; private set; }

		public int Lines { get; private set; }

		public PatientNursingRecConfModel(PatientNursingRecConf conf)
		{
			Conf = conf;

			Init();
		}

		private void Init()
		{
			var jObject = JsonConvert.DeserializeObject<JObject>(Conf.Conf);

			ContentTitle = jObject.Value<string>("ContentTitle");
			IsShowContent = !string.IsNullOrEmpty(ContentTitle);

			WorkDriverManager = new WorkDriverManager();
			// The "Data" value is passed as raw JSON text to LoadWork, which defines the works
			// that GetWork then looks up by name.
			WorkDriverManager.LoadWork(jObject.GetValue("Data").ToString());

			Work = WorkDriverManager.GetWork("护理记录");

			DataNode = Work.DataDriver.Nodes.Find(n => "护理记录".Equals(n.Id));
			// Children is made non-null so that callers can enumerate it without a check, as the
			// fragment's column setup does.
			DataNode.Children = DataNode.Children ?? new List<DataNodeField>();

			ReportTmplId = jObject.Value<string>("ReportTmplId");
			WordsPerLine = jObject.Value<double>("WordsPerLine");
			Lines = jObject.Value<int>("Lines");
		}

		public void BindingData(string jsonData, ContentControl ctrl)
		{
			var dic = JsonConvert.DeserializeObject<Dictionary<string, object>>(jsonData);

			// The filter restricts filling to the node whose id is "护理记录".
			Work.BindingView("护理记录", ctrl).InitDataDriver(n =>
			{
				n.FillData(dic);
			}, node => "护理记录".Equals(node.Id));
		}

		public string BuildData()
		{
			var dic = Work.ExcuteWork(false);

			// When the work returns nothing, the result is an empty string rather than "{}".
			if (dic.Count == 0)
				return "";

			return JsonConvert.SerializeObject(dic["护理记录"]);
		}
	}
}
