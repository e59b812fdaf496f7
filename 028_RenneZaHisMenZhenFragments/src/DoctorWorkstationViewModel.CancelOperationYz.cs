using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using RenneZa.His.Models.Db;
using RenneZa.His.MenZhen.ViewModel;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using Renneza.Service.Client;
using RenneZa.ThirdParty.Interface.IntelligentAssistant;

namespace RenneZa.His.MenZhen.Fragments {
    public partial class DoctorWorkstationViewModel : ListViewModel<object> {

        public async void Refresh() {
            var patients = await QueryPatientList("");
            SetItems(patients);
        }

        public async Task<bool> GetTimingState()
        {
            try
            {
                string ghMxId = SelectedHouZhenItem.GhMxId;
                ResponseEntityV2 resp;
                string kshCode = RenneZa.His.Common.His.his.HospitalCode;

                resp = await ServiceRequestV2.Get("AlsaVio.HCPoolURL.MZOutpatient/GetTimingState")
                    .Arg("GhmxId", ghMxId)
                    .Arg("HospitalCode", kshCode)
                    .RequestAsync();

                // Returns the inverse of the service's boolean. If Data is missing, bool.Parse
                // throws, and the catch shows the message and returns false.
                return !bool.Parse(resp?.Data?.ToString());
            }
            catch (Exception Ex)
            {
                WdWinUtils.Alert(Ex.Message,"消息");
            }
            return false;
        }

#if false // another version's CancelOperationYz: nothing calls it; it names MzYzRecViewModel.YzLb, MzYzRecViewModel.YzBm, MzYzRecViewModel.GyFs, which no part has
        /// <summary>
        /// 撤销医嘱操作
        /// </summary>
        /// <param name="yzLst">医嘱集合</param>
        public async void CancelOperationYz(List<MzYzRecViewModel> yzLst) {
            if (SelectedJiuZhenItem == null && PatientTabIndex != 1) return;
            if (WdWinUtils.AlertConfirm("确认要退号？")) return;
            try {
                this.Loading.Show(null);
                // Runs after the loading overlay is shown. The early return still reaches finally,
                // so the overlay is hidden.
                if (!YjIsRegister(yzLst, out string message)) {
                    WdWinUtils.Alert(message);
                    return;
                }
                List<string> undoYzCodeList = new List<string>();
                yzLst.ToList().ForEach(x => {
                    // Orders with YzLb 61, code "ZKYY" or GyFs "0" are left out of the list sent
                    // for undo.
                    if (x.YzLb != 61 &&
                        x.YzBm != "ZKYY" &&
                        x.GyFs != "0") {
                        undoYzCodeList.Add(x.YzBm);
                    }
                });
                string pid = SelectedJiuZhenItem.GhMxId;

                var resp = await ServiceRequestV2.Post("AlsaVio.HCPoolURL.MZOutpatient/UndoOperationYz")
                    .Json()
                    .Add("pid", pid)
                    .Add("undoYzCodeList", undoYzCodeList)
                    .Add("UserId", RenneZa.His.Common.His.his.UserId)
                    .Add("UserName", RenneZa.His.Common.His.his.UserName)
                    .Add("HospitalCode", RenneZa.His.Common.His.his.HospitalCode)
                    .RequestAsync();
                // A failed status is thrown so the catch shows the server message and the order
                // list is not reloaded.
                if (!resp.Status) {
                    throw new Exception(resp.Message);
                }
                // Only the codes the service returns under "qxsj" go to the voice-assistant
                // plugin. If that list is missing or empty, the plugin is not called.
                var undoYzCodeLst = resp.List<string>("qxsj", true);
                if (undoYzCodeLst != null && undoYzCodeLst.Count > 0) {
                    IFlytekPlug.CancelPrescription(pid, undoYzCodeLst);
                }
                // Reloads the visit's orders so the view matches the server after the undo.
                await Fragment.LoadYz(pid);
            } catch (Exception Exed) {
                WdWinUtils.Alert(Exed.Message);
            } finally {
                this.Loading.Hide();
            }
        }
#endif

        /// <summary>
        /// 导入模板
        /// </summary>
        /// <param name="templateInfo"></param>
        public async void UseYzTemp(MzDictYzTemplateInfo templateInfo) {
            if (SelectedJiuZhenItem == null) {
                Messager.Warning("请选择就诊记录");
                return;
            }
            try {
                this.Loading.Show("正在导入模板...");
                string pid = SelectedJiuZhenItem.GhMxId;
                var resp = await ServiceRequestV2.Post("AlsaVio.HCPoolURL.MZOutpatient/UseYzTemp")
                    .Json()
                    .Add("pid", pid)
                    .Add("UserId", RenneZa.His.Common.His.his.UserId)
                    .Add("UserName", RenneZa.His.Common.His.his.UserName)
                    .Add("HospitalCode", RenneZa.His.Common.His.his.HospitalCode)
                    .Add("model", templateInfo, true)
                    .RequestAsync();
                // A failed import is thrown so the alert shows the server message.
                if (resp.Status) {
                    Messager.Info("导入成功");
                } else {
                    throw new Exception(resp.Message);
                }
            } catch (Exception ex) {
                WdWinUtils.Alert(ex.Message, "消息");
                return;
            } finally {
                this.Loading.Hide();
            }
        }
    }
}
