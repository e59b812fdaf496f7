/*
 * Builds request headers and maps local codes to the codes used by a remote audit service, and
 * signs users in and out of that service. Sign-in results are kept in a static dictionary keyed by
 * userId, which every instance shares. GetSignNo reuses a cached sign number only when it was
 * issued on the current calendar day; otherwise it calls SignIn first. SignOut relies on GetSignNo
 * to get that number. Each mapping helper returns a fixed default for input it does not list.
 */
using System;
using System.Collections.Generic;
using RenneZa.Common.Model;
using RenneZa.Common.Util;
using RenneZa.His.Common;
using RenneZa.His.Models.Db;
using RenneZa.ThirdParty.Api;
using RenneZa.ThirdParty.Api.Busi.MSISS;
using RenneZa.ThirdParty.Api.Busi.MSISS.Domain;
using RenneZa.ThirdParty.Api.Busi.MSISS.Request;
using RenneZa.ThirdParty.Api.Busi.MSISS.Response;
using RenneZa.ThirdParty.Interface.SmartAudit.Interface;

namespace RenneZa.ThirdParty.Interface.SmartAudit.Pulg.GuiZhou
{
    using His = RenneZa.His.Common.His;
    public partial class GzSmartAuditPlug : SmartAuditBase
    {
        /// <summary>
        /// Most header fields come from the shared His.his session, plus this instance's userId.
        /// InfTime is stamped when the header is built, so each request builds a fresh header.
        /// </summary>
        private ReqHeader InitReqHeader(string insuplcAdmdvs = "")
        {
            ReqHeader reqHeader = new ReqHeader()
            {
                MdtrtareaAdmvs = His.his.YBCenterCode,
                InsuplcAdmdvs = insuplcAdmdvs,
                RecerSysCode = "0006",
                DevNo = "1",
                DevSafeInfo = "1",
                OpterType = "1",
                Opter = userId,
                OpterName = His.his.UserName,
                InfTime = DateTime.Now.ToString(DateTimeUtil.DateFormatLong),
                FixmedinsCode = His.his.PointOrgCode,
                FixmedinsName = His.his.PointOrgName
            };
            return reqHeader;
        }

        private string GetSignNo()
        {
            // The ContainsKey test runs first, so the indexer is never reached for an unknown
            // user. Dates are compared as yyyyMMdd, so a sign made at 23:59 is stale one minute
            // later.
            if (!dictSign.ContainsKey(userId)
                || !string.Equals(DateTimeUtil.GetDateTime(dictSign[userId].SignTime).ToString("yyyyMMdd"), DateTime.Now.ToString("yyyyMMdd")))
            {
                SignIn();
            }
            // The entry exists here because SignIn either stores a result or throws.
            return dictSign[userId].SignNo;
        }

        /// <summary>
        /// 签到
        /// </summary>
        /// <returns></returns>
        public override bool SignIn()
        {
            ReqHeader reqHeader = InitReqHeader();
            // The fourth argument is the fixed "10002" here, while SignOut passes the sign number
            // in that position.
            var cc = new DefaultWdMSISSClient(serverUrl, apiKey, reqHeader, "10002");
            var req = new BelviVexMSISSSignInRequest();
            req.OpterNo = userId;
            req.Ip = "192.168.1.1";
            // Only the first ';'-separated segment of the MAC string is sent.
            req.Mac = HisUtils.GetMACAddress().Split(';')[0];
            var result = cc.Execute(req);
            if (result.IsError)
            {
                // The exception leaves the cache untouched, so any earlier entry for this user
                // remains.
                throw new Exception(result.ErrMsg);
            }
            // This overwrites any earlier entry for the same user.
            dictSign[userId] = result;
            return true;
        }

        /// <summary>
        /// 签退
        /// </summary>
        /// <returns></returns>
        public override bool SignOut()
        {
            // This may call SignIn, so a user with no same-day sign-in is signed in before being
            // signed out.
            string signNo = GetSignNo();
            ReqHeader reqHeader = InitReqHeader();
            var cc = new DefaultWdMSISSClient(serverUrl, apiKey, reqHeader, signNo);
            var req = new BelviVexMSISSSignOutRequest();
            req.OpterNo = userId;
            req.SignNo = signNo;

            // The cached entry is not removed afterwards, so GetSignNo returns the same number
            // again later that day.
            var result = cc.Execute(req);
            if (result.IsError)
            {
                throw new Exception(result.ErrMsg);
            }

            return true;
        }


        /// <summary>
        /// The result is the point code followed by a 17-digit timestamp, so IDs differ only when
        /// calls fall in different milliseconds.
        /// </summary>
        private string GetTaskID()
        {
            //xbPoinCode + yyyyMMddHHmmssfff
            return His.his.PointOrgCode + DateTime.Now.ToString("yyyyMMddHHmmssfff");
        }

        /// <summary>
        /// 取医保中心统一险种
        /// </summary>
        /// <param name="ybInsuType"></param>
        /// <returns></returns>
        private string GetInsuType(string ybInsuType)
        {
            // Both "1" and "310" give "310", while any unlisted value, including null, gives
            // "390".
            if (string.Equals(ybInsuType, "1") || string.Equals(ybInsuType, "310"))
            {
                //职工
                return "310";
            }
            if (string.Equals(ybInsuType, "390"))
            {
                //居民
                return "390";
            }
            if (string.Equals(ybInsuType, "342"))
            {
                //生育
                return "392";
            }
            return "390";

        }

        /// <summary>
        /// For example, "390" gives "2", and any unlisted value, including null, gives "1".
        /// </summary>
        private string GetChrgType(string hisType)
        {
            if (string.Equals("1", hisType))
            {
                return "100";
            }
            else if (string.Equals("390", hisType))
            {
                return "2";
            }
            else if (string.Equals("310", hisType))
            {
                return "3";
            }
            else if (string.Equals("9001", hisType))
            {
                return "320";
            }

            return "1";
        }

        /// <summary>
        /// An unlisted value gives "1", the same result as "1" or "310".
        /// </summary>
        private string GetHilistType(string hilistType)
        {
            if (string.Equals("1", hilistType)
                || string.Equals("310", hilistType))
            {
                return "1";
            }
            else if (string.Equals("390", hilistType))
            {
                return "3";
            }
            else if (string.Equals("9001", hilistType))
            {
                return "6";
            }
            return "1";
        }

        private string GetMedinsLv()
        {
            var YBLevel = His.his.YBLevel;

            // The table is rebuilt on every call.
            Dictionary<string, string> dict = new Dictionary<string, string>()
            {
                { "A", "3" },
                { "1", "320" },
                { "310", "350" },
                { "390", "610" },
                { "9001", "100" },
                { "9002", "100" },
                { "22", "2" },
                { "320", "330" },
                { "2", "340" },
                { "3", "360" },
                { "351", "351" },
            };

            // An unknown level falls back to the entry under key "1", which is "320". A null
            // YBLevel makes ContainsKey throw.
            if (dict.ContainsKey(YBLevel))
            {
                return dict[YBLevel];
            }
            return dict["1"];
        }

        public GzSmartAuditPlug()
        {
            ID = 23305;
            sysCode = "0006";
        }

        static GzSmartAuditPlug()
        {
            // This dictionary is created once per type and is shared by all plug instances.
            dictSign = new Dictionary<string, BelviVexMSISSSignInResponse>();
        }
    }
}
