/*
 * Defines the request model for an electronic non-tax bill: an ETicket header with amount, payer
 * and issuing details, plus nested lists of extension fields, notice entries, item lines and
 * assist entries, and optional reprint data, all mapped to snake_case JSON names through
 * JsonProperty. Each class implements IValidate, and ETicket.Validate is the entry point that
 * checks its own fields through RequestValidator and then hands nested objects to their own
 * Validate, reaching the lists through BelviVexUtils.BatchValidateObject.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using RenneZa.ThirdParty.Api.Core;
using RenneZa.ThirdParty.Api.Util;

namespace RenneZa.ThirdParty.Api.Busi.BSNonTaxAndBill.Domain
{
    /// <summary>
    /// 非税电子票据
    /// </summary>
    [Serializable]
    public class ETicket : IValidate
    {
        /// <summary>
        /// 票据流水号 ,票据在电子票据平台的当前流水号，票据平台将原样返回。商户要确保唯一，由医院交易平台自定义:U4511021401012016000001
        /// </summary>
        [JsonProperty(PropertyName = "serial_number")]
        public string SerialNumber { get; set; }

        /// <summary>
        /// 征收部门单位编码；必须由平台分配才能赋值，若没有分配则传入“NA”:YX39634
        /// </summary>
        [JsonProperty(PropertyName = "place_code")]
        public string PlaceCode { get; set; }

        /// <summary>
        /// 缴款人名称:张1x县非税局
        /// </summary>
        [JsonProperty(PropertyName = "payer")]
        public string Payer { get; set; }

        /// <summary>
        /// 缴款人类型
        /// </summary>
        [JsonProperty(PropertyName = "payer_type")]
        public string PayerType { get; set; }

        /// <summary>
        /// 缴款人组织机构代码，需要与平台定义类型一致。缺省则为空字符串，
        /// </summary>
        [JsonProperty(PropertyName = "credit_code")]
        public string CreditCode { get; set; }

        /// <summary>
        /// 缴款人电话
        /// </summary>
        [JsonProperty(PropertyName = "payer_tel")]
        public string PayerTel { get; set; }

        /// <summary>
        /// 票据日期，格式：YYYY－MM－DD:2016-01-03
        /// </summary>
        [JsonProperty(PropertyName = "date")]
        public DateTime Date { get; set; }

        /// <summary>
        /// 开票人(票据通知的开票员)
        /// </summary>
        [JsonProperty(PropertyName = "author")]
        public string Author { get; set; }

        /// <summary>
        /// 票种代码，代码参见票据种类代码:50010011
        /// </summary>
        [JsonProperty(PropertyName = "bill_code")]
        public string BillCode { get; set; }

        /// <summary>
        /// 票据总金额，数字字符串，保留两位小数;数字6位及以内，小数部分2位及以内，不带“.”:1000.00
        /// </summary>
        [JsonProperty(PropertyName = "total_amt")]
        public decimal TotalAmt { get; set; }

        /// <summary>
        /// 开票方式，*DIRECT为实时开票*COMMON为批量开票，默认为COMMON
        /// </summary>
        [JsonProperty(PropertyName = "rec_mode")]
        public string RecMode { get; set; }

        /// <summary>
        /// 备注，填/
        /// </summary>
        [JsonProperty(PropertyName = "memo")]
        public string Memo { get; set; }

        /// <summary>
        /// 票据扩展字段
        /// </summary>
        [JsonProperty(PropertyName = "extend_infos")]
        public List<ExtendInfo> ExtendInfos { get; set; }

        /// <summary>
        /// 纸票重打印信息：纸质票据重打印的时候发送
        /// </summary>
        [JsonProperty(PropertyName = "print_info")]
        public PrintInfo PrintInfo { get; set; }

        /// <summary>
        /// 发票单据通知信息
        /// </summary>
        [JsonProperty(PropertyName = "notice_infos")]
        public List<NoticeInfo> NoticeInfos { get; set; }

        /// <summary>
        /// 票据项目明细
        /// </summary>
        [JsonProperty(PropertyName = "item_details")]
        public List<ItemDetail> ItemDetails { get; set; }

        /// <summary>
        /// Assist entries sent as assist_infos; the AssistInfo type is not declared here, but the
        /// list is validated in ETicket.Validate through the same batch call used for the extension
        /// and notice lists.
        /// </summary>
        [JsonProperty(PropertyName = "assist_infos")]
        public List<AssistInfo> AssistInfos { get; set; }

        /// <summary>
        /// 输入校验
        /// </summary>
        public void Validate()
        {
            // Each top-level check passes the JSON property name rather than the C# name, so
            // validation messages refer to the field as the remote platform sees it.
            RequestValidator.ValidateRequired("serial_number", SerialNumber);
            RequestValidator.ValidateRequired("place_code", PlaceCode);
            RequestValidator.ValidateRequired("payer", Payer);
            RequestValidator.ValidateRequired("date", Date);
            RequestValidator.ValidateRequired("author", Author);
            RequestValidator.ValidateRequired("payer_type", PayerType);
            RequestValidator.ValidateRequired("bill_code", BillCode);
            // TotalAmt is a non-nullable decimal, so it is checked against a minimum of 0 instead
            // of going through ValidateRequired.
            RequestValidator.ValidateDecimalMinValue("total_amt", TotalAmt, 0);
            RequestValidator.ValidateRequired("rec_mode", RecMode);
            // PrintInfo is optional and only sent for paper reprints, so a null value is skipped.
            // When present, its Validate body is empty, so any paper batch code or bill number
            // passes.
            if (PrintInfo != null)
            {
                PrintInfo.Validate();
            }

            // Extension fields go through the batch helper with true as the second argument, the
            // same as the notice and assist lists.
            BelviVexUtils.BatchValidateObject(ExtendInfos, true);
             
            BelviVexUtils.BatchValidateObject(NoticeInfos, true);
            // ItemDetails is the only nested list that is also passed to ValidateRequired. It is
            // handed to the batch helper with false, where the other three lists get true.
            RequestValidator.ValidateRequired("item_details", ItemDetails);
            BelviVexUtils.BatchValidateObject(ItemDetails, false);

            // Assist entries are validated last, after the item lines, so the checks run in the
            // order the calls are written.
            BelviVexUtils.BatchValidateObject(AssistInfos, true);
        }
    }
    
    /// <summary>
    /// 票证扩展字段
    /// </summary>
    [Serializable]
    public class ExtendInfo : IValidate
    {
        /// <summary>
        /// 字段名称
        /// </summary>
        [JsonProperty(PropertyName = "info_name")]
        public string InfoName { get; set; }

        /// <summary>
        /// 字段名值
        /// </summary>
        [JsonProperty(PropertyName = "info_value")]
        public string InfoValue { get; set; }


        /// <summary>
        /// 输入校验
        /// </summary>
        public void Validate()
        {
            // Only InfoName is checked. InfoValue may be null or empty and still pass.
            RequestValidator.ValidateRequired("info_name", InfoName);
        }
    }

    /// <summary>
    /// 票据项目明细
    /// </summary>
    [Serializable]
    public class ItemDetail:IValidate
    {
        /// <summary>
        /// 项目代码
        /// </summary>
        [JsonProperty(PropertyName = "item_code")]
        public string ItemCode { get; set; }

        /// <summary>
        /// 项目单位:/
        /// </summary>
        [JsonProperty(PropertyName = "unit")]
        public string Unit { get; set; }

        /// <summary>
        /// 项目标准:/
        /// </summary>
        [JsonProperty(PropertyName = "std")]
        public decimal? Std { get; set; }

        /// <summary>
        /// 项目数量:/
        /// </summary>
        [JsonProperty(PropertyName = "number")]
        public long Number { get; set; }

        /// <summary>
        /// 项目金额:1,不能大于票据的总金额，所有项目最小0.01,总金额等于所有项目金额合计
        /// </summary>
        [JsonProperty(PropertyName = "amt")]
        public decimal? Amt { get; set; }

        /// <summary>
        /// 票据扩展字段
        /// </summary>
        [JsonProperty(PropertyName = "extend_infos")]
        public List<ExtendInfo> ExtendInfos { get; set; }


        /// <summary>
        /// 输入校验
        /// </summary>
        public void Validate()
        {
            // ItemCode is the only required text field on an item line. Unit and the line's own
            // ExtendInfos are not validated here, so extension entries nested under an item skip
            // the InfoName check that top-level ones get.
            RequestValidator.ValidateRequired("item_code", ItemCode);
            // Std and Amt are nullable decimals passed straight to the minimum-value check with a
            // floor of 0. Number is a long and goes through the non-decimal overload.
            RequestValidator.ValidateDecimalMinValue("std", Std, 0);
            RequestValidator.ValidateMinValue("number", Number, 0);
            RequestValidator.ValidateDecimalMinValue("amt", Amt, 0);
        }
    }

    /// <summary>
    /// 发票单据通知信息
    /// </summary>
    [Serializable]
    public class NoticeInfo : IValidate
    {
        /// <summary>
        /// 通知单 类型代码
        /// </summary>
        [JsonProperty(PropertyName = "type")]
        public string Type { get; set; }

        /// <summary>
        /// 通知单 类型值
        /// </summary>
        [JsonProperty(PropertyName = "value")]
        public string Value { get; set; }


        /// <summary>
        /// 输入校验
        /// </summary>
        public void Validate()
        {
            // A notice entry needs both its type code and its value; either one missing fails
            // validation.
            RequestValidator.ValidateRequired("type", Type);
            RequestValidator.ValidateRequired("value", Value);
        }
    }

    /// <summary>
    /// 交费方式信息
    /// </summary>
    [Serializable]
    public class PlaceInfo : IValidate
    {
        /// <summary>
        /// 转账 账户代码
        /// </summary>
        [JsonProperty(PropertyName = "remit_place_code")]
        public string RemitPlaceCode { get; set; }


        /// <summary>
        /// 输入校验
        /// </summary>
        public void Validate()
        {
            // RemitPlaceCode is the only field of PlaceInfo, and it must be present for the object
            // to pass.
            RequestValidator.ValidateRequired("remit_place_code", RemitPlaceCode);
        }
    }

    /// <summary>
    /// 纸票重打印重新赋值的信息
    /// </summary>
    [Serializable]
    public class PrintInfo : IValidate
    {
        /// <summary>
        /// 纸质票据重打印的时候发送，票据平台触发商户平台打印票据后将纸票相关的信息传回(16编码)，为空则为第一次请求:164AF50E000101A910010400000051C088763
        /// </summary>
        [JsonProperty(PropertyName = "paper_bill_batch_code")]
        public string PaperBillBatchCode { get; set; }

        /// <summary>
        /// 纸票票号；纸质票据重打印的时候发送，为空则为第一次请求:10218655
        /// </summary>
        [JsonProperty(PropertyName = "paper_bill_no")]
        public string PaperBillNo { get; set; }

        /// <summary>
        /// 输入校验
        /// </summary>
        public void Validate()
        {
        }
    }
}
