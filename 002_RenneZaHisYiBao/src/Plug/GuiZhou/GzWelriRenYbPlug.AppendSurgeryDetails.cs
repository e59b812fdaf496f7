/*
 * Writes structured blocks of request text into the requestBuilder StringBuilder field.
 * AppendSurgeryDetails takes a typed surgery record, and AppendDynamicDetails takes an object
 * whose members are looked up by name at run time through GetMemberValue. Both methods use the
 * same opening and closing lookup strings around their value lines. Each value line is a looked-up
 * prefix, the value, then a looked-up suffix and a line break, so output order follows the call
 * order.
 */
using System;
using System.Runtime.CompilerServices;
using System.Text;
using Microsoft.CSharp.RuntimeBinder;
using RenneZa.His.YiBao.Interface;
using RenneZa.His.YiBao.Model;
namespace RenneZa.His.YiBao.Plug.GuiZhou
{
	public sealed partial class GzWelriRenYbPlug : YBBase
	{
		private sealed partial class RequestState
		{
			/// <summary>
			/// The opening line is appended before s is read, so a null s throws only after that
			/// line is already in the builder, leaving a partial block. A null string property
			/// appends nothing, giving a prefix and suffix with empty content.
			/// </summary>
			internal void AppendSurgeryDetails(YBSurgery s)
			{
				requestBuilder.Append(StringTable.StringLookup.Lookup(246034)).AppendLine();
				requestBuilder.Append(StringTable.StringLookup.Lookup(430416)).Append(s.Type).Append(StringTable.StringLookup.Lookup(430452)).AppendLine();
				requestBuilder.Append(StringTable.StringLookup.Lookup(303424)).Append(s.Name).Append(StringTable.StringLookup.Lookup(303460)).AppendLine();
				requestBuilder.Append(StringTable.StringLookup.Lookup(303350)).Append(s.Code).Append(StringTable.StringLookup.Lookup(303386)).AppendLine();
				requestBuilder.Append(StringTable.StringLookup.Lookup(430490)).Append(s.Date).Append(StringTable.StringLookup.Lookup(430526)).AppendLine();
				requestBuilder.Append(StringTable.StringLookup.Lookup(430564)).Append(s.AnesthesiaType).Append(StringTable.StringLookup.Lookup(430588)).AppendLine();
				requestBuilder.Append(StringTable.StringLookup.Lookup(430614)).Append(s.DoctorName).Append(StringTable.StringLookup.Lookup(430646)).AppendLine();
				requestBuilder.Append(StringTable.StringLookup.Lookup(430680)).Append(s.DoctorId).Append(StringTable.StringLookup.Lookup(430712)).AppendLine();
				requestBuilder.Append(StringTable.StringLookup.Lookup(430746)).Append(s.AnesthesiaDoctorName).Append(StringTable.StringLookup.Lookup(430778)).AppendLine();
				requestBuilder.Append(StringTable.StringLookup.Lookup(430812)).Append(s.AnesthesiaDoctorId).Append(StringTable.StringLookup.Lookup(430844)).AppendLine();
				requestBuilder.Append(StringTable.StringLookup.Lookup(246054)).AppendLine();
			}

			/// <summary>
			/// A missing member on c throws from the runtime binder partway through, so earlier
			/// lines stay in the builder.
			/// </summary>
			internal void AppendDynamicDetails(object c)
			{
				requestBuilder.Append(StringTable.StringLookup.Lookup(246034)).AppendLine();
				// GetMemberValue returns dynamic, so this whole Append chain is bound at run time
				// and the overload is picked from the value's actual type.
				requestBuilder.Append(StringTable.StringLookup.Lookup(430878)).Append(GetMemberValue(c, StringTable.StringLookup.Lookup(430922))).Append(StringTable.StringLookup.Lookup(430962)).AppendLine();
				requestBuilder.Append(StringTable.StringLookup.Lookup(431008)).Append(GetMemberValue(c, StringTable.StringLookup.Lookup(431056))).Append(StringTable.StringLookup.Lookup(431100)).AppendLine();
				requestBuilder.Append(StringTable.StringLookup.Lookup(431150)).Append(GetMemberValue(c, StringTable.StringLookup.Lookup(431194))).Append(StringTable.StringLookup.Lookup(431234)).AppendLine();
				requestBuilder.Append(StringTable.StringLookup.Lookup(431280)).Append(GetMemberValue(c, StringTable.StringLookup.Lookup(431322))).Append(StringTable.StringLookup.Lookup(431360)).AppendLine();
				requestBuilder.Append(StringTable.StringLookup.Lookup(246054)).AppendLine();
			}

			private static dynamic GetMemberValue(object target, string memberName)
			{
				// A new call site is built on every call, so no binding is cached between calls.
				// Member access is checked as if from GzWelriRenYbPlug.
				CallSite<Func<CallSite, object, object>> site = CallSite<Func<CallSite, object, object>>.Create(Binder.GetMember(CSharpBinderFlags.None, memberName, typeof(GzWelriRenYbPlug), new CSharpArgumentInfo[]
				{
					CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)
				}));
				// The site is passed to its own Target delegate; the returned member value comes
				// back as object.
				return site.Target(site, target);
			}
		}

		private sealed partial class DynamicRequestWriter
		{
			/// <summary>
			/// Neither field has an initializer, so both stay null until assigned.
			/// </summary>
			public GzWelriRenYbPlug Owner;
			public StringBuilder requestBuilder;
		}
	}
}
