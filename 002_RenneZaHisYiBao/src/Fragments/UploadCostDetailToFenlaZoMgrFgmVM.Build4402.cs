/*
 * Fetches the patient's fee detail rows and rewrites each row in place into insurance codes, using
 * the department cache and the jx_map, gei_yao, gei_yao_dict and drord_item_type_map lookups.
 * Missing or unmapped values get fixed defaults, and the list is returned under the "Rows" key.
 */
using Microsoft.CSharp.RuntimeBinder;
using Newtonsoft.Json;
using System;
using System.Threading.Tasks;
using System.Runtime.CompilerServices;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using RenneZa.Common.Fragments;
using RenneZa.Controls;
using RenneZa.Emr.Models;
using RenneZa.His.Common;
using RenneZa.His.Common.HisCache;
using RenneZa.His.Models;
using RenneZa.His.YiBao.Model;
using RenneZa.Api.V2.His.Api;
namespace RenneZa.His.YiBao.Fragments
{
    public partial class UploadCostDetailToFenlaZoMgrFgmVM : ListViewModel<object>, IYbProcessMessage
    {
        private async Task<Dictionary<string, object>> build4402(dynamic patient)
        {

            // The query is keyed by hospital code, mdtrt_id and psn_no. Each row must cast to
            // IDictionary, because every field below is written through that view.
            List<object> rows = await FenlaZoApi.getFeeDetailItemList(((RenneZa.His.Common.His)RenneZa.His.Common.His.his).HospitalCode, patient.mdtrt_id, patient.psn_no);

            var dic_fee = HisCache.LocalCachedQuery<CachedDepartment>.New().Query();

            // Turning jx_map into a list of pairs lets a value be mapped back to its key. If
            // several keys share a value, the first pair in enumeration order wins.
            var dosfrom = jx_map.ToList();

            foreach (dynamic item in rows)
            {
                IDictionary<string, object> _item = (IDictionary<string, object>)item;

                // A null deptcode is looked up as an empty string. The result replaces the local
                // id, so the cache match below compares against the converted code.
                _item["deptcode"] = HisUtils.FindDeptYBCodeById(_item["deptcode"]?.ToString() ?? "");


            var dfee = dic_fee.Find(x => x.DeptCode.ToString() == _item["deptcode"].ToString());

            if (dfee != null)
                {
                    _item["feedetailcatg_code"] = dfee.NhCode;
                    _item["feedetailcatg_name"] = dfee.NhName;
                }
                var drug = _item["drug_dosform"]?.ToString();

                // ContainsValue ensures the Find below succeeds. An empty or unmatched form sets
                // form "21" and dkwd_code "1" together.
                if (!string.IsNullOrEmpty(drug) && jx_map.ContainsValue(drug))
                {
                    var ba = dosfrom.Find(x => x.Value == drug);

                    _item["drug_dosform"] = ba.Key;
                }
                else
                {
                    _item["drug_dosform"] = "21";
                    _item["dkwd_code"] = "1";
                }

                var jgb = _item["siprice"]?.ToString();

                // The value that gei_yao maps to is also the key read from gei_yao_dict for
                // labscope_sets.
                if (!string.IsNullOrEmpty(jgb) && gei_yao.ContainsKey(jgb))
                {
                    _item["siprice"] = gei_yao[jgb];
                    _item["labscope_sets"] = gei_yao_dict[gei_yao[jgb]];

                }
                else
                {
                    _item["siprice"] = "69.55";
                    _item["labscope_sets"] = "无需检测";
                }

                if (string.IsNullOrEmpty(_item["diffplcecode"]?.ToString()))
                {
                    _item["diffplcecode"] = "01";
                }

                // treatitemtype is written only when the type is mapped; otherwise the row keeps
                // whatever it had.
                if (_item["drord_item_type"] != null && drord_item_type_map.ContainsKey(_item["drord_item_type"].ToString()))
                {
                    _item["treatitemtype"] = drord_item_type_map[_item["drord_item_type"].ToString()];
                }

                if (string.IsNullOrEmpty(_item["usemthd_code"]?.ToString()))
                {
                    _item["usemthd_code"] = "01";
                }
            }

            return new Dictionary<string, object>() { ["Rows"] = rows };
        }
    }
}
