/*
 * Manages a per-hospital whitelist of standard catalog entries shown in a modal list. LoadData
 * replaces DocList with the list API's result for the current hospital code, and a successful add
 * or delete calls it again so the grid matches the server. Adding opens a tree picker on Fragment,
 * so Fragment must be set before AddCommand runs. Failures are reported through the inherited
 * message properties instead of being thrown.
 */
using System;
using RenneZa.Common.Fragments;
using System.Collections.Generic;
using System.Windows.Input;
using RenneZa.Common.Command;
using RenneZa.Api.V2.Emr.Api;
using RenneZa.Emr.Models.Db;
using RenneZa.Emr.Main.Controls;
using RenneZa.His.Common;
using RenneZa.Emr.Models;
using RenneZa.Controls.Component;
using System.Windows;
using RenneZa.Api.V2.Emr.Api.Auto;

namespace RenneZa.Emr.Main.Fragments.QualityControl
{
    using His = RenneZa.His.Common.His;
    public class StandardBLDocWhiteMgrFgmVM : ModalViewModel
    {
        public ICommand RefreshCommand
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }

        public ICommand DeleteCommand
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }

        public ICommand AddCommand
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }

        public Fragment Fragment { get; internal set; }


        public List<dynamic> DocList
        {
            get { return (List<dynamic>)GetValue(); }
            set { SetValue(value); }
        }

        public dynamic SelectedDoc
        {
            get { return GetValue(); }
            set { SetValue(value, nameof(SelectedDoc)); }
        }


        public StandardBLDocWhiteMgrFgmVM()
        {
            RefreshCommand = new ActionCommand(OnRefreshCommand, 500);
            DeleteCommand = new ActionCommand(OnDeleteCommand, 500);
            AddCommand = new ActionCommand(OnAddCommand, 500);
        }

        /// <summary>
        /// Because this is async void, callers cannot await it. DocList is replaced as a whole
        /// rather than edited in place. The finally block clears WaitMessage even when the call
        /// fails, so the busy text never stays on screen.
        /// </summary>
        public async void LoadData()
        {
            try
            {
                WaitMessage = "列表获取中>>>>>>>>";
                DocList = await QcStandardCaseWhiteApi.List(His.his.HospitalCode);
            }
            catch (Exception ex)
            {
                Message = "列表获取异常>>>>" + ex.Message;
                MessageLevel = Common.Constant.IconType.Error;
            }
            finally
            {
                WaitMessage = null;
            }
        }

        private void OnRefreshCommand(object obj)
        {
            LoadData();
        }

        private async void OnAddCommand(object obj)
        {
            await new StandardTypeFragment().Show(Fragment, async vm =>
             {
                 TreeDialogFragmentVM tvm = (TreeDialogFragmentVM)vm;
                 // Checks for a duplicate by comparing the picker's string ID with item.ID + "". A
                 // numeric list ID of 42 becomes "42" and matches a selected "42". If DocList is
                 // null, d is null and the insert goes ahead.
                 dynamic d = DocList?.Find(item =>
                  {
                      return tvm.SelectedItem.ID.Equals(item.ID + "");
                  });
                 if (d != null)
                 {
                     WdWinUtils.Alert("规范目录名称为 " + tvm.SelectedItem.Name + " 已经在白名单中，不能重复添加！");
                     return;
                 }
                 try
                 {
                     // If the selected ID is not numeric, long.Parse throws here; the catch below
                     // reports it as an add error, and no insert is made.
                     QcStandardCaseWhite QcStandardCaseWhite = new QcStandardCaseWhite
                     {

                         StandardId = long.Parse(tvm.SelectedItem.ID),
                         HospCode = His.his.HospitalCode,//					医院编码
                         UpdateTime = DateTime.Now,
                         UserName = His.his.UserName,
                         UserId = His.his.UserId
                     };
                     await QcStandardCaseWhiteAutoApi.Insert(QcStandardCaseWhite);
                     LoadData();
                 }
                 catch (Exception ex)
                 {
                     ShowErrorMsg("添加异常:" + ex.Message);
                 }
             }, "StandardTypeFragAddress");
        }

        private async void OnDeleteCommand(object obj)
        {
            if (SelectedDoc == null)
            {
                ShowErrorMsg("未选择文件，请选择后再删除！");
                return;
            }
            // Any answer other than Yes cancels without a call.
            if (WdWinUtils.AskYesNo(string.Format("是否确认删除白名单规范记录[{0}]", SelectedDoc.StandardName)) != MessageBoxResult.Yes) return;
            try
            {
                // The row is deleted by hospital code and the selected row's ID. The list reloads
                // only after the delete has been awaited, so a failed delete skips the reload and
                // leaves the current list in place.
                var d = QcStandardCaseWhiteApi.Delete(His.his.HospitalCode, SelectedDoc.ID);
                await d;
                LoadData();
            }
            catch (Exception ex)
            {
                ShowErrorMsg("删除异常:" + ex.Message);
            }
        }
    }
}
