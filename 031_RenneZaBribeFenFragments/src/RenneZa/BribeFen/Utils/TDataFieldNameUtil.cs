/*
 * Converts field names from camel case to a form with separators and changed case.
 */
using System;

namespace RenneZa.BribeFen.Utils
{
    /// <summary>
    /// 字段命名规则转换
    /// </summary>
    public static class TDataFieldNameUtil
    {
        /// <summary>
        /// 将驼峰字段拆分，指定字符隔开然后全部转成大写
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static string CamelCaseSplit(string str, string splitChar = "_", bool isUpper = true, char startChar = 'a')
        {
            string res = "";
            foreach (char letter in str)
            {
                // This compares character codes, so with the default 'a' any uppercase letter,
                // digit or '_' gets a separator: "userId2" gives "USER_ID_2", and "UserId" gives
                // "_USER_ID".
                if (letter < startChar)
                {
                    res += splitChar;
                }

                res += isUpper
                    ? letter.ToString().ToUpper()
                    : letter.ToString().ToLower();
            }
            return res;
        }
    }
}
