namespace RenneZa.His.Models
{
    /// <summary>
    /// Field-key constants of the HIS tables, grouped by table family. Each key is the column's own
    /// name, so every column keeps one stable entry in a DictionaryModel.
    /// </summary>
    internal static class hisConst
    {
        internal static class DbColumn
        {
            internal static class FeeAction
            {
                internal const string Operator = nameof(Operator);
                internal const string OperatorName = nameof(OperatorName);
            }

            internal static class Sicker
            {
                internal const string SickCode = nameof(SickCode);
                internal const string SickName = nameof(SickName);
                internal const string SickSex = nameof(SickSex);
                internal const string SickAge = nameof(SickAge);
                internal const string AgeUnit = nameof(AgeUnit);
                internal const string IdenCard = nameof(IdenCard);
                internal const string BedNo = nameof(BedNo);
            }

            internal static class Yp
            {
                internal const string HospitalCode = nameof(HospitalCode);
            }

            internal static class Yz
            {
                internal const string YzNo = nameof(YzNo);
                internal const string LisId = nameof(LisId);
            }

            internal static class Yj
            {
                internal const string ApplyId = nameof(ApplyId);
                internal const string ApplyKind = nameof(ApplyKind);
                internal const string ApplySource = nameof(ApplySource);
                internal const string Target = nameof(Target);
                internal const string YjCode = nameof(YjCode);
                internal const string YjName = nameof(YjName);
                internal const string CheckEq = nameof(CheckEq);
                internal const string CheckBody = nameof(CheckBody);
                internal const string YjFare = nameof(YjFare);
                internal const string Diagnosis = nameof(Diagnosis);
                internal const string ApplyDeptId = nameof(ApplyDeptId);
                internal const string ApplyDept = nameof(ApplyDept);
                internal const string ApplyDoctor = nameof(ApplyDoctor);
                internal const string ApplyDoctorId = nameof(ApplyDoctorId);
                internal const string ApplyDate = nameof(ApplyDate);
                internal const string BarCodeNum = nameof(BarCodeNum);
                internal const string PreTime = nameof(PreTime);
                internal const string Memo = nameof(Memo);
                internal const string RecDate = nameof(RecDate);
                internal const string IsPrint = nameof(IsPrint);
                internal const string PrintOper = nameof(PrintOper);
                internal const string PrintDate = nameof(PrintDate);
                internal const string Status = nameof(Status);
                internal const string ReqStatus = nameof(ReqStatus);
                internal const string UpFlag = nameof(UpFlag);
                internal const string IsPushed = nameof(IsPushed);
            }
        }
    }
}
