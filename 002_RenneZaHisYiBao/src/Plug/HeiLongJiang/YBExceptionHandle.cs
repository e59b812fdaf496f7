/*
 * Tracks the outcome of a series of insurance calls for one context. Each breakpoint call either
 * lets the run go on, adding to dicCount, or marks it abnormal through transactionABNormal and
 * resets dicCount to zero. Callers invoke it after each call and check transactionABNormal once at
 * the end.
 */
using System;
using RenneZa.His.YiBao.Exceptions;
using RenneZa.His.YiBao.Interface;

namespace RenneZa.His.YiBao.Plug.HeiLongJiang
{
    public class YBExceptionHandle:YBBase
    {
        public YBExceptionHandle(YBContext context):base(context) {}
        public YBExceptionHandle()
        {

        }
        /// <summary>
        /// 断点执行方法，传 true ：上传未成功继续上传，上传成功(错误类型：<= 0)回滚 
        ///               传 false：上传不成功回滚，上传成功(错误类型：<= 0)继续上传
        /// </summary>
        /// <param name="isContinue">异常处理：<para>-1 成功时继续上传，不成功时回滚</para></param>
        /// <param name="errorCode">错误码</param>
        /// <param name="count">误差</param>
        public bool breakpoint(bool isContinue, String errorCode, int count)
        {
            // The run continues only when success (errorCode "0") meets isContinue true, or
            // failure meets false. For example, isContinue false with "0" marks the run abnormal.
            if ((errorCode.Equals("0") && isContinue) || (!errorCode.Equals("0") && !isContinue))
            {
                dicCount += count;
                return false;
            }
            else
            {
                this.transactionABNormal = true;
                dicCount = 0;
                return true;
            }
        }
        /// <summary>
        /// 最终执行结果②
        /// </summary>

        public CommandResultClass FinalBreakpoint()
        {

            return null;
        }
        /// <summary>
        /// 最终执行结果①
        /// </summary>
        /// <param name="commandResult"></param>
        /// <returns></returns>
        public bool FinalBreakpoint(CommandResultClass commandResult)
        {

            return false;
        }
        /// <summary>
        /// 断点执行方法
        /// </summary>
        /// <param name="exception">异常</param>
        public string breakpoint(YBException exception)
        {
            // A non-null exception marks the run abnormal and returns its YBMessage; null changes
            // nothing.
            if (exception != null)
            {
                this.transactionABNormal = true;
                dicCount = 0;
                return exception.YBMessage;
            }
            else
            {
                dicCount += 0;
                return null;
            }
        }

    }
}
