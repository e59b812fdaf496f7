/*
 * Exposes a fixed set of typed properties whose values all live in the keyed store inherited from
 * Model.DictionaryModel, not in fields of this class. Each getter and setter passes the property's
 * own name as the key, so a value is read back from the same entry it was written to. Reads go
 * through the base helper for the matching type: GetString, GetDateTime, GetInt or the untyped
 * GetValue with a cast.
 */
using System;

namespace RenneZa.Common.Util
{
    /// <summary>
    /// 数字型证件信息
    /// </summary>
    public class IdCardInfo : Model.DictionaryModel
    {
        /// <summary>
        /// 姓名
        /// </summary>
        public string Name
        {
            // The key string must stay identical in getter and setter, or one entry is written and
            // another is read.
            get { return GetString("Name"); }
            // SetValue takes the value first and the key second, the reverse of the getter
            // helpers.
            set { this.SetValue(value, "Name"); }
        }

        /// <summary>
        /// 性别代码
        /// </summary>
        public string SexCode
        {
            get { return GetString("SexCode"); }
            set { this.SetValue(value, "SexCode"); }
        }

        /// <summary>
        /// 性别
        /// </summary>
        public string SexCName
        {
            get { return GetString("SexCName"); }
            set { this.SetValue(value, "SexCName"); }
        }

        /// <summary>
        /// 身份证号码
        /// </summary>
        public string IDC
        {
            get { return GetString("IDC"); }
            set { this.SetValue(value, "IDC"); }
        }

        /// <summary>
        /// 民族代码
        /// </summary>
        public string NationCode
        {
            get { return GetString("NationCode"); }
            set { this.SetValue(value, "NationCode"); }
        }

        /// <summary>
        /// 民族
        /// </summary>
        public string NationCName
        {
            get { return GetString("NationCName"); }
            set { this.SetValue(value, "NationCName"); }
        }

        /// <summary>
        /// 出生日期
        /// </summary>
        public DateTime Birth
        {
            // Birth, StartDate and EndDate are stored and read as DateTime values, not as text.
            get { return GetDateTime("Birth"); }
            set { this.SetValue(value, "Birth"); }
        }

        /// <summary>
        /// 住址
        /// </summary>
        public string Address
        {
            get { return GetString("Address"); }
            set { this.SetValue(value, "Address"); }
        }

        /// <summary>
        /// 签发机关
        /// </summary>
        public string RegOrg
        {
            get { return GetString("RegOrg"); }
            set { this.SetValue(value, "RegOrg"); }
        }

        /// <summary>
        /// 有效开始日期
        /// </summary>
        public DateTime StartDate
        {
            get { return GetDateTime("StartDate"); }
            set { this.SetValue(value, "StartDate"); }
        }

        /// <summary>
        /// 有效截止日期
        /// </summary>
        public DateTime EndDate
        {
            get { return GetDateTime("EndDate"); }
            set { this.SetValue(value, "EndDate"); }
        }

        /// <summary>
        /// 身份证照片
        /// </summary>
        public System.Drawing.Image PIC_Image
        {
            // The stored object is cast directly, so an entry holding anything other than an Image
            // or null throws InvalidCastException.
            get { return (System.Drawing.Image)GetValue("PIC_Image"); }
            set { this.SetValue(value, "PIC_Image"); }
        }

        /// <summary>
        /// 身份证照片
        /// </summary>
        public Byte[] PIC_Byte
        {
            // The photo can be held both as an Image and as raw bytes under separate keys, and
            // setting one does not update the other.
            get { return (Byte[])GetValue("PIC_Byte"); }
            set { this.SetValue(value, "PIC_Byte"); }
        }

        /// <summary>
        /// 二代证调用SDK后，服务分配的端口号。
        /// </summary>
        public int EdziPortID
        {
            get { return GetInt("EdziPortID"); }
            set { this.SetValue(value, "EdziPortID"); }
        }
    }
}
