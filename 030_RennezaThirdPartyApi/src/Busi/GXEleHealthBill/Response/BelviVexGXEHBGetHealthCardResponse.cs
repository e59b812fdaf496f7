/*
 * Models the health card details read back from the service, with each plain string mapped to one
 * JSON key. Gender, nation and card type end up as enum values. Gender reaches its enum through a
 * setter-only string property that calls BelviVexUtils.GetStringValueEnum, while Json.NET writes
 * the "nation" and "cardType" values straight into NationEnum and CardTypeEnum. The inherited
 * IsError tells whether the call succeeded before these fields are read.
 */
using Newtonsoft.Json;
using RenneZa.ThirdParty.Api.Busi.GXEleHealthBill.Enum;
using RenneZa.ThirdParty.Api.Util;


namespace RenneZa.ThirdParty.Api.Busi.GXEleHealthBill.Response
{
	/// <summary>
	///电子健康卡 获取健康卡信息响应
	/// </summary>
	public class BelviVexGXEHBGetHealthCardResponse : WdGXEHBResponse
	{
		private string qrCodeText;
		[JsonProperty("qrCodeText")]
		public string QrCodeText
		{
			get { return qrCodeText; }
			set { qrCodeText = value; }
		}


		private string healthCardId;
		[JsonProperty("healthCardId")]
		public string HealthCardId
		{
			get { return healthCardId; }
			set { healthCardId = value; }
		}


		private string mainIndexId;
		[JsonProperty("mainIndexId")]
		public string MainIndexId
		{
			get { return mainIndexId; }
			set { mainIndexId = value; }
		}


		private string name;
		[JsonProperty("name")]
		public string Name
		{
			get { return name; }
			set { name = value; }
		}


		/// <summary>
		/// 性别
		/// </summary>
		[JsonProperty("gender")]
		private string Gender
		{
			// Json.NET fills this private, setter-only property because of its JsonProperty
			// attribute. The string is converted at once and never kept, so the raw gender text
			// can't be read back.
			set { GenderEnum = BelviVexUtils.GetStringValueEnum<GXEHBGenderEnum>(value); }
		}
		private GXEHBGenderEnum genderEnum;
		/// <summary>
		/// Private, so the converted gender is visible only inside this class; JsonIgnore keeps it
		/// out of serialization.
		/// </summary>
		[JsonIgnore]
		private GXEHBGenderEnum GenderEnum
		{
			get { return genderEnum; }
			set { genderEnum = value; }
		}

		/// <summary>
		/// Not bound to JSON, so this setter runs only when code assigns a string. That converts it
		/// and overwrites NationEnum, which is the member that receives "nation" on
		/// deserialization.
		/// </summary>
		[JsonIgnore]
		public string Nation
		{
			set { NationEnum = BelviVexUtils.GetStringValueEnum<GXEHBNationEnum>(value); }
		}

		private GXEHBNationEnum nationEnum;
		/// <summary>
		/// 民族
		/// </summary>
		[JsonProperty("nation")]
		public GXEHBNationEnum NationEnum
		{
			get { return nationEnum; }
			set { nationEnum = value; }
		}
		private string birthday;
		/// <summary>
		/// 出生日期
		/// </summary>
		[JsonProperty("birthday")]
		public string Birthday
		{
			get { return birthday; }
			set { birthday = value; }
		}

		private string idCard;
		/// <summary>
		/// 身份证号
		/// </summary>
		[JsonProperty("idCard")]
		public string IdCard
		{
			get { return idCard; }
			set { idCard = value; }
		}



		/// <summary>
		/// Not bound to JSON, because the "cardType" key is written directly into CardTypeEnum.
		/// Assigning a string here from code converts it and replaces that value.
		/// </summary>
		[JsonIgnore]
		public string CardType
		{
			set { CardTypeEnum = BelviVexUtils.GetStringValueEnum<GXEHBCardTypeEnum>(value); }
		}
		private GXEHBCardTypeEnum cardTypeEnum;
		/// <summary>
		/// 证件类型
		/// </summary>
		[JsonProperty("cardType")]
		public GXEHBCardTypeEnum CardTypeEnum
		{
			get { return cardTypeEnum; }
			set { cardTypeEnum = value; }
		}

		private string address;
		/// <summary>
		/// 地址
		/// </summary>
		[JsonProperty("address")]
		public string Address
		{
			get { return address; }
			set { address = value; }
		}

		private string phone;
		/// <summary>
		/// 手机号码
		/// </summary>
		[JsonProperty("phone")]
		public string Phone
		{
			get { return phone; }
			set { phone = value; }
		}
		public BelviVexGXEHBGetHealthCardResponse()
		{
		}
	}
}
