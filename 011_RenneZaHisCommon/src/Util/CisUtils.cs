/*
 * Looks up per-order-type rule settings held in a shared static list and returns single columns of
 * the matching rule. Callers assign YiZhuRuleDatas first. Each public getter then calls GetPro
 * with a fixed column selector, and GetPro scans the list for the first rule whose TypeName
 * matches the requested type and returns that column's string. When the store-room control flag is
 * off, a fixed set of types is matched under a suffixed name instead. Until the list is assigned,
 * or while it is empty, every lookup returns null and IsJsZl returns false.
 */
using NPOI.SS.Formula.Functions;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using RenneZa.His.Models.Db;
using RenneZa.His.Common;

namespace RenneZa.His.Common.Util
{
    /// <summary>
    /// 医嘱-规则设置-保存后数据
    /// </summary>
    public class CisUtils
    {
        /// <summary>
        /// Backing store shared process-wide by every lookup. The setter keeps the reference it is
        /// given, so later changes to that list are seen by the next lookup.
        /// </summary>
        private static List<GyDictYzRuleSet> _YiZhuRuleDatas;
        /// <summary>
        /// 医嘱-规则设置-保存后数据
        /// </summary>
        public static List<GyDictYzRuleSet> YiZhuRuleDatas
        {
            [MethodImpl(MethodImplOptions.NoInlining)] get { return _YiZhuRuleDatas; }
            [MethodImpl(MethodImplOptions.NoInlining)] set { _YiZhuRuleDatas = value; }
        }

        /// <summary>
        /// 获取类型ZZ设置结果
        /// </summary>
        /// <param name="typeName"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string GetPro(string typeName, YzColumnType yzColumn)
        {
            if (YiZhuRuleDatas?.Count > 0)
            {
                // Stays null when no rule matches, or when the requested column is not one of the
                // five switch cases.
                string columnValue = null;
                foreach (var item in YiZhuRuleDatas)
                {
                    var name = typeName;
                    // With SysConstant.IsControlKuFang false, these types are looked up under the
                    // name plus "-按卡发药". For example, "RYFY" becomes "RYFY-按卡发药", so a rule saved
                    // under plain "RYFY" is not found. Matching is an exact, case-sensitive string
                    // comparison against the enum member names.
                    if (!SysConstant.IsControlKuFang && (typeName.ToString() == EnumYzType.RYFY.ToString() || typeName.ToString() == EnumYzType.ZYFY.ToString() || typeName.ToString() == EnumYzType.DJFY.ToString()
                        || typeName.ToString() == EnumYzType.HLJS.ToString() || typeName.ToString() == EnumYzType.ZYZHY.ToString() || typeName.ToString() == EnumYzType.JCHLJS.ToString()
                        || typeName.ToString() == EnumYzType.MZHLJS.ToString() || typeName.ToString() == EnumYzType.YLXHLJS.ToString() || typeName.ToString() == EnumYzType.HLFZ.ToString()
                        || typeName.ToString() == EnumYzType.HLJLZX.ToString() || typeName.ToString() == EnumYzType.HLYWZX.ToString() || typeName.ToString() == EnumYzType.RBYZ.ToString()))
                    {
                        name += "-按卡发药";
                    }
                    // The first matching rule wins, because the break below stops the scan. Later
                    // entries for the same type are ignored.
                    if (name.Equals(item.TypeName.ToString()))
                    {
                        switch (yzColumn)
                        {
                            case YzColumnType.AddSub:
                                columnValue = item.IsZx;
                                break;
                            case YzColumnType.DisableColumn:
                                columnValue = item.Jzlr;
                                break;
                            case YzColumnType.CalcTotal:
                                columnValue = item.Jszl;
                                break;
                            case YzColumnType.DefaultValue:
                                columnValue = item.Dfv;
                                break;
                            case YzColumnType.DeptAttr:
                                columnValue = item.Kstj;
                                break;
                        }
                        break;
                    }
                }
                return columnValue;
            }
            return null;
        }

        /// <summary>
        /// 根据类型获取“禁止录入”
        /// </summary>
        /// <param name="typeName"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetJzLm(string typeName)
        {
            return GetPro(typeName, YzColumnType.DisableColumn);
        }

        /// <summary>
        /// 根据类型获取“计算总量”
        /// </summary>
        /// <param name="typeName"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsJsZl(string typeName)
        {
            // Only the exact string "1" counts as true; null, "0" or "true" all give false.
            return string.Equals(GetPro(typeName, YzColumnType.CalcTotal), "1");
        }

        /// <summary>
        /// 根据类型获取 “默认赋值” 数据来源
        /// </summary>
        /// <param name="typeName"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetDefValue(string typeName)
        {
            return GetPro(typeName, YzColumnType.DefaultValue);
        }

        /// <summary>
        /// 根据类型获取 “科室某性” 数据修改where过滤
        /// </summary>
        /// <param name="typeName"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetDpetWhere(string typeName)
        {
            return GetPro(typeName, YzColumnType.DeptAttr);
        }
    }
}
