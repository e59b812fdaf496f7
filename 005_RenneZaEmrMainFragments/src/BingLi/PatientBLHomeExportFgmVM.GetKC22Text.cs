using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using RenneZa.Common.Fragments;
using RenneZa.Api.V2.Emr;
using RenneZa.Api.V2.Emr.Api;
using Newtonsoft.Json;
using RenneZa.Emr.Models;
using RenneZa.His.Common;
using RenneZa.Api.V2;

namespace RenneZa.Emr.Main.Fragments.BingLi
{
    public partial class PatientBLHomeExportFgmVM : ListViewModel<object>
    {
        /// <summary>
        /// 获取文本类型的时候 C50表格模板
        /// </summary>
        /// <returns></returns>
        public async Task<List<string>> GetKC22Text()
        {
            // Text-form fee details. Zero-total groups are removed from the fetched list, then
            // each record becomes one comma-terminated line.
            var ret = new List<string>();
            var data = await PatientCaseInfoApi.ListKC22(BuildQueryData());
            //对数据关键字分组

            var ff = from r in data group r by new { KeySgrp = r["KEY_SGRP"], RowNum = r["ROW_NUM"] } into gr select gr;
            // GroupBy reads the whole list when enumeration starts, so removing items from data
            // inside this loop does not disturb it.
            foreach (var g in ff)
            {
                var gg1 = g.ToList();
                // MonthNum1 must hold a boxed decimal. A null or any other numeric type throws
                // here.
                var g1 = gg1.Sum(p => (decimal)p["MonthNum1"]);
                if (g1 == 0)
                {
                    foreach (var item in gg1)
                    {
                        data.Remove(item);
                    }
                }
            }


            if (IsExportHeader)
            {
                string line = "";
                foreach (var item in _KC22Fields)
                {
                    // Every name is followed by a comma, so the header ends with one just like the
                    // data lines and the column counts match.
                    line += item + ",";
                }
                ret.Add(line);
            }


            for (int i = 0; i < data.Count; i++)
            {
                var p = data[i];

                var pp = (IDictionary<string, object>)p;
                // These codes are written into the record before the loop below reads them, and
                // the fetched records themselves are changed.
                pp[PublicFields.POINT_ORG_CODE] = RenneZa.His.Common.His.his.PointOrgCode;
                pp[PublicFields.YBCENTERCODE] = RenneZa.His.Common.His.his.YBCenterCode;
                string line = "";
                foreach (var item in _KC22Fields)
                {
                    // Fields are looked up by upper-case name. A null and an empty value both give
                    // an empty column.
                    var fieldValue = pp[item.ToUpper()]?.ToString();
                    if (!string.IsNullOrEmpty(fieldValue))
                    {
                        // Quotes are doubled before the check below, so any value holding a quote
                        // is always wrapped. For example, ab"c becomes "ab""c".
                        fieldValue = fieldValue.Replace("\"", "\"\"");


                        // Fields listed in _StringFields are quoted even when they hold no comma
                        // or quote.
                        if (fieldValue.Contains(",") || fieldValue.Contains("\"") || _StringFields.Contains(item.ToUpper()))
                        {
                            line += "\"" + fieldValue + "\"" + ",";                        
                        }
                        else
                        {
                          line +=  fieldValue + ",";
                        }
                    }
                    else
                    {
                        line += ",";
                    }
                }
                // Values keep their spaces.
                ret.Add(line);



            }


            return ret;
        }
        /// <summary>
        /// 获取EXCEL类型的  C50表格模板
        /// </summary>
        /// <returns></returns>
        public async Task<List<string>> GetKC22EXCEL()
        {
            // Excel-form fee details. Nonzero groups are copied into a new list rather than zero
            // groups being removed from data.
            var ret = new List<string>();
            var data = await PatientCaseInfoApi.ListKC22(BuildQueryData());
            //对数据关键字分组

            var ff = from r in data group r by new { KeySgrp = r["KEY_SGRP"], RowNum = r["ROW_NUM"] } into gr select gr;
            var datagm = new List<object>(); //分组后的数据
            foreach (var g in ff)
            {
                var gg1 = g.ToList();
                var g1 = gg1.Sum(p => (decimal)p["MonthNum1"]);
                if (g1 == 0)
                {
                    continue;
                }
                // Rows come out group by group, in the order each key first appears, so rows
                // sharing a key sit together.
                datagm.AddRange(g);
            }


            if (IsExportHeader)
            {
                string line = "";
                foreach (var item in _KC22Fields)
                {
                    line += item + ",";
                }
                ret.Add(line);
            }


            for (int i = 0; i < datagm.Count; i++)
            {
                var p = datagm[i];

                var pp = (IDictionary<string, object>)p;
                pp[PublicFields.POINT_ORG_CODE] = RenneZa.His.Common.His.his.PointOrgCode;
                pp[PublicFields.YBCENTERCODE] = RenneZa.His.Common.His.his.YBCenterCode;
                string line = "";
                foreach (var item in _KC22Fields)
                {
                    var fieldValue = pp[item.ToUpper()]?.ToString();
                    // Excel values are written without quotes. Line feeds are taken out so that a
                    // record stays on one line.
                    if (!string.IsNullOrEmpty(fieldValue))
                    {
                        //换行
                        fieldValue = fieldValue.Replace("\r\n", "");
                        fieldValue = fieldValue.Replace("\n", "");

                        if (fieldValue.Contains(",") || fieldValue.Contains("\n") || _StringFields.Contains(item.ToUpper()))
                        {
                            line += fieldValue + ",";
                        }
                        else
                        {
                            line += fieldValue + ",";
                        }
                    }
                    else
                    {
                        line += ",";
                    }
                }
                ret.Add(line);



            }


            return ret;
        }

        /// <summary>
        /// 获取文本类型的标准横表
        /// </summary>
        /// <returns></returns>
        public async Task<List<string>> GetKC21Text()
        {
            var ret = new List<string>();
            var data = await PatientCaseInfoApi.ListKC21(BuildQueryData());
            //增加医保相关信息

            if (IsExportHeader)
            {
                //添加头部
                string line = "";
                foreach (var item in _KC21Fields)
                {
                    line += item + ",";
                }
                ret.Add(line);
            }

            for (int i = 0; i < data.Count; i++)
            {
                var p = data[i];

                var pp = (IDictionary<string, object>)p;
                pp[PublicFields.POINT_ORG_CODE] = RenneZa.His.Common.His.his.PointOrgCode;
                // Only the text form of visit records also fills in the facility name and level.
                pp[PublicFields.POINTORG_NAME] = RenneZa.His.Common.His.his.PointOrgName;
                pp[PublicFields.YBLEVEL] = RenneZa.His.Common.His.his.YBLevel;
                pp[PublicFields.YBCENTERCODE] = RenneZa.His.Common.His.his.YBCenterCode;
                string line = "";
                foreach (var item in _KC21Fields)
                {
                    var fieldValue = pp[item.ToUpper()]?.ToString();
                    if (!string.IsNullOrEmpty(fieldValue))
                    {
                        fieldValue = fieldValue.Replace("\"", "\"\"");
                        if (fieldValue.Contains(",") || fieldValue.Contains("\"") || _StringFields.Contains(item.ToUpper()))
                        {

                            line += '"' + fieldValue + '"' + ",";

                        }
                        else
                        {
                            line += fieldValue + ",";
                        }
                    }
                    else
                    { 
                        line += ",";
                    }
                }
                ret.Add(line);



            }


            return ret;
        }

        public async Task<List<string>> GetKC21EXCEL()
        {
            var ret = new List<string>();
            var data = await PatientCaseInfoApi.ListKC21(BuildQueryData());
            //增加医保相关信息

            if (IsExportHeader)
            {
                //添加头部
                string line = "";
                foreach (var item in _KC21Fields)
                {
                    line += item + ",";
                }
                ret.Add(line);
            }

            for (int i = 0; i < data.Count; i++)
            {
                var p = data[i];

                var pp = (IDictionary<string, object>)p;
                pp[PublicFields.POINT_ORG_CODE] = RenneZa.His.Common.His.his.PointOrgCode;
                pp[PublicFields.YBCENTERCODE] = RenneZa.His.Common.His.his.YBCenterCode;
                string line = "";
                foreach (var item in _KC21Fields)
                {
                    var fieldValue = pp[item.ToUpper()]?.ToString();
                    if (!string.IsNullOrEmpty(fieldValue))
                    {
                        //换行
                        fieldValue = fieldValue.Replace("\r\n", "");
                        fieldValue = fieldValue.Replace("\n", "");
                        if (fieldValue.Contains(",") || fieldValue.Contains("\n") || _StringFields.Contains(item.ToUpper()))
                        {

                            line += fieldValue + ",";

                        }
                        else
                        {
                            line += fieldValue + ",";
                        }
                    }
                    else
                    {
                        line += ",";
                    }
                }
                ret.Add(line);



            }


            return ret;
        }

#if false // another version's card export: runs an ExportKC21Then22 that stands in no file; nothing calls it
        /// <summary>
        /// 获取卡片
        /// </summary>
        /// <returns></returns>
        public async Task GetKC21THEN22()
        { 
            Fragment?.Loading?.Show("正在导出，请稍候...");
            // The export runs off the UI thread so the indicator keeps updating. The continuation
            // returns to the UI context, where Hide runs. With no fragment, no indicator is shown.
            await Task.Run(() => ExportKC21Then22());
            Fragment?.Loading?.Hide();
        }
#endif
    }
}
