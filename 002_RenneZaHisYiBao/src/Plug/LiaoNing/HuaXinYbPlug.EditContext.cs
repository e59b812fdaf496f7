/*
 * Nested helpers of HuaXinYbPlug that serve its edit dialogs. EditContext sends the institution
 * type plus a name and/or code to a service and puts the annotated result list on the view model.
 * EditFormHandler has the dialog's model fill a dynamic payload through a cached runtime-bound
 * call, then passes it to OnZhuanYuanBeiAn through EditContext's shared parameter. The smaller
 * classes keep a picked key/value pair, copy a code/value pair onto a patient, rewrite a status
 * entry and attach a view to one data node.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Input;
using Microsoft.CSharp.RuntimeBinder;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using BribeFen.TDataDriver;
using RenneZa.Api.V2;
using RenneZa.Common;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.Controls;
using RenneZa.His.Common;
using RenneZa.His.Models.Db;
using RenneZa.His.YiBao.Exceptions;
using RenneZa.His.YiBao.Interface;
using RenneZa.His.YiBao.Model;
using RenneZa.His.YiBao.Plug.LiaoNing.Fragments;
using RenneZa.His.YiBao.Service;

namespace RenneZa.His.YiBao.Plug.LiaoNing
{
    public partial class HuaXinYbPlug : YBBase
    {
        private sealed partial class DelegateCache
        {
            internal void CheckStatus(dynamic dp)
            {
                IDictionary<string, object> values = dp;
                // Equals is called on the looked-up string, so a null value in the dictionary
                // compares false instead of throwing.
                if (StringTable.StringLookup.Lookup(804).Equals(values[StringTable.StringLookup.Lookup(206966)]))
                {
                    values[StringTable.StringLookup.Lookup(212590)] = StringTable.StringLookup.Lookup(212580);
                }
            }
        }

        private sealed class BusinessPicker
        {
            public string businessType;
            public string businessInfo;
            public FragmentDialogWindow dialog;

            internal void SelectBusiness(object item)
            {
                if (item != null)
                {
                    // The unboxing cast throws InvalidCastException unless the item is exactly a
                    // KeyValuePair<string, string>.
                    KeyValuePair<string, string> pair = (KeyValuePair<string, string>)item;
                    businessType = pair.Key;
                    businessInfo = pair.Value;
                }
                // ResultOk runs even for a null item, so the dialog closes with businessType and
                // businessInfo unchanged, which are null if never set.
                dialog.ResultOk();
            }
        }

        private sealed class EditContext
        {
            public HuaXinYbPlug Owner;
            public YBCommandParameter parameter;

            internal void LoadHospitalInfo(EditHuaXinZhuanYuanBeiAnFgmVM vm)
            {
                try
                {
                    // The query needs at least one of name or code; the institution type is sent
                    // either way.
                    if (string.IsNullOrEmpty(vm.FIXMEDINS_NAME) && string.IsNullOrEmpty(vm.FIXMEDINS_CODE))
                    {
                        vm.ShowErrorMsg(StringTable.StringLookup.Lookup(401928), IconType.Error);
                        return;
                    }
                    Dictionary<string, object> input = new Dictionary<string, object>();
                    Dictionary<string, object> medins = new Dictionary<string, object>();
                    medins[StringTable.StringLookup.Lookup(127612)] = vm.FIXMEDINS_TYPE;
                    if (!string.IsNullOrEmpty(vm.FIXMEDINS_NAME))
                    {
                        medins[StringTable.StringLookup.Lookup(191982)] = vm.FIXMEDINS_NAME;
                    }
                    if (!string.IsNullOrEmpty(vm.FIXMEDINS_CODE))
                    {
                        medins[StringTable.StringLookup.Lookup(191950)] = vm.FIXMEDINS_CODE;
                    }
                    input[StringTable.StringLookup.Lookup(401978)] = medins;
                    YBException error = null;
                    string output = null;
                    string infno = StringTable.StringLookup.Lookup(127240);
                    // Errors come back as a returned YBException rather than being thrown, so the
                    // next step rethrows it to reach the catch block that shows the message.
                    error = CallService(Owner.context, infno, StringTable.StringLookup.Lookup(224024), input, ref output, "", false, "");
                    if (error != null)
                    {
                        throw error;
                    }
                    // If the response lacks the list key, Value<JArray> yields null and the
                    // foreach throws, which the catch below turns into an error message.
                    JArray list = JsonConvert.DeserializeObject<JObject>(output).Value<JArray>(StringTable.StringLookup.Lookup(401978));
                    foreach (JToken item in list)
                    {
                        // Each row gains two extra fields, each holding GetFieldValueByKey applied
                        // to a field key and that row's own value for it.
                        item[StringTable.StringLookup.Lookup(402002)] = JToken.FromObject(GetFieldValueByKey(StringTable.StringLookup.Lookup(127612), item.Value<string>(StringTable.StringLookup.Lookup(127612))));
                        item[StringTable.StringLookup.Lookup(402044)] = JToken.FromObject(GetFieldValueByKey(StringTable.StringLookup.Lookup(133872), item.Value<string>(StringTable.StringLookup.Lookup(133872))));
                    }
                    // The list is assigned only when every step succeeded; on any error the
                    // previous MEDINSINFO stays as it was.
                    vm.MEDINSINFO = list;
                }
                catch (Exception ex)
                {
                    vm.ShowErrorMsg(StringTable.StringLookup.Lookup(402072) + ex.Message, IconType.Error);
                }
            }
        }

        private sealed class EditFormHandler
        {
            public EditHuaXinZhuanYuanBeiAnFgm Dialog;
            public EditContext Loader;

            internal void BuildParameters(EditHuaXinZhuanYuanBeiAnFgmVM vm)
            {
                // An ExpandoObject seen as a dictionary lets keys be set by string while later
                // code can still read it dynamically.
                IDictionary<string, object> data = new ExpandoObject();
                data[StringTable.StringLookup.Lookup(210812)] = "";
                // The call site is built on first use and then reused from the static cache, so
                // the member name is bound only once.
                if (CallSiteCache.SetFormFieldSite == null)
                {
                    CallSiteCache.SetFormFieldSite = CallSite<Action<CallSite, EditHuaXinZhuanYuanBeiAnFgmVM, object>>.Create(
                        Microsoft.CSharp.RuntimeBinder.Binder.InvokeMember(
                            CSharpBinderFlags.ResultDiscarded,
                            StringTable.StringLookup.Lookup(402108),
                            null,
                            typeof(HuaXinYbPlug),
                            new[]
                            {
                                CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType, null),
                                CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)
                            }));
                }
                // The looked-up method is resolved at run time on Dialog.Model's actual type, with
                // the model typed at compile time and data passed as a dynamic argument; the
                // result is discarded.
                CallSiteCache.SetFormFieldSite.Target(CallSiteCache.SetFormFieldSite, Dialog.Model, data);
                // Data must be stored on the shared parameter before OnZhuanYuanBeiAn runs, since
                // that call receives only the parameter.
                Loader.parameter.Data = data;
                Loader.Owner.OnZhuanYuanBeiAn(Loader.parameter);
            }
        }

        private sealed class PatientFieldMapper
        {
            public YBZhuYuanPatient patient;

            internal void MapPatientField(YbTyScxx p)
            {
                // The patient indexer is keyed by the item's code, so a later item with the same
                // code overwrites the earlier value.
                patient[p.Code] = p.ValueCode;
            }
        }

        private sealed class ContentNodeBinder
        {
            public EditWork3101Fgm Fragment;

            internal void BindContent(DataNode node, object view)
            {
                // Only the node whose Id matches the looked-up string binds its view; all other
                // nodes are ignored.
                if (StringTable.StringLookup.Lookup(191184).Equals(node.Id))
                {
                    Fragment.data.Content = view;
                }
            }
        }

        private sealed partial class NursingRecordData
        {
            public List<Dictionary<string, object>> data;
        }
    }
}
