using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace RenneZa.His.YiBao.Model
{
    /// <summary>
    /// One inpatient cost line for upload. Fields set to "" serialize as empty strings, not null.
    /// ShenPiFalg starts at 1, the non-approval value per its own note. TotalAmount is not derived
    /// here: with Quantity 2 and UnitPrice 3.50, the caller must set 7.00 itself.
    /// </summary>
    public class YBZhuYuanCostDetailItem
    {
        /// <summary>
        ///     项目明细流水号
        /// </summary>
        public string ItemSerialNumber { get; set; }

        /// <summary>
        ///     退费项目明细流水号
        /// </summary>
        public string TuiFeiItemSerialNumber { get; set; }

        /// <summary>
        ///     医院项目编码
        /// </summary>
        public string HisItemCode { get; set; }

        /// <summary>
        ///     医院项目名称
        /// </summary>
        public string HisItemName { get; set; }

        /// <summary>
        ///     医保项目编码
        /// </summary>
        public string YBItemCode { get; set; }

        /// <summary>
        ///     医保项目名称
        /// </summary>
        public string YBItemName { get; set; }

        /// <summary>
        ///     规格
        /// </summary>
        public string Spec = "";

        /// <summary>
        ///     剂型
        /// </summary>
        public string JiXing = "";

        /// <summary>
        ///     数量
        /// </summary>
        public decimal Quantity { get; set; }

        /// <summary>
        ///     单价
        /// </summary>
        public decimal UnitPrice { get; set; }

        /// <summary>
        ///     总额
        /// </summary>
        public decimal TotalAmount { get; set; }

        /// <summary>
        /// 折扣后单价
        /// </summary>
        public decimal DiscountedPrice;

        /// <summary>
        /// 不带头标志（1：外购药品需要带头；其他传0）
        /// </summary>
        public string ZhongYaoUseMode = "";

        /// <summary>
        /// 审批标志( 0 审批， 1 非审批)
        ///（国家省市列管的医疗凭证项目、历史故事项目）
        /// </summary>
        public int ShenPiFalg = 1;

        /// <summary>
        /// 保存医院生产厂家
        /// </summary>
        public string Company = "";

        /// <summary>
        /// 药品批号
        /// </summary>
        public string PiHao = "";

        /// <summary>
        /// 药品有效期
        /// </summary>
        public DateTime? YouXiaoQi;

        /// <summary>
        /// 药品批准文号
        /// </summary>
        public string PiZhunWenHao = "";

        /// <summary>
        /// 药品单位
        /// </summary>
        public string Unit = "";

        /// <summary>
        /// 材质、型号
        /// </summary>
        public string CaiZhi = "";

        /// <summary>
        /// 材料序号
        /// </summary>
        public string YongFa = "";

        /// <summary>
        /// 总用量
        /// </summary>
        public string YongLiang = "";

        /// <summary>
        /// 电子监管码
        /// </summary>
        public string DianZiJianGuanMa = "";

        /// <summary>
        /// 本位码
        /// </summary>
        public string BenWenMa = "";

        /// <summary>
        /// 条形码
        /// </summary>
        public string TiaoXingMa = "";

        /// <summary>
        /// 外检标志 0否 1是
        /// </summary>
        public string WaiJianFlag = "";

        /// <summary>
        /// 外检机构代码
        /// </summary>
        public string WaiJianHospCode = "";

        /// <summary>
        /// 一天用药几次
        /// </summary>
        public string PinCi = "";

        /// <summary>
        /// 一次用药几天
        /// </summary>
        public string ZhiXingTianShu = "";

        /// <summary>
        /// 统筹首年投药/年内继续用药信息。若无以下情况，此字段为空。1、未超过1年再次进行遗
        /// 体器官植入手术的，填写首年内投药或治疗再次发生的药费、检查费、治疗费费用。2、
        /// 未超过1年再次进行造血干细胞移植（配型）的，填写年内药品费、检查费、移植（配型）
        /// 过程中发生的血费费用。
        /// </summary>
        public string ChuYuanDaiYaoFlag = "";

        /// <summary>
        /// 医院出费日期 yyyy-MM-dd HH:mm:ss
        /// </summary>
        public string ChuFangDate = "";

        /// <summary>
        /// 项目归类编码: the HIS code the patient's insurance properties are matched on
        /// </summary>
        public string ItemGCode { get; set; }

        /// <summary>医保目录限价</summary>
        public decimal YBItemLimitPrice { get; set; }

        /// <summary>医保目录类别 (西药/中药/...)</summary>
        public string YBItemCategory { get; set; }

        /// <summary>医保目录等级</summary>
        public string YBItemLevel { get; set; }

        /// <summary>
        /// 定价标志: the item type flag taken from the matching insurance property
        /// </summary>
        public string FixedPriceFlag { get; set; }

        /// <summary>
        /// Fields of the HIS cost row that the Guangxi centre's detail upload sends: insurance batch
        /// number and item code, the row's prescription (visit) id, order number, time and row id.
        /// </summary>
        public string Ybpch { get; set; }
        public string Ybxmbm { get; set; }
        public string HospitalCode { get; set; }
        public string OrderNo { get; set; }
        public string CreateTime { get; set; }
        public string RowId { get; set; }

        // 扩展字段
        [JsonExtensionData]
        public Dictionary<string, object> SourceData { get; set; }

        /// <summary>
        /// Reaches only the extension data, never the named members, so this["Quantity"] does not
        /// touch the Quantity property. Keys are case-sensitive under the default comparer.
        /// </summary>
        public object this[string key]
        {
            // Throws KeyNotFoundException when the key is absent, so check SourceData.ContainsKey
            // first for optional fields.
            get { return SourceData[key]; }
            // Adds the key or overwrites its value. On serialization the entry is written as a
            // top-level JSON property.
            set { SourceData[key] = value; }
        }

        public YBZhuYuanCostDetailItem()
        {
            // Created here so the indexer works on items built in code. Newtonsoft.Json puts every
            // JSON property without a matching member into this dictionary.
            SourceData = new Dictionary<string, object>();
        }
    }
}
