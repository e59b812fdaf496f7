/*
 * Maps driver field descriptions (TDataField) onto the data-work model's DataNodeField, as an
 * extension method on any sequence of them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BribeFen.TDataWork.Model;
using BribeFen.TDataDriver;

namespace BribeFen.Utils
{
    public static class TDataConvert
    {
        public static List<DataNodeField> ToDataNodeFields(this IEnumerable<TDataField> dataFields)
        {
            // The query runs at once inside the List constructor, so later changes to the source
            // sequence do not change the result, and a null sequence throws ArgumentNullException
            // from Select. Each of the sixteen listed properties is assigned by name; any
            // DataNodeField property not listed keeps its default.
            return new List<DataNodeField>(from df in dataFields
                                           select new DataNodeField
                                           {
                                              Index = df.Index,
                                              Code = df.Code,
                                              Name = df.Name,
                                              Type = df.Type,
                                              Length = df.Length,
                                              IsNullable = df.IsNullable,
                                              IsReadonly = df.IsReadonly,
                                              Remark = df.Remark,
                                              Mapping = df.Mapping,
                                              DefaultValue = df.DefaultValue,
                                              Format = df.Format,
                                              Width = df.Width,
                                              DictId = df.DictId,
                                              Precision = df.Precision,
                                              GbCode = df.GbCode,
                                              GbFormat = df.GbFormat
                                           });
        }
    }
}
