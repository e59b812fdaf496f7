/*
 * Maps the database tables sfxx and sfxx_mx to classes through SqlSugar attributes, so their rows
 * can be read and written as objects. It also opens another part of the partial class
 * DlElectronicInvoiceV1Plug, which adds no members here.
 */
using RenneZa.ThirdParty.Interface.ElectronicInvoice.Interface;
using SqlSugar;
using Newtonsoft.Json;
using RenneZa.Api;
using System.Data.SqlTypes;

namespace RenneZa.ThirdParty.Interface.ElectronicInvoice.Plug.LiaoNing
{
    public partial class DlElectronicInvoiceV1Plug : InvoiceBase
    {
    }
}

namespace RenneZa.ThirdParty.Interface.ElectronicInvoice.Plug.LiaoNing
{
    /// <summary>
    /// 对得立电子发票表的表结构
    /// </summary>
    [SugarTable("sfxx")]
    public class sfxx
    {
        /// <summary>
        /// SXH and XH together form a composite primary key; SXH has no identity flag, so its value
        /// comes from the caller, and an unset one is 0.
        /// </summary>
        [SugarColumn(IsPrimaryKey = true)]
        public int SXH { get; set; }
        /// <summary>
        /// Flagged as identity, XH is left for the database to generate on insert.
        /// </summary>
        [SugarColumn(IsPrimaryKey = true, IsIdentity = true)]
        public int XH { get; set; }
        public string YWLSH { get; set; }
        public string SFXM { get; set; }
        public int? YY { get; set; }
        public int? MM { get; set; }
        public int? RI { get; set; }
        public string BM { get; set; }
        public string DWMC { get; set; }
        public string YHMC { get; set; }
        public string YHZH { get; set; }
        public decimal? SL { get; set; }
        /// <summary>
        /// Unlike the nullable numeric columns, JXJE is a plain decimal, so an unset value is
        /// written as 0 rather than NULL.
        /// </summary>
        public decimal JXJE { get; set; }
        public decimal? SSJE { get; set; }
        public decimal? SSSL { get; set; }
        public string JFBZ { get; set; }
        public string JFFS { get; set; }
        public string SKR { get; set; }
        public string KPR { get; set; }
        public string BZ { get; set; }
        public decimal? SFBZ { get; set; }
        public string DWBM { get; set; }
        public string CZBS { get; set; }
        public string JFRQ { get; set; }
        public int? HBSXH { get; set; }
        public string PCH { get; set; }
    }
}

namespace RenneZa.ThirdParty.Interface.ElectronicInvoice.Plug.LiaoNing
{
    /// <summary>
    /// 对得立电子发票表的表结构
    /// </summary>
    [SugarTable("sfxx_mx")]
    public class sfxx_mx
    {
        [SugarColumn(IsPrimaryKey = true)]
        public int SXH { get; set; }
        /// <summary>
        /// Same composite key layout as sfxx: SXH is supplied by the caller, and XH is generated by
        /// the database.
        /// </summary>
        [SugarColumn(IsPrimaryKey = true, IsIdentity = true)]
        public int XH { get; set; }
        public string XMBM { get; set; }
        public string XMMC { get; set; }
        public string GG { get; set; }
        public string JLDW { get; set; }
        /// <summary>
        /// DJ and JE are non-nullable and default to 0 when unset, while SL may stay null.
        /// </summary>
        public decimal DJ { get; set; }
        public decimal? SL { get; set; }
        public decimal JE { get; set; }
        public string XM1 { get; set; }
        public string XM2 { get; set; }
        public string XM3 { get; set; }
    }
}
