using System.Collections.Generic;
using RenneZa.Common.Fragments;
using RenneZa.His.YiBao.Util;

namespace RenneZa.His.ZhuYuan.Fragments.Cost
{
    /// <summary>
    /// Members the cost page's pieces call and no piece holds (written from their callers).
    /// </summary>
    public partial class PatientCostQueryFgmVM : ModalViewModel
    {
        /// <summary>
        /// Called by the CostType and IsShowTuiFei setters: the selected group row (set by LoadData's BuildCost,
        /// whose "type" member holds the group's key: the day, the month, the department, ...) is handed to
        /// Query as the filter value of the current view kind; no row clears the list.
        /// </summary>
        private void OnCostTypeChanged(object costType)
        {
            Query(costType == null ? null : ((dynamic)costType).type);
        }

        /// <summary>
        /// Called by DoLoaded on the UI thread with the patient's cost kinds: the title names the patient (the form
        /// the page's other version gives it), and the insurance menu shows when one kind is an insurance kind.
        /// </summary>
        private void PatientCostMenuAndtitleStatusBlock(List<int> ids)
        {
            this.Title = PatientInfo.Name + "费用明细(" + ZhuYuanNo + ")";
            IsShowYiBao = IsShowYiBao || ids.Exists(id => !YBCommUtil.IsZiFei(id));
        }
    }
}
