/*
 * Wraps the feedetail JSON array for call 5101 as one keyed entry of the inherited dictionary
 * model.
 */
namespace RenneZa.His.YiBao.Plug.GuiZhou.GzOrg.Fragments
{
    using Newtonsoft.Json.Linq;
    using RenneZa.Common.Model;

    public class Call5101Args : DictionaryModel
    {
        public JArray feedetail
        {
            get => (JArray)GetValue("feedetail");
            set => SetValue(value, "feedetail");
        }
    }
}
