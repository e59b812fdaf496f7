using System.Text;
using RenneZa.Common.Model;
using Newtonsoft.Json;

namespace RenneZa.His.Models.Db
{
    #region 数据库实体
	/// <summary>
    /// Description:个人地址Entity类
    /// </summary>
	public class ThirdIdrsAddress:DictionaryModel
	{

        #region 公有属性


		/// <summary>
		///地址 编码 
		/// </summary>
		[JsonProperty]
		public string AddrCode { get { return base.GetString("addr_code"); } set { SetValue(value, "addr_code"); } }

		/// <summary>
		///地址 名称 
		/// </summary>
		[JsonProperty]
		public string AddrName { get { return base.GetString("addr_name"); } set { SetValue(value, "addr_name"); } }

		/// <summary>
		///地址 详细 
		/// </summary>
		[JsonProperty]
		public string AddrDetail { get { return base.GetString("addr_detail"); } set { SetValue(value, "addr_detail"); } }

		/// <summary>
		///地址 版本 
		/// </summary>
		[JsonProperty]
		public string AddrVersion { get { return base.GetString("addr_version"); } set { SetValue(value, "addr_version"); } }

		/// <summary>
		///地址 编码 
		/// </summary>
		[JsonProperty]
		public string NewAddrCode { get { return base.GetString("new_addr_code"); } set { SetValue(value, "new_addr_code"); } }

		/// <summary>
		///地址 名称 
		/// </summary>
		[JsonProperty]
		public string NewAddrName { get { return base.GetString("new_addr_name"); } set { SetValue(value, "new_addr_name"); } }

		/// <summary>
		///地址 详细 
		/// </summary>
		[JsonProperty]
		public string NewAddrDetail { get { return base.GetString("new_addr_detail"); } set { SetValue(value, "new_addr_detail"); } }

		/// <summary>
		///地址 版本 
		/// </summary>
		[JsonProperty]
		public string NewAddrVersion { get { return base.GetString("new_addr_version"); } set { SetValue(value, "new_addr_version"); } }
		#endregion

	    [JsonProperty]
	    public string Ncc { get => GetString(); set => SetValue(value); }
	}
	#endregion
}
