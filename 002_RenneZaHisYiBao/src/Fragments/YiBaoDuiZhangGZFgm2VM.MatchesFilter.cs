/*
 * Decides whether a row object passes a filter by reading its members through reflection and
 * testing their text with a public static string method whose name comes from a lookup table. One
 * member's text must pass against either of two looked-up strings, and a second member's text must
 * pass against Begin formatted with a looked-up format.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows;
using RenneZa.Common.Fragments;
using System.Windows.Controls;

namespace RenneZa.His.YiBao.Fragments
{
    public partial class YiBaoDuiZhangGZFgm2VM : ModalViewModel
    {
        private bool MatchesFilter(object t)
        {
            string methodName = StringTable.StringLookup.Lookup(212564);
            bool matches = CallStringMethod(methodName, GetMemberText(t, StringTable.StringLookup.Lookup(307450)), StringTable.StringLookup.Lookup(299120))
                || CallStringMethod(methodName, GetMemberText(t, StringTable.StringLookup.Lookup(307450)), StringTable.StringLookup.Lookup(299150));
            // The || check runs first, so the Begin comparison is reached only for rows that
            // already passed it.
            return matches
                && CallStringMethod(methodName, GetMemberText(t, StringTable.StringLookup.Lookup(298066)), Begin.ToString(StringTable.StringLookup.Lookup(216166)));
        }

        private static string GetMemberText(object target, string memberName)
        {
            Type type = target.GetType();
            PropertyInfo property = type.GetProperty(memberName);
            // Public properties are tried before public fields, so a property wins when both share
            // a name.
            if (property != null)
            {
                // Concatenating with "" turns a null value into an empty string rather than null.
                return property.GetValue(target, null) + "";
            }
            FieldInfo field = type.GetField(memberName);
            return field.GetValue(target) + "";
        }

        private static bool CallStringMethod(string methodName, string value, string argument)
        {
            // Only a public static overload taking exactly (string, string) is found, and the cast
            // below requires it to return bool.
            MethodInfo method = typeof(string).GetMethod(methodName, BindingFlags.Public | BindingFlags.Static, null, new[] { typeof(string), typeof(string) }, null);
            return (bool)method.Invoke(null, new object[] { value, argument });
        }
    }
}
