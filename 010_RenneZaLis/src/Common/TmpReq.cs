// TEMPORARY (removed before finishing): stands for members requested from lower parts.
using System.Collections.Generic;
namespace RenneZa.Lis
{
    internal static class TmpReq
    {
        internal static byte[] ImageDownload(string a, string b, string c, bool d) => null;
        internal static TmpV8 V8Get(string a) => new TmpV8();
        internal class TmpV8 { public TmpV8 Args(Dictionary<string, object> d) => this; public List<T> RequestList<T>(string f) => null; }
        internal static string S(object o) => "";
        internal static decimal D(object o) => 0;
        internal static List<TmpP> P(object o) => null;
        internal class TmpP { public bool EquipNeed; public string ProjectId; public string ProjectCode; }
    }
}
