/*
 * Backs a modal that lists the stop records of one drug stock entry. The caller sets DrugStockId
 * and then calls InitData, which builds the status and user lookup maps before loading the
 * records. This order means the maps exist whenever the list is shown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RenneZa.Common.Fragments;
using System.Windows;
using RenneZa.His.Models.Db;
using RenneZa.His.Common.HisCache;
using Renneza.Service.Client;

namespace RenneZa.His.YaoKu.Fragments
{
    public class ViewStopRecordVM : ModalViewModel
    {
        public Dictionary<object, object> UserMap { get { return (Dictionary<object, object>)GetValue("UserMap"); } set { SetValue(value, "UserMap"); } }
        public Dictionary<object, object> StatusMap { get { return (Dictionary<object, object>)GetValue("StatusMap"); } set { SetValue(value, "StatusMap"); } }
        public List<YfDrugStopRecord> StopRecords { get { return (List<YfDrugStopRecord>)GetValue("StopRecords"); } set { SetValue(value, "StopRecords"); } }
        internal Int64 DrugStockId { get; set; }
        internal async void InitData()
        {
            StatusMap = new Dictionary<object, object> { { 0, "执行" }, { 1, "撤销" } };
            var allUser = HisLocalCacheUtil.LoadTableData(HisLocalCacheUtil.Hospital_User);
            // A repeated UserId makes ToDictionary throw, and this happens before the try block,
            // so no alert is shown for it.
            UserMap = allUser.ToDictionary(k => k.UserId, v => v.UserName);
            try
            {
                StopRecords = await ServiceRequestV2.Get("PostOP.DrugStock.StopService").Arg("DrugStockId", DrugStockId).RequestList<YfDrugStopRecord>("QueryByDrugStockId");
            }
            catch (Exception ex)
            {
                WdMessageBox.Alert(ex.Message, "警告");
            }
        }

    }
}
