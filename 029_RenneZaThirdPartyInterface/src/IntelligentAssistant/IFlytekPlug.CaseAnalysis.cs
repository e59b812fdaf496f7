using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace RenneZa.ThirdParty.Interface.IntelligentAssistant
{
    public partial class IFlytekPlug
    {
        /// <summary>
        /// The case-analysis result in the AnalysisOutPut_Kdxf form: the case's number
        /// (CaseHistoryNum, from the admission's in_med_id) and one Analysis per diagnosis of each case
        /// (DiagUid, ClinicDiseaseId, ClinicDiseaseName from the diagnosis; WesternId from its
        /// source_id). A case stands once however many drug rows it has.
        /// </summary>
        private static string caMs2Xml(List<CaseAnalysisModel> caMs)
        {
            XmlDocument outPut = AnalysisOutPut_Kdxf;
            outPut.SelectSingleNode("outPut/InsuNum").InnerText = "";
            XmlNode caseNum = outPut.SelectSingleNode("outPut/CaseHistoryNum");
            XmlNode analysises = outPut.SelectSingleNode("outPut/Analysises");
            analysises.RemoveAll();
            List<CaseAnalysisModel> cases = caMs.Distinct().ToList();
            caseNum.InnerText = string.Join("|", cases.Select(c => c.InMedId).Where(id => !string.IsNullOrEmpty(id)).Distinct());
            foreach (var ca in cases)
            {
                foreach (var diag in ca.DiagDiseases ?? new List<Dictionary<string, object>>())
                {
                    XmlElement analysis = outPut.CreateElement("Analysis");
                    AddText(outPut, analysis, "DiagUid", diag, "uid");
                    AddText(outPut, analysis, "ClinicDiseaseId", diag, "disease_id");
                    AddText(outPut, analysis, "ClinicDiseaseName", diag, "disease_name");
                    AddText(outPut, analysis, "WesternId", diag, "source_id");
                    AddText(outPut, analysis, "WesternName", diag, null);
                    AddText(outPut, analysis, "AnalysisResult", diag, null);
                    analysises.AppendChild(analysis);
                }
            }
            return outPut.OuterXml;
        }

        private static void AddText(XmlDocument doc, XmlElement parent, string name, Dictionary<string, object> diag, string key)
        {
            XmlElement e = doc.CreateElement(name);
            if (key != null && diag.TryGetValue(key, out object value) && value != null)
                e.InnerText = value.ToString();
            parent.AppendChild(e);
        }
    }
}
