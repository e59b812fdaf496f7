/*
 * Sends a typed request to a web service and returns a typed response without ever throwing to the
 * caller. Execute validates the request, opens a Connection to serverUrl, calls the request's
 * ServiceName with method "Query", copies the request parameters plus orgCode onto the command,
 * and turns the result into JSON. Base class flags decide whether that JSON is parsed into T or
 * kept raw in ResBody, and whether the URL and body are recorded. Every failure goes through
 * createErrorResponse.
 */
using System;
using System.Collections.Generic;
using RenneZa.ThirdParty.Api.Core;
using RenneZa.ThirdParty.Api.Core.WebServiceDataProvider;

namespace RenneZa.ThirdParty.Api.Busi.HLJeHID
{
    public class DefaultWdHLJeHIDClient : EltaLiaBase
    {
        private string serverUrl;
        private string orgCode;

        public DefaultWdHLJeHIDClient(string serverUrl, string orgCode)
        {
            this.serverUrl = serverUrl;
            this.orgCode = orgCode;
        }


        public override T Execute<T>(IWdRequest<T> request)
        {
            try
            {
                request.Validate();
            }
            catch (WdException e)
            {
               // A failed validation returns early with its own code and message, so no connection
               // is opened.
               return createErrorResponse<T>(e.ErrorCode, e.ErrorMsg);
            }

            try
            {
                Connection conn = new Connection(serverUrl, true);
                MethodCommand cmd = conn.GetMethodCommand(request.ServiceName, "Query");
                Dictionary<string,object> parms = request.BuildParams();
                // Dictionary.Add throws if the request already supplied an "orgCode" key; the
                // outer catch then turns that into code "999999".
                parms.Add("orgCode", orgCode);
                foreach (KeyValuePair<string, object> item in parms)
                {
                    cmd[item.Key] = item.Value;
                }
                Object res = JsonNewtonsoft.ToJSON(cmd.Query());
                T ret = default(T);
                if (IsDisableParser)
                {
                    ret = new T();
                    ret.ResBody = res.ToString();
                }
                else
                {
                    ret = JsonNewtonsoft.FromJSON<T>(res.ToString());
                }
                if (!IsDisableTrace && ret != null)
                {
                    ret.ReqUrl = serverUrl;
                    ret.ReqBody = res.ToString();
                    if (ret.IsError)
                    {
                        GetLogger().Warn(ret.ReqUrl + "：" + ret.ReqBody);
                    }
                }
                return ret;
            }
            catch (Exception e)
            {
                // Any failure while connecting, querying or parsing becomes an error response
                // carrying code "999999" and the exception's message.
                return createErrorResponse<T>("999999", e.Message);
            }
        }

        protected override T createErrorResponse<T>(string errCode, string errMsg)
        {
            T ret = new T();
            // Only a T derived from WdHLJeHIDResponse receives the code and message; any other T
            // comes back empty. Because "999999" is not "000", IsError is true for these
            // responses.
            WdHLJeHIDResponse rsp = ret as WdHLJeHIDResponse;
            if (rsp != null)
            {
                rsp.Message = errMsg;
                rsp.ResultCode = errCode;
            }
            return ret;
        }
    }
}
