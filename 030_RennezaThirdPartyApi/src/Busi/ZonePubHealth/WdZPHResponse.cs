using System;
using RenneZa.ThirdParty.Api.Busi.ZonePubHealth.Domain;

namespace RenneZa.ThirdParty.Api.Busi.ZonePubHealth
{

	/// <summary>
	/// zph响应基类
	/// </summary>
	[Serializable]
	public class WdZPHResponse : WdResponse
	{
		/// <summary>
		/// 消息内容
		/// </summary>
		public String Message { get; set;}
		
		/// <summary>
		/// 状态(true:成功，false:失败)
		/// </summary>
		public Boolean State { get; set;}
		/// <summary>
		/// A new instance has State false, so it counts as an error until State is set to true.
		/// </summary>
		public override Boolean IsError
		{
			get { return !this.State; }
		}
		
	}
}
