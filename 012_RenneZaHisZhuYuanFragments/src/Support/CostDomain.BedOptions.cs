using System.Collections.Generic;
using RenneZa.Common.Model;
using RenneZa.His.ZhuYuan.Model;

namespace RenneZa.His.ZhuYuan.Fragments.Cost
{
    public partial class CostDomain : DictionaryModel
    {
        /// <summary>
        /// 病床可用选项: option code to name, filled by the ward page from the local dictionary. Created
        /// empty on first read.
        /// </summary>
        public Dictionary<object, object> BedYuYueMap
        {
            get
            {
                if (GetValue() == null)
                    SetValue(new Dictionary<object, object>());
                return (Dictionary<object, object>) GetValue();
            }
            set => SetValue(value);
        }

        /// <summary>
        /// Adds the name of the bed's option (RecordType in BedYuYueMap) to its title. A bed
        /// without an option, or with one the map lacks, keeps its title.
        /// </summary>
        public void AppendSpecialLevel(BedPatientModel bed)
        {
            if (!string.IsNullOrEmpty(bed.RecordType) && BedYuYueMap.ContainsKey(bed.RecordType))
            {
                bed.Title = bed.Title + " " + BedYuYueMap[bed.RecordType];
            }
        }
    }
}
