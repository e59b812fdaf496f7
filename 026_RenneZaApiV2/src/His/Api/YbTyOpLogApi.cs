/*
 * Writes an operation log record through the inherited Insert so that callers neither wait for it
 * nor handle its errors.
 */
using System;
using RenneZa.Api.V2.His.Api.Auto;
using Renneza.Service.Client;
using RenneZa.His.Models.Db;

namespace RenneZa.Api.V2.His.Api
{
    /// <remarks>
    /// 点击右边按钮定义该类代码。
    /// <img alt="" src="ms-appx:///Assets/Images/ybtyoplog_api-z.png" />
    /// </remarks>
    public class YbTyOpLogApi: YbTyOpLogAutoApi
    {
        /// <summary>
        /// 后台执行插入语句
        /// </summary>
        /// <param name="log"></param>
        public async static void AddLogBackgroud(YbTyOpLog log)
        {
            try
            {
                await Insert(log);
            } catch (Exception e)
            {
                // Any exception from Insert is reduced to its message on the console and never
                // reaches the caller. Because the method is async void, it also cannot be awaited.
                Console.WriteLine(e.Message);
            }
        }

    }
}
