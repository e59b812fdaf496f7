/*
 * Loads the rows shown in RecList of InsuranceUploadViewModel asynchronously. When the dynamic
 * field order is null, RecList becomes a new empty list. Otherwise a query dictionary is built
 * from the hospital code, two members read from order and HisUtils.GetYbCode(), and sent to
 * FenlaZoApi.ListYbUploadCaiGouDetail; each returned row gets seven members set before RecList is
 * replaced. The struct's MoveNext runs in at most two passes split at that single await, keeping
 * its state and pending awaiter in fields between them, and reports success or failure through
 * Builder. Member names and dictionary keys come from StringTable.StringLookup, and the dynamic
 * operations in MoveNext use call sites cached lazily in static fields of BinderCallSites.
 */
#pragma warning disable 1591

namespace RenneZa.His.YiBao.Fragments
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Linq;
    using System.Linq.Expressions;
#pragma warning disable 8019
    using System.Runtime.CompilerServices;
    using System.Windows;
    using Microsoft.CSharp.RuntimeBinder;
    using RenneZa.Api.V2.His.Api;
    using RenneZa.Common;
    using RenneZa.Common.Fragments;
    using RenneZa.His.Common;
    using Binder = Microsoft.CSharp.RuntimeBinder.Binder;

    public partial class InsuranceUploadViewModel : ListViewModel<object>
    {
        private partial struct LoadDetailStateMachine : IAsyncStateMachine
        {
            /// <summary>
            /// Runs the method body up to the await, or resumes after it. The state field is 0 only
            /// while suspended on the detail query; every other value takes the first-pass branch.
            /// It ends at -2 after both success and failure.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            void IAsyncStateMachine.MoveNext()
            {
                // The state is copied into a local so this pass can branch on it while the field
                // is rewritten before suspending or on resume.
                int currentState = this.state;
                // Owner is the view model whose RecList this load replaces.
                InsuranceUploadViewModel viewModel = this.Owner;
                try
                {
                    // Set only when order is null. It makes the code after the branch skip reading
                    // the awaiter, which then holds no result.
                    bool cleared = false;
                    // On the first pass this is filled by the API call. On resume it is restored
                    // from aacr before GetResult is read.
                    TaskAwaiter<Renneza.Service.Client.Data.Paged<object>> awaiter = default(TaskAwaiter<Renneza.Service.Client.Data.Paged<object>>);
                    // Any state other than 0 means the query has not been started yet, so this
                    // branch decides between clearing and querying.
                    if (currentState != 0)
                    {
                        // Each call site is built once on first use and reused by later loads and
                        // later rows. This one turns a dynamic value into a bool through the
                        // IsTrue operator.
                        if (BinderCallSites.aabr == null)
                        {
                            BinderCallSites.aabr = CallSite<Func<CallSite, object, bool>>.Create(Binder.UnaryOperation(CSharpBinderFlags.None, ExpressionType.IsTrue, typeof(InsuranceUploadViewModel), new CSharpArgumentInfo[1] { CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null) }));
                        }
                        // Target and site are taken together because a call-site delegate is
                        // always invoked with its own site as the first argument.
                        Func<CallSite, object, bool> target = BinderCallSites.aabr.Target;
                        CallSite<Func<CallSite, object, bool>> p3 = BinderCallSites.aabr;
                        if (BinderCallSites.ConcatDictionaryValues == null)
                        {
                            // Compares order with a constant null at run time. Because order is
                            // dynamic, the comparison and its truth test both go through binders
                            // and not a plain reference check.
                            BinderCallSites.ConcatDictionaryValues = CallSite<Func<CallSite, object, object, object>>.Create(Binder.BinaryOperation(CSharpBinderFlags.None, ExpressionType.Equal, typeof(InsuranceUploadViewModel), new CSharpArgumentInfo[2]
                            {
                                CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null),
                                CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.Constant, null)
                            }));
                        }
                        // Example: with order null the comparison is true, so no query is made and
                        // the task completes with an empty list.
                        if (target(p3, BinderCallSites.ConcatDictionaryValues.Target(BinderCallSites.ConcatDictionaryValues, order, null)))
                        {
                            // A fresh empty list is assigned, not null, so a binding sees an empty
                            // table rather than a missing one.
                            viewModel.RecList = new List<object>();
                            cleared = true;
                        }
                        else
                        {
                            // The query parameters, keyed by strings from the string table.
                            // Dictionary.Add throws on a duplicate key, so the keys looked up for
                            // this dictionary must all differ.
                            Dictionary<string, object> dictionary = new Dictionary<string, object>();
                            // The hospital code is read from the shared His.his instance after
                            // casting it to His, so that object must already exist and be of that
                            // type.
                            dictionary.Add(StringTable.StringLookup.Lookup(254740), ((RenneZa.His.Common.His)RenneZa.His.Common.His.his).HospitalCode);
                            if (BinderCallSites.SetDictionaryNamedEntry == null)
                            {
                                // The method name comes from the string table and is bound at run
                                // time. The call passes the dictionary by its static type, a
                                // constant string key and a dynamic value, and its result is
                                // discarded.
                                BinderCallSites.SetDictionaryNamedEntry = CallSite<Action<CallSite, Dictionary<string, object>, string, object>>.Create(Binder.InvokeMember(CSharpBinderFlags.ResultDiscarded, StringTable.StringLookup.Lookup(199400), null, typeof(InsuranceUploadViewModel), new CSharpArgumentInfo[3]
                                {
                                    CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType, null),
                                    CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType | CSharpArgumentInfoFlags.Constant, null),
                                    CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)
                                }));
                            }
                            Action<CallSite, Dictionary<string, object>, string, object> target2 = BinderCallSites.SetDictionaryNamedEntry.Target;
                            CallSite<Action<CallSite, Dictionary<string, object>, string, object>> p4 = BinderCallSites.SetDictionaryNamedEntry;
                            Dictionary<string, object> arg = dictionary;
                            // Key for the first value copied from order.
                            string arg2 = StringTable.StringLookup.Lookup(289896);
                            if (BinderCallSites.aabs == null)
                            {
                                BinderCallSites.aabs = CallSite<Func<CallSite, object, object>>.Create(Binder.GetMember(CSharpBinderFlags.None, StringTable.StringLookup.Lookup(209280), typeof(InsuranceUploadViewModel), new CSharpArgumentInfo[1] { CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null) }));
                            }
                            // Reads a member of order by name through a getter site, then passes
                            // it as the value of the dynamically invoked call. If order lacks that
                            // member, a RuntimeBinderException is thrown and caught below.
                            target2(p4, arg, arg2, BinderCallSites.aabs.Target(BinderCallSites.aabs, order));
                            if (BinderCallSites.SetDictionaryNamedText == null)
                            {
                                BinderCallSites.SetDictionaryNamedText = CallSite<Action<CallSite, Dictionary<string, object>, string, object>>.Create(Binder.InvokeMember(CSharpBinderFlags.ResultDiscarded, StringTable.StringLookup.Lookup(199400), null, typeof(InsuranceUploadViewModel), new CSharpArgumentInfo[3]
                                {
                                    CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType, null),
                                    CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType | CSharpArgumentInfoFlags.Constant, null),
                                    CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)
                                }));
                            }
                            Action<CallSite, Dictionary<string, object>, string, object> target3 = BinderCallSites.SetDictionaryNamedText.Target;
                            CallSite<Action<CallSite, Dictionary<string, object>, string, object>> p5 = BinderCallSites.SetDictionaryNamedText;
                            Dictionary<string, object> arg3 = dictionary;
                            string arg4 = StringTable.StringLookup.Lookup(410798);
                            if (BinderCallSites.GetDictionaryNamed == null)
                            {
                                BinderCallSites.GetDictionaryNamed = CallSite<Func<CallSite, object, object>>.Create(Binder.GetMember(CSharpBinderFlags.None, StringTable.StringLookup.Lookup(409742), typeof(InsuranceUploadViewModel), new CSharpArgumentInfo[1] { CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null) }));
                            }
                            // Same pattern as above with a second key and a second member of
                            // order. The two sites are kept separately even though they are built
                            // with the same binder arguments.
                            target3(p5, arg3, arg4, BinderCallSites.GetDictionaryNamed.Target(BinderCallSites.GetDictionaryNamed, order));
                            // The last parameter comes from HisUtils.GetYbCode() and is added with
                            // a statically typed Add.
                            dictionary.Add(StringTable.StringLookup.Lookup(410814), HisUtils.GetYbCode());
                            // The query is started with the fixed arguments 99999 and 0 beside the
                            // dictionary. Its awaiter is taken at once so a completed task can
                            // continue without suspending.
                            awaiter = FenlaZoApi.ListYbUploadCaiGouDetail(dictionary, 99999, 0).GetAwaiter();
                            // If the task already finished, control falls straight through to
                            // reading the result in this same pass.
                            if (!awaiter.IsCompleted)
                            {
                                int value = 0;
                                currentState = value;
                                this.state = value;
                                aacr = awaiter;
                                // State 0 and the awaiter are stored before scheduling, because
                                // the continuation may run MoveNext on another thread right away.
                                // ref this lets the builder move the struct to the heap so those
                                // fields survive the return.
                                Builder.AwaitUnsafeOnCompleted(ref awaiter, ref this);
                                return;
                            }
                        }
                    }
                    else
                    {
                        // Resume path: the awaiter saved before suspending is taken back.
                        awaiter = aacr;
                        // The field is reset to default so the finished task is no longer
                        // referenced by the state machine.
                        aacr = default(TaskAwaiter<Renneza.Service.Client.Data.Paged<object>>);
                        int value = -1;
                        currentState = value;
                        this.state = value;
                    }
                    // Skipped only when order was null. In both other paths the awaiter holds a
                    // completed query.
                    if (!cleared)
                    {
                        // GetResult rethrows any failure of the query, which the catch below turns
                        // into a faulted task.
                        List<object> dataList = awaiter.GetResult().DataList;
                        // A null or empty DataList skips the row loop but still reaches the
                        // assignment below.
                        if (dataList != null && dataList.Any())
                        {
                            // Every row is modified in place through dynamic member setters.
                            // Values are either copied from order, the same for all rows, or read
                            // from the row itself.
                            foreach (object item in dataList)
                            {
                                // Setter sites take the target and the value as dynamic arguments
                                // and return the assigned value, which is ignored.
                                if (BinderCallSites.CombineDictionaryValues == null)
                                {
                                    BinderCallSites.CombineDictionaryValues = CallSite<Func<CallSite, object, object, object>>.Create(Binder.SetMember(CSharpBinderFlags.None, StringTable.StringLookup.Lookup(409812), typeof(InsuranceUploadViewModel), new CSharpArgumentInfo[2]
                                    {
                                        CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null),
                                        CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)
                                    }));
                                }
                                Func<CallSite, object, object, object> target4 = BinderCallSites.CombineDictionaryValues.Target;
                                CallSite<Func<CallSite, object, object, object>> p6 = BinderCallSites.CombineDictionaryValues;
                                object obj = item;
                                if (BinderCallSites.GetDictionaryNamedValue == null)
                                {
                                    BinderCallSites.GetDictionaryNamedValue = CallSite<Func<CallSite, object, object>>.Create(Binder.GetMember(CSharpBinderFlags.None, StringTable.StringLookup.Lookup(411066), typeof(InsuranceUploadViewModel), new CSharpArgumentInfo[1] { CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null) }));
                                }
                                // Copies a member of order onto the row, so every row gets the
                                // same value. Example: three rows each get the one value read from
                                // order.
                                target4(p6, obj, BinderCallSites.GetDictionaryNamedValue.Target(BinderCallSites.GetDictionaryNamedValue, order));
                                if (BinderCallSites.CombineDictionaryKeys == null)
                                {
                                    BinderCallSites.CombineDictionaryKeys = CallSite<Func<CallSite, object, object, object>>.Create(Binder.SetMember(CSharpBinderFlags.None, StringTable.StringLookup.Lookup(409854), typeof(InsuranceUploadViewModel), new CSharpArgumentInfo[2]
                                    {
                                        CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null),
                                        CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)
                                    }));
                                }
                                Func<CallSite, object, object, object> target5 = BinderCallSites.CombineDictionaryKeys.Target;
                                CallSite<Func<CallSite, object, object, object>> p7 = BinderCallSites.CombineDictionaryKeys;
                                object obj2 = item;
                                if (BinderCallSites.aaby == null)
                                {
                                    BinderCallSites.aaby = CallSite<Func<CallSite, object, object>>.Create(Binder.GetMember(CSharpBinderFlags.None, StringTable.StringLookup.Lookup(411090), typeof(InsuranceUploadViewModel), new CSharpArgumentInfo[1] { CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null) }));
                                }
                                // A second member of order copied onto every row under its own
                                // name from the string table.
                                target5(p7, obj2, BinderCallSites.aaby.Target(BinderCallSites.aaby, order));
                                if (BinderCallSites.CombineDictionaryRemainder == null)
                                {
                                    BinderCallSites.CombineDictionaryRemainder = CallSite<Func<CallSite, object, object, object>>.Create(Binder.SetMember(CSharpBinderFlags.None, StringTable.StringLookup.Lookup(409190), typeof(InsuranceUploadViewModel), new CSharpArgumentInfo[2]
                                    {
                                        CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null),
                                        CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)
                                    }));
                                }
                                Func<CallSite, object, object, object> target6 = BinderCallSites.CombineDictionaryRemainder.Target;
                                CallSite<Func<CallSite, object, object, object>> p8 = BinderCallSites.CombineDictionaryRemainder;
                                object obj3 = item;
                                if (BinderCallSites.aaca == null)
                                {
                                    BinderCallSites.aaca = CallSite<Func<CallSite, object, object>>.Create(Binder.GetMember(CSharpBinderFlags.None, StringTable.StringLookup.Lookup(409190), typeof(InsuranceUploadViewModel), new CSharpArgumentInfo[1] { CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null) }));
                                }
                                // Getter and setter use the same string-table entry, so the row
                                // receives order's member under the same name.
                                target6(p8, obj3, BinderCallSites.aaca.Target(BinderCallSites.aaca, order));
                                if (BinderCallSites.CombineDictionaryAmount == null)
                                {
                                    BinderCallSites.CombineDictionaryAmount = CallSite<Func<CallSite, object, object, object>>.Create(Binder.SetMember(CSharpBinderFlags.None, StringTable.StringLookup.Lookup(270252), typeof(InsuranceUploadViewModel), new CSharpArgumentInfo[2]
                                    {
                                        CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null),
                                        CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)
                                    }));
                                }
                                Func<CallSite, object, object, object> target7 = BinderCallSites.CombineDictionaryAmount.Target;
                                CallSite<Func<CallSite, object, object, object>> p9 = BinderCallSites.CombineDictionaryAmount;
                                object obj4 = item;
                                if (BinderCallSites.GetDictionaryAmount == null)
                                {
                                    BinderCallSites.GetDictionaryAmount = CallSite<Func<CallSite, object, object>>.Create(Binder.GetMember(CSharpBinderFlags.None, StringTable.StringLookup.Lookup(410038), typeof(InsuranceUploadViewModel), new CSharpArgumentInfo[1] { CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null) }));
                                }
                                // From here the source object is the row itself, not order. A
                                // member of the row is read and written back to the row under
                                // another string-table name.
                                target7(p9, obj4, BinderCallSites.GetDictionaryAmount.Target(BinderCallSites.GetDictionaryAmount, item));
                                if (BinderCallSites.CombineDictionaryCount == null)
                                {
                                    BinderCallSites.CombineDictionaryCount = CallSite<Func<CallSite, object, object, object>>.Create(Binder.SetMember(CSharpBinderFlags.None, StringTable.StringLookup.Lookup(270242), typeof(InsuranceUploadViewModel), new CSharpArgumentInfo[2]
                                    {
                                        CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null),
                                        CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)
                                    }));
                                }
                                Func<CallSite, object, object, object> target8 = BinderCallSites.CombineDictionaryCount.Target;
                                CallSite<Func<CallSite, object, object, object>> p10 = BinderCallSites.CombineDictionaryCount;
                                object obj5 = item;
                                if (BinderCallSites.aace == null)
                                {
                                    BinderCallSites.aace = CallSite<Func<CallSite, object, object>>.Create(Binder.GetMember(CSharpBinderFlags.None, StringTable.StringLookup.Lookup(410100), typeof(InsuranceUploadViewModel), new CSharpArgumentInfo[1] { CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null) }));
                                }
                                // Another member of the row is read and stored on the same row
                                // under a separate name.
                                target8(p10, obj5, BinderCallSites.aace.Target(BinderCallSites.aace, item));
                                if (BinderCallSites.aach == null)
                                {
                                    BinderCallSites.aach = CallSite<Func<CallSite, object, object, object>>.Create(Binder.SetMember(CSharpBinderFlags.None, StringTable.StringLookup.Lookup(409246), typeof(InsuranceUploadViewModel), new CSharpArgumentInfo[2]
                                    {
                                        CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null),
                                        CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)
                                    }));
                                }
                                Func<CallSite, object, object, object> target9 = BinderCallSites.aach.Target;
                                CallSite<Func<CallSite, object, object, object>> p11 = BinderCallSites.aach;
                                object obj6 = item;
                                if (BinderCallSites.GetDictionaryTotal == null)
                                {
                                    BinderCallSites.GetDictionaryTotal = CallSite<Func<CallSite, object, object>>.Create(Binder.GetMember(CSharpBinderFlags.None, StringTable.StringLookup.Lookup(410294), typeof(InsuranceUploadViewModel), new CSharpArgumentInfo[1] { CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null) }));
                                }
                                // Same per-row copy for a third pair of member names. A row
                                // missing the read member throws, and the whole load fails.
                                target9(p11, obj6, BinderCallSites.GetDictionaryTotal.Target(BinderCallSites.GetDictionaryTotal, item));
                                if (BinderCallSites.CombineDictionaryStatus == null)
                                {
                                    BinderCallSites.CombineDictionaryStatus = CallSite<Func<CallSite, object, object, object>>.Create(Binder.SetMember(CSharpBinderFlags.None, StringTable.StringLookup.Lookup(409314), typeof(InsuranceUploadViewModel), new CSharpArgumentInfo[2]
                                    {
                                        CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null),
                                        CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)
                                    }));
                                }
                                Func<CallSite, object, object, object> target10 = BinderCallSites.CombineDictionaryStatus.Target;
                                CallSite<Func<CallSite, object, object, object>> p12 = BinderCallSites.CombineDictionaryStatus;
                                object obj7 = item;
                                if (BinderCallSites.GetDictionaryStatus == null)
                                {
                                    BinderCallSites.GetDictionaryStatus = CallSite<Func<CallSite, object, object>>.Create(Binder.GetMember(CSharpBinderFlags.None, StringTable.StringLookup.Lookup(410382), typeof(InsuranceUploadViewModel), new CSharpArgumentInfo[1] { CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null) }));
                                }
                                // Last per-row copy. All seven assignments for one row finish
                                // before the next row starts.
                                target10(p12, obj7, BinderCallSites.GetDictionaryStatus.Target(BinderCallSites.GetDictionaryStatus, item));
                            }
                        }
                        // RecList takes the returned list object itself, with rows already
                        // modified. A null DataList makes RecList null.
                        viewModel.RecList = dataList;
                    }
                }
                catch (Exception exception)
                {
                    // Any exception, from binding, the string lookups, the query or GetResult,
                    // ends the machine in state -2 and faults the task, leaving RecList as it was.
                    this.state = -2;
                    Builder.SetException(exception);
                    return;
                }
                // -2 marks the machine finished, so a further MoveNext has no pending await to
                // resume.
                this.state = -2;
                Builder.SetResult();
            }

            /// <summary>
            /// Hands the boxed copy of the state machine to the builder, which keeps it so later
            /// continuations run on that same instance.
            /// </summary>
            [DebuggerHidden]
            [MethodImpl(MethodImplOptions.NoInlining)]
            void IAsyncStateMachine.SetStateMachine(IAsyncStateMachine stateMachine)
            {
                Builder.SetStateMachine(stateMachine);
            }
        }

        /// <summary>
        /// Holder for a further cached dynamic call site kept beside the state machine.
        /// </summary>
        private static class DynamicCallSites
        {
            /// <summary>
            /// Its delegate takes the call site, the view model, an object and a string. It is
            /// cached in a static field like those in BinderCallSites.
            /// </summary>
            public static CallSite<Action<CallSite, InsuranceUploadViewModel, object, string>> PropertySetSite;
        }
    }
}
