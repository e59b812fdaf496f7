/*
 * Client side of the display protocol. Each public call builds a CallingRequestBody with a service
 * id and sends it as JSON to the display's Ip and Port over a new TCP connection. A reply whose
 * Code is 200 counts as success.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using RenneZa.Calling.Core.Display;
using RenneZa.Calling.Core.Model;
using RenneZa.Common.Tcp;

namespace RenneZa.Calling.Core.Service
{
    public class CallingRequest:ICallingRequestService
    {
        /// <summary>
        /// Opens, uses and stops one connection per call. A reply that fails to parse, or that
        /// deserializes to null, becomes Code -1. Errors from Start or SendSync are not caught here
        /// and reach the caller.
        /// </summary>
        public CallingResponseEntity Request(CallingDisplay display, CallingRequestBody body)
        {
            WdTcpClientUtil util = new WdTcpClientUtil(display.Ip,display.Port);
            util.Start(false);
            string res = util.SendSync(JsonConvert.SerializeObject(body));
            try
            {
                return JsonConvert.DeserializeObject<CallingResponseEntity>(res) ?? new CallingResponseEntity() {Code = -1, Message = "响应数据出错！"};
            }
            catch (Exception e)
            {
                return new CallingResponseEntity() {Code = -1, Message = "响应数据出错！",Exception = e};
            }
            finally
            {
                util.Stop();
            }
           
        }
        /// <summary>
        /// Status is cleared to 0 before the request, so a thrown connection error leaves it at 0.
        /// A 200 reply sets it to 1, and any other code is stored as is, for example -1 for an
        /// unreadable reply.
        /// </summary>
        public bool Test(CallingDisplay display)
        {
            display.Status = 0;
            var res = this.Request(display, new CallingRequestBody() {ServiceId = (int)CallingServices.TEST});
            var ret = res.Code == 200;
            if (ret)
            {
                display.Status = 1;
                return ret;
            }

            display.Status = res.Code;
            return ret;
        }
        /// <summary>
        /// Sends the whole list plus the current item, tagged with the display's own QueueId.
        /// </summary>
        public bool PushQueue(CallingDisplay display, List<CallingItem> list, CallingItem callingItem)
        {
            var res =
                this.Request(display, new CallingRequestBody()
                {
                    QueueId = display.QueueId, ServiceId = (int)CallingServices.PUSH_QUEUE, Items = list,
                    CallItem = callingItem
                });
            return res.Code == 200;
        }
        public bool PushInfo(CallingDisplay display, CallingSendMsg msg)
        {
            var res = this.Request(display, new CallingRequestBody()
            {
                QueueId = display.QueueId, ServiceId = (int)CallingServices.PUSH_INFO, Msg = msg
            });
            return res.Code == 200;
        }
    }
}
