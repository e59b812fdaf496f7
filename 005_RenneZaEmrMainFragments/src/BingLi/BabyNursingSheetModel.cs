/*
 * Extends the nursing record sheet with three boolean flags, each read and written through the
 * inherited GetBool and SetValue helpers, keyed by the property's own name.
 */
using RenneZa.Emr.Models.Db;
using RenneZa.Controls;

namespace RenneZa.Emr.Main.Fragments.BingLi
{
    /// <summary>
    /// 护理记录单
    /// </summary>
    public class BabyNursingSheetModel : BabyNursingSheet
    {

        /// <summary>
        /// Because nameof supplies the key, renaming a property also renames the key it is stored
        /// under.
        /// </summary>
        public bool IsNewLine { get => GetBool(nameof(IsNewLine)); set => SetValue(value, nameof(IsNewLine)); }
        public bool IsNewQz { get => GetBool(nameof(IsNewQz)); set => SetValue(value, nameof(IsNewQz)); }
        public bool IsNewDate { get => GetBool(nameof(IsNewDate)); set => SetValue(value, nameof(IsNewDate)); }



    }
}
