using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using RenneZa.His.Common;
using Renneza.Service.Client;

namespace RenneZa.His.MenZhen
{
    /// <summary>Kinds of insurance charging rules.</summary>
    public enum ItemType
    {
        /// <summary>附加药品计算规则：an item that brings further charge items with it.</summary>
        APPEND_MEDICINE_CALCULATION_RULES = 1
    }

    /// <summary>Origin of a fee row.</summary>
    public static class YbItemFlag
    {
        /// <summary>Added by a charging rule (添加).</summary>
        public const string TianJia = "TianJia";
    }

    /// <summary>A view dialogs open over.</summary>
    public interface IView
    {
    }

    /// <summary>
    /// Reads an item's insurance charging rules from the API server and hands the rule rows to the
    /// caller.
    /// </summary>
    public class FormulaQueryService
    {
        public const string QUERY_API = "api/YbFormula/Query";

        private readonly object context;

        private FormulaQueryService(object context)
        {
            this.context = context;
        }

        public static FormulaQueryService New(object admissionContext)
        {
            return new FormulaQueryService(admissionContext);
        }

        /// <summary>
        /// Loads the rules of the item and calls apply with the rule rows (a list of dynamic rows);
        /// apply returns null when the user cancelled.
        /// </summary>
        public async void SetFormula(string itemId, ItemType type, Func<List<dynamic>, string> apply)
        {
            try
            {
                var rows = await ServiceRequestV2.Get(QUERY_API)
                    .Arg("itemId", itemId)
                    .Arg("type", (int)type)
                    .Arg("hospitalCode", RenneZa.His.Common.His.his.HospitalCode)
                    .RequestList<dynamic>();
                if (rows != null && rows.Count > 0) apply(rows);
            }
            catch (Exception ex)
            {
                WdWinUtils.Alert(ex.Message);
            }
        }
    }

    /// <summary>Rule rows of the charging formulas.</summary>
    public static class MedicineDataSource
    {
        /// <summary>The rule rows of the item the given fee row stands for (matched on ItemId).</summary>
        public static List<dynamic> FilterByItemIdType(List<dynamic> rows, dynamic modelList)
        {
            string itemId = modelList?.ItemId?.ToString();
            return rows.Where(r => string.IsNullOrEmpty(itemId) || itemId.Equals(DataUtilValue(r, "ItemId"))).ToList();
        }

        /// <summary>Asks the user to take the rule rows; null when declined.</summary>
        public static List<dynamic> Confirm(List<dynamic> rows, IView view)
        {
            if (rows == null || rows.Count == 0) return rows;
            var names = string.Join("、", rows.Select(r => DataUtilValue(r, "Name")));
            return WdWinUtils.WinConfirm("按医保规则添加：" + names + "？") ? rows : null;
        }

        private static string DataUtilValue(object row, string key) => Renneza.Service.Client.Data.DataUtil.GetItemValue(row, key);
    }
}

namespace Wd.ModelUtil
{
    /// <summary>Merges model rows into a bound collection.</summary>
    public static class ModelConvertHelper<T>
    {
        /// <summary>Adds the rows the collection does not hold yet.</summary>
        public static void MergeToCollection(ObservableCollection<T> target, IEnumerable<T> rows)
        {
            foreach (var row in rows.ToList())
            {
                if (!target.Contains(row)) target.Add(row);
            }
        }
    }
}
