/*
 * Extends the PwMdtrtInfo record with a status number and two prescription numbers, each stored in
 * the inherited keyed store under its own name and marked with JsonProperty for Newtonsoft.Json
 * serialization.
 */
using Newtonsoft.Json;
using RenneZa.His.Models.Db;

namespace RenneZa.His.MenZhen.ViewModel
{
    public class PwMdtrtInfoVm : PwMdtrtInfo
    {
        [JsonProperty]
        public int Status
        {
            get { return GetInt("Status"); }
            set { SetValue(value, "Status"); }
        }
        [JsonProperty]
        public string RxNo
        {
            get { return this.GetString("RxNo"); }
            set { this.SetValue(value, "RxNo"); }
        }

        [JsonProperty]
        public string HiRxNo
        {
            get { return GetString("HiRxNo"); }
            set { SetValue(value, "HiRxNo"); }
        }
    }
}
