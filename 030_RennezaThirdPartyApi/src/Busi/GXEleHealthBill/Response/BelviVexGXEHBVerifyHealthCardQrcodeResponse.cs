/*
 * Models the card holder details returned when a health card QR code is checked. The identifiers
 * and name are public fields and the other values are properties, each bound to one JSON key.
 * Gender and card type arrive as strings and are converted through
 * BelviVexUtils.GetStringValueEnum in private setters. The nation value is deserialized straight
 * into NationEnum.
 */
using Newtonsoft.Json;
using RenneZa.ThirdParty.Api.Busi.GXEleHealthBill.Enum;
using RenneZa.ThirdParty.Api.Util;


namespace RenneZa.ThirdParty.Api.Busi.GXEleHealthBill.Response
{
	/// <summary>
	///电子健康卡 校验就诊卡二维码响应
	/// </summary>
	public class BelviVexGXEHBVerifyHealthCardQrcodeResponse : WdGXEHBResponse
	{

		[JsonProperty("qrCodeText")]
		public string QrCodeText;

		[JsonProperty("healthCardId")]
		public string HealthCardId;
		[JsonProperty("mainIndexId")]
		public string MainIndexId;
		[JsonProperty("name")]
		public string Name;

		/// <summary>
		/// 性别
		/// </summary>
		[JsonProperty("gender")]
		private string Gender
		{
			// Json.NET calls this setter despite it being private. The raw text is dropped after
			// conversion, and GenderEnum is private too, so gender can't be read from outside this
			// class.
			set { GenderEnum = BelviVexUtils.GetStringValueEnum<GXEHBGenderEnum>(value); }
		}
		private GXEHBGenderEnum genderEnum;
		[JsonIgnore]
		private GXEHBGenderEnum GenderEnum
		{
			get { return genderEnum; }
			set { genderEnum = value; }
		}

		/// <summary>
		/// 民族
		/// </summary>
		[JsonIgnore]
		public string Nation
		{
			// Ignored by JSON. Assigning a string here from code converts it and replaces whatever
			// NationEnum received from the "nation" key.
			set { NationEnum = BelviVexUtils.GetStringValueEnum<GXEHBNationEnum>(value); }
		}
		private GXEHBNationEnum nationEnum;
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
		/// 证件类型
		/// </summary>

		[JsonProperty("cardType")]
		private string CardType
		{
			// Here "cardType" goes through GetStringValueEnum, whereas
			// BelviVexGXEHBGetHealthCardResponse reads it straight into the enum.
			set { CardTypeEnum = BelviVexUtils.GetStringValueEnum<GXEHBCardTypeEnum>(value); }
		}
		private GXEHBCardTypeEnum cardTypeEnum;
		/// <summary>
		/// Excluded from serialization; it is filled only by the private CardType setter above or
		/// by direct assignment.
		/// </summary>
		[JsonIgnore]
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

		public BelviVexGXEHBVerifyHealthCardQrcodeResponse()
		{
		}
	}
}
