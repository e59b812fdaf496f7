/*
 * Holds fixed lookup tables that map string codes to display labels for diagnosis records, and the
 * constructor builds them once per instance. Each table is a Dictionary<object, object> keyed by
 * numeric strings such as "1" or "2", so a lookup must pass a string: a boxed int 1 never equals
 * the string "1". The properties hand out the backing dictionaries themselves, so every caller
 * reads and can change the same tables.
 */
using System.Collections.Generic;
namespace RenneZa.His.Common.Fragments.ID
{
    public class DiseaseDomain
    {
        /// <summary>
        /// The setter replaces the whole table, and assigning null makes later reads return null
        /// rather than an empty map.
        /// </summary>
        public Dictionary<object, object> TypeMap
        {
            get
            {
                return this.typeMap;
            }
            set
            {
                this.typeMap = value;
            }
        }
        public Dictionary<object, object> LocationMap
        {
            get
            {
                return this.locationMap;
            }
            set
            {
                this.locationMap = value;
            }
        }
        public Dictionary<object, object> DiagnoseMap
        {
            get
            {
                return this.diagnoseMap;
            }
            set
            {
                this.diagnoseMap = value;
            }
        }
        public Dictionary<object, object> ClassifyMap
        {
            get
            {
                return this.classifyMap;
            }
            set
            {
                this.classifyMap = value;
            }
        }
        /// <summary>
        /// Unlike the first four tables, this one and the next three include an empty-string key,
        /// so a blank code resolves to an entry.
        /// </summary>
        public Dictionary<object, object> AMap
        {
            get
            {
                return this.aMap;
            }
            set
            {
                this.aMap = value;
            }
        }
        public Dictionary<object, object> BMap
        {
            get
            {
                return this.bMap;
            }
            set
            {
                this.bMap = value;
            }
        }
        public Dictionary<object, object> CMap
        {
            get
            {
                return this.cMap;
            }
            set
            {
                this.cMap = value;
            }
        }
        public Dictionary<object, object> AgeUnitMap
        {
            get
            {
                return this.ageUnitMap;
            }
            set
            {
                this.ageUnitMap = value;
            }
        }
        /// <summary>
        /// Each call builds fresh dictionaries, so separate instances never share tables.
        /// Collection initializers call Add, which throws on a duplicate key, so each table's keys
        /// must stay unique.
        /// </summary>
        public DiseaseDomain()
        {
            typeMap = new Dictionary<object, object> { { "1", "门诊西医诊断" }, { "2", "门诊中医诊断" } };
            locationMap = new Dictionary<object, object> { { "1", "主要诊断" }, { "2", "其他诊断" }, { "3", "并发症" }, { "4", "可能诊断" }, { "5", "医学empiricalization" }, { "6", "가능성이 높은 진단" } };
            diagnoseMap = new Dictionary<object, object> { { "1", "初诊" }, { "2", "包涵" }, { "3", "修正" }, { "4", "重诊" }, { "5", "亚专业诊断" }, { "6", "待会诊评估" } };
            classifyMap = new Dictionary<object, object> { { "1", "普通病种" }, { "2", "专科病种" }, { "3", "门诊特殊病种" }, { "4", "按病种结算病种" }, { "5", "法定传染病" }, { "6", "附加病种" } };
            // Indexing with a code absent here, such as "3", throws KeyNotFoundException, so
            // TryGetValue suits input that has not been checked.
            aMap = new Dictionary<object, object> { { "", "不显示" }, { "1", "确定" }, { "2", "拟诊" } };
            // Keys "1" and "10" carry the same label text, so reverse lookup from label to code is
            // not one-to-one.
            bMap = new Dictionary<object, object> { { "", "不显示" }, { "1", "门诊诊断" }, { "2", "出院主诊断（新增补充）" }, { "3", "诊断确诊" }, { "4", "诊疗检查" }, { "5", "外院诊断" }, { "6", "患者提供" }, { "7", "鉴定单位" }, { "8", "主治医师" }, { "9", "调整诊断" }, { "10", "门诊诊断" }, { "11", "诊断医师" }, { "12", "门诊医师" }, { "13", "出院诊断" }, { "14", "会诊确认" }, { "15", "病理确认" }, { "16", "初步诊断" }, { "17", "病理诊断" }, { "18", "修正诊断" } };
            cMap = new Dictionary<object, object> { { "", "不显示" }, { "1", "行政部门诊断依据" }, { "2", "影像学诊断依据" }, { "3", "内镜检查依据" }, { "4", "患者主诉" }, { "5", "搬运记录" }, { "6", "实验室诊断依据" }, { "7", "临床诊断依据" }, { "8", "会议记录" }, { "9", "鉴定记录(书)" }, { "10", "出院诊断依据" }, { "11", "诊断依据" }, { "12", "转科记录" }, { "13", "司法鉴定结论文书编号" }, { "14", "临床表现" }, { "15", "治疗记录" }, { "16", "出院诊断本初次诊断依据" }, { "17", "身体检查" }, { "18", "诊断确认文件" } };
            ageUnitMap = new Dictionary<object, object> { { "", "不显示" }, { "1", "A" }, { "2", "M" }, { "3", "D" }, { "4", "Y" } };
        }

        /// <summary>
        /// Backing storage for the eight properties; the constructor sets every field, so a new
        /// instance exposes no null table unless a setter later assigns one.
        /// </summary>
        private Dictionary<object, object> typeMap, locationMap, diagnoseMap, classifyMap, aMap, bMap, cMap, ageUnitMap;
    }
}
