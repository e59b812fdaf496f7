/*
 * Converts one diagnosis record into an insurance diagnosis, appends it to the upload state's
 * shared diagnoses list, and adds a line to zdError when the record has no insurance code.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using RenneZa.Common;
using RenneZa.Common.Fragments;

using RenneZa.His.Common;
using RenneZa.His.Models;


using RenneZa.Controls;

using RenneZa.His.YiBao.Model;

namespace RenneZa.His.YiBao.Plug.GuiZhou.Fragments.Case
{
    /// <summary>
    /// 功能：病案管理界面数据模型
    /// </summary>
    public partial class UploadCaseHomeToYBMgrFgmVM : ListViewModel<object>
    {
        private sealed partial class CaseUploadState
        {
            /// <summary>
            /// 功能：将诊断记录解析成医保诊断并加入诊断list
            /// </summary>
            /// <param name="zd">诊断记录</param>
            internal void BuildDiagnosis(dynamic zd)
            {
                // Type defaults to "1"; a DiagType of "1" becomes "2" and "2" becomes "3", so any
                // other value, null included, stays "1".
                var type = "1";
                if ("1".Equals(zd.DiagType))
                {
                    type = "2";
                }
                else if ("2".Equals(zd.DiagType))
                {
                    type = "3";
                }
                // Name and ICDCode use the Yb fields and fall back to the local Name and Code when
                // those are null or empty.
                diagnoses.Add(new YBDiagnosis
                {
                    Type = type,
                    Name = !string.IsNullOrEmpty(zd.YbName) ? zd.YbName : zd.Name,
                    ICDCode = !string.IsNullOrEmpty(zd.YbCode) ? zd.YbCode : zd.Code,
                    InStatus = zd.InStatus,
                    DischargedStatus = zd.OutStatus,
                    Date = (DateTime)zd.DiagDate
                });
                // The diagnosis is added even when YbCode is missing; each such record then
                // appends one error line, so repeated records give repeated lines.
                if (string.IsNullOrEmpty(zd.YbCode))
                {
                    zdError += string.Format("-{0}{1}[标准诊断名称]缺少对应的数据\r\n", (object)zd.Name, (object)zd.Code);
                }
            }
        }
    }
}
