using System;
using System.Collections.Generic;
using RenneZa.Common;
using RenneZa.ThirdParty.Api.Core;

namespace RenneZa.ThirdParty.Api
{
    /// <summary>
    /// wd请求接口.
    /// </summary>
    /// <typeparam name="T">WdResponse</typeparam>
    public interface IWdRequest<T> : IValidate where T : WdResponse
    {
        /// <summary>
        /// .Net内使用
        /// </summary>
        string ServiceName { get; }

        /// <summary>
        /// Java使用
        /// </summary>
        /// <param name="format"></param>
        /// <returns></returns>
        string GetParam(string format);

        /// <summary>
        /// Values are typed as object, so callers must handle any runtime type, including null.
        /// </summary>
        Dictionary<string,Object> BuildParams();
    }
}
