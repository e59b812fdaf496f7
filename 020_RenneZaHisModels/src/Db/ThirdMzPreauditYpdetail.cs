/*
 * Exposes the entries of one detail row held in DictionaryModel as Json.NET-serialized properties,
 * each bound to one upper-case key. Every field except Ypje is read as a string, and Ypje is the
 * only numeric one, nullable.
 */
using RenneZa.Common.Model;

namespace RenneZa.His.Models.Db
{
    public class ThirdMzPreauditYpdetail : DictionaryModel
    {     
        [Newtonsoft.Json.JsonProperty]
        public string Id
        {            
            // Id is typed as a string in this model, unlike the long Id of ThirdMzPreRegister, so
            // code that compares the two must convert one side.
            get { return GetString("ID"); }
            set { SetValue(value, "ID"); }
        }

        [Newtonsoft.Json.JsonProperty]
        public string MainId
        {
            get { return GetString("MAIN_ID"); }
            set { SetValue(value, "MAIN_ID"); }
        }

        [Newtonsoft.Json.JsonProperty]
        public string Uuid
        {
            get { return GetString("UUID"); }
            set { SetValue(value, "UUID"); }
        }

        [Newtonsoft.Json.JsonProperty]
        public string Ypmc
        {
            get { return GetString("YPMC"); }
            set { SetValue(value, "YPMC"); }
        }

        [Newtonsoft.Json.JsonProperty]
        public string Yypc
        {
            get { return GetString("YYPC"); }
            set { SetValue(value, "YYPC"); }
        }

        [Newtonsoft.Json.JsonProperty]
        public string Dw
        {
            get { return GetString("DW"); }
            set { SetValue(value, "DW"); }
        }

        [Newtonsoft.Json.JsonProperty]
        public string Ypzl
        {
            get { return GetString("YPZL"); }
            set { SetValue(value, "YPZL"); }
        }

        [Newtonsoft.Json.JsonProperty]
        public string Zldw
        {
            get { return GetString("ZLDW"); }
            set { SetValue(value, "ZLDW"); }
        }

        [Newtonsoft.Json.JsonProperty]
        public decimal? Ypje
        {
            // The cast to decimal? unboxes, so the stored value must be null or a boxed decimal. A
            // double or int stored under this key throws InvalidCastException rather than
            // converting.
            get { return (decimal?)GetValue("YPJE"); }
            set { SetValue(value, "YPJE"); }
        }
     
    }
}
