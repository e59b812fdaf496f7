namespace RenneZa.His.WeiHu.App_Start
{
    /// <summary>
    /// Adds nothing; all settings come from RenneZaBasicAppConfig.
    /// </summary>
    public class RenneZaAppConfig : RenneZaBasicAppConfig
    {
    }
}
