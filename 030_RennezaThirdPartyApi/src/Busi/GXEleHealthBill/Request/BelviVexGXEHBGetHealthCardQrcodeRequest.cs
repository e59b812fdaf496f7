/*
 * Builds a request for the GXEleHealthBill.GetHealthCardQrcode service for a person identified
 * either by ID card or by personal health card number. Its properties are plain fields with no
 * checks on assignment. Validate always demands the organisation code and name, the code format
 * and the return type, then requires one of the two person identifiers, preferring the ID card.
 * PrepareParam sends all seven values whichever identifier was validated, with the card type
 * translated through StringEnum.
 */
using System.Collections.Generic;
using RenneZa.ThirdParty.Api.Busi.GXEleHealthBill.Enum;
using RenneZa.ThirdParty.Api.Busi.GXEleHealthBill.Response;
using RenneZa.ThirdParty.Api.Core;
using RenneZa.ThirdParty.Api.Util;

namespace RenneZa.ThirdParty.Api.Busi.GXEleHealthBill.Request
{
    public class BelviVexGXEHBGetHealthCardQrcodeRequest : WdRequestBase<BelviVexGXEHBGetHealthCardQrcodeResponse>
    {
        /// <summary>
        /// 机构编码
        /// </summary>
        private string orgCode;
        /// <summary>
        /// 机构名称
        /// </summary>
        private string orgName;
        /// <summary>
        /// 个人健康卡号（非必填）
        /// </summary>
        private string healthCardId;
        /// <summary>
        /// 身份证号
        /// </summary>
        private string idCard;
        /// <summary>
        /// 证件类型
        /// </summary>
        private GXEHBCardTypeEnum cardType;
        /// <summary>
        /// 二维码格式类型
        /// </summary>
        private string codeType;
        /// <summary>
        /// 返回数据类型
        /// </summary>
        private string returnType;

        public override string ServiceName
        {
            get { return "GXEleHealthBill.GetHealthCardQrcode"; }
        }

        public string OrgCode
        {
            get
            {
                return orgCode;
            }

            set
            {
                orgCode = value;
            }
        }

        public string OrgName
        {
            get
            {
                return orgName;
            }

            set
            {
                orgName = value;
            }
        }

        public string HealthCardId
        {
            get
            {
                return healthCardId;
            }

            set
            {
                healthCardId = value;
            }
        }

        public string IdCard
        {
            get
            {
                return idCard;
            }

            set
            {
                idCard = value;
            }
        }

        public GXEHBCardTypeEnum CardType
        {
            get
            {
                return cardType;
            }

            set
            {
                cardType = value;
            }
        }

        public string CodeType
        {
            get
            {
                return codeType;
            }

            set
            {
                codeType = value;
            }
        }

        public string ReturnType
        {
            get
            {
                return returnType;
            }

            set
            {
                returnType = value;
            }
        }

        /// <summary>
        /// Both identifier keys are added every time, so the unused one travels as null or as
        /// whatever the caller left in it.
        /// </summary>
        protected override void PrepareParam(IDictionary<string, object> paramters)
        {
            paramters.Add("orgCode", OrgCode);
            paramters.Add("orgName", OrgName);
            paramters.Add("healthCardId", HealthCardId);
            paramters.Add("idCard", IdCard);
            // CardType is converted even when the person was identified by healthCardId, so in
            // that case the string of its zero-valued member is still sent.
            paramters.Add("cardType", StringEnum.GetStringValue(CardType));
            paramters.Add("codeType", CodeType);
            paramters.Add("returnType", ReturnType);
        }

        /// <summary>
        /// Identifier choice: a non-blank IdCard wins and HealthCardId is then not checked at all;
        /// whitespace-only counts as absent, so IdCard "  " with HealthCardId "H1" takes the second
        /// branch.
        /// </summary>
        public override void Validate()
        {
            RequestValidator.ValidateRequired("orgCode", OrgCode);
            RequestValidator.ValidateRequired("orgName", OrgName);
            RequestValidator.ValidateRequired("codeType", CodeType);
            RequestValidator.ValidateRequired("returnType", ReturnType);
            if (!string.IsNullOrWhiteSpace(IdCard))
            {
                // CardType becomes required only in this branch, alongside the ID number it
                // qualifies.
                RequestValidator.ValidateRequired("idCard", IdCard);
                RequestValidator.ValidateRequired("cardType", StringEnum.GetStringValue(CardType));
            }
            else if (!string.IsNullOrWhiteSpace(HealthCardId))
            {
                RequestValidator.ValidateRequired("healthCardId", HealthCardId);
            }
            else
            {
                // With neither identifier present, it fails with INVALID_REQUEST_25103 and a
                // message saying one of the ID card number or personal health card number must be
                // given.
                throw new WdException(Constants.INVALID_REQUEST_25103, "身份证号或个人健康卡号必填一项");
            }
        }
    }
}
