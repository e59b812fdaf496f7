using System;
using System.IO;
using System.Text;

namespace RenneZa.ThirdParty.Interface.IntelligentAssistant
{
    /// <summary>
    /// The assistant's hand-over to the doctor's screen: the case-analysis result (the
    /// AnalysisOutPut_Kdxf form) is written to a text file beside the program, replacing the last one.
    /// </summary>
    public static class CssUI
    {
        public static readonly string TxtFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "IFlytek", "CaseAnalysis.txt");

        public static void WriteToTxt(string text)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(TxtFile));
            File.WriteAllText(TxtFile, text ?? "", Encoding.UTF8);
        }
    }
}
