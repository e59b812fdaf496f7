/*
 * Holds a shared Base64 string, built once in the static constructor from a one-element zero byte
 * array.
 */
namespace RenneZa.DocView.Common
{
    /// <summary>
    ///  文档常量类
    /// </summary>
    public class DocCommon
    {
        public static string EmptyBase64String;
        static DocCommon()
        {
            EmptyBase64String = System.Convert.ToBase64String(new byte[1]);
        }
    }
}
