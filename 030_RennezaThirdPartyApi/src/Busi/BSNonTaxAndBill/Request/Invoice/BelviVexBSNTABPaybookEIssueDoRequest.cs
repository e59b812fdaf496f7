/*
 * Builds the single paybook issue request. Its whole payload is one SinglePaybook object, which
 * GenJsonData turns into JSON instead of spreading it into the parameter dictionary.
 */
namespace RenneZa.ThirdParty.Api.Busi.BSNonTaxAndBill.Request.Invoice {

using System;
using System.Collections.Generic;
using RenneZa.ThirdParty.Api;
using RenneZa.ThirdParty.Api.Util;
using RenneZa.ThirdParty.Api.Busi.BSNonTaxAndBill.Response.Invoice;
using RenneZa.ThirdParty.Api.Busi.BSNonTaxAndBill.Interfaces;
using RenneZa.ThirdParty.Api.Busi.BSNonTaxAndBill.Domain;
using Newtonsoft.Json;


public class BelviVexBSNTABPaybookEIssueDoRequest : WdRequestBase<BelviVexBSNTABPaybookEIssueDoResponse>,ICusGenJsonInterface {

    
    /// <summary>
    /// 入库请求
    /// 必须
    /// </summary>
	private SinglePaybook paybookData;

    
    public override string ServiceName {
        get { return "bs.ntab.paybookE.issue.do"; }
    }

    public SinglePaybook PaybookData {
        get { return this.paybookData; }
        set { this.paybookData = value; }
    }

    /// <summary>
    /// paramData is ignored; the result is PaybookData as indented JSON from Json.NET, and a null
    /// PaybookData gives the text null.
    /// </summary>
    public string GenJsonData(Object paramData){
        return JsonConvert.SerializeObject(PaybookData, Formatting.Indented);
    }

    /// <summary>
    /// Adds nothing, so no field of this request reaches the parameter dictionary.
    /// </summary>
    protected override void PrepareParam(IDictionary<string, Object> paramters) {
    }

    public override void Validate() {
        base.Validate();
        if(this.paybookData != null){
            paybookData.Validate();
        }
    }


}

}
