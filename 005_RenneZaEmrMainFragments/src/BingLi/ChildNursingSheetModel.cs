/*
 * Extends the ChildNursingSheet record with twelve extra bool properties, each read through the
 * base class's GetBool and written through its SetValue, so the values live wherever those helpers
 * keep them and not in fields of this class.
 */
using System.Windows;
using RenneZa.Common;
using RenneZa.Controls.Component;

namespace RenneZa.Emr.Main.Fragments.BingLi
{
    public class ChildNursingSheetModel : Models.Db.ChildNursingSheet
    {
        /// <summary>
        /// Every property follows this same pattern and neither accessor names a field or key, so
        /// adding a flag only means repeating this line under a new property name.
        /// </summary>
        public bool IsNewLine { get => GetBool(); set => SetValue(value); }
        public bool IsNewQz { get => GetBool(); set => SetValue(value); }
        public bool IsNewDate { get => GetBool(); set => SetValue(value); }
        public bool IsKqBool { get => GetBool(); set => SetValue(value); }
        public bool IsWhBool { get => GetBool(); set => SetValue(value); }
        public bool IsXtBool { get => GetBool(); set => SetValue(value); }
        public bool IsXyBool { get => GetBool(); set => SetValue(value); }
        public bool IsBsBool { get => GetBool(); set => SetValue(value); }
        public bool IsGcBool { get => GetBool(); set => SetValue(value); }
        public bool IsZsBool { get => GetBool(); set => SetValue(value); }
        public bool IsXsBool { get => GetBool(); set => SetValue(value); }
        public bool IsXsZcBool { get => GetBool(); set => SetValue(value); }
    }
}
