using Newtonsoft.Json;
using RenneZa.Common;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.His.Models;
using RenneZa.ThirdParty.Api;
using Renneza.Service.Client;
using System;
using System.Linq;

namespace RenneZa.ThirdParty.Interface.Soldevex.Fragments
{
    /// <summary>
    /// 医保追溯码列表ViewModel
    /// </summary>
    public partial class TraceCodeToAliViewModel : ListViewModel<dynamic>
    {
#if false // another version's upload of pharmacy sales to an insurance direct-pay platform (AliMedicalInsClient, MedicalInsCommonDataManager's PostOrder, MedTmbTrade, queries through Client.Call over V_MED_* views, ProgressService, MessageWindow: none exists in the program); nothing calls it; trace codes go to the platform through AliSoldevexApiUtil
        private async void ContinueUpload()
        {
            var hospId = SHisCommonDataManager.Instance.V_HOSPITAL_ID;
            var key = AliMedicalInsClient.AliMedicalInsConfig.SecreteKey;
            // Single quotes are doubled so the ids can sit inside the SQL string literals. A null
            // value becomes an empty string.
            dynamic medHos = (await Client.Call("v2.common.query", new InQueryByEntity()
            {
                AdditionalParameter = string.Format(@"HOSP_ID='{0}' and KEY_CODE='{1}'",
                    (Convert.ToString(hospId) ?? "").Replace("'", "''"),
                    (Convert.ToString(key) ?? "").Replace("'", "''")),
                EntityName = "V_MED_HOSPITAL"
            })).Result;
            // No matching registration row means nothing is uploaded.
            if(medHos==null)
            {
                await MessageWindow.ShowDialog("上传追溯码失败，医院未接入医保直付平台");
                return;
            }
            var isCancel = false;
            // Each pass fetches one unsent successful sale. The loop ends only because a sale
            // accepted by the platform is updated to UPLOAD_TRACING_STATUS=1 below; otherwise the
            // same sale would be returned again.
            while (true)
            {
                // Only sales with at least one drug row with COPIES>0 are taken, so a sale with no
                // quantities is never sent.
                dynamic item = (await Client.Call("v2.common.query", new InQueryByEntity()
                {
                    EntityName = "V_MED_TRADE",
                    AdditionalParameter = string.Format(@" a.UPLOAD_TRACING_STATUS=0 and a.TRADE_STATUS={0} 
                        and exists(select 1 from med_tradedrug d where d.trade_id=a.TRADE_ID and d.COPIES>0)", (int)TradeStatus.Success)
                })).Result;

                if (item == null)
                {
                    ProgressService.Instance.ProgressValue = 100;
                    ProgressService.Instance.ActionEnd();
                    if (!isCancel)
                        await MessageWindow.ShowDialog("上传完成");
                    return;
                }

                ProgressService.Instance.Reset("正在上传,请稍后...", new bool?(true));
                long tradeId = item.TRADE_ID;
                long hospitalId = item.HOSP_ID;
                
                dynamic drugs = (await Client.Call("v2.common.query", new InQueryByEntity()
                {
                    EntityName = "V_MED_TRADE_DRUG",
                    AdditionalParameter = string.Format(" HOSP_ID={0} and TRADE_ID = {1}", hospitalId, tradeId)
                })).Result;
                
                MedTmbTrade m = new MedTmbTrade();
                m.setHospId(hospitalId.ToString());
                m.setTmbType("03");
                m.setTmbOrderNo(item.TRADE_NO);
                m.setTradeDate(DateTimeUtil.FormatToStrFull(item.TRADE_TIME.ToString()).ToString());
                dynamic member = (await Client.Call("v2.common.query",new InQueryByEntity()
                    {
                        DataScope = "0",
                        EntityName = "V_MED_MEMBER",
                        AdditionalParameter = string.Format(" OPERATOR_ID = {0} and HOSP_ID = {1}",item["OPERATOR_ID"],item["HOSP_ID"])
                    })).Result;
                m.setOperNo(member.MEMBER_NO);
                var drugsList = new object[drugs.Count];
                for (int i = 0; i < drugsList.Length; i++)
                {
                    var commitDrug = new MedTmbTradeDrug();
                    var drug = drugs[i];
                    dynamic medDrug = (await Client.Call("v2.common.query", new InQueryByEntity() {
                        EntityName = "V_MED_DRUG",
                        AdditionalParameter = string.Format(" HOSP_ID={0} and DRUG_ID = {1}",hospitalId,drug.DRUG_ID) })).Result;
                    // The drug code comes from QUERY_CODE in V_MED_DRUG, not from the sale's drug
                    // row.
                    string queryCode = medDrug.QUERY_CODE;
                    commitDrug.setDrugCode(queryCode);
                    commitDrug.setDrugName(drug.DRUG_NAME);
                    commitDrug.setDrugNum(drug.COPIES.ToString());
                    commitDrug.setPrice(drug.TRADE_PRICE.ToString());
                    commitDrug.setDosageForm(drug.DRUG_QCFORM);
                    commitDrug.setDrugSpec(drug.DRUG_SPEC);
                    
                    // The drug row's BARCODE is sent as the tracing code.
                    var barCode=drug.BARCODE;
                    commitDrug.setTracingCode(barCode);
                    drugsList[i] = commitDrug;
                }
                m.setMedTmbTradeDrugList(drugsList);
                PostOrderRequest request = new PostOrderRequest();
                request.setAppMethod("alibaba.ehc.ynybds.tmb.order.post");
                request.setOrderInfo(JsonConvert.SerializeObject(m));
                PostOrderResponse response = MedicalInsCommonDataManager.Instance.AliMedicalIns.PostOrder(request);
                // Any code other than "0" stops the whole run. Earlier sales stay marked as sent,
                // and this sale keeps status 0, so it is picked up on the next run.
                if (response.getMsgCode() != "0")
                {
                    ProgressService.Instance.ActionEnd();
                    await MessageWindow.ShowDialog(response.getMsgInfo());
                    return;
                }
                // The sale is marked only after the platform accepts it. The update is keyed by
                // TRADE_ID and ignores null fields.
                item.UPLOAD_TRACING_STATUS = 1;
                await Client.Call("v2.common.update", new InUpdateByEntity()
                {
                    IgnoreNull = true,
                    UpdateEntity = item,
                    PrimaryKeys = new object[] { "TRADE_ID" },
                    DataScope = "0",
                    EntityName = "V_MED_TRADE"
                });
                // The + 1 is added after the division. For example, Index 3 and Count 10 give
                // 3*100/10+1 = 31.
                var progressValue = (double)this.Index * 100.0 / this.Data.Count + 1;
                ProgressService.Instance.ProgressValue = progressValue;
            }
        }
#endif
    }
}
