/*
 * Prints the anesthesia record by copying the medication and intra-operative lists into DataInfo,
 * turning it into JSON with ASA type and blood group codes swapped for display values, then
 * loading the report template, setting patient parameters and filling a table of blank rows.
 */
using Microsoft.Win32;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Data;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using RenneZa.Common;
using RenneZa.Controls;
using RenneZa.Emr.Models.Db;
using RenneZa.His.Common;
using RenneZa.His.Dip;
using RenneZa.His.Models;
using RenneZa.His.Models.Db;
using RenneZa.BribeFen;

namespace RenneZa.Emr.Main.Fragments.BingLi
{
    /// <summary>
    /// 麻醉记录
    /// </summary>
    public partial class PatientAnesthesiaRecordMgrFgmVM : HuLiBaseFragment
    {
        private async void Print()
        {
            // These must be assigned before serialization so both lists appear in the JSON.
            DataInfo.YongYaoList = YongYaoList;
            DataInfo.ShuZhongList = ShuZhongList;
            // The serialize-then-parse round trip yields a JObject whose fields can be overwritten
            // without changing DataInfo.
            JObject json = JsonConvert.DeserializeObject<JObject>(JsonConvert.SerializeObject(DataInfo));

            // The ASA code is looked up with no presence check, unlike the blood group below.
            json["ASAType"] = JToken.FromObject(ASAMap[json.Value<string>("ASAType")]);
            string bloodGroup = json.Value<string>("BloodGroup");
            // An empty or unknown blood group code becomes an empty string.
            bloodGroup = !string.IsNullOrEmpty(bloodGroup) &&  BloodGroupList.ContainsKey(bloodGroup) ? BloodGroupList[bloodGroup].ToString() : "";
            json["BloodGroup"] = JToken.FromObject(bloodGroup);
            var helper = Report;
            helper.TemplateId = TemplateId;
            // The template is loaded after TemplateId is set and before any parameter is set.
            helper.LoadTemplate();
            helper.SetReportParam("patient", "");
            helper.SetReportParam("data", json.ToString());
            helper.SetReportParam("his_name", RenneZa.His.Common.His.his.HospitalName);
            helper.SetReportParam("serial_no", PatientInfo.ZyCode);
            helper.SetReportParam("name", PatientInfo.Name);
            helper.SetReportParam("bed", PatientInfo.BedCode);
            helper.SetReportParam("dept", PatientInfo.DeptName);
            helper.SetReportParam("sex", SexMap?[PatientInfo.Sex]);
            helper.SetReportParam("age", PatientInfo.Age.ToString());
            DataTable t = new DataTable();
            t.Columns.Add("drug");
            t.Columns.Add("volume");
            t.Columns.Add("unit");
            // Creates YongYaoList.Count + 6 rows of empty strings, so 3 medications give 9 rows.
            for (int i = 0; i < YongYaoList.Count + 6; i++)
            {
                var r = t.NewRow();
                r["drug"] = "";
                r["volume"] = "";
                r["unit"] = "";
                t.Rows.Add(r);
            }
            helper.FillData(t);
        }
    }
}
