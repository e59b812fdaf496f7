/*
 * Carries the TURN_BY_SN service call, which names a bill by its serial number together with its
 * bill code and bill number, and is answered with the shared WdBSTABReponse type. Validate
 * requires the serial number, bill code and bill number after the shared checks. PrepareParam
 * copies all four properties into the parameter dictionary under upper-case keys. PlaceCode is the
 * only optional field, and it is sent even when null.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using RenneZa.ThirdParty.Api.Busi.BSNonTaxAndBill.Interfaces;
using RenneZa.ThirdParty.Api.Busi.BSNonTaxAndBill.Response.Invoice;
using RenneZa.ThirdParty.Api.Util;

namespace RenneZa.ThirdParty.Api.Busi.BSNonTaxAndBill.Request.Invoice
{
    /// <summary>
    /// 电子票通过序列号退票接口
    /// </summary>
    public class BelviVexBSNTABInvoiceETurnBySNRequest : WdRequestBase<WdBSTABReponse>
    {
        #region ServiceName
        /// <summary>
        /// 请求的服务名称
        /// </summary>
        public override string ServiceName { get { return "TURN_BY_SN"; } }
        #endregion

        #region SerialNumber
        /// <summary>
        /// 票据序列号
        /// </summary>
        private string _SerialNumber;

        #region 票据序列号属性
        /// <summary>
        /// 票据序列号
        /// </summary>
        public string SerialNumber
        {
            get
            {
                return _SerialNumber;
            }

            set
            {
                _SerialNumber = value;
            }
        }
        #endregion

        #endregion

        #region BillBatchCode
        /// <summary>
        /// 票据代码
        /// </summary>
        private string _BillBatchCode;

        #region 票据代码属性
        /// <summary>
        /// 票据代码
        /// </summary>
        public string BillBatchCode
        {
            get
            {
                return _BillBatchCode;
            }

            set
            {
                _BillBatchCode = value;
            }
        }
        #endregion

        #endregion

        #region BillNo
        /// <summary>
        /// 票据号码
        /// </summary>
        private string _BillNo;

        #region 票据号码属性
        /// <summary>
        /// 票据号码
        /// </summary>
        public string BillNo
        {
            get
            {
                return _BillNo;
            }

            set
            {
                _BillNo = value;
            }
        }
        #endregion

        #endregion

        #region PlaceCode
        /// <summary>
        /// 经办人身份证号为驾驶执照号时用于表示驾驶执照的归属地
        /// </summary>
        private string _PlaceCode;

        #region 经办人身份证号为驾驶执照号时用于表示驾驶执照的归属地属性
        /// <summary>
        /// 经办人身份证号为驾驶执照号时用于表示驾驶执照的归属地
        /// </summary>
        public string PlaceCode
        {
            get
            {
                return _PlaceCode;
            }

            // The setter stores the value as given. No format or length check is applied to the
            // place code anywhere in this class.
            set
            {
                _PlaceCode = value;
            }
        }
        #endregion

        #endregion


        /// <summary>
        /// 组织请求参数
        /// </summary>
        /// <param name="paramters"></param>
        protected override void PrepareParam(IDictionary<string, dynamic> paramters)
        {
            // IDictionary.Add throws on a duplicate key, so none of these four keys may already be
            // in the dictionary when this runs.
            paramters.Add("SERIAL_NUMBER", SerialNumber);
            // PlaceCode is added without a null check, so an unset value reaches the dictionary as
            // a null entry rather than being left out.
            paramters.Add("PLACE_CODE", PlaceCode);
            paramters.Add("BILL_BATCH_CODE", BillBatchCode);            
            paramters.Add("BILL_NO", BillNo);
        }

        /// <summary>
        /// 验证参数的合法性
        /// </summary>
        public override void Validate()
        {
            //验证公共参数
            base.Validate();

            // Only the three identifying fields are required, and each is named by the same key
            // PrepareParam uses. PLACE_CODE is the one key left unchecked.
            RequestValidator.ValidateRequired("SERIAL_NUMBER", SerialNumber);
            RequestValidator.ValidateRequired("BILL_BATCH_CODE", BillBatchCode);
            RequestValidator.ValidateRequired("BILL_NO", BillNo);
        }
    }
}
