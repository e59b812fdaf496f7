/*
 * Supplies the fare-entry grid with a total of the newly entered rows' money, a summed history use
 * count, and per-row checks for adding, deleting, editing and loading a skin test record; each
 * check casts the dynamic row to ZyPrescriptionDetailExt and mostly reads IsDbData.
 */
using System.Dynamic;
using System.Linq;
using RenneZa.Common.Fragments;
using RenneZa.His.Models.View;

namespace RenneZa.His.ZhuYuan.Fragments.Fare
{
    public partial class YiZhuAddFareViewModel : ListViewModel<ExpandoObject>
    {
        public decimal Money
        {
            get
            {
                // Rows flagged IsDbData are excluded, so the total covers only rows entered in
                // this session.
                var query = from item in this.FareInfoDatas.Cast<ZyPrescriptionDetailExt>()
                            where !item.IsDbData
                            select item;
                var amountMoney = query.Sum(a => a.Money.Value);

                return amountMoney;
            }
        }

        public int UseCount
        {
            get
            {
                var compareCount = FareHistoryDatas.Sum(item => item.UseCount);
                return compareCount;
            }
        }

        /// <summary>
        /// A row with an item code and non-zero quantity allows adding only if unaudited; e.g. code
        /// set, Quantity 2, AuditDeptId null gives true.
        /// </summary>
        private bool CanAddRow(dynamic fareRow)
        {
            var fareModel = fareRow as ZyPrescriptionDetailExt;
            if (fareModel.IsDbData)
            {
                return false;
            }

            if (!string.IsNullOrEmpty(fareModel.ItemCode) && fareModel.Quantity != decimal.Zero)
            {
                return !fareModel.AuditDeptId.HasValue;
            }

            return true;
        }

        private bool CanDelete(dynamic currentRow)
        {
            var currentFareModel = currentRow as ZyPrescriptionDetailExt;
            return !currentFareModel.IsDbData;
        }

        private bool CanEditFare(dynamic currentRow)
        {
            var prisDetailItem = currentRow as ZyPrescriptionDetailExt;

            return !prisDetailItem.IsDbData;
        }

        private bool CanLoadSkinTestRecord(dynamic currentRow)
        {
            var state = currentRow as ZyPrescriptionDetailExt;
            // Loading is allowed only while the row has no item name yet.
            return string.IsNullOrWhiteSpace(state.ItemName);
        }
    }

}
