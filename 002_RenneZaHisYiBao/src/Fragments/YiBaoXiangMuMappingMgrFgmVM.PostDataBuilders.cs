/*
 * Builds rows of post data by reading named members from runtime-typed objects and storing each
 * value under a key from StringTable.StringLookup. ReadDynamicMember does the late-bound read.
 * Each nested builder's append method turns one object into a new dictionary and adds it to that
 * builder's postDataList, so the caller must set postDataList before appending.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using Microsoft.CSharp.RuntimeBinder;
using RenneZa.Common.Fragments;
using RenneZa.Controls;
using RenneZa.His.Common;
using RenneZa.His.Models;

namespace RenneZa.His.YiBao.Fragments
{
	public partial class YiBaoXiangMuMappingMgrFgmVM : ListViewModel<object>
	{
		/// <summary>
		/// Resolves memberName on source's runtime type through the C# runtime binder, so source
		/// needs no shared compile-time type; if the member is absent, the binder throws
		/// RuntimeBinderException.
		/// </summary>
		private static object ReadDynamicMember(object source, string memberName)
		{
			// A new call site is created on every call, so nothing is cached between reads, even
			// for the same member name.
			CallSite<Func<CallSite, object, object>> site = CallSite<Func<CallSite, object, object>>.Create(Microsoft.CSharp.RuntimeBinder.Binder.GetMember(CSharpBinderFlags.None, memberName, typeof(YiBaoXiangMuMappingMgrFgmVM), new CSharpArgumentInfo[]
			{
				CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)
			}));
			return site.Target(site, source);
		}

		private sealed partial class FirstPostDataBuilder
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal void AppendFirstPostData(object ml)
			{
				List<Dictionary<string,object>> af = this.postDataList;
				var _ = new Dictionary<string,object>();
				// The first builder copies three members per object, one more than the other two
				// builders. Dictionary.Add throws if two lookups yield the same key.
				_.Add(StringTable.StringLookup.Lookup(282406), ReadDynamicMember(ml, StringTable.StringLookup.Lookup(395416)));
				_.Add(StringTable.StringLookup.Lookup(448348), ReadDynamicMember(ml, StringTable.StringLookup.Lookup(270644)));
				_.Add(StringTable.StringLookup.Lookup(448364), ReadDynamicMember(ml, StringTable.StringLookup.Lookup(203162)));
				// One dictionary is appended per call, so the list grows in the order the objects
				// are passed in.
				af.Add(_);
			}
		}
		private sealed class SecondPostDataBuilder
		{
			/// <summary>
			/// Filled by AppendSecondPostData; it must be set before that method runs, or af.Add
			/// fails on null.
			/// </summary>
			public List<Dictionary<string,object>> postDataList;
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal void AppendSecondPostData(object ml)
			{
				List<Dictionary<string,object>> af = this.postDataList;
				var _ = new Dictionary<string,object>();
				// The same two key and member pairs as the other two-entry builder.
				_.Add(StringTable.StringLookup.Lookup(282406), ReadDynamicMember(ml, StringTable.StringLookup.Lookup(395416)));
				_.Add(StringTable.StringLookup.Lookup(448348), ReadDynamicMember(ml, StringTable.StringLookup.Lookup(270644)));
				af.Add(_);
			}
		}
		private sealed class SubmitContext
		{
			public List<Dictionary<string,object>> postDataList;
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal void AppendThirdPostData(object ml)
			{
				// Aliasing the field means the row lands in whatever list the field holds right
				// now.
				List<Dictionary<string,object>> af = this.postDataList;
				var _ = new Dictionary<string,object>();
				_.Add(StringTable.StringLookup.Lookup(282406), ReadDynamicMember(ml, StringTable.StringLookup.Lookup(395416)));
				_.Add(StringTable.StringLookup.Lookup(448348), ReadDynamicMember(ml, StringTable.StringLookup.Lookup(270644)));
				af.Add(_);
			}
		}
		private sealed partial class ListItemAppender
		{
			/// <summary>
			/// List shared with this appender's other members; it must be assigned before rows are
			/// added.
			/// </summary>
			public List<Dictionary<string,object>> postDataList;
		}
	}
}
