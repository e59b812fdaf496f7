using Newtonsoft.Json.Linq;
using RenneZa.Api.V2.His.Api;
using RenneZa.Common;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.Controls;
using RenneZa.Emr.Main.Fragments.BingLiSystemSettings;
using RenneZa.His.Common;
using RenneZa.His.Models.Db;
using RenneZa.His.Models.Model;
using RenneZa.His.YiBao;
using RenneZa.His.YiJi;
using RenneZa.His.ZhuYuan.Api;
using RenneZa.His.ZhuYuan.Fragments.Cost;
using RenneZa.His.ZhuYuan.Fragments.PatientInfo;
using RenneZa.His.ZhuYuan.Model;
using RenneZa.Lis.Agreement;
using RenneZa.ThirdParty.Api;
using RenneZa.ThirdParty.Interface;
using RenneZa.ThirdParty.Interface.MedicalCommunity;
using System;
using System.Collections.Generic;
using System.Drawing.Printing;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using MenuItem = System.Windows.Controls.MenuItem;
using MessageBox = System.Windows.MessageBox;
using MouseButtons = System.Windows.Forms.MouseButtons;

namespace RenneZa.His.ZhuYuan.Fragments {
    public partial class RuChuZhuanKeMgrFragmentVM : ModalViewModel {
        private async void YuRuYuan() {
            // Editing needs an admitted patient, meaning a bed that carries a registration id.
            if (Bed == null || string.IsNullOrEmpty(Bed.RegisterId))
            {
                ShowErrorMsg("病人未入院,请先执行入院", IconType.Warning);
                return;
            }
            try
            {
                PatientInfoEditFgmVM obj = await EditPatientInfo(Bed.RegisterId, true, true, false, false);
                // A null result means the edit produced nothing. No reload and no post happen.
                if (obj != null)
                {
                    WdWinUtils.Alert("修改成功", "操作提示");
                    LoadData();

                    // New may return null, and then no patient info is posted. This runs after the
                    // reload.
                    MCService.New(RenneZa.ThirdParty.Interface.ModuleUtil.YGT_YSWN)?.PostPatientInfo(obj, 1);
                }
            }
            catch (Exception ex)
            {
                ShowErrorMsg("修改病人信息失败\n" + ex.Message, IconType.Warning);
            }
        }

        public static async Task<object> OnEditPatientInfo(params object[] p)
        {
            if (p.Length < 3)
                throw new Exception("参数不足");

            // The third flag forces the second one on. The array must hold a string and two bools,
            // or the casts throw.
            return await EditPatientInfo((string)p[0], (bool)p[1] || (bool)p[2], (bool)p[2], false, false);
        }

        private async void FenChuang()
        {
            if (Bed == null)
            {
                ShowErrorMsg("请先选择床位", IconType.Warning);
                return;
            }
            try
            {
                PatientFenChuangFgm fgm = new PatientFenChuangFgm();
                fgm.Model.KeShiId = KeShiId.ToString();
                fgm.Model.ZhuYuanNo = Bed.RegisterId;
                fgm.Model.ZyCode = Bed.ZyCode;
                // An empty bed fills the dialog's own bed fields. An occupied bed is passed as the
                // assigned bed instead.
                if (string.IsNullOrEmpty(Bed.RegisterId))
                {
                    fgm.Model.Bed = Bed.BedName;
                    fgm.Model.BedId = Bed.BedId;
                }
                else
                    fgm.Model.AssignedBedId = Bed.BedId;
                fgm.Model.Init();
                FragmentDialog fog = new FragmentDialog(fgm);
                if (fog.ShowDialog() == true)
                {
                    var model = fgm.Model;
                    var apiDataDic = new Dictionary<string, object>();
                    // Three payload shapes. A swap when the target bed is occupied. A move to an
                    // empty target. A plain assignment when no target bed is set. Every shape
                    // carries replaceBedModel and patientId.
                    if (model.AssignedBedId != null)
                    {
                        if (!string.IsNullOrEmpty(model.ToBed?.RegisterId))
                        {
                            // 原床位有病人
                            if (WdWinUtils.AskYesNo("床位上分配了病人 " + model.ToBed.RegisterId + " !\r\n是否执行换床操作。", "提示") != MessageBoxResult.Yes)
                            {
                                // Declining the swap leaves both beds unchanged; the API is never
                                // called.
                                return;
                            }

                            var zhuYuanInfoModel = await ZyRegisterInfoApi.GetModel(RenneZa.His.Common.His.his.HospitalCode, model.ToBed.RegisterId);

                            // Status 1 keeps the other patient on the assigned bed record, so the
                            // server can move them.
                            var assignedBed = new ZyDictBed()
                            {
                                RegisterId = model.ToBed.RegisterId,
                                Id = model.AssignedBedId.Value,
                                BedName = model.AssignedBed,
                                Status = 1,
                            };

                            apiDataDic["assignedBedModel"] = assignedBed;
                            apiDataDic["zhuYuanInfoModelId"] = zhuYuanInfoModel.Id;

                            // These braces are a plain block, not an initializer. The properties
                            // are set after construction.
                            var replaceBedModel = new ZyDictBed();
                            {
                                // BedId and Patient must be set by the dialog. A null here throws
                                // and is reported by the catch below.
                                replaceBedModel.Id = model.BedId.Value;
                                replaceBedModel.RegisterId = model.ZhuYuanNo;
                                replaceBedModel.BedName = model.Bed;
                            }
                            apiDataDic["replaceBedModel"] = replaceBedModel;

                            apiDataDic["patientId"] = model.Patient.Id;
                        }
                        else
                        {
                            // Status 0 with an empty RegisterId marks the target bed as
                            // unoccupied.
                            var emptyBed = new ZyDictBed()
                            {
                                Id = model.AssignedBedId.Value,
                                RegisterId = "",
                                Status = 0,
                            };
                            apiDataDic["assignedBedModel"] = emptyBed;

                            var replaceBedModel = new ZyDictBed();
                            {
                                replaceBedModel.Id = model.BedId.Value;
                                replaceBedModel.RegisterId = model.ZhuYuanNo;
                                replaceBedModel.BedName = model.Bed;
                            }
                            apiDataDic["replaceBedModel"] = replaceBedModel;
                            apiDataDic["patientId"] = model.Patient.Id;
                        }
                    }
                    else
                    {
                        var replaceBedModel = new ZyDictBed();
                        {
                            replaceBedModel.Id = model.BedId.Value;
                            replaceBedModel.RegisterId = model.ZhuYuanNo;
                            replaceBedModel.BedName = model.Bed;
                        }
                        apiDataDic["replaceBedModel"] = replaceBedModel;
                        apiDataDic["patientId"] = model.Patient.Id;
                    }

                    await ZyRegisterInfoApi.AllowBed(apiDataDic);

                    LoadData();
                }
            }
            catch (Exception ex)
            {
                ShowErrorMsg("病人分床\n" + ex.Message, IconType.Warning);
            }

        }

        private async void ChuYuanQueRen()
        {
            if (Bed == null || string.IsNullOrEmpty(Bed.RegisterId))
            {
                ShowErrorMsg("请先选择病人", IconType.Warning);
                return;
            }

            PatientCostModel costModel = null;
            try
            {
                costModel = await ZyRegisterInfoApi.GetPatientCost(RenneZa.His.Common.His.his.HospitalCode, Bed.RegisterId);
                var costJson = await PatientCostApi.GetCostAuditInfo(RenneZa.His.Common.His.his.HospitalCode, Bed.RegisterId);

                // A missing key counts as 0, so a response without these fields also passes the
                // zero test below.
                decimal totalCost = costJson.Value<decimal?>("totalCost") ?? 0;
                decimal InitialDeposit = costJson.Value<decimal?>("InitialDeposit") ?? 0;
                DateTime Date = (DateTime)costModel.EnterTime;

                // Cancellation is offered only when both totals are zero and the admission month
                // equals the current month. The method returns whether or not the user agrees, so
                // the discharge review never opens in this case.
                if (totalCost == 0 && InitialDeposit == 0 && Date.Month == HisUtils.GetDate().Month)
                {
                    if (WdWinUtils.AskYesNo("检测到患者离院时费用不足20，是否撤销离院？", "提示") == MessageBoxResult.Yes)
                    {
                        await ZhuYuanCostMgrFragmentVM.TuiHao(costModel, true);
                        LoadData("");
                    }
                    return;
                }
            }
            catch (Exception ex)
            {
                // Any failure in the cost lookups ends the action here, before the
                // unfinished-order check.
                WdWinUtils.Alert($"出院结算出错，错误原因: \r\n{ex.Message}", "操作提示");
                return;
            }

            // A non-empty result means unfinished orders remain, and the review is blocked. The
            // returned string is shown as the registration number.
            try
            {
                var zhuYuanNo = await RuChuZhuanKeApi.ListYiZhuNotFinished(RenneZa.His.Common.His.his.HospitalCode, Bed.RegisterId, KeShiId.ToString());
                if (!string.IsNullOrEmpty(zhuYuanNo))
                {
                    WdWinUtils.Alert($"病人还有未完成医嘱，住院号：{zhuYuanNo}", "操作提示");
                    return;
                }
            }
            catch (Exception ex)
            {
                WdWinUtils.Alert($"查询未完成医嘱出错，错误原因: \r\n{ex.Message}", "操作提示");
                return;
            }

            var fgm = new JieSuanAuditFgm();
            fgm.Model.ZhuYuanNo = Bed.RegisterId;
            fgm.Model.CostInfo = costModel;
            fgm.Model.Init();
            // The result is handled only when the review fragment closes, so nothing after the
            // push waits on it.
            fgm.ClosedEventAction = () =>
            {
                OnCurrentOk(fgm);
            };

            Fragment.FragmentStackPush(new FragmentHolder(fgm), -1);
            // Another version's close handler: it reads a result code the settlement review does not
            // have (the review records IsDoJieSuan) and prints through PrintForm/So/ChuYuanJieSuanFgm,
            // which exist nowhere in the program. It repeats OnCurrentOk (.3), which is the one built.
#if false
            void Func(int res)
            {
                // Result codes: 0 does nothing; 11 sends the user to the settlement screen without
                // saving a status; any other value is saved as a PatientCostStatus. Of those, 2 is
                // pre-discharge and 1 is discharge.
                if (res == 0)
                    return;
                if (res == 11)
                {
                    if (WdWinUtils.AskYesNo("请移步出院结算界面执行出院!\r\n\r\n按[是]返回出院结算界面!", "提示") != MessageBoxResult.Yes)
                        return;
                    Fragment.FragmentStackPush(new FragmentHolder(new ChuYuanJieSuanFgm()));
                    return;
                }
                PatientCostApi.SavePatientCostStatus((ZyRegisterInfo)Bed, (PatientCostStatus)res);
                PrintForm printForm = new PrintForm();

                var printModel = new PrintFormVM();
                printModel.InitV2(4);
                printForm.Model = printModel;
                printForm.LoadReport();
                printModel.HuanZheInfo = Bed;
                // A slip prints only if the user agrees and the print model reports label printing
                // as available.
                if (res == 2 && So.IsTrue(WdWinUtils.AskYesNo("是否打印预离院小条？", "提示")))
                {
                    if (So.IsTrue(printModel.LabelPrintable))
                    {
                        foreach (var printVm in printForm.Model.GetYuLiYuanTips(new[] { Bed }))
                        {
                            printVm.IsLabelPrint = true;
                            printVm.Print();
                        }
                    }
                }
                if (res == 1 && So.IsTrue(WdWinUtils.AskYesNo("是否打印出院小条？", "提示")))
                {
                    if (So.IsTrue(printModel.LabelPrintable))
                    {
                        foreach (var printVm in printForm.Model.GetChuYuanTips(new[] { Bed }))
                        {
                            printVm.IsLabelPrint = true;
                            printVm.Print();
                        }
                    }
                }

                if (res == 2)
                {
                    WdWinUtils.Alert("预离院确认成功,请通知病人去交完费用后确认出院!", "");
                }
                else if (res == 1)
                {
                    WdWinUtils.Alert("出院确认成功!", "");
                }
                LoadData();
            }
#endif
        }
    }
}
