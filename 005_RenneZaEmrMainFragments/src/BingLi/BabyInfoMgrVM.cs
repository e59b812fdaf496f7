/*
 * Manages the baby records of one patient in a modal view. LoadBabyData fetches the list from
 * BabyInfoApi for PatientId and restores or picks a selection. Setting SelectedBaby passes the
 * baby and its No to OnBabySelected. The add and edit commands open an EditBabyInfoFgm dialog, and
 * on confirmation SaveBabyInfo builds a BabyInfo, saves it and reloads with the saved number
 * selected. Delete first checks the baby's nursing and temperature sheets, asks for confirmation,
 * deletes, then reloads. SexList is handed as-is to each dialog model.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using RenneZa.Common.Command;
using RenneZa.Common.Fragments;
using RenneZa.Emr.Main.Fragments.BingLiSystemSettings;
using RenneZa.Emr.Models.Db;
using System.Runtime.CompilerServices;
using RenneZa.Api.V2.Emr.Api;
using RenneZa.His.Common;

namespace RenneZa.Emr.Main.Fragments.BingLi {
    public class BabyInfoMgrVM : ModalViewModel {
        /// <summary>
        /// The second argument is always the same value as baby.No.
        /// </summary>
        public delegate void BabySelectedHandle(BabyInfo baby, int babyId);
        public BabySelectedHandle OnBabySelected;

        private long _patientId;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public BabyInfoMgrVM(long patientId) : base() {
            // The constructor loads no data, so LoadBabyData has to be called separately to fill
            // BabyList.
            PatientId = patientId;
            AddBabyCommand = new ActionCommand(OnAddBabyCommand, 500);
            EditBabyCommand = new ActionCommand(OnEditBabyCommand, 500);
            DeleteBabyCommand = new ActionCommand(OnDeleteBabyCommand, 500);

        }

        public Dictionary<object, object> SexList {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return (Dictionary<object, object>)GetValue(); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value); }
        }

        public List<BabyInfo> BabyList {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return (List<BabyInfo>)GetValue(); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set {
                SetValue(value);

            }
        }

        public BabyInfo SelectedBaby {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return (BabyInfo)GetValue(); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set {
                // The value is stored before notifying, so handlers that read SelectedBaby or
                // SelectedBabyId see the new baby. A null selection is stored without notifying.
                SetValue(value);
                if(value != null) {
                    OnBabySelected?.Invoke(value, value.No);
                }
            }
        }

        public ICommand AddBabyCommand {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return (ICommand)GetValue(); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value); }
        }

        public ICommand EditBabyCommand {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return (ICommand)GetValue(); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value); }
        }

        public ICommand DeleteBabyCommand {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return (ICommand)GetValue(); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value); }
        }

        public long PatientId {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _patientId; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set { _patientId = value; }
        }

        /// <summary>
        /// Null when nothing is selected. The delete path reads .Value only after checking
        /// SelectedBaby.
        /// </summary>
        public int? SelectedBabyId {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return SelectedBaby?.No; }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public async void LoadBabyData(int? babyId = null) {
            try {
                BabyList = await BabyInfoApi.List(PatientId);
                // On an empty list the selection is cleared.
                if (BabyList?.Count>0) {
                    var selectBaby = default(Object);
                    if (babyId != null) { 
                        selectBaby = BabyList.Find(h => h.No == babyId);
                    } else if (SelectedBaby != null) {
                        selectBaby = BabyList.Find(h => h.No == SelectedBaby.No);
                    }
                    // 如果没找到选中项 默认选中第一个
                    if (selectBaby == null) {
                        selectBaby = BabyList[0];
                    }
                    // Reassigning raises OnBabySelected again even when the same No was already
                    // selected.
                    SelectedBaby = (BabyInfo)selectBaby;
                } else {
                    SelectedBaby = null;
                }
            } catch(Exception ex) {
                // If the API call throws, BabyList is not reassigned, so the old list and
                // selection remain.
                WdWinUtils.Alert("加载数据异常：" + ex.Message, "提示");
                return;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private async void OnDeleteBabyCommand(object obj) {
            if(SelectedBaby == null) {
                WdWinUtils.Alert("先选中一个新生儿", "提示");
                return;
            }
            try {
                // 校验护理记录单
                var sheets = await BabyNursingSheetApi.List(PatientId, SelectedBaby.No);
                if (sheets?.Count > 0) {
                    WdWinUtils.Alert($"请先删除{ SelectedBaby.No }号新生儿的护理记录单", "提示");
                    return;
                }
                // 校验体温单
                var sheetsForTemperature = await BabyTemperatureSheetApi.ListDate(PatientId, SelectedBabyId.Value);
                if(sheetsForTemperature?.Count > 0) {
                    WdWinUtils.Alert($"请先删除{ SelectedBaby.No }号新生儿的体温记录", "提示");
                    return;
                }

                if(WdWinUtils.AskYesNo($"是否要删除{ SelectedBaby.No }号新生儿？", "提示") != System.Windows.MessageBoxResult.Yes) {
                    return;
                }
                await BabyInfoApi.Delete(PatientId, SelectedBaby.No);
                // With no babyId and the deleted No gone from the list, the first remaining baby
                // is selected, or none if the list is empty.
                LoadBabyData();
            } catch(Exception ex) {
                WdWinUtils.Alert("删除异常：" + ex.Message, "提示");
                return;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnEditBabyCommand(object obj) {
            if(SelectedBaby == null) {
                WdWinUtils.Alert("先选中一个新生儿", "提示");
                return;
            }
            // The dialog is prefilled from the selected baby. Unlike add, no ValidateTimes check
            // is registered here.
            var sel = new EditBabyInfoFgm();
            var model = sel.Model;
            model.SexList = SexList;
            // 出生日期
            model.BornDate = SelectedBaby.BirthDate.Value;
            model.Times = SelectedBaby.No;
            model.Sex = SelectedBaby.Sex;
            model.ZhenDuan = SelectedBaby.DiagName;
            model.ZhenDuanCode = SelectedBaby.DiagCode;
            model.Remark = SelectedBaby.Remark;

            model.Init(true);

            var fragmentDialog = new FragmentDialog(sel, null);
            // A null or false dialog result counts as a cancel and nothing is saved.
            if(!fragmentDialog.ShowDialog().GetValueOrDefault()) {
                return;
            }
            SaveBabyInfo(model);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnAddBabyCommand(object obj) {
            var editBabyCtrl = new EditBabyInfoFgm();
            editBabyCtrl.Model.SexList = SexList;
            // The proposed number is count + 1, for example 3 when two babies exist. With gaps
            // such as Nos 1 and 3, it proposes 3, which ValidateTimes then rejects.
            editBabyCtrl.Model.Times = (BabyList?.Count ?? 0) + 1;
            editBabyCtrl.Model.Init(false);
            // The dialog model receives ValidateTimes as a callback, which throws with a message
            // when the number is already taken.
            editBabyCtrl.Model.ValidateTimes(ValidateTimes);

            var fragmentDialog = new FragmentDialog(editBabyCtrl, null);
            if(!fragmentDialog.ShowDialog().GetValueOrDefault()) {
                return;
            }
            var model = editBabyCtrl.Model;
            SaveBabyInfo(model);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private async void SaveBabyInfo(EditBabyInfoFgmVM model) {
            // The operator fields come from the current His.his session, and OpDate uses local
            // time.
            var entry = new BabyInfo();
            entry.PatientId = PatientId;
            entry.No = model.Times;
            entry.Sex = model.Sex;
            entry.BirthDate = model.BornDate;
            entry.DiagName = model.ZhenDuan;
            entry.DiagCode = model.ZhenDuanCode;
            entry.Remark = model.Remark;
            entry.OpDate = DateTime.Now;
            entry.OpUserId= RenneZa.His.Common.His.his.UserId;
            entry.OpUserName = RenneZa.His.Common.His.his.UserName;
            entry.HospCode = RenneZa.His.Common.His.his.HospitalCode;
            try {
                await BabyInfoApi.Save(entry);
                // Reloads with the saved number so the new or edited baby becomes the selection.
                LoadBabyData(model.Times);
            } catch(Exception ex) {
                WdWinUtils.Alert("保存异常：" + ex.Message, "提示");
                return;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ValidateTimes(int times) {
            // The check only covers the currently loaded BabyList. A null list finds nothing and
            // passes.
            var item = BabyList?.Find(b => b.No == times);
            if(item!= null) {
                throw new Exception($"{times}号新生儿已存在，请修改序号");
            }
        }
    }
}
