/*
 * Carries the arguments for call 1901 as entries of the inherited dictionary model, each property
 * reading and writing the entry keyed by its own name. The constructor stores true under valiFlag,
 * so a new instance starts with that flag set until a caller clears it.
 */
namespace RenneZa.His.YiBao.Plug.GuiZhou.GzOrg.Fragments
{
    using Newtonsoft.Json.Linq;
    using System;
    using RenneZa.Common.Model;

    public class Call1901Args : DictionaryModel
    {
        public Call1901Args()
        {
            valiFlag = true;
        }

        public string type
        {
            get => GetString("type");
            set => SetValue(value, "type");
        }

        public string parentValue
        {
            get => GetString("parentValue");
            set => SetValue(value, "parentValue");
        }

        public string admdvs
        {
            get => GetString("admdvs");
            set => SetValue(value, "admdvs");
        }

        public DateTime? date
        {
            // The cast to DateTime? throws if the stored entry holds a value of another type; a
            // null entry gives null.
            get => (DateTime?)GetValue("date");
            set => SetValue(value, "date");
        }

        public bool valiFlag
        {
            get => GetBool("valiFlag");
            set => SetValue(value, "valiFlag");
        }

        public JArray list
        {
            get => (JArray)GetValue("list");
            set => SetValue(value, "list");
        }
    }
}
