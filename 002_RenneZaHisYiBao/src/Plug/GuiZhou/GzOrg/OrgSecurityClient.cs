/*
 * Sends an online encrypted card read as XML over HTTP and declares the JSON-mapped result types
 * and exception types around it. OnlineEncry first turns the request object into XML, then calls
 * RequestJylsh to get a fresh serial number and verification code (transaction 2206). It then
 * wraps the payload in an envelope for transaction 5101 and posts it. Both requests build their
 * envelope with LoadXmls and send it through Http. Http returns only the text content of the reply
 * XML, which the serial number step parses again as XML.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Xml;
using Newtonsoft.Json;
using RenneZa.His.YiBao.Model;

namespace RenneZa.His.YiBao.Plug.GuiZhou.GzOrg
{
    /// <summary>
    /// 验证结果类型
    /// </summary>
    public class VerificationResult
    {
        /// <summary>
        /// 是否验证成功
        /// </summary>
        [JsonProperty("isok")]
        public string IsValid { get; set; }

        /// <summary>
        /// 身份证号码
        /// </summary>
        [JsonProperty("aac147")]
        public string IdNumber { get; set; }

        /// <summary>
        /// 请求返回原串
        /// </summary>
        public string RawResponse { get; set; }
    }

    /// <summary>
    /// 卡认证后返回结果类型
    /// </summary>
    public class CardAuthResult
    {
        /// <summary>
        /// 返回的医保出参密钥
        /// </summary>
        [JsonProperty("inst")]
        public string SecretKey { get; set; }

        /// <summary>
        /// 返回的医保卡状态
        /// 1.正常 2.挂失 3.损坏 4.锁定状态 5.预报废'
        /// </summary>
        [JsonProperty("aaz502")]
        public string CardStatus { get; set; }

        /// <summary>
        /// 返回的医保卡密码状态
        /// 1初始化 2已修改
        /// </summary>
        [JsonProperty("yac195")]
        public string PasswordStatus { get; set; }
    }

    public class InitializationException : Exception
    {
        public InitializationException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }

    public class CryptoException : Exception
    {
        public CryptoException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }

    public class InvalidKeyException : Exception
    {
        public InvalidKeyException(string message)
            : base(message)
        {
        }
    }

    /// <summary>
    /// Carries a return code next to the message; the code is set once in the constructor and can
    /// only be read afterwards.
    /// </summary>
    public class ResponseException : Exception
    {
        private readonly string _code;

        /// <summary>
        /// 获取系统级的返回编码
        /// </summary>
        public string Code
        {
            get { return _code; }
        }

        public ResponseException(string message, string code)
            : base(message)
        {
            _code = code;
        }
    }
    /// <summary>
    /// 专门为信息科读卡使用
    /// </summary>
    public class OnlineEncryptionReadCard
    {
        /// <summary>
        /// 在线加密读卡
        /// </summary>
        public static string OnlineEncry(string url, OnlineEncryCard onlineEncry)
        {
            // The object is serialized to JSON and then converted to XML under the root element
            // online_encry, so each serialized property becomes a child element of it.
            XmlDocument xd = JsonConvert.DeserializeXmlNode(JsonConvert.SerializeObject(onlineEncry), "online_encry");
            // Every encrypted read first gets its own serial pair; index 0 holds jylsh and index 1
            // holds jyyzm, in the order RequestJylsh builds the list.
            List<string> lsh = RequestJylsh(url);
            var s = LoadXmls("5101", lsh[0], lsh[1], "card.online.encry", xd.InnerXml);
            try
            {
                // Any failure here, including a network error or a reply that is not XML, is
                // written to the console and replaced by a generic exception that does not carry
                // the original.
                return Http(url, s);
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                throw new Exception("网络未知错误，解析失败");
            }
        }

        private static List<string> RequestJylsh(string url)
        {
            // No serial number or verification code exists yet, so both fields and the data
            // element are sent empty.
            string data = LoadXmls("2206", "", "", "public.jylsh.create");

            string result;
            try
            {
                result = Http(url, data);
            }
            catch (Exception)
            {
                throw new Exception("交易流水申请网络错误！");
            }
            XmlDocument xd = null;
            try
            {
                xd = new XmlDocument();
                // Http has already reduced the reply to its text content, so that text must itself
                // be a complete XML document.
                xd.LoadXml(result);
            }
            catch (Exception)
            {
                throw new Exception("返回xml格式解析错误！");
            }

            XmlNodeList lss = xd.GetElementsByTagName("jylsh");
            XmlNodeList yzms = xd.GetElementsByTagName("jyyzm");
            // Exactly one jylsh and one jyyzm element are required; a missing or repeated element
            // is rejected.
            if (lss.Count != 1 || yzms.Count != 1)
            {
                throw new Exception("交易流水数据格式错误！");
            }
            string jylsh = lss[0].InnerText;
            string jyyzm = yzms[0].InnerText;

            return new List<string> { jylsh, jyyzm };
        }

        /// <summary>
        /// Builds the envelope by plain concatenation, so data is inserted as raw XML. For example,
        /// the serial number request produces
        /// &lt;public.jylsh.create&gt;&lt;jylsh&gt;&lt;/jylsh&gt;&lt;jyyzm&gt;&lt;/jyyzm&gt;&lt;jybh&gt;2206&lt;/jybh&gt;&lt;function&gt;public.jylsh.create&lt;/function&gt;&lt;data&gt;&lt;/data&gt;&lt;/public.jylsh.create&gt;.
        /// </summary>
        private static string LoadXmls(string jybh, string jylsh, string jyyzm, string function, string data = "")
        {
            var builder = new StringBuilder();

            builder.Append("<" + function + ">");
            builder.Append("<jylsh>" + jylsh + "</jylsh>");
            builder.Append("<jyyzm>" + jyyzm + "</jyyzm>");
            builder.Append("<jybh>" + jybh + "</jybh>");
            builder.Append("<function>" + function + "</function>");
            builder.Append("<data>" + data + "</data>");
            builder.Append("</" + function + ">");

            return builder.ToString();
        }

        /// <summary>
        /// A null or empty method falls back to POST, and a null or empty content type falls back
        /// to text/HTML with UTF-8; header keys and values are added through ToString.
        /// </summary>
        private static string Http(string url, string data, string method = "POST", string contenttype = "text/HTML;charset=UTF-8", Hashtable header = null)
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
            request.Method = string.IsNullOrEmpty(method) ? "POST" : method; //设置方法post
            request.ContentType = string.IsNullOrEmpty(contenttype) ? "text/HTML;charset=UTF-8" : contenttype; //设置类型

            if (header != null) //添加http header
            {
                foreach (var VARIABLE in header.Keys)
                {
                    request.Headers.Add(VARIABLE.ToString(), header[VARIABLE].ToString());
                }
            }

            var writeData = Encoding.UTF8.GetBytes(data); //用byte写数据、
            // The length is the UTF-8 byte count, not the character count, so a Chinese character
            // counts as three bytes.
            request.ContentLength = writeData.Length;  //设置长度

            Stream stream = request.GetRequestStream(); //写流 
            stream.Write(writeData, 0, writeData.Length);

            using (StreamReader sr = new StreamReader(request.GetResponse().GetResponseStream(), Encoding.GetEncoding("UTF-8")))
            {
                string str = sr.ReadToEnd(); //读返回值
                XmlDocument result = new XmlDocument();
                result.LoadXml(str);
                // Returns only the concatenated text of all nodes, without tags; a reply that is
                // not well-formed XML throws from LoadXml.
                return result.InnerText;
            }
        }
    }
}
