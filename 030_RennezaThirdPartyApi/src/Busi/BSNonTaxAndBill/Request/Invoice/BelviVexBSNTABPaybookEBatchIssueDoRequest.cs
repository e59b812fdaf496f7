/*
 * Builds the batch paybook issue request, which holds a batch number and a list of BatchPaybook
 * entries. It is sent under the key in ServiceName and uses the same response type as the single
 * paybook request.
 */
namespace RenneZa.ThirdParty.Api.Busi.BSNonTaxAndBill.Request.Invoice {

using System;
using System.Collections.Generic;
using RenneZa.ThirdParty.Api;
using RenneZa.ThirdParty.Api.Util;
using RenneZa.ThirdParty.Api.Busi.BSNonTaxAndBill.Response.Invoice;
using RenneZa.ThirdParty.Api.Busi.BSNonTaxAndBill.Domain;


public class BelviVexBSNTABPaybookEBatchIssueDoRequest : WdRequestBase<BelviVexBSNTABPaybookEIssueDoResponse> {

    
    /// <summary>
    /// 批次号
    /// 必须	最大长度：36字节
    /// </summary>
	private string batchNo;

	private List<BatchPaybook> paybooks;

    
    public override string ServiceName {
        get { return "bs.ntab.paybookE.batchIssue.do"; }
    }

    public string BatchNo {
        get { return this.batchNo; }
        set { this.batchNo = value; }
    }

    public List<BatchPaybook> Paybooks {
        get { return this.paybooks; }
        set { this.paybooks = value; }
    }

    /// <summary>
    /// Adds only batchNo and paybooks; this override does not call base.PrepareParam, while
    /// Validate does call base.Validate.
    /// </summary>
    protected override void PrepareParam(IDictionary<string, Object> paramters) {

        paramters.Add("batchNo", this.batchNo);
        paramters.Add("paybooks", this.paybooks);
    }

    public override void Validate() {
        base.Validate();

        RequestValidator.ValidateRequired("batchNo", this.batchNo);
        // paybooks is passed with false, as itemDetails is in the invoice request.
        BelviVexUtils.BatchValidateObject(this.paybooks, false);
    }


}

}
