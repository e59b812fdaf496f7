using System.Collections.Generic;

namespace RenneZa.His.MenZhen.Util
{
    /// <summary>
    /// Shared static lists for the clinic module; lazy properties load on first read, and setting
    /// one to null makes the next read load it again.
    /// </summary>
    public class CommDataCache
    {
        public static List<object> YiZhuRuleDatas = null;

        public static List<object> MZKDDeptList = null;
        public static List<object> _allDeptList = null;

        public static List<object> AllDeptList
        {
            get
            {
                // An empty list counts as not loaded, so assigning an empty list, like assigning
                // null, makes the next read load departments again.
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

        public static List<object> SexList = null; //  性别 

        public static List<object> ZhengJianLeiXingList = null;
        public static List<object> _bingRenType = null;
        public static List<object> HospitalDoctors = null;//医生

        public static List<object> BingRenType
        {
            get
            {
                // Only null triggers a load here; an assigned empty list stays empty until null is
                // set.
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

       public static List<object> DrugWayList
        { 
            get
            {
                // Each read calls LoadHowGiveData afresh, so callers get no list kept between
                // reads and the stored field is not consulted here.
                return Common.HisCache.HisLocalCacheUtil.LoadHowGiveData(false);
            }
            set
            {

                _drugWayList = value;
            }
        }
       public static List<object> _drugWayList;

        public static List<object> FrequenceList
        {
            get
            {
                // Loaded once on the first null read; later reads return the same list instance
                // until it is replaced.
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

        public static List<object> _frequenceList;

        public static List<object> GytjBindItemList = null;

        public static List<object> ZhiYeList = null;//职业
        public static List<object> HunYinStatusList = null;

        public static List<object> AgeUnitList = null;//年龄单位
        private static List<object> _fyLx;
        public static List<object> FyLx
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
        private static List<object> _jiXing;
        public static List<object> JiXing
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

        private static List<object> _projectUnit;
        public static List<object> ProjectUnit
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

        private static List<object> _zhuYanDeptList = null;
        public static List<object> ZhuYanDeptList
        {
            get
            {
                if (_zhuYanDeptList == null)
                {
                    // Filled from a named query rather than a cache table; an empty result is kept
                    // and not queried again.
                    _zhuYanDeptList = Common.HisCache.HisLocalCacheUtil.ListBySqlId<object>("ReNew_QueryZhuYanZouHuDept");
                }
                return _zhuYanDeptList;
            }

            set
            {
                _zhuYanDeptList = value;
            }
        }

        public static List<Models.Db.GyDictYzType> MzYiZhuLeiXingList;//门诊医嘱类型

        public static List<object> MzDjlxList;//门诊登记类型

        /// <summary>
        /// Keys are the code system names; both ICD editions map to the same target, so lookups
        /// cannot tell them apart.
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
