/*
 * Extends the YfZyHzSendDrugRec record with lists of prescription codes and detail rows, plus an
 * apply number and a ward field, all kept in the inherited keyed store. FareDetailDatas and
 * ChuFangDetailsDatas hold the same item type under different keys, so filling one leaves the
 * other unchanged.
 */
using System.Collections.Generic;
using RenneZa.His.Models.Db;
using Newtonsoft.Json;

namespace RenneZa.His.Models.View
{
    public class YfZyHzSendDrugRecExt : YfZyHzSendDrugRec
    {
        #region 获取添加的字段数据
        /// <summary>
        /// 处方号集合
        /// </summary>
        public List<string> PrescriptCodeDatas
        {
            get
            {
                // A direct cast, so a value stored under this key with another type throws here.
                return (List<string>)this.GetValue("PrescriptCodeDatas");
            }
            set
            {
                this.SetValue(value, "PrescriptCodeDatas");
            }
        }

        /// <summary>
        /// 明细序号集合
        /// </summary>
        public List<ZyPrescriptionDetailExt> FareDetailDatas
        {
            get
            {
                // Separate from ChuFangDetailsDatas even though both lists hold
                // ZyPrescriptionDetailExt.
                return (List<ZyPrescriptionDetailExt>)this.GetValue("FareDetailDatas");
            }
            set
            {
                this.SetValue(value, "FareDetailDatas");
            }
        }
        #endregion

        [JsonProperty]
        public string ApplyNo { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public List<ZyPrescriptionDetailExt> ChuFangDetailsDatas { get => GetValue<List<ZyPrescriptionDetailExt>>(); set => SetValue(value); }

        [JsonProperty]
        public string WardIo { get => GetString(); set => SetValue(value); }
    }
}
