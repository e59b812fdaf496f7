/*
 * Converts a string into an uppercase code by looking each character up in the static table dic
 * and keeping ASCII letters and digits unchanged. getCode does all the work. The overloads only
 * fix the code column t and the length limit l, where -1 disables the limit.
 */
using System;
using System.Linq;
using System.Text;

namespace RenneZa.Common.Util
{
    /// <summary>
    /// 拼音简码帮助类
    /// </summary>
    public partial class PyWbCode
    {
        static string[,] dic;
        #region 
        private static string s;
        #endregion

        /// <summary>
        /// 获取编码
        /// </summary>
        /// <param name="strName">字符串</param>
        /// <param name="t">编码类型 1 拼音二位  2 拼音全码 3 五笔 0 原始</param>
        /// <param name="l">长度</param>
        /// <returns></returns>
        public static string getCode(string strName, int t, int l)
        {
            // A null argument throws here. Apostrophes are removed before the empty check, so "''"
            // returns an empty string.
            strName = strName.Trim().Replace("'", "");
            if (string.IsNullOrEmpty(strName)) return strName;


            StringBuilder sb = new StringBuilder();
            foreach (char ch in strName)
            {
                //拼音简码达到最大设定值或不是编码

                if (l > 0 && sb.Length >= l) return sb.ToString(0, l);
                //输入字母数字
                if ((ch >= 'a' && ch <= 'z') || (ch >= 'A' && ch <= 'Z') || (ch >= '0' && ch <= '9'))
                {
                    sb.Append(char.ToUpper(ch));
                    continue;
                }
                //输入字符
                for (int i = 0; i < 6771; i++)
                {
                    if (dic[i, 0].Equals(ch.ToString()))
                    {
                        if (t == 2)
                        {
                            // Appends column 1 uppercased, then column t minus its first
                            // character; for example, "z" and "zhong" give "Zhong".
                            sb.Append(dic[i, 1].ToUpper() + dic[i, t].Substring(1));
                        }
                        else
                        {
                            sb.Append(dic[i, t].ToUpper());
                        }
                    }
                    s = dic[i, t];
                }

            }
            // One lookup can append several letters, so a result can overshoot l. With l = 3, "AB"
            // plus "CD" gives "ABCD", which is cut to "ABC".
            if (l > 0 && sb.Length > l) return sb.ToString(0, l);
            return sb.ToString();

        }
        /// <summary>
        /// 拼音简码无限制
        /// </summary>
        /// <param name="s">名称</param>
        /// <returns></returns>
        public static string getPyCode(string s)
        {

            // -1 is not above zero, so neither length check applies.
            return getCode(s, 1, -1);

        }
        /// <summary>
        /// 五笔简吗无限制
        /// </summary>
        /// <param name="s">名称</param>
        /// <returns></returns>
        public static string getWbCode(string s)
        {
            return getCode(s, 3, -1);
        }


        /// <summary>
        /// 拼音简码有限制
        /// </summary>
        /// <param name="s">名称</param>
        /// <param name="l">长度</param>
        /// <returns></returns>
        public static string getPyCode(string s, int l)
        {
            return getCode(s, 1, l);
        }
        /// <summary>
        /// 五笔简吗有限制
        /// </summary>
        /// <param name="s">名称</param>
        /// <param name="l">长度</param>
        /// <returns></returns>
        public static string getWbCode(string s, int l)
        {
            return getCode(s, 3, l);
        }


        /// <summary>
        /// 拼音全码
        /// </summary>
        /// <param name="s">名称</param>
        /// <returns></returns>
        public static string getQpCode(string s)
        {

            return getCode(s, 2, -1);

        }

    }
}
