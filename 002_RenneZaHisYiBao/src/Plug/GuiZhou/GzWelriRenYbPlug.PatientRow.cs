/*
 * Helpers in a nested part of GzWelriRenYbPlug that work on dynamic objects through runtime-binder
 * call sites. AmountCalculator.ConvertToText reads two members of its argument and joins them as
 * text. PatientRow.Matches compares two members of a record against two entries of its parameters
 * dictionary and combines the results with a short-circuit logical and. Each call site is built
 * the first time its shared CallSiteCache field is null and is reused on later calls, with member
 * and method names taken from StringTable when the site is created.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Text;
using Microsoft.CSharp.RuntimeBinder;
using RenneZa.His.YiBao.Interface;

namespace RenneZa.His.YiBao.Plug.GuiZhou
{
    public sealed partial class GzWelriRenYbPlug : YBBase
	{
		private sealed partial class AmountCalculator
		{
			/// <summary>
			/// Reads the two members of p in a fixed order and returns them joined as one string,
			/// with the value read first placed first.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal string ConvertToText(object p)
			{
				// Every site is created lazily on the first call and stored in CallSiteCache, so
				// only the first call pays the binding setup; later calls go straight to Target.
				if (CallSiteCache.ResultSite25 == null)
				{
					// An explicit conversion bound at run time; a RuntimeBinderException is thrown
					// if the combined value cannot be converted to string.
					CallSiteCache.ResultSite25 = CallSite<Func<CallSite, object, string>>.Create(Binder.Convert(CSharpBinderFlags.ConvertExplicit, typeof(string), typeof(GzWelriRenYbPlug)));
				}
				if (CallSiteCache.ResultSite24 == null)
				{
					CallSiteCache.ResultSite24 = CallSite<Func<CallSite, object, object, object>>.Create(Binder.BinaryOperation(CSharpBinderFlags.None, ExpressionType.Add, typeof(GzWelriRenYbPlug), new CSharpArgumentInfo[]
					{
						CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null),
						CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)
					}));
				}
				if (CallSiteCache.ResultSite22 == null)
				{
					CallSiteCache.ResultSite22 = CallSite<Func<CallSite, object, string, object>>.Create(Binder.BinaryOperation(CSharpBinderFlags.None, ExpressionType.Add, typeof(GzWelriRenYbPlug), new CSharpArgumentInfo[]
					{
						CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null),
						CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType | CSharpArgumentInfoFlags.Constant, null)
					}));
				}
				if (CallSiteCache.ResultSite21 == null)
				{
					CallSiteCache.ResultSite21 = CallSite<Func<CallSite, object, object>>.Create(Binder.GetMember(CSharpBinderFlags.None, StringTable.StringLookup.Lookup(206450), typeof(GzWelriRenYbPlug), new CSharpArgumentInfo[]
					{
						CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)
					}));
				}
				if (CallSiteCache.ResultSite23 == null)
				{
					CallSiteCache.ResultSite23 = CallSite<Func<CallSite, object, object>>.Create(Binder.GetMember(CSharpBinderFlags.None, StringTable.StringLookup.Lookup(206560), typeof(GzWelriRenYbPlug), new CSharpArgumentInfo[]
					{
						CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)
					}));
				}
				object firstValue = CallSiteCache.ResultSite21.Target(CallSiteCache.ResultSite21, p);
				// Adding "" turns the first value into text, so the next + concatenates instead of
				// adding numbers: with 12 and 34 this gives "12" then "1234", not 46.
				object firstText = CallSiteCache.ResultSite22.Target(CallSiteCache.ResultSite22, firstValue, "");
				object secondValue = CallSiteCache.ResultSite23.Target(CallSiteCache.ResultSite23, p);
				object combined = CallSiteCache.ResultSite24.Target(CallSiteCache.ResultSite24, firstText, secondValue);
				return CallSiteCache.ResultSite25.Target(CallSiteCache.ResultSite25, combined);
			}
		}

		private sealed class PatientRow
		{
			/// <summary>
			/// Matches indexes this dictionary by two keys. The first key is always read, and the
			/// second only when the first comparison does not come out false. A missing key makes
			/// the indexer throw instead of counting as a mismatch.
			/// </summary>
			public IDictionary<string, object> parameters;

			/// <summary>
			/// Returns true only when both comparisons pass. Any dynamic result is finally
			/// converted to bool.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal bool Matches(object his)
			{
				if (CallSiteCache.ResultSite33 == null)
				{
					CallSiteCache.ResultSite33 = CallSite<Func<CallSite, object, bool>>.Create(Binder.Convert(CSharpBinderFlags.None, typeof(bool), typeof(GzWelriRenYbPlug)));
				}
				if (CallSiteCache.ResultSite28 == null)
				{
					CallSiteCache.ResultSite28 = CallSite<Func<CallSite, Type, object, object, object>>.Create(Binder.InvokeMember(CSharpBinderFlags.None, StringTable.StringLookup.Lookup(212564), null, typeof(GzWelriRenYbPlug), new CSharpArgumentInfo[]
					{
						CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType | CSharpArgumentInfoFlags.IsStaticType, null),
						CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null),
						CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType, null)
					}));
				}
				if (CallSiteCache.ResultSite27 == null)
				{
					CallSiteCache.ResultSite27 = CallSite<Func<CallSite, object, object>>.Create(Binder.GetMember(CSharpBinderFlags.None, StringTable.StringLookup.Lookup(206560), typeof(GzWelriRenYbPlug), new CSharpArgumentInfo[]
					{
						CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)
					}));
				}
				object secondField = CallSiteCache.ResultSite27.Target(CallSiteCache.ResultSite27, his);
				// Calls a static method on string, chosen by name at run time, with the record's
				// member value and the first parameter entry.
				object firstMatch = CallSiteCache.ResultSite28.Target(CallSiteCache.ResultSite28, typeof(string), secondField, this.parameters[StringTable.StringLookup.Lookup(193748)]);
				if (CallSiteCache.ResultSite32 == null)
				{
					CallSiteCache.ResultSite32 = CallSite<Func<CallSite, object, bool>>.Create(Binder.UnaryOperation(CSharpBinderFlags.None, ExpressionType.IsFalse, typeof(GzWelriRenYbPlug), new CSharpArgumentInfo[]
					{
						CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)
					}));
				}
				object result;
				// This is how && runs on dynamic values: if IsFalse holds for the first result, it
				// becomes the answer and the second member and key are never touched.
				if (!CallSiteCache.ResultSite32.Target(CallSiteCache.ResultSite32, firstMatch))
				{
					if (CallSiteCache.ResultSite31 == null)
					{
						CallSiteCache.ResultSite31 = CallSite<Func<CallSite, object, object, object>>.Create(Binder.BinaryOperation(CSharpBinderFlags.BinaryOperationLogical, ExpressionType.And, typeof(GzWelriRenYbPlug), new CSharpArgumentInfo[]
						{
							CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null),
							CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)
						}));
					}
					if (CallSiteCache.ResultSite30 == null)
					{
						CallSiteCache.ResultSite30 = CallSite<Func<CallSite, Type, object, object, object>>.Create(Binder.InvokeMember(CSharpBinderFlags.None, StringTable.StringLookup.Lookup(212564), null, typeof(GzWelriRenYbPlug), new CSharpArgumentInfo[]
						{
							CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType | CSharpArgumentInfoFlags.IsStaticType, null),
							CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null),
							CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType, null)
						}));
					}
					if (CallSiteCache.ResultSite29 == null)
					{
						CallSiteCache.ResultSite29 = CallSite<Func<CallSite, object, object>>.Create(Binder.GetMember(CSharpBinderFlags.None, StringTable.StringLookup.Lookup(206450), typeof(GzWelriRenYbPlug), new CSharpArgumentInfo[]
						{
							CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)
						}));
					}
					object firstField = CallSiteCache.ResultSite29.Target(CallSiteCache.ResultSite29, his);
					object secondMatch = CallSiteCache.ResultSite30.Target(CallSiteCache.ResultSite30, typeof(string), firstField, this.parameters[StringTable.StringLookup.Lookup(197798)]);
					// Logical And of both results; it is only reached when the first result was
					// not false.
					result = CallSiteCache.ResultSite31.Target(CallSiteCache.ResultSite31, firstMatch, secondMatch);
				}
				else
				{
					result = firstMatch;
				}
				// Converting to bool at the end lets the method return a plain bool whatever type
				// the binder produced.
				return CallSiteCache.ResultSite33.Target(CallSiteCache.ResultSite33, result);
			}
		}

		private sealed partial class RequestState
		{
			/// <summary>
			/// A public mutable field, so any code holding the RequestState appends to the same
			/// builder instance.
			/// </summary>
			public StringBuilder requestBuilder;
		}
	}
}
