using System;
using System.Collections.Generic;
using RenneZa.Common.Model;

namespace RenneZa.His.YiBao.Model
{
    /// <summary>
    /// Catalog fields that have no property here are kept in the inherited SourceData.
    /// </summary>
    public class CatalogItem : YBObject
    {
        /// <summary>
        /// 医疗类别
        /// </summary>
        public string YLLB { get; set; }

        /// <summary>
        /// 医院等级
        /// </summary>
        public int HOSPLEVEL { get; set; }

        /// <summary>
        /// 医疗目录代码
        /// </summary>
        public string ITEMCODE { get; set; }

        /// <summary>
        /// 医疗目录名称
        /// </summary>
        public string ITEMNAME { get; set; }

        /// <summary>
        /// 拼音代码
        /// </summary>
        public string PYCODE { get; set; }

        /// <summary>
        /// 五笔代码
        /// </summary>
        public string WBCODE { get; set; }

        /// <summary>
        /// 医保限价
        /// </summary>
        public string PRICELMT { get; set; }

        /// <summary>
        /// 自付比例
        /// </summary>
        public string SELFRATE { get; set; }

        /// <summary>
        /// 医疗收费类别
        /// </summary>
        public string CHARGETYPE { get; set; }

        /// <summary>
        /// 计量单位
        /// </summary>
        public string UNIT { get; set; }

        /// <summary>
        /// 规格
        /// </summary>
        public string SPEC { get; set; }

        /// <summary>
        /// 生产商
        /// </summary>
        public string PRODUCER { get; set; }

        /// <summary>
        /// 药品类别
        /// </summary>
        public string YPCLASS { get; set; }

        /// <summary>
        /// 批准文号
        /// </summary>
        public string PZWH { get; set; }

        /// <summary>
        /// 收检类别
        /// </summary>
        public string TJCLASS { get; set; }

        /// <summary>
        /// 医保目录类型
        /// </summary>
        public string YBTYPE { get; set; }

        /// <summary>
        /// 医保费用类型
        /// </summary>
        public string YBFARETYPE { get; set; }

        /// <summary>
        /// 对应医保医疗目录
        /// </summary>
        public string LICNO { get; set; }

        /// <summary>
        /// 剂型代码
        /// </summary>
        public string JXCODE { get; set; }
    }

    public class YBObject
    {
        /// <summary>
        /// The dictionary is created here so the indexer works on a new instance. If SourceData is
        /// later set to null, the indexer throws.
        /// </summary>
        public YBObject()
        {
            SourceData = new Dictionary<string, object>();
        }
        /// <summary>
        /// Newtonsoft.Json puts JSON members that match no declared property into this dictionary
        /// when reading. It writes its entries back as top-level members when serializing, so
        /// unmapped insurance fields survive a round trip.
        /// </summary>
        [Newtonsoft.Json.JsonExtensionData]
        public Dictionary<string,object> SourceData { get; set; }

        /// <summary>
        /// Reading a key that is absent throws KeyNotFoundException. Writing adds the key or
        /// overwrites its value.
        /// </summary>
        public object this[string key] { get { return SourceData[key]; } set { SourceData[key] = value;} }
    }

    /// <summary>
    /// 医保属性
    /// </summary>
    public class YBProperty : YBObject
    {
        /// <summary>
        /// 关联编码
        /// </summary>
        public string Code { get; set; }

        ///<summary>
        ///关联名称
        ///</summary>
        public string Name { get; set; }

        /// <summary>
        /// 显示名称
        /// </summary>
        public string ShowName { get; set; }

        /// <summary>
        /// 关联的值
        /// </summary>
        public string Value { get; set; }

        /// <summary>
        /// 关联的值的编码
        /// </summary>
        public string ValueCode { get; set; }

        /// <summary>
        /// 是否显示
        /// </summary>
        public bool IsShow { get; set; }

        /// <summary>
        /// Whether the property may be edited where its group is locked.
        /// </summary>
        public bool Editable { get; set; }

        /// <summary>
        /// 分组编码
        /// </summary>
        public string GroupId { get; set; }

        /// <summary>
        /// 分组名称
        /// </summary>
        public string GroupName { get; set; }
    }

    /// <summary>
    /// 医保属性分组
    /// </summary>
    public class YBPropertyGroup<T> where T : YBProperty
    {
        /// <summary>
        /// 分组编码
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// 分组名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 分组下的属性集合
        /// </summary>
        public List<T> Properties { get; set; }

        public YBPropertyGroup<T> Add(string code, string name, object value,bool isShow=true, string showName=null,string valueCode=null)
        {
            // T must have a public parameterless constructor. The generic constraint does not
            // enforce this, so a missing one fails only at run time.
            T property = Activator.CreateInstance<T>();

            property.Code = code;

            property.Name = name;

            // The value is stored as its ToString() text, so a decimal 12.5 is kept as "12.5".
            property.Value = value == null ? null : value.ToString();

            property.IsShow = isShow;

            property.ShowName = showName??name;

            // ValueCode falls back to the converted text, not to the original object.
            property.ValueCode = valueCode??property.Value;

            // The group's Id and Name are copied when the property is added. Renaming the group
            // afterwards does not update properties already added.
            property.GroupId = this.Id;

            property.GroupName = this.Name;

            this.Properties.Add(property);

            // Returning the group allows chained calls, as in group.Add("a", "A", 1).Add("b", "B",
            // 2).
            return this;
        }

        /// <summary>
        /// 增加属性集合
        /// </summary>
        public void Add(IEnumerable<YBProperty> list)
        {
            // Each item is rebuilt as a new T. Its own GroupId and GroupName are replaced by this
            // group's, and its SourceData is not carried over. A null list throws.
            foreach (var item in list)
            {
                Add(item.Code,item.Name, item.Value , item.IsShow , item.ShowName, item.ValueCode);
            }
        }

        
        public YBPropertyGroup()
        {
            // Properties starts empty so Add can be called at once. Setting it to null makes Add
            // throw.
            Properties = new List<T>();
        }
    }
    /// <summary>
    /// 医保属性展示分组信息
    /// </summary>
    public class YBPropertyGroupShowInfo : DictionaryModel
    {
        /// <summary>
        /// 属性分组后形成的集合
        /// 每条记录是一个分组的集合
        /// </summary>
        public List<List<YBProperty>> YBProperyList
        {
            get
            {
                // The cast throws InvalidCastException if the stored value is not a
                // List<List<YBProperty>>.
                return (List<List<YBProperty>>)GetValue("YBProperyList");
            }
            set
            {
                SetValue(value, "YBProperyList");
            }
        }

        /// <summary>
        /// 名称
        /// </summary>
        public string Name
        {
            get
            {
                return GetString("Name");
            }
            set
            {
                SetValue(value, "Name");
            }
        }
        /// <summary>
        /// 展示数据
        /// </summary>
        public System.Data.DataTable DataTableInfo
        {
            get
            {
                // The cast throws InvalidCastException if the stored value is not a DataTable.
                return (System.Data.DataTable)GetValue("DataTableInfo");
            }
            set
            {
                SetValue(value, "DataTableInfo");
            }
        }
    }
    public class YBQingSuanParam
    {
        /// <summary>
        /// 清算单号
        /// </summary>
        public string ClrNumber { get; set; }
        /// <summary>
        ///医保类型
        /// </summary>
        public string InsureType { get; set; }
        /// <summary>
        /// 清算类别
        /// </summary>
        public string QingSuanType { get; set; }
        /// <summary>
        /// 医保机构编码
        /// </summary>
        public string YBHospitalCode { get; set; }
        /// <summary>
        /// 总费用
        /// </summary>
        public decimal TotalCost { get; set; }

        /// <summary>
        /// 总人次
        /// </summary>
        public int TotalNum { get; set; }

        /// <summary>
        /// 统筹支付费用
        /// </summary>
        public decimal FundPaymentCost { get; set; }
        /// <summary>
        /// 大额支付费用
        /// </summary>
        public decimal LargePaymentCost { get; set; }

        /// <summary>
        /// 公务员支付费用
        /// </summary>
        public decimal CivilServantsCost { get; set; }

        /// <summary>
        /// 个人账户支出费
        /// </summary>
        public decimal AccountPaymentCost { get; set; }

        /// <summary>
        /// 清算申请人姓名
        /// </summary>
        public string ClrApplyUserName { get; set; }
        /// <summary>
        /// 清算开始日期
        /// </summary>
        public DateTime BegnDate { get; set; }

        /// <summary>
        /// 清算结束日期
        /// </summary>
        public DateTime EndDate { get; set; }
        /// <summary>
        /// 清算申请日期
        /// </summary>
        public DateTime ClrApplyDate { get; set; }
        /// <summary>
        /// 统筹地区类别
        /// </summary>
        public string AreaClassify { get; set; }
    }
}
