/*
 * Holds one report field: its field key, display name, optional format and data, plus a TempData
 * string that the constructor always starts empty.
 */
namespace RenneZa.Emr.Main.Fragments.BingLi
{
    public class ReportFiled
    {
        public string Filed;
        public string Format;
        public string Name;
        public string Data;
        public string TempData;

        public ReportFiled(string field, string name, string format = "", string data = "")
        {
            TempData = "";
            Filed = field;
            Name = name;
            Format = format;
            Data = data;
        }
    }
}
