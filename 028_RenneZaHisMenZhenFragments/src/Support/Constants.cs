namespace RenneZa.His.MenZhen
{
    /// <summary>Codes and flags the outpatient screens compare with.</summary>
    public static partial class Constants
    {
        /// <summary>Parent-order code of a stopped (终止) order.</summary>
        public const string FyzZZ = "ZZ";

        public const string Flag1 = "1";

        /// <summary>The calling centre's success code.</summary>
        public const int RESPONSE_CODE_SUCC = 200;

        /// <summary>Name of the registration fee item (挂号诊查费).</summary>
        public const string REGISTER_DIAG_PROJECT = "挂号费";
    }
}
