/*
 * Checks whether a string is a mainland China phone number, either mobile or landline.
 */
using System;
using System.Text.RegularExpressions;

namespace RenneZa.Common.Util
{
    public class PhoneUtil
    {
        /// <summary>
        /// 验证手机是否是正确的电话格式
        /// </summary>
        /// <param name="phone">电话</param>
        /// <returns>返回操作结果</returns>
        public static bool IsPhone(string phone)
        {
            try
            {
                if (phone == null)
                {
                    return false;
                }

                // Accepts an optional +86, then either an 11-digit mobile number such as
                // 13812345678, or a landline with an optional area code, optional hyphens and an
                // extension of up to 4 digits.
                var reg = new Regex(@"^(\+86)?((1[3456789]\d{9})|(((0[0-9]{2,3}[-]?[2-9]\d{6,7})|([1-9]\d{6,7})|(400|[1-9]\d{2})[-]?\d{3}[-]?\d{4}|[1-9]\d{2}[-]?\d{9}|[1-9]\d{3}[-]?\d{2}[-]?\d{5})(-(\d{1,4}))?))$");
                return reg.IsMatch(phone);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }
}
