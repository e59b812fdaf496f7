/*
 * Holds one quality-control sample record as named values in the DbAttributeBaseModel base:
 * equipment, control material, batch, concentration, level and a set of dates. Each property
 * passes its own name via nameof to the base, so renaming a property changes its key. Strings are
 * read through GetString, LevelFigure through GetInt and the four dates through GetDateTime, and
 * every setter uses SetValue. Every property carries Newtonsoft's JsonProperty attribute.
 */
using System;
using Newtonsoft.Json;

namespace RenneZa.Lis.Models.Db
{
    public class QcSampleInfo : DbAttributeBaseModel
    {
        [JsonProperty]
        public string Id
        { 
            get { return GetString(nameof(Id)); }
            set { SetValue(value, nameof(Id)); }
        }

        [JsonProperty]
        public string HospitalCode
        { 
            get { return GetString(nameof(HospitalCode)); }
            set { SetValue(value, nameof(HospitalCode)); }
        }

        /// <summary>
        /// EquipId is stored as a string key, like Id and HospitalCode, and nothing here checks
        /// that it matches an existing record.
        /// </summary>
        [JsonProperty]
        public string EquipId
        { 
            get { return GetString(nameof(EquipId)); }
            set { SetValue(value, nameof(EquipId)); }
        }

        [JsonProperty]
        public string QualityControlName
        { 
            get { return GetString(nameof(QualityControlName)); }
            set { SetValue(value, nameof(QualityControlName)); }
        }

        [JsonProperty]
        public string Factory
        { 
            get { return GetString(nameof(Factory)); }
            set { SetValue(value, nameof(Factory)); }
        }

        [JsonProperty]
        public string Batch
        { 
            get { return GetString(nameof(Batch)); }
            set { SetValue(value, nameof(Batch)); }
        }

        /// <summary>
        /// Concentration is a string while LevelFigure is an int, so only the level can be compared
        /// numerically without parsing.
        /// </summary>
        [JsonProperty]
        public string Concentration
        { 
            get { return GetString(nameof(Concentration)); }
            set { SetValue(value, nameof(Concentration)); }
        }

        [JsonProperty]
        public int LevelFigure
        { 
            get { return GetInt(nameof(LevelFigure)); }
            set { SetValue(value, nameof(LevelFigure)); }
        }

        /// <summary>
        /// StartDate, EndDate and ExpDate are non-nullable DateTime values, so an unset date never
        /// comes back as null from these properties, and nothing here checks that StartDate falls
        /// before EndDate.
        /// </summary>
        [JsonProperty]
        public DateTime StartDate
        { 
            get { return GetDateTime(nameof(StartDate)); }
            set { SetValue(value, nameof(StartDate)); }
        }

        [JsonProperty]
        public DateTime EndDate
        { 
            get { return GetDateTime(nameof(EndDate)); }
            set { SetValue(value, nameof(EndDate)); }
        }

        [JsonProperty]
        public DateTime ExpDate
        { 
            get { return GetDateTime(nameof(ExpDate)); }
            set { SetValue(value, nameof(ExpDate)); }
        }

        /// <summary>
        /// CreateDate is set only when a caller assigns it, since this class fills in no value of
        /// its own.
        /// </summary>
        [JsonProperty]
        public DateTime CreateDate
        { 
            get { return GetDateTime(nameof(CreateDate)); }
            set { SetValue(value, nameof(CreateDate)); }
        }
    }
}
