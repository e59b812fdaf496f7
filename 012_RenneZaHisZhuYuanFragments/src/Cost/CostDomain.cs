/*
 * Supplies code-to-label lookup tables for the inpatient cost screens. Each table is a
 * Dictionary<object, object> exposed through a property that stores its value via the base class's
 * GetValue and SetValue. Fixed tables (statuses, yes/no, audit and check flags) are built in the
 * instance constructor. Reference tables are loaded on demand by the *Init methods from base
 * dictionaries, the department, user and doctor caches, or the pay-type API. Loaded tables are
 * memoized in private static fields shared by every instance, so normally only the first Init call
 * touches the source. His.InitedEvent nulls those fields so they reload, and callers must run the
 * matching Init method before reading a reference map, because nothing else in this class assigns
 * those properties.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using RenneZa.Common.Model;
using RenneZa.His.Common.HisCache;
using RenneZa.His.Common;
using RenneZa.His.Models.Db;
using System;
using RenneZa.Api.V2.His.Api;

namespace RenneZa.His.ZhuYuan.Fragments.Cost
{
    using His = RenneZa.His.Common.His;

    public partial class CostDomain : DictionaryModel
    {
        /// <summary>
        /// Process-wide caches shared by all CostDomain instances. Null means not yet loaded or
        /// cleared by the His.InitedEvent handler, and each *Init method fills only its own field
        /// on first use.
        /// </summary>
        private static Dictionary<object, object> _PatientCostTypeMap;
        private static Dictionary<object, object> _SexMap;
        private static Dictionary<object, object> _KeShiMap;
        private static Dictionary<object, object> _DoctorMap;
        private static Dictionary<object, object> _UserMap;
        private static Dictionary<object, object> _UserAccountMap;
        private static Dictionary<object, object> _DoctorNurseMap;
        private static Dictionary<object, object> _RuYuanStatusMap;
        private static Dictionary<object, object> _ChuYuanStatusMap;
        private static Dictionary<object, object> _PayTypeMap;
        private static Dictionary<object, object> _OccupationMap;
        private static Dictionary<object, object> _MaritalStatusMap;
        private static Dictionary<object, object> _NationalityMap;
        private static Dictionary<object, object> _EthnicGroupMap;
        private static Dictionary<object, object> _IdNoTypeMap;

        #region Map

        /// <summary>
        /// String-keyed copy of the cost-type table made by PatientCostTypeMapInit; for example,
        /// int key 3 appears here as "3".
        /// </summary>
        public Dictionary<object, object> PatientCostTypeMap
        {
            get => (Dictionary<object, object>)GetValue();
            set => SetValue(value);
        }

        /// <summary>
        /// 费用类别
        /// </summary>
        public Dictionary<object, object> PatientCostTypeMapInt
        {
            // Receives the static int-keyed dictionary itself, not a copy. A lookup with a string
            // or long key finds nothing, because boxed keys match only when both type and value
            // are equal.
            get => (Dictionary<object, object>) GetValue();
            set => SetValue(value);
        }

        /// <summary>
        /// 性别
        /// </summary>
        public Dictionary<object, object> SexMap
        {
            get => (Dictionary<object, object>) GetValue();
            set => SetValue(value);
        }

        /// <summary>
        /// 科室
        /// </summary>
        public Dictionary<object, object> KeShiMap
        {
            get => (Dictionary<object, object>) GetValue();
            set => SetValue(value);
        }

        /// <summary>
        /// Receives the static department cache keyed by the original department Id values, while
        /// KeShiMap holds a copy whose keys are those Ids as strings.
        /// </summary>
        public Dictionary<object, object> KeShiMapLong
        {
            get => (Dictionary<object, object>)GetValue();
            set => SetValue(value);
        }

        /// <summary>
        /// Set by DoctorMapInit to the static doctor table keyed by Id; DoctorMap is its
        /// string-keyed counterpart.
        /// </summary>
        public Dictionary<object, object> DoctorMapLong
        {
            get => (Dictionary<object, object>)GetValue();
            set => SetValue(value);
        }

        /// <summary>
        /// 医师
        /// </summary>
        public Dictionary<object, object> DoctorMap
        {
            get => (Dictionary<object, object>) GetValue();
            set => SetValue(value);
        }

        /// <summary>
        /// 住院状态
        /// </summary>
        public Dictionary<object, object> ZhuYuanStatusMap
        {
            get => (Dictionary<object, object>) GetValue();
            set => SetValue(value);
        }

        /// <summary>
        /// 结算状态
        /// </summary>
        public Dictionary<object, object> JieSuanStatusMap
        {
            get => (Dictionary<object, object>) GetValue();
            set => SetValue(value);
        }

        /// <summary>
        /// 结算标识
        /// </summary>
        public Dictionary<object, object> JieSuanMarkMap
        {
            get => (Dictionary<object, object>) GetValue();
            set => SetValue(value);
        }

        /// <summary>
        /// 用户
        /// </summary>
        public Dictionary<object, object> UserMap
        {
            get => (Dictionary<object, object>) GetValue();
            set => SetValue(value);
        }

        /// <summary>
        /// Id-keyed user table shared with the static cache; UserMap is the string-keyed copy.
        /// </summary>
        public Dictionary<object, object> UserMapLong
        {
            get => (Dictionary<object, object>)GetValue();
            set => SetValue(value);
        }

        /// <summary>
        /// Maps UserAcct to user name, set by UserAccountMapInit; there is no Id-keyed or
        /// string-keyed variant.
        /// </summary>
        public Dictionary<object, object> UserAccountMap
        {
            get => (Dictionary<object, object>) GetValue();
            set => SetValue(value);
        }

        public Dictionary<object, object> DoctorNurseMap
        {
            get => (Dictionary<object, object>) GetValue();
            set => SetValue(value);
        }

        /// <summary>
        /// Id-keyed doctor table from the synchronous loader in DoctorNurseMapInit, separate from
        /// DoctorMapLong.
        /// </summary>
        public Dictionary<object, object> DoctorNurseMapLong
        {
            get => (Dictionary<object, object>) GetValue();
            set => SetValue(value);
        }

        /// <summary>
        /// Filled in the constructor with both int and bool keys, so a value stored as 1/0 or as
        /// true/false resolves to the same label.
        /// </summary>
        public Dictionary<object, object> YesNoMap
        {
            get => (Dictionary<object, object>) GetValue();
            set => SetValue(value);
        }

        /// <summary>
        /// 入院状态
        /// </summary>
        public Dictionary<object, object> RuYuanStatusMap
        {
            get => (Dictionary<object, object>) GetValue();
            set => SetValue(value);
        }

        /// <summary>
        /// 费用审核
        /// </summary>
        public Dictionary<object, object> CostAuditMap
        {
            get => (Dictionary<object, object>) GetValue();
            set => SetValue(value);
        }

        /// <summary>
        /// 出院状态
        /// </summary>
        public Dictionary<object, object> ChuYuanStatusMap
        {
            get => (Dictionary<object, object>) GetValue();
            set => SetValue(value);
        }

        /// <summary>
        /// Keyed only by int 1 and 0, so a bool value finds no entry here.
        /// </summary>
        public Dictionary<object, object> CanHeMap
        {
            get => (Dictionary<object, object>) GetValue();
            set => SetValue(value);
        }

        /// <summary>
        /// 费用类别
        /// </summary>
        public Dictionary<object, object> PayTypeMap
        {
            get => (Dictionary<object, object>) GetValue();
            set => SetValue(value);
        }

        public Dictionary<object, object> OccupationMap
        {
            get => (Dictionary<object, object>) GetValue();
            set => SetValue(value);
        }

        public Dictionary<object, object> MaritalStatusMap
        {
            get => (Dictionary<object, object>) GetValue();
            set => SetValue(value);
        }

        public Dictionary<object, object> NationalityMap
        {
            get => (Dictionary<object, object>) GetValue();
            set => SetValue(value);
        }
        
        public Dictionary<object, object> EthnicGroupMap
        {
            get => (Dictionary<object, object>) GetValue();
            set => SetValue(value);
        }
        public Dictionary<object, object> BoolMap
        {
            get => (Dictionary<object, object>)GetValue();
            set => SetValue(value);
        }
        
        
        /// <summary>
        /// 证件类型
        /// </summary>
        public Dictionary<object, object> IdNoTypeMap
        {
            get => (Dictionary<object, object>) GetValue();
            set => SetValue(value);
        }

        #endregion

        /// <summary>
        /// Runs once for the type and subscribes to His.InitedEvent; the handler nulls the listed
        /// static caches so the next *Init call reloads them. Dictionaries already handed to
        /// instances are kept until that instance calls Init again.
        /// </summary>
        static CostDomain()
        {
            His.InitedEvent += (o) => {
                _PatientCostTypeMap = null;
                _SexMap = null;
                _KeShiMap = null;
                _DoctorMap = null;
                _UserMap = null;
                _UserAccountMap = null;
                _DoctorNurseMap = null;
                _RuYuanStatusMap = null;
                _ChuYuanStatusMap = null;
                _PayTypeMap = null;
                _OccupationMap = null;
                _MaritalStatusMap = null;
                _NationalityMap =null;
                _EthnicGroupMap =null;
                return null;
            };
        }

        /// <summary>
        /// Builds the fixed tables that need no data source, giving each instance its own
        /// dictionaries. Keys are boxed ints, and in two tables also bools, so an int 1 matches but
        /// a long 1 or "1" does not.
        /// </summary>
        public CostDomain()
        {
            ZhuYuanStatusMap = new Dictionary<object, object>()
            {
                {1, "入院登记" },
                {0, "未结算" },
                {218, "入院登记" },
            };

            JieSuanStatusMap = new Dictionary<object, object>()
            {
                {1, "未结算" },
                {0, "已结算" },
            };

            JieSuanMarkMap = new Dictionary<object, object>()
            {
                {0, "预结" },
                {218, "正式" },
            };

            YesNoMap = new Dictionary<object, object>()
            {
                {1, "是"},
                {0, "否"},
                {false, "否"},
                {true, "是"},
            };

            // Here 1 and true both map to 未审核 and 0 and false to 已审核, the reverse pairing of
            // YesNoMap, where 1 maps to 是.
            CostAuditMap = new Dictionary<object, object>()
            {
                {1, "未审核"},
                {0, "已审核"},
                {false, "未审核"},
                {true, "已审核"},
            };

            CanHeMap = new Dictionary<object, object>()
            {
                {1, "可核"},
                {0, "不可核"},
            };
        }

        /// <summary>
        /// Loads the cost types from HospitalYiBaoDatas once, turning each Code into an int via
        /// ToString and int.Parse; for example, code "3" becomes key 3. A non-numeric code makes
        /// int.Parse throw, and two codes that parse to the same int make ToDictionary throw;
        /// either way the cache stays null.
        /// </summary>
        public void PatientCostTypeMapInit()
        {
            if (_PatientCostTypeMap == null)
            {
                _PatientCostTypeMap = HisLocalCacheUtil.HospitalYiBaoDatas()
                    .ToDictionary(k => (object)int.Parse(k.Code.ToString()), v => (object)v.Name);
            }
            // Rebuilds the string-keyed copy on every call (3 becomes "3"), while the Int property
            // gets the shared static dictionary directly.
            PatientCostTypeMap = _PatientCostTypeMap.ToDictionary(k => (object)k.Key.ToString(), v => v.Value);
            PatientCostTypeMapInt = _PatientCostTypeMap;
        }

        /// <summary>
        /// Loads the XingBie base dictionary keyed by entry Id and hands the shared dictionary to
        /// the instance without copying it.
        /// </summary>
        public void SexMapInit()
        {
            if (_SexMap == null)
            {
                _SexMap = HisLocalCacheUtil.LoadBaseDict(SysConstant.XingBie).ToDictionary(k => (object)k.Id, v => (object)v.Name);
            }
            SexMap = _SexMap;
        }

        /// <summary>
        /// On first use, asynchronously queries the cached departments whose HospitalCode equals
        /// His.his.HospitalCode. The static cache therefore reflects the hospital code current at
        /// load time until the InitedEvent handler clears it.
        /// </summary>
        public async Task KeShiMapInit()
        {
            if (_KeShiMap == null)
            {
                var localCachedQuery = LocalCachedQuery<CachedDepartment>.New();
                var cachedDepartments = await localCachedQuery.Where("HospitalCode", His.his.HospitalCode).QueryAsync();
                _KeShiMap = cachedDepartments.ToDictionary(d => (object)d.Id, v => (object)v.Name);
            }
            // KeShiMap gets a fresh string-keyed copy on each call, while KeShiMapLong shares the
            // static dictionary.
            KeShiMap = _KeShiMap.ToDictionary(k => (object)k.Key.ToString(), v => v.Value);
            KeShiMapLong = _KeShiMap;
        }

        /// <summary>
        /// Unlike the department query, users are loaded without a hospital filter, and duplicate
        /// user Ids would make ToDictionary throw.
        /// </summary>
        public async Task UserMapInit()
        {
            if (_UserMap == null)
            {
                var localCachedQuery = LocalCachedQuery<CachedUser>.New();
                var cachedUsers = await localCachedQuery.QueryAsync();
                _UserMap = cachedUsers.ToDictionary(d => (object)d.Id, v => (object)v.Name);
            }
            UserMap = _UserMap.ToDictionary(k => (object)k.Key.ToString(), v => v.Value);
            UserMapLong = _UserMap;
        }

        /// <summary>
        /// Loads doctors synchronously for the current hospital into DoctorNurseMap (string keys)
        /// and DoctorNurseMapLong (Id keys). DoctorMapInit keeps its own cache filled by the async
        /// loader.
        /// </summary>
        public void DoctorNurseMapInit()
        {
            if (_DoctorNurseMap == null)
            {
                _DoctorNurseMap = HisLocalCacheUtil.LoadDoctorList(His.his.HospitalCode).ToDictionary(d => (object)d.Id, v => (object)v.Name);
            }
            DoctorNurseMap = _DoctorNurseMap.ToDictionary(k => (object)k.Key.ToString(), v => v.Value);
            DoctorNurseMapLong = _DoctorNurseMap;
        }

        /// <summary>
        /// The null-conditional means a null base dictionary leaves _RuYuanStatusMap null, so
        /// RuYuanStatusMap becomes null and the next call tries the load again.
        /// </summary>
        public void RuYuanStatusMapInit()
        {
            if (_RuYuanStatusMap == null)
            {
                _RuYuanStatusMap = HisLocalCacheUtil.LoadBaseDict(SysConstant.RuYuanZhuangTai)?.ToDictionary(k => (object)k.Id, v => (object)v.Name);
            }
            RuYuanStatusMap = _RuYuanStatusMap;
        }

        /// <summary>
        /// Same lazy pattern for the ChuYuanZhuangTai base dictionary; a null source again leaves
        /// both the cache and the property null.
        /// </summary>
        public void ChuYuanStatusMapInit()
        {
            if (_ChuYuanStatusMap == null)
            {
                _ChuYuanStatusMap = HisLocalCacheUtil.LoadBaseDict(SysConstant.ChuYuanZhuangTai)?.ToDictionary(k => (object)k.Id, v => (object)v.Name);
            }
            ChuYuanStatusMap = _ChuYuanStatusMap;
        }

        /// <summary>
        /// Fetches pay types through BasePayTypeApi for the hospital and SysConstant.ZY rather than
        /// from the local cache. They are keyed by PayCode exactly as returned, with no
        /// string-keyed copy.
        /// </summary>
        public async Task PayTypeMapInit()
        {
            if (_PayTypeMap == null)
            {
                var cachedQuery = await BasePayTypeApi.List(His.his.HospitalCode, SysConstant.ZY);
                _PayTypeMap = cachedQuery.ToDictionary(p => (object)p.PayCode, p => (object)p.PayName);
            }
            PayTypeMap = _PayTypeMap;
        }

        /// <summary>
        /// Lazy load of the ZhiYe base dictionary keyed by entry Id; a null source leaves the map
        /// null and retried on the next call.
        /// </summary>
        public void OccupationMapInit()
        {
            if (_OccupationMap == null)
            {
                _OccupationMap = HisLocalCacheUtil.LoadBaseDict(SysConstant.ZhiYe)?.ToDictionary(a => (object)a.Id, a => (object)a.Name);
            }
            OccupationMap = _OccupationMap;
        }

        /// <summary>
        /// Same pattern for the HunYin base dictionary.
        /// </summary>
        public void MaritalStatusMapInit()
        {
            if (_MaritalStatusMap == null)
            {
                _MaritalStatusMap = HisLocalCacheUtil.LoadBaseDict(SysConstant.HunYin)?.ToDictionary(d => (object)d.Id, v => (object)v.Name);
            }
            MaritalStatusMap = _MaritalStatusMap;
        }

        /// <summary>
        /// On first use, awaits the async doctor loader for the current hospital; the Id-keyed
        /// table goes to DoctorMapLong.
        /// </summary>
        public async Task DoctorMapInit()
        {
            if (_DoctorMap == null)
            {
                var cachedDoctors = await HisLocalCacheUtil.LoadDoctorListAsync(His.his.HospitalCode);
                _DoctorMap = cachedDoctors.ToDictionary(d => (object)d.Id, d => (object)d.Name);
            }

            DoctorMapLong = _DoctorMap;

            // Builds the string-keyed DoctorMap one entry at a time, where the indexer overwrites
            // instead of throwing if two Ids give the same string; a null cache yields a null
            // DoctorMap.
            if (_DoctorMap != null)
            {
                DoctorMap = new Dictionary<object, object>();
                foreach (var keyValuePair in _DoctorMap)
                {
                    DoctorMap[keyValuePair.Key.ToString()] = keyValuePair.Value;
                }
            }
            else
            {
                DoctorMap = null;
            }
        }

        /// <summary>
        /// Lazy load of the GuoJi base dictionary keyed by entry Id; a null source leaves
        /// NationalityMap null.
        /// </summary>
        public void NationalityMapInit()
        {
            if (_NationalityMap == null)
            {
                _NationalityMap = HisLocalCacheUtil.LoadBaseDict(SysConstant.GuoJi)?.ToDictionary(a => (object)a.Id, a => (object)a.Name);
            }
            NationalityMap = _NationalityMap;
        }

        /// <summary>
        /// Same pattern for the MinZu base dictionary.
        /// </summary>
        public void EthnicGroupMapInit()
        {
            if (_EthnicGroupMap == null)
            {
                _EthnicGroupMap = HisLocalCacheUtil.LoadBaseDict(SysConstant.MinZu)?.ToDictionary(a => (object)a.Id, a => (object)a.Name);
            }
            EthnicGroupMap = _EthnicGroupMap;
        }

        /// <summary>
        /// Awaits HisLocalCacheUtil.WaitCacheLoaded before the synchronous Query, so the user cache
        /// is read only after that task completes. Keys are UserAcct, so two users sharing an
        /// account make ToDictionary throw.
        /// </summary>
        public async Task UserAccountMapInit()
        {
            if (_UserAccountMap == null)
            {
                await HisLocalCacheUtil.WaitCacheLoaded();
                _UserAccountMap = LocalCachedQuery<CachedUser>.New().Query().ToDictionary(d => (object)d.UserAcct, v => (object)v.Name);
            }
            UserAccountMap = _UserAccountMap;
        }

        /// <summary>
        /// Lazy load of the ZhengJian base dictionary keyed by entry Id. _IdNoTypeMap is not among
        /// the fields the static constructor's handler nulls.
        /// </summary>
        public void IdNoTypeMapInit()
        {
            if (_IdNoTypeMap == null)
            {
                _IdNoTypeMap = HisLocalCacheUtil.LoadBaseDict(SysConstant.ZhengJian)?.ToDictionary(d => (object)d.Id, v => (object)v.Name);
            }
            IdNoTypeMap = _IdNoTypeMap;
        }
    }
}
