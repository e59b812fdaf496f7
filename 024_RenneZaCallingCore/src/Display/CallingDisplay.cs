/*
 * A display record that can talk to itself: each call hands this instance to a new CallingRequest,
 * which reads its Ip, Port and QueueId and, for Test, also updates its Status.
 */
using System.Collections.Generic;
using RenneZa.Calling.Core.Model;
using RenneZa.Calling.Core.Service;

namespace RenneZa.Calling.Core.Display
{
    public class CallingDisplay:CallingDisplayInfo,ICallingDisplayManage
    {
        private CallingRequest _service;

        public CallingDisplay()
        {
            _service = new CallingRequest();
        }

        public bool Test()
        {
            return _service.Test(this);
        }

        public bool PushQueue(List<CallingItem> list, CallingItem callingItem)
        {
            return _service.PushQueue(this, list, callingItem);
        }

        public bool PushInfo(CallingSendMsg msg)
        {
            return _service.PushInfo(this, msg);
        }
    }
}
