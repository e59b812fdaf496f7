/*
 * Builds the string that Bw request signatures hash, from the query arguments. Keys are sorted
 * ordinally, so uppercase letters come before lowercase. "sign" and blank values are left out, and
 * each remaining name is followed directly by its value. For example,
 * {"b":"2","A":"1","sign":"x","c":" "} yields "A1b2".
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace RenneZa.ThirdParty.Api.Busi.EleInvoice.Bw
{
    /// <summary>
    /// 参数排序工具类
    /// 签名算法的核心方法
    /// </summary>
    public static class BwParamSortUtil
    {
        /// <summary>
        /// 生成待签名的字符源
        /// 除“sign”以外的所有参数按照参数名称的 ASCII 码表的升序（字母 a 到 z的顺序）排序（注：字符串大小写敏感，大写字母在小写字母之前）生成参数Token源。
        /// </summary>
        /// <param name="paramsMap">查询参数集合</param>
        /// <returns>参数拼接的字符串</returns>
        public static string BwParamSrc(this IDictionary<string, string> paramsMap)
        {
            //取出所有参数集合，转化为字符数组
            //按照参数名ASCII码从小到大排序（字典序）
            var sortMap = paramsMap.OrderBy(objDic => objDic.Key, StringComparer.Ordinal);
            //构造待字符源
            StringBuilder toSign = new StringBuilder();
            foreach (KeyValuePair<string, string> pair in sortMap)
            {
                string param = pair.Key;
                if (!"sign".Equals(param)){//除“sign”以外的所有参数
                    string value = pair.Value;
                    //参数值不为空
                    if (!string.IsNullOrWhiteSpace(value))
                    {
                        toSign.Append(param + value);
                    }
                }
            }
            return toSign.ToString();
        }
    }
}
