/*
 * Builds the multi-line tooltip text for a dynamic drug row, and returns an empty string unless
 * the row's XiangMuLX matches one of two drug categories.
 */
using System;
using System.Collections.Concurrent;
using RenneZa.Common.Fragments;
using RenneZa.Controls;
using System.Linq;
using RenneZa.Common;
using System.Windows;
using RenneZa.Emr.Main.Fragments;
using System.Windows.Controls.Primitives;
using System.Windows.Controls;
using System.Runtime.CompilerServices;
using System.Text;
using System.Dynamic;

namespace RenneZa.His.ZhuYuan.Fragments.DoctorsAdvice
{
    public partial class YiZhuTemplateViewModel : ListViewModel<ExpandoObject>
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string YaoPingToolTip(dynamic rowData)
        {
            StringBuilder stringBuilder = new StringBuilder(20);

            if (rowData != null && ("西药".Equals(rowData.XiangMuLX) || "中成药".Equals(rowData.XiangMuLX)))
            {
                stringBuilder.AppendLine(string.Format("药品名称：{0}", rowData.YaoPinMingCheng));
                stringBuilder.AppendLine(string.Format("商品名称：{0}", rowData.ShangPinMingCheng));
                stringBuilder.AppendLine(string.Format("厂家：{0}", rowData.ChangJia));
                // The insurance flag reads as yes for any value other than "0", including a
                // missing value, because the null-conditional ToString gives null and
                // "0".Equals(null) is false.
                stringBuilder.AppendLine("是否医保：" + (!"0".Equals(rowData.YiBaoBZ?.ToString()) ? "是" : "否"));
                // The skin-test flag reads as yes only when it is exactly "1", so a null value
                // gives no.
                stringBuilder.AppendLine("是否皮试：" + ("1".Equals(rowData.PiShiBZ?.ToString()) ? "是" : "否"));
                stringBuilder.AppendLine(string.Format("规格：{0}", rowData.GuiGe));
                // Append rather than AppendLine, so the text has no trailing newline.
                stringBuilder.Append(string.Format("给药类型：{0}", rowData.GeiYaoLuJingMC));
            }
            return stringBuilder.ToString();
        }
    }
}
