using System.Dynamic;
using RenneZa.Common.Fragments;
using RenneZa.His.Models.Db;
using RenneZa.His.Models.View;

namespace RenneZa.His.ZhuYuan.Fragments.DoctorsAdvice
{
    /// <summary>
    /// Members the order-template editor's pieces call that stood in none of them: its start, the order-name pick
    /// and the fee-row delete rule.
    /// </summary>
    public partial class YiZhuTemplateViewModel
    {
        /// <summary> type names whose rows keep every column locked (this build's choice; NULL: a row with no type name) </summary>
        internal static class OrderTypeHelper
        {
            public const string NULL = "";
            public const string GUIFANGSHU = "guifangshu";
            public const string KAIDAN = "kaidan";
        }

        /// <summary> an empty template, so the template fields can be set before the page's data loads </summary>
        private void Init()
        {
            YzModelInfo = new ZyDictYzModelInfo();
        }

        /// <summary>
        /// 医嘱名称检索选中：the picked order item fills the template row, and its charge becomes the row's fee line.
        /// </summary>
        private void SeachTemplate(dynamic rowData)
        {
            var yzRow = YiZhuEditRow;
            if (yzRow == null || rowData == null)
            {
                return;
            }
            object item = rowData;
            yzRow.ItemCode = item.Value("ItemCode");
            yzRow.ItemNames = item.Value("ItemName");
            yzRow.YzThing = yzRow.ItemNames;
            yzRow.MeasureUnit = item.Value("MeasureUnit") ?? yzRow.MeasureUnit;
            yzRow.TotalUnit = item.Value("UnitName") ?? yzRow.TotalUnit;
            LoadFareDatas();
            if (IsNewFareData)
            {
                AddFareDataRow(null);
                FareItemSelectedChanged(rowData);
            }
        }

        /// <summary>
        /// 费用行可否删除：lines added in this editor and route-bound lines may go; lines from the database and
        /// group-bound lines stay.
        /// </summary>
        private bool CanDeleteFareRow(PatientYiZhuRec yzRow, ZyYzCostRecExt fareRow)
        {
            if (yzRow == null || fareRow == null)
            {
                return false;
            }
            return !fareRow.IsGroupBinding && (!fareRow.IsFareDbData || fareRow.IsTuJingData);
        }
    }
}
