using Microsoft.CSharp.RuntimeBinder;
using System;
using System.Runtime.CompilerServices;
using RenneZa.Common.Fragments;
using RenneZa.His.YiBao.Model;

namespace RenneZa.His.YiBao.Fragments
{
	public partial class UploadCostDetailToYBMgrFgmVM : ListViewModel<object>, IYbProcessMessage
	{
		/// <summary>
		/// Holds the item the cost records are compared against; its two methods take a record and
		/// return whether one field of the record matches one field of model.
		/// </summary>
		private sealed partial class CostModelHolder
		{
#if false // repeat: model is built from UploadCostDetailToYBMgrFgmVM.CostModelHolder.cs
			/// <summary>
			/// Must be set before any Matches method runs. If it is null, reading its member throws
			/// RuntimeBinderException rather than returning false.
			/// </summary>
			public object model;
#endif

			[MethodImpl(MethodImplOptions.NoInlining)]
			public CostModelHolder()
			{
			}

			/// <summary>
			/// Reads a member from the record c and a member from model, calls a named method on
			/// c's value with model's value as its argument, and converts the result to bool. The
			/// member and method names are resolved at run time, so a rename on the model types
			/// only fails when this runs.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal bool MatchesFirst(object c)
			{
				// Each call site is created on first use and then kept in a static field, so every
				// instance of this class shares it along with the rules it has learned. All four
				// sites exist before any of them is invoked, so the order of these checks does not
				// matter.
				if (UploadCostDetailToYBMgrFgmVM.CallSiteCache5.MixedCallSite28 == null)
				{
					// The method's result must convert to bool. A null or non-boolean result
					// throws RuntimeBinderException instead of counting as no match.
					UploadCostDetailToYBMgrFgmVM.CallSiteCache5.MixedCallSite28 = CallSite<Func<CallSite, object, bool>>.Create(Binder.Convert(CSharpBinderFlags.None, typeof(bool), typeof(UploadCostDetailToYBMgrFgmVM)));
				}
				if (UploadCostDetailToYBMgrFgmVM.CallSiteCache5.MixedCallSite27 == null)
				{
					// The method is looked up on the runtime type of c's member value, which is
					// the receiver, so string and boxed numeric values can bind to different
					// overloads. A null receiver throws RuntimeBinderException.
					UploadCostDetailToYBMgrFgmVM.CallSiteCache5.MixedCallSite27 = CallSite<Func<CallSite, object, object, object>>.Create(Binder.InvokeMember(CSharpBinderFlags.None, StringTable.StringLookup.Lookup(212564), null, typeof(UploadCostDetailToYBMgrFgmVM), new CSharpArgumentInfo[] { CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null), CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null) }));
				}
				if (UploadCostDetailToYBMgrFgmVM.CallSiteCache5.MixedCallSite26 == null)
				{
					// Passing typeof(UploadCostDetailToYBMgrFgmVM) as the context means member
					// access is checked as if written inside that class.
					UploadCostDetailToYBMgrFgmVM.CallSiteCache5.MixedCallSite26 = CallSite<Func<CallSite, object, object>>.Create(Binder.GetMember(CSharpBinderFlags.None, StringTable.StringLookup.Lookup(443194), typeof(UploadCostDetailToYBMgrFgmVM), new CSharpArgumentInfo[] { CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null) }));
				}
				if (UploadCostDetailToYBMgrFgmVM.CallSiteCache5.MixedCallSite25 == null)
				{
					UploadCostDetailToYBMgrFgmVM.CallSiteCache5.MixedCallSite25 = CallSite<Func<CallSite, object, object>>.Create(Binder.GetMember(CSharpBinderFlags.None, StringTable.StringLookup.Lookup(275172), typeof(UploadCostDetailToYBMgrFgmVM), new CSharpArgumentInfo[] { CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null) }));
				}
				// The value from c is read first, then the value from model, then the method is
				// invoked and its result converted. If reading c's member throws, model is never
				// read.
				return UploadCostDetailToYBMgrFgmVM.CallSiteCache5.MixedCallSite28.Target(UploadCostDetailToYBMgrFgmVM.CallSiteCache5.MixedCallSite28, UploadCostDetailToYBMgrFgmVM.CallSiteCache5.MixedCallSite27.Target(UploadCostDetailToYBMgrFgmVM.CallSiteCache5.MixedCallSite27, UploadCostDetailToYBMgrFgmVM.CallSiteCache5.MixedCallSite26.Target(UploadCostDetailToYBMgrFgmVM.CallSiteCache5.MixedCallSite26, c), UploadCostDetailToYBMgrFgmVM.CallSiteCache5.MixedCallSite25.Target(UploadCostDetailToYBMgrFgmVM.CallSiteCache5.MixedCallSite25, this.model)));
			}

			/// <summary>
			/// Same shape as MatchesFirst, but it reads a different member from model and uses its
			/// own call sites. A rule cached here never affects MatchesFirst.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal bool MatchesSecond(object c)
			{
				if (UploadCostDetailToYBMgrFgmVM.CallSiteCache5.MixedCallSite39 == null)
				{
					UploadCostDetailToYBMgrFgmVM.CallSiteCache5.MixedCallSite39 = CallSite<Func<CallSite, object, bool>>.Create(Binder.Convert(CSharpBinderFlags.None, typeof(bool), typeof(UploadCostDetailToYBMgrFgmVM)));
				}
				if (UploadCostDetailToYBMgrFgmVM.CallSiteCache5.MixedCallSite38 == null)
				{
					UploadCostDetailToYBMgrFgmVM.CallSiteCache5.MixedCallSite38 = CallSite<Func<CallSite, object, object, object>>.Create(Binder.InvokeMember(CSharpBinderFlags.None, StringTable.StringLookup.Lookup(212564), null, typeof(UploadCostDetailToYBMgrFgmVM), new CSharpArgumentInfo[] { CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null), CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null) }));
				}
				if (UploadCostDetailToYBMgrFgmVM.CallSiteCache5.MixedCallSite37 == null)
				{
					UploadCostDetailToYBMgrFgmVM.CallSiteCache5.MixedCallSite37 = CallSite<Func<CallSite, object, object>>.Create(Binder.GetMember(CSharpBinderFlags.None, StringTable.StringLookup.Lookup(443194), typeof(UploadCostDetailToYBMgrFgmVM), new CSharpArgumentInfo[] { CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null) }));
				}
				if (UploadCostDetailToYBMgrFgmVM.CallSiteCache5.MixedCallSite36 == null)
				{
					UploadCostDetailToYBMgrFgmVM.CallSiteCache5.MixedCallSite36 = CallSite<Func<CallSite, object, object>>.Create(Binder.GetMember(CSharpBinderFlags.None, StringTable.StringLookup.Lookup(275212), typeof(UploadCostDetailToYBMgrFgmVM), new CSharpArgumentInfo[] { CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null) }));
				}
				return UploadCostDetailToYBMgrFgmVM.CallSiteCache5.MixedCallSite39.Target(UploadCostDetailToYBMgrFgmVM.CallSiteCache5.MixedCallSite39, UploadCostDetailToYBMgrFgmVM.CallSiteCache5.MixedCallSite38.Target(UploadCostDetailToYBMgrFgmVM.CallSiteCache5.MixedCallSite38, UploadCostDetailToYBMgrFgmVM.CallSiteCache5.MixedCallSite37.Target(UploadCostDetailToYBMgrFgmVM.CallSiteCache5.MixedCallSite37, c), UploadCostDetailToYBMgrFgmVM.CallSiteCache5.MixedCallSite36.Target(UploadCostDetailToYBMgrFgmVM.CallSiteCache5.MixedCallSite36, this.model)));
			}
		}

		/// <summary>
		/// A second holder with the same comparison pattern. Each of its four methods pairs the
		/// same record member with a different member of model.
		/// </summary>
		private sealed class CostDetailContext
		{
			/// <summary>
			/// Same rule as CostModelHolder.model: it must be non-null before any Matches method is
			/// called.
			/// </summary>
			public object model;

			/// <summary>
			/// Reads the same members and calls the same method as CostModelHolder.MatchesFirst,
			/// but through the call sites in CallSiteCache4. The two classes therefore learn
			/// binding rules separately.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal bool MatchesPrimary(object c)
			{
				if (UploadCostDetailToYBMgrFgmVM.CallSiteCache4.GeneralCallSite28 == null)
				{
					UploadCostDetailToYBMgrFgmVM.CallSiteCache4.GeneralCallSite28 = CallSite<Func<CallSite, object, bool>>.Create(Binder.Convert(CSharpBinderFlags.None, typeof(bool), typeof(UploadCostDetailToYBMgrFgmVM)));
				}
				if (UploadCostDetailToYBMgrFgmVM.CallSiteCache4.GeneralCallSite27 == null)
				{
					UploadCostDetailToYBMgrFgmVM.CallSiteCache4.GeneralCallSite27 = CallSite<Func<CallSite, object, object, object>>.Create(Binder.InvokeMember(CSharpBinderFlags.None, StringTable.StringLookup.Lookup(212564), null, typeof(UploadCostDetailToYBMgrFgmVM), new CSharpArgumentInfo[] { CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null), CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null) }));
				}
				if (UploadCostDetailToYBMgrFgmVM.CallSiteCache4.GeneralCallSite26 == null)
				{
					UploadCostDetailToYBMgrFgmVM.CallSiteCache4.GeneralCallSite26 = CallSite<Func<CallSite, object, object>>.Create(Binder.GetMember(CSharpBinderFlags.None, StringTable.StringLookup.Lookup(443194), typeof(UploadCostDetailToYBMgrFgmVM), new CSharpArgumentInfo[] { CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null) }));
				}
				if (UploadCostDetailToYBMgrFgmVM.CallSiteCache4.GeneralCallSite25 == null)
				{
					UploadCostDetailToYBMgrFgmVM.CallSiteCache4.GeneralCallSite25 = CallSite<Func<CallSite, object, object>>.Create(Binder.GetMember(CSharpBinderFlags.None, StringTable.StringLookup.Lookup(275172), typeof(UploadCostDetailToYBMgrFgmVM), new CSharpArgumentInfo[] { CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null) }));
				}
				return UploadCostDetailToYBMgrFgmVM.CallSiteCache4.GeneralCallSite28.Target(UploadCostDetailToYBMgrFgmVM.CallSiteCache4.GeneralCallSite28, UploadCostDetailToYBMgrFgmVM.CallSiteCache4.GeneralCallSite27.Target(UploadCostDetailToYBMgrFgmVM.CallSiteCache4.GeneralCallSite27, UploadCostDetailToYBMgrFgmVM.CallSiteCache4.GeneralCallSite26.Target(UploadCostDetailToYBMgrFgmVM.CallSiteCache4.GeneralCallSite26, c), UploadCostDetailToYBMgrFgmVM.CallSiteCache4.GeneralCallSite25.Target(UploadCostDetailToYBMgrFgmVM.CallSiteCache4.GeneralCallSite25, this.model)));
			}

			/// <summary>
			/// Matches on the same model member as CostModelHolder.MatchesSecond, using
			/// CallSiteCache4 sites.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal bool MatchesSecondary(object c)
			{
				if (UploadCostDetailToYBMgrFgmVM.CallSiteCache4.GeneralCallSite39 == null)
				{
					UploadCostDetailToYBMgrFgmVM.CallSiteCache4.GeneralCallSite39 = CallSite<Func<CallSite, object, bool>>.Create(Binder.Convert(CSharpBinderFlags.None, typeof(bool), typeof(UploadCostDetailToYBMgrFgmVM)));
				}
				if (UploadCostDetailToYBMgrFgmVM.CallSiteCache4.GeneralCallSite38 == null)
				{
					UploadCostDetailToYBMgrFgmVM.CallSiteCache4.GeneralCallSite38 = CallSite<Func<CallSite, object, object, object>>.Create(Binder.InvokeMember(CSharpBinderFlags.None, StringTable.StringLookup.Lookup(212564), null, typeof(UploadCostDetailToYBMgrFgmVM), new CSharpArgumentInfo[] { CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null), CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null) }));
				}
				if (UploadCostDetailToYBMgrFgmVM.CallSiteCache4.GeneralCallSite37 == null)
				{
					UploadCostDetailToYBMgrFgmVM.CallSiteCache4.GeneralCallSite37 = CallSite<Func<CallSite, object, object>>.Create(Binder.GetMember(CSharpBinderFlags.None, StringTable.StringLookup.Lookup(443194), typeof(UploadCostDetailToYBMgrFgmVM), new CSharpArgumentInfo[] { CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null) }));
				}
				if (UploadCostDetailToYBMgrFgmVM.CallSiteCache4.GeneralCallSite36 == null)
				{
					UploadCostDetailToYBMgrFgmVM.CallSiteCache4.GeneralCallSite36 = CallSite<Func<CallSite, object, object>>.Create(Binder.GetMember(CSharpBinderFlags.None, StringTable.StringLookup.Lookup(275212), typeof(UploadCostDetailToYBMgrFgmVM), new CSharpArgumentInfo[] { CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null) }));
				}
				return UploadCostDetailToYBMgrFgmVM.CallSiteCache4.GeneralCallSite39.Target(UploadCostDetailToYBMgrFgmVM.CallSiteCache4.GeneralCallSite39, UploadCostDetailToYBMgrFgmVM.CallSiteCache4.GeneralCallSite38.Target(UploadCostDetailToYBMgrFgmVM.CallSiteCache4.GeneralCallSite38, UploadCostDetailToYBMgrFgmVM.CallSiteCache4.GeneralCallSite37.Target(UploadCostDetailToYBMgrFgmVM.CallSiteCache4.GeneralCallSite37, c), UploadCostDetailToYBMgrFgmVM.CallSiteCache4.GeneralCallSite36.Target(UploadCostDetailToYBMgrFgmVM.CallSiteCache4.GeneralCallSite36, this.model)));
			}

			/// <summary>
			/// Differs from MatchesPrimary only in which member of model is read. The record side
			/// and the comparing method are unchanged.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal bool MatchesTertiary(object c)
			{
				if (UploadCostDetailToYBMgrFgmVM.CallSiteCache4.GeneralCallSite50 == null)
				{
					UploadCostDetailToYBMgrFgmVM.CallSiteCache4.GeneralCallSite50 = CallSite<Func<CallSite, object, bool>>.Create(Binder.Convert(CSharpBinderFlags.None, typeof(bool), typeof(UploadCostDetailToYBMgrFgmVM)));
				}
				if (UploadCostDetailToYBMgrFgmVM.CallSiteCache4.GeneralCallSite49 == null)
				{
					UploadCostDetailToYBMgrFgmVM.CallSiteCache4.GeneralCallSite49 = CallSite<Func<CallSite, object, object, object>>.Create(Binder.InvokeMember(CSharpBinderFlags.None, StringTable.StringLookup.Lookup(212564), null, typeof(UploadCostDetailToYBMgrFgmVM), new CSharpArgumentInfo[] { CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null), CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null) }));
				}
				if (UploadCostDetailToYBMgrFgmVM.CallSiteCache4.GeneralCallSite48 == null)
				{
					UploadCostDetailToYBMgrFgmVM.CallSiteCache4.GeneralCallSite48 = CallSite<Func<CallSite, object, object>>.Create(Binder.GetMember(CSharpBinderFlags.None, StringTable.StringLookup.Lookup(443194), typeof(UploadCostDetailToYBMgrFgmVM), new CSharpArgumentInfo[] { CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null) }));
				}
				if (UploadCostDetailToYBMgrFgmVM.CallSiteCache4.GeneralCallSite47 == null)
				{
					UploadCostDetailToYBMgrFgmVM.CallSiteCache4.GeneralCallSite47 = CallSite<Func<CallSite, object, object>>.Create(Binder.GetMember(CSharpBinderFlags.None, StringTable.StringLookup.Lookup(275250), typeof(UploadCostDetailToYBMgrFgmVM), new CSharpArgumentInfo[] { CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null) }));
				}
				return UploadCostDetailToYBMgrFgmVM.CallSiteCache4.GeneralCallSite50.Target(UploadCostDetailToYBMgrFgmVM.CallSiteCache4.GeneralCallSite50, UploadCostDetailToYBMgrFgmVM.CallSiteCache4.GeneralCallSite49.Target(UploadCostDetailToYBMgrFgmVM.CallSiteCache4.GeneralCallSite49, UploadCostDetailToYBMgrFgmVM.CallSiteCache4.GeneralCallSite48.Target(UploadCostDetailToYBMgrFgmVM.CallSiteCache4.GeneralCallSite48, c), UploadCostDetailToYBMgrFgmVM.CallSiteCache4.GeneralCallSite47.Target(UploadCostDetailToYBMgrFgmVM.CallSiteCache4.GeneralCallSite47, this.model)));
			}

			/// <summary>
			/// Differs from MatchesTertiary only in the member read from model. A null or non-bool
			/// result still throws RuntimeBinderException rather than returning false.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal bool MatchesQuaternary(object c)
			{
				if (UploadCostDetailToYBMgrFgmVM.CallSiteCache4.GeneralCallSite61 == null)
				{
					UploadCostDetailToYBMgrFgmVM.CallSiteCache4.GeneralCallSite61 = CallSite<Func<CallSite, object, bool>>.Create(Binder.Convert(CSharpBinderFlags.None, typeof(bool), typeof(UploadCostDetailToYBMgrFgmVM)));
				}
				if (UploadCostDetailToYBMgrFgmVM.CallSiteCache4.GeneralCallSite60 == null)
				{
					UploadCostDetailToYBMgrFgmVM.CallSiteCache4.GeneralCallSite60 = CallSite<Func<CallSite, object, object, object>>.Create(Binder.InvokeMember(CSharpBinderFlags.None, StringTable.StringLookup.Lookup(212564), null, typeof(UploadCostDetailToYBMgrFgmVM), new CSharpArgumentInfo[] { CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null), CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null) }));
				}
				if (UploadCostDetailToYBMgrFgmVM.CallSiteCache4.GeneralCallSite59 == null)
				{
					UploadCostDetailToYBMgrFgmVM.CallSiteCache4.GeneralCallSite59 = CallSite<Func<CallSite, object, object>>.Create(Binder.GetMember(CSharpBinderFlags.None, StringTable.StringLookup.Lookup(443194), typeof(UploadCostDetailToYBMgrFgmVM), new CSharpArgumentInfo[] { CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null) }));
				}
				if (UploadCostDetailToYBMgrFgmVM.CallSiteCache4.GeneralCallSite58 == null)
				{
					UploadCostDetailToYBMgrFgmVM.CallSiteCache4.GeneralCallSite58 = CallSite<Func<CallSite, object, object>>.Create(Binder.GetMember(CSharpBinderFlags.None, StringTable.StringLookup.Lookup(275288), typeof(UploadCostDetailToYBMgrFgmVM), new CSharpArgumentInfo[] { CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null) }));
				}
				return UploadCostDetailToYBMgrFgmVM.CallSiteCache4.GeneralCallSite61.Target(UploadCostDetailToYBMgrFgmVM.CallSiteCache4.GeneralCallSite61, UploadCostDetailToYBMgrFgmVM.CallSiteCache4.GeneralCallSite60.Target(UploadCostDetailToYBMgrFgmVM.CallSiteCache4.GeneralCallSite60, UploadCostDetailToYBMgrFgmVM.CallSiteCache4.GeneralCallSite59.Target(UploadCostDetailToYBMgrFgmVM.CallSiteCache4.GeneralCallSite59, c), UploadCostDetailToYBMgrFgmVM.CallSiteCache4.GeneralCallSite58.Target(UploadCostDetailToYBMgrFgmVM.CallSiteCache4.GeneralCallSite58, this.model)));
			}
		}
	}
}
