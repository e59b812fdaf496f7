/*
 * Contract for managing displays and a queue of items, with call, finish and re-call operations
 * that each return a success flag.
 */
using System.Collections.Generic;
using RenneZa.Calling.Core.Display;
using RenneZa.Calling.Core.Model;

namespace RenneZa.Calling.Core
{
    public interface ICallingManage
    {
        bool SetDisplays(List<CallingDisplay> displays);
        List<CallingDisplay> ListDisplays();

        bool PushQueue(List<CallingItem> list);
        List<CallingItem> ListQueue();

        bool Call(CallingItem item);

        /// <summary>
        /// Takes the finished item together with the item to call next.
        /// </summary>
        bool FinishCall(CallingItem item, CallingItem callNext);

        bool ReCall(CallingItem item);
    }
}
