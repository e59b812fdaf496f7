/*
 * Carries one order line as a flat set of string properties that Newtonsoft.Json maps to and from
 * snake_case keys through JsonProperty attributes, so wire names differ from C# names. Every value
 * stays a string, including counts, prices, amounts and dates, so this class does no parsing or
 * format checking. Callers fill or deserialize the object, then call Validate, which checks 26 of
 * the 34 properties in a fixed order and leaves the other eight optional. The only value set
 * before any input arrives is CurrDrordFlag, which starts at "1".
 */
using System;
using RenneZa.ThirdParty.Api.Core;
using RenneZa.ThirdParty.Api.Util;
using Newtonsoft.Json;

namespace RenneZa.ThirdParty.Api.Busi.MSISS.Domain
{
    /// <summary>
    /// [Serializable] covers runtime serialization, which works on the private backing fields,
    /// while JSON goes through the public properties and their attribute names; renaming a field or
    /// a JsonProperty string therefore affects only one of the two formats.
    /// </summary>
    [Serializable]
    public class DAFsiOrder : IValidate
    {
        //医嘱ID
        private String rxId_;

        /// <summary>
        /// Only the JsonProperty string decides the JSON key, so "rx_id" stays the wire name even
        /// if RxId is renamed; the same holds for every property below.
        /// </summary>
        [JsonProperty("rx_id")]
        public String RxId
        {
            get { return this.rxId_; }
            set { this.rxId_ = value; }
        }

        //原院内医嘱编号
        private String rxNo_;

        [JsonProperty("rxno")]
        public String RxNo
        {
            get { return this.rxNo_; }
            set { this.rxNo_ = value; }
        }

        //成组号
        private String grpNo_;

        /// <summary>
        /// GrpNo has no check in Validate, so a null or empty value passes and is serialized as it
        /// stands.
        /// </summary>
        [JsonProperty("grpno")]
        public String GrpNo
        {
            get { return this.grpNo_; }
            set { this.grpNo_ = value; }
        }

        //长期医嘱标志
        private String longDrordFlag_;

        [JsonProperty("long_drord_flag")]
        public String LongDrordFlag
        {
            get { return this.longDrordFlag_; }
            set { this.longDrordFlag_ = value; }
        }

        //医保特定项目名称标识
        private String hilistType_;

        [JsonProperty("hilist_type")]
        public String HilistType
        {
            get { return this.hilistType_; }
            set { this.hilistType_ = value; }
        }

        //收费类别
        private String chrgType_;

        [JsonProperty("chrg_type")]
        public String ChrgType
        {
            get { return this.chrgType_; }
            set { this.chrgType_ = value; }
        }

        //医嘱行为
        private String drordBhvr_;

        [JsonProperty("drord_bhvr")]
        public String DrordBhvr
        {
            get { return this.drordBhvr_; }
            set { this.drordBhvr_ = value; }
        }

        //医保项目编码
        private String hilistCode_;

        [JsonProperty("hilist_code")]
        public String HilistCode
        {
            get { return this.hilistCode_; }
            set { this.hilistCode_ = value; }
        }

        //医保项目名称
        private String hilistName_;

        [JsonProperty("hilist_name")]
        public String HilistName
        {
            get { return this.hilistName_; }
            set { this.hilistName_ = value; }
        }

        //医保剂型
        private String hilistDosForm_;

        /// <summary>
        /// HilistDosForm is skipped by Validate, as is the matching HosplistDosform further down,
        /// so neither dosage-form value is required.
        /// </summary>
        [JsonProperty("hilist_dosform")]
        public String HilistDosForm
        {
            get { return this.hilistDosForm_; }
            set { this.hilistDosForm_ = value; }
        }

        //甲乙类标识
        private String hilistLv_;

        [JsonProperty("hilist_lv")]
        public String HilistLv
        {
            get { return this.hilistLv_; }
            set { this.hilistLv_ = value; }
        }

        //医保,国产药品参考价
        private String hilistPric_;

        [JsonProperty("hilist_pric")]
        public String HilistPric
        {
            get { return this.hilistPric_; }
            set { this.hilistPric_ = value; }
        }

        //医保,国产药品参考价(参考省基药挂网价)
        private String lv1HospItemPric_;

        /// <summary>
        /// Lv1HospItemPric, Lv2HospItemPric and Lv3HhospItemPric are all left out of Validate, as
        /// is HilistMemo, so an order may carry none, some or all of them, while HilistPric is
        /// required. The extra "h" in Lv3HhospItemPric exists only in the C# name; the JSON key is
        /// "lv3_hosp_item_pric".
        /// </summary>
        [JsonProperty("lv1_hosp_item_pric")]
        public String Lv1HospItemPric
        {
            get { return this.lv1HospItemPric_; }
            set { this.lv1HospItemPric_ = value; }
        }

        //医保,进口药品参考价
        private String lv2HospItemPric_;

        [JsonProperty("lv2_hosp_item_pric")]
        public String Lv2HospItemPric
        {
            get { return this.lv2HospItemPric_; }
            set { this.lv2HospItemPric_ = value; }
        }

        //医保,其他药品参考价
        private String lv3HhospItemPric_;

        [JsonProperty("lv3_hosp_item_pric")]
        public String Lv3HhospItemPric
        {
            get { return this.lv3HhospItemPric_; }
            set { this.lv3HhospItemPric_ = value; }
        }

        //医保备注
        private String hilistMemo_;

        [JsonProperty("hilist_memo")]
        public String HilistMemo
        {
            get { return this.hilistMemo_; }
            set { this.hilistMemo_ = value; }
        }

        //医院特定项目编号
        private String hosplistCode_;

        [JsonProperty("hosplist_code")]
        public String HosplistCode
        {
            get { return this.hosplistCode_; }
            set { this.hosplistCode_ = value; }
        }

        //医院特定项目名称
        private String hosplistName_;

        [JsonProperty("hosplist_name")]
        public String HosplistName
        {
            get { return this.hosplistName_; }
            set { this.hosplistName_ = value; }
        }

        //医院特定剂型
        private String hosplistDosform_;

        [JsonProperty("hosplist_dosform")]
        public String HosplistDosform
        {
            get { return this.hosplistDosform_; }
            set { this.hosplistDosform_ = value; }
        }

        //数量
        private String cnt_;

        /// <summary>
        /// Cnt is text rather than a number, so values such as "2.5" or "abc" are accepted alike
        /// here; Validate only checks that a value is present.
        /// </summary>
        [JsonProperty("cnt")]
        public String Cnt
        {
            get { return this.cnt_; }
            set { this.cnt_ = value; }
        }

        //单价
        private String pric_;

        [JsonProperty("pric")]
        public String Pric
        {
            get { return this.pric_; }
            set { this.pric_ = value; }
        }

        //总金额
        private String sumAmt_;

        /// <summary>
        /// SumAmt, OwnpayAmt and SelfpayAmt are each checked on their own, and nothing here ties
        /// SumAmt to Cnt times Pric, so with Cnt "2" and Pric "10.00" a SumAmt of "15.00" still
        /// passes.
        /// </summary>
        [JsonProperty("sumamt")]
        public String SumAmt
        {
            get { return this.sumAmt_; }
            set { this.sumAmt_ = value; }
        }

        //自理金额
        private String ownpayAmt_;

        [JsonProperty("ownpay_amt")]
        public String OwnpayAmt
        {
            get { return this.ownpayAmt_; }
            set { this.ownpayAmt_ = value; }
        }

        //自费金额
        private String selfpayAmt_;

        [JsonProperty("selfpay_amt")]
        public String SelfpayAmt
        {
            get { return this.selfpayAmt_; }
            set { this.selfpayAmt_ = value; }
        }

        //规格
        private String spec_;

        [JsonProperty("spec")]
        public String Spec
        {
            get { return this.spec_; }
            set { this.spec_ = value; }
        }

        //单位
        private String specUnt_;

        [JsonProperty("spec_unt")]
        public String SpecUnt
        {
            get { return this.specUnt_; }
            set { this.specUnt_ = value; }
        }

        //开始时间
        private String drordBegnDate_;

        [JsonProperty("drord_begn_date")]
        public String DrordBegnDate
        {
            get { return this.drordBegnDate_; }
            set { this.drordBegnDate_ = value; }
        }

        //结束时间
        private String drordStopDate_;

        /// <summary>
        /// DrordStopDate is the only date Validate skips, so an order without a stop value passes
        /// while DrordBegnDate is required; neither date string is parsed or compared with the
        /// other.
        /// </summary>
        [JsonProperty("drord_stop_date")]
        public String DrordStopDate
        {
            get { return this.drordStopDate_; }
            set { this.drordStopDate_ = value; }
        }

        //医嘱科室编码
        private String drordDeptCodg_;

        [JsonProperty("drord_dept_codg")]
        public String DrordDeptCodg
        {
            get { return this.drordDeptCodg_; }
            set { this.drordDeptCodg_ = value; }
        }

        //医嘱科室名称
        private String drordDeptName_;

        [JsonProperty("drord_dept_name")]
        public String DrordDeptName
        {
            get { return this.drordDeptName_; }
            set { this.drordDeptName_ = value; }
        }

        //医嘱医师编码
        private String drordDrCodg_;

        [JsonProperty("drord_dr_codg")]
        public String DrordDrCodg
        {
            get { return this.drordDrCodg_; }
            set { this.drordDrCodg_ = value; }
        }

        //医嘱医师名称
        private String drordDrName_;

        [JsonProperty("drord_dr_name")]
        public String DrordDrName
        {
            get { return this.drordDrName_; }
            set { this.drordDrName_ = value; }
        }

        //医嘱医师职称
        private String drordDrProfttl_;

        [JsonProperty("drord_dr_profttl")]
        public String DrordDrProfttl
        {
            get { return this.drordDrProfttl_; }
            set { this.drordDrProfttl_ = value; }
        }

        //当前医嘱标志
        private String currDrordFlag_ = "1";
        /// <summary>
        /// Because the field starts at "1", a fresh instance, or a JSON payload with no
        /// curr_drord_flag key, keeps "1" and meets its required check; an explicit JSON null
        /// replaces it with null under Newtonsoft's default null handling.
        /// </summary>
        [JsonProperty("curr_drord_flag")]
        public String CurrDrordFlag
        {
            get { return this.currDrordFlag_; }
            set { this.currDrordFlag_ = value; }
        }

        /// <summary>
        /// 验证;
        /// </summary>
        public void Validate()
        {
            // Runs the required checks in declaration order, reading through the properties rather
            // than the fields, so any logic later added to a getter also applies here. Each call
            // pairs the label from that field's own comment with the value.
            RequestValidator.ValidateRequired("医嘱ID", this.RxId);
            RequestValidator.ValidateRequired("原院内医嘱编号", this.RxNo);
            RequestValidator.ValidateRequired("长期医嘱标志", this.LongDrordFlag);
            RequestValidator.ValidateRequired("医保特定项目名称标识", this.HilistType);
            RequestValidator.ValidateRequired("收费类别", this.ChrgType);
            RequestValidator.ValidateRequired("医嘱行为", this.DrordBhvr);
            RequestValidator.ValidateRequired("医保项目编码", this.HilistCode);
            RequestValidator.ValidateRequired("医保项目名称", this.HilistName);
            RequestValidator.ValidateRequired("甲乙类标识", this.HilistLv);
            RequestValidator.ValidateRequired("医保,国产药品参考价", this.HilistPric);
            RequestValidator.ValidateRequired("医院特定项目编号", this.HosplistCode);
            RequestValidator.ValidateRequired("医院特定项目名称", this.HosplistName);
            // The count, price and three amount checks test only that the strings are present;
            // numeric form, sign and scale are not examined.
            RequestValidator.ValidateRequired("数量", this.Cnt);
            RequestValidator.ValidateRequired("单价", this.Pric);
            RequestValidator.ValidateRequired("总金额", this.SumAmt);
            RequestValidator.ValidateRequired("自理金额", this.OwnpayAmt);
            RequestValidator.ValidateRequired("自费金额", this.SelfpayAmt);
            RequestValidator.ValidateRequired("规格", this.Spec);
            RequestValidator.ValidateRequired("单位", this.SpecUnt);
            // Only the begin date is required; the stop date between it and the department code is
            // deliberately absent from this list.
            RequestValidator.ValidateRequired("开始时间", this.DrordBegnDate);
            RequestValidator.ValidateRequired("医嘱科室编码", this.DrordDeptCodg);
            RequestValidator.ValidateRequired("医嘱科室名称", this.DrordDeptName);
            RequestValidator.ValidateRequired("医嘱医师编码", this.DrordDrCodg);
            RequestValidator.ValidateRequired("医嘱医师名称", this.DrordDrName);
            RequestValidator.ValidateRequired("医嘱医师职称", this.DrordDrProfttl);
            // CurrDrordFlag is checked last; since it defaults to "1", this check concerns only
            // values that a caller or a payload has put in place of that default, such as null or
            // an empty string.
            RequestValidator.ValidateRequired("当前医嘱标志", this.CurrDrordFlag);
        }
    }
}
