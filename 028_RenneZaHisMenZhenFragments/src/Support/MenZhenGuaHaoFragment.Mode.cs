using Newtonsoft.Json.Linq;

namespace RenneZa.His.MenZhen.Fragments
{
    public partial class MenZhenGuaHaoFragment
    {
        /// <summary>What the screen does: "0" registration only (只有挂号), "1" registration with payment (挂号缴费).</summary>
        public string Mode { get; set; } = "0";

        /// <summary>The mode as the payment template reads it.</summary>
        public JObject ModeJObject => new JObject { ["mode"] = Mode, ["moduleId"] = MODULE_ID };
    }
}
