/*
 * Carries the TURN service call, which names a bill by both its electronic code and number and its
 * paper code and number, and is answered with BelviVexBSNTABInvoiceETurnResponse. Validate runs
 * the shared checks and then requires all four identifiers; Reprint and PlaceCode stay optional.
 * PrepareParam copies all six properties into the parameter dictionary unchanged, so optional
 * values left unset are sent as null entries. Unlike the serial-number variant, this call has no
 * serial number field; the four bill identifiers do that job.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using RenneZa.ThirdParty.Api.Busi.BSNonTaxAndBill.Interfaces;
using RenneZa.ThirdParty.Api.Busi.BSNonTaxAndBill.Response.Invoice;
using RenneZa.ThirdParty.Api.Util;

namespace RenneZa.ThirdParty.Api.Busi.BSNonTaxAndBill.Request.Invoice
{
    /// <summary>
    /// 电子票退票接口
    /// </summary>
    public class BelviVexBSNTABInvoiceETurnRequest : WdRequestBase<BelviVexBSNTABInvoiceETurnResponse>
    {
        #region ServiceName
        /// <summary>
        /// 请求的服务名称
        /// </summary>
        public override string ServiceName { get { return "TURN"; } }
        #endregion

        #region EBillBatchCode
        /// <summary>
        /// 电子票据代码
        /// </summary>
        private string _EBillBatchCode;

        #region 电子票据代码属性
        /// <summary>
        /// 电子票据代码
        /// </summary>
        public string EBillBatchCode
        {
            // The electronic and paper identifiers are held separately. E_BILL_BATCH_CODE and
            // BILL_BATCH_CODE are distinct keys, so mixing up the two properties sends a value
            // under the wrong key.
            get
            {
                return _EBillBatchCode;
            }

            set
            {
                _EBillBatchCode = value;
            }
        }
        #endregion

        #endregion

        #region EBillNo
        /// <summary>
        /// 电子票据号码
        /// </summary>
        private string _EBillNo;

        #region 电子票据号码属性
        /// <summary>
        /// 电子票据号码
        /// </summary>
        public string EBillNo
        {
            // The electronic bill number pairs with EBillBatchCode, and both are required by
            // Validate.
            get
            {
                return _EBillNo;
            }

            set
            {
                _EBillNo = value;
            }
        }
        #endregion

        #endregion

        #region BillBatchCode
        /// <summary>
        /// 纸质票据代码
        /// </summary>
        private string _BillBatchCode;

        #region 纸质票据代码属性
        /// <summary>
        /// 纸质票据代码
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
        /// 纸质票据号码
        /// </summary>
        private string _BillNo;

        #region 纸质票据号码属性
        /// <summary>
        /// 纸质票据号码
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

        #region Reprint
        /// <summary>
        /// 报表是否补打标识栏
        /// </summary>
        private string _Reprint;

        #region 报表是否补打标识栏属性
        /// <summary>
        /// 报表是否补打标识栏
        /// </summary>
        public string Reprint
        {
            // Reprint is plain text with no check on its value. Whatever string the caller sets is
            // passed through as REPRINT.
            get
            {
                return _Reprint;
            }

            set
            {
                _Reprint = value;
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
            // IDictionary.Add throws when a key already exists, so none of these six keys may be
            // in the dictionary beforehand.
            paramters.Add("E_BILL_BATCH_CODE", EBillBatchCode);
            paramters.Add("E_BILL_NO", EBillNo);
            paramters.Add("BILL_BATCH_CODE", BillBatchCode);
            paramters.Add("BILL_NO", BillNo);
            // Reprint and PlaceCode are added even when null, since Validate checks neither of
            // them.
            paramters.Add("REPRINT", Reprint);
            paramters.Add("PLACE_CODE", PlaceCode);
        }

        /// <summary>
        /// 验证参数的合法性
        /// </summary>
        public override void Validate()
        {
            //验证公共参数
            base.Validate();

            // The electronic pair is checked before the paper pair. All four values are required,
            // so both the electronic and the paper identifiers must be set.
            RequestValidator.ValidateRequired("E_BILL_BATCH_CODE", EBillBatchCode);
            RequestValidator.ValidateRequired("E_BILL_NO", EBillNo);
            RequestValidator.ValidateRequired("BILL_BATCH_CODE", BillBatchCode);
            RequestValidator.ValidateRequired("BILL_NO", BillNo);
        }
    }
}
