/*
 * Drives a drug-return page over a shared Model. The constructor links the Model to this fragment,
 * InitialCommand binds its commands, and loading calls Model.InitData. Submitting checks that
 * return rows exist and match the selected prescription, and turns each row into an Id/Quantity
 * object. When tracing codes are on and ChnFlag is 0, a tracing-code dialog runs first. ZyBackDrue
 * then posts the return and, when BackDrugAndFree is set, a second request, and the per-row refund
 * counters are updated either way. TuiYaoDatas is cleared after every submit attempt, including
 * early exits.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using RenneZa.Common.Command;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.His.MenZhen.Fragments;
using RenneZa.His.Models.Db;
using RenneZa.His.Models.Model;
using RenneZa.His.Models.View;
using Renneza.Service.Client;

namespace RenneZa.His.YaoFang.Fragments
{
    /// <summary>
    /// ZhuYuanTuiYaoFragment.xaml 的交互逻辑
    /// </summary>
    public partial class ZhuYuanTuiYaoFragment : FragmentList
    {
        /// <summary>
        /// Each instance's constructor copies this value into Model.ModuleId.
        /// </summary>
        public static int MODULE_ID = 305000;

        public ZhuYuanTuiYaoFragment() {
            this.InitializeComponent();

            this.Model.ModuleId = MODULE_ID;
            // The Model keeps a back-reference to this fragment.
            this.Model.Fragment = this;
        }

        protected override void InitialCommand() {
            base.InitialCommand();
            this.Model.CommandClear = new ActionCommand(this.OnCommandClear);
            this.Model.CommandSubmit = new ActionCommand(this.OnCommandSubmit);
            this.Model.CommandAllRows = new ActionCommand(this.OnCommandAllRows);
            // Print, health-code check and lost-focus handling are Model methods, not methods of
            // this fragment.
            this.Model.CommandPrint = new ActionCommand(this.Model.OnCommandPrint);
            this.Model.CommandGzHealthCodeVerify = new ActionCommand(this.Model.GzHealthCodeVerify);
            this.Model.CommandLostFocus = new ActionCommand(this.Model.BackDrugLostFocus);
        }

        protected override void OnFragmentLoaded(object sender, RoutedEventArgs e) {
            base.OnFragmentLoaded(sender, e);
            this.Model.InitData();
        }

        /// <summary>
        /// 批量选择
        /// </summary>
        private void OnCommandAllRows(object sender) {
            this.Model.OnRowSelectCountCommand(true);
        }

        /// <summary>
        /// Resets the pending return: it empties TuiYaoDatas, zeroes each detail's BackCount
        /// (skipped when PrescriptionDetailDatas is null) and drops the selected detail row.
        /// </summary>
        private void OnCommandClear(object sender) {
            this.Model.TuiYaoDatas.Clear();

            foreach (ZyYaoFangPrescriptionDetail item in this.Model.PrescriptionDetailDatas ?? new List<ZyYaoFangPrescriptionDetail>()) {
                item.BackCount = 0;
            }
            this.Model.PrescriptionDetailRow = null;
        }

        protected async void OnCommandSubmit(object parameter) {
            try {
                // Every return below, including the validation exits, still runs the finally
                // block, which clears TuiYaoDatas and hides the loader. PrescriptionDetailRow is
                // reset only when the try block completes or an exception is caught.
                this.Loading?.Show();
                var list = this.Model.PrescriptionDetailDatas;
                var backs = this.Model.TuiYaoDatas;

                if ((list?.Count ?? 0) == 0 || backs == null || backs.Count == 0) {

                    WdWinUtils.Alert(this.Messager, "请选择药品退药信息", IconType.Warning);
                    return;
                }

                var data = this.Model.PatientPrescriptionRow; ;
                // Only the first detail row's PrescriptNo is compared with the selected patient
                // prescription.
                if (!data.PrescriptNo.Equals(list[0].PrescriptNo)) {
                    WdWinUtils.Alert(this.Messager, "药品与处方不匹配", IconType.Warning);
                    return;
                }

                var message = $"确定对【{data.Name}】进行药品退药操作？";
                if (WdWinUtils.AlertConfirm(message)) {
                    return;
                }

                var backInfos = new List<object>();
                var backDetails = new List<ZyYaoFangPrescriptionDetail>();

                foreach (var back in backs) {

                    // Each entry is an ExpandoObject, so it serializes as a plain object with
                    // PrecriptionDetailId and Quantity. That is the shape posted as Entity.
                    dynamic backInfo = new System.Dynamic.ExpandoObject();
                    backInfo.PrecriptionDetailId = back.Id;
                    backInfo.Quantity = back.DrugBackCount;
                    backInfos.Add(backInfo);

                    // Only prescriptions with ChnFlag 0 get tracing-code handling. For any other
                    // ChnFlag, backDetails stays empty and the plain return path is taken.
                    if (data.ChnFlag == 0) {
                        var backInfo2 = back.DetailRow();
                        backDetails.Add(backInfo2);
                    }
                }

                // TracingBindingBack result 0 means no item needs a tracing code, so the normal
                // return runs. Result 2 means the dialog closed without success, so nothing is
                // posted. Result 1 means the dialog succeeded.
                if (backDetails.Count > 0 && this.Model.UseTracingCode) {
                    int backResult = TracingBindingBack(data.PatientCode, data.Name, backDetails, backInfos);
                    if (backResult == 0) {
                        await ZyBackDrue(backInfos, data.PatientCode);
                    } else if (backResult == 2) {
                        return;
                    } else if (this.Model.BackDrugAndFree) {
                        // The dialog posted the return itself; the refund and its counts are still the page's.
                        await ZyBackDrue(backInfos, data.PatientCode, false);
                    }
                } else {
                    await ZyBackDrue(backInfos, data.PatientCode);
                }

                // With BackDrugAndFree, ZyBackDrue has already updated the counters, so only this
                // path moves BackCount into RefundQuantity. Example: Quantity 10,
                // AlreadyRefundQuantity 2, RefundQuantity 1 and BackCount 3 give RefundQuantity 4
                // and MaxBackCoun 10 − 2 − 4 = 4.
                if (!this.Model.BackDrugAndFree) {
                    foreach (var item in list) {

                        item.RefundQuantity = item.RefundQuantity + item.BackCount;
                        item.MaxBackCoun = (int)item.Quantity - (int)item.AlreadyRefundQuantity.Value - (int)item.RefundQuantity.Value;
                    }
                    WdWinUtils.Alert(this.Messager, "退药成功", IconType.Info);
                }
                if (WdWinUtils.WinConfirm("退药完成，确定打印退药清单?")) {
                    this.Model.OnCommandPrint(null);
                }

                // BackCount is zeroed only after the counter updates above have used it.
                foreach (var item in list) {
                    item.BackCount = 0;
                }
                list = null;
            } catch (Exception err) {
                WdWinUtils.Alert(this.Messager, err.Message, IconType.Error);
            } finally {
                this.Model.TuiYaoDatas.Clear();
                this.Loading?.Hide();
            }
            this.Model.PrescriptionDetailRow = null;
        }

        /// <summary>
        /// 退药到自动发药机
        /// </summary>
        private async Task ZyBackDrue(List<object> backInfos, string patientCode, bool postReturn = true) {
            // With postReturn false, only the BackDrugAndFree step runs. If the UserBack post
            // throws, the counters here are left untouched.
            if (postReturn) await ServiceRequestV2.Post($"InpatientYf/ZyYao/UserBack").Json().Add("Entity", backInfos).RequestAsync();

            if (this.Model.BackDrugAndFree) {
                var list = this.Model.PrescriptionDetailDatas;
                try {
                    await ServiceRequestV2.Post($"InpatientYf/ZyYao/BackDrugAndFree").Json().Add("Entity", backInfos).Add("patientCode", patientCode).RequestAsync();


                    // On success the returned amount is added to AlreadyRefundQuantity. On failure
                    // the catch adds it to RefundQuantity instead, then rethrows it wrapped, so
                    // OnCommandSubmit's catch shows the message and skips its own counter update
                    // and success alert.
                    foreach (var item in list) {
                        item.AlreadyRefundQuantity = item.AlreadyRefundQuantity + item.BackCount;
                        item.MaxBackCoun = (int)item.Quantity - (int)item.AlreadyRefundQuantity.Value - (int)item.RefundQuantity.Value;
                    }
                } catch (Exception err) {
                    // 如果一体机退药出现异常则恢复客户端退药数量显示
                    foreach (var item in list) {
                        item.RefundQuantity = item.RefundQuantity + item.BackCount;
                        item.MaxBackCoun = (int)item.Quantity - (int)item.AlreadyRefundQuantity.Value - (int)item.RefundQuantity.Value;
                    }
                    throw new Exception("一体机退药出现异常：" + err.Message);
                }
                list = null;
            }
        }

        /// <summary>
        /// 追溯码解绑并判断药品是否需要退库
        /// </summary>
        private int TracingBindingBack(string patientCode, string patientName, List<ZyYaoFangPrescriptionDetail> datas, List<object> backDatas) {

            // Returns 0 when no items need tracing codes. Otherwise it blocks on a modal dialog
            // and returns 1 if the dialog reports success, or 2 on failure or a close without the
            // callback.
            var items = YfSendDrugBindTracingModal.TracingBindingBack(patientCode, patientName, datas);
            if (items.Count == 0) {
                return 0;
            }
            var result = false;
            var winBack = new YfSendDrugBindTracingFragment(items, 2, false);
            winBack.Model.Title = "绑定药品追溯码";
            // The dialog fragment receives the same Id/Quantity objects that OnCommandSubmit
            // built.
            winBack.Model.ZyBackDetails = backDatas;

            var dialog = new FragmentDialogWindow(winBack);
            winBack.Model.OnDialogCloseAction = (succ) => {
                result = succ;
                // Setting DialogResult closes the window, which ends the ShowDialog call below.
                dialog.DialogResult = succ;
            };
            dialog.ShowDialog();
            return result == true ? 1 : 2;
        }

        protected override bool OnFocusMoveOutside() {
            // When focus leaves the fragment, it is sent back to the search key through the Model
            // flag.
            this.Model.SearchKeyFocus = true;
            return true;
        }

        private void DataGrid_SelectionChanged(object sender, SelectionChangedEventArgs e) {

        }
    }
}
