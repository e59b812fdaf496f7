/*
 * Builds text request fragments in a StringBuilder from loosely typed cost and diagnosis objects,
 * reading their members through the C# runtime binder. Static helpers create call sites for member
 * reads, method calls and string conversion, taking member names from StringTable by numeric id.
 * WriteCost and WriteDiagnosis each append an opening text, one line per selected member and a
 * closing text. Each call site is created on first use, kept in a static cache and reused on later
 * calls. Both methods write into a requestBuilder that must be set before they run.
 */
using System;
using System.Runtime.CompilerServices;
using System.Text;
using Microsoft.CSharp.RuntimeBinder;

namespace RenneZa.His.YiBao.Plug.GuiZhou
{
	public partial class GuiZhouInpatientPlug : GzOrgYbPlug
	{
		/// <summary>
		/// Resolves a numeric id to its text through StringTable; every literal and member name in
		/// this file comes from here.
		/// </summary>
		private static string LookupText(int id)
		{
			return StringTable.StringLookup.Lookup(id);
		}

		private static CSharpArgumentInfo CreateArgument(CSharpArgumentInfoFlags flags)
		{
			return CSharpArgumentInfo.Create(flags, null);
		}

		/// <summary>
		/// Builds a site that calls the named method on one dynamic receiver and throws away the
		/// result.
		/// </summary>
		private static CallSite<Action<CallSite, object>> CreateDiscardedCallSite(int nameId)
		{
			return CallSite<Action<CallSite, object>>.Create(Binder.InvokeMember(CSharpBinderFlags.ResultDiscarded, LookupText(nameId), null, typeof(GuiZhouInpatientPlug), new CSharpArgumentInfo[] { CreateArgument(CSharpArgumentInfoFlags.None) }));
		}

		/// <summary>
		/// The second argument is marked as a compile-time string constant, so overload resolution
		/// treats it as a string literal and not by its runtime type.
		/// </summary>
		private static CallSite<Func<CallSite, object, string, object>> CreateConstantArgumentCallSite(int nameId)
		{
			return CallSite<Func<CallSite, object, string, object>>.Create(Binder.InvokeMember(CSharpBinderFlags.None, LookupText(nameId), null, typeof(GuiZhouInpatientPlug), new CSharpArgumentInfo[] { CreateArgument(CSharpArgumentInfoFlags.None), CreateArgument(CSharpArgumentInfoFlags.UseCompileTimeType | CSharpArgumentInfoFlags.Constant) }));
		}

		/// <summary>
		/// The receiver is bound by its compile-time type, StringBuilder, while the value argument
		/// is bound by its runtime type. The overload chosen therefore depends on what the member
		/// read returns.
		/// </summary>
		private static CallSite<Func<CallSite, StringBuilder, object, object>> CreateBuilderCallSite(int nameId)
		{
			return CallSite<Func<CallSite, StringBuilder, object, object>>.Create(Binder.InvokeMember(CSharpBinderFlags.None, LookupText(nameId), null, typeof(GuiZhouInpatientPlug), new CSharpArgumentInfo[] { CreateArgument(CSharpArgumentInfoFlags.UseCompileTimeType), CreateArgument(CSharpArgumentInfoFlags.None) }));
		}

		/// <summary>
		/// Reads the named property or field from a dynamic object; a missing member fails at run
		/// time with a binder exception.
		/// </summary>
		private static CallSite<Func<CallSite, object, object>> CreateGetMemberCallSite(int nameId)
		{
			return CallSite<Func<CallSite, object, object>>.Create(Binder.GetMember(CSharpBinderFlags.None, LookupText(nameId), typeof(GuiZhouInpatientPlug), new CSharpArgumentInfo[] { CreateArgument(CSharpArgumentInfoFlags.None) }));
		}

		/// <summary>
		/// Explicit conversion to string. A value that can't be converted throws at run time, and a
		/// null value comes back as a null string.
		/// </summary>
		private static CallSite<Func<CallSite, object, string>> CreateStringConvertCallSite()
		{
			return CallSite<Func<CallSite, object, string>>.Create(Binder.Convert(CSharpBinderFlags.ConvertExplicit, typeof(string), typeof(GuiZhouInpatientPlug)));
		}

		private sealed partial class CostDetailRequestBuilder
		{
			/// <summary>
			/// Writes three lines, each built the same way: a prefix text, one member of cost, then
			/// a suffix text. Each line uses its own four cached sites, 49 to 52, 53 to 56 and 57
			/// to 60.
			/// </summary>
			internal void WriteCost(object cost)
			{
				// The opening text is written before any member is read, so if a read throws, the
				// builder already holds this partial output.
				requestBuilder.Append(LookupText(265340)).AppendLine();

				// Sites are created only when their static field is still null. After the first
				// call, they are reused for every cost object.
				if (CallSiteCache.RuntimeBindingSite52 == null)
				{
					CallSiteCache.RuntimeBindingSite52 = CreateDiscardedCallSite(265300);
				}
				if (CallSiteCache.RuntimeBindingSite51 == null)
				{
					CallSiteCache.RuntimeBindingSite51 = CreateConstantArgumentCallSite(265324);
				}
				if (CallSiteCache.RuntimeBindingSite50 == null)
				{
					CallSiteCache.RuntimeBindingSite50 = CreateBuilderCallSite(265324);
				}
				// StringBuilder.Append returns the same builder, so firstLine is requestBuilder
				// with the prefix already added.
				StringBuilder firstLine = requestBuilder.Append(LookupText(426282));
				if (CallSiteCache.RuntimeBindingSite49 == null)
				{
					CallSiteCache.RuntimeBindingSite49 = CreateGetMemberCallSite(426316);
				}
				// The member value stays dynamic, so the next call binds against whatever type it
				// has at run time.
				object firstValue = CallSiteCache.RuntimeBindingSite49.Target(CallSiteCache.RuntimeBindingSite49, cost);
				object firstAppended = CallSiteCache.RuntimeBindingSite50.Target(CallSiteCache.RuntimeBindingSite50, firstLine, firstValue);
				object firstClosed = CallSiteCache.RuntimeBindingSite51.Target(CallSiteCache.RuntimeBindingSite51, firstAppended, LookupText(426346));
				// The last call in the chain discards its result, and its effect is on the object
				// returned by the previous call.
				CallSiteCache.RuntimeBindingSite52.Target(CallSiteCache.RuntimeBindingSite52, firstClosed);

				if (CallSiteCache.RuntimeBindingSite56 == null)
				{
					CallSiteCache.RuntimeBindingSite56 = CreateDiscardedCallSite(265300);
				}
				if (CallSiteCache.RuntimeBindingSite55 == null)
				{
					CallSiteCache.RuntimeBindingSite55 = CreateConstantArgumentCallSite(265324);
				}
				if (CallSiteCache.RuntimeBindingSite54 == null)
				{
					CallSiteCache.RuntimeBindingSite54 = CreateBuilderCallSite(265324);
				}
				StringBuilder secondLine = requestBuilder.Append(LookupText(426382));
				if (CallSiteCache.RuntimeBindingSite53 == null)
				{
					CallSiteCache.RuntimeBindingSite53 = CreateGetMemberCallSite(426416);
				}
				object secondValue = CallSiteCache.RuntimeBindingSite53.Target(CallSiteCache.RuntimeBindingSite53, cost);
				object secondAppended = CallSiteCache.RuntimeBindingSite54.Target(CallSiteCache.RuntimeBindingSite54, secondLine, secondValue);
				object secondClosed = CallSiteCache.RuntimeBindingSite55.Target(CallSiteCache.RuntimeBindingSite55, secondAppended, LookupText(426446));
				CallSiteCache.RuntimeBindingSite56.Target(CallSiteCache.RuntimeBindingSite56, secondClosed);

				if (CallSiteCache.RuntimeBindingSite60 == null)
				{
					CallSiteCache.RuntimeBindingSite60 = CreateDiscardedCallSite(265300);
				}
				if (CallSiteCache.RuntimeBindingSite59 == null)
				{
					CallSiteCache.RuntimeBindingSite59 = CreateConstantArgumentCallSite(265324);
				}
				if (CallSiteCache.RuntimeBindingSite58 == null)
				{
					CallSiteCache.RuntimeBindingSite58 = CreateBuilderCallSite(265324);
				}
				StringBuilder thirdLine = requestBuilder.Append(LookupText(426482));
				if (CallSiteCache.RuntimeBindingSite57 == null)
				{
					CallSiteCache.RuntimeBindingSite57 = CreateGetMemberCallSite(259202);
				}
				object thirdValue = CallSiteCache.RuntimeBindingSite57.Target(CallSiteCache.RuntimeBindingSite57, cost);
				object thirdAppended = CallSiteCache.RuntimeBindingSite58.Target(CallSiteCache.RuntimeBindingSite58, thirdLine, thirdValue);
				object thirdClosed = CallSiteCache.RuntimeBindingSite59.Target(CallSiteCache.RuntimeBindingSite59, thirdAppended, LookupText(426512));
				CallSiteCache.RuntimeBindingSite60.Target(CallSiteCache.RuntimeBindingSite60, thirdClosed);

				// The closing text pairs with the opening text at the start of the method.
				requestBuilder.Append(LookupText(265622)).AppendLine();
			}
		}

		private sealed partial class CostRequestWriter
		{
			/// <summary>
			/// The buffer that WriteDiagnosis writes into. It must be assigned before the call,
			/// because the method dereferences it at once.
			/// </summary>
			public StringBuilder requestBuilder;
			public Func<string, string> xmlDecode;

			/// <summary>
			/// Writes two lines, each a prefix, one member of diag converted to a string, and a
			/// suffix. The whole block is wrapped in the same opening and closing texts that
			/// WriteCost uses.
			/// </summary>
			internal void WriteDiagnosis(object diag)
			{
				requestBuilder.Append(LookupText(265340)).AppendLine();

				StringBuilder firstLine = requestBuilder.Append(LookupText(425244));
				if (CallSiteCache2.SetBinderSite21 == null)
				{
					CallSiteCache2.SetBinderSite21 = CreateStringConvertCallSite();
				}
				if (CallSiteCache2.SetBinderSite20 == null)
				{
					CallSiteCache2.SetBinderSite20 = CreateGetMemberCallSite(402944);
				}
				object firstValue = CallSiteCache2.SetBinderSite20.Target(CallSiteCache2.SetBinderSite20, diag);
				// The converted value is appended statically as a string, so a null member value
				// adds nothing between the prefix and the suffix.
				firstLine.Append(CallSiteCache2.SetBinderSite21.Target(CallSiteCache2.SetBinderSite21, firstValue)).Append(LookupText(425280)).AppendLine();

				StringBuilder secondLine = requestBuilder.Append(LookupText(425318));
				if (CallSiteCache2.SetBinderSite23 == null)
				{
					CallSiteCache2.SetBinderSite23 = CreateStringConvertCallSite();
				}
				if (CallSiteCache2.SetBinderSite22 == null)
				{
					CallSiteCache2.SetBinderSite22 = CreateGetMemberCallSite(402976);
				}
				object secondValue = CallSiteCache2.SetBinderSite22.Target(CallSiteCache2.SetBinderSite22, diag);
				secondLine.Append(CallSiteCache2.SetBinderSite23.Target(CallSiteCache2.SetBinderSite23, secondValue)).Append(LookupText(425354)).AppendLine();

				// The closing text is written only if both member reads and conversions succeed.
				requestBuilder.Append(LookupText(265622)).AppendLine();
			}
		}
	}
}
