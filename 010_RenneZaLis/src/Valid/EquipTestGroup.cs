/*
 * Extends the test-group record with an equipment name, an order number and a related id, kept in
 * the same named value store through GetString, GetInt and SetValue. Validation adds no checks
 * beyond those of the base record.
 */
using RenneZa.Lis.Models.Db;

namespace RenneZa.Lis.Valid
{
    public class EquipTestGroup : DbTestGroup
    {
        public string EquipName
        {
            get { return GetString(nameof(EquipName)); }
            set { SetValue(value, nameof(EquipName)); }
        }

        public int OrderNo
        {
            get { return GetInt(nameof(OrderNo)); }
            set { SetValue(value, nameof(OrderNo)); }
        }

        public string RelateId
        {
            get { return GetString(nameof(RelateId)); }
            set { SetValue(value, nameof(RelateId)); }
        }

        public override bool Validate()
        {
            if (!base.Validate())
                return false;
            return true;
        }
    }
}
