/*
 * Builds the multi-line tooltip text for a dynamic order row: only rows whose 类型 is 西药 or 中成药 get
 * text, and a null row or any other type yields an empty string.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Dynamic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows;
using System.Xml.Linq;
using RenneZa.Common;
using RenneZa.Common.Fragments;
using RenneZa.Controls;
using RenneZa.His.Common;
using RenneZa.His.Common.Api;
using RenneZa.His.Models;
using RenneZa.Lis.Agreement;
using RenneZa.Lis.Udp;
using RenneZa.Service.Client;
using RenneZa.ThirdParty.Api;

namespace RenneZa.His.ZhuYuan.Fragments.DoctorsAdvice
{
    /// <summary>
    /// 住院医生医嘱录入viewmodel类
    /// </summary>
    public partial class YiZhuEditViewModel : ListViewModel<ExpandoObject>
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string YaoPingToolTip(dynamic rowData)
        {
            var msg = new StringBuilder(20);
            if (rowData != null && ("西药".Equals(rowData.类型) || "中成药".Equals(rowData.类型)))
            {
                msg.AppendLine(string.Format("部位:{0}", (object)rowData.部位));
                msg.AppendLine(string.Format("方向:{0}", (object)rowData.方向));
                msg.AppendLine(string.Format("标本:{0}", (object)rowData.标本));
                // Any value other than "0" prints 是, including a null 急, so "2" gives 是.
                msg.AppendLine("-------急" + (!"0".Equals(rowData.急?.ToString()) ? "是" : "否"));
                // Unlike 急, only exactly "1" prints 是; null or "0" print 否.
                msg.AppendLine("-------备" + ("1".Equals(rowData.备?.ToString()) ? "是" : "否"));
                // The 用法 line is left out whenever IsGiveAlert is true.
                if (!IsGiveAlert)
                {
                    msg.AppendLine(string.Format("用法：{0}", (object)rowData.Util));
                }

                // Append rather than AppendLine keeps the text from ending in a newline.
                msg.Append(string.Format("内容：{0}", (object)rowData.Content));
            }

            return msg.ToString();
        }
    }
}
