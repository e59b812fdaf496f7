/*
 * Translates local code values into the codes the remote audit service expects and reports how
 * audit warnings were handled. GetWarnsPostData builds the payload, and PostWarns sends it through
 * RaldaVioYbPlug.CallService under code "4201", raising any returned error that has a message. The
 * code mappers are plain string lookups with a fallback for unknown input.
 */
using System;
using System.Collections.Generic;
using RenneZa.ThirdParty.Api;
using RenneZa.ThirdParty.Api.Busi.MSISS.Dto;
using RenneZa.His.YiBao.Model;
using RenneZa.His.YiBao.Exceptions;
using RenneZa.His.YiBao.Plug.HeiLongJiang;
using RenneZa.His.Models.Db;
using RenneZa.His.Models;
using RenneZa.His.Common;
using RenneZa.Common.Util;
using Newtonsoft.Json;
using RenneZa.ThirdParty.Interface.SmartAudit.Interface;
using System.Windows;
using RenneZa.Common;
using System.Windows.Controls;
namespace RenneZa.ThirdParty.Interface.SmartAudit.Pulg.HeiLongJiang
{
    public partial class HljSmartAuditPlug : SmartAuditBase
    {
        #region 工具
        /// <summary>
        /// Maps the local charge type to the remote code: 0→1, 2→2, 1→3, 3→4; null or any other
        /// value falls through to 7.
        /// </summary>
        private string GetChrgType(string hisType)
        {
            if ("0".Equals(hisType))
            {
                return "1";
            }
            if ("2".Equals(hisType))
            {
                return "2";
            }
            if ("1".Equals(hisType))
            {
                return "3";
            }
            if ("3".Equals(hisType))
            {
                return "4";
            }
            return "7";
        }

        private string GetHilistType(string hilistType)
        {
            // Both 0 and 1 become 1, and anything not matched below, null included, becomes 4.
            if ("0" == hilistType || "1" == hilistType)
            {
                return "1";
            }
            if ("2" == hilistType)
            {
                return "2";
            }
            if ("3" == hilistType)
            {
                return "3";
            }
            return "4";
        }

        /// <summary>
        /// Looks the configured level up in a fixed table; an unknown level such as "9" falls back
        /// to the entry for "1", giving "11".
        /// </summary>
        private string GetMedinsLv()
        {
            string medinsLv = RenneZa.His.Common.His.his.YBLevel;
            Dictionary<string, string> leDic = new Dictionary<string, string>()
            {
                {"1","11" },{"2","2"},{"3","2"},{"4","11"},{"5","3"}
            };
            if (leDic.ContainsKey(medinsLv))
            {
                return leDic[medinsLv];
            }
            else
            {
                return leDic["1"];
            }
        }

        private void PostWarns(List<DAResultResp> resultResps, bool blDspoWay, string type, string dspoWayRea)
        {
            string setlinfo = "";
            Dictionary<string, object> data=GetWarnsPostData(resultResps, blDspoWay, type, dspoWayRea);
            YBException ex = RaldaVioYbPlug.CallService(context, "4201", "YbClaim", data, ref setlinfo);
            // Only a returned exception with a non-blank message is rethrown, as a plain Exception
            // carrying that message.
            if (ex != null && !string.IsNullOrWhiteSpace(ex.Message.ToString()))
            {
                throw new Exception(ex.Message);
            }
        }
        private Dictionary<string, object> GetWarnsPostData(List<DAResultResp> resultResps, bool blDspoWay, string type, string dspoWayRea)
        {
            Dictionary<string, object> postData = new Dictionary<string, object>();
            postData["type"] = type;
            List<Dictionary<string, object>> warns = new List<Dictionary<string, object>>();
            foreach (DAResultResp da in resultResps)
            {
                Dictionary<string, object> warn = new Dictionary<string, object>();
                warn["jrId"] = da.JrId;
                // Every warning in the batch gets the same disposal and reason: true sends "1",
                // false sends "2".
                warn["dspoWay"] = blDspoWay ? "1" : "2";
                warn["dspoWayRea"] = dspoWayRea;
                warns.Add(warn);
            }
            postData["warns"] = warns;
            // The body sits under a single "data" key; an empty input list still posts an empty
            // warns array.
            return new Dictionary<string, object> { { "data", postData } };
        }
        #endregion
    }
}
