using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.Common.Helper;
using RenneZa.His.Common;
using RenneZa.His.MenZhen.Fragments.Model;
using RenneZa.His.Models;
using RenneZa.His.Models.Db;

namespace RenneZa.His.MenZhen.Fragments
{
    public partial class DoctorWorkstationViewModel : ListViewModel<object>
    {

#if false // repeats of the notifying copies in .3
        public ObservableCollection<PwDrugDetail> PwDrugDetailList { get; set; }

        public PwDrugDetail PwDrugDetailRowItem { get; set; }

        public ObservableCollection<PwDrugRecordModel> PwDrugHistoryDatas { get; set; }

        public PwDrugRecordModel PwDrugHistoryRow { get; set; }
#endif

        internal void OnCommandDelPwDrugHistoryRow(object obj)
        {
            if (PwDrugHistoryDatas == null)
                return;
            // IndexOf gives -1 for a null or unlisted selection, so nothing is removed or saved.
            int index = PwDrugHistoryDatas.IndexOf(PwDrugHistoryRow);
            if (index < 0)
                return;
            PwDrugHistoryDatas.RemoveAt(index);
            if (PwDrugHistoryDatas.Count > 0)
            {
                // Deleting the last row leaves index equal to Count, so the new last row is
                // selected; otherwise the following row has moved into index. E.g. with three
                // rows, deleting row 2 selects row 1.
                if (index == PwDrugHistoryDatas.Count && index > 0)
                {
                    index--;
                }
                PwDrugHistoryRow = PwDrugHistoryDatas[index];
            }

            // Reached only when a row was removed, so every deletion is saved.
            SaveFileDatas();
            Messager?.Success("操作成功");
        }

        internal void OnCommandDeletePwDrug(object obj)
        {
            if (PwDrugDetailRowItem == null)
            {
                ShowErrorMsg("请选中需要移除的药品",IconType.Error);
                return;
            }

            // Anything but an explicit Yes cancels the removal.
            if (WdWinUtils.AskYesNo("确认要移除：" + PwDrugDetailRowItem.DrugGenname + "吗？", "提示 ") != MessageBoxResult.Yes)
            {
                return;
            }
            try
            {
                PwDrugDetailList.Remove(PwDrugDetailRowItem);
            }
            catch (Exception ex)
            {
                ShowErrorMsg(ex.Message,IconType.Error);
            }


        }



    }
}
