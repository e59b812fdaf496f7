/*
 * Runs bill-system requests through the native functions in BillAccessHelper, not over a network,
 * for a client that holds one set of login credentials. Execute checks the credentials and the
 * request, opens a session with PAdvConnect, and creates a fresh response. The request's
 * HandleRequest then makes the native call and fills that response, and PDisConnect closes the
 * session in a finally block. Failures come back as responses carrying code "1410" rather than as
 * exceptions.
 */
using System;
using Newtonsoft.Json;
using RenneZa.ThirdParty.Api.Util;
using log4net;
using RenneZa.ThirdParty.Api.Core;
using RenneZa.ThirdParty.Api.Busi.GXFinanceBill.Request;

namespace RenneZa.ThirdParty.Api.Busi.GXFinanceBill
{
        /// <summary>
        /// 广西区妇幼票据客户端
        /// </summary>
        public class DefaultWdGXFBClient : EltaLiaBase
        {
                /// <summary>
                /// user, password and tzh are passed to PAdvConnect on every Execute. A blank value
                /// makes each call fail before any native code runs.
                /// </summary>
                private string user;
                private string password;
                private string tzh;

                public DefaultWdGXFBClient(
                       string user,
                       string password,
                       string tzh)
                {
                        this.user = user;
                        this.password = password;
                        this.tzh = tzh;
                }

                public override T Execute<T>(IWdRequest<T> request)
                {
                        if (string.IsNullOrWhiteSpace(this.user) ||
                          string.IsNullOrWhiteSpace(this.password) ||
                          string.IsNullOrWhiteSpace(this.tzh))
                        {
                                return createErrorResponse<T>("1410", "用户,密码或者通正号不能为空");
                        }
                        try
                        {
                                request.Validate();
                        }
                        catch (WdException e)
                        {
                                return createErrorResponse<T>("1410", e.ErrorMsg);
                        }
                        try
                        {
                                // A return of 0 counts as a failed connection and ends in the
                                // catch below. PDisConnect still runs through the finally block,
                                // as it does on every path that gets past validation.
                                var connected = Busi.GXFinanceBill.Core.BillAccessHelper.PAdvConnect(this.user, this.password, this.tzh);

                                if (connected == 0)
                                {
                                        throw new Exception("连接票据系统失败!");
                                }

                                // param is used only for tracing; the native call reads the
                                // request's own properties inside HandleRequest.
                                var param = request.BuildParams();

                                var response = new T();

                                // A request that does not derive from GXFBRequestBase gets no
                                // native call and is returned as the blank response.
                                if (request is GXFBRequestBase<T>)
                                {
                                        ((GXFBRequestBase<T>)request).HandleRequest(response);
                                }
                                if (!IsDisableTrace && response != null)
                                {
                                        // A native call has no URL, so ReqUrl stays empty and
                                        // ReqBody holds the indented JSON of the parameters. For
                                        // the login request, that JSON shows the password masked.
                                        response.ReqUrl = "";
                                        response.ReqBody = JsonConvert.SerializeObject(param, Formatting.Indented);
                                        if (response.IsError)
                                        {
                                                GetLogger().Warn(response.ReqUrl + "错误信息:" + response.ReqBody);
                                        }
                                }
                                return response;
                        }
                        catch (Exception exception)
                        {
                                return createErrorResponse<T>("1410", exception.Message);
                        }
                        finally
                        {
                                Busi.GXFinanceBill.Core.BillAccessHelper.PDisConnect();
                        }

                }

                /// <summary>
                /// Only WdGXFBResponse types receive the code and message, in ResultCode and
                /// Message; any other T is returned blank.
                /// </summary>
                protected override T createErrorResponse<T>(string errCode, string errMsg)
                {
                        var result = new T();

                        var gxeh = result as WdGXFBResponse;
                        if (gxeh != null)
                        {
                                gxeh.ResultCode = errCode;
                                gxeh.Message = errMsg;
                        }

                        return result;
                }
        }
}
