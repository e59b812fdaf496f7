/*
 * Keeps a shared static token current: if the feature is enabled and no token is cached or it
 * expires within sixty seconds, it requests a new one and records its expiry.
 */
using System;
using System.Collections.Generic;
using BribeFen;
using RenneZa.Common;
using Newtonsoft.Json;
using RenneZa.Common.Util;
using System.Threading.Tasks;
using Renneza.Service.Client;

namespace RenneZa.ThirdParty.Interface.IntelligentAssistant
{
    public partial class IFlytekPlug
    {
        private static async Task IsTokenUse()
        {
            if (!IsUse)
                return;
            // The cached token is reused until sixty seconds before its computed expiry.
            if (tokenObj != null && !(DateTime.Now.AddSeconds(60d) > tokenExpiresTime))
                return;
            Dictionary<string, object> param = new Dictionary<string, object>
            {
                { "token_param_1", "token_param_value_1" },
                { "token_param_2", Uri.EscapeDataString(client_id) },
                { "token_param_3", Uri.EscapeDataString(client_secret) }
            };
            // The expiry is counted from before the request. For example, with ExpiresIn 7200 and
            // a start at 10:00:00, the expiry is 12:00:00.
            tokenExpiresTime = DateTime.Now;
            ServiceRequestV2 request = ServiceRequestV2.Get("token_request_path");
            request.Args(param);
            ResponseEntityV2 response = await request.RequestAsync(strUrl, false, 7);
            tokenObj = JsonConvert.DeserializeObject<IFlytekToken>(response.Data?.ToString());
            // With a zero lifetime the expiry stays at the request start, so the next call fetches
            // again.
            tokenExpiresTime = tokenExpiresTime.AddSeconds(NumberUtil.ToInt(tokenObj.ExpiresIn, 0));
        }
    }
}
