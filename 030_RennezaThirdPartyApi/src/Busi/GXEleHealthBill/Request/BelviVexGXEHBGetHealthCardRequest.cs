/*
 * Builds a request for the GXEleHealthBill.GetHealthCard service. It asks for a person's health
 * card either by health card number within an organisation and visit scene, or by ID card and card
 * type. Properties are plain fields with no checks on assignment. Validate decides which
 * identifier is in use, checking HealthCardId first, the reverse of the QR code request's order.
 * PrepareParam sends all six values regardless, converting the visit scene and card type enums
 * through StringEnum.
 */
using System.Collections.Generic;
using RenneZa.ThirdParty.Api.Busi.GXEleHealthBill.Enum;
using RenneZa.ThirdParty.Api.Busi.GXEleHealthBill.Response;
using RenneZa.ThirdParty.Api.Core;
using RenneZa.ThirdParty.Api.Util;

namespace RenneZa.ThirdParty.Api.Busi.GXEleHealthBill.Request
{
    public class BelviVexGXEHBGetHealthCardRequest : WdRequestBase<BelviVexGXEHBGetHealthCardResponse>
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
        /// 就诊场景
        /// </summary>
        private GXEHBCardSceneEnum visitSceneCode;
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

        public override string ServiceName
        {
            get { return "GXEleHealthBill.GetHealthCard"; }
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

        /// <summary>
        /// Holds a GXEHBCardSceneEnum member, which Validate requires only when a health card
        /// number is given.
        /// </summary>
        public GXEHBCardSceneEnum VisitSceneCode
        {
            get
            {
                return visitSceneCode;
            }

            set
            {
                visitSceneCode = value;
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

        /// <summary>
        /// Every key goes in even when its branch of Validate did not need it, so idCard and
        /// cardType accompany a health card lookup and the organisation fields accompany an ID card
        /// lookup, possibly as null.
        /// </summary>
        protected override void PrepareParam(IDictionary<string, object> paramters)
        {
            paramters.Add("orgCode", OrgCode);
            paramters.Add("orgName", OrgName);
            paramters.Add("visitSceneCode", StringEnum.GetStringValue(VisitSceneCode));
            paramters.Add("healthCardId", HealthCardId);
            paramters.Add("idCard", IdCard);
            paramters.Add("cardType", StringEnum.GetStringValue(CardType));
        }

        public override void Validate()
        {
            // A non-blank HealthCardId wins: organisation code, name and visit scene then become
            // required, while IdCard and CardType are ignored even if set.
            if (!string.IsNullOrWhiteSpace(HealthCardId))
            {
                RequestValidator.ValidateRequired("orgCode", OrgCode);
                RequestValidator.ValidateRequired("orgName", OrgName);
                RequestValidator.ValidateRequired("visitSceneCode", StringEnum.GetStringValue(VisitSceneCode));
                RequestValidator.ValidateRequired("healthCardId", HealthCardId);
            }
            else if (!string.IsNullOrWhiteSpace(IdCard))
            {
                // In the ID card path the organisation fields and visit scene are not required at
                // all, only the ID number and its card type.
                RequestValidator.ValidateRequired("idCard", IdCard);
                RequestValidator.ValidateRequired("cardType", StringEnum.GetStringValue(CardType));
            }
            else
            {
                // Whitespace-only values count as missing for both identifiers, so a request with
                // neither fails here with INVALID_REQUEST_25103 and a message asking for the ID
                // card number or personal health card number.
                throw new WdException(Constants.INVALID_REQUEST_25103, "身份证号或个人健康卡号必填一项");
            }
        }
    }
}
