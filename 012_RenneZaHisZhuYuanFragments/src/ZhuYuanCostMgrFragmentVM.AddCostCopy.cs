/*
 * Three handlers act on the currently selected Cost record and the shared hospital code: copying a
 * settled patient into a new registration, deleting a patient, and sending an instate request for
 * the hospital. Each calls the registration API and reports back through alerts or error messages.
 * Copying runs in order: settlement check, lookup by name, one or two yes/no prompts, the
 * CopyPatientFgm dialog, then CopyRegister. Deletion goes through the shared patient-edit routine
 * and reloads the list on success.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using RenneZa.Api.V2.His.Api;
using RenneZa.His.Common;
using RenneZa.His.Models;
using RenneZa.His.Models.Db;
using RenneZa.Common;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.His.ZhuYuan.Fragments.PatientInfo;
using Newtonsoft.Json;
using log4net;

namespace RenneZa.His.ZhuYuan.Fragments
{
    using His = RenneZa.His.Common.His;
    public partial class ZhuYuanCostMgrFragmentVM : ModalViewModel
    {
        private async void AddCostCopy()
        {
            // IsSettlement is converted to an integer, so only a value that converts to 1 lets the
            // copy go on; a missing selection stops here too.
            if (Cost == null || Convert.ToInt32(Cost.IsSettlement) != 1)
            {
                ShowErrorMsg("病人需结算完成后，才能复制", IconType.Error);
                return;
            }
            var exist = await ZyRegisterInfoApi.FindByName(His.his.HospitalCode, Cost.Name);
            // A registration found under the same name with a non-empty RegisterId only triggers a
            // warning; answering Yes still lets the copy continue.
            if (exist != null && !string.IsNullOrEmpty(exist.RegisterId))
            {

                MessageBoxResult ret = WdWinUtils.AskYesNo(string.Format("{0}[{1}]尚未完成出院结算，ID号为{2},当前无法进行复制，如需重新在开放病床上复制病人信息，你可以先执行出院结算操作（此处提示操作无实际出院操作）,然后进行复制病人操作。", Cost.Name, exist.EnterTime, exist.ZyCode, exist.RegisterId), "提示");
                if (ret != MessageBoxResult.Yes) return;
            }
            // This confirmation is asked every time, whether or not the earlier warning appeared.
            MessageBoxResult ret1 = WdWinUtils.AskYesNo("是否执行出院结算操作（此处提示操作无实际出院操作！）,然后进行复制病人操作。", "提示");
            if (ret1 != MessageBoxResult.Yes) return;
            var fgm = new CopyPatientFgm();
            fgm.Model.OriRegister = Cost.Name + "(" + Cost.RegisterId + ")";
            FragmentDialogWindow vm = new FragmentDialogWindow(fgm);

            if (vm.ShowDialog() == true)
            {
                try
                {
                    var ret2 = await ZyRegisterInfoApi.CopyRegister(new Dictionary<string, dynamic>()
                {
                    {"hospitalCode", His.his.HospitalCode},
                    {"registerId", Cost.RegisterId},
                    {"ruyuanDate", fgm.Model.RuYuanDate},
                    {"isUseBed", fgm.Model.IsUseBed},
                    {"isCopyCase", fgm.Model.IsCopyCase},
                    {"isCopyClinicDoctor", !fgm.Model.IsCopyCaseTmplOnly},
                    {"isCopyHisZhuYuanhao", fgm.Model.IsZhuYuanHaoOnlyOnce && fgm.Model.IsJieZhuan}
                });

                    string msg = !string.IsNullOrEmpty(ret2.message) ? "提示：" + ret2.message : "";
                    WdWinUtils.Alert(String.Format("姓名：{0}，复制病人成功. 新登记ID:{1},{2}", ret2.data, ret2.registerId, msg), "操作提示");
                }
                catch (Exception ex)
                {
                    ShowErrorMsg("操作失败-" + ex.Message, RenneZa.Common.Constant.IconType.Error);
                }

            }


        }


        private async void AddCostDelete()
        {
            // Only the two status strings tested here allow deletion; every other status, or no
            // selection, stops with a warning.
            if (Cost == null || (Cost.ZhuYuanStatus != "在院" && Cost.ZhuYuanStatus != "未办入院"))
            {
                Messager?.Warning("未选择[在院]或[待办理入院性质的],不能执行删除操作!");
             
                return;
            }
            try
            {
                var edit = await RuChuZhuanKeMgrFragmentVM.EditPatientInfo(Cost.RegisterId, false, false, true, true);
                // A non-null result counts as success; only then is the list reloaded.
                if (edit != null)
                {
                    WdWinUtils.Alert("删除病人成功！", "操作提示");
                    LoadData("");
                }
            }
            catch (Exception ex)
            {
                ShowErrorMsg("更新失败-" + ex.Message, RenneZa.Common.Constant.IconType.Error);

            }

        }


        private async void AddCostOut()
        {
            try
            {
                // The request always sends instateCode 1 with the current hospital code, and the
                // returned value is shown as is.
                var ret = await ZyRegisterInfoApi.InstateHospitalCode(new Dictionary<string, object>() {
                    { "instateCode", 1 },
                    { "hospitalCode", His.his.HospitalCode }
                });

                WdWinUtils.Alert($"借助一体机接收执过病人记录为：{ret}", "操作提示");
            }
            catch (Exception ex)
            {
                ShowErrorMsg("操作失败-" + ex.Message, RenneZa.Common.Constant.IconType.Error);
            }
        }
    }
}
