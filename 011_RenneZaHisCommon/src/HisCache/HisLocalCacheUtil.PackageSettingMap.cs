using System;
using System.Collections.Generic;
using System.Linq;

namespace RenneZa.His.Common.HisCache
{
    /// <summary>
    /// 处理缓存Model数据
    /// </summary>
    public partial class HisLocalCacheUtil
    {
#if false // repeats HisLocalCacheUtil.cs's table names and cache lists, built there once
        /// <summary>
        /// These table names have no initializer and stay null until assigned; PackageSettingMap
        /// needs Project_Unit set first.
        /// </summary>
        public static string CaiWu_Type;
        public static string Can_Opt_KuFang;
        public static string City_Address;
        public static string Db_Cache_Span;
        public static string Department;
        public static string CanMangerDept;
        public static string Dept_Property;
        public static string Dict_Group;
        public static string Doctor_Info;
        public static string Fare_Type;
        public static string Give_Rate;
        public static string Group_Package;
        public static string Group_Detail;
        public static string Group_Bind_Material;
        public static string Hospital_User;
        public static string Hospital_YiBao;
        public static string How_Give;
        public static string Illness_Info;
        public static string Project_Info;
        public static string Project_Unit;
        public static string Yao_Fang;
        public static string YaoPin_Info;
        public static string Register_Type;
        public static string YiBao_Match;
        public static string ZhuTuo_Content;



        public static string OL_Sys_Param;
        public static string OL_Group_Part_Info;
        public static string OL_Comfrom_Type;
        public static string OL_Check_Part;
        public static string OL_Equipment;
        public static string OL_Check_Type;
        public static string OL_User_Rights;
        public static string OL_Apply_Study_Info;
        public static string OL_Apply_Group_Info;
        public static string OL_Apply_Flow_Record;

        /// <summary>
        /// Shared static lists that start empty and live for the whole process.
        /// </summary>
        public static List<object> ZyYiZhuCacheDatas = new List<object>();
        public static List<object> MzYiZhuCacheDatas = new List<object>();
        public static List<object> MzHjYzCacheDatas = new List<object>();
        public static List<object> MzKuCunCacheDatas = new List<object>();
        public static List<object> MzHjKuCunCacheDatas = new List<object>();
        public static List<object> ZyKuCunCacheDatas = new List<object>();
        public static List<object> YbMatchCacheDatas = new List<object>();
        public static List<object> IllnessDatas = new List<object>();
        public static List<object> CityAddressDatas = new List<object>();
#endif
        public static string Mz_Flag = "门诊";
        public static string Zy_Flag = "住院";
        public static string Hj_Flag = "后勤";



        /// <summary>
        /// Returns one entry per drug in YaoPinDatas, keyed by yp_code, and reloads both tables on
        /// every call. A repeated yp_code makes Dictionary.Add throw ArgumentException.
        /// </summary>
        public static Dictionary<object, object> PackageSettingMap()
        {
            var base_data = HisLocalCacheUtil.YaoPinDatas();

            var base_pj_unit_data = HisLocalCacheUtil.LoadTableData(Project_Unit, null, "");


            Dictionary<object, object> map = new Dictionary<object, object>();
            foreach (var x in base_data)
            {
                string unit = x.unit;

                string bigUnit = x.bigUnit;
                // FirstOrDefault takes the first unit row with a matching name and gives null when
                // none matches.
                var smallItem = base_pj_unit_data.FirstOrDefault((dynamic item) => item.pj_unit_name == unit);
                var bigItem = base_pj_unit_data.FirstOrDefault((dynamic item) => item.pj_unit_name == bigUnit);

                if (smallItem != null && bigItem != null)
                {
                    string smallUnitName = smallItem.pj_unit_name;
                    string bigUnitName = bigItem.pj_unit_name;
                    object rate;
                    // This is an ordinal, case-sensitive comparison, so names differing only in
                    // case count as different units.
                    if (!smallUnitName.Equals(bigUnitName))
                    {
                        rate = x.yp_chinese_name;
                    }
                    else
                    {
                        // When both units are the same, the entry reads, for example, "1-box-box".
                        rate = 1;
                    }
                    map.Add(x.yp_code, string.Format("{0}-{1}-{2}", rate, smallUnitName, bigUnitName));
                }
                else
                {
                    // An empty string marks a drug whose small or large unit has no row in the
                    // unit table.
                    map.Add(x.yp_code, "");
                }
            }

            return map;
        }
    }
}
