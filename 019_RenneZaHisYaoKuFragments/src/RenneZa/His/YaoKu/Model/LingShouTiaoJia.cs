/*
 * Holds one drug row of a price-adjustment document, with every value stored in the base
 * dictionary under its column name rather than in fields. Rows arrive as dynamic objects whose
 * numeric and date members are strings; FromDynamics parses each into a typed instance, and
 * FillYaoPin parses the same kind of object into an existing instance. PutElements writes the
 * values back out as child elements of an XML element. Update builds the conversion text from a
 * unit list and then replaces 计量单位 with 计价单位, so it changes the inputs it reads.
 */
#pragma warning disable 1591
using System.Linq;

namespace RenneZa.His.YaoKu.Model
{

	/// <summary>
    /// DB Table: v_Data_LingShouTiaoJia
    ///</summary>
    public class LingShouTiaoJia : RenneZa.Common.Model.DictionaryModel
    {
		/// <summary>
		/// 药品名称 (nvarchar)
		///</summary>
		public string 名称
		{
            // Each accessor reads and writes the base dictionary under a key equal to the property
            // name, so renaming a property without its key string changes which entry it uses.
            get { return GetString("名称"); }
            set { SetValue(value, "名称"); }
        }

		/// <summary>
		/// 单据编号 (varchar)
		///</summary>
		public string 单据编号
		{
            get { return GetString("单据编号"); }
            set { SetValue(value, "单据编号"); }
        }

		/// <summary>
		/// 药品编号 (varchar)
		///</summary>
		public string 编号
		{
            get { return GetString("编号"); }
            set { SetValue(value, "编号"); }
        }

		/// <summary>
		/// 数量 (int)
		///</summary>
		public int 数量
		{
            get { return GetInt("数量"); }
            set { SetInt(value, "数量"); }
        }

		/// <summary>
		/// 现总金额 (money)
		///</summary>
		public decimal 现总金额
		{
            get { return GetDecimal("现总金额"); }
            set { SetDecimal(value, "现总金额"); }
        }

		/// <summary>
		/// 原总金额 (money)
		///</summary>
		public decimal 原总金额
		{
            get { return GetDecimal("原总金额"); }
            set { SetDecimal(value, "原总金额"); }
        }

		/// <summary>
		/// 调后差额 (money)
		///</summary>
		public decimal 调后差额
		{
            get { return GetDecimal("调后差额"); }
            set { SetDecimal(value, "调后差额"); }
        }

		/// <summary>
		/// 批号 (nvarchar)
		///</summary>
		public string 生产批号
		{
            get { return GetString("生产批号"); }
            set { SetValue(value, "生产批号"); }
        }

		/// <summary>
		/// 备注 (nvarchar)
		///</summary>
		public string 备注
		{
            get { return GetString("备注"); }
            set { SetValue(value, "备注"); }
        }

		/// <summary>
		/// 原单价 (money)
		///</summary>
		public decimal 原单价
		{
            get { return GetDecimal("原单价"); }
            set { SetDecimal(value, "原单价"); }
        }

		/// <summary>
		/// 现单价 (money)
		///</summary>
		public decimal 现单价
		{
            get { return GetDecimal("现单价"); }
            set { SetDecimal(value, "现单价"); }
        }

		/// <summary>
		/// 行号 (int)
		///</summary>
		public int 行序
		{
            get { return GetInt("行序"); }
            set { SetInt(value, "行序"); }
        }

		/// <summary>
		/// 厂家 (nvarchar)
		///</summary>
		public string 生产厂家
		{
            get { return GetString("生产厂家"); }
            set { SetValue(value, "生产厂家"); }
        }

		/// <summary>
		/// 库存ID (varchar)
		///</summary>
		public string 库存流水
		{
            get { return GetString("库存流水"); }
            set { SetValue(value, "库存流水"); }
        }

		/// <summary>
		/// 单位 (nvarchar)
		///</summary>
		public string 计量单位
		{
            get { return GetString("计量单位"); }
            set { SetValue(value, "计量单位"); }
        }

		/// <summary>
		/// 有效期 (datetime)
		///</summary>
		public System.DateTime 有效期
		{
            get { return GetDateTime("有效期"); }
            set { SetDateTime(value, "有效期"); }
        }

		/// <summary>
		/// 规格 (nvarchar)
		///</summary>
		public string 规格
		{
            get { return GetString("规格"); }
            set { SetValue(value, "规格"); }
        }

		/// <summary>
		/// 剂型 (nvarchar)
		///</summary>
		public string 剂型
		{
            get { return GetString("剂型"); }
            set { SetValue(value, "剂型"); }
        }

		/// <summary>
		/// 计价单位 (nvarchar)
		///</summary>
		public string 计价单位
		{
            get { return GetString("计价单位"); }
            set { SetValue(value, "计价单位"); }
        }

		/// <summary>
		/// 转换方法 (nvarchar)
		///</summary>
		public string 换算关系
		{
            get { return GetString("换算关系"); }
            set { SetValue(value, "换算关系"); }
        }

		/// <summary>
		/// 转换系数 (int)
		///</summary>
		public int 换算关系1
		{
            get { return GetInt("换算关系1"); }
            set { SetInt(value, "换算关系1"); }
        }

		/// <summary>
		/// 产地 (nvarchar)
		///</summary>
		public string 产地
		{
            get { return GetString("产地"); }
            set { SetValue(value, "产地"); }
        }

        /// <summary>
        /// Keeps the input order, one result per row, with the capacity preset to the row count. A
        /// null table throws, and any row that fails to parse aborts the whole list, since the
        /// exception is not caught.
        /// </summary>
        public static System.Collections.Generic.List<LingShouTiaoJia> FromDynamics(System.Collections.Generic.List<dynamic> table)
        {
            System.Collections.Generic.List<LingShouTiaoJia> result = new System.Collections.Generic.List<LingShouTiaoJia>(table.Count);
            foreach (dynamic row in table)
            {
                result.Add(FromDynamic(row));
            }
            return result;
        }

        private static LingShouTiaoJia FromDynamic(dynamic row)
        {
            var result = new LingShouTiaoJia();
			result.单据编号 = row.单据编号;
			// int.Parse, decimal.Parse and DateTime.Parse use the current culture, so a value such
			// as "1,5" may parse differently on machines with different settings.
			result.行序 = int.Parse(row.行序);
			result.名称 = row.名称;
			result.编号 = row.编号;
			result.数量 = int.Parse(row.数量);
			result.原单价 = decimal.Parse(row.原单价);
			result.现单价 = decimal.Parse(row.现单价);
			result.原总金额 = decimal.Parse(row.原总金额);
			result.现总金额 = decimal.Parse(row.现总金额);
			result.调后差额 = decimal.Parse(row.调后差额);
			result.备注 = row.备注;
			result.计量单位 = row.计量单位;
			result.剂型 = row.剂型;
			result.有效期 = System.DateTime.Parse(row.有效期);
			result.规格 = row.规格;
			result.换算关系 = row.换算关系;
			result.换算关系1 = int.Parse(row.换算关系1);
			result.计价单位 = row.计价单位;
			result.生产批号 = row.生产批号;
			result.生产厂家 = row.生产厂家;
			result.产地 = row.产地;
			result.库存流水 = row.库存流水;
            return result;
        }
		
		/// <summary>
		/// The row argument, defaulting to 1, is written as 行序 in place of the stored 行序 property,
		/// so the caller controls the numbering. Elements are appended in this fixed order after
		/// any children the element already has.
		/// </summary>
		public void PutElements(System.Xml.Linq.XElement element, int row = 1)
        {
			// Decimal and int values passed to XElement are written in XmlConvert's invariant
			// form, whatever culture they were parsed with.
			element.Add(new System.Xml.Linq.XElement("行序",row));
			element.Add(new System.Xml.Linq.XElement("名称", 名称));
			element.Add(new System.Xml.Linq.XElement("编号", 编号));
			element.Add(new System.Xml.Linq.XElement("生产厂家", 生产厂家));
			element.Add(new System.Xml.Linq.XElement("产地", 产地));
			element.Add(new System.Xml.Linq.XElement("规格", 规格));
			element.Add(new System.Xml.Linq.XElement("数量", 数量));
			element.Add(new System.Xml.Linq.XElement("原单价", 原单价));
			element.Add(new System.Xml.Linq.XElement("现单价", 现单价));
			element.Add(new System.Xml.Linq.XElement("原总金额", 原总金额));
			element.Add(new System.Xml.Linq.XElement("现总金额", 现总金额));
			element.Add(new System.Xml.Linq.XElement("调后差额", 调后差额));
			element.Add(new System.Xml.Linq.XElement("备注", 备注));
			element.Add(new System.Xml.Linq.XElement("计量单位", 计量单位));
			element.Add(new System.Xml.Linq.XElement("剂型", 剂型));
			// Uses an explicit pattern with a 24-hour clock instead of the default ToString, so
			// the text layout does not follow the current culture's date format.
			element.Add(new System.Xml.Linq.XElement("有效期", 有效期.ToString("yyyy-MM-dd HH:mm:ss")));
            element.Add(new System.Xml.Linq.XElement("换算关系", 换算关系));
            element.Add(new System.Xml.Linq.XElement("换算关系1", 换算关系1));
            element.Add(new System.Xml.Linq.XElement("计价单位", 计价单位));
            element.Add(new System.Xml.Linq.XElement("生产批号", 生产批号));
            element.Add(new System.Xml.Linq.XElement("库存流水", 库存流水));
            element.Add(new System.Xml.Linq.XElement("单据编号", 单据编号));
        }

		/// <summary>
		/// Copies the same members as FromDynamic except 单据编号, 行序 and 备注, which keep their current
		/// values. If a parse fails partway, the members assigned before it stay changed.
		/// </summary>
		public void FillYaoPin(dynamic value)
		{
            名称 = value.名称;
            编号 = value.编号;
            产地 = value.产地;
            生产厂家 = value.生产厂家;
            规格 = value.规格;
            数量 = int.Parse(value.数量);
            原单价 = decimal.Parse(value.原单价);
            现单价 = decimal.Parse(value.现单价);
            原总金额 = decimal.Parse(value.原总金额);
            现总金额 = decimal.Parse(value.现总金额);
            调后差额 = decimal.Parse(value.调后差额);
            计量单位 = value.计量单位;
            剂型 = value.剂型;
            有效期 = System.DateTime.Parse(value.有效期);
            换算关系 = value.换算关系;
            换算关系1 = int.Parse(value.换算关系1);
            计价单位 = value.计价单位;
            生产批号 = value.生产批号;
            库存流水 = value.库存流水;
		}

        /// <summary>
        /// Treats 计量单位 and 计价单位 as unit codes and looks each one up in units by 编号. The first match
        /// wins, and a code with no match gives a null name.
        /// </summary>
        public void Update(System.Collections.Generic.List<dynamic> units)
        {
            var 计量单位名称 = units.FirstOrDefault(u => string.Equals(u.编号, 计量单位))?.名称;
            var 计价单位名称 = units.FirstOrDefault(u => string.Equals(u.编号, 计价单位))?.名称;

            // For example, 计量单位 "01" with name 盒, 计价单位 "02" with name 片 and 换算关系1 = 10 give
            // "=盒/10片". A null name concatenates as empty, so a missing first unit gives "=/10片".
            换算关系 = "=" + 计量单位名称 + "/" + 换算关系1 + 计价单位名称;
            // After this line both unit members hold the same code, so calling Update again would
            // give "=片/10片" for the example above.
            计量单位 = 计价单位;
        }
    }

}
#pragma warning restore 1591
