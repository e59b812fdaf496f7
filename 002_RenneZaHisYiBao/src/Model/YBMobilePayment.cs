using System;
using System.Collections.Generic;
using RenneZa.His.Models.Db;

namespace RenneZa.His.YiBao.Model
{
    /// <summary>
    /// 移动支付结算请求：the outpatient or inpatient visit to be paid through the mobile channel.
    /// </summary>
    public class YBMobilePayment
    {
        /// <summary>
        /// true: MzPatient is filled; false: ZyPatient is filled.
        /// </summary>
        public bool IsMenZhen { get; set; }

        public YBMpMzPatient MzPatient { get; set; }

        public YBMpZyPatient ZyPatient { get; set; }
    }

    /// <summary>
    /// 移动支付门诊患者
    /// </summary>
    public class YBMpMzPatient
    {
        public YBMenZhenPatient Info { get; set; }

        public List<YBMenZhenChuFang> ChuFangList { get; set; }

        public List<YBDiagnosis> DiagList { get; set; }
    }

    /// <summary>
    /// 移动支付住院患者
    /// </summary>
    public class YBMpZyPatient
    {
        public YBZhuYuanPatient Info { get; set; }

        public List<YBMenZhenChuFang> ChuFangList { get; set; }

        public List<YBDiagnosis> DiagList { get; set; }
    }

    /// <summary>
    /// 移动支付结算结果
    /// </summary>
    public class YBMpJieSuan
    {
        /// <summary>
        /// 门诊结算信息
        /// </summary>
        public YBMenZhenJieSuan MzJieSuan { get; set; }

        private readonly Dictionary<string, object> values = new Dictionary<string, object>();

        /// <summary>
        /// Further values of the payment (order id, token, code path) by name; null for a name never set.
        /// </summary>
        public object this[string key]
        {
            get { return values.TryGetValue(key, out var value) ? value : null; }
            set { values[key] = value; }
        }
    }

    /// <summary>
    /// 移动支付退款请求: the payment record being refunded and the amounts to give back, as text.
    /// </summary>
    public class YBMpRefundInfo
    {
        public bool IsMenZhen { get; set; }

        public YBMenZhenPatient MzPatient { get; set; }

        public YBZhuYuanPatient ZyPatient { get; set; }

        /// <summary>
        /// 移动支付记录
        /// </summary>
        public YbMobilePayment PayRec { get; set; }

        /// <summary>
        /// 支付订单号
        /// </summary>
        public string PayOrdId { get; set; }

        /// <summary>
        /// 退款总金额
        /// </summary>
        public string TotlRefdAmt { get; set; }

        /// <summary>
        /// 个人账户退款金额
        /// </summary>
        public string PsnAcctRefdAmt { get; set; }

        /// <summary>
        /// 基金退款金额
        /// </summary>
        public string FundRefdAmt { get; set; }

        /// <summary>
        /// 现金退款金额
        /// </summary>
        public string CashRefdAmt { get; set; }

        /// <summary>
        /// 扩展数据
        /// </summary>
        public string ExtData { get; set; }
    }

    /// <summary>
    /// 医保乘车码（移动端二维码）患者
    /// </summary>
    public class YBMobileQRPatient
    {
        /// <summary>证件号码</summary>
        public string IDNo { get; set; }
        /// <summary>姓名</summary>
        public string Name { get; set; }
        /// <summary>证件类型</summary>
        public string IDType { get; set; }
        public string AuthNo { get; set; }
        public string EcToken { get; set; }
        public string CenterCode { get; set; }
        public string Sex { get; set; }
        public string Nationality { get; set; }
        public string Email { get; set; }

        private readonly Dictionary<string, object> values = new Dictionary<string, object>();

        /// <summary>
        /// The scan reply's fields under their own keys; an absent key reads as null.
        /// </summary>
        public object this[string key]
        {
            get { return values.TryGetValue(key, out var value) ? value : null; }
            set { values[key] = value; }
        }
    }

    /// <summary>
    /// 医保疾病类别
    /// </summary>
    public class YbDiseaseType
    {
        /// <summary>病种类型</summary>
        public string DiseType { get; set; }
        /// <summary>病种编码</summary>
        public string DiseNo { get; set; }
        /// <summary>病种名称</summary>
        public string DiseName { get; set; }
        /// <summary>险种</summary>
        public string Insutype { get; set; }
        /// <summary>参保地</summary>
        public string InsuAdmdvs { get; set; }
        /// <summary>统筹区</summary>
        public string PoolareaNo { get; set; }
        /// <summary>开始日期</summary>
        public string Begndate { get; set; }
        /// <summary>结束日期</summary>
        public string Enddate { get; set; }
        /// <summary>限定手术操作代码</summary>
        public string QuaOprnOprtCode { get; set; }
        /// <summary>限定手术操作名称</summary>
        public string QuaOprnOprtName { get; set; }
        /// <summary>备注</summary>
        public string Memo { get; set; }
    }

    /// <summary>
    /// 医保对账查询条件
    /// </summary>
    public class YBDuiZhangParam
    {
        /// <summary>险种</summary>
        public string InsureType { get; set; }
        /// <summary>清算类别</summary>
        public string QingSuanType { get; set; }
        /// <summary>对账开始日期</summary>
        public DateTime StartDate { get; set; }
        /// <summary>对账结束日期</summary>
        public DateTime EndDate { get; set; }
        /// <summary>医疗费总额</summary>
        public decimal TotalAmount { get; set; }
        /// <summary>基金支付总额</summary>
        public decimal FundPaymentAmount { get; set; }
        /// <summary>个人账户支付总额</summary>
        public decimal AccountPaymentAmount { get; set; }
        /// <summary>结算笔数</summary>
        public int TotalNumber { get; set; }
        /// <summary>统筹区类别 (本地/异地)</summary>
        public string AreaClassify { get; set; }
        /// <summary>是否含退费</summary>
        public bool IsHaveRefund { get; set; }
        /// <summary>总账取医保端数据</summary>
        public bool IsYbData { get; set; }
    }

    /// <summary>
    /// 医保对账结果
    /// </summary>
    public class YBDuiZhangResult
    {
        /// <summary>经办机构（医保医院编码）</summary>
        public string YBHospitalCode { get; set; }
        /// <summary>对账结果</summary>
        public string Reuslt { get; set; }
        /// <summary>对账结果说明</summary>
        public string ReusltDirections { get; set; }
        /// <summary>是否成功</summary>
        public bool IsSucc { get; set; }
    }
}
