/*
 * Adds no state or message; it only gives callers a distinct exception type to catch.
 */
using System;

namespace BribeFen.TDataWork
{
    /// <summary>
    /// <para>任务取消异常</para>
    /// </summary>
    public class TTaskCancelException : Exception
    {
        public TTaskCancelException() : base()
        {

        }
    }
}
