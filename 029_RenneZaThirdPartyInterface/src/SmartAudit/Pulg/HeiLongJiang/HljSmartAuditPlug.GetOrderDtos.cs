/*
 * Turns a dynamic sequence of order detail records into a list of string-keyed dictionaries, one
 * per record, in input order. Each record's fields are normalized as they are copied: numbers are
 * parsed through NumberUtil, department and doctor ids are resolved through HisUtils to insurance
 * codes, job numbers and names, usage codes go through ConvertUsage, and the operation time is
 * formatted with the long date format.
 */
using System;
using System.Collections.Generic;
using RenneZa.Common.Util;
using RenneZa.His.Common;
using RenneZa.ThirdParty.Interface.SmartAudit.Interface;

namespace RenneZa.ThirdParty.Interface.SmartAudit.Pulg.HeiLongJiang
{
    public partial class HljSmartAuditPlug : SmartAuditBase
    {
        /// <summary>
        /// The attribute keeps the JIT from inlining this method into its callers.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private List<Dictionary<string, object>> GetOrderDtos(dynamic dateilLst)
        {
            List<Dictionary<string, object>> orderDtos = new List<Dictionary<string, object>>();
            // Each member access on a record is bound at runtime, so a record lacking one of the
            // read properties throws while its dictionary is built and no list is returned.
            foreach (var detial in dateilLst)
            {
                // Quantity, dose, times, length, xmlb and formid are stored as strings, while
                // duration, mztimes, cost, bqtimes and groupid stay doubles; cost is rounded to
                // two places (3.14159 becomes 3.14); null or empty flags become "0"; updateTime is
                // always empty and clientkind always "3".
                Dictionary<string, object> dic = new Dictionary<string, object>
                {
                    {"id" , detial.ExecID}, /*医嘱id*/
                    {"oldorderid" , detial.OldOrderID},/*原始订单id*/
                    {"orderid" , detial.OrderID},/*订单id*/
                    {"xmlb" , NumberUtil.ToInt(detial.ItemType).ToString()},   /*项目类别*/
                    {"orderdept" , HisUtils.FindDeptYBCodeById(detial.AppDept?.ToString())},/*开单科室*/
                    {"orderuser" , HisUtils.FindJobNumberById(detial.AppDoc?.ToString())},/*开单医生*/

                    {"item" , detial.OrderSpecNname},/*项目名称*/
                    {"itemcode" , detial.OrderSpecCode},/*项目代码*/
                    {"dwbm" , detial.DeptCode},   /*地区行政区划代码*/
                    {"usage" , ConvertUsage(detial.UsageCode?.ToString())},/*用法*/

                    {"quantity" , NumberUtil.ToDouble(detial.Quantity).ToString()},/*数量*/
                    {"dose" , NumberUtil.ToDouble(detial.Dose).ToString()},
                    {"times" , NumberUtil.ToDouble(detial.Times).ToString()},/*频率*/
                    {"length" , NumberUtil.ToDouble(detial.Length).ToString()},/*时间间隔*/
                    {"spec" , detial.Spec},/*规格*/
                    {"doseunit" , detial.DoseUnit},/*剂量单位*/
                    {"timesunit" , detial.TimesUnit},/*频次单位*/
                    {"duration" , NumberUtil.ToDouble(detial.Duration)},/*药品使用时长*/
                    {"mztimes" , NumberUtil.ToDouble(detial.MzTimes)},/*上月门诊次数*/
                    {"cost" , Math.Round(NumberUtil.ToDouble(detial.Cost), 2)},/*费用（成本）*/
                    {"bqtimes" , NumberUtil.ToDouble(detial.BqTimes)},/*上月病区病日*/
                    {"groupid" , NumberUtil.ToDouble(detial.GroupID)},/*分组ID*/
                    {"warningflag" , string.IsNullOrEmpty(detial.WarningFlag?.ToString()) ? "0" : detial.WarningFlag},/*警示标志*/
                    {"antiugentflag" , string.IsNullOrEmpty(detial.AntiugentFlag?.ToString()) ? "0" : detial.AntiugentFlag},/*抗菌（限定/非限定）使用标志*/

                    {"opertime" , DateTimeUtil.GetDateTime(detial.OperTime).ToString(DateTimeUtil.DateFormatLong)},/*创建时间*/
                    {"updateTime" , ""},/*最后更新时间*/

                    {"departmentcode" , HisUtils.FindDeptYBCodeById(detial.ExecDept?.ToString())},  /*科室代码*/
                    {"deptname" , HisUtils.FindDeptNameById(detial.ExecDept?.ToString())},/*科室名称*/
                    {"clientcode" , HisUtils.FindJobNumberById(detial.ExecDoc?.ToString())},/*往来单位代码*/
                    {"clientname" , HisUtils.FindDoctorNameById(detial.ExecDoc?.ToString())},/*往来单位名称*/
                    {"clientkind" , "3"},/*往来单位类型*/
                    {"formid" , NumberUtil.ToInt(detial.MedListCodg).ToString()}/*形式*/
                };

                orderDtos.Add(dic);
            }
            // An input with no elements yields an empty list.
            return orderDtos;
        }
    }
}
