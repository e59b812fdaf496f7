/*
 * Picks the plugin behind invoice uploads. Create returns a new GzEInvoiceUploadPlug on each call,
 * so it never returns null.
 */
using RenneZa.His.Common;
using RenneZa.ThirdParty.Interface.EInvoiceUpload.Plug.GuiZhou;
using RenneZa.ThirdParty.Interface;
using RenneZa.ThirdParty.Interface.EInvoiceUpload.Interface;

namespace RenneZa.ThirdParty.Interface.EInvoiceUpload
{
    /// <summary>
    /// 工厂类 用来创建服务接口
    /// </summary>
    public class EInvoiceUploadFactory
    {
        /// <summary>
        /// 构建病案电子发票上传插件服务
        /// </summary>
        /// <returns></returns>
        public static IEInvoiceUploadInterface Create()
        {

            // Nothing is cached, so each service built by EInvoiceUploadService.New gets its own
            // plugin.
            return new GzEInvoiceUploadPlug();
        }

    }
}
