/*
 * Builds the request for the invoice issue service. A caller fills the properties, Validate checks
 * them, and PrepareParam copies each field into a parameter dictionary under its camel-case key.
 * Both overrides call the base class first, so the base fields are checked and added before these.
 * Scalar fields go in as plain values, and only the date is turned into a string. The four lists
 * and the print block go in as the objects themselves, and their contents are checked in Validate
 * rather than here.
 */
namespace RenneZa.ThirdParty.Api.Busi.BSNonTaxAndBill.Request.Invoice {

using System;
using System.Collections.Generic;
using RenneZa.ThirdParty.Api;
using RenneZa.ThirdParty.Api.Util;
using RenneZa.ThirdParty.Api.Busi.BSNonTaxAndBill.Request.Base;
using RenneZa.ThirdParty.Api.Busi.BSNonTaxAndBill.Response.Invoice;
using RenneZa.ThirdParty.Api.Busi.BSNonTaxAndBill.Domain;


/// <summary>
/// The type argument names the response class that pairs with this request, and ServiceName gives
/// the fixed service key it is sent under.
/// </summary>
public class BelviVexBSNTABInvoiceIssueDoRequest : BelviVexBSNTABPlaceCodeQueryBase<BelviVexBSNTABInvoiceIssueDoResponse> {

    
    /// <summary>
    /// 单据版次
    /// 必须	最大长度：64字节
    /// </summary>
	private string serialNumber;

    
    /// <summary>
    /// 缴款人名称
    /// 必须	最大长度：200字节
    /// </summary>
	private string payer;

    
    /// <summary>
    /// 缴款人联系方式
    /// 可以空	最大长度：64字节
    /// </summary>
	private string payerTel;

    
    /// <summary>
    /// 开票日期
    /// 必须	最大长度：
    /// </summary>
	private DateTime date;

    
    /// <summary>
    /// 开票人
    /// 必须	最大长度：30字节
    /// </summary>
	private string author;

    
    /// <summary>
    /// 缴款人类型
    /// 必须	最大长度：30字节
    /// </summary>
	private string payerType;

    
    /// <summary>
    /// 统一社会信用代码
    /// 可以空	最大长度：64字节
    /// </summary>
	private string creditCode;

    
    /// <summary>
    /// 业务标识编码
    /// 必须	最大长度：1字节
    /// </summary>
	private string billCode;

    
    /// <summary>
    /// 所属法人单位编码
    /// 必须	最大长度：
    /// </summary>
	private string billBatchCode;

    
    /// <summary>
    /// 业务专属编码
    /// 必须	最大长度：128字节
    /// </summary>
	private string billNo;

    
    /// <summary>
    /// 金额合计
    /// 必须	最大长度：10字节
    /// </summary>
	private decimal totalAmt;

    
    /// <summary>
    /// 入库标志
    /// 必须	最大长度：30字节
    /// </summary>
	private string recMode;

    
    /// <summary>
    /// 备注
    /// 可以空	最大长度：180字节
    /// </summary>
	private string memo;

    
    /// <summary>
    /// 扩展信息
    /// 可以空
    /// </summary>
	private List<ExtendInfo> extendInfos;

    
    /// <summary>
    /// 打印信息
    /// 可以空
    /// </summary>
	private PrintInfo printInfo;

    
    /// <summary>
    /// 提示信息
    /// 可以空
    /// </summary>
	private List<NoticeInfo> noticeInfos;

    
    /// <summary>
    /// 收费项目明细
    /// 必须
    /// </summary>
	private List<ItemDetail> itemDetails;

    
    /// <summary>
    /// 辅助信息
    /// 必须
    /// </summary>
	private List<AssistInfo> assistInfos;

    public override string ServiceName {
        get { return "bs.ntab.invoiceIssue.do"; }
    }

    public string SerialNumber {
        get { return this.serialNumber; }
        set { this.serialNumber = value; }
    }

    public string Payer {
        get { return this.payer; }
        set { this.payer = value; }
    }

    public string PayerTel {
        get { return this.payerTel; }
        set { this.payerTel = value; }
    }

    /// <summary>
    /// Holds the time of day as well as the date, since PrepareParam writes hours, minutes and
    /// seconds.
    /// </summary>
    public DateTime Date {
        get { return this.date; }
        set { this.date = value; }
    }

    public string Author {
        get { return this.author; }
        set { this.author = value; }
    }

    public string PayerType {
        get { return this.payerType; }
        set { this.payerType = value; }
    }

    public string CreditCode {
        get { return this.creditCode; }
        set { this.creditCode = value; }
    }

    public string BillCode {
        get { return this.billCode; }
        set { this.billCode = value; }
    }

    public string BillBatchCode {
        get { return this.billBatchCode; }
        set { this.billBatchCode = value; }
    }

    public string BillNo {
        get { return this.billNo; }
        set { this.billNo = value; }
    }

    /// <summary>
    /// A decimal, so amounts keep exact cents; Validate gives it a lower bound of zero and
    /// PrepareParam passes it on unformatted.
    /// </summary>
    public decimal TotalAmt {
        get { return this.totalAmt; }
        set { this.totalAmt = value; }
    }

    public string RecMode {
        get { return this.recMode; }
        set { this.recMode = value; }
    }

    public string Memo {
        get { return this.memo; }
        set { this.memo = value; }
    }

    public List<ExtendInfo> ExtendInfos {
        get { return this.extendInfos; }
        set { this.extendInfos = value; }
    }

    public PrintInfo PrintInfo {
        get { return this.printInfo; }
        set { this.printInfo = value; }
    }

    public List<NoticeInfo> NoticeInfos {
        get { return this.noticeInfos; }
        set { this.noticeInfos = value; }
    }

    public List<ItemDetail> ItemDetails {
        get { return this.itemDetails; }
        set { this.itemDetails = value; }
    }

    public List<AssistInfo> AssistInfos {
        get { return this.assistInfos; }
        set { this.assistInfos = value; }
    }

    /// <summary>
    /// Keys are added with Add, which on a standard dictionary throws if the key is already there,
    /// so the base class must not add any of these names. Optional fields that are null are still
    /// added as keys, with a null value.
    /// </summary>
    protected override void PrepareParam(IDictionary<string, Object> paramters) {
        base.PrepareParam(paramters);

        paramters.Add("serialNumber", this.serialNumber);
        paramters.Add("payer", this.payer);
        paramters.Add("payerTel", this.payerTel);
        // HH gives a 24-hour clock, so 3:30 PM is written as 15:30:00, and every part is
        // zero-padded, so the fifth day of a month shows as 05.
        paramters.Add("date", this.date.ToString("yyyy-MM-dd HH:mm:ss"));
        paramters.Add("author", this.author);
        paramters.Add("payerType", this.payerType);
        paramters.Add("creditCode", this.creditCode);
        paramters.Add("billCode", this.billCode);
        paramters.Add("billBatchCode", this.billBatchCode);
        paramters.Add("billNo", this.billNo);
        // Passed as a decimal, not a string, so how it is written out is left to whatever
        // serializes the dictionary.
        paramters.Add("totalAmt", this.totalAmt);
        paramters.Add("recMode", this.recMode);
        paramters.Add("memo", this.memo);
        // The lists and the print block go in as references, not copies, so later changes to them
        // show through the dictionary.
        paramters.Add("extendInfos", this.extendInfos);
        paramters.Add("printInfo", this.printInfo);
        paramters.Add("noticeInfos", this.noticeInfos);
        paramters.Add("itemDetails", this.itemDetails);
        paramters.Add("assistInfos", this.assistInfos);
    }

    /// <summary>
    /// Checks run in a fixed order: base fields first, then the required scalars, the amount, the
    /// print block and the lists.
    /// </summary>
    public override void Validate() {
        base.Validate();

        RequestValidator.ValidateRequired("serialNumber", this.serialNumber);
        RequestValidator.ValidateRequired("payer", this.payer);
        // date is a DateTime value type, so it is never null; an unset date holds
        // DateTime.MinValue.
        RequestValidator.ValidateRequired("date", this.date);
        RequestValidator.ValidateRequired("author", this.author);
        RequestValidator.ValidateRequired("payerType", this.payerType);
        RequestValidator.ValidateRequired("billCode", this.billCode);
        // totalAmt is checked against a lower bound of zero rather than for presence, since a
        // decimal always has a value.
        RequestValidator.ValidateDecimalMinValue("totalAmt", this.totalAmt, Decimal.Zero);
        RequestValidator.ValidateRequired("recMode", this.recMode);
        // The print block is optional, so it is validated only when set; calling Validate on a
        // null reference would throw.
        if(this.printInfo != null){
            printInfo.Validate();
        }
        // Each list's elements are validated through BelviVexUtils. Only itemDetails is passed false,
        // so the lists get different handling under the same call.
        BelviVexUtils.BatchValidateObject(this.extendInfos, true);
        BelviVexUtils.BatchValidateObject(this.noticeInfos, true);
        BelviVexUtils.BatchValidateObject(this.itemDetails, false);
        BelviVexUtils.BatchValidateObject(this.assistInfos, true);
    }


}

}
