/*
 * Opens a history window for the patient taken from whichever of three selection properties is
 * set. Later checks override earlier ones. The window is pushed onto the fragment stack only when
 * a registration id exists and the IsYbPatient check passes; otherwise a warning is shown.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.His.Common;
using RenneZa.His.Common.Util;
using RenneZa.His.MenZhen.Fragments.DoctorWorkstation;
using RenneZa.His.Models;

namespace RenneZa.His.MenZhen.Fragments
{
    public partial class DoctorWorkstationViewModel : ListViewModel<Object>
    {
        
        /// <summary>
        /// 处方历史
        /// </summary>
        void ShowHistoryMedication(object param)
        {
            // Empty defaults mean that with no selection jzId stays blank and the condition below
            // falls through to the warning.
            string jzId = "";
            string YiJiLsh = "";
            string patientName = "";
            string patientInfo = "";

            if (SelectedHouZhenItem != null)
            {
                jzId = SelectedHouZhenItem.GH_ID;
                patientName = SelectedHouZhenItem.HZM;
                patientInfo = SelectedHouZhenItem.HZXX;
                YiJiLsh = SelectedHouZhenItem.YijiLsh;

            }
            if (SelectedJieSuJiuZhenItem != null)
            {
                jzId = SelectedJieSuJiuZhenItem.GH_ID;
                patientName = SelectedJieSuJiuZhenItem.HZM;
                patientInfo = SelectedJieSuJiuZhenItem.HZXX;
                YiJiLsh = SelectedJieSuJiuZhenItem.YijiLsh;

            }
            // Checked last, so when several selections are set this item's values win over the
            // other two.
            if (SelectedJiuZhenItem != null) //接诊
            {
                jzId = SelectedJiuZhenItem.GH_ID;
                patientName = SelectedJiuZhenItem.HZM;
                patientInfo = SelectedJiuZhenItem.HZXX;
                YiJiLsh = SelectedJiuZhenItem.YijiLsh;
            }

            // YiJiLsh is converted with NumberUtil.ToInt, with 0 passed as the fallback, before
            // IsYbPatient decides.
            if (!string.IsNullOrWhiteSpace(jzId) && RenneZa.His.YiBao.Util.YBCommUtil.IsYbPatient(NumberUtil.ToInt(YiJiLsh, 0)))
            {
                HistoryMedicationWin win = new HistoryMedicationWin(jzId, YiJiLsh, patientName, patientInfo);
                Fragment.FragmentStackPush(new FragmentHolder(win));
            }
            else
            {
                // The null-conditional call means that when Messager is null the refusal produces
                // no message at all.
                Fragment.Messager?.Warning("只有医保病人才能查看其处方历史");
            }
        }

    }
}
