using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using Renneza.Service.Client;
using RenneZa.Common.Fragments;
using RenneZa.His.Models.Db;

namespace RenneZa.His.MenZhen.Fragments.DoctorWorkstation
{
    /// <summary>
    /// Search of the doctor's visits: the visits matching a name or card text; the chosen one is handed back with
    /// __isLoadData set and jzConft its visit state (the workstation loads a visit of state 1, for 2 it shows the visit
    /// list); closing without a choice hands back __isLoadData false.
    /// </summary>
    public partial class SearchPatientPanel : Fragment
    {
        private readonly DoctorWorkstationViewModel _workstation;

        public Action<object> ActionFragmentClosed { get; set; }

        public SearchPatientPanel(DoctorWorkstationViewModel workstation)
        {
            InitializeComponent();
            _workstation = workstation;
        }

        protected override async void OnFragmentLoaded(object sender, RoutedEventArgs e)
        {
            base.OnFragmentLoaded(sender, e);
            await Search();
        }

        private async System.Threading.Tasks.Task Search()
        {
            try
            {
                ResponseEntityV2 response = await _workstation.QueryHzDatas(TxtKey.Text);
                GridPatients.ItemsSource = response?.List<MzJzRec>() ?? new List<MzJzRec>();
            }
            catch (Exception ex)
            {
                Messager.Warning(ex.Message);
            }
        }

        private async void BtnSearch_Click(object sender, RoutedEventArgs e)
        {
            await Search();
        }

        private void BtnLoad_Click(object sender, RoutedEventArgs e)
        {
            Choose();
        }

        private void GridPatients_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            Choose();
        }

        private void Choose()
        {
            if (!(GridPatients.SelectedItem is MzJzRec visit))
            {
                Messager.Warning("请选择患者");
                return;
            }
            visit.KeyValues["__isLoadData"] = true;
            visit.KeyValues["jzConft"] = visit.JzConf.ToString();
            Close();
            ActionFragmentClosed?.Invoke(visit);
        }

        private void BtnCancel_Click(object sender, RoutedEventArgs e)
        {
            var none = new MzJzRec();
            none.KeyValues["__isLoadData"] = false;
            Close();
            ActionFragmentClosed?.Invoke(none);
        }
    }
}
