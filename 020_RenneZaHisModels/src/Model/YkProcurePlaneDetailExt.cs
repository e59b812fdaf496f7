/*
 * Extends YkProcurePlaneDetail with display strings for a drug row and boolean flags for editing
 * and input focus. Each value is read and written through GetString, GetBool and SetValue, under a
 * key equal to the property's name, so this class holds no fields of its own. The row's value
 * store keeps these values. Nothing here computes them, including IsEditable, whose rule is
 * described only in its comment, so whatever fills the row must set each one.
 */
using RenneZa.His.Models.Db;

namespace RenneZa.His.Models.Model {
    /// <summary>
    /// Every property is a plain pass-through. The key strings are typed by hand, so a misspelt key
    /// would make a getter and setter disagree, or let two properties share one stored value.
    /// </summary>
    public class YkProcurePlaneDetailExt:YkProcurePlaneDetail {
        /// <summary>
        /// 可选择/输入药品控制:1为可选择/输入药品
        /// </summary>
        public bool IsChDrug { get { return GetBool( "IsChDrug" ); } set { SetValue(value, "IsChDrug"); } }

        /// <summary>
        /// 可编辑标识:转移方式为“拆零”或“拆零出库”或“库房同步”时设置为1,其余设置为0
        /// </summary>
        public bool IsEditable { get { return GetBool( "IsEditable" ); } set { SetValue(value, "IsEditable"); } }

        /// <summary>
        /// 药品名称[虚拟]
        /// </summary>
        public string DrugName { get { return GetString( "DrugName" ); } set { SetValue(value, "DrugName"); } }

        /// <summary>
        /// 获得焦点控制,1获得焦点
        /// </summary>
        public bool NameFocus { get { return GetBool( "NameFocus" ); } set { SetValue(value, "NameFocus"); } }

        /// <summary>
        /// 生产厂家[虚拟]
        /// </summary>
        public string Manufacturer { get { return GetString( "Manufacturer" ); } set { SetValue(value, "Manufacturer"); } }

        /// <summary>
        /// 产地[虚拟]
        /// </summary>
        public string OriginPlace {
            // The getter's key must match the setter's key below, both OriginPlace, or a value
            // that is set would not be read back here.
            get {
                return GetString( "OriginPlace" );
            }
            set {
                // The key must stay the same as the getter's OriginPlace, for the same reason.
                SetValue(value, "OriginPlace");
            }
        }

        /// <summary>
        /// 规格[虚拟] 
        /// </summary>
        public string Specs { get { return GetString( "Specs" ); } set { SetValue(value, "Specs"); } }

        /// <summary>
        /// 基本单位[虚拟]
        /// </summary>
        public string PackageUnit { get { return GetString( "PackageUnit" ); } set { SetValue(value, "PackageUnit"); } }

        /// <summary>
        /// 药品剂型[虚拟]
        /// </summary>
        public string DosageForm { get { return GetString( "DosageForm" ); } set { SetValue(value, "DosageForm"); } }

        /// <summary>
        /// 费用类型[虚拟]
        /// </summary>
        public string FareType { get { return GetString( "FareType" ); } set { SetValue(value, "FareType"); } }

        /// <summary>
        /// 获取焦点控制,1获取焦点
        /// </summary>
        public bool QuantityFocus { get { return GetBool( "QuantityFocus" ); } set { SetValue(value, "QuantityFocus"); } }
    }
}
