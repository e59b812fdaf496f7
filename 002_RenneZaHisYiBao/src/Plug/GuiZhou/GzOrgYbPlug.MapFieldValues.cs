/*
 * Helpers for the Guizhou medical-insurance plug-in, grouped in a nested cache class. Two methods
 * read a money value from a dynamic record's Fee or Amount member. Four mapping methods add a
 * readable companion entry for each coded field in a dynamic dictionary by looking the field up in
 * the shared FieldValueMap. A formatter joins a record's code and name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using RenneZa.His.YiBao.Interface;
using RenneZa.Common.Util;
using RenneZa.His.Models;
using log4net;
using BribeFen.TDataDriver;
using RenneZa.Api.V2.Common;

namespace RenneZa.His.YiBao.Plug.GuiZhou
{
    /// <summary>
    /// 贵州医保插件
    /// </summary>
    public partial class GzOrgYbPlug : YBBase
    {
        private sealed partial class DelegateCache
        {

            /// <summary>
            /// Reads the record's Fee member and passes it through NumberUtil.ToDecimal, then
            /// Convert.ToDecimal. The record must expose Fee, or the dynamic call fails at run
            /// time.
            /// </summary>
            internal decimal ConvertToDecimal2(dynamic d)
            {
                return Convert.ToDecimal(RenneZa.Common.Util.NumberUtil.ToDecimal(d.Fee));
            }


            internal decimal KeepDecimal(decimal d)
            {
                return d;
            }


            internal void MapFieldValues(dynamic f)
            {
                // The record must be a string-keyed dictionary at run time, such as an
                // ExpandoObject, or this cast throws.
                dynamic dynamic = (IDictionary<string, dynamic>)f;
                // ToList takes a snapshot, so adding the _CN entries inside the loop does not
                // change the collection being enumerated.
                foreach (KeyValuePair<string, object> keyValuePair in ((IDictionary<string, dynamic>)dynamic).ToList())
                {
                    // Lookup uses the lower-cased key, but the new entry keeps the original
                    // casing. For example, "Psn_Type" is looked up as "psn_type" and writes
                    // "Psn_Type_CN", replacing any existing value. A null value is passed on as
                    // null.
                    if (GzOrgYbPlug.FieldValueMap.ContainsKey(keyValuePair.Key.ToLower()))
                        dynamic[keyValuePair.Key + "_CN"] = GetFieldValueByKey(keyValuePair.Key.ToLower(), keyValuePair.Value?.ToString());
                }
            }


            internal void MapReturnFieldValues(dynamic f)
            {
                dynamic dynamic = (IDictionary<string, dynamic>)f;
                foreach (KeyValuePair<string, object> keyValuePair in ((IDictionary<string, dynamic>)dynamic).ToList())
                {
                    if (GzOrgYbPlug.FieldValueMap.ContainsKey(keyValuePair.Key.ToLower()))
                        dynamic[keyValuePair.Key + "_CN"] = GetFieldValueByKey(keyValuePair.Key.ToLower(), keyValuePair.Value?.ToString());
                }
            }

            internal void MapInputFieldValues(dynamic f)
            {
                dynamic dynamic = (IDictionary<string, dynamic>)f;
                foreach (KeyValuePair<string, object> keyValuePair in ((IDictionary<string, dynamic>)dynamic).ToList())
                {
                    if (GzOrgYbPlug.FieldValueMap.ContainsKey(keyValuePair.Key.ToLower()))
                        dynamic[keyValuePair.Key + "_CN"] = GetFieldValueByKey(keyValuePair.Key.ToLower(), keyValuePair.Value?.ToString());
                }
            }


            internal void MapOutputFieldValues(dynamic f)
            {
                dynamic dynamic = (IDictionary<string, dynamic>)f;
                foreach (KeyValuePair<string, object> keyValuePair in ((IDictionary<string, dynamic>)dynamic).ToList())
                {
                    if (GzOrgYbPlug.FieldValueMap.ContainsKey(keyValuePair.Key.ToLower()))
                        dynamic[keyValuePair.Key + "_CN"] = GetFieldValueByKey(keyValuePair.Key.ToLower(), keyValuePair.Value?.ToString());
                }
            }


            internal void HandleDataNode(DataNode dataNode)
            {
            }


            internal string FormatMemberText(dynamic p)
            {
                // The empty string forces string concatenation, so numeric parts are joined as
                // text: Code 1 and Name 2 give "12", not 3.
                return (string)(p.Code + "" + p.Name);
            }


            /// <summary>
            /// Same conversion as ConvertToDecimal2, but reads the Amount member.
            /// </summary>
            internal decimal ConvertToAmount(dynamic d)
            {
                return Convert.ToDecimal(RenneZa.Common.Util.NumberUtil.ToDecimal(d.Amount));
            }


            internal decimal ReturnDecimal(decimal d)
            {
                return d;
            }
        }
    }
}
