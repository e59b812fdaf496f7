using System;
using System.Collections.Generic;
using System.Text;
using Newtonsoft.Json;
using RenneZa.Common.Fragments;

namespace RenneZa.His.YiBao.Plug.HeiLongJiang.Fragments
{
    public partial class UploadListViewModel : ListViewModel<object>
    {
        /// <summary>
        /// The sections of one case-home upload, filled by AppendRecord (diagnoses) and by the
        /// matchers (the case's record sections).
        /// </summary>
        private sealed partial class CaseInfoBundle
        {
            internal UploadListViewModel Owner;
            internal List<Dictionary<string, object>> diseinfo;
            internal List<Dictionary<string, object>> coursrinfo;
            internal List<Dictionary<string, object>> oprninfo;
            internal List<Dictionary<string, object>> rescinfo;
            internal List<Dictionary<string, object>> dieinfo;
            internal List<Dictionary<string, object>> dscginfo;
            internal bool main;
            internal int Index;
        }

        /// <summary>
        /// Matches the case's record sections against one pair of the parameter (section key →
        /// record category) and stores each matching section's data in the bundle.
        /// </summary>
        private sealed class DiagnosisMatcher
        {
            internal CaseInfoBundle Batch;
            internal KeyValuePair<string, string> Pair;

            // A row matches when its category is the pair's configured value.
            internal bool MatchesValue(object row)
            {
                return Equals(((dynamic)row).类别 + "", Pair.Value);
            }

            // The row's data is Base64 UTF-8 JSON; rows with no data are skipped. Keys other than
            // the five section names add nothing.
            internal void StoreRecord(object row)
            {
                string data = ((dynamic)row).数据 + "";
                if (string.IsNullOrEmpty(data))
                    return;

                var json = Encoding.UTF8.GetString(Convert.FromBase64String(data));
                var sectionData = JsonConvert.DeserializeObject<Dictionary<string, object>>(json);
                var record = new Dictionary<string, object>();
                UploadListViewModel owner = Batch.Owner;
                if ("coursrinfo".Equals(Pair.Key))
                {
                    owner.BuildData(owner.coursrinfo_fields, sectionData, record, "");
                    Batch.coursrinfo.Add(record);
                }
                else if ("oprninfo".Equals(Pair.Key))
                {
                    owner.BuildData(owner.oprninfo_fields, sectionData, record, "");
                    Batch.oprninfo.Add(record);
                }
                else if ("rescinfo".Equals(Pair.Key))
                {
                    owner.BuildData(owner.rescinfo_fields, sectionData, record, "");
                    Batch.rescinfo.Add(record);
                }
                else if ("dieinfo".Equals(Pair.Key))
                {
                    owner.BuildData(owner.dieinfo_fields, sectionData, record, "");
                    Batch.dieinfo.Add(record);
                }
                else if ("dscginfo".Equals(Pair.Key))
                {
                    owner.BuildData(owner.dscginfo_fields, sectionData, record, "");
                    Batch.dscginfo.Add(record);
                }
            }
        }
    }
}
