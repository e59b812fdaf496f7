namespace RenneZa.ThirdParty.Api.Busi.BSNonTaxAndBill.Interfaces
{
    /// <summary>
    /// Marks a request that the client sends through the agency DLL instead of over HTTP.
    /// </summary>
    public interface ICallDllInterface
    {
    }
}
