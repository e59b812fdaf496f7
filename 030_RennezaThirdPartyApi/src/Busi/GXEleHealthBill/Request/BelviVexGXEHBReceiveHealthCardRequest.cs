/*
 * Request for service D100_A601_ECCARDID carrying a person's identity, contact and institution
 * details. PrepareParam puts every property into the parameter map under lower-camel keys,
 * converting gender and cardType to their StringEnum string values and nation to its integer
 * value. Validate requires every field except nation and patid, checking the enums by the same
 * string forms that are sent.
 */
using System.Collections.Generic;
using RenneZa.ThirdParty.Api.Busi.GXEleHealthBill.Enum;
using RenneZa.ThirdParty.Api.Busi.GXEleHealthBill.Response;
using RenneZa.ThirdParty.Api.Core;
using RenneZa.ThirdParty.Api.Util;

namespace RenneZa.ThirdParty.Api.Busi.GXEleHealthBill.Request
{
    /// <summary>
    /// 个人健康信息查询统一入口服务
    /// </summary>
    public class BelviVexGXEHBReceiveHealthCardRequest : WdRequestBase<BelviVexGXEHBReceiveHealthCardResponse>
    {
        #region 属性
        public override string ServiceName => "D100_A601_ECCARDID";   
        /// <summary>
        /// 机构ID(医保局提供)
        /// </summary>
        public string OrgCode { get; set; }
        /// <summary>
        /// 机构名称
        /// </summary>
        public string OrgName { get; set; }
        /// <summary>
        /// 姓名
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// 性别
        /// </summary>
        public GXEHBGenderEnum Gender { get; set; }
        /// <summary>
        /// 民族
        /// </summary>
        public GXEHBNationEnum Nation { get; set; }
        /// <summary>
        /// 出生日期(YYYY-MM-DD)
        /// </summary>
        public string Birthday { get; set; }
        /// <summary>
        /// 身份证号码
        /// </summary>
        public string IdCard { get; set; }
        /// <summary>
        /// 卡类型
        /// </summary>
        public GXEHBCardTypeEnum CardType { get; set; }
        /// <summary>
        /// 常住址
        /// </summary>
        public string Address { get; set; }
        /// <summary>
        /// 电话
        /// </summary>
        public string Phone { get; set; }
        /// <summary>
        /// 病人ID
        /// </summary>
        public string Patid { get; set; }
        /// <summary>
        /// 应用方式
        /// </summary>
        public string AppMode { get; set; }
        /// <summary>
        /// Sent as payAccType and required by Validate.
        /// </summary>
        public string PayAccType { get; set; }
  
        #endregion

        /// <summary>
        /// Optional fields are added too, so nation and patid are always present even when unset.
        /// </summary>
        protected override void PrepareParam(IDictionary<string, object> paramters)
        {
            paramters.Add("orgCode", this.OrgCode);
            paramters.Add("orgName", this.OrgName);
            paramters.Add("name",this.Name);
            paramters.Add("gender",StringEnum.GetStringValue(this.Gender));
            // Unlike gender and cardType, nation goes out as the enum's underlying integer, e.g. a
            // value of 1 becomes "1".
            paramters.Add("nation",((int)this.Nation).ToString());
            paramters.Add("birthday",this.Birthday);
            paramters.Add("idCard",this.IdCard);
            paramters.Add("cardType",StringEnum.GetStringValue(this.CardType));
            paramters.Add("address",this.Address);
            paramters.Add("phone",this.Phone);
            paramters.Add("patid",this.Patid);
            paramters.Add("appMode",this.AppMode);
            paramters.Add("payAccType",this.PayAccType);
        }

        public override void Validate()
        {
            RequestValidator.ValidateRequired("orgCode", this.OrgCode);
            RequestValidator.ValidateRequired("orgName", this.OrgName);
          RequestValidator.ValidateRequired("name", this.Name);
          // The check runs on the string that will be sent, not on the enum value itself.
          RequestValidator.ValidateRequired("gender", StringEnum.GetStringValue(this.Gender));
            RequestValidator.ValidateRequired("birthday", this.Birthday);
            RequestValidator.ValidateRequired("idCard", this.IdCard);
            RequestValidator.ValidateRequired("cardType", StringEnum.GetStringValue(this.CardType));
            RequestValidator.ValidateRequired("address", this.Address);
            RequestValidator.ValidateRequired("phone", this.Phone);
            // appMode and payAccType are mandatory here even though patid, which sits beside them
            // in the parameter map, is not checked.
            RequestValidator.ValidateRequired("appMode", this.AppMode);
            RequestValidator.ValidateRequired("payAccType", this.PayAccType);
        }
    }
}
