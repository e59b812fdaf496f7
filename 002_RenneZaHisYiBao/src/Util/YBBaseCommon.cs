namespace RenneZa.His.YiBao.Util
{
    /// <summary>
    /// Input sources of an insured patient's look-up (context key YBContext.KeySource): "A" a
    /// non-local (异地) patient, "Q" a local one (this build's choice: the names' letters).
    /// </summary>
    public static class YBBaseCommon
    {
        public const string INPUT_SOURCE_A = "A";
        public const string INPUT_SOURCE_Q = "Q";
    }
}
