/*
 * Wraps the hospital equipment report model; Validate adds no rules of its own and returns the
 * base result.
 */
using RenneZa.Lis.Models.Db;

namespace RenneZa.Lis.Valid
{
    /// <summary>
    /// 医院设备报告  TB_HOSPITAL_EQUIP_REP
    /// </summary>
    public class HospitalEquipRep : DbHospitalEquipRep
    {
     
        public override bool Validate()
        {
            if (!base.Validate())
            {
                return false;
            }

            return true;
        }
    }
}
