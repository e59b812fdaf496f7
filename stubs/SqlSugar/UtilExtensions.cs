// A stand-in for SqlSugar, an ORM that is not served here for net48: only the members the program
// calls.
namespace SqlSugar.Extensions
{
    public static class UtilExtensions
    {
        /// <summary>
        /// The value's text with surrounding blanks removed; null and DBNull give "".
        /// </summary>
        public static string ObjToString(this object thisValue)
        {
            if (thisValue == null || thisValue is System.DBNull) return "";
            return thisValue.ToString().Trim();
        }
    }
}
