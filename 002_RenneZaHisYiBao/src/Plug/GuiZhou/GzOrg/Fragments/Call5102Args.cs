/*
 * Carries the arguments for call 5102: five practitioner string fields and a feedetail JSON array.
 * Each is stored in the inherited dictionary model under a key equal to its property name.
 */
namespace RenneZa.His.YiBao.Plug.GuiZhou.GzOrg.Fragments
{
    using Newtonsoft.Json.Linq;
    using RenneZa.Common.Model;

    public class Call5102Args : DictionaryModel
    {
        public string prac_psn_type
        {
            get => GetString("prac_psn_type");
            set => SetValue(value, "prac_psn_type");
        }
        public string psn_cert_type
        {
            get => GetString("psn_cert_type");
            set => SetValue(value, "psn_cert_type");
        }
        public string certno
        {
            get => GetString("certno");
            set => SetValue(value, "certno");
        }
        public string prac_psn_name
        {
            get => GetString("prac_psn_name");
            set => SetValue(value, "prac_psn_name");
        }
        public string prac_psn_code
        {
            get => GetString("prac_psn_code");
            set => SetValue(value, "prac_psn_code");
        }

        public JArray feedetail
        {
            // The (JArray) cast throws if the entry holds any other type, so callers must store a
            // JArray here, not its serialized text.
            get => (JArray)GetValue("feedetail");
            set => SetValue(value, "feedetail");
        }
    }
}
