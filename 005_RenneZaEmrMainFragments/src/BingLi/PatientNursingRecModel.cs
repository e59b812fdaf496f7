/*
 * Extends the PatientNursingRec record with four flags stored through the base class's GetBool and
 * SetValue, so that bindings see changes to this per-row state.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RenneZa.Emr.Models.Db;

namespace RenneZa.Emr.Main.Fragments.BingLi
{
    public class PatientNursingRecModel : PatientNursingRec
    {
        public bool IsNewLine { get => GetBool(nameof(IsNewLine)); set => SetValue(value, nameof(IsNewLine)); }

        public bool IsNewQz { get => GetBool(nameof(IsNewQz)); set => SetValue(value, nameof(IsNewQz)); }

        public bool IsNewDate { get => GetBool(nameof(IsNewDate)); set => SetValue(value, nameof(IsNewDate)); }

        public bool IsSelected { get => GetBool(nameof(IsSelected)); set => SetValue(value, nameof(IsSelected)); }
    }
}
