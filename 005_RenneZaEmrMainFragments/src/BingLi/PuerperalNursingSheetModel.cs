/*
 * Extends the nursing sheet record with three boolean flags, each read and written through the
 * inherited GetBool and SetValue under its own property name via nameof, so renaming a property
 * also changes its key.
 */
using System.Windows;
using System.Windows.Controls;
using RenneZa.Emr.Models.Db;
using RenneZa.Common.Model.View;

namespace RenneZa.Emr.Main.Fragments.BingLi
{
    public class PuerperalNursingSheetModel : PuerperalNursingSheet 
    {
        public bool IsNewLine
        {
            get { return GetBool(nameof(IsNewLine)); }
            set { SetValue(value, nameof(IsNewLine)); }
        }
        public bool IsNewQz
        {
            get { return GetBool(nameof(IsNewQz)); }
            set { SetValue(value, nameof(IsNewQz)); }
        }
        public bool IsNewDate
        {
            get { return GetBool(nameof(IsNewDate)); }
            set { SetValue(value, nameof(IsNewDate)); }
        }
    }

}
