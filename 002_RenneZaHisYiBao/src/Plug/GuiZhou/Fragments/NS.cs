namespace RenneZa.His.YiBao.Plug.GuiZhou.Fragments
{
    /// <summary>
    /// 就诊凭证类型: the card types the Guizhou read-card dialogs offer, by their certificate type
    /// code (02 居民身份证, 03 社会保障卡, 04 电子健康卡).
    /// </summary>
    internal static class NS
    {
        public const string 电子凭证_身份证 = "02";
        public const string 电子凭证_社会保障卡 = "03";
        public const string 电子凭证_电子健康卡 = "04";
    }
}
