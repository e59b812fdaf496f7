namespace RenneZa.ThirdParty.Interface.ElectronicInvoice
{
    /// <summary>
    /// The log ids of the invoice devices that register one (BiiLogger kinds); each value is
    /// distinct from the plug-ins' own ids (5202, 13201).
    /// </summary>
    public enum EnumElectronicInvoiceDeviceModuleId
    {
        发票打印_辽宁东软 = 2102
    }
}
