/*
 * Decides whether the logged-in user is linked to a patient: true when the current DoctorId, as a
 * string, equals any of four doctor ID fields or appears between '|' marks in Nurses.
 */
using System;
using RenneZa.His.Common;
using RenneZa.His.Models.View;
using RenneZa.His.ZhuYuan.Model;

namespace RenneZa.His.ZhuYuan.Common.Utils
{
    public class HuanZheUtil
    {
        public static bool IsMyHuanZhe(HuanZheQueryModel value)
        {
            if (RenneZa.His.Common.His.his.DoctorId.ToString().Equals(value.ZRDoctorID)
                || RenneZa.His.Common.His.his.DoctorId.ToString().Equals(value.ZZDoctorID)
                || RenneZa.His.Common.His.his.DoctorId.ToString().Equals(value.KZRDoctorID)
                || RenneZa.His.Common.His.his.DoctorId.ToString().Equals(value.ZYDoctorID)
                || value.Nurses.IndexOf("|" + RenneZa.His.Common.His.his.DoctorId.ToString() + "|") > -1)
            {
                return true;
            }
            return false;
        }
    }

}
