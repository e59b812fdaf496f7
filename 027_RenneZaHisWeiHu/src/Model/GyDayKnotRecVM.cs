/*
 * Adds an isChecked flag to GyDayKnotRec, stored under its own key.
 */
namespace RenneZa.His.WeiHu.Model
{
    using RenneZa.His.Models.Db;

    public class GyDayKnotRecVM : GyDayKnotRec
    {
        public bool isChecked { get=> GetBool("isChecked"); set=>this.SetValue(value, "isChecked"); }
    }
}
