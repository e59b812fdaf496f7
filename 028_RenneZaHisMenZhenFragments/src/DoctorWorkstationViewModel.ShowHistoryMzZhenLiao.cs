/*
 * Command handlers that open doctor-workstation windows by pushing them onto the fragment stack,
 * or forward to other view-model logic. The history handler picks the patient from whichever list
 * has a selection, and lets that window import orders only for the visit list.
 */
using RenneZa.Common.Fragments;
using RenneZa.His.MenZhen.Fragments.DoctorWorkstation;

namespace RenneZa.His.MenZhen.Fragments
{
    /// <summary>
    /// 诊室工作站界面viewModel
    /// </summary>
    public partial class DoctorWorkstationViewModel : ListViewModel<object>
    {
        #region 历史就诊记录

        private void ShowHistoryMzZhenLiao(object param)
        {
            // These stay empty strings when no list has a selection, and the window is still
            // opened.
            var patientName = "";
            var patientId = "";
            var jiuzhenNum = "";
            if (SelectedHouZhenItem != null)
            {
                patientName = SelectedHouZhenItem.PatientName;
                patientId = SelectedHouZhenItem.PatientId;
                jiuzhenNum = SelectedHouZhenItem.JiuZhenNum;
            }

            if (SelectedJieSuJiuZhenItem != null)
            {
                patientName = SelectedJieSuJiuZhenItem.PatientName;
                patientId = SelectedJieSuJiuZhenItem.PatientId;
                jiuzhenNum = SelectedJieSuJiuZhenItem.JiuZhenNum;
            }

            // Each later check overwrites the earlier ones, so the visit list wins over the
            // ended-visit list, which wins over the waiting list.
            if (SelectedJiuZhenItem != null)
            {
                patientName = SelectedJiuZhenItem.PatientName;
                patientId = SelectedJiuZhenItem.PatientId;
                jiuzhenNum = SelectedJiuZhenItem.JiuZhenNum;
            }

            var window = new MenZhenLiShiJiuZhenWindow(patientName, patientId, jiuzhenNum);

            // The ImportYz handler is attached only for a visit-list selection.
            if (SelectedJiuZhenItem != null)
            {
                window.ImportYz += ImportYz;
            }
            Fragment.FragmentStackPush(new FragmentHolder(window, true));
        }

        #endregion


        #region 虹P仪记录

        private void ShowYiQi(object param)
        {
            var window = new MzHonZhenResetWindow();
            Fragment.FragmentStackPush(new FragmentHolder(window, false));
        }

        #endregion


        #region 问诊医生分配

        private void VisitHocDrIndex(object param)
        {
            // Forwards to the parameterless overload, ignoring the command parameter.
            VisitHocDrIndex();
        }
        #endregion
    }
}
