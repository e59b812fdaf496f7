/*
 * Adds three view-only fields (a selection flag, a flow number and an outpatient number) to the
 * settlement record. Each is read and written through the inherited GetBool/GetString and
 * SetValue, keyed by its own property name.
 */
using RenneZa.His.Models.Db;

namespace RenneZa.His.Models.View
{
    public class MzSettlementExt : MzSettlement
    {
        /// <summary>
        /// 查询选中
        /// </summary>
        public bool IsSelected { get { return GetBool(nameof(IsSelected)); } set { SetValue(value, nameof(IsSelected)); } }
        /// <summary>
        /// 中心结算流水号
        /// </summary>
        public string FlowNo { get { return GetString(nameof(FlowNo)); } set { SetValue(value, nameof(FlowNo)); } }

        /// <summary>
        /// 门诊号
        /// </summary>
        public string outpatientNumber { get { return GetString(nameof(outpatientNumber)); } set { SetValue(value, nameof(outpatientNumber)); } }
    }
}
