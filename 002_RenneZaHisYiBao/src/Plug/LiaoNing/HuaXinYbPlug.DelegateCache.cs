/*
 * Reads members off loosely typed records through runtime-bound C# dynamic calls and either turns
 * them into decimals and strings or adds mapped companion fields to dictionary-backed records. The
 * public methods share a small set of private helpers that each build a call site for one
 * operation: member read, static NumberUtil call, subtraction, addition or conversion. Every site
 * is bound with HuaXinYbPlug as the access context. The field-map methods depend on
 * HuaXinYbPlug.FieldValueMap and GetFieldValueByKey.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using Microsoft.CSharp.RuntimeBinder;
using BribeFen.TDataDriver;
using RenneZa.Common.Util;
using RenneZa.His.YiBao.Interface;

namespace RenneZa.His.YiBao.Plug.LiaoNing
{
	public partial class HuaXinYbPlug : YBBase
	{
		private sealed partial class DelegateCache
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal void ApplyFieldValueMap(dynamic record)
			{
				// The record must implement IDictionary<string, object>, as ExpandoObject does.
				// Otherwise this runtime conversion throws RuntimeBinderException.
				IDictionary<string, object> fields = record;
				// The keys are copied first because the loop adds entries, and changing the
				// dictionary while enumerating it directly would throw. Keys added during the loop
				// are not visited in the same pass.
				foreach (string key in fields.Keys.ToList())
				{
					// Matching ignores case, so the keys "Code" and "code" both hit the same map
					// entry. The original entry is kept, and the mapped value goes under the key
					// with the looked-up suffix appended. A null value is passed on as a null
					// string.
					if (HuaXinYbPlug.FieldValueMap.ContainsKey(key.ToLower()))
					{
						fields[key + StringTable.StringLookup.Lookup(401752)] = HuaXinYbPlug.GetFieldValueByKey(key.ToLower(), fields[key]?.ToString());
					}
				}
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal void ApplyFieldValueMapSecond(dynamic record)
			{
				IDictionary<string, object> fields = record;
				foreach (string key in fields.Keys.ToList())
				{
					// Same steps as ApplyFieldValueMap: snapshot the keys, match them lowercased,
					// then write each mapped value under the suffixed key.
					if (HuaXinYbPlug.FieldValueMap.ContainsKey(key.ToLower()))
					{
						fields[key + StringTable.StringLookup.Lookup(401752)] = HuaXinYbPlug.GetFieldValueByKey(key.ToLower(), fields[key]?.ToString());
					}
				}
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal void ApplyFieldValueMapThird(dynamic record)
			{
				IDictionary<string, object> fields = record;
				foreach (string key in fields.Keys.ToList())
				{
					// Same steps as ApplyFieldValueMap.
					if (HuaXinYbPlug.FieldValueMap.ContainsKey(key.ToLower()))
					{
						fields[key + StringTable.StringLookup.Lookup(401752)] = HuaXinYbPlug.GetFieldValueByKey(key.ToLower(), fields[key]?.ToString());
					}
				}
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal void HandleDataNode(DataNode dataNode)
			{
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal decimal ConvertObjectToDecimal(object value)
			{
				// Reads one member, passes it through the NumberUtil method, then converts the
				// result explicitly to decimal.
				return ConvertDynamicToDecimal(InvokeNumberUtil(ReadDynamicMember(value, StringTable.StringLookup.Lookup(206700))));
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal decimal ReturnDecimal(decimal value)
			{
				return value;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal decimal ComputeDecimalDifference(object value)
			{
				object first = InvokeNumberUtil(ReadDynamicMember(value, StringTable.StringLookup.Lookup(206700)));
				object difference = SubtractDynamic(first, InvokeNumberUtil(ReadDynamicMember(value, StringTable.StringLookup.Lookup(206806))));
				// Result is first minus second minus third, with each member converted by
				// NumberUtil before subtracting. For example, 100, 30 and 20 give 50.
				return ConvertDynamicToDecimal(SubtractDynamic(difference, InvokeNumberUtil(ReadDynamicMember(value, StringTable.StringLookup.Lookup(206838)))));
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal decimal ReturnDecimalValue(decimal value)
			{
				return value;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal decimal ConvertObjectToDecimalViaUtil(object value)
			{
				return ConvertDynamicToDecimal(InvokeNumberUtil(ReadDynamicMember(value, StringTable.StringLookup.Lookup(206806))));
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal decimal ReturnDecimalAmount(decimal value)
			{
				return value;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal string ConcatenateStringValue(object value)
			{
				// Adding a constant string operand makes the binder treat the + as string
				// concatenation. The second member is then appended to that result.
				object prefix = AddConstantString(ReadDynamicMember(value, StringTable.StringLookup.Lookup(206450)), "");
				return ConvertDynamicToString(AddDynamic(prefix, ReadDynamicMember(value, StringTable.StringLookup.Lookup(206560))));
			}

			private static object ReadDynamicMember(object target, string memberName)
			{
				// The member is resolved on the runtime type of target. If the member is missing,
				// RuntimeBinderException is thrown.
				var site = CallSite<Func<CallSite, object, object>>.Create(Binder.GetMember(CSharpBinderFlags.None, memberName, typeof(HuaXinYbPlug), new[] { CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null) }));
				return site.Target(site, target);
			}

			private static object InvokeNumberUtil(object argument)
			{
				// The first argument is marked as a static type, so this binds a static NumberUtil
				// method. Its overload is chosen from the runtime type of the argument.
				var site = CallSite<Func<CallSite, Type, object, object>>.Create(Binder.InvokeMember(CSharpBinderFlags.None, StringTable.StringLookup.Lookup(195506), null, typeof(HuaXinYbPlug), new[] { CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType | CSharpArgumentInfoFlags.IsStaticType, null), CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null) }));
				return site.Target(site, typeof(NumberUtil), argument);
			}

			private static object SubtractDynamic(object left, object right)
			{
				var site = CallSite<Func<CallSite, object, object, object>>.Create(Binder.BinaryOperation(CSharpBinderFlags.None, ExpressionType.Subtract, typeof(HuaXinYbPlug), new[] { CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null), CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null) }));
				return site.Target(site, left, right);
			}

			private static object AddDynamic(object left, object right)
			{
				var site = CallSite<Func<CallSite, object, object, object>>.Create(Binder.BinaryOperation(CSharpBinderFlags.None, ExpressionType.Add, typeof(HuaXinYbPlug), new[] { CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null), CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null) }));
				return site.Target(site, left, right);
			}

			private static object AddConstantString(object left, string right)
			{
				var site = CallSite<Func<CallSite, object, string, object>>.Create(Binder.BinaryOperation(CSharpBinderFlags.None, ExpressionType.Add, typeof(HuaXinYbPlug), new[] { CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null), CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType | CSharpArgumentInfoFlags.Constant, null) }));
				return site.Target(site, left, right);
			}

			private static decimal ConvertDynamicToDecimal(object value)
			{
				// The conversion is explicit, so narrowing numeric casts are allowed. A value with
				// no conversion to decimal, null included, throws RuntimeBinderException.
				var site = CallSite<Func<CallSite, object, decimal>>.Create(Binder.Convert(CSharpBinderFlags.ConvertExplicit, typeof(decimal), typeof(HuaXinYbPlug)));
				return site.Target(site, value);
			}

			private static string ConvertDynamicToString(object value)
			{
				var site = CallSite<Func<CallSite, object, string>>.Create(Binder.Convert(CSharpBinderFlags.ConvertExplicit, typeof(string), typeof(HuaXinYbPlug)));
				return site.Target(site, value);
			}
		}
	}
}
