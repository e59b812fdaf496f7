/*
 * Builds a single pipe-delimited text line from a dynamic record: seven slots, where the fifth
 * slot joins five decimal-converted values.
 */
using System.Windows;
using RenneZa.Common.Util;
using RenneZa.His.Models;
using RenneZa.His.YiBao.Interface;
using Renneza.Service.Client;
using System.Net.Http;

namespace RenneZa.His.YiBao.Plug.GuiZhou
{
    /// <summary>
    /// 银海医保插件
    /// </summary>
    public sealed partial class GzWelriRenYbPlug : YBBase
    {
        private sealed partial class AmountCalculator
        {
            /// <summary>
            /// Members of d are resolved only at run time, so a record lacking any of them fails
            /// here rather than at compile time.
            /// </summary>
            internal string FormatMessage(dynamic d)
            {
                // The five decimals are appended with no separator and formatted under the current
                // culture. For example, values 1, 2.5, 0, 3 and 4 give a fifth slot of "12.5034".
                string result = string.Format("{0}|{1}|{2}|{3}|{4}|{5}|{6}", new object[]
                {
                    d.Field1,
                    d.Field2,
                    d.Field3,
                    d.Field4,
                    NumberUtil.ToDecimal(d.Field5).ToString() + NumberUtil.ToDecimal(d.Field6).ToString() + NumberUtil.ToDecimal(d.Field7).ToString() + NumberUtil.ToDecimal(d.Field8).ToString() + NumberUtil.ToDecimal(d.Field9).ToString(),
                    d.Field10,
                    d.Field11
                });
                return result;
            }
        }
    }
}
