/*
 * Describes a request for the service "mebTestServerConnect" that carries one required string,
 * testValue, and returns a BelviVexMEBTestServerConnectResponse.
 */
using System.Collections.Generic;
using RenneZa.His.Models;
using System.Xml.Serialization;
using Newtonsoft.Json;
using RenneZa.ThirdParty.Api.Core;
using RenneZa.ThirdParty.Api.MedicalEleBill.Response;
using RenneZa.ThirdParty.Api.Util;

namespace RenneZa.ThirdParty.Api.MedicalEleBill.Request
{
    /// <summary>
    /// 医疗电子票据服务连接测试请求类
    /// </summary>
    public class BelviVexMEBTestServerConnectRequest : WdRequestBase<BelviVexMEBTestServerConnectResponse>
    {
        /// <summary>
        /// 服务名。
        /// </summary>
        public override string ServiceName { get { return "mebTestServerConnect"; } }

        /// <summary>
        /// The public property uses the lowercase name testValue, which is also the parameter key
        /// and the name reported by validation.
        /// </summary>
        private string _testValue;
        /// <summary>
        /// 测试传值
        /// </summary>
        public string testValue
        {
            get { return _testValue; }
            set { _testValue = value; }
        }

        /// <summary>
        /// 准备参数。
        /// </summary>
        protected override void PrepareParam(IDictionary<string, object> paramters)
        {
            paramters.Add("testValue", testValue);
        }

        /// <summary>
        /// 校验参数
        /// </summary>
        public override void Validate()
        {
            RequestValidator.ValidateRequired("testValue", this.testValue);
        }
    }
}
