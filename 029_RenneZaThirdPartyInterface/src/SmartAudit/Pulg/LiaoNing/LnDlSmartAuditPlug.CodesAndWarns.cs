/*
 * Maps HIS charge types, list types and the configured hospital level to the codes the smart audit
 * uses, and posts how audit warnings were dealt with. PostWarns has GetWarnsPostData build a
 * nested request from the audit results, sends it with HuaXinYbPlug.CallService, and raises an
 * exception when the call returns an error message.
 */
using System;
using System.Collections.Generic;
using RenneZa.Common;
using RenneZa.Common.Util;
using RenneZa.His.Common;
using RenneZa.His.Models;
using RenneZa.His.Models.Db;
using RenneZa.His.YiBao.Exceptions;
using RenneZa.His.YiBao.Plug.LiaoNing;
using RenneZa.His.YiBao.Service;
using RenneZa.ThirdParty.Api.Busi.MSISS.Dto;
using RenneZa.ThirdParty.Interface.SmartAudit.Interface;

namespace RenneZa.ThirdParty.Interface.SmartAudit.Pulg.LiaoNing
{
    partial class LnDlSmartAuditPlug : SmartAuditBase
    {
        /// <summary>
        /// Codes "0" to "3" each map to their own value, so "2" gives "12". Any other value,
        /// including null, falls through to "15". Calling Equals on the literal keeps a null
        /// hisType from throwing.
        /// </summary>
        private string GetChrgType(string hisType)
        {
            if ("0".Equals(hisType))
            {
                return "11";
            }
            else if ("1".Equals(hisType))
            {
                return "13";
            }
            else if ("2".Equals(hisType))
            {
                return "12";
            }
            else if ("3".Equals(hisType))
            {
                return "14";
            }
            return "15";
        }

        /// <summary>
        /// Both "0" and "2" map to "1". Null or unknown codes give "9".
        /// </summary>
        private string GetHilistType(string hilistType)
        {
            if ("0".Equals(hilistType) || "2".Equals(hilistType))
            {
                return "1";
            }
            if ("1".Equals(hilistType))
            {
                return "2";
            }
            if ("3".Equals(hilistType))
            {
                return "3";
            }
            return "9";
        }

        /// <summary>
        /// Looks up the globally configured YBLevel. A level missing from the table, such as "9",
        /// falls back to the entry for "2", which is "13".
        /// </summary>
        private string GetMedinsLv()
        {
            var ybLevel = RenneZa.His.Common.His.his.YBLevel;
            Dictionary<string, string> medinsLv = new Dictionary<string, string>()
            {
                {"1", "12"},
                {"2", "13"},
                {"3", "21"},
                {"4", "22"},
                {"5", "11"},
                {"6", "11"},
                {"7", "31" },
                {"8", "32" },
                {"10", "32" },
                {"11", "41" },
                {"12", "43" }
            };
            if (medinsLv.ContainsKey(ybLevel))
            {
                return medinsLv[ybLevel];
            }
            return medinsLv["2"];
        }

        private void PostWarns(List<DAResultResp> resultResps, bool blDspoWay, string type, string dspoWayRea)
        {
            string message = "";

            var inputData = GetWarnsPostData(resultResps, blDspoWay, type, dspoWayRea);
            var exception = HuaXinYbPlug.CallService(service.Context, "0101", "6100", inputData, ref message, "", false, "");
            // Only a returned exception whose message is not blank stops processing. It is
            // rethrown as a plain Exception that keeps just that message.
            if (exception != null && !string.IsNullOrWhiteSpace(exception.Message.ToString()))
            {
                throw new Exception(exception.Message);
            }
        }

        private Dictionary<string, object> GetWarnsPostData(List<DAResultResp> resultResps, bool blDspoWay, string type, string dspoWayRea)
        {
            var data = new Dictionary<string, object>();
            data["Patnwrnchck"] = type;
            var chckwrnpatns = new List<Dictionary<string, object>>();
            // Each result becomes one entry keyed by its JrId. All entries share the same
            // disposition flag and reason, and an empty list sends an empty Chckwrnpatnlist.
            foreach (var resp in resultResps)
            {
                var chck = new Dictionary<string, object>();
                chck["Patnchckwrnid"] = resp.JrId;
                chck["Patnwrndspoway"] = blDspoWay ? "1" : "0";
                chck["Patnwrndspoway_rea"] = dspoWayRea;
                chckwrnpatns.Add(chck);
            }
            data["Chckwrnpatnlist"] = chckwrnpatns;

            // The payload is nested under Chckwrnpatnreq.
            return new Dictionary<string, object>
            {
                ["Chckwrnpatnreq"] = data
            };
        }
    }
}
