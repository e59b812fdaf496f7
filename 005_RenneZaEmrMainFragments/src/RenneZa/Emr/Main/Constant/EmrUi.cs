namespace RenneZa.Emr.Main.Constant
{
    /// <summary>
    /// Report names the record pages look up with HisModule.HisReport (this build's choice of names).
    /// </summary>
    public static class EmrUi
    {
        /// <summary>The newborn observation chart.</summary>
        public const string EmrTwdjPrintBabySanCe = "新生儿护理观察单";

        /// <summary>The newborn observation chart on 16K paper.</summary>
        public const string EmrTwdjPrintBabySanCe16K = "新生儿护理观察单_16K";
    }
}
