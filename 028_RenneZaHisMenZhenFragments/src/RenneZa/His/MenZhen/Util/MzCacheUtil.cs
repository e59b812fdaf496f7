/*
 * Keeps static, process-wide lists of order records and order cost records for copying, shared by
 * every caller.
 */
using System.Collections.Generic;
using RenneZa.His.Models.Model;
using RenneZa.His.MenZhen.ViewModel;

namespace RenneZa.His.MenZhen.Util
{
    public class MzCacheUtil

    {
        /// <summary>
        /// 医嘱复制列表
        /// </summary>
        public static List<MzYzRecViewModel> CopyYzList;
        /// <summary>
        /// Like CopyYzList, stays null until assigned, and nothing here keeps the two lists in
        /// step.
        /// </summary>
        public static List<MzYzCostRecViewModel> CopyYzCostList;

    }

}
