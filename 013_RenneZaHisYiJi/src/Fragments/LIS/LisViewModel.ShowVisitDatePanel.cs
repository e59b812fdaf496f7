/*
 * Shows a date panel for the selected check request and, from the panel's callback, sends the
 * request id and chosen time to the service, then sets CreateDate on every matching entry in
 * CheckList.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using RenneZa.Common.Fragments;
using RenneZa.His.YiJi.ViewModel;
using Renneza.Service.Client;
using RenneZa.Controls.Component;
using RenneZa.Lis;
using RenneZa.Lis.Models.Db;
using RenneZa.Lis.Valid;
using RenneZa.Common.Util;


namespace RenneZa.His.YiJi.Fragments.LIS
{
    public partial class LisViewModel : ListViewModel<object>
    {
        #region Command Methods

        //重发指令
        public async void ShowVisitDatePanel()
        {
            // Nothing happens unless both a check and a patient are selected.
            if (SelectedCheck != null && PatientInfo != null)
            {
                // The panel starts at the request's current CreateDate, or at the current time
                // when it has none.
                DateTime dateTime = (SelectedCheck.CreateDate ?? DateTime.Now);
                // The id is taken now so that the callback acts on this request even if
                // SelectedCheck changes before a date is chosen.
                long applyId = SelectedCheck.Id;

                var datePanel = new DatePickerPanel("预约时间", "确定", dateTime);
                datePanel.IsShowLongTime = true;
                datePanel.Task = async (date) =>
                {
                    await ServiceRequestV2.Post("/LisPageControler/checkAgianYjApply")
                        .Add("czy", Common.His.his.HospitalCode)
                        .Add("applyId", applyId)
                        .Add("checkTime", DateTimeUtil.DateTimeToLongTimeStamp(date))
                        .RequestAsync("", true);
                    // The local list changes only after the awaited post returns, so if the post
                    // throws, CreateDate stays as it was.
                    foreach (dynamic item in CheckList.FindAll(a => applyId == a.Id))
                    {
                        item.CreateDate = date;
                    }
                };
                // The method returns right after pushing the panel and does not wait for a date to
                // be chosen.
                Fragment.FragmentStackPush(new FragmentHolder(datePanel));
            }
        }

        #endregion

    }
}
