/*
 * These are helper types nested in the Guizhou medical-insurance plug. They hand data between the
 * edit screens and that plug, calling members by name at run time. EditDialogContext fills an
 * expando object through the edit model, stores it on the shared parameter and raises the transfer
 * notification. The smaller holders copy coded values, views or normalized records into fields
 * that callers set beforehand. NamedMemberCalls binds each by-name call against GzOrgYbPlug, so
 * its accessibility rules apply.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Runtime.CompilerServices;
using Microsoft.CSharp.RuntimeBinder;
using BribeFen.TDataDriver;
using RenneZa.His.Models.Db;
using RenneZa.His.YiBao.Interface;
using RenneZa.His.YiBao.Model;
using RenneZa.His.YiBao.Plug.GuiZhou.GzOrg.Fragments;

namespace RenneZa.His.YiBao.Plug.GuiZhou
{
    /// <summary>
    /// 贵州省医保插件
    /// </summary>
    public partial class GzOrgYbPlug : YBBase
    {
        /// <summary>
        /// 转院备案
        /// </summary>
        private sealed partial class EditDialogContext
        {
            internal void BuildAndNotify(EditGzOrgZhuanYuanBeiAnFgmVM vm)
            {
                // The key is written with an empty value before the model method runs, so the
                // entry exists even if the model leaves it alone.
                var result = new ExpandoObject();
                ((IDictionary<string, object>)result)[StringTable.StringLookup.Lookup(210812)] = "";
                NamedMemberCalls.InvokeAction(EditFragment.Model, StringTable.StringLookup.Lookup(402108), result);
                // The parameter data is set before OnZhuanYuanBeiAn runs, so the handler reads the
                // object the model just filled.
                Context.parameter.Data = result;
                Context.Plug.OnZhuanYuanBeiAn(Context.parameter);
            }
        }

        private sealed class PatientFieldSetter
        {
            public YBZhuYuanPatient patient;

            internal void SetPatientField(YbTyScxx p)
            {
                // Each call writes one entry through the patient's indexer, keyed by the item's
                // code, and overwrites any earlier value under that code.
                patient[p.Code] = p.ValueCode;
            }
        }

        private sealed class ContentUpdater
        {
            public EditWork3101Fgm fragment;

            internal void SetContentView(DataNode node, object view)
            {
                // Views for any other node id are ignored, so the fragment's content changes only
                // for this one node.
                if (StringTable.StringLookup.Lookup(191184).Equals(node.Id))
                {
                    fragment.data.Content = view;
                }
            }
        }

        private sealed class NursingRecordHolder
        {
            public List<Dictionary<string, object>> data;

            internal void AddRecord(object n)
            {
                var fields = (IDictionary<string, object>)n;
                var field = StringTable.StringLookup.Lookup(402128);
                // A static string method, chosen by name, is called with the raw field value, and
                // its result is negated; the code after this relies on that result being a bool.
                dynamic filled = !(dynamic)NamedMemberCalls.InvokeStatic(typeof(string), StringTable.StringLookup.Lookup(199342), fields[field]);
                if (filled && (dynamic)NamedMemberCalls.Invoke(fields[field], StringTable.StringLookup.Lookup(234472), StringTable.StringLookup.Lookup(254494)))
                {
                    // For a value such as "a/b", the field becomes "b" and the second key gets
                    // "a"; the index on parts[1] needs at least one '/'.
                    dynamic parts = NamedMemberCalls.Invoke(fields[field], StringTable.StringLookup.Lookup(311352), '/');
                    fields[field] = parts[1];
                    fields[StringTable.StringLookup.Lookup(402156)] = parts[0];
                }

                var record = new Dictionary<string, object>();
                foreach (var pair in fields)
                {
                    // Keys are lowercased, so source keys that differ only in case collapse into
                    // one entry and the last one wins.
                    record[pair.Key.ToLower()] = pair.Value;
                }
                // The lookup runs on the lowercased copy, so the source key must exist in
                // lowercase form or the indexer throws.
                record[StringTable.StringLookup.Lookup(402176)] = record[StringTable.StringLookup.Lookup(402208)];
                record[StringTable.StringLookup.Lookup(402220)] = StringTable.StringLookup.Lookup(128900);
                record[StringTable.StringLookup.Lookup(402228)] = StringTable.StringLookup.Lookup(128974);
                data.Add(record);
            }
        }

        private sealed partial class PatientListHolder
        {
            public List<object> ybPatients;
        }

        /// <summary>
        /// 按名称动态调用成员
        /// </summary>
        private static class NamedMemberCalls
        {
            /// <summary>
            /// The first entry describes the call target and the second the single argument; the
            /// caller chooses the target's flags.
            /// </summary>
            private static CSharpArgumentInfo[] Arguments(CSharpArgumentInfoFlags targetFlags)
            {
                return new[]
                {
                    CSharpArgumentInfo.Create(targetFlags, null),
                    CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)
                };
            }

            public static void InvokeAction(object target, string name, object argument)
            {
                // ResultDiscarded lets the site bind to void members; a new call site is created
                // on every call.
                var site = CallSite<Action<CallSite, object, object>>.Create(
                    Binder.InvokeMember(CSharpBinderFlags.ResultDiscarded, name, null, typeof(GzOrgYbPlug), Arguments(CSharpArgumentInfoFlags.None)));
                site.Target(site, target, argument);
            }

            public static object Invoke(object target, string name, object argument)
            {
                var site = CallSite<Func<CallSite, object, object, object>>.Create(
                    Binder.InvokeMember(CSharpBinderFlags.None, name, null, typeof(GzOrgYbPlug), Arguments(CSharpArgumentInfoFlags.None)));
                return site.Target(site, target, argument);
            }

            public static object InvokeStatic(Type type, string name, object argument)
            {
                // IsStaticType makes the binder treat the Type argument as the class whose static
                // member is called.
                var site = CallSite<Func<CallSite, Type, object, object>>.Create(
                    Binder.InvokeMember(CSharpBinderFlags.None, name, null, typeof(GzOrgYbPlug), Arguments(CSharpArgumentInfoFlags.UseCompileTimeType | CSharpArgumentInfoFlags.IsStaticType)));
                return site.Target(site, type, argument);
            }
        }
    }
}
