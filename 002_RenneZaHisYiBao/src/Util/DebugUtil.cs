/*
 * Declares a static utility class with one parameterless method whose body is empty.
 */
using System.Windows;
using RenneZa.Common.Util;
using RenneZa.His.YiBao.Model;

namespace RenneZa.His.YiBao.Util
{
    public static class DebugUtil
    {
        public static void RandomException()
        {
        }
    }
}
