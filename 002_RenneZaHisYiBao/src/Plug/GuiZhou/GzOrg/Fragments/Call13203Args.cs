/*
 * Holds the arguments for call 13203 as keyed entries in the inherited dictionary model: an
 * optional begin date and a JSON array of data.
 */
namespace RenneZa.His.YiBao.Plug.GuiZhou.GzOrg.Fragments
{
    using Newtonsoft.Json.Linq;
    using System;
    using RenneZa.Common.Model;

    public class Call13203Args : DictionaryModel
    {
        public DateTime? begndate
        {
            get => (DateTime?)GetValue("begndate");
            set => SetValue(value, "begndate");
        }

        public JArray data
        {
            get => (JArray)GetValue("data");
            set => SetValue(value, "data");
        }
    }
}
