using System.Collections.Generic;
using RenneZa.His.Models.View;

namespace RenneZa.His.Models.IN
{
    /// <summary>
    /// 医嘱状态 carried by an order operation.
    /// </summary>
    public enum YIZHUSTATE
    {
        预停,
    }

    /// <summary>
    /// 医嘱操作 (stop, pre-stop and their reviews).
    /// </summary>
    public enum OPTTYPE
    {
        预停,
        停止,
        预停审核,
        停止审核,
    }

    /// <summary>
    /// Extra data of an order operation.
    /// </summary>
    public class DosageAdviceDataExt
    {
        /// <summary>停止时间 (timestamp; 0 = none)</summary>
        public long StopTime { get; set; }
    }

    /// <summary>
    /// Request of an order operation sent by ZhuYuanUtils.CallYiZhuTransaction.
    /// </summary>
    public class YiZhuOperateIN
    {
        public int optEntAgreementType { get; set; }
        public YIZHUSTATE optState { get; set; }
        public List<YiZhuOptLog> optDatas { get; set; }
        public OPTTYPE optType { get; set; }
        public string hospCode { get; set; }
        public string patientCode { get; set; }
        public string nurseId { get; set; }
        public string nurseName { get; set; }
        public DosageAdviceDataExt ext { get; set; }
        public string Remarks { get; set; }
    }
}
