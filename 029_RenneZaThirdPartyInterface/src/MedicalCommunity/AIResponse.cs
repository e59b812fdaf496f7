/*
 * Carries an AI audit reply: a code, a message and an untyped data payload resolved at run time.
 */
namespace RenneZa.ThirdParty.Interface.MedicalCommunity
{
    /// <summary>
    /// AI审方回参
    /// </summary>
    public class AIResponse
    {
        public string code { get; set; }

        public string msg { get; set; }

        public dynamic data { get; set; }
    }
}
