/*
 * Abstract base for requests of this service family. It holds the shared credential, area,
 * application and paging fields, writes all eight into the parameter dictionary and checks the
 * five that are mandatory. Subclasses override both methods and call the base version before
 * adding their own fields and checks.
 */
using RenneZa.ThirdParty.Api.Parser;
using RenneZa.ThirdParty.Api.Util;
using System;
using System.Collections.Generic;

namespace RenneZa.ThirdParty.Api.Busi.WeldaNex.GlobalHealth.Request
{
    /// <summary>
    /// 环球服务接口请求基类
    /// </summary>
    /// <typeparam name="T">环球服务接口响应类</typeparam>
    public abstract class GHBaseRequest<T> : WdRequestBase<T>
        where T : WdResponse
    {

        public string ActionCode { set; get; }
        public string AreaCode { set; get; }
        public string ApplicationSystem { set; get; }
        public string User { set; get; }
        public string Password { set; get; }
        public string StartIndex { set; get; }
        public string EndIndex { set; get; }
        public string MinTime { set; get; }

        /// <summary>
        /// Every field is added even when unset, so null values can reach the dictionary; each key
        /// equals its property name.
        /// </summary>
        protected override void PrepareParam(IDictionary<string, Object> paramters)
        {
            paramters.Add("ActionCode", ActionCode);
            paramters.Add("AreaCode", AreaCode);
            paramters.Add("ApplicationSystem", ApplicationSystem);
            paramters.Add("User", User);
            paramters.Add("Password", Password);
            paramters.Add("StartIndex", StartIndex);
            paramters.Add("EndIndex", EndIndex);
            paramters.Add("MinTime", MinTime);
        }

        /// <summary>
        /// StartIndex, EndIndex and MinTime are optional: PrepareParam sends them, but they are not
        /// checked here.
        /// </summary>
        public override void Validate()
        {
            RequestValidator.ValidateRequired("ActionCode", ActionCode);
            RequestValidator.ValidateRequired("AreaCode", AreaCode);
            RequestValidator.ValidateRequired("ApplicationSystem", ApplicationSystem);
            RequestValidator.ValidateRequired("User", User);
            RequestValidator.ValidateRequired("Password", Password);
        }
    };
}
