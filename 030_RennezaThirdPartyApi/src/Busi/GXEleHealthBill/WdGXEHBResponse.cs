/*
 * Base for the electronic health card responses. It holds a result code and message, and reports
 * an error whenever the code differs from "202100".
 */
using Newtonsoft.Json;
namespace RenneZa.ThirdParty.Api.Busi.GXEleHealthBill
{

	[System.Serializable]
	public class WdGXEHBResponse : WdResponse
	{
		public WdGXEHBResponse()
		{
		}

		/// <summary>
		/// 错误码，"202100"表示成功
		/// </summary>

		private string resultCode;
		/// <summary>
		/// Because of JsonIgnore, Json.NET leaves this null, and until code assigns it, IsError
		/// reports true.
		/// </summary>
		[JsonIgnore]
		public string ResultCode
		{
			get { return resultCode; }
			set { resultCode = value; }
		}

		/// <summary>
		/// 错误码对应的描述信息
		/// </summary>

		private string errMsg;
		[JsonIgnore]
		public string ErrMsg
		{
			get { return errMsg; }
			set { errMsg = value; }
		}
		public override bool IsError
		{
			// Exact, case-sensitive comparison: null or "202101" both give true, and only "202100"
			// gives false.
			get { return "202100" != ResultCode; }
		}
	}
}
