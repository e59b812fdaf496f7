using System;

namespace RenneZa.Util
{
    /// <summary>
    /// The logged-in hospital and fresh record ids.
    /// </summary>
    public static class BaseContext
    {
        public static string HospCode => RenneZa.His.Common.His.his.HospitalCode;

        public static string GetUuid() => Guid.NewGuid().ToString("N");
    }
}
