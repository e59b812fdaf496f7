/*
 * Holds one model object and tests list items against it through dynamic binding, so no
 * compile-time knowledge of either type is needed. Each filter method picks a model member, and
 * Matches reads a member of the candidate, invokes a looked-up method on that value with the model
 * member's value, and converts the outcome to bool. All call sites are static and created lazily,
 * so every holder instance shares them. A null model makes the model member read fail at run time.
 */
using System;
using System.Runtime.CompilerServices;
using Microsoft.CSharp.RuntimeBinder;
using RenneZa.Common.Fragments;
using RenneZa.His.YiBao.Model;

namespace RenneZa.His.YiBao.Fragments
{
    public partial class UploadCostDetailToYBMgrFgmVM : ListViewModel<object>
    {
        /// <summary>
        /// 保存当前记录，供列表筛选使用
        /// </summary>
        private sealed partial class CostModelHolder
        {
            /// <summary>
            /// Object whose members every candidate is compared against; set it before calling
            /// either filter.
            /// </summary>
            public object model;

            /// <summary>
            /// Turns the comparison result into bool; a result that cannot convert throws at run
            /// time.
            /// </summary>
            private static CallSite<Func<CallSite, object, bool>> toBoolSite;
            private static CallSite<Func<CallSite, object, object, object>> compareSite;
            private static CallSite<Func<CallSite, object, object>> itemMemberSite;
            private static CallSite<Func<CallSite, object, object>> primaryModelMemberSite;
            private static CallSite<Func<CallSite, object, object>> secondaryModelMemberSite;

            internal bool MatchesPrimaryFilter(object c)
            {
                // Built on the first call and then reused by all holders.
                if (primaryModelMemberSite == null)
                {
                    primaryModelMemberSite = CreateGetMemberSite(275250);
                }
                return Matches(c, primaryModelMemberSite);
            }

            internal bool MatchesSecondaryFilter(object c)
            {
                if (secondaryModelMemberSite == null)
                {
                    secondaryModelMemberSite = CreateGetMemberSite(275288);
                }
                return Matches(c, secondaryModelMemberSite);
            }

            /// <summary>
            /// The caller supplies which model member is compared, so both filters share this one
            /// comparison path.
            /// </summary>
            private bool Matches(object c, CallSite<Func<CallSite, object, object>> modelMemberSite)
            {
                if (toBoolSite == null)
                {
                    toBoolSite = CallSite<Func<CallSite, object, bool>>.Create(
                        Binder.Convert(CSharpBinderFlags.None, typeof(bool), typeof(UploadCostDetailToYBMgrFgmVM)));
                }
                if (compareSite == null)
                {
                    compareSite = CallSite<Func<CallSite, object, object, object>>.Create(
                        Binder.InvokeMember(CSharpBinderFlags.None, StringTable.StringLookup.Lookup(212564), null, typeof(UploadCostDetailToYBMgrFgmVM),
                            new[]
                            {
                                CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null),
                                CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)
                            }));
                }
                if (itemMemberSite == null)
                {
                    itemMemberSite = CreateGetMemberSite(443194);
                }

                object itemValue = itemMemberSite.Target(itemMemberSite, c);
                // The candidate's member value is the receiver of the invoked method and the model
                // member's value is its only argument.
                object compared = compareSite.Target(compareSite, itemValue, modelMemberSite.Target(modelMemberSite, model));
                return toBoolSite.Target(toBoolSite, compared);
            }

            /// <summary>
            /// Creates a site that reads the member named by the looked-up string from whatever
            /// object it is given, bound by that object's runtime type.
            /// </summary>
            private static CallSite<Func<CallSite, object, object>> CreateGetMemberSite(int nameId)
            {
                return CallSite<Func<CallSite, object, object>>.Create(
                    Binder.GetMember(CSharpBinderFlags.None, StringTable.StringLookup.Lookup(nameId), typeof(UploadCostDetailToYBMgrFgmVM),
                        new[] { CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null) }));
            }
        }
    }
}
