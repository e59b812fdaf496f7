/*
 * Queries medical institution info for the filing form and relays filled form data and row
 * conversions to the owning plug. LoadMedinsInfo checks the view model's search fields and calls
 * service 1201. It adds display text to each returned row and stores the rows on the view model,
 * showing any failure as an error message. The small holder classes carry a fragment, patient,
 * list or owner reference, so that their methods can later write into that shared object.
 */
using RenneZa.His.YiBao.Interface;
using RenneZa.His.YiBao.Model;
using System;
using System.Collections.Generic;
using RenneZa.His.YiBao.Exceptions;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Dynamic;
using RenneZa.His.YiBao.Plug.HeiLongJiang.Fragments;
using RenneZa.His.Models.Db;
using BribeFen.TDataDriver;

namespace RenneZa.His.YiBao.Plug.HeiLongJiang
{
    public partial class RaldaVioYbPlug : YBBase
    {
        private sealed partial class EditZhuanYuanBeiAnState
        {
            internal void LoadMedinsInfo(EditRaldaVioZhuanYuanBeiAnFgmVM vm)
            {
                try
                {
                    // At least a name or a code is required, because the type alone is not enough.
                    // Without one, an error is shown and no request is made, so MEDINSINFO keeps
                    // its old value.
                    if (String.IsNullOrEmpty(vm.FIXMEDINS_NAME) && String.IsNullOrEmpty(vm.FIXMEDINS_CODE))
                    {
                        vm.ShowErrorMsg("请输入医疗机构编码或名称", RenneZa.Common.Constant.IconType.Error);
                        return;
                    }
                    var input = new Dictionary<string, object>();
                    var queryCondition_extParams = new Dictionary<string, object>();
                    // The type is always sent, even when it is empty. Name and code are added only
                    // when non-empty, so giving both filters on both.
                    queryCondition_extParams["fixmedins_type"] = vm.FIXMEDINS_TYPE;
                    if (!String.IsNullOrEmpty(vm.FIXMEDINS_NAME))
                    {
                        queryCondition_extParams["fixmedins_name"] = vm.FIXMEDINS_NAME;
                    }
                    if (!String.IsNullOrEmpty(vm.FIXMEDINS_CODE))
                    {
                        queryCondition_extParams["fixmedins_code"] = vm.FIXMEDINS_CODE;
                    }
                    input["data"] = queryCondition_extParams;
                    YBException ex = null;
                    string result = null;
                    string infno = "1201";
                    // CallService reports failure by returning an exception rather than throwing
                    // it, and passes the response text back through the ref result.
                    ex = CallService(Owner.context, infno, "定点医药机构信息查询", input, ref result, "", false, "");
                    if (ex != null)
                    {
                        // Rethrowing sends service errors to the same catch block as parse errors,
                        // so they are shown the same way.
                        throw ex;
                    }
                    JArray resultObj = JsonConvert.DeserializeObject<JObject>(result).Value<JArray>("data");
                    foreach (var n in resultObj)
                    {
                        // Each row is changed in place, getting a readable text next to each type
                        // code, before the array is assigned to the view model.
                        n["fixmedins_type_text"] = JToken.FromObject(GetFieldValueByKey("fixmedins_type", n.Value<string>("fixmedins_type")));
                        n["medins_type_text"] = JToken.FromObject(GetFieldValueByKey("medins_type", n.Value<string>("medins_type")));
                    }
                    vm.MEDINSINFO = resultObj;
                }
                catch (Exception e)
                {
                    vm.ShowErrorMsg("请求定点医药机构失败：" + e.Message, RenneZa.Common.Constant.IconType.Error);
                }
            }
        }

        private sealed class EditFragmentHolder
        {
            public EditRaldaVioZhuanYuanBeiAnFgm EditFragment;
            public EditZhuanYuanBeiAnState MedinsClosure;

            internal void NotifyZhuanYuanBeiAn(EditRaldaVioZhuanYuanBeiAnFgmVM vm)
            {
                dynamic d = new ExpandoObject();
                d.Content = "";
                // Content is preset so the member exists even when FillData leaves it unset.
                EditFragment.Model.FillData(d);
                // Data must be set before OnZhuanYuanBeiAn runs so the handler receives the filled
                // form values.
                MedinsClosure.parameter.Data = d;
                MedinsClosure.Owner.OnZhuanYuanBeiAn(MedinsClosure.parameter);
            }
        }

        private sealed class FlagPayload
        {
            public YBZhuYuanPatient patient;

            internal void SetPatientField(YbTyScxx p)
            {
                // The patient indexer is keyed by the code, so a repeated code overwrites the
                // earlier value.
                patient[p.Code] = p.ValueCode;
            }
        }

        private sealed class ContentNodeHandler
        {
            public EditWork3101Fgm EditFragment;

            internal void ApplyContentView(DataNode driver, object view)
            {
                // Views for any node other than "msgNode" are ignored.
                if ("msgNode".Equals(driver.Id))
                {
                    EditFragment.data.Content = view;
                }
            }
        }

        private sealed class NursingPayload
        {
            public List<Dictionary<string, object>> data;

            internal void ConvertRow(dynamic n)
            {
                // For example, "A01/Aspirin" becomes Name "Aspirin" and Code "A01". With more
                // slashes, as in "a/b/c", only the first two parts are used.
                if (!String.IsNullOrEmpty(n.Name) && n.Name.Contains("/"))
                {
                    var parts = n.Name.Split('/');
                    n.Name = parts[1];
                    n.Code = parts[0];
                }
                IDictionary<string, object> row = n;
                var item = new Dictionary<string, object>();
                foreach (var kv in row)
                {
                    // Keys are lowercased, so "Name" becomes "name". Keys that differ only in case
                    // collapse, and the later one wins.
                    item[kv.Key.ToLower()] = kv.Value;
                }
                // Each row must carry a Name member, or this lookup throws.
                item["title"] = item["name"];
                item["status"] = "1";
                item["type"] = "0";
                // data must already hold a list, because rows are appended to it.
                data.Add(item);
            }
        }

        private sealed partial class PatientBatch
        {
            public RaldaVioYbPlug Owner;
            public List<object> ybPatients;
        }
    }
}
