/*
 * Checks each row of an imported drug list for a 药品编码 member and for a 名称 that matches a cached
 * drug record, then shows what failed. CheckList returns true when either check finds a problem.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Linq;
using System.Windows;
using RenneZa.Common;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using Renneza.Service.Client;
using RenneZa.His.Models;
using RenneZa.His.Common.Util;
using RenneZa.Controls;
using RenneZa.Api.V2;
using RenneZa.His.Common;
using RenneZa.ThirdParty.Interface;

namespace RenneZa.His.YaoKu.Fragments
{
    public partial class YaoPinRuKuViewModel : ListViewModel<dynamic>
    {
        /// <summary>
        /// 校验导入数据
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        private bool CheckList(List<dynamic> list)
        {
            // strErr collects the messages for rows without 药品编码, joined with no separator. errors
            // collects the rows whose name has no match in the catalogue.
            var strErr = string.Empty;
            var errors = new List<string>();
            list.ForEach(c =>
            {
                if (!DynamicUtil.IsPropertyExist(c, "药品编码"))
                {
                    strErr += string.Format("药品库不存在第{0}项", c.序号);
                }
            });
            // Each row's 名称 is compared with the material_name of the cached drug-info records,
            // and rows with no match are kept. For example, rows named A and B where only A is
            // cached yield one entry, for B. The cached table is loaded again for each row.
            list.Select((s, i) => new { Name = s.名称, Index = i })
                .Where(s =>
                {
                    string name = s.Name;
                    return RenneZa.His.Common.HisCache.HisLocalCacheUtil.LoadTableData(RenneZa.His.Common.HisCache.HisLocalCacheUtil.YaoPin_Info).FirstOrDefault(p => ObjectPropertyExtension.GetProperty((object)p, "material_name") == name) == null;
                })
                .ToList()
                .ForEach(c => errors.Add(string.Format("第{0}项名称不能为空", c.Name)));
            // The missing-code messages appear first, in a plain message box, before the catalogue
            // alert.
            if (strErr != "") MessageBox.Show(strErr);
            if (errors.Any())
            {
                WdWinUtils.Alert("药品库中找不到以下药品：" + Environment.NewLine + string.Join(Environment.NewLine, errors), "错误");
                // True means problems were found. Rows missing from the catalogue set it here;
                // rows without 药品编码 set it below.
                return true;
            }
            // This line is reached only when every name matched, so the result depends on strErr
            // alone.
            return strErr != "";
        }
    }
}
