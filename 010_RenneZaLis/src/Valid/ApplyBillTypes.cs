using RenneZa.Common.Model;

namespace RenneZa.Lis.Valid
{
    /// <summary>申请单梯次：新开的申请单还没有结果，完成的已出结果。</summary>
    public enum ApplyFormEnd
    {
        New = 0,
        OK = 1
    }

    /// <summary>申请单的病人来源形式：普通申请，或按标记合并的申请。</summary>
    public enum ApplyPatientForm
    {
        Normal = 0,
        Tag = 1
    }

    /// <summary>申请单流水号形式：沿用原流水号，或新生成。</summary>
    public enum ApplySerialForm
    {
        Keep = 0,
        New = 1
    }

    /// <summary>申请单状态（与 ApplyBill.State 的数值一致）。</summary>
    public enum ApplyState
    {
        _0New = 0,
        _1Applied = 1,
        _2Received = 2,
        _3CheckedAuthor = 3,
        _4Tested = 4,
        _5Audited = 5,
        _6Reported = 6
    }

    /// <summary>申请来源：收费代码与医嘱唯一编号。</summary>
    public class ApplyBillSource : DictionaryModel
    {
        public string ApplyCode { get => GetString("ApplyCode"); set => SetValue(value, "ApplyCode"); }

        public string ItemNo { get => GetString("ItemNo"); set => SetValue(value, "ItemNo"); }
    }

    /// <summary>申请单的计算结果项目。</summary>
    public class ApplyCalcProject : DictionaryModel
    {
        public string ApplyTestItemInfoId { get => GetString("ApplyTestItemInfoId"); set => SetValue(value, "ApplyTestItemInfoId"); }

        public string HospitalTestProjectInfoId { get => GetString("HospitalTestProjectInfoId"); set => SetValue(value, "HospitalTestProjectInfoId"); }

        public string SignType { get => GetString("SignType"); set => SetValue(value, "SignType"); }

        /// <summary>数值类型：1 取计算值，其他取显示值。</summary>
        public int DecimalTag { get => GetInt("DecimalTag"); set => SetValue(value, "DecimalTag"); }

        public string CalcValue { get => GetString("CalcValue"); set => SetValue(value, "CalcValue"); }

        public string DisplayValue { get => GetString("DisplayValue"); set => SetValue(value, "DisplayValue"); }

        public string DiagnoseInfo { get => GetString("DiagnoseInfo"); set => SetValue(value, "DiagnoseInfo"); }
    }
}
