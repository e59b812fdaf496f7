/*
 * Serves as the shared base for requests that submit a batch of e-bill business records under one
 * batch code, with K as the per-record type. PrepareParam puts the batch code and the record list
 * into the parameter dictionary, and Validate checks both before it checks each record.
 */
using System.Collections.Generic;

using RenneZa.ThirdParty.Api.Util;

namespace RenneZa.ThirdParty.Api.MedicalEleBill.Request.Base
{
    /// <summary>
    /// 批次下电子票据请求基础类
    /// </summary>
    /// <typeparam name="T">请求返回数据类型</typeparam>
    /// <typeparam name="K">请求参数对象类型</typeparam>
    public abstract class BatchInvoiceEBillReqBase<T, K> : WdRequestBase<T> where T: WdMEBResponse
    {
        private string batchNo;
        /// <summary>
        /// 电子票据批次代码
        /// <para>YYYYMMDD [GUID]前8位，共16位</para>
        /// </summary>
        public string BatchNo
        {
            get { return batchNo; }
            set { batchNo = value; }
        }

        private List<K> reqDataList;
        /// <summary>
        /// 业务数据列表；业务数据详情说明见附录
        /// <para>数据集，业务json数据的字符串数组，建议50条</para>
        /// </summary>
        public List<K> ReqDataList
        {
            get { return reqDataList; }
            set { reqDataList = value; }
        }

        /// <summary>
        /// IDictionary.Add throws if a key is already present, so the dictionary passed in must not
        /// already hold batchNo or reqDataList.
        /// </summary>
        protected override void PrepareParam(IDictionary<string, object> paramters)
        {
            paramters.Add("batchNo", BatchNo);
            paramters.Add("reqDataList", ReqDataList);
        }

        /// <summary>
        /// The required checks run before the per-item pass over ReqDataList.
        /// </summary>
        public override void Validate()
        {
            RequestValidator.ValidateRequired("batchNo", BatchNo);
            RequestValidator.ValidateRequired("reqDataList", ReqDataList);
            BelviVexUtils.BatchValidateObject<K>(ReqDataList, false);
        }
    }
}
