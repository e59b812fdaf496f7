/*
 * Holds one row of the 盘点明细表 in the same keyed-bag form: each property stores and reads its value
 * under a snake_case key in the DictionaryModel base. Id, InventoryId, CreateUserId, RecDate and
 * the string properties use typed getters. YingKuiQuantity, DrugStockId, Status, DiffMoney and Sp
 * cast the raw GetValue result, so their stored objects must be exactly int, long or decimal, or
 * null. DrugStockId is kept under the key "wz_stock_id", so code that looks it up by key must use
 * that key rather than the property name. Only RecDate goes through JavaDateTimeConvert, and
 * Status is an int? whose documented values are 1, 2 and 3.
 */
using Newtonsoft.Json;
using System;
using RenneZa.Common.Converter;
using RenneZa.Common.Model;

namespace RenneZa.His.Models.Db
{
    /// <summary>
    ///  WzInventoryDetail  (盘点明细表)
    /// </summary>
    public class WzInventoryDetail : DictionaryModel
    {
        ///<summary>
        /// id 
        ///</summary>
        [JsonProperty]
        public long Id { set => base.SetValue(value, "id"); get => base.GetLong("id"); }


        ///<summary>
        /// 盘点id 
        ///</summary>
        [JsonProperty]
        public long InventoryId { set => base.SetValue(value, "inventory_id"); get => base.GetLong("inventory_id"); }


        ///<summary>
        /// 库房id 
        ///</summary>
        [JsonProperty]
        public string StoreId { set => base.SetValue(value, "store_id"); get => base.GetString("store_id"); }


        ///<summary>
        /// 器械编码 
        ///</summary>
        [JsonProperty]
        public string WzCode { set => base.SetValue(value, "wz_code"); get => base.GetString("wz_code"); }


        ///<summary>
        /// 生产批号 
        ///</summary>
        [JsonProperty]
        public string ProduceBatchNo { set => base.SetValue(value, "produce_batch_no"); get => base.GetString("produce_batch_no"); }


        ///<summary>
        /// 盈亏数量 
        ///</summary>
        [JsonProperty]
        public int? YingKuiQuantity { set => base.SetValue(value, "ying_kui_quantity"); get => (int?)GetValue("ying_kui_quantity"); }


        ///<summary>
        /// 库存表id 
        ///</summary>
        [JsonProperty]
        public long? DrugStockId { set => base.SetValue(value, "wz_stock_id"); get => (long?)GetValue("wz_stock_id"); }


        ///<summary>
        /// 医院编码 
        ///</summary>
        [JsonProperty]
        public string HospitalCode { set => base.SetValue(value, "hospital_code"); get => base.GetString("hospital_code"); }


        ///<summary>
        /// 1待盘点2盘点中3已结束 
        ///</summary>
        [JsonProperty]
        public int? Status { set => base.SetValue(value, "status"); get => (int?)GetValue("status"); }


        ///<summary>
        /// 创建人id 
        ///</summary>
        [JsonProperty]
        public long CreateUserId { set => base.SetValue(value, "create_user_id"); get => base.GetLong("create_user_id"); }


        ///<summary>
        /// 创建时间 
        ///</summary>
        [JsonConverter(typeof(JavaDateTimeConvert))]
        [JsonProperty]
        public DateTime RecDate { set => base.SetValue(value, "rec_date"); get => base.GetDateTime("rec_date"); }


        ///<summary>
        /// 盘盈亏金额 
        ///</summary>
        [JsonProperty]
        public decimal? DiffMoney { set => base.SetValue(value, "diff_money"); get => (decimal?)GetValue("diff_money"); }


        ///<summary>
        /// 锁屏标识 
        ///</summary>
        [JsonProperty]
        public int? Sp { set => base.SetValue(value, "sp"); get => (int?)GetValue("sp"); }

        /// <summary>
        /// As in WzInStockRec, constructing a detail row runs TableConfig.BuildModel after the
        /// DictionaryModel base constructor. This also applies when Newtonsoft.Json builds the
        /// object through this parameterless constructor.
        /// </summary>
        public WzInventoryDetail()
        {
            // Receives the row object itself, so its setup is in place before any property of this
            // detail is assigned by a caller or by deserialization.
            TableConfig.BuildModel(this);
        }

    }
}
