using System.Text;
using RenneZa.Common.Model;
using Newtonsoft.Json;

namespace RenneZa.His.Models.Db
{
    #region 数据库实体
	/// <summary>
    /// Description:国卫病人信息Entity类
    /// </summary>
	public class ThirdGzHealthPatient:DictionaryModel
	{

        #region 公有属性


		/// <summary>
		///健康卡号 
		/// </summary>
		[JsonProperty]
		public string EhealthCardId { get { return base.GetString("ehealth_card_id"); } set { SetValue(value, "ehealth_card_id"); } }

		/// <summary>
		///区域健康ID 
		/// </summary>
		[JsonProperty]
		public string MindexId { get { return base.GetString("mindex_id"); } set { SetValue(value, "mindex_id"); } }

		/// <summary>
		///证件类型 
		/// </summary>
		[JsonProperty]
		public string IdType { get { return base.GetString("id_type"); } set { SetValue(value, "id_type"); } }

		/// <summary>
		///证件号码 
		/// </summary>
		[JsonProperty]
		public string IdNo { get { return base.GetString("id_no"); } set { SetValue(value, "id_no"); } }

		/// <summary>
		///姓名 
		/// </summary>
		[JsonProperty]
		public string UserName { get { return base.GetString("user_name"); } set { SetValue(value, "user_name"); } }

		/// <summary>
		///性别 
		/// </summary>
		[JsonProperty]
		public string UserSex { get { return base.GetString("user_sex"); } set { SetValue(value, "user_sex"); } }

		/// <summary>
		///移动电话 
		/// </summary>
		[JsonProperty]
		public string MobilePhone { get { return base.GetString("mobile_phone"); } set { SetValue(value, "mobile_phone"); } }

		/// <summary>
		///出生日期，格式：yyyy-MM-dd 
		/// </summary>
		[JsonProperty]
		public string Birthday { get { return base.GetString("birthday"); } set { SetValue(value, "birthday"); } }

		/// <summary>
		///联系电话 
		/// </summary>
		[JsonProperty]
		public string TelePhone { get { return base.GetString("tele_phone"); } set { SetValue(value, "tele_phone"); } }

		/// <summary>
		///联系地址 
		/// </summary>
		[JsonProperty]
		public string Address { get { return base.GetString("address"); } set { SetValue(value, "address"); } }

		/// <summary>
		///单位名称 
		/// </summary>
		[JsonProperty]
		public string WorkUnit { get { return base.GetString("work_unit"); } set { SetValue(value, "work_unit"); } }

		/// <summary>
		///证件类型，1.身份证，2.医保卡，3.残疾证，4.军官证，5.港澳通行证，6.台胞证，7.入境证，8.军官死亡证明,9.护照 
		/// </summary>
		[JsonProperty]
		public string CardType { get { return base.GetString("card_type"); } set { SetValue(value, "card_type"); } }

		/// <summary>
		///证件号 
		/// </summary>
		[JsonProperty]
		public string CardNo { get { return base.GetString("card_no"); } set { SetValue(value, "card_no"); } }

		/// <summary>
		///民族 
		/// </summary>
		[JsonProperty]
		public string Nation { get { return base.GetString("nation"); } set { SetValue(value, "nation"); } }
		#endregion
	}
	#endregion
}
