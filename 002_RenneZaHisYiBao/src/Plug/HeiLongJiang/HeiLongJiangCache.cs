namespace RenneZa.His.YiBao.Plug.HeiLongJiang
{
    /// <summary>
    /// Local settings of the HeiLongJiang card reader, written from its caller (RaldaVioReadCardFgm
    /// saves the Harbin-card choice under this key when it closes; RaldaVioReadCardFgmVM reads the
    /// same key).
    /// </summary>
    public static class HeiLongJiangCache
    {
        public const string HaErBinCard_Config = "IsHaErBinCard";
    }
}
