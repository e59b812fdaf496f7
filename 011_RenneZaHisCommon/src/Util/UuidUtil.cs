using System;

namespace RenneZa.His.Common
{
    public static class UuidUtil
    {
        /// <summary>
        /// A new identifier: 32 lower-case hex digits without dashes.
        /// </summary>
        public static string GetUuid()
        {
            return Guid.NewGuid().ToString("N");
        }
    }
}
