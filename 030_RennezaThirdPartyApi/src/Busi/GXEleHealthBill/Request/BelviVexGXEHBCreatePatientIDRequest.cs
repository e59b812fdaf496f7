/*
 * Builds a request carrying a person's identity and contact details for the
 * GXEleHealthBill.CreatePatientID service. Callers set the eight properties, which are plain
 * fields with no checks on assignment. Validate then enforces the required subset, and
 * PrepareParam copies every field into the outgoing parameter dictionary. The three enum fields
 * are turned into strings on the way out, but not all in the same manner.
 */
using System.Collections.Generic;
using RenneZa.ThirdParty.Api.Busi.GXEleHealthBill.Enum;
using RenneZa.ThirdParty.Api.Busi.GXEleHealthBill.Response;
using RenneZa.ThirdParty.Api.Core;
using RenneZa.ThirdParty.Api.Util;

namespace RenneZa.ThirdParty.Api.Busi.GXEleHealthBill.Request
{
    /// <summary>
    /// The base class is typed with the matching response class, pairing this request with
    /// BelviVexGXEHBCreatePatientIDResponse.
    /// </summary>
    public class BelviVexGXEHBCreatePatientIDRequest : WdRequestBase<BelviVexGXEHBCreatePatientIDResponse>
    {
        /// <summary>
        /// 姓名
        /// </summary>
        private string name;
        /// <summary>
        /// 性别
        /// </summary>
        private GXEHBGenderEnum gender;
        /// <summary>
        /// 民族
        /// </summary>
        private GXEHBNationEnum nation;
        /// <summary>
        /// 出生日期
        /// </summary>
        private string birthday;
        /// <summary>
        /// 身份证号
        /// </summary>
        private string idCard;
        /// <summary>
        /// 证件类型
        /// </summary>
        private GXEHBCardTypeEnum cardType;
        /// <summary>
        /// 住所地
        /// </summary>
        private string address;
        /// <summary>
        /// 手机号
        /// </summary>
        private string phone;

        public override string ServiceName
        {
            get { return "GXEleHealthBill.CreatePatientID"; }
        }

        public string Name
        {
            get
            {
                return name;
            }

            set
            {
                name = value;
            }
        }

        public GXEHBGenderEnum Gender
        {
            get
            {
                return gender;
            }

            set
            {
                gender = value;
            }
        }

        public GXEHBNationEnum Nation
        {
            get
            {
                return nation;
            }

            set
            {
                nation = value;
            }
        }

        /// <summary>
        /// Kept as a free-form string, so no date format is enforced here; Validate only passes it
        /// to the required check.
        /// </summary>
        public string Birthday
        {
            get
            {
                return birthday;
            }

            set
            {
                birthday = value;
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

        public string Address
        {
            get
            {
                return address;
            }

            set
            {
                address = value;
            }
        }

        public string Phone
        {
            get
            {
                return phone;
            }

            set
            {
                phone = value;
            }
        }

        /// <summary>
        /// Adds all eight keys, including nation, address and phone, which Validate does not
        /// require, so those can go out with a null or default value.
        /// </summary>
        protected override void PrepareParam(IDictionary<string, object> paramters)
        {
            paramters.Add("name", Name);
            // Gender and CardType go through StringEnum.GetStringValue, so the sent value is the
            // string attached to the enum member rather than its name or number.
            paramters.Add("gender", StringEnum.GetStringValue(Gender));
            // Nation is sent as its underlying integer in decimal text instead, so a member whose
            // value is 1 goes out as "1".
            paramters.Add("nation", ((int)Nation).ToString());
            paramters.Add("birthday", Birthday);
            paramters.Add("idCard", IdCard);
            paramters.Add("cardType", StringEnum.GetStringValue(CardType));
            paramters.Add("address", Address);
            paramters.Add("phone", Phone);
        }

        /// <summary>
        /// Runs the base checks first, then requires name, gender, birthday, idCard and cardType,
        /// leaving nation, address and phone optional.
        /// </summary>
        public override void Validate()
        {
            base.Validate();
            RequestValidator.ValidateRequired("name", Name);
            // Enum fields are checked through their string form, so the result depends on what
            // GetStringValue yields for the current member, including the zero-valued member left
            // in place when nothing was assigned.
            RequestValidator.ValidateRequired("gender", StringEnum.GetStringValue(Gender));
            RequestValidator.ValidateRequired("birthday", Birthday);
            RequestValidator.ValidateRequired("idCard", IdCard);
            RequestValidator.ValidateRequired("cardType", StringEnum.GetStringValue(CardType));
        }
    }
}
