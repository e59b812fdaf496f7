/*
 * Sends one request to a remote web service's "Process" method and turns the XML reply into a
 * typed response. Execute validates the request, serializes it into a body XML string, and builds
 * a header XML carrying the account, password, xjbm and an MD5 digest of that body. It sends both,
 * logs the exchange, and then either hands back the raw reply text or parses a /root envelope into
 * T. Failures in validation, transport or parsing come back as a response built by
 * createErrorResponse instead of being thrown.
 */
using System;
using System.Xml;
using System.Security.Cryptography;
using Renneza.Service.Client.Network;
using RenneZa.ThirdParty.Api.Util;
using RenneZa.ThirdParty.Api.Core;
using RenneZa.ThirdParty.Api.Busi.ZonePubHealth.Domain;
using RenneZa.ThirdParty.Api.Core.WebServiceDataProvider;

namespace RenneZa.ThirdParty.Api.Busi.ZonePubHealth
{
	/// <summary>
	/// zph客户端-默认实现
	/// </summary>
	public class DefaultWdZPHClient : EltaLiaBase
	{
		private string serverUrl;
		private string account;
		private string password;
		private string xjbm;

		public DefaultWdZPHClient(string serverUrl, string account, string password,string xjbm)
		{
			this.serverUrl = serverUrl;
			this.account=account;
			this.password=password;
            this.xjbm=xjbm;
		}

		/// <summary>
		/// 执行指定api对应的业务方法
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="request"></param>
		/// <returns></returns>
		public override T Execute<T>(IWdRequest<T> request)
		{
			//参数校验
			try{
				// A validation failure returns an error response rather than throwing, so callers
				// check IsError instead of catching.
				request.Validate();
			}catch(WdException e){
				return createErrorResponse<T>(e.ErrorCode,e.ErrorMsg);
			}

			//远程调用
			try{
				Connection deviceConn=new Connection(serverUrl,true);
				MethodCommand mcr=deviceConn.GetMethodCommand ("http://tempuri.org/","Process");
				String body=BuildBodyXml(request);
				// The header's digest is computed over this exact body string, so the body must be
				// built first and sent unchanged.
				mcr[ "pInfoHeader"]=BuildHeadXml(request,body);
				mcr["pInfoMessage"]=body;

				// A null reply leaves strNoneTags null, and LoadXml then throws into the catch
				// below.
				string strNoneTags = mcr.Query()?.ToString();
				T ret = default(T);
				/*记录调试日志*/
                String uuid = UuidHelper.NewUuidString();
                // The shared uuid pairs this request log line with the response line that follows.
                GetLogger().Warn(serverUrl + "，request[" + uuid + "]：" + body);
				 GetLogger().Warn(uuid + "：" + strNoneTags);				
				//解析返回数据结果 
				if (IsDisableParser)
				{
					ret = Activator.CreateInstance<T>();
					ret.ResBody = strNoneTags;
				}
				else
				{
					XmlDocument doc=new XmlDocument();
					doc.LoadXml(strNoneTags);
					XmlNode node_result = doc.SelectSingleNode("/root");
					// The reply is read as
					// <root><result>…</result><description>…</description><data>…</data></root>.
					// Boolean.Parse accepts "true" or "false" in any case and throws on anything
					// else.
					bool bResult=Boolean.Parse(node_result.SelectSingleNode("result").InnerText);
					if (bResult)
					{
						XmlNode node_data = node_result.SelectSingleNode("data");
						// A successful reply without a data element still yields an empty instance
						// that is marked as a success.
						if (node_data != null)
							ret = XmlSerializeManager.XmlDeserialize<T>(node_data.InnerXml, "utf-8");
						else
							ret = Activator.CreateInstance<T>();
						
						WdZPHResponse bResponse = ret as WdZPHResponse;
						if (bResponse != null)
						{
							bResponse.State = true;
							bResponse.Message = node_result.SelectSingleNode("description").InnerText;
						}
					}else{
						// A reported failure is thrown so that the catch below turns its
						// description into the error message.
						throw new Exception(node_result.SelectSingleNode("description").InnerText);
					}
				}
				return ret;
			}catch(Exception e){
				// The "0000" code is not stored by createErrorResponse, so only the message
				// reaches the caller.
				return createErrorResponse<T>("0000",e.Message);
			}
		}


		/// <summary>
		/// 构造完整xml
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="request"></param>
		/// <param name="body"></param>
		/// <returns></returns>
		private String BuildHeadXml<T>(IWdRequest<T> request,String body) where T : WdResponse
		{
			String headXml= XmlSerializeManager.XmlSerialize(
				new HeaderInfo(){
					OperCode=request.ServiceName,
					Account=this.account,
					Password=this.password,
                    Xjbm=this.xjbm,
					Rsa= Renneza.Service.Client.Network.NetUtils.Md5(body,false)
				},true,true,false,"utf-8");
			
			return headXml;
		}
		
		/// <summary>
		/// 构造完整xml
		/// </summary>
		/// <returns></returns>
		private String BuildBodyXml<T>(IWdRequest<T> request) where T : WdResponse
		{
			String bodyXml= XmlSerializeManager.XmlSerialize(request,true,true,false,"utf-8");
			return bodyXml;
		}

		/// <summary>
		/// 构造响应消息
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="errCode"></param>
		/// <param name="errMsg"></param>
		/// <returns></returns>
		protected override T createErrorResponse<T>(string errCode, string errMsg)
		{
			// T needs a public parameterless constructor. Only WdZPHResponse types get the message
			// and State=false; for other types an empty instance is returned.
			T t = Activator.CreateInstance<T> ();
			WdZPHResponse rs = t as WdZPHResponse;
			if (rs != null) {
				rs.Message = errMsg;
                rs.State=false;
			}
			return t;
		}

	}
}
