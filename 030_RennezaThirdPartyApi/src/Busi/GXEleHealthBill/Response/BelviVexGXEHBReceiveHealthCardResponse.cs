/*
 * Holds the result of claiming a health card. Public fields take the QR text, card IDs, card
 * number, name and ID number from JSON, and the card type string is turned into an enum on
 * arrival.
 */
using Newtonsoft.Json;
using RenneZa.ThirdParty.Api.Busi.GXEleHealthBill.Enum;
using RenneZa.ThirdParty.Api.Util;


namespace RenneZa.ThirdParty.Api.Busi.GXEleHealthBill.Response
{
	/// <summary>
	///电子健康卡 领取就诊响应
	/// </summary>
	public class BelviVexGXEHBReceiveHealthCardResponse : WdGXEHBResponse
	{
		public BelviVexGXEHBReceiveHealthCardResponse()
		{
		}

		[JsonProperty("qrCodeText")]
		public string QrCodeText;

		[JsonProperty("healthCardId")]
		public string HealthCardId;
		[JsonProperty("mainIndexId")]
		public string MainIndexId;
		[JsonProperty("healthCardNo")]
		public string HealthCardNo;
		[JsonProperty("name")]
		public string Name;
		/// <summary>
		/// The JSON key here is "IdCard" with a capital I, unlike the "idCard" key used by the
		/// other responses.
		/// </summary>
		[JsonProperty("IdCard")]
		public string idCard;
		[JsonProperty("cardType")]
		private string CardType
		{
			// Private setter fed by the "cardType" key. CardTypeEnum is JsonIgnore and this
			// property has no getter, so card type never appears in serialized output.
			set { CardTypeEnum = BelviVexUtils.GetStringValueEnum<GXEHBCardTypeEnum>(value); }
		}

		private GXEHBCardTypeEnum cardTypeEnum;
		[JsonIgnore]
		public GXEHBCardTypeEnum CardTypeEnum
		{
			get { return cardTypeEnum; }
			set { cardTypeEnum = value; }
		}

	}
}
