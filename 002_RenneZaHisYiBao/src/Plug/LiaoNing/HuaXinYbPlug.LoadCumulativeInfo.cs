/*
 * Fetches several record lists for the selected patient from a remote service and stores them on
 * the read-card view model, and tests items against the current insure type through runtime
 * binding. Each Load method follows one path: build a string dictionary with the BASEINFO value
 * plus its own filters, wrap it in a second dictionary, pass it to CallService with the shared
 * context and the patient's CenterCode, pull one array out of the JSON reply, turn it into objects
 * with DynamicUtil.ParseJsonArray, post-process them, and assign the list to a view-model
 * property. A missing array becomes an empty list. YBException passes through unchanged, and any
 * other exception is recorded on the shared context and rethrown as a YBException.
 */
using Microsoft.CSharp.RuntimeBinder;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using RenneZa.Common.Util;
using RenneZa.Controls;
using RenneZa.His.YiBao.Exceptions;
using RenneZa.His.YiBao.Interface;
using RenneZa.His.YiBao.Model;
using RenneZa.His.YiBao.Plug.LiaoNing.Fragments;
 

namespace RenneZa.His.YiBao.Plug.LiaoNing
{
    public partial class HuaXinYbPlug : YBBase
    {
        /// <summary>
        /// Call sites are built on first use in IsMatchingInsureType and kept in static fields, so
        /// every instance reuses them; this one converts the comparison result to bool.
        /// </summary>
        private static CallSite<Func<CallSite, object, bool>> insureTypeResultSite;
        /// <summary>
        /// Invokes a member by name on this plugin with the insure type string and the item's
        /// dynamic value.
        /// </summary>
        private static CallSite<Func<CallSite, HuaXinYbPlug, string, object, object>> insureTypeCompareSite;
        /// <summary>
        /// Reads one member from the item through the dynamic binder.
        /// </summary>
        private static CallSite<Func<CallSite, object, object>> insureTypeValueSite;

        /// <summary>
        /// Loads the cumulative records into CUMINFO, sorted, with a derived field added to each
        /// item before parsing.
        /// </summary>
        private void LoadCumulativeInfo(HuaXinReadCardFgmVM vm)
        {
            try
            {
                var req = new Dictionary<string, string>();
                req[StringTable.StringLookup.Lookup(193098)] = vm.BASEINFO.Value<string>(StringTable.StringLookup.Lookup(193098));
                // The month key is only added when CUM_YM has a value, so an unset month leaves
                // the key out of the request instead of sending null.
                if (vm.CUM_YM.HasValue) req[StringTable.StringLookup.Lookup(216150)] = vm.CUM_YM.HasValue ? vm.CUM_YM.Value.ToString(StringTable.StringLookup.Lookup(216166)) : null;
                var bizParam = new Dictionary<string, object>();
                bizParam[StringTable.StringLookup.Lookup(191184)] = req;
                YBException exception = null;
                string resultStr = null;
                var service = StringTable.StringLookup.Lookup(810);
                // CallService reports failure by returning an exception rather than throwing, and
                // fills resultStr through the ref argument.
                exception = CallService(context, service, StringTable.StringLookup.Lookup(202488), bizParam, ref resultStr, vm.SelectedPatient.CenterCode);
                if (exception != null)
                {
                    // Thrown inside the try so the catch (YBException) clause rethrows it
                    // unchanged, without a second wrap.
                    throw exception;
                }

                // If the reply lacks the array key, Value<JArray> gives null. A null or unparsable
                // resultStr fails here and is wrapped by the general catch.
                var result = JsonConvert.DeserializeObject<JObject>(resultStr).Value<JArray>(StringTable.StringLookup.Lookup(202508));
                // A null result falls back to an empty array, so the loop simply runs zero times.
                foreach (JToken item in result ?? new JArray())
                {
                    // Writes into the JSON tokens before parsing, so the field from
                    // GetFieldValueByKey is present in the parsed objects. An existing field of
                    // that name is overwritten.
                    item[StringTable.StringLookup.Lookup(192858)] = JToken.FromObject(GetFieldValueByKey(StringTable.StringLookup.Lookup(131102), item.Value<string>(StringTable.StringLookup.Lookup(131102))));
                }

                var list = DynamicUtil.ParseJsonArray(result);

                // A null list becomes an empty list, so CUMINFO is never left null after a
                // successful call.
                if (list == null)
                {
                    vm.CUMINFO = new System.Collections.Generic.List<object>();
                }
                else
                {
                    // Items are ordered by the key from ReadMember and copied into a new
                    // List<object>.
                    vm.CUMINFO = new System.Collections.Generic.List<object>(list.OrderBy(DelegateCache.Instance.ReadMember));
                }
            }
            catch (YBException)
            {
                // Rethrown as is, so a YBException keeps its own context and is not wrapped again
                // below.
                throw;
            }
            catch (Exception ex)
            {
                // The original exception is stored on the shared context before wrapping, so
                // callers can reach it through the context as well as through the message.
                context.Exception = ex;
                throw new YBException(ex.Message, context);
            }
        }
        /// <summary>
        /// Loads fee details into FEEDETAIL5205 for the 5205 date range. It follows the same
        /// request-and-parse path as LoadCumulativeInfo, but passes the items to ApplyFieldValueMap
        /// instead of sorting them.
        /// </summary>
        void LoadFeeDetails(HuaXinReadCardFgmVM vm)
        {
            try
            {
                var req = new Dictionary<string, string>();
                req[StringTable.StringLookup.Lookup(193098)] = vm.BASEINFO.Value<string>(StringTable.StringLookup.Lookup(193098));
                // Unlike the month filter above, both range ends are always sent, as null when
                // unset, formatted with DateTimeFormat.
                req[StringTable.StringLookup.Lookup(192678)] = vm.BEGNTIME_5205 == null ? null : vm.BEGNTIME_5205.Value.ToString(DateTimeFormat);
                req[StringTable.StringLookup.Lookup(193182)] = vm.ENDTIME_5205 == null ? null : vm.ENDTIME_5205.Value.ToString(DateTimeFormat);
                var bizParam = new Dictionary<string, object>();
                bizParam[StringTable.StringLookup.Lookup(191184)] = req;
                YBException exception = null;
                string resultStr = null;
                var service = StringTable.StringLookup.Lookup(212458);
                exception = CallService(context, service, StringTable.StringLookup.Lookup(212470), bizParam, ref resultStr, vm.SelectedPatient.CenterCode);
                if (exception != null)
                {
                    throw exception;
                }

                // The reply array is read under a key that differs from the one LoadCumulativeInfo
                // uses.
                var result = JsonConvert.DeserializeObject<JObject>(resultStr).Value<JArray>(StringTable.StringLookup.Lookup(195442));
                var list = DynamicUtil.ParseJsonArray(result);
                // Each parsed item is passed to ApplyFieldValueMap in place. The null-conditional
                // call skips this when no array came back.
                list?.ForEach(DelegateCache.Instance.ApplyFieldValueMap);
                // Falls back to an empty list when the reply had no array.
                vm.FEEDETAIL5205 = list ?? new System.Collections.Generic.List<object>();
            }
            catch (YBException)
            {
                throw;
            }
            catch (Exception ex)
            {
                context.Exception = ex;
                throw new YBException(ex.Message, context);
            }
        }
        /// <summary>
        /// Loads PSNFIXMEDIN. Alongside the BASEINFO value it sends BIZ_APPY_TYPE as it stands,
        /// even when it is null.
        /// </summary>
        void LoadPsnFixMedIn(HuaXinReadCardFgmVM vm)
        {
            try
            {
                var req = new Dictionary<string, string>();
                req[StringTable.StringLookup.Lookup(193098)] = vm.BASEINFO.Value<string>(StringTable.StringLookup.Lookup(193098));
                // No null check: a null BIZ_APPY_TYPE is sent as a null value under this key.
                req[StringTable.StringLookup.Lookup(132796)] = vm.BIZ_APPY_TYPE;
                var bizParam = new Dictionary<string, object>();
                bizParam[StringTable.StringLookup.Lookup(191184)] = req;
                YBException exception = null;
                string resultStr = null;
                var service = StringTable.StringLookup.Lookup(216182);
                exception = CallService(context, service, StringTable.StringLookup.Lookup(216194), bizParam, ref resultStr, vm.SelectedPatient.CenterCode);
                if (exception != null)
                {
                    throw exception;
                }

                var result = JsonConvert.DeserializeObject<JObject>(resultStr).Value<JArray>(StringTable.StringLookup.Lookup(216214));
                var list = DynamicUtil.ParseJsonArray(result);
                list?.ForEach(DelegateCache.Instance.ApplyFieldValueMap);
                vm.PSNFIXMEDIN = list ?? new System.Collections.Generic.List<object>();
            }
            catch (YBException)
            {
                throw;
            }
            catch (Exception ex)
            {
                context.Exception = ex;
                throw new YBException(ex.Message, context);
            }
        }
        /// <summary>
        /// Loads DATA5303 for the 5303 date range, with the same null handling for unset range
        /// ends.
        /// </summary>
        void LoadData5303(HuaXinReadCardFgmVM vm)
        {
            try
            {
                var req = new Dictionary<string, string>();
                req[StringTable.StringLookup.Lookup(193098)] = vm.BASEINFO.Value<string>(StringTable.StringLookup.Lookup(193098));
                req[StringTable.StringLookup.Lookup(192678)] = vm.BEGNTIME_5303 == null ? null : vm.BEGNTIME_5303.Value.ToString(DateTimeFormat);
                req[StringTable.StringLookup.Lookup(193182)] = vm.ENDTIME_5303 == null ? null : vm.ENDTIME_5303.Value.ToString(DateTimeFormat);
                var bizParam = new Dictionary<string, object>();
                bizParam[StringTable.StringLookup.Lookup(191184)] = req;
                YBException exception = null;
                string resultStr = null;
                var service = StringTable.StringLookup.Lookup(216240);
                exception = CallService(context, service, StringTable.StringLookup.Lookup(216252), bizParam, ref resultStr, vm.SelectedPatient.CenterCode);
                if (exception != null)
                {
                    throw exception;
                }

                // The reply array is read under the same key that wraps the request parameters.
                var result = JsonConvert.DeserializeObject<JObject>(resultStr).Value<JArray>(StringTable.StringLookup.Lookup(191184));
                var list = DynamicUtil.ParseJsonArray(result);
                list?.ForEach(DelegateCache.Instance.ApplyFieldValueMap);
                vm.DATA5303 = list ?? new System.Collections.Generic.List<object>();
            }
            catch (YBException)
            {
                throw;
            }
            catch (Exception ex)
            {
                context.Exception = ex;
                throw new YBException(ex.Message, context);
            }
        }
        /// <summary>
        /// Loads REFMEDIN for the 5304 date range and post-processes the items with
        /// ApplyFieldValueMap.
        /// </summary>
        void LoadRefMedIn(HuaXinReadCardFgmVM vm)
        {
            try
            {
                var req = new Dictionary<string, string>();
                req[StringTable.StringLookup.Lookup(193098)] = vm.BASEINFO.Value<string>(StringTable.StringLookup.Lookup(193098));
                req[StringTable.StringLookup.Lookup(192678)] = vm.BEGNTIME_5304 == null ? null : vm.BEGNTIME_5304.Value.ToString(DateTimeFormat);
                req[StringTable.StringLookup.Lookup(193182)] = vm.ENDTIME_5304 == null ? null : vm.ENDTIME_5304.Value.ToString(DateTimeFormat);
                var bizParam = new Dictionary<string, object>();
                bizParam[StringTable.StringLookup.Lookup(191184)] = req;
                YBException exception = null;
                string resultStr = null;
                var service = StringTable.StringLookup.Lookup(216268);
                exception = CallService(context, service, StringTable.StringLookup.Lookup(216280), bizParam, ref resultStr, vm.SelectedPatient.CenterCode);
                if (exception != null)
                {
                    throw exception;
                }

                // If this key is missing, the list stays null and REFMEDIN is set to an empty list
                // below.
                var result = JsonConvert.DeserializeObject<JObject>(resultStr).Value<JArray>(StringTable.StringLookup.Lookup(216296));
                var list = DynamicUtil.ParseJsonArray(result);
                list?.ForEach(DelegateCache.Instance.ApplyFieldValueMap);
                vm.REFMEDIN = list ?? new System.Collections.Generic.List<object>();
            }
            catch (YBException)
            {
                throw;
            }
            catch (Exception ex)
            {
                context.Exception = ex;
                throw new YBException(ex.Message, context);
            }
        }
        /// <summary>
        /// Decides through runtime binding whether a dynamic item matches
        /// DuiZhangViewModel.InsureType. It reads a member from the item, calls a named member of
        /// this plugin with the insure type and that value, and converts the answer to bool.
        /// </summary>
        private bool IsMatchingInsureType(object item)
        {
            // Each site is created once and cached for later calls; the checks run in the same
            // order every call.
            if (insureTypeResultSite == null)
            {
                insureTypeResultSite = CallSite<Func<CallSite, object, bool>>.Create(Binder.Convert(CSharpBinderFlags.None, typeof(bool), typeof(HuaXinYbPlug)));
            }
            if (insureTypeCompareSite == null)
            {
                // The first two arguments bind with their compile-time types (this plugin and
                // string), and only the item value is resolved at run time.
                insureTypeCompareSite = CallSite<Func<CallSite, HuaXinYbPlug, string, object, object>>.Create(Binder.InvokeMember(CSharpBinderFlags.InvokeSimpleName, StringTable.StringLookup.Lookup(212564), null, typeof(HuaXinYbPlug), new[]
                {
                    CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType, null),
                    CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType, null),
                    CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)
                }));
            }
            // The insure type is read fresh on each call, so a change to
            // DuiZhangViewModel.InsureType takes effect on the next match.
            var insureType = DuiZhangViewModel.InsureType;
            if (insureTypeValueSite == null)
            {
                insureTypeValueSite = CallSite<Func<CallSite, object, object>>.Create(Binder.GetMember(CSharpBinderFlags.None, StringTable.StringLookup.Lookup(216316), typeof(HuaXinYbPlug), new[]
                {
                    CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)
                }));
            }
            // A missing member on the item, or a failed call or bool conversion, raises a runtime
            // binder exception here, and this method does not catch it.
            var value = insureTypeValueSite.Target(insureTypeValueSite, item);
            var matched = insureTypeCompareSite.Target(insureTypeCompareSite, this, insureType, value);
            // The call site converts the dynamic comparison result to bool, so the member invoked
            // above must return something that converts to bool.
            return insureTypeResultSite.Target(insureTypeResultSite, matched);
        }
    }
}
