/*
 * Defines five flat record models for a laboratory system: per-project reference ranges by sex and
 * age, instrument channel mappings, value-range result conversions, printed reports, and report
 * images. None of the classes holds fields of its own. Every property reads and writes through the
 * base class's keyed accessors, and the key literal always equals the property name. Every
 * property carries Json.NET's JsonProperty, so it serializes under that same name. The classes
 * never call one another; they are linked only by the values they share, such as HospitalCode in
 * all five and ProjectId in the attribute and result-conversion models.
 */
using System;

namespace RenneZa.Lis.Models.Db
{
    /// <summary>
    /// 项目属性级别
    /// </summary>
    public class DbProjectAttribute:DbAttributeBaseModel
    {
        /// <summary>
        /// 项目属性id
        /// </summary>

        [Newtonsoft.Json.JsonProperty]
        public string Id
        {
            // The getter and the setter below must use the same key literal "Id". If they drift
            // apart, a value that is set can no longer be read back.
            get { return GetString("Id"); }
            set { SetValue(value, "Id"); }
        }


        /// <summary>
        /// HospitalCode appears in every model in this file. It is the one field a caller can use
        /// to keep records from different hospitals apart.
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public string HospitalCode
        {
            get { return GetString("HospitalCode"); }
            set { SetValue(value, "HospitalCode"); }
        }


        [Newtonsoft.Json.JsonProperty]
        public string ProjectId
        {
            get { return GetString("ProjectId"); }
            set { SetValue(value, "ProjectId"); }
        }


        /// <summary>
        /// Sex is read as a plain int rather than an enum, so the meaning of each number lies
        /// entirely with the code that stores it.
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public int Sex
        {
            get { return GetInt("Sex"); }
            set { SetValue(value, "Sex"); }
        }

        /// <summary>
        /// MaxAge and MinAge are typed as strings but tagged IntTypeValue. That attribute is the
        /// only sign here that their text is expected to be integer-like, and nothing in this class
        /// parses or checks it.
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        [IntTypeValue]
        public string MaxAge
        {
            get { return GetString("MaxAge"); }
            set { SetValue(value, "MaxAge"); }
        }

        [IntTypeValue]
        [Newtonsoft.Json.JsonProperty]
        public string MinAge
        {
            get { return GetString("MinAge"); }
            set { SetValue(value, "MinAge"); }
        }

        [Newtonsoft.Json.JsonProperty]
        public string AgeUnit
        {
            // When nothing is stored under "AgeUnit", the getter falls back to "Y". Setting the
            // property to null therefore reads back as "Y", not null. The explicit cast throws
            // InvalidCastException if a non-string value was stored under this key by other means.
            get { return (string)GetValue("AgeUnit") ?? "Y"; }
            set { SetValue(value, "AgeUnit"); }
        }

        [Newtonsoft.Json.JsonProperty]
        public string ReferDescribe
        {
            get { return GetString("ReferDescribe"); }
            set { SetValue(value, "ReferDescribe"); }
        }


        /// <summary>
        /// MaxValue and MinValue are doubles here, so a reference range can have fractional bounds.
        /// The result-conversion model stores its bounds as int instead.
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public double MaxValue
        {
            get { return GetDouble("MaxValue"); }
            set { SetValue(value, "MaxValue"); }
        }


        [Newtonsoft.Json.JsonProperty]
        public double MinValue
        {
            get { return GetDouble("MinValue"); }
            set { SetValue(value, "MinValue"); }
        }


        [Newtonsoft.Json.JsonProperty]
        public string ValueDescription
        {
            get { return GetString("ValueDescription"); }
            set { SetValue(value, "ValueDescription"); }
        }


        [Newtonsoft.Json.JsonProperty]
        public string Unit
        {
            get { return GetString("Unit"); }
            set { SetValue(value, "Unit"); }
        }


        /// <summary>
        /// HighExplain, LowExplain and RangeExplain are free text. This class never chooses between
        /// them; choosing happens wherever a value is compared with MinValue and MaxValue.
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public string HighExplain
        {
            get { return GetString("HighExplain"); }
            set { SetValue(value, "HighExplain"); }
        }


        [Newtonsoft.Json.JsonProperty]
        public string LowExplain
        {
            get { return GetString("LowExplain"); }
            set { SetValue(value, "LowExplain"); }
        }

        [Newtonsoft.Json.JsonProperty]
        public string RangeExplain
        {
            get { return GetString("RangeExplain"); }
            set { SetValue(value, "RangeExplain"); }
        }

        /// <summary>
        /// IsUse is a plain int, so any enabled or disabled convention is set by callers and not
        /// enforced here.
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public int IsUse
        {
            get { return GetInt("IsUse"); }
            set { SetValue(value, "IsUse"); }
        }

    }

    /// <summary>
    /// 项目转换关系
    /// </summary>
    public class DbProjectChange : DbAttributeBaseModel
    {
        /// <summary>
        /// Maps a channel name on a hospital instrument (HospitalEquipId with EquipChannelName) to
        /// a project name and a replacement channel name.
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public string Id
        {
            get { return GetString("Id"); }
            set { SetValue(value, "Id"); }
        }


        [Newtonsoft.Json.JsonProperty]
        public string HospitalEquipId
        {
            get { return GetString("HospitalEquipId"); }
            set { SetValue(value, "HospitalEquipId"); }
        }


        [Newtonsoft.Json.JsonProperty]
        public string EquipChannelName
        {
            get { return GetString("EquipChannelName"); }
            set { SetValue(value, "EquipChannelName"); }
        }

        [Newtonsoft.Json.JsonProperty]
        public string ProjectName
        {
            get { return GetString("ProjectName"); }
            set { SetValue(value, "ProjectName"); }
        }


        /// <summary>
        /// ChangeChannelName is stored alongside EquipChannelName rather than replacing it, so the
        /// original and the converted channel can both be read from the same record.
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public string ChangeChannelName
        {
            get { return GetString("ChangeChannelName"); }
            set { SetValue(value, "ChangeChannelName"); }
        }


        [Newtonsoft.Json.JsonProperty]
        public string HospitalCode
        {
            get { return GetString("HospitalCode"); }
            set { SetValue(value, "HospitalCode"); }
        }



        [Newtonsoft.Json.JsonProperty]
        public int IsUse
        {
            get { return GetInt("IsUse"); }
            set { SetValue(value, "IsUse"); }
        }
    }

    /// <summary>
    /// 项目转换结果
    /// </summary>
    public class DbProjectResultChange : DbAttributeBaseModel
    {
        [Newtonsoft.Json.JsonProperty]
        public string Id
        {
            get { return GetString("Id"); }
            set { SetValue(value, "Id"); }
        }


        [Newtonsoft.Json.JsonProperty]
        public string HospitalCode
        {
            get { return GetString("HospitalCode"); }
            set { SetValue(value, "HospitalCode"); }
        }


        [Newtonsoft.Json.JsonProperty]
        public string ProjectId
        {
            get { return GetString("ProjectId"); }
            set { SetValue(value, "ProjectId"); }
        }


        /// <summary>
        /// Unlike in DbProjectAttribute, these bounds are ints. Copying a double bound into them
        /// needs an explicit cast, which truncates toward zero: 5.8 becomes 5 and -2.7 becomes -2.
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public int MaxValue
        {
            get { return GetInt("MaxValue"); }
            set { SetValue(value, "MaxValue"); }
        }


        [Newtonsoft.Json.JsonProperty]
        public int MinValue
        {
            get { return GetInt("MinValue"); }
            set { SetValue(value, "MinValue"); }
        }


        [Newtonsoft.Json.JsonProperty]
        public string ValueDescription
        {
            get { return GetString("ValueDescription"); }
            set { SetValue(value, "ValueDescription"); }
        }


        /// <summary>
        /// ChangeResult holds the text that replaces a value falling between MinValue and MaxValue
        /// for the same ProjectId.
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public string ChangeResult
        {
            get { return GetString("ChangeResult"); }
            set { SetValue(value, "ChangeResult"); }
        }

        [Newtonsoft.Json.JsonProperty]
        public int IsUse
        {
            get { return GetInt("IsUse"); }
            set { SetValue(value, "IsUse"); }
        }

    }
    /// <summary>
    /// 报告
    /// </summary>
    public class DbReport : DbAttributeBaseModel
    {
        /// <summary>
        /// A report has no Id property of its own. The only identifying fields it exposes are
        /// HospitalCode and ApplyBillId.
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public string HospitalCode
        {
            get { return GetString("HospitalCode"); }
            set { SetValue(value, "HospitalCode"); }
        }

        [Newtonsoft.Json.JsonProperty]
        public string ApplyBillId
        {
            get { return GetString("ApplyBillId"); }
            set { SetValue(value, "ApplyBillId"); }
        }

        [Newtonsoft.Json.JsonProperty]
        public string ReportContent
        {
            get { return GetString("ReportContent"); }
            set { SetValue(value, "ReportContent"); }
        }

        /// <summary>
        /// PrintCount is text tagged IntTypeValue. To count a print, a caller has to parse the
        /// stored text (for example "3" to 3), add one, and store "4". Null or non-numeric text
        /// must be handled by that caller.
        /// </summary>
        [IntTypeValue]
        [Newtonsoft.Json.JsonProperty]
        public string PrintCount
        {
            get { return GetString("PrintCount"); }
            set { SetValue(value, "PrintCount"); }
        }

        /// <summary>
        /// The key "LastPrintTiem" must keep exactly this spelling to match the property. Because
        /// DateTime is not nullable, this property cannot use null to signal a report that has
        /// never been printed.
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public DateTime LastPrintTiem
        {
            get { return GetDateTime("LastPrintTiem"); }
            set { SetValue(value, "LastPrintTiem"); }
        }

        [Newtonsoft.Json.JsonProperty]
        public string Auditor
        {
            get { return GetString("Auditor"); }
            set { SetValue(value, "Auditor"); }
        }
    }
    /// <summary>
    /// 报告图片
    /// </summary>
    public class DbReportImages : DbAttributeBaseModel
    {
        /// <summary>
        /// An image record ties one file to an ApplyProjectId within a hospital, together with the
        /// project and channel it came from.
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public string Id
        {
            get { return GetString("Id"); }
            set { SetValue(value, "Id"); }
        }


        [Newtonsoft.Json.JsonProperty]
        public string ApplyProjectId
        {
            get { return GetString("ApplyProjectId"); }
            set { SetValue(value, "ApplyProjectId"); }
        }


        [Newtonsoft.Json.JsonProperty]
        public string HospitalCode
        {
            get { return GetString("HospitalCode"); }
            set { SetValue(value, "HospitalCode"); }
        }


        /// <summary>
        /// Path and Name are stored separately, and nothing here joins them. Any caller that needs
        /// the full file location has to combine them itself.
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public string Path
        {
            get { return GetString("Path"); }
            set { SetValue(value, "Path"); }
        }


        [Newtonsoft.Json.JsonProperty]
        public string Name
        {
            get { return GetString("Name"); }
            set { SetValue(value, "Name"); }
        }


        [Newtonsoft.Json.JsonProperty]
        public string ProjectName
        {
            get { return GetString("ProjectName"); }
            set { SetValue(value, "ProjectName"); }
        }


        /// <summary>
        /// ChannelName is copied onto each image record rather than looked up through
        /// DbProjectChange, so it stays as it was when the record was written.
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public string ChannelName
        {
            get { return GetString("ChannelName"); }
            set { SetValue(value, "ChannelName"); }
        }
    }
}
