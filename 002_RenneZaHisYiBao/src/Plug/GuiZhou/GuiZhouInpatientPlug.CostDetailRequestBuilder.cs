/*
 * Writes one cost entry into the shared request text: a header line, six lines that each pair a
 * fixed prefix and suffix with a value read from the cost object, then a closing line. Member
 * names and text all come from the string table. Values are read by reflection, so `cost` may be
 * any type exposing those names as public properties or fields. Each line is finished through
 * reflective method calls on the builder.
 */
using System;
using System.Reflection;
using System.Text;

namespace RenneZa.His.YiBao.Plug.GuiZhou
{
    public partial class GuiZhouInpatientPlug : GzOrgYbPlug
    {
        private sealed partial class CostDetailRequestBuilder
        {
            internal void AppendCost(object cost)
            {
                requestBuilder.Append(StringTable.StringLookup.Lookup(265340)).AppendLine();

                // Concatenating with "" turns the first value into a string before it is passed
                // on, so a null member yields an empty string and overload lookup sees String
                // rather than the member's own type.
                AppendCostLine(requestBuilder.Append(StringTable.StringLookup.Lookup(425854)),
                    ReadCostMember(cost, StringTable.StringLookup.Lookup(399286)) + "",
                    StringTable.StringLookup.Lookup(425894));
                AppendCostLine(requestBuilder.Append(StringTable.StringLookup.Lookup(425936)),
                    ReadCostMember(cost, StringTable.StringLookup.Lookup(399336)),
                    StringTable.StringLookup.Lookup(425966));
                AppendCostLine(requestBuilder.Append(StringTable.StringLookup.Lookup(425998)),
                    ReadCostMember(cost, StringTable.StringLookup.Lookup(399372)),
                    StringTable.StringLookup.Lookup(426032));
                AppendCostLine(requestBuilder.Append(StringTable.StringLookup.Lookup(426068)),
                    ReadCostMember(cost, StringTable.StringLookup.Lookup(399424)),
                    StringTable.StringLookup.Lookup(426102));
                AppendCostLine(requestBuilder.Append(StringTable.StringLookup.Lookup(426138)),
                    ReadCostMember(cost, StringTable.StringLookup.Lookup(243580)),
                    StringTable.StringLookup.Lookup(426176));
                AppendCostLine(requestBuilder.Append(StringTable.StringLookup.Lookup(426216)),
                    ReadCostMember(cost, StringTable.StringLookup.Lookup(399500)),
                    StringTable.StringLookup.Lookup(426248));

                requestBuilder.Append(StringTable.StringLookup.Lookup(265622)).AppendLine();
            }

            /// <summary>
            /// Expects `line` to already hold the prefix. It then makes three chained calls, each
            /// on the object the previous call returned, so every named method must return
            /// something that has the next method.
            /// </summary>
            private static void AppendCostLine(StringBuilder line, object value, string suffix)
            {
                string appendName = StringTable.StringLookup.Lookup(265324);
                object result = InvokeBuilderMember(line, appendName, value);
                result = InvokeBuilderMember(result, appendName, suffix);
                InvokeBuilderMember(result, StringTable.StringLookup.Lookup(265300));
            }

            private static object ReadCostMember(object target, string memberName)
            {
                Type type = target.GetType();
                // A property wins over a field of the same name, and only public members are
                // found; if neither exists, the method throws instead of returning null.
                PropertyInfo property = type.GetProperty(memberName);
                if (property != null)
                {
                    return property.GetValue(target, null);
                }
                FieldInfo field = type.GetField(memberName);
                if (field != null)
                {
                    return field.GetValue(target);
                }
                throw new MissingMemberException(type.FullName, memberName);
            }

            private static object InvokeBuilderMember(object target, string methodName, params object[] args)
            {
                Type[] argTypes = new Type[args.Length];
                for (int index = 0; index < args.Length; index++)
                {
                    // Overload lookup uses each argument's runtime type, and a null argument is
                    // looked up as object.
                    argTypes[index] = args[index] == null ? typeof(object) : args[index].GetType();
                }
                MethodInfo method = target.GetType().GetMethod(methodName, argTypes);
                if (method == null)
                {
                    // Fails loudly when the target has no public method matching these argument
                    // types.
                    throw new MissingMethodException(target.GetType().FullName, methodName);
                }
                return method.Invoke(target, args);
            }
        }
    }
}
