/*
 * Strips the "3．" and "4．" markers from a dynamic diagnosis record's name and description, and
 * collects each non-blank cleaned name into a shared set.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using RenneZa.Emr.Models;
using RenneZa.Common;
using RenneZa.Common.Fragments;
using System.Net.Http;
using System.Windows;
using RenneZa.Emr.Main.Fragments;
using RenneZa.Common.Util;
using RenneZa.ThirdParty.Api;

namespace RenneZa.Emr.Main.Fragments.BingLi {
    /// <summary>
    /// 患者病历首页的导出
    /// </summary>
    public partial class PatientBLHomeExportFgmVM : ListViewModel<object> 
    {
        private sealed class DiagnosisNameCleaner
        {
            /// <summary>
            /// This set must be assigned before Clean runs, and repeated names collapse into one
            /// entry.
            /// </summary>
            public HashSet<string> zdSet;

            internal void Clean(dynamic zd)
            {
                if (!string.IsNullOrWhiteSpace(zd.诊断名称))
                {
                    zd.诊断名称 = zd.诊断名称.Replace("3．", "").Replace("4．", "");
                    // The name is added after cleaning, so "3．肺炎" is stored as "肺炎".
                    zdSet.Add(zd.诊断名称);
                }
                // The description is cleaned the same way but is not collected.
                if (!string.IsNullOrWhiteSpace(zd.诊断描述))
                {
                    zd.诊断描述 = zd.诊断描述.Replace("3．", "").Replace("4．", "");
                }
            }
        }

        private sealed partial class IndexState
        {
            public int i;

            public PatientBLHomeExportFgmVM outer;
        }
    }
}
