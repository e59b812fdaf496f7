/*
 * Carries a query result as a string-to-string field map alongside returned data of any runtime
 * type.
 */
using System;
using System.Collections.Generic;
using RenneZa.Api.V2;

namespace RenneZa.His.YiBao.Model
{
    public class YBUniversalQueryResult:YBObject
    {
        /// <summary>
        /// 返回结构
        /// </summary>
        public Dictionary<string, string> ShowFields { get; set; }

        /// <summary>
        /// 返回数据
        /// </summary>
        public Object DataList { get; set; }
    }
}
