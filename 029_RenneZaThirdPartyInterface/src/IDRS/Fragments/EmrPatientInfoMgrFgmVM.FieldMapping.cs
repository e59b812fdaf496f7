/*
 * Maps patient data between medical-insurance field names and IDRS structured fields, converts
 * insurance dictionary codes into HIS codes and names, resolves a HIS user ID to a doctor ID, and
 * forwards timer ticks to the shared IDRS view model. The mapping tables are the YiBaoToIdrs_
 * dictionaries of this class. GetYiBaoMapping picks one of them by case type and MapYiBaoFields
 * applies it, while MapStructuredFields and GetFallbackField use the structured-field table.
 * ConvertDictFields rewrites code and name pairs in place through ConvertPair. Doctor lookups
 * share two lazily loaded static caches.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using RenneZa.Common.Fragments;
using RenneZa.Common.Constant;
using RenneZa.Common;
using RenneZa.His.Common.HisCache;
using RenneZa.His.Common.Utils;
using RenneZa.ThirdParty.Interface.IDRS.Api;
using System.Windows;

namespace RenneZa.ThirdParty.Interface.IDRS.Fragments
{
    public partial class EmrPatientInfoMgrFgmVM : ListViewModel<dynamic>
    {
        /// <summary>
        /// 上传结构化字段命令
        /// </summary>
        private void OnUploadDetailCommand(object obj)
        {
            // 确保已选择患者
            if (Patient == null || Patient.PatientId == null)
            {
                // Without a patient ID there is nothing to upload, so the command warns the user
                // and stops before UploadDetaill is reached.
                ShowErrorMsg("请先选择一个患者", IconType.Warning);
                return;
            }

            UploadDetaill(Patient);
        }

 /// <summary>
 /// 映射结构化字段
        /// </summary>
        private void BuildData(HashSet<string> fields, IDictionary<string, object> sourceData, Dictionary<string, object> data, string autoValue = "")
        {
            // Each field is looked up in sourceData by its exact name first, then fully
            // upper-cased, so "name" can be filled from "NAME". When both keys exist, the
            // exact-case value wins. A field found under neither name is left as it is in data, so
            // any value data already held is kept.
            foreach (var field in fields)
            {
                if (sourceData.ContainsKey(field))
                {
                    // 直接从入院记录的patientInfo中获取
                    data[field] = sourceData[field];
                }
                else if (sourceData.ContainsKey(field.ToUpper()))
                {
                    data[field] = sourceData[field.ToUpper()];
                }
                else
                {

                }
            }
        }

        /// <summary>
        /// 获取fallback字段值
        /// 优先级: ybFields (医保原始数据) -> 医保字段映射 -> patientStruct (HIS数据) -> 默认值
        /// </summary>
        /// <param name="targetField">目标字段名</param>
        /// <param name="patientStruct">HIS患者结构化数据（主要数据源）</param>
        /// <param name="ybFields">医保原始数据（补充数据源）</param>
        /// <param name="defaultValue">默认值</param>
        /// <returns>字段值或null</returns>
        private object GetFallbackField(string targetField, IDictionary<string, object> patientStruct, Dictionary<string, object> ybFields, object defaultValue)
        {
            // ========== 优先使用医保返回的字段数据 ==========
            // 1. 首先检查ybFields中是否直接包含目标字段
            if (ybFields != null && ybFields.ContainsKey(targetField))
            {
                // A key that is present in ybFields but holds null does not end the search and
                // falls through to the HIS lookups. An empty string here is returned as is, unlike
                // steps 2 and 3, which also skip blank strings.
                if (ybFields[targetField] != null)
                    return ybFields[targetField];

            }

            // 2. 通过YiBaoToIdrs_StructuredFields映射查找对应的医保字段
            // 使用配置的映射关系，而不是一对一假设
            string yibaoField;
            // targetField is used as a key of YiBaoToIdrs_StructuredFields, and the mapped value
            // is the name read from patientStruct. Example: if the table maps "x" to "y" and
            // patientStruct["y"] is "5", a request for "x" returns "5".
            if (YiBaoToIdrs_StructuredFields.TryGetValue(targetField, out yibaoField))
            {
                if (patientStruct != null && patientStruct.ContainsKey(yibaoField))
                {
                    // A value whose string form is null or empty counts as missing, so a blank
                    // entry lets the lookup continue to the next source.
                    if (!string.IsNullOrEmpty(patientStruct[yibaoField]?.ToString()))
                        return patientStruct[yibaoField];
                }
            }

            // 3. 如果上述都找不到，直接以目标字段名查找HIS数据
            if (patientStruct != null && patientStruct.ContainsKey(targetField))
            {
                if (!string.IsNullOrEmpty(patientStruct[targetField]?.ToString()))
                    return patientStruct[targetField];
            }

            // Reached when no source holds a usable value; defaultValue may itself be null.
            return defaultValue;
        }

        /// <summary>
        /// 将医保 authen_info 字段映射到 IDRS 结构化字段
        /// </summary>
        /// <param name="patientStruct">医保返回的 authen_info 数据</param>
        /// <returns>映射后的 IDRS 结构化字段数据</returns>
        private Dictionary<string, object> MapStructuredFields(IDictionary<string, object> patientStruct)
        {
            // A null or empty source yields a fresh empty dictionary rather than null, so callers
            // can enumerate the result without checks.
            if (patientStruct == null || !patientStruct.Any())
                return new Dictionary<string, object>();

            var result = new Dictionary<string, object>();
            // The table's key is read from patientStruct and its value names the output field.
            // Entries whose source is missing or blank are left out entirely rather than written
            // as null. If two keys map to the same output field, the one enumerated later
            // overwrites the earlier one.
            foreach (var mapping in YiBaoToIdrs_StructuredFields)
            {
                string yibaoField = mapping.Key;
                string idrsField = mapping.Value;

                if (patientStruct.ContainsKey(yibaoField))
                {
                    // 只有当值不为空时才进行映射
                    if (!string.IsNullOrEmpty(patientStruct[yibaoField]?.ToString()))
                    {
                        result[idrsField] = patientStruct[yibaoField];
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// 根据字段映射表将医保数据映射到IDRS字段
        /// </summary>
        /// <param name="patientStruct">医保返回的 authen_info 数据</param>
        /// <param name="mapping">字段映射表</param>
        /// <returns>映射后的 IDRS 结构化字段数据</returns>
        private Dictionary<string, object> MapYiBaoFields(IDictionary<string, object> patientStruct, Dictionary<string, string> mapping)
        {
            // A null mapping, which GetYiBaoMapping returns for an unknown case type, also yields
            // an empty dictionary.
            if (patientStruct == null || mapping == null || !patientStruct.Any())
                return new Dictionary<string, object>();

            // 第一步：收集映射关系
            var yibaoToIdrsMapping = mapping
                .GroupBy(kvp => kvp.Key)  // 按医保字段分组
                .ToDictionary(
                    g => g.Key,  // 医保字段名
                    g => g.Select(kvp => kvp.Value).ToList()  // IDRS字段名列表
                );

            // 第二步：执行映射
            var result = new Dictionary<string, object>();

            // The output is keyed by the mapping's keys, while values are read from patientStruct
            // under the mapping's values. This is the reverse of the direction used by
            // MapStructuredFields.
            foreach (var entry in yibaoToIdrsMapping)
            {
                string yibaoField = entry.Key;
                List<string> idrsFields = entry.Value;

                // 一对多映射：合并所有非空值
                if (idrsFields.Count > 1)
                {
                    // With several source fields, the non-blank values are turned into strings and
                    // joined with "、" in list order. For example, "A", blank and "B" give "A、B".
                    // If every value is blank, the key is omitted.
                    var mergedValues = idrsFields
                        .Where(f => patientStruct.ContainsKey(f) && !string.IsNullOrEmpty(patientStruct[f]?.ToString()))
                        .Select(f => patientStruct[f]?.ToString())
                        .ToList();

                    if (mergedValues.Any())
                    {
                        result[yibaoField] = string.Join("、", mergedValues);
                    }
                }
                else
                {
                    // 一对一映射：直接使用
                    string idrsField = idrsFields[0];
                    // With a single source, the original object is copied without string
                    // conversion, so its type is kept. The joined case always produces a string.
                    if (patientStruct.ContainsKey(idrsField))
                    {
                        // 只有当值不为空时才进行映射
                        if (!string.IsNullOrEmpty(patientStruct[idrsField]?.ToString()))
                        {
                            result[yibaoField] = patientStruct[idrsField];
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// 根据case_type获取对应的医保字段映射表
        /// </summary>
        /// <param name="caseType">病例类型代码</param>
        /// <returns>医保字段映射表</returns>
        private Dictionary<string, string> GetYiBaoMapping(string caseType)
        {
            // Case types are compared by exact string equality against string-table entries, and
            // the first match decides the table.
            if (caseType == StringTable.Get(48624))
                return YiBaoToIdrs_ActivityInfo;
            if (caseType == StringTable.Get(48662))
                return YiBaoToIdrs_AdmissionInfo;
            if (caseType == StringTable.Get(48702))
                return YiBaoToIdrs_FirstCourse;
            if (caseType == StringTable.Get(48738))
                return YiBaoToIdrs_DailyCourse;
            if (caseType == StringTable.Get(48774))
                return YiBaoToIdrs_AdmissionRecord;
            if (caseType == StringTable.Get(48818))
                return YiBaoToIdrs_DischargeInfo;
            if (caseType == StringTable.Get(48858))
                return YiBaoToIdrs_DeathInfo;
            // An unknown or null case type returns null, which MapYiBaoFields turns into an empty
            // result.
            return null;
        }

        /// <summary>
        /// 根据案例类型转换医保字典字段为HIS系统字典
        /// 转换各种医保字典字段为HIS字典：疾病诊断、科室、性别、人员类型、证件类型、出院方式等
        /// </summary>
        /// <param name="data">IDRS数据字典</param>
        /// <param name="caseType">病例类型代码</param>
        private void ConvertDictFields(Dictionary<string, object> data, string caseType)
        {
            if (data == null) return;

            // 疾病诊断字典 - ICD10
            ConvertPair(data, StringTable.Get(48890), StringTable.Get(48900), StringTable.Get(48938));
            // Each call passes a HIS dictionary ID, then the code field and the name field to
            // convert. These pairs and the four below run for every case type, before at most one
            // case-specific branch.
            ConvertPair(data, StringTable.Get(48976), StringTable.Get(48986), StringTable.Get(49012));
            ConvertPair(data, StringTable.Get(49038), StringTable.Get(49048), StringTable.Get(49074));
            ConvertPair(data, StringTable.Get(49100), StringTable.Get(49110), StringTable.Get(49146));

            // 其他字典转换
            ConvertPair(data, StringTable.Get(9122), StringTable.Get(49182), StringTable.Get(49224));    // 科室(HIS_DEP)
            ConvertPair(data, StringTable.Get(14692), StringTable.Get(49266), StringTable.Get(49298));     // 性别(HIS_GENDER)
            ConvertPair(data, StringTable.Get(49330), StringTable.Get(49342), StringTable.Get(49384));   // 人员类型(HIS_PSN_TYPE)
            ConvertPair(data, StringTable.Get(49426), StringTable.Get(49438), StringTable.Get(49490));     // 证件类型(HIS_DOCTYPE)

            // 根据不同案例类型处理特定字典
            if (caseType == StringTable.Get(49542))
            {
                ConvertPair(data, StringTable.Get(49578), StringTable.Get(49590), StringTable.Get(49632));
                ConvertPair(data, StringTable.Get(49674), StringTable.Get(49686), StringTable.Get(49724));
            }
            else if (caseType == StringTable.Get(48774)) // 24h入出院记录
            {
                // This branch uses the same string-table entry that GetYiBaoMapping uses to select
                // YiBaoToIdrs_AdmissionRecord.
                ConvertPair(data, StringTable.Get(49762), StringTable.Get(49774), StringTable.Get(49808));
            }
            else if (caseType == StringTable.Get(49842))
            {
                ConvertPair(data, StringTable.Get(49866), StringTable.Get(49878), StringTable.Get(49926));
                ConvertPair(data, StringTable.Get(49964), StringTable.Get(49976), StringTable.Get(50022));
            }
            else if (caseType == StringTable.Get(50068))
            {
                ConvertPair(data, StringTable.Get(50100), StringTable.Get(50112), StringTable.Get(50158));
            }
            else if (caseType == StringTable.Get(50204))
            {
                ConvertPair(data, StringTable.Get(8186), StringTable.Get(50236), StringTable.Get(50268));
                ConvertPair(data, StringTable.Get(14638), StringTable.Get(50300), StringTable.Get(50342));
                ConvertPair(data, StringTable.Get(50384), StringTable.Get(50396), StringTable.Get(50438));
                ConvertPair(data, StringTable.Get(34408), StringTable.Get(50480), StringTable.Get(50518));
                ConvertPair(data, StringTable.Get(50556), StringTable.Get(50568), StringTable.Get(50612));
                ConvertPair(data, StringTable.Get(50654), StringTable.Get(50666), StringTable.Get(50704));
            }
            else if (caseType == StringTable.Get(50742))
            {
                ConvertPair(data, StringTable.Get(50790), StringTable.Get(50802), StringTable.Get(50844));
                // Both pairs in this branch use the same HIS dictionary ID but convert different
                // code and name fields.
                ConvertPair(data, StringTable.Get(50790), StringTable.Get(50886), StringTable.Get(50926));
            }
        }

        private void ConvertPair(Dictionary<string, object> data, string hisDictId, string codeField, string nameField)
        {
            // An absent or blank code leaves both the code and the name field untouched.
            if (!data.ContainsKey(codeField)) return;

            var medCode = data[codeField]?.ToString();
            if (string.IsNullOrEmpty(medCode)) return;

            // medCode is captured before data[codeField] is overwritten, so the name conversion
            // still receives the original insurance code.
            string hisCode = IdrsDictConvert.ConvertCode(hisDictId, medCode);
            string hisName = data.ContainsKey(nameField) ?
                IdrsDictConvert.ConvertName(hisDictId, medCode, data[nameField]?.ToString()) : null;

            data[codeField] = hisCode;
            // A name is written only when the name key already existed and conversion returned
            // non-null, so no new name key is ever added.
            if (hisName != null) data[nameField] = hisName;
        }

        /// <summary>
        /// 根据医院HIS系统中的UserId查找DoctorId
        /// 逻辑：通过UserId在CachedUser表中找到对应的UserAcct，再通过UserAcct在CachedDoctor表中找到DoctorId
        /// </summary>
        /// <param name="userId">医院HIS系统中的用户ID</param>
        /// <returns>医师ID（DoctorId）</returns>
        private static string FindDoctorIdByUserId(string userId)
        {
            // Null or empty input returns "" without touching the caches.
            if (string.IsNullOrEmpty(userId))
                return "";

            // 1. 初始化缓存
            if (_cachedUser == null)
                _cachedUser = LocalCachedQuery<CachedUser>.New().Query();

            // Both caches are static and loaded only while null, so they are filled on first use
            // and shared by later calls and instances. They are not reloaded here.
            if (_cachedDoctor == null)
                _cachedDoctor = LocalCachedQuery<CachedDoctor>.New().Query();

            // 2. 通过 UserId 在 CachedUser 表中查找 UserAcct
            var userAcct = _cachedUser.Find(x => x.UserId == userId)?.UserAcct;
            // An unknown user returns the input unchanged, whereas a known user with no matching
            // doctor returns "" below.
            if (string.IsNullOrEmpty(userAcct))
                return userId; // 如果找不到 UserAcct，直接返回原 UserId

            // 3. 通过 UserAcct 在 CachedDoctor 表中查找 DoctorId
            var doctor = _cachedDoctor.Find(x => x.DoctorAcct == userAcct);

            // Find returns the first doctor whose account matches, and its Id is returned as text.
            return doctor?.Id.ToString() ?? "";
        }

        internal void OnTimeTicked(object sender, System.Timers.ElapsedEventArgs e)
        {
            // System.Timers.Timer raises Elapsed on a thread-pool thread, so the work is posted to
            // the WPF UI dispatcher. The handler returns without waiting for OnTimedEvent to
            // finish.
            Application.Current.Dispatcher.InvokeAsync<Task>(async () => { 
                await IdrsShareVM.OnTimedEvent();
            });
        }


        private void OnDebugCommand(object obj)
        {
            // Runs the timer path on demand. The null sender and event args are not read by
            // OnTimeTicked.
            OnTimeTicked(null, null);
        }


    }
}
