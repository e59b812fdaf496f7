/*
 * Keeps one shared queue list and a set of displays, and sends every queue change to all displays.
 * SetDisplays must be called first. PushQueue stores the list, and Call and FinishCall re-send
 * that stored list with an item marked as the current call. Failures on one display are caught, so
 * an unreachable display does not stop the others from being updated.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Linq;
using System.Threading.Tasks;
using RenneZa.Calling.Core.Display;
using RenneZa.Calling.Core.Model;
using RenneZa.Common.Tcp;

namespace RenneZa.Calling.Core.Manage
{
    public class CallingManage:ICallingManage
    {
        private List<CallingItem> _list;
        private List<CallingDisplay> _displays;

        /// <summary>
        /// The list is stored even when it is null or empty, and false is returned for those.
        /// Otherwise each display is probed with Test, which also sets its Status. The result is
        /// true when at least one display answered with code 200; for example, three displays with
        /// one reachable gives true.
        /// </summary>
        public bool SetDisplays(List<CallingDisplay> displays)
        {
            _displays = displays;

            if (displays == null || !displays.Any())
            {
                return false;
            }

            int validCount = 0;
            foreach (var r in displays)
            {
                try
                {
                    if (r.Test())
                    {
                        validCount++;
                    }
                }
                catch (Exception e)
                {
                    
                }
            }
            return validCount > 0;
        }

        public List<CallingDisplay> ListDisplays()
        {
            return _displays;
        }

        public bool PushQueue(List<CallingItem> list)
        {
            _list = list;
            return this.PushAndCall(this._list, null);
        }

        public List<CallingItem> ListQueue()
        {
            return _list;
        }

        public bool Call(CallingItem item)
        {
            return this.PushAndCall(this._list, item);
        }

        public bool FinishCall(CallingItem item,CallingItem callNext)
        {
            return this.PushAndCall(this._list, callNext);

        }

        public bool ReCall(CallingItem item)
        {
            return false;
        }

        /// <summary>
        /// Sends an information line to every display; true when at least one answered.
        /// </summary>
        public Task<bool> ConnectedInformation(CallingSendMsg msg)
        {
            // The loop sees whatever _displays holds when the task runs. With no displays set, it
            // returns false.
            return Task.Run(() =>
            {
                int sent = 0;
                foreach (var display in _displays ?? new List<CallingDisplay>())
                {
                    try
                    {
                        if (display.PushInfo(msg))
                            sent++;
                    }
                    catch (Exception e)
                    {
                    }
                }
                return sent > 0;
            });
        }

        /// <summary>
        /// Returns true only when every display accepted the push. A false reply or an exception
        /// from one display makes the result false, but the loop still tries the rest. If
        /// SetDisplays was never called, iterating the null list throws and the outer catch returns
        /// false. An empty display list gives true.
        /// </summary>
        private bool PushAndCall(List<CallingItem> list ,CallingItem callingItem)
        {
            bool allPushed = true;
            try
            {
                foreach (var display in _displays)
                {
                    try
                    {
                        if (!display.PushQueue(this._list, callingItem))
                        {
                            allPushed = false;
                        }
                    }
                    catch (Exception)
                    {
                        allPushed = false;
                    }
                }
            }
            catch (Exception e)
            {
                return false;
            }
            return allPushed;
        }
    }
}
