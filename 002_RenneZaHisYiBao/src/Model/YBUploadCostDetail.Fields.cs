namespace RenneZa.His.YiBao.Model
{
    /// <summary>
    /// 医保费用数据: the settlement summary of one visit as the Guizhou case-home upload sends it
    /// (the Bab* amounts are the centre's fund-payment items).
    /// </summary>
    public partial class YBUploadCostDetail
    {
        public bool IsOutArea { get; set; }
        public string Admdvs { get; set; }
        public int Age { get; set; }
        public bool IsInTown { get; set; }
        /// <summary>Set from the row as given, or as a code number ("41"/"42", 11/21).</summary>
        public object MedType { get; set; }
        public object YJDXZLB { get; set; }
        public string SPECIAL_TYPE { get; set; }
        public string SPECIAL_TYPE_TEXT { get; set; }
        public int InsuType { get; set; }
        public int IzHealthRec { get; set; }
        public string CollectNo { get; set; }
        public int Year { get; set; }
        public int Month { get; set; }
        public int Stype { get; set; }
        public int FloatMethod { get; set; }
        public bool NTOutPocketFlag { get; set; }
        public bool IsBlackList { get; set; }
        public double ExceedAmt { get; set; }
        public double UploadAmt { get; set; }
        public double DetailSum { get; set; }
        public double OutPocketAmt { get; set; }
        public double Zfy { get; set; }
        public int SelfPay { get; set; }
        public double Bab348 { get; set; }
        public double Bab357 { get; set; }
        public double Bab359 { get; set; }
        public double Bab361 { get; set; }
        public double Bab362 { get; set; }
        public double Bab363 { get; set; }
        public double Bab355 { get; set; }
        public double Bab269 { get; set; }
    }
}
