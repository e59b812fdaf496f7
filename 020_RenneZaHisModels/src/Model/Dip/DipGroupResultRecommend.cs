/*
 * Extends the DipGroupResult record with extra JSON-serialized members that all store through the
 * inherited dictionary accessors: a nullable match flag, several text fields and a color string.
 */
using System.Text;

namespace RenneZa.His.Models.Model.Dip
{
    public class DipGroupResultRecommend : Db.DipGroupResult
    {
        /// <summary>
        /// IsCurrentMatch unboxes the stored object to bool?, giving three states: true, false and
        /// unset. A stored value of any type other than bool or null makes the cast throw.
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public bool? IsCurrentMatch { get { return (bool?)this.GetValue(); } set { this.SetValue(value); } }
        [Newtonsoft.Json.JsonProperty]
        public string GroupTypeText { get { return this.GetString(); } set { this.SetValue(value); } }
        [Newtonsoft.Json.JsonProperty]
        public string PointValueText { get { return this.GetString(); } set { this.SetValue(value); } }
        [Newtonsoft.Json.JsonProperty]
        public string PaymentStandardText { get { return this.GetString(); } set { this.SetValue(value); } }
        [Newtonsoft.Json.JsonProperty]
        public string ProfitLossText { get { return this.GetString(); } set { this.SetValue(value); } }
        [Newtonsoft.Json.JsonProperty]
        public string RatioText { get { return this.GetString(); } set { this.SetValue(value); } }
        [Newtonsoft.Json.JsonProperty]
        public string RatioTypeText { get { return this.GetString(); } set { this.SetValue(value); } }
        /// <summary>
        /// ProfitLossColor is free text, and nothing here ties it to ProfitLossText.
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public string ProfitLossColor { get { return this.GetString(); } set { this.SetValue(value); } }
        [Newtonsoft.Json.JsonProperty]
        public string MainSurgeryTypeText { get { return this.GetString(); } set { this.SetValue(value); } }
    }
}
