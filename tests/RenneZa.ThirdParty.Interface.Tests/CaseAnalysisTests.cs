using System.Collections;
using System.IO;
using RenneZa.ThirdParty.Interface.IntelligentAssistant;
using Xunit;

namespace RenneZa.ThirdParty.Interface.Tests
{
    public class CaseAnalysisTests
    {
        [Fact]
        public void WordSearch_ReadsEntries_AndSkipsThoseWithoutCode()
        {
            using (var server = new LoopbackServer())
            {
                server.Handler = (path, body) =>
                    "{\"wordsearch\":[{\"code\":\"A01\",\"name\":\"感冒\",\"type\":\"1\",\"extends\":\"x\"},{\"code\":\"\",\"name\":\"空\"}]}";
                var list = IFlytekPlug.GetWordSearch("tk", new Hashtable { { "word", "感" } }, "b1", server.Url + "/word");
                Assert.Single(list);
                Assert.Equal("A01", list[0].Code);
                Assert.Equal("感冒", list[0].Name);
                Assert.Contains("\"word\":\"感\"", server.Bodies["/word"]);
            }
        }

        [Fact]
        public void CaseAnalysis_ReadsCases_AndWritesTheAnalysisForm()
        {
            using (var server = new LoopbackServer())
            {
                server.Handler = (path, body) => "{\"cases\":[{\"isClinicHistory\":true," +
                    "\"disease_time\":{\"year\":2024,\"month\":3,\"day\":5,\"hour\":8,\"macroCenturies\":0,\"microCenturies\":0}," +
                    "\"diag_disease\":[{\"uid\":\"u1\",\"disease_name\":\"肺炎\",\"disease_id\":\"J18\",\"source_id\":\"s1\"}]," +
                    "\"allergy\":[],\"admiss_med\":{\"is_treated\":1,\"drugged_type\":0,\"doctor\":[],\"ward_med_time\":[],\"in_med_time\":[],\"in_med_id\":\"ZY001\"}," +
                    "\"drug_details\":{\"list\":[{\"drug\":[{\"id\":\"d1\"},{\"id\":\"d2\"}]}]}}]}";
                if (File.Exists(CssUI.TxtFile)) File.Delete(CssUI.TxtFile);
                var list = IFlytekPlug.GetCaseAnalysis("tk", new Hashtable(), "b1", server.Url + "/case");
                // the case is added once, whatever the number of drug rows
                Assert.Single(list);
                Assert.Equal(2024, list[0].DiseaseTime.Year);
                Assert.Equal("ZY001", list[0].InMedId);
                string xml = File.ReadAllText(CssUI.TxtFile);
                Assert.Contains("<CaseHistoryNum>ZY001</CaseHistoryNum>", xml);
                Assert.Single(System.Text.RegularExpressions.Regex.Matches(xml, "<Analysis>"));
                Assert.Contains("<ClinicDiseaseId>J18</ClinicDiseaseId>", xml);
            }
        }
    }
}
