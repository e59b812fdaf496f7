/*
 * Loads every drug way from the service and lets the user filter the list by ItemCode, ItemName,
 * PyCode or WbCode. It then posts the codes of the selected ways in one batch save. InitDatas must
 * complete first, because it fills the cached full list that both filtering and saving read, and
 * only then are the two commands created.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using System.Windows.Input;
using RenneZa.Common.Command;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.His.Models.View;
using Renneza.Service.Client;

namespace RenneZa.His.WeiHu.Fragments.YiZhuZiDian
{
    public class BatchEnableWayModel:ListViewModel<GyDrugWayExt>
    {
        public ICommand CommandLoadDatas { get => (ICommand)GetValue(); set { SetValue(value); } }
        public ICommand CommandSaveCopy { get => (ICommand)GetValue(); set { SetValue(value); } }
        public string SearchKey { get => GetString(); set { SetValue(value); } }
        public FragmentList Fragment { get; set; }
        public Action SubmitAction { get; set; }
        /// <summary>
        /// Holds the unfiltered list from the last load. Filtering rebuilds Items from it, and
        /// saving reads selections from it, so selected rows hidden by a filter are still saved.
        /// </summary>
        List<GyDrugWayExt> DrguWays { get; set; }

        internal async void InitDatas()
        {
            try
            {
                var list = await ServiceRequestV2.Get("drug_way")
                    .RequestList<GyDrugWayExt>();

                DrguWays = list;

                Items = new ObservableCollection<GyDrugWayExt>(list);

                // The commands exist only after a successful load; if the request fails, they stay
                // unset.
                CommandLoadDatas=new ActionCommand(FilterDatas, 500);
                CommandSaveCopy=new ActionCommand(SaveDrugWay, 500);
            }
            catch (Exception e)
            {
                Console.WriteLine(e.StackTrace);
            }
        }

        public void FilterDatas(object obj)
        {
            var key = SearchKey;

            // A null or whitespace key restores the full list; otherwise an item stays when any
            // field contains the key as a case-sensitive substring.
            var result = string.IsNullOrWhiteSpace(key) ? DrguWays : DrguWays.FindAll(a => a.ItemCode?.Contains(key) == true || a.ItemName?.Contains(key) == true || a.ItemName?.Contains(key) == true || a.PyCode?.Contains(key) == true || a.WbCode?.Contains(key) == true);

            Items = new ObservableCollection<GyDrugWayExt>(result);
        }

        public async void SaveDrugWay(object obj)
        {
            try
            {
                var waycodes = DrguWays.FindAll(a => a.IsSelected).Select(a => a.ItemCode);

                // With nothing selected, no request is sent and no message is shown.
                if (waycodes.Count() == 0) return;

                // The reply count is the number of affected patient items and is reported in the
                // alert.
                var count = await ServiceRequestV2.Post("patient_physic_way/saveModel")
                       .Json()
                       .Add("waycodes", waycodes)
                       .RequestOne<int>();

                WdWinUtils.Alert("批量设定成功，影响了" + count + "个病患的项目", "提示");

                // The caller's callback runs before the fragment closes; any failure is shown as
                // an alert and the fragment stays open.
                SubmitAction?.Invoke();
                Fragment?.Close();
            }
            catch (Exception e)
            {
                WdWinUtils.Alert(e.Message, "提示");
            }
        }
    }
}
