using System;

namespace RenneZa.ThirdParty.Interface.MedicalCommunity.Model
{
    /// <summary>
    /// 入院信息
    /// </summary>
    public class RYXX
    {
        /// <summary>
        /// 入院时间
        /// </summary>
        private DateTime ryrq;
        /// <summary>
        /// 入院时间
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public DateTime RYRQ
        {
            // A plain DateTime with no null state, so a record whose admission time is never set
            // holds DateTime.MinValue. XmlIgnore keeps it out of the XML; RYRQString below carries
            // it under the same element name.
            get { return ryrq; }
            set { ryrq = value; }
        }

        /// <summary>
        /// XmlSerializer only maps public properties with both get and set, so this wrapper must
        /// stay public and writable even though other code works with RYRQ. The element name comes
        /// from this attribute alone. Renaming either property leaves the XML unchanged, while
        /// editing the attribute changes the element every reader expects.
        /// </summary>
        [System.Xml.Serialization.XmlElement("RYRQ")]
        public string RYRQString
        {
            // Writes fourteen digits: a four-digit year, then two each for month, day, 24-hour
            // hour, minute and second, all zero-padded. An unset RYRQ gives "00010101000000", and
            // a time of 9:05:07 in the morning ends in "090507". No culture is passed, so the
            // current culture's calendar decides the year digits.
            get { return RYRQ.ToString("yyyyMMddHHmmss"); }
            // Parses the fourteen-digit form the getter writes, else with the current culture and
            // whatever formats DateTime.Parse recognises. Text
            // it cannot read throws a FormatException, which fails deserialising the whole record.
            // A missing RYRQ element never calls this setter and leaves RYRQ at DateTime.MinValue.
            set
            {
                DateTime d;
                RYRQ = DateTime.TryParseExact(value, "yyyyMMddHHmmss", null, System.Globalization.DateTimeStyles.None, out d) ? d : DateTime.Parse(value);
            }
        }


        /// <summary>
        /// 入院时间精度
        /// </summary>
        private string rysjxs;
        /// <summary>
        /// 入院时间精度
        /// </summary>
        public string RYSJXS
        {
            // RYXX has no constructor, so this and every other string here start null.
            // XmlSerializer leaves null strings out, so unassigned fields are absent from the XML
            // rather than written as empty elements, unlike the six strings JCXX presets.
            get { return rysjxs; }
            set { rysjxs = value; }
        }
        /// <summary>
        /// 入院时间辅助信息
        /// </summary>
        private string rysjfz;
        /// <summary>
        /// 入院时间辅助信息
        /// </summary>
        public string RYSJFZ
        {
            get { return rysjfz; }
            set { rysjfz = value; }
        }
        /// <summary>
        /// 入院体情
        /// </summary>
        private string rytj;
        /// <summary>
        /// 入院体情
        /// </summary>
        public string RYTJ
        {
            get { return rytj; }
            set { rytj = value; }
        }
        /// <summary>
        /// 入院情况
        /// </summary>
        private string ryqk;
        /// <summary>
        /// 入院情况
        /// </summary>
        public string RYQK
        {
            get { return ryqk; }
            set { ryqk = value; }
        }
        /// <summary>
        /// 住院次数
        /// </summary>
        private int? zycs;
        /// <summary>
        /// 住院次数
        /// </summary>
        public int? ZYCS
        {
            // Nullable, so an unknown admission count can stay null instead of reading 0. A value
            // of 0 and a missing value stay distinguishable.
            get { return zycs; }
            set { zycs = value; }
        }
        /// <summary>
        /// 入院床号
        /// </summary>
        private string rych;
        /// <summary>
        /// 入院床号
        /// </summary>
        public string RYCH
        {
            get { return rych; }
            set { rych = value; }
        }
        /// <summary>
        /// 入院病区名称
        /// </summary>
        private string rybqmc;
        /// <summary>
        /// 入院病区名称
        /// </summary>
        public string RYBQMC
        {
            get { return rybqmc; }
            set { rybqmc = value; }
        }
        /// <summary>
        /// 入院科室代码
        /// </summary>
        private string ryksdm;
        /// <summary>
        /// 入院科室代码
        /// </summary>
        public string RYKSDM
        {
            get { return ryksdm; }
            set { ryksdm = value; }
        }
        /// <summary>
        /// 入院科室名称
        /// </summary>
        private string ryksmc;
        /// <summary>
        /// 入院科室名称
        /// </summary>
        public string RYKSMC
        {
            get { return ryksmc; }
            set { ryksmc = value; }
        }
        /// <summary>
        /// 院内入院科室代码
        /// </summary>
        private string ynryksdm;
        /// <summary>
        /// 院内入院科室代码
        /// </summary>
        public string YNRYKSDM
        {
            get { return ynryksdm; }
            set { ynryksdm = value; }
        }
        /// <summary>
        /// 院内入院科室名称
        /// </summary>
        private string ynryksmc;
        /// <summary>
        /// 院内入院科室名称
        /// </summary>
        public string YNRYKSMC
        {
            get { return ynryksmc; }
            set { ynryksmc = value; }
        }
        /// <summary>
        /// 主诊医师工号
        /// </summary>
        private string zzysgh;
        /// <summary>
        /// 主诊医师工号
        /// </summary>
        public string ZZYSGH
        {
            get { return zzysgh; }
            set { zzysgh = value; }
        }
        /// <summary>
        /// 主诊医师姓名
        /// </summary>
        private string zzysxm;
        /// <summary>
        /// 主诊医师姓名
        /// </summary>
        public string ZZYSXM
        {
            get { return zzysxm; }
            set { zzysxm = value; }
        }
        /// <summary>
        /// 住院医师工号
        /// </summary>
        private string zyysgh;
        /// <summary>
        /// 住院医师工号
        /// </summary>
        public string ZYYSGH
        {
            get { return zyysgh; }
            set { zyysgh = value; }
        }
        /// <summary>
        /// 住院医师姓名
        /// </summary>
        private string zyysxm;
        /// <summary>
        /// 住院医师姓名
        /// </summary>
        public string ZYYSXM
        {
            get { return zyysxm; }
            set { zyysxm = value; }
        }
        /// <summary>
        /// 主任医师工号
        /// </summary>
        private string zrysgh;
        /// <summary>
        /// 主任医师工号
        /// </summary>
        public string ZRYSGH
        {
            get { return zrysgh; }
            set { zrysgh = value; }
        }
        /// <summary>
        /// 主任医师姓名
        /// </summary>
        private string zrysxm;
        /// <summary>
        /// 主任医师姓名
        /// </summary>
        public string ZRYSXM
        {
            get { return zrysxm; }
            set { zrysxm = value; }
        }
        /// <summary>
        /// 副主任医师工号
        /// </summary>
        private string fzrysgh;
        /// <summary>
        /// 副主任医师工号
        /// </summary>
        public string FZRYSGH
        {
            get { return fzrysgh; }
            set { fzrysgh = value; }
        }
        /// <summary>
        /// 副主任医师姓名
        /// </summary>
        private string fzrysxm;
        /// <summary>
        /// 副主任医师姓名
        /// </summary>
        public string FZRYSXM
        {
            get { return fzrysxm; }
            set { fzrysxm = value; }
        }
        /// <summary>
        /// 主诉
        /// </summary>
        private string zs;
        /// <summary>
        /// 主诉
        /// </summary>
        public string ZS
        {
            get { return zs; }
            set { zs = value; }
        }
        /// <summary>
        /// 现病史
        /// </summary>
        private string xbs;
        /// <summary>
        /// 现病史
        /// </summary>
        public string XBS
        {
            get { return xbs; }
            set { xbs = value; }
        }
        /// <summary>
        /// 过敏史
        /// </summary>
        private string gms;
        /// <summary>
        /// 过敏史
        /// </summary>
        public string GMS
        {
            get { return gms; }
            set { gms = value; }
        }
        /// <summary>
        /// 家族史
        /// </summary>
        private string jzs;
        /// <summary>
        /// 家族史
        /// </summary>
        public string JZS
        {
            get { return jzs; }
            set { jzs = value; }
        }
        /// <summary>
        /// 既往史
        /// </summary>
        private string jws;
        /// <summary>
        /// 既往史
        /// </summary>
        public string JWS
        {
            get { return jws; }
            set { jws = value; }
        }
        /// <summary>
        /// 个人史
        /// </summary>
        private string grs;
        /// <summary>
        /// 个人史
        /// </summary>
        public string GRS
        {
            get { return grs; }
            set { grs = value; }
        }
        /// <summary>
        /// 婚姻史
        /// </summary>
        private string hys;
        /// <summary>
        /// 婚姻史
        /// </summary>
        public string HYS
        {
            get { return hys; }
            set { hys = value; }
        }
    }
}
