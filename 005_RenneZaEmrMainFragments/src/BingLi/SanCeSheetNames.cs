namespace RenneZa.Emr.Main.Fragments.BingLi
{
    /// <summary>
    /// Event names of the temperature sheet whose time is written in words, or with the remark (this build's choice
    /// of names).
    /// </summary>
    public static class EmrSystemModuleNames
    {
        public const string EmrTiWenDanEventNameTrans = "转入";
        public const string EmrTiWenDanEventNameDaiShou = "分娩";
        public const string EmrTiWenDanEventNameShouShu = "手术";
        public const string EmrTiWenDanEventNameDaHuShi = "大手术";
    }

    /// <summary>
    /// Values of the setting that joins the surgery date to a surgery event (EmrSystem.EmrTiWenDanJoinShouSuDate).
    /// </summary>
    public static class EmrEventProvider
    {
        public static class EventProvider
        {
            /// <summary>The event shows the surgery date with its remark.</summary>
            public const string EventDate = "1";
        }
    }

    /// <summary>
    /// Local settings the temperature sheet reads with HisConfiguration.GetConfig.
    /// </summary>
    public static class HisConfigItem
    {
        /// <summary>"1" when the sheet prints on A4; the same setting the sheet's paper switch writes.</summary>
        public const string PRINT_PAPER_SIZE_IS_A4 = "IsA4Sheet";
    }
}
