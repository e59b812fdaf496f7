/*
 * Nested helper classes that keep the values a predicate needs in fields, so that an instance
 * method can act as a filter over cached departments, key/value pairs or dynamic diagnosis rows.
 * The matchers compare a department's Id, as a string, with a field of a dynamic row.
 * CostUploadData collects upload sections as lists of string-keyed dictionaries. Fields must be
 * set before Matches or BuildDiagnosisInfo is called.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Windows;
using RenneZa.Common.Fragments;
using RenneZa.His.Common.HisCache;
using RenneZa.His.Models;
using RenneZa.His.YiBao.Model;
using RenneZa.Controls;
using BribeFen.Utils;
using RenneZa.His.Common;
using log4net;
using Renneza.Service.Client;
using RenneZa.Emr.Models;
using Newtonsoft.Json;
using RenneZa.Common;
using System.Windows.Controls;

namespace RenneZa.His.YiBao.Fragments
{
    public partial class UploadCostDetailToFenlaZoMgrFgmVM : ListViewModel<object>
    {
        private sealed class DepartmentIdMatcher
        {
            public dynamic item;
            public UploadCostDetailToFenlaZoMgrFgmVM Owner;

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal bool Matches(CachedDepartment d)
            {
                // A null DEPT_ID gives null here, which never equals a non-null Id string, so that
                // row matches no department.
                return d.Id.ToString() == item.DEPT_ID?.ToString();
            }
        }
        private sealed class DepartmentCodeMatcher
        {
            public dynamic item;
            public UploadCostDetailToFenlaZoMgrFgmVM Owner;
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal bool Matches(CachedDepartment d)
            {
                // The department Id is compared with the row's AREA_CODE, not DEPT_ID; a null
                // AREA_CODE matches no non-null Id string.
                return d.Id.ToString() == item.AREA_CODE?.ToString();
            }
        }
        private sealed class DosformFilter
        {
            public dynamic drug_dosform;
            public DepartmentCodeMatcher Matcher;
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal bool Matches(KeyValuePair<string, string> d)
            {
                // Equality is bound at run time because drug_dosform is dynamic; when it holds a
                // string, this is an ordinary string comparison with the pair's value.
                return d.Value == drug_dosform;
            }
        }
        private sealed partial class CostUploadData
        {
            public List<Dictionary<string, object>> opspdiseinfo;
            public List<Dictionary<string, object>> diseinfo;
            public List<Dictionary<string, object>> iteminfo;
            public List<Dictionary<string, object>> oprninfo;
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal void BuildDiagnosisInfo(dynamic diag)
            {
                Dictionary<string, object> item = new Dictionary<string, object> {
                    ["diag_name"] = diag.DIAG_NAME,
                    ["diag_time"] = diag.DIAG_TIME,
                    ["diag_code"] = diag.DIAG_CODE,
                    ["diag_type"] = diag.DIAG_TYPE,
                    ["maindiag_flag"] = "1" == diag.MAINDIAG_FLAG.ToString() ? "1" : "0"
                };
                // The caller must create opspdiseinfo first. Each call appends one entry, so a
                // repeated diagnosis is added twice.
                opspdiseinfo.Add(item);
            }
        }
    }
}
