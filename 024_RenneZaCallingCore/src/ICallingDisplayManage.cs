/*
 * Contract for a display manager that can be tested and sent a queue list with one item.
 */
using System.Collections.Generic;
using RenneZa.Calling.Core.Model;

namespace RenneZa.Calling.Core
{
    public interface ICallingDisplayManage
    {
        bool Test();
        bool PushQueue(List<CallingItem> list, CallingItem callingItem);
    }
}
