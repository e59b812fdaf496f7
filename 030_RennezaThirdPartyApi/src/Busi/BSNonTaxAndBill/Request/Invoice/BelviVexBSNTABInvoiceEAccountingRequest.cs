/*
 * Carries the ACCOUNTING_I service call, which takes an accounting number and date plus a bill's
 * code, number, amount and check code, and is answered with the shared WdBSTABReponse type.
 * Callers set the seven properties. Validate runs the shared checks through base.Validate and then
 * requires four of the values. PrepareParam copies every property into the parameter dictionary
 * under an upper-case key. Only AccDate is converted, to a date-only string; the other values go
 * through unchanged, including nulls in the optional fields.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using RenneZa.ThirdParty.Api.Busi.BSNonTaxAndBill.Interfaces;
using RenneZa.ThirdParty.Api.Busi.BSNonTaxAndBill.Response.Invoice;
using RenneZa.ThirdParty.Api.Util;

namespace RenneZa.ThirdParty.Api.Busi.BSNonTaxAndBill.Request.Invoice
{
    /// <summary>
    /// 票据入账接口
    /// </summary>
    public class BelviVexBSNTABInvoiceEAccountingRequest : WdRequestBase<WdBSTABReponse>
    {
        #region ServiceName
        /// <summary>
        /// 请求的服务名称
        /// </summary>
        public override string ServiceName { get { return "ACCOUNTING_I"; } }
        #endregion

        #region AgencyType
        /// <summary>
        /// 开票机构名称
        /// </summary>
        private string _AgencyType;

        #region 开票机构名称 属性
        /// <summary>
        /// 开票机构名称
        /// </summary>
        public string AgencyType
        {
            // AgencyType is the first value Validate requires, and it is sent as AGENCY_TYPE.
            get
            {
                return _AgencyType;
            }

            set
            {
                _AgencyType = value;
            }
        }
        #endregion

        #endregion

        #region AccNumber
        /// <summary>
        /// 记账流水号
        /// </summary>
        private string _AccNumber;

        #region 记账流水号属性
        /// <summary>
        /// 记账流水号
        /// </summary>
        public string AccNumber
        {
            // Validate does not check AccNumber, so an unset value still reaches the dictionary as
            // a null entry under ACC_NUMBER.
            get
            {
                return _AccNumber;
            }

            set
            {
                _AccNumber = value;
            }
        }
        #endregion

        #endregion

        #region AccDate
        /// <summary>
        /// 记账日期
        /// </summary>
        private DateTime _AccDate;

        #region 记账日期属性
        /// <summary>
        /// 记账日期
        /// </summary>
        public DateTime AccDate
        {
            // A DateTime cannot be null, and Validate does not check it. If the caller never sets
            // AccDate, the default DateTime.MinValue is formatted and sent.
            get
            {
                return _AccDate;
            }

            set
            {
                _AccDate = value;
            }
        }
        #endregion

        #endregion

        #region BillBatchCode
        /// <summary>
        /// 票据代码或平台的转换代码
        /// </summary>
        private string _BillBatchCode;

        #region 票据代码或平台的转换代码属性
        /// <summary>
        /// 票据代码或平台的转换代码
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
        /// 票据号码或平台的转换号码
        /// </summary>
        private string _BillNo;

        #region 票据号码或平台的转换号码属性
        /// <summary>
        /// 票据号码或平台的转换号码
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

        #region BillAmt
        /// <summary>
        /// 收费金额票据金额
        /// </summary>
        private string _BillAmt;

        #region 收费金额票据金额属性
        /// <summary>
        /// 收费金额票据金额
        /// </summary>
        public string BillAmt
        {
            // The amount is kept as text and is only checked for presence, so its number format is
            // whatever the caller supplies.
            get
            {
                return _BillAmt;
            }

            set
            {
                _BillAmt = value;
            }
        }
        #endregion

        #endregion

        #region RandomNumber
        /// <summary>
        /// 收据校验码
        /// </summary>
        private string _RandomNumber;

        #region 收据校验码属性
        /// <summary>
        /// 收据校验码
        /// </summary>
        public string RandomNumber
        {
            get
            {
                // The check code is optional: Validate skips it, and PrepareParam sends it even
                // when it is null.
                return _RandomNumber;
            }

            set
            {
                _RandomNumber = value;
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
            
            // IDictionary.Add throws when a key is already present. None of these seven keys may
            // be in the dictionary beforehand, and this method cannot fill the same dictionary
            // twice.
            paramters.Add("AGENCY_TYPE", AgencyType);
            paramters.Add("ACC_NUMBER", AccNumber);
            // The custom format yyyy-MM-dd keeps only the date part and drops the time of day, so
            // two values on the same day produce the same string.
            paramters.Add("ACC_DATE", AccDate.ToString("yyyy-MM-dd"));
            paramters.Add("BILL_BATCH_CODE", BillBatchCode);
            paramters.Add("BILL_NO", BillNo);
            paramters.Add("BILL_AMT", BillAmt);
            paramters.Add("RANDOM_NUMBER", RandomNumber);
        }

        /// <summary>
        /// 验证参数的合法性
        /// </summary>
        public override void Validate()
        {
            //验证公共参数
            base.Validate();

            // Each check names its field by the same key PrepareParam uses. AccNumber, AccDate and
            // RandomNumber are left optional.
            RequestValidator.ValidateRequired("AGENCY_TYPE", AgencyType);
            RequestValidator.ValidateRequired("BILL_BATCH_CODE", BillBatchCode);
            RequestValidator.ValidateRequired("BILL_NO", BillNo);
            RequestValidator.ValidateRequired("BILL_AMT", BillAmt);
        }
    }
}
