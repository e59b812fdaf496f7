namespace RenneZa.His.Models.Db
{
    /// <summary>Field-store keys of YbQingSuanRecord: each property keeps its value under its own name.</summary>
    public partial class YbQingSuanRecord
    {
        private const string AccountPaymentCostKey = nameof(AccountPaymentCost);
        private const string AreaClassifyKey = nameof(AreaClassify);
        private const string CivilServantsCostKey = nameof(CivilServantsCost);
        private const string ClrApplyDateKey = nameof(ClrApplyDate);
        private const string ClrApplyUserIdKey = nameof(ClrApplyUserId);
        private const string ClrApplyUserNameKey = nameof(ClrApplyUserName);
        private const string ClrInsureTypeKey = nameof(ClrInsureType);
        private const string ClrNumberKey = nameof(ClrNumber);
        private const string ClrTypeKey = nameof(ClrType);
        private const string ClrYbHospitalCodeKey = nameof(ClrYbHospitalCode);
        private const string ClrYbSerialNumberKey = nameof(ClrYbSerialNumber);
        private const string FundPaymentCostKey = nameof(FundPaymentCost);
        private const string HospitalCodeKey = nameof(HospitalCode);
        private const string IsHisHaveDataKey = nameof(IsHisHaveData);
        private const string LargePaymentCostKey = nameof(LargePaymentCost);
        private const string RecDateKey = nameof(RecDate);
        private const string SerialNumberKey = nameof(SerialNumber);
        private const string StatusKey = nameof(Status);
        private const string TotalCostKey = nameof(TotalCost);
        private const string YlTypeKey = nameof(YlType);
    }

    /// <summary>Field-store keys of YbQingSuanYbData: each property keeps its value under its own name.</summary>
    public partial class YbQingSuanYbData
    {
        private const string AccountPaymentCostKey = nameof(AccountPaymentCost);
        private const string CivilServantsCostKey = nameof(CivilServantsCost);
        private const string FundPaymentCostKey = nameof(FundPaymentCost);
        private const string HospitalCodeKey = nameof(HospitalCode);
        private const string InsuTypeKey = nameof(InsuType);
        private const string InsuredCenterCodeKey = nameof(InsuredCenterCode);
        private const string LargePaymentCostKey = nameof(LargePaymentCost);
        private const string MedicalSupportCostKey = nameof(MedicalSupportCost);
        private const string MzorzyKey = nameof(Mzorzy);
        private const string NameKey = nameof(Name);
        private const string OtherFundsCostKey = nameof(OtherFundsCost);
        private const string PayTypeKey = nameof(PayType);
        private const string PersonCodeKey = nameof(PersonCode);
        private const string RegisterCodeKey = nameof(RegisterCode);
        private const string SerialNumberKey = nameof(SerialNumber);
        private const string SettleCenterCodeKey = nameof(SettleCenterCode);
        private const string SettleCodeKey = nameof(SettleCode);
        private const string SettleDateKey = nameof(SettleDate);
        private const string TotalFeeKey = nameof(TotalFee);
        private const string WeiJiCostKey = nameof(WeiJiCost);
        private const string YouFuCostKey = nameof(YouFuCost);
    }
}
