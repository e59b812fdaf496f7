/*
 * Builds id-to-name lookup dictionaries for doctors, admission status, insurance cost types and
 * departments, exposed as properties stored through DictionaryModel's GetValue/SetValue. Each
 * lookup pairs an instance property with a static field shared by all instances. Its Init method
 * loads from the local HIS cache only while that field is null, then assigns the shared dictionary
 * to the property. The properties are filled only by these Init methods. Only the doctor cache is
 * cleared again, whenever His.InitedEvent fires.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RenneZa.Common.Model;
using RenneZa.Common.Util;
using RenneZa.His.Common;
using RenneZa.His.Common.HisCache;

namespace RenneZa.Emr.Main.Dao
{
    public class EmrDomain : DictionaryModel
    {

        #region 医师列表字典
        public Dictionary<object, object> DoctorMap { get { return (Dictionary<object, object>)GetValue("DoctorMap"); } set { SetValue(value, "DoctorMap"); } }
        private static Dictionary<Object, Object> _DoctorMap = null;

        static EmrDomain()
        {
            // After each His initialization the next DoctorMapInit reloads doctors; instances
            // already holding the old dictionary keep it until they call Init again.
            RenneZa.His.Common.His.InitedEvent += o => { _DoctorMap = null; return null; };
        }

        public void DoctorMapInit()
        {
            // Doctors are loaded for the current hospital code. A null result leaves the field
            // null, so the next call tries again.
            if (_DoctorMap == null)
                _DoctorMap = HisLocalCacheUtil.LoadDoctorList(His.Common.His.his.HospitalCode)?.ToDictionary<CachedDoctor, object, object>(k => k.Id, v => v.Name);
            DoctorMap = _DoctorMap;
        }
        #endregion

        #region 入院状态字典
        public Dictionary<object, object> RuYuanStatusMap { get { return (Dictionary<object, object>)GetValue("RuYuanStatusMap"); } set { SetValue(value, "RuYuanStatusMap"); } }
        private static Dictionary<Object, Object> _RuYuanStatusMap = null;
        public void RuYuanStatusMapInit()
        {
            if (_RuYuanStatusMap == null)
                _RuYuanStatusMap = HisLocalCacheUtil.LoadBaseDict("DM_RuYuanZhuangTai")?.ToDictionary<CachedBaseDict, object, object>(k => k.Id, v => v.Name);
            RuYuanStatusMap = _RuYuanStatusMap;
        }
        #endregion

        #region 医保类型字典
        public Dictionary<object, object> PatientCostTypeMap { get { return (Dictionary<object, object>)GetValue("PatientCostTypeMap"); } set { SetValue(value, "PatientCostTypeMap"); } }
        private static Dictionary<Object, Object> _PatientCostTypeMap = null;
        public void PatientCostTypeMapInit()
        {
            // Items are read as dynamic, so missing members fail only at runtime, and ToDictionary
            // throws on a repeated code.
            if (_PatientCostTypeMap == null)
                _PatientCostTypeMap = HisLocalCacheUtil.HospitalYiBaoDatas().Cast<dynamic>().ToDictionary(k=>(object)k.PatientCostTypeCode, v => (object)v.PatientCostTypeName);
            PatientCostTypeMap = _PatientCostTypeMap;
        }
        #endregion

        #region 科室字典
        public Dictionary<object, object> KeShiMap { get { return (Dictionary<object, object>)GetValue("KeShiMap"); } set { SetValue(value, "KeShiMap"); } }
        private static Dictionary<Object, Object> _KeShiMap = null;
        public void KeShiMapInit()
        {
            // Department keys are Id strings, so lookups must use the string form of the id.
            if (_KeShiMap == null)
                _KeShiMap = LocalCachedQuery<CachedDepartment>.New().Query()?.ToDictionary<CachedDepartment, object, object>(k => k.Id.ToString(), v => v.Name);
            KeShiMap = _KeShiMap;
        }
        #endregion

    }
}
