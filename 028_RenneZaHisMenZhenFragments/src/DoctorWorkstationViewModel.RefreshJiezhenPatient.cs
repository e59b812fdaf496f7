/*
 * Copies a registration's diagnosis onto the selected visit entry and rebuilds the patient summary
 * text from it, showing any failure in an alert.
 */
using Microsoft.Win32;
using System;
using System.Windows;
using RenneZa.Api.V2;
using RenneZa.Calling.Core;
using RenneZa.Common;
using RenneZa.Common.Fragments;
using RenneZa.Controls;
using RenneZa.His.Common;
using RenneZa.His.Models;
using RenneZa.His.Models.Db;
using RenneZa.His.MenZhen.Models;
using System.Windows.Threading;
using RenneZa.His.YiBao.Api;

namespace RenneZa.His.MenZhen.Fragments
{
    public partial class DoctorWorkstationViewModel : ListViewModel<object>
    {

        internal void RefreshJiezhenPatient(MzRegisterInfo mzRegisterInfo)
        {
            // Returns early only when there is no selected entry and the tab index is not 1.
            if (SelectedJiuZhenItem == null && PatientTabIndex != 1)
                return;

            try
            {
                SelectedJiuZhenItem.icdName = mzRegisterInfo.IcdName;
                SelectedJiuZhenItem.icdcode = mzRegisterInfo.IcdCode;

                // Read through dynamic so the members are bound at run time; a missing member
                // throws and lands in the catch below.
                dynamic currentJzinfo = SelectedJiuZhenItem;

                var Alert_id = currentJzinfo.Alert_id;
                var icdName = currentJzinfo.icdName;
                // Example: Alert_id "A1", icdName "Flu" and an empty M_alert give "A1-Flu";
                // M_alert "X" gives "A1-Flu-X".
                var M_alert = string.IsNullOrEmpty(currentJzinfo.M_alert) ? "" : "-" + currentJzinfo.M_alert;
                PatientInfoDatas = $"{Alert_id}-{icdName}{M_alert}";
            }
            catch (Exception ex)
            {
                // Shows the exception message in an alert instead of letting the error propagate.
                WdWinUtils.Alert(ex.Message, "字段解析出错，请查看数据模型得字段是否正确");
            }

        }


    }
}
