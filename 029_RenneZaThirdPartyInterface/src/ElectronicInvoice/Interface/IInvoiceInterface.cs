/*
 * Declares the contract an electronic invoice provider implements. Callers initialize, check the
 * connection and log in, then issue, cancel and print invoices for outpatient registration,
 * outpatient settlement, inpatient settlement and inpatient deposits. Issuing methods take an
 * InvoiceInfo and return an InvoiceTable, and the Undo methods take a ReturnInvoiceInfo instead.
 * Per the doc comments, an invoice can also be reversed by calling the issuing method again with
 * negative amounts.
 */
using RenneZa.ThirdParty.Interface.ElectronicInvoice.Model;

namespace RenneZa.ThirdParty.Interface.ElectronicInvoice.Interface
{
    
    public interface IInvoiceInterface
	{
        //1. 调用此方法进行初始化
        bool Init();

        //有些对接方式需要首先检查是否与服务器建立连接
        bool IsConnection();
        /**
		 * 返回当前支持的登录模式类型，一般分为普通登录和签名登录
		 */
        string[] LoginType();

        /**
         * 获取登录验证码的接口
         */
        string[] LoginCode(params string[] loginData);
        /**
         * 发送手机验证码的接口
         */
        bool LoginCheck(params string[] checkData);
        //检查发票是否有打印权限
        bool IsHavePrint();
        //是否使用发票号
        bool IsUseInvoiceNo();
        /// <summary>
        /// 门诊挂号开票（冲销发票请使用相同方法，金额使用负数）。
        /// </summary>
        /// <param name="invoice"></param>
        /// <returns></returns>
        InvoiceTable MzGuaHaoKaiPiao(InvoiceInfo invoice);

        //门诊挂号退票
        InvoiceTable MzGuaHaoUndo(ReturnInvoiceInfo invoice);

        /// <summary>
        /// 门诊结算开票（金额使用负数的话，可冲销发票）。
        /// </summary>
        /// <param name="invoice"></param>
        /// <returns></returns>
        InvoiceTable MzJieSuanKaiPiao(InvoiceInfo invoice);

        //门诊结算退票
        InvoiceTable MzJieSuanUndo(ReturnInvoiceInfo invoice);

        /// <summary>
        /// 住院正式结算开票（冲销发票请使用相同方法，金额使用负数）。
        /// </summary>
        /// <param name="invoice"></param>
        /// <returns></returns>
        InvoiceTable ZyJieSuanKaiPiao(InvoiceInfo invoice);

        //住院正式结算退票
        InvoiceTable ZyJieSuanUndo(ReturnInvoiceInfo invoice);

        /// <summary>
        /// 住院预交金开票（冲销发票请使用相同方法，金额使用负数）。
        /// </summary>
        /// <param name="invoice"></param>
        /// <returns></returns>
        InvoiceTable ZyYuJiaoJinKaiPiao(InvoiceInfo invoice);

        //住院预交金退票
        InvoiceTable ZyYuJiaoJinUndo(ReturnInvoiceInfo invoice);

        //打印（预览、默认打印机打印和网络结算发票打印）。
        void MzPrintInvoice(InvoiceInfo invoice, bool isShowPreview = false);
        //打印（预览、默认打印机打印和网络结算发票打印）。
        void ZyPrintInvoice(InvoiceInfo invoice, bool isShowPreview = false);
        /// <summary>
        /// Prints an inpatient deposit invoice. As with the two print methods above, isShowPreview
        /// defaults to false.
        /// </summary>
        void ZyYuJiaoJinPrint(InvoiceInfo invoice, bool isShowPreview = false);

        //是否支持医保预交金
        bool IsHaveZyYjj();

        /// <summary>
        /// Outpatient and inpatient invoice numbers come from separate methods, matching the Mz and
        /// Zy split of the issuing methods.
        /// </summary>
        string GetMzInvoiceNo();
        string GetZyInvoiceNo();
        /// <summary>
        /// The invoice type is a plain string rather than an enum, so each implementation defines
        /// its own values.
        /// </summary>
        string GetInvoiceType();
    }
}
