/*
 * Carries the QR code text returned for a health card, read from the "qrCodeText" key. Success or
 * failure is judged by the inherited IsError.
 */
using Newtonsoft.Json;

namespace RenneZa.ThirdParty.Api.Busi.GXEleHealthBill.Response
{
	/// <summary>
	///电子健康卡 获取就诊卡二维码响应
	/// </summary>
	public class BelviVexGXEHBGetHealthCardQrcodeResponse : WdGXEHBResponse
	{
		private string qrCodeText;
		[JsonProperty("qrCodeText")]
		public string QrCodeText
		{
			get { return qrCodeText; }
			set { qrCodeText = value; }
		}

		public BelviVexGXEHBGetHealthCardQrcodeResponse()
		{
		}
	}
}
