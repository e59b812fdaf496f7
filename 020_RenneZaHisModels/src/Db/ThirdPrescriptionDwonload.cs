/*
 * Records a prescription download for a hospital: HospitalCode, PrescriptionCode and DownLoadDate
 * are strings kept in the DictionaryModel store under keys equal to their property names, all
 * serialized through JsonProperty.
 */
using Newtonsoft.Json;
using RenneZa.Common.Model;

namespace RenneZa.His.Models.Db
{
    public class ThirdPrescriptionDwonload : DictionaryModel
    {
        [JsonProperty]
        public string HospitalCode
        {
            get
            {
                return GetString("HospitalCode");
            }
            set
            {
                SetValue(value, "HospitalCode");
            }
        }
        /// <summary>
        /// 处方编码
        /// </summary>
        [JsonProperty]
        public string PrescriptionCode
        {
            get
            {
                return GetString("PrescriptionCode");
            }
            set
            {
                SetValue(value, "PrescriptionCode");
            }
        }
        /// <summary>
        /// 下载日期
        /// </summary>
        [JsonProperty]
        public string DownLoadDate
        {
            // DownLoadDate is a string, so unlike a DateTime property it has no date format
            // enforced here.
            get
            {
                return GetString("DownLoadDate");
            }
            set
            {
                SetValue(value, "DownLoadDate");
            }
        }
    }
}
