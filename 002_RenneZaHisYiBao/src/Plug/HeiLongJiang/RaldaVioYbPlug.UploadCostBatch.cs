/*
 * Sends the patient's cost details to the medical insurance service as one batch and keeps the
 * returned batch id in the shared context. The other upload hooks here mostly return null.
 * UploadCostBatch projects each record of context.CostList onto a fixed field list. It wraps the
 * rows with the card number and operator and calls service BS0024. CostsUploadCancel resets that
 * batch id to "0", and HosInfoDownload calls BS0011 with an empty request.
 */
using RenneZa.His.YiBao.Exceptions;
using RenneZa.His.YiBao.Interface;
using RenneZa.His.YiBao.Model;
using RenneZa.His.YiBao.Util;
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Security;

namespace RenneZa.His.YiBao.Plug.HeiLongJiang
{
    public partial class RaldaVioYbPlug : YBBase
    {
        public override dynamic UploadCostBatch()
        {
            // Each uploaded row carries exactly these keys. A cost record missing any of them,
            // under this spelling or its lowercase form, aborts the whole batch with a
            // YBException.
            string[] uploadFields = { "feedetail_sn", "feedate", "rec_sn", "inv_no", "medfeetypid", "fee_ocur_time", "die_opt_no", "exp_opt_no", "reim_lv", "selfpay_prop", "bilamt", "cnt", "pric", "det_item_fee_sumamt" };
            Dictionary<string, string> items = this.context.items;
            // 只取结算，明细的数据
            List<Dictionary<string, Object>> ybCostList = new List<Dictionary<string, Object>>();
            context.CostList.ForEach(c =>
            {
                // context.items collects the medical numbers of the costs under each insurance
                // item name. The first cost stores its number, and each later one appends "(自)"
                // plus its number. UploadCost later appends these entries to the names it sends.
                if (items.ContainsKey(c.ybName))
                {
                    items[c.ybName] += "(自)" + c.MedicalNo;
                }
                else
                {
                    items[c.ybName] = c.MedicalNo;
                }
                IDictionary<String, Object> cd = c;
                // rec_sn is written into the cost record itself before projection, so the row gets
                // it even when the source record had none.
                cd["rec_sn"] = c.MedicalNo;
                Dictionary<string, Object> newData = new Dictionary<string, object>();
                foreach (var key in uploadFields)
                {
                    if (cd.ContainsKey(key))
                    {
                        newData[key] = cd[key];
                    }
                    else
                    {
                        if (cd.ContainsKey(key.ToLower()))
                        {
                            newData[key] = cd[key.ToLower()];
                        }
                        else
                        {
                            throw new YBException($"{key}:未获取到指定费用上传信息节点", this.context);
                        };
                    }
                }
                ybCostList.Add(newData);
            });
            Dictionary<String, Object> costClassList = new Dictionary<String, Object>();
            String err;
            Dictionary<String, Object> dataMap = new Dictionary<String, Object>();
            dataMap["iacard_no"] = this.context.patient.icCode;
            dataMap["cost_sn_list"] = ybCostList;
            dataMap["opter_sn"] = this.context.Operator;
            #region 分解接口
            string[] areaMap = { "0001", "0002", "0003", "0004", "0005" };
            YBException exception = null;
            costClassList = null;
            // The first call either returns its error or stores out_bat and breaks, so only area
            // "0001" is ever called here.
            foreach (var area in areaMap)
            {
                exception = CallService(this.context, "BS0024", dataMap, ref costClassList, out err, "", false, area);
                if (exception != null)
                {
                    return exception;
                }
                else
                {
                    this.context.UploadCostBatchID = costClassList["out_bat"] as String;
                    break;
                }
            }
            #endregion
            return null;
        }

        public override dynamic AfterCostUpload(DateTime start, DateTime end, IDictionary<string, int> orders, bool isSettle)
        {
            return null;
        }
        /// <summary>
        /// 用途为上传之前先取消上传
        /// </summary>
        /// <returns></returns>
        public override dynamic BeforeUploadCost()
        {
            return null;
        }

        public override dynamic CostsUploadCancel(List<Dictionary<string, object>> costList, SettleResultBase settleResult)
        {
            this.context.UploadCostBatchID = "0";
            return null;
        }

        public override dynamic costClassUpload()
        {
            return null;
        }

        public override dynamic OverInHospitalUploadCost()
        {
            return null;
        }

        public override dynamic HosInfoDownload()
        {
            return CallService(context, "BS0011", new Dictionary<string, Object>());
        }
    }
}
