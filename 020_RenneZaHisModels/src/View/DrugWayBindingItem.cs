/*
 * Extends the drug-way binding item with extra view state: an IsDbData flag, three boolean *Vis
 * flags, a column count and a name style string. Each property reads through the inherited
 * GetBool, GetInt or GetString and writes through SetValue, using a key that equals the property's
 * own name.
 */
using RenneZa.His.Models.Db;

namespace RenneZa.His.Models.View
{
    public class DrugWayBindingItem : GyDictDrugWayBindItem
    {
        /// <summary>
        /// 是否是数据库中的数据，如果是则为False
        /// </summary>
        public bool IsDbData
        {
            get { return GetBool("IsDbData"); }
            set { SetValue(value, "IsDbData");}
        }

        public bool ItemTypeVis
        {
            get { return GetBool("ItemTypeVis"); }
            set { SetValue(value, "ItemTypeVis"); }
        }

        public bool ItemNameVis
        {
            get { return GetBool("ItemNameVis"); }
            set { SetValue(value, "ItemNameVis"); }
        }

        public bool QuantityVis
        {
            get { return this.GetBool("QuantityVis"); }
            set { this.SetValue(value, "QuantityVis"); }
        }

        public int ColumnCount
        {
            get { return this.GetInt("ColumnCount"); }
            set { this.SetValue(value, "ColumnCount"); }
        }

        /// <summary>
        /// The style is kept as a plain string, and this class does not interpret it.
        /// </summary>
        public string NameItemStyle
        {
            get { return this.GetString("NameItemStyle"); }
            set { this.SetValue(value, "NameItemStyle"); }
        }

    }
}
