/*
 * Base class for MCCS requests: it holds a token and a JObject of business data that is sent under
 * the parameter key "ask". Validate first runs the inherited check and requires Data. It then
 * compares Data's top-level property names with the list each subclass returns, and throws on the
 * first name that is missing. Only whether a name is present is checked, not its value, so a
 * property whose value is null or empty still passes.
 */
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using RenneZa.ThirdParty.Api.Busi;
using RenneZa.ThirdParty.Api.Util;
using RenneZa.ThirdParty.Api.Busi.MCCS.Domain;
using RenneZa.ThirdParty.Api.Busi.MCCS.Response;
using System;

namespace RenneZa.ThirdParty.Api.Busi.MCCS.Request.Base
{
    /// <summary>
    /// MCCS请求基类
    /// </summary>
    public abstract class MCCSReqBase<T> : WdRequestBase<T> where T : WdMCCSResponse
    {
        /// <summary>
        /// token
        /// </summary>
        protected string token;

        /// <summary>
        /// 获取Service名称
        /// </summary>
        /// <returns></returns>
        public override string ServiceName
        {
            // The token passed to the constructor doubles as the service name.
            get { return this.token; }
        }

        /// <summary>
        /// 业务数据
        /// </summary>
        private JObject ask;

        /// <summary>
        /// 业务数据
        /// </summary>
        public JObject Data
        {
            get { return this.ask; }
            set { this.ask = value; }
        }

        protected MCCSReqBase(string token)
        {
            this.token = token;
        }

        /// <summary>
        /// 验证必填字段
        /// </summary>
        public override void Validate()
        {
            base.Validate();

            RequestValidator.ValidateRequired("data", Data);

            var list = this.GetMustExistFieldList();

            // A null or empty list means the subclass requires nothing beyond Data itself.
            if (list == null || list.Count == 0)
                return;

            // Only top-level property names are collected; keys nested inside child objects are
            // not found.
            var existsFieldArray = new List<string>();
            foreach (var JProp in Data.Properties())
            {
                existsFieldArray.Add(JProp.Name);
            }

            foreach (JObject eachJsonObj in list)
            {
                // An entry without FieldName yields null, which matches no property name, so
                // validation throws for it.
                var fieldName = eachJsonObj["FieldName"]?.ToString();
                var fieldTipsMsg = eachJsonObj["TipsMsg"]?.ToString();

                // The match is exact and case-sensitive: a property named "optnbr" does not
                // satisfy "OPTNBR".
                if (existsFieldArray.Contains(fieldName) == false)
                    throw new Exception("缺少字段[ " + fieldName + " ],本字段错误提示内容是：" + fieldTipsMsg);
            }
        }

        /// <summary>
        /// 参数格式化
        /// 每个接口都有自己的参数组装方法
        /// </summary>
        protected override void PrepareParam(IDictionary<string, object> paramters)
        {
            // Data goes into the parameters unchanged; this step checks nothing.
            paramters["ask"] = this.Data;
        }

        protected abstract List<JObject> GetMustExistFieldList();
    }
}
