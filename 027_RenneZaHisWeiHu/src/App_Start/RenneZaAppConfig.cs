using RenneZa.Common.Model;
namespace RenneZa.His.WeiHu.App_Start
{
    /// <summary>
    /// Adds nothing; all settings come from AppConfig.
    /// </summary>
    public class RenneZaAppConfig : AppConfig
    {
    }
}
