/*
 * Holds the data returned when a visit card is generated: the patient ID plus the holder's name,
 * card type and ID number. Json.NET reads each value from its own JSON key. The result code and
 * error state come from WdGXEHBResponse.
 */
using Newtonsoft.Json;

namespace RenneZa.ThirdParty.Api.Busi.GXEleHealthBill.Response
{
	/// <summary>
	///电子健康 生成就诊卡响应
	/// </summary>
	public class BelviVexGXEHBCreatePatientIDResponse : WdGXEHBResponse
	{
		private string patintID;
		[JsonProperty("patintID")]
		public string PatintID
		{
			get { return patintID; }
			set { patintID = value; }
		}


		private string name;
		[JsonProperty("name")]
		public string Name
		{
			get { return name; }
			set { name = value; }
		}


		private string cardType;
		[JsonProperty("cardType")]
		public string CardType
		{
			get { return cardType; }
			set { cardType = value; }
		}


		private string idCard;
		[JsonProperty("idCard")]
		public string IdCard
		{
			get { return idCard; }
			set { idCard = value; }
		}

		public BelviVexGXEHBCreatePatientIDResponse()
		{
		}

	}
}
