/*
 * Two helpers for the plugin: one turns any object into a string and yields an empty string for
 * null or blank values, and one builds a task ID from the organization code plus a timestamp.
 */
using Newtonsoft.Json;
using System;
using System.Runtime.CompilerServices;
using RenneZa.His.Common;
using RenneZa.His.Models;
namespace RenneZa.ThirdParty.Interface.SmartAudit.Pulg.LiaoNing
{
    internal partial class LnDlSmartAuditPlug: RenneZa.ThirdParty.Interface.SmartAudit.Interface.SmartAuditBase
    {
         /// <summary>
        /// 通过传入的object来处理数据类型转成string
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string GetString(object obj) {
            // A null obj makes obj?.ToString() null, so null, empty and whitespace-only text all
            // fall into this branch.
            if (string.IsNullOrWhiteSpace(obj?.ToString()))
            {
                return "";
            }
            return obj.ToString();
        }
        /// <summary>
        ///获取TaskId
        /// </summary>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string GetTaskID()
        {
            var org = RenneZa.His.Common.His.his.PointOrgCode;
            // "D13" zero-pads the number to at least 13 digits, e.g. 12345 becomes
            // "0000000012345".
            var time = RenneZa.Common.Util.DateTimeUtil.DateTimeToLongTimeStamp().ToString("D13");

            // Joined with no separator, so the ID is the org code directly followed by the padded
            // timestamp.
            var remix = org + time;
            return remix;
        }
    }
}
