/*
 * Holds outpatient lookup lists in static members, so every caller in the process shares one copy.
 * The plain public fields stay null until other code assigns them. The properties load their list
 * from HisLocalCacheUtil the first time they are read and keep it until a setter replaces it.
 * Assigning null through a setter makes the next read load the list again. DiagTypeDict is filled
 * when the type initializes and maps diagnosis code-scheme names to category keys.
 */
using System.Collections.Generic;

namespace RenneZa.His.MenZhen.Util
{
    public class CommDataCache
    {
        public static List<dynamic> YiZhuRuleDatas = null;

        public static List<dynamic> MZKDDeptList = null;
        public static List<dynamic> _allDeptList = null;

        /// <summary>
        /// The department table is reloaded whenever the cached list is null or empty. An empty
        /// result is therefore retried on every read rather than kept.
        /// </summary>
        public static List<dynamic> AllDeptList
        {
            get
            {
                if (_allDeptList == null || _allDeptList.Count == 0)
                {
                    _allDeptList = Common.HisCache.HisLocalCacheUtil.LoadTableAllData(Common.HisCache.HisLocalCacheUtil.Department);
                }
                return CommDataCache._allDeptList;
            }
            set
            {
                _allDeptList = value;
            }
        }

        public static List<dynamic> SexList = null; //  性别 

        public static List<dynamic> ZhengJianLeiXingList = null;
        public static List<dynamic> _bingRenType = null;
        public static List<dynamic> HospitalDoctors = null;//医生

        /// <summary>
        /// Unlike AllDeptList, only null triggers a load here. An empty list returned by
        /// HospitalYiBaoDatas stays cached.
        /// </summary>
        public static List<dynamic> BingRenType
        {
            get
            {
                if (CommDataCache._bingRenType == null)
                {
                    CommDataCache._bingRenType = Common.HisCache.HisLocalCacheUtil.HospitalYiBaoDatas();
                }
                return _bingRenType;
            }

            set
            {
                _bingRenType = value;
            }
        }

       /// <summary>
       /// The getter calls LoadHowGiveData(false) on every read and never reads _drugWayList. Each
       /// read returns whatever that loader gives at that moment.
       /// </summary>
       public static List<dynamic> DrugWayList
        { 
            get
            {
                return Common.HisCache.HisLocalCacheUtil.LoadHowGiveData(false);
            }
            set
            {

                _drugWayList = value;
            }
        }
       public static List<dynamic> _drugWayList;

        /// <summary>
        /// Loaded once with LoadGiveRateData(false). Later reads return the same list until the
        /// setter swaps it or sets it to null.
        /// </summary>
        public static List<dynamic> FrequenceList
        {
            get
            {
                if (CommDataCache._frequenceList == null)
                {
                    CommDataCache._frequenceList =Common.HisCache.HisLocalCacheUtil.LoadGiveRateData(false);
                }
                return _frequenceList;
            }

            set
            {
                _frequenceList = value;
            }
        }

        public static List<dynamic> _frequenceList;

        public static List<dynamic> GytjBindItemList = null;

        public static List<dynamic> ZhiYeList = null;//职业
        public static List<dynamic> HunYinStatusList = null;

        public static List<dynamic> AgeUnitList = null;//年龄单位
        private static List<dynamic> _fyLx;
        /// <summary>
        /// Loaded from the Fare_Type table, with null and empty-string arguments, on the first read
        /// while the field is null.
        /// </summary>
        public static List<dynamic> FyLx
        {
            get
            {
                if (_fyLx == null)
                {
                    _fyLx = Common.HisCache.HisLocalCacheUtil.LoadTableData(Common.HisCache.HisLocalCacheUtil.Fare_Type, null, "");
                }
                return CommDataCache._fyLx;
            }
            set
            {
                _fyLx = value;
            }
        }
        private static List<dynamic> _jiXing;
        /// <summary>
        /// Loaded by group name through LoadGroupData the first time it is read.
        /// </summary>
        public static List<dynamic> JiXing
        {
            get
            {
                if (_jiXing==null)
                {
                  _jiXing=  Common.HisCache.HisLocalCacheUtil.LoadGroupData("剂型");
                }
                return CommDataCache._jiXing;
            }
            set
            {
                _jiXing = value;
            }
        }

        private static List<dynamic> _projectUnit;
        /// <summary>
        /// Loaded from the Project_Unit table on the first read, in the same way as FyLx.
        /// </summary>
        public static List<dynamic> ProjectUnit
        {
            get
            {
                if (_projectUnit == null)
                {
                    _projectUnit = Common.HisCache.HisLocalCacheUtil.LoadTableData(Common.HisCache.HisLocalCacheUtil.Project_Unit, null, "");
                }
                return _projectUnit;
            }
            set
            {
                _projectUnit = value;
            }
        }

        private static List<dynamic> _zhuYanDeptList = null;
        /// <summary>
        /// Filled by running the query registered under the given SQL id. If that call yields null,
        /// the next read runs the query again.
        /// </summary>
        public static List<dynamic> ZhuYanDeptList
        {
            get
            {
                if (_zhuYanDeptList == null)
                {
                    _zhuYanDeptList = Common.HisCache.HisLocalCacheUtil.ListBySqlId<dynamic>("ReNew_QueryZhuYanZouHuDept");
                }
                return _zhuYanDeptList;
            }

            set
            {
                _zhuYanDeptList = value;
            }
        }

        public static List<His.Models.Db.GyDictYzType> MzYiZhuLeiXingList;//门诊医嘱类型

        public static List<dynamic> MzDjlxList;//门诊登记类型

        /// <summary>
        /// Both ICD entries map to the same InternationalDiag value, so callers cannot tell them
        /// apart from the value alone. Keys must match exactly, and reading a missing key with the
        /// indexer throws KeyNotFoundException.
        /// </summary>
        public static IDictionary<string,string> DiagTypeDict = new Dictionary<string, string>
        {
            { "西医疾病分类编码", "WestDiag" },
            { "中医疾病分类编码", "ChineseTCMDiag" },
            { "ICD-9-CM-3版", "InternationalDiag" },
            { "ICD-10", "InternationalDiag" }
        };
    }
}
