namespace RenneZa.His.Common.HisCache
{
    /// <summary>
    /// 医生字典将缓存
    /// </summary>
    public class CachedDoctor : LocalCachedBase
    {
        /// <summary>
        /// 表名
        /// </summary>
        /// <returns></returns>
        public override string GetTable()
        {
            // Returns the shared static field, so every doctor record reports the same table.
            return TABLE_NAME;
        }

        /// <summary>
        /// 表名
        /// </summary>
        public static readonly string TABLE_NAME;

        /// <summary>
        /// 医生编号
        /// </summary>
        public long Id { get; set; }

        /// <summary>
        /// 医生姓名
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 拼音码
        /// </summary>
        public string PyCode { get; set; }

        /// <summary>
        /// 五笔码
        /// </summary>
        public string WbCode { get; set; }

        /// <summary>
        /// 签名图片
        /// </summary>
        public string SignPic { get; set; }

        /// <summary>
        /// 性别
        /// </summary>
        public string Sex { get; set; }

        /// <summary>
        /// 性别值
        /// </summary>
        public string SexValue { get; set; }

        /// <summary>
        /// 出生日期
        /// </summary>
        public string Birthday { get; set; }

        /// <summary>
        /// 所在科室
        /// </summary>
        public long DeptCode { get; set; }

        /// <summary>
        /// 职称
        /// </summary>
        public string WorkType { get; set; }

        /// <summary>
        /// 职级
        /// </summary>
        public string WorkName { get; set; }

        /// <summary>
        /// 是否医生
        /// </summary>
        public int IsDoctor { get; set; }

        /// <summary>
        /// 是否医长
        /// </summary>
        public int IsHead { get; set; }

        /// <summary>
        /// 是否操作员
        /// </summary>
        public int IsOperator { get; set; }

        /// <summary>
        /// 账号
        /// </summary>
        public string UserAcct { get; set; }

        /// <summary>
        /// 身份证号
        /// </summary>
        public string IdNo { get; set; }

        /// <summary>
        /// 院内医生代码
        /// </summary>
        public string HospitalCode { get; set; }

        /// <summary>
        /// 医保医生代码
        /// </summary>
        public string YbDoctorCode { get; set; }

        /// <summary>
        /// 执业医师编号
        /// </summary>
        public string JobCode { get; set; }

        /// <summary>
        /// 专科级别
        /// </summary>
        public string SpecialtyLevel { get; set; }

        /// <summary>
        /// 资格证书编号
        /// </summary>
        public string CertificateCode { get; set; }

        /// <summary>
        /// 是否可办理入院（入院科室护士、参与护士的人选）
        /// </summary>
        public bool CanRuYuan { get; set; }


        /// <summary>
        /// The static constructor runs once, before the first instance is created or any static
        /// member is read, so TABLE_NAME is already set when GetTable is first called. It copies
        /// HisLocalCacheUtil.Doctor_Info at that moment only, so a later change to that value does
        /// not change the table reported here. DeptCode is a plain long, so it stays 0 if never
        /// set.
        /// </summary>
        static CachedDoctor()
        {
            //表名跟随本地缓存而不同
            TABLE_NAME = HisLocalCacheUtil.Doctor_Info;
        }
    }
}
