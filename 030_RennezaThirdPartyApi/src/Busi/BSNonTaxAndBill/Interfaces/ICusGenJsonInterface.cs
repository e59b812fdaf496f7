/*
 * Declares a single method that turns any parameter object into a JSON string.
 */
namespace RenneZa.ThirdParty.Api.Busi.BSNonTaxAndBill.Interfaces
{
    /// <summary>
    /// 自定义生成json接口
    /// </summary>
    public interface ICusGenJsonInterface
    {
        string GenJsonData(object paramData);
    }
}
