/*
 * Holds one patient's record as typed properties over the keyed storage inherited from
 * DictionaryModel. Each property gets its key by passing a fixed number to StringTable.Get. It
 * then reads through GetString, GetInt or GetDateTime and writes through SetValue. The class keeps
 * no fields of its own, so its whole state is the base dictionary's entries, and anything that
 * fills that dictionary by key shows through these properties.
 */
using System;
using RenneZa.Common.Model;
namespace RenneZa.ThirdParty.Interface.ZhuanZhen.Model
{
    public class RcPatientInfo : DictionaryModel
    {
        #region 属性
        public string RegisterCode
        {
            get
            {
                // The getter and setter share the index 8214. Change both together, or a value
                // would be written under one key and read back from another.
                return GetString(StringTable.Get(8214));
            }
            set
            {
                SetValue(value, StringTable.Get(8214));
            }
        }
        /// <summary>
        /// 	姓名

        /// </summary>
        public string Name
        {
            get
            {
                return GetString(StringTable.Get(2206));
            }
            set
            {
                SetValue(value, StringTable.Get(2206));
            }
        }
        /// <summary>
        /// 	年龄

        /// </summary>
        public string Age
        {
            get
            {
                return GetString(StringTable.Get(8242));
            }
            set
            {
                SetValue(value, StringTable.Get(8242));
            }
        }
        /// <summary>
        /// 	身份证号

        /// </summary>
        public string IdNo
        {
            get
            {
                return GetString(StringTable.Get(8252));
            }
            set
            {
                SetValue(value, StringTable.Get(8252));
            }
        }
        /// <summary>
        /// 	性别

        /// </summary>
        public string Sex
        {
            get
            {
                return GetString(StringTable.Get(2218));
            }
            set
            {
                SetValue(value, StringTable.Get(2218));
            }
        }

        /// <summary>
        /// This is separate from Sex: it reads key 8264 as an integer through GetInt. The text form
        /// and the numeric form are two independent entries that this class does not keep in step.
        /// </summary>
        public int SexCode
        {
            get
            {
                return GetInt(StringTable.Get(8264));
            }
            set
            {
                SetValue(value, StringTable.Get(8264));
            }
        }
        /// <summary>
        /// 	入院日期

        /// </summary>
        public DateTime InOrgDate
        {
            get
            {
                // Dates go through GetDateTime, and the setter passes the DateTime itself to
                // SetValue rather than a formatted string.
                return GetDateTime(StringTable.Get(8282));
            }
            set
            {
                SetValue(value, StringTable.Get(8282));
            }
        }
        /// <summary>
        /// 	出院日期

        /// </summary>
        public DateTime OutOrgDate
        {
            get
            {
                // OutOrgDate has its own key, 8304, so the two dates are set and read
                // independently, and nothing here checks that it comes after InOrgDate.
                return GetDateTime(StringTable.Get(8304));
            }
            set
            {
                SetValue(value, StringTable.Get(8304));
            }
        }
        /// <summary>
        /// 	住院诊断
        /// </summary>
        public string PatientDiag
        {
            get
            {
                // Like every string property here, this returns whatever GetString yields for its
                // key, and the class adds no check for empty values.
                return GetString(StringTable.Get(298));
            }
            set
            {
                SetValue(value, StringTable.Get(298));
            }
        }

        public string BedCode
        {
            get
            {
                return GetString(StringTable.Get(8328));
            }
            set
            {
                SetValue(value, StringTable.Get(8328));
            }
        }
        /// <summary>
        /// ZyDoctor and PatientMedical follow the same string pattern with keys 8346 and 8366.
        /// Every key in the class must stay distinct, since two properties sharing one would
        /// overwrite each other's value.
        /// </summary>
        public string ZyDoctor
        {
            get
            {
                return GetString(StringTable.Get(8346));
            }
            set
            {
                SetValue(value, StringTable.Get(8346));
            }
        }

        public string PatientMedical
        {
            get
            {
                return GetString(StringTable.Get(8366));
            }
            set
            {
                SetValue(value, StringTable.Get(8366));
            }
        }
        #endregion
    }
}
