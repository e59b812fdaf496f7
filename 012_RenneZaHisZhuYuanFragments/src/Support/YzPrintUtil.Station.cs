using System.Collections.Generic;
using RenneZa.Common.Fragments;
using RenneZa.His.Models.View;

namespace RenneZa.His.ZhuYuan.Common.Utils
{
    /// <summary>
    /// The members of the order-sheet print helper the ward station menu (StationMenuViewModel.PrintYiZhu PrintYiZhu)
    /// sets, as YzPrintUtil.cs (left out) declares them: the helper built on the patient, the orders and the
    /// selected order, the checked patients of the ward and the page that opens the pharmacy choice.
    /// </summary>
    internal partial class YzPrintUtil
    {
        internal Fragment Fragment { get; set; }

        public List<ZhuYuanRegisterInfo> PatientList { get; set; }

        public YzPrintUtil()
        {
        }

        public YzPrintUtil(ZhuYuanRegisterInfo patientInfo, List<PatientYiZhuRec> yiZhuDatas, PatientYiZhuRec currentRow) : this()
        {
            PatientInfo = patientInfo;
            YiZhuDatas = yiZhuDatas;
            YiZhuRowData = currentRow;
            YiZhuIndex = yiZhuDatas.IndexOf(currentRow);
            babyNumber = currentRow.BabyNum.ToString();
        }
    }
}
