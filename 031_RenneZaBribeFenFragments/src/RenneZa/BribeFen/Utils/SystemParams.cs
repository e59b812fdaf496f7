/*
 * Builds the dictionary of system parameter values: organisation and hospital codes, the operator,
 * the department, the current time and two freshly generated ids. GetSystemParams first asks
 * InitSystemParamsEvent and returns its dictionary unchanged when it is not null. Otherwise it
 * returns a fixed set of sample values when BribeFenSystem.BRIBEFEN_DEBUG is on, or values read
 * from His.his. GetSystemParam rebuilds the whole dictionary on every call and returns one entry
 * from it.
 */
using System;
using System.Collections.Generic;
using BribeFen.Utils;
using RenneZa.Common.Util;

namespace RenneZa.BribeFen.Utils
{
    using RenneZa.His.Common;

    public class SystemParams
    {
        /// <summary>
        /// A handler supplies the complete parameter dictionary, and that dictionary replaces both
        /// built-in sources.
        /// </summary>
        public delegate Dictionary<string, object> InitSystemParamsHandle();

        public static readonly string SystemDictIdsName = "udi_ids";

        /// <summary>
        /// The parameter names as a set, so a name can be checked with Contains; it holds
        /// SystemDictIdsName alongside the names built below.
        /// </summary>
        public static readonly HashSet<string> SystemParamsNameList = new HashSet<string>
        {
            "hospital_code",//机构码
            "hospital_name", // 院区名称(部署的院区）
            "hospital_level",//医院等级
            SystemDictIdsName, // 系统字典ids
            "user_id", // 操作用户(软件操作员)
            "user_name", // 操作员姓名
            "current_time", // 操作时间（服务器时间）
            "department_id", // 操作员科室（UDI-科室）
            "department_name",// 科室名称
            "point_org_code", // 网络节点机编码
            "point_org_name",// 网络节点机名称
            "guid_32", // Guid.NewGuid() 32位字符串 // 此参数不建议提升性能
            "guid_19", // 雪花算法生成的GUID 19位字符串 // 此参数不建议提升性能
        };

        /// <summary>
        /// If several handlers are attached, C# returns only the last handler's result.
        /// </summary>
        public static InitSystemParamsHandle InitSystemParamsEvent;

        /// <summary>
        /// 支持的变量
        /// <code>
        /// { "hospital_code", "机构编码" },
        /// { "wsj_code", "卫生局编码" },
        /// { "hospital_name", "医疗机构名称" },
        /// { "hospital_level",  "医院等别"},
        /// { "user_id", "操作用户" },
        /// { "user_name", "操作员姓名" },
        /// { "current_time", "服务器时间" },
        /// { "department_id", "科室代码" },
        /// { "department_name",  "科室名称"},
        /// { "point_org_code", "接入机构编码" },
        /// { "point_org_name",  "接入机构名称"},
        /// { "guid_32", "数据唯一标识" },
        /// {"guid_19", "雪花算法生成的数据唯一标识序号" }
        /// </code>
        /// </summary>
        /// <returns></returns>
        public static Dictionary<string, object> GetSystemParams()
        {
            // With no handler attached, ?. yields null, so control falls through to the built-in
            // sources.
            var dic = InitSystemParamsEvent?.Invoke();
            if (dic != null) return dic;
            if (BribeFenSystem.BRIBEFEN_DEBUG)
            {
                //调式变量
                His.his.SysParam = His.his.SysParam ?? new Dictionary<string, object>();
                // As a side effect, this writes a fixed timestamp string into His.his.SysParam
                // under the name of HisSysParam.SYS_PA_100261; the line above creates that
                // dictionary first if it is null.
                His.his.SysParam[HisSysParam.SYS_PA_100261.ToString()] = "2023-09-20 09:00:00";

                return new Dictionary<string, object>
                {
                    { "hospital_code", "378d17a5-3cb5-4e93-93ac-6d0de47b0c6e" },
                    { "wsj_code", "000000" },
                    { "hospital_level", "3" },
                    { "hospital_name", "示例医院一体机" },
                    { "user_id", "1" },
                    { "user_name", "boss" },
                    { "current_time", DateTime.Now },
                    { "department_id", "378d17a5-3cb5-4e93-93ac-6d0de47b0c6e" },
                    { "department_name", "科室名称" },
                    { "point_org_code", "378d17a5-3cb5-4e93-93ac-6d0de47b0c6e" },
                    { "point_org_name", "378d17a5-3cb5-4e93-93ac-6d0de47b0c6e" },
                    { "guid_32", Guid.NewGuid().ToString() },
                    { "guid_19", SnowflakeTool.NextId().ToString() }
                };
            }

            // Each call produces a new guid_32 and guid_19 and the local time at the moment of the
            // call, so two calls never give equal dictionaries.
            return new Dictionary<string, object>
            {
                { "hospital_code", His.his.HospitalCode },
                { "wsj_code", His.his.WsjCode },
                { "hospital_name", His.his.HospitalName },
                { "hospital_level", His.his.HospitalLevel },
                { "user_id", His.his.UserIdString },
                { "user_name", His.his.UserName },
                { "current_time", DateTime.Now },
                { "department_id", His.his.DepartmentId },
                { "department_name", His.his.DepartmentName },
                { "point_org_code", His.his.PointOrgCode },
                { "point_org_name", His.his.PointOrgName },
                { "guid_32", Guid.NewGuid().ToString() },
                { "guid_19", SnowflakeTool.NextId().ToString() }
            };
        }

        /// <summary>
        /// A missing key gives null, while a null key makes ContainsKey throw; because the
        /// dictionary is rebuilt each time, reading guid_32 twice gives two different ids.
        /// </summary>
        public static object GetSystemParam(string key)
        {
            var keyValue = GetSystemParams();

            if (!keyValue.ContainsKey(key))
            {
                return null;
            }

            return keyValue[key];
        }
    }
}
