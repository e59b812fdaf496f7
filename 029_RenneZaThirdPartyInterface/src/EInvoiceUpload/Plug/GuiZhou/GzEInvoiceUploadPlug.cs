using RenneZa.His.Common;
using RenneZa.His.Models.Db;
using RenneZa.ThirdParty.Interface.EInvoiceUpload.Interface;
using RenneZa.ThirdParty.Interface.ElectronicInvoice.Model;

namespace RenneZa.ThirdParty.Interface.EInvoiceUpload.Plug.GuiZhou
{
    /// <summary>
    /// 医保电子票据 上传票据服务
    /// </summary>
    public partial class GzEInvoiceUploadPlug : EInvoiceUploadBase
    {
    }
}
