using System;
using System.Reflection;

namespace RenneZa.Common.Extension
{
    /// <summary>
    /// 异常扩展
    /// </summary>
    public static class ExceptionExtension
    {
        /// <summary>
        /// The message to show for an exception: wrappers from tasks and reflection calls are
        /// unwrapped to the exception that was thrown.
        /// </summary>
        public static string GetMessage(this Exception ex)
        {
            if (ex == null)
            {
                return null;
            }
            while ((ex is AggregateException || ex is TargetInvocationException) && ex.InnerException != null)
            {
                ex = ex.InnerException;
            }
            return ex.Message;
        }
    }
}
