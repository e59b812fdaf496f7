/*
 * Holds the electronic-invoice service's connection settings and login token in static fields, and
 * wraps its login, issue, cancel and query calls. InitParam must run first to decrypt and store
 * the settings, then LoginToken or LoginStatus to obtain a token. Each business call builds a
 * request through CreateBwRequest, adds its data, signs it with BwSign and sends it to RequestUrl.
 * Issuing and cancelling then poll Query until the invoice leaves the waiting state or the
 * attempts run out. Because all state is static, every caller in the process shares one
 * configuration and one token.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using RenneZa.Common.Util;
using Renneza.Service.Client;
using RenneZa.His.Models.Model.Third.EleInvoice.GzBw.Req;
using RenneZa.His.Models.Model.Third.EleInvoice.GzBw.Res;
using Newtonsoft.Json;
using RenneZa.His.Common;

namespace RenneZa.ThirdParty.Api.Busi.EleInvoice.Bw
{
    /// <summary>
    /// 博微电子发票请求参数
    /// </summary>
    public class BwEleInvoiceRequest : ServiceRequestV2
    {
        /// <summary>
        /// 请求地址
        /// </summary>
        public static string RequestUrl = string.Empty;
        /// <summary>
        /// 登录账号
        /// </summary>
        public static string UserName = String.Empty;
        /// <summary>
        /// 登录密码
        /// </summary>
        public static string UserPassword = string.Empty;
        /// <summary>
        /// 认证ID
        /// </summary>
        public static string ClientId = string.Empty;
        /// <summary>
        /// 认证密钥
        /// </summary>
        public static string ClientSecret = string.Empty;
        /// <summary>
        /// 接口版本
        /// </summary>
        public static string Version = string.Empty;
        /// <summary>
        /// 纳税人名称
        /// </summary>
        public static string TaxpayerName = string.Empty;
        /// <summary>
        /// 纳税人识别号
        /// </summary>
        public static string TIN = string.Empty;

        /// <summary>
        /// 博威Token
        /// </summary>
        public static string BwToken = string.Empty;
        /// <summary>
        /// Token过期时间
        /// </summary>
        private static DateTime ExpiresTime = DateTime.Now;

        /// <summary>
        /// 初始化请求参数
        /// </summary>
        /// <param name="invoiceInfo">电子发票串</param>
        /// <param name="hospitalTIN">纳税人识别号</param>
        /// <param name="hospitalName">纳税人名称</param>
        public static void InitParam(string invoiceInfo, string hospitalName, string hospitalTIN)
        {
            // These locals shadow the static fields of the same names. The finally block copies
            // them over whether or not parsing succeeded.
            var RequestUrl = "";
            var UserName = "";
            var UserPassword = "";
            var ClientId = "";
            var ClientSecret = "";
            var Version = "";
            try
            {
                // The decrypted text must hold at least six '|'-separated fields: URL, user name,
                // password, client id, client secret and version. With only three fields, param[3]
                // throws and the caught exception becomes a generic configuration error. The
                // finally block still stores the URL, user and password, and the other three
                // become empty strings.
                string source = DeEncryption.DecodeDES(invoiceInfo, "DES_KEY_PLACEHOLDER");
                var param = source.Split('|');
                RequestUrl = param[0];
                UserName = param[1];
                UserPassword = param[2];
                ClientId = param[3];
                ClientSecret = param[4];
                Version = param[5];
            }
            catch (Exception e)
            {
                throw new Exception("电子发票连接串错误！请联系实施人员配置通用参数！");
            }
            finally
            {
                BwEleInvoiceRequest.RequestUrl = RequestUrl;
                BwEleInvoiceRequest.UserName = UserName;
                BwEleInvoiceRequest.UserPassword = UserPassword;
                BwEleInvoiceRequest.ClientId = ClientId;
                BwEleInvoiceRequest.ClientSecret = ClientSecret;
                BwEleInvoiceRequest.Version = Version;
                // Taxpayer name and TIN are stored even when parsing fails.
                BwEleInvoiceRequest.TaxpayerName = hospitalName;
                BwEleInvoiceRequest.TIN = hospitalTIN;
            }
        }

        /// <summary>
        /// Token获取
        /// </summary>
        public static void LoginToken()
        {
            //登录接口固定配置
            BwEleInvoiceRequest task = new BwEleInvoiceRequest();
            // The login call carries the client secret, the user name and the SHA-1 of the
            // password, and is sent without a sign argument.
            task.Api("").Json()
                .Arg("method", "login")
                .Arg("sign_type", "password")
                .Arg("client_id", ClientId)
                .Arg("version", Version)
                .Arg("timestamp",DateTimeUtil.DateTimeToLongTimeStamp(null))
                .Add("client_secret", ClientSecret, false)
                .Add("username", UserName, false)
                .Add("password", Sha1Util.Sha1(UserPassword, false), false);
            var res = task.Request(RequestUrl, false).ResponseEntity.One<BwLoginTokenResponse>("datas", true);
            BwEleInvoiceRequest.BwToken = res.Token;
            // The token counts as expired 60 seconds before the server's lifetime ends. With
            // Expires of 7200, ExpiresTime becomes now plus 7140 seconds.
            ExpiresTime = DateTime.Now.AddSeconds(res.Expires - 60);
        }

        /// <summary>
        /// 登录状态校验是否需要重新登录
        /// </summary>
        public static bool LoginStatus()
        {
            // ExpiresTime starts at the moment the type was initialized, so the first check after
            // that logs in. Every path that does not throw returns true.
            if (ExpiresTime < DateTime.Now)
            {
                LoginToken();
            }
            return true;
        }

        /// <summary>
        /// 开具发票接口
        /// </summary>
        /// <param name="requestData">发票请求参数</param>
        /// <returns>发票请求响应参数</returns>
        public static BwInvoicingResponse Invoicing(BwInvoicingRequest requestData)
        {
            // This needs a non-empty token. The sign must be computed after all data is added,
            // because it covers both the query arguments and the data.
            BwEleInvoiceRequest invoicingRequest = CreateBwRequest(EleicinvoiceActionType.Invoicing);//新建开票请求对象
            invoicingRequest.AddDataValues(requestData);
            invoicingRequest.Arg("sign", BwSign(invoicingRequest));
            // Only serial_no is read from the issue reply. The invoice result itself comes from
            // polling.
            string serialNo = invoicingRequest.Request(RequestUrl).ResponseEntity.One<string>("serial_no", true);

            //查询发票是否开具完成
            int i = 0;
            BwInvoicingResponse bwInvoicingResponse;
            // Polls every 2.5 seconds for up to six queries, with i running from 0 to 5, and stops
            // at the first status other than Waiting. If all six are still Waiting, the last
            // waiting response is returned.
            do
            {
                System.Threading.Thread.Sleep(2500);
                bwInvoicingResponse = Query("", serialNo);
                if (EleicinvoiceStatus.Success.Equals(bwInvoicingResponse.Status) || !EleicinvoiceStatus.Waiting.Equals(bwInvoicingResponse.Status))
                {
                    break;
                }
                ++i;
            } while (i <= 5);
            return bwInvoicingResponse;
        }


        /// <summary>
        /// 冲红作废接口
        /// </summary>
        /// <param name="invoiceNo">发票号</param>
        /// <returns>结果报文</returns>
        public static BwInvoicingResponse InvoicingUndo(string invoiceNo)
        {
            string serialNo = Guid.NewGuid().ToString().Replace("-", "");
            // The snowflake id is the value actually used. It is sent as taxReasonCode and later
            // passed to Query as the order number.
            serialNo = SnowflakeTool.NextId().ToString();

            string method = EleicinvoiceActionType.InvoicingCancel;
            BwEleInvoiceRequest cancelRequest = CreateBwRequest(method);
            cancelRequest.Add("invoice_no", invoiceNo, false);
            // out_request_no carries the taxpayer identification number.
            cancelRequest.Add("out_request_no", TIN, false);
            cancelRequest.Add("taxReasonCode", serialNo, false);
            cancelRequest.Add("method", method, false);
            cancelRequest.Arg("sign", BwSign(cancelRequest));
            var res = cancelRequest.Request(RequestUrl);

            //查询发票是否冲红完成
            int i = 0;
            BwInvoicingResponse bwInvoicingResponse;
            // Polls every 3 seconds for up to eleven queries, with the same stop rule as
            // Invoicing.
            do
            {
                System.Threading.Thread.Sleep(3000);
                bwInvoicingResponse = Query(serialNo, "");
                if (EleicinvoiceStatus.Success.Equals(bwInvoicingResponse.Status) || !EleicinvoiceStatus.Waiting.Equals(bwInvoicingResponse.Status))
                {
                    break;
                }
                ++i;
            } while (i <= 10);
            return bwInvoicingResponse;
        }

        /// <summary>
        /// 查询发票接口
        /// </summary>
        /// <param name="orderNo">订单号</param>
        /// <param name="serialNo">流水号</param>
        /// <returns>查询结果</returns>
        public static BwInvoicingResponse Query(string orderNo, string serialNo = "")
        {
            BwQueryRequest invoicing = new BwQueryRequest();
            invoicing.TaxNo = BwEleInvoiceRequest.TIN;//发票归属主体
            // Each filter is set only when its argument is non-empty. With both empty, only TaxNo
            // limits the query.
            if (!string.IsNullOrEmpty(serialNo))
            {
                invoicing.SerialNos = new List<string>() { serialNo };
            }
            if (!string.IsNullOrEmpty(orderNo))
            {
                invoicing.OrderNos = new List<string>() { orderNo };
            }
            //默认值
            invoicing.DetailMark = "1";
            //sdk
            BwEleInvoiceRequest sdk = CreateBwRequest(EleicinvoiceActionType.Query);
            sdk.AddDataValues(invoicing);
            sdk.Arg("sign", BwSign(sdk));
            // Only the first entry of datas is returned. A null or empty list raises an exception.
            var response = sdk.Request(RequestUrl).ResponseEntity.List<BwInvoicingResponse>("datas", true);
            if (response != null && response.Count > 0)
            {
                return response[0];
            }
            else
            {
                throw new Exception("查询发票响应数据异常");
            }
        }

        /// <summary>
        /// 博微发票签名
        /// </summary>
        /// <param name="request">签名前请求对象</param>
        /// <returns>签名后加密字符</returns>
        private static string BwSign(BwEleInvoiceRequest request)
        {
            // The sign input is ClientSecret, the sorted name-value pairs of the query arguments,
            // the JSON of the data and ClientSecret again, hashed with Md5Util.WdMd5. Because
            // BwParamSrc skips "sign", a request that already carries a sign yields the same
            // input.
            string parm = BwParamSortUtil.BwParamSrc(request.QueryParams);
            string data = JsonConvert.SerializeObject(request.Data);
            string sign = ClientSecret + parm + data + ClientSecret;
            return Md5Util.WdMd5(sign);
        }

        /// <summary>
        /// 创建请求参数
        /// </summary>
        /// <param name="method">方法</param>
        /// <returns>基础请求对象</returns>
        private static BwEleInvoiceRequest CreateBwRequest(string method)
        {
            // Only emptiness is checked here. An expired token is refreshed only through
            // LoginStatus.
            if (string.IsNullOrWhiteSpace(BwToken))
            {
                throw new Exception("请先调用登录接口");
            }
            BwEleInvoiceRequest task = new BwEleInvoiceRequest();
            // Every request gets the same fixed nonce, while request_no is a new GUID written as
            // 32 hex digits without hyphens.
            task.Api("").Json()
               .Arg("method", method)
               .Arg("client_id", ClientId)
               .Arg("token", BwToken)
               .Arg("timestamp", DateTimeUtil.DateTimeToLongTimeStamp(null))
               .Arg("format", "json")
               .Arg("version", Version)
               .Arg("nonce", "ad0f3ae9-8f70-4a2f-9518-e77b3b329b15")
               .Arg("request_no", Guid.NewGuid().ToString().Replace("-", ""));
            return task;
        }
    }
}
