using System.Collections.Generic;

namespace RenneZa.His.YiBao.Model
{
    /// <summary>
    /// The second (housing provident fund) payment of a Guizhou settlement (GzOrgYbGongJiPlug): the
    /// first settlement it follows (Init*), the authorising person (Auther*), the visit and the
    /// amount to pay. Kept on the patient under "YBGongJi" between the pre-settlement and the
    /// settlement.
    /// </summary>
    public class YBGongJi
    {
        public bool IsUse { get; set; }

        public string UserNo { get; set; }
        public string UserInsuAdmdvs { get; set; }
        public string UserName { get; set; }
        public string IptOtpNo { get; set; }
        public string AtddrNo { get; set; }
        public string DrName { get; set; }
        public string DrCertno { get; set; }
        public string DeptCode { get; set; }
        public string DeptName { get; set; }
        public string DiseCodg { get; set; }
        public string DiseName { get; set; }
        public string MainCondDscr { get; set; }
        public List<dynamic> DiagList { get; set; }

        public string InitMdtrtId { get; set; }
        public string InitSetlId { get; set; }
        public string InitCertno { get; set; }
        public string InitMedType { get; set; }
        public decimal InitMedfeeSumamt { get; set; }
        public decimal InitFundPaySumamt { get; set; }
        public decimal InitAcctPay { get; set; }
        public decimal InitCashPayamt { get; set; }

        public string AutherNo { get; set; }
        public string AutherInsuAdmdvs { get; set; }
        public int AutherAreaType { get; set; }
        public string AutherCertType { get; set; }
        public string AutherCertno { get; set; }
        public string AutherMedType { get; set; }
        public string AutherInsutype { get; set; }
        public string AutherPsnType { get; set; }
        public string AutherCvlservFlag { get; set; }

        public string ChrgBchno { get; set; }
        public string MdtrtId { get; set; }
        public decimal TotalAmount { get; set; }
    }
}
