using System;

namespace RenneZa.His.Common
{
    /// <summary>
    /// Formats of dates sent to the server.
    /// </summary>
    public enum DataType
    {
        /// <summary>yyyy-MM-dd HH:mm:ss</summary>
        DATE1
    }

    public static class DateUtil
    {
        public static string Format(DateTime date, DataType type)
        {
            return date.ToString("yyyy-MM-dd HH:mm:ss");
        }
    }
}
