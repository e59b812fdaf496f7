// TEMPORARY (removed before finishing): stands for members requested from lower parts.
using System.Threading.Tasks;
namespace RenneZa.His.YiJi
{
    internal static class TmpReq
    {
        internal static string GetFzzb(string c) => c ?? "";
        internal static Task<string> GetPrint(string c) => Task.FromResult(c);
        internal static string GetPatID(string c) => c;
        internal static void RevertData(string a, string b, string c) { }
        internal static string GetPatIDByApplyNo(string a, string b) => b;
        internal static void SaveAndDecompressBytes(byte[] d, string p, string t) { }
    }
}
