/*
 * Saves an inpatient admission from the form. Edit mode hands off to Save. A new admission first
 * runs insurance pre-validation and then duplicate-name and repeat-admission prompts. It can also
 * reserve an advance-deposit invoice number before calling the backend Register. The RegisterId
 * that Register returns is then reused as the insurance admission number, the reservation's No and
 * the key for the third-party upload. The later steps are invoice printing, card writing, clearing
 * the form and posting the patient out.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using RenneZa.Controls.Component;
using RenneZa.Common.Extension;
using RenneZa.Common.Constant;
using RenneZa.His.ZhuYuan.Api;
using RenneZa.Common.Util;
using RenneZa.Common.Fragments;
using RenneZa.Api.V2;
using RenneZa.His.Common;
using RenneZa.His.ZhuYuan.Common.Utils;
using RenneZa.His.YiBao;
using RenneZa.His.YiBao.Exceptions;
using RenneZa.His.YiBao.Model;
using RenneZa.His.YiBao.Util;
using RenneZa.His.Common.Util;
using RenneZa.Api.V2.His.Api;
using RenneZa.Api.V2.His.Api.Auto;
using DbModels = RenneZa.His.Models.Db;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Threading.Tasks;
using System.Windows.Media.Effects;
using RenneZa.His.Models;
using RenneZa.ThirdParty.Interface;
using RenneZa.ThirdParty.Interface.MedicalCommunity;

namespace RenneZa.His.ZhuYuan.Fragments
{
    /// <summary>
    /// 【病人登记】视图模型
    /// </summary>
    /// <see cref="ZhuYuanDengJiFragment"/>
    public partial class ZhuYuanDengJiFragmentVM : ModalViewModel
    {
        private async System.Threading.Tasks.Task OnSaveDengJi()
        {
            // When validation fails, nothing else runs; ValidateWithMessage is expected to show
            // the reason itself.
            if (this.ValidateWithMessage())
            {

                // Editing an existing registration skips every duplicate, invoice and insurance
                // step below.
                if (Mode == DengJiType.EditDengJi)
                {
                    Save();
                    return;
                }

                YBZhuYuanPatient info = null;

                // Insurance patients only: info is built once here and reused after backend
                // registration. A validation failure aborts before anything is saved.
                if (!IsZiFei)
                {
                    info = BuildYBZhuYuanPatient();
                    try
                    {
                        YbService.Validate(YBValidateType.ZhuYuanDengJi, info);
                    }
                    catch (Exception e)
                    {
                        WdWinUtils.Alert(e.Message, Cst.TipDialogTitle);
                        return;
                    }
                }

                // 【姓名重复检查】
                DbModels.ZyRegisterInfo oRepeatName = await ZyRegisterInfoApi.FindByName(RenneZa.His.Common.His.his.HospitalCode, PatientName);
                // A hit only counts when it has a non-empty RegisterId, and answering Yes still
                // continues the admission.
                if (oRepeatName != null && !string.IsNullOrEmpty(oRepeatName.RegisterId))
                {
                    //显示姓名入院重复检查
                    if (WdWinUtils.AskYesNo(
                            $"{PatientName}？入院时间：{oRepeatName.EnterTime}  住院号：{oRepeatName.RegisterId}",
                            Cst.Caption_SavePromt) != MessageBoxResult.Yes)
                    {
                        return;
                    }
                }

                // The value is read as "days" or "days:是". For example, "30:是" gives iPatientTime
                // 30 and requires the admission diagnosis code for the lookup. "30" leaves code
                // empty. In both cases the search window starts 30 days before RuYuanDateTime.
                var sValue = HisModule.HisParam(ModuleId, HisSysParam.SYS_PA_100289, "", false);
                if (!string.IsNullOrEmpty(sValue))
                {
                    string[] arrParam = sValue.Split(new[] { ':' });
                    // Only the first segment must parse; a non-numeric day count aborts the save.
                    if (!int.TryParse(arrParam[0], out int iPatientTime))
                    {
                        ShowErrorMsg("系统参数【防重复入院检查天数】设置错误");
                        return;
                    }

                    string code = "";
                    if (arrParam.Length > 1 && "是".Equals(arrParam[1]))
                    {
                        if (string.IsNullOrEmpty(RuYuanZhenDuanCode))
                        {
                            ShowErrorMsg("系统参数【重复入院是否检查诊断】为是时,入院诊断不能为空");
                            return;
                        }

                        code = RuYuanZhenDuanCode;
                    }

                    // 【重复入院检查】
                    DbModels.ZyRegisterInfo oRepeatRegister = await ZyRegisterInfoApi.FindRepeat(RenneZa.His.Common.His.his.HospitalCode, PatientName, IDNumber, RuYuanDateTime.Value.AddDays(-iPatientTime), code);
                    if (oRepeatRegister != null)
                    {
                        //显示入院时间内是否有重复入院
                        if (WdWinUtils.AskYesNo($"该病人{PatientName} 医保结算后，存在单独入综合统筹姓名重复检查为{iPatientTime}天且{oRepeatRegister.EnterTime}，为{oRepeatRegister.RegisterId}入院诊断名称为{oRepeatRegister.LeaveDiagName}的病人\n 请确认是否继续入院？", Cst.Caption_SavePromt) != MessageBoxResult.Yes)
                        {
                            return;
                        }
                    }
                }

                // The request object is built before the invoice step so the chosen invoice number
                // and apply id can be attached to it.
                var obj = SaveData();

                try
                {
                    #region 【预交金发票打印】

                    //如果是交预交金，产生发票号
                    if (YuJiaoJinFaPiaoEnable && Advances > 0)
                    {
                        #region 开具预交金发票

                        // The suggested number is shown editable. ActionSubmited replaces ticketNo
                        // with whatever the user confirms, and the panel's Task looks up applyId
                        // for that number.
                        string ticketNo = await MenZhenZhuYuanApi.NewTicketNo(3);
                        string applyId = "";
                        var panel = new TextInputPanel("确定要使用此发票号码开具发票吗？", "预交金发票号码", ticketNo)
                        {
                            Task = async (number) =>
                            {
                                applyId = await GyInvoiceUseRecApi.GetApplyIdAsync(3, number);
                            }
                        };
                        var dialog = new FragmentDialogWindow(panel);
                        panel.ActionSubmited = number => { ticketNo = number; };
                        bool? b = dialog.ShowDialog();
                        // Cancelling, a null dialog result, or a missing number or apply id all
                        // return before Register, so nothing has been saved yet.
                        if (b ?? false)
                        {
                            if (string.IsNullOrEmpty(ticketNo) || string.IsNullOrEmpty(applyId))
                            {
                                return;
                            }

                            obj.InvoiceNo = ticketNo;
                            obj.InvoiceApplyId = applyId;
                        }
                        else
                        {
                            return;
                        }

                        #endregion
                    }

                    #endregion

                    #region 走后台登记

                    if (!IsZiFei)
                    {
                        // Non-self-pay admissions send MedicalTypeCode 0.
                        obj.MedicalTypeCode = 0;
                    }

                    // 住院号独账户
                    obj.IsZyhOnlyOnce = IsZhuYuanHaoOnlyOnce && IsJieZhuan;


                    // All later steps depend on these three returned fields. Once this call
                    // succeeds, the registration exists even if a later step fails.
                    JObject jRes = await ZyRegisterInfoApi.Register(obj);
                    string sRegisterId = jRes.Value<string>("RegisterId");
                    string sZhuYuanNo = jRes.Value<string>("ZhuYuanNo");
                    string sYibaoRegisterId = jRes.Value<string>("YibaoRegisterId");

                    #endregion

                    //上传医保入院
                    if (!IsZiFei)
                    {
                        // On this check the backend record has already been created, so returning
                        // here only skips the insurance upload and the remaining steps.
                        if ((YbService == null) || (info == null))
                        {
                            WdWinUtils.Alert("医保对象或入参为空,取消登记", Cst.TipDialogTitle);
                            return;
                        }

                        // The insurance admission uses the backend RegisterId, which is why this
                        // upload has to come after Register.
                        info.ZhuYuanNo = sRegisterId;
                        try
                        {
                            // A YBException is only reported and not rethrown, so the admission
                            // prompts and later steps still run. Other exception types fall to the
                            // outer catch.
                            YbService.Input(InputProperty.YiLiaoType, RuYuanType).ZhuYuanDengJi(info);
                        }
                        catch (YBException ex)
                        {
                            var res = ex.Message;
                            if (ex.Context.Exception != null)
                            {
                                res += "\n" + ex.Context.Exception.Message;
                            }

                            WdWinUtils.Alert(res, Cst.TipDialogTitle);
                        }
                    }

                    #region 【入院提示、发票打印】

                    //登记完成，根据结果判断是否打印发票
                    string msg =
                        $"该病人{PatientName} 已入院\n入院号为：{sZhuYuanNo}!\n" +
                        $"并建议预交医疗费：{Advances}元。";
                    // The message always states Advances. The print prompt appears only for a
                    // positive deposit; otherwise the message is shown as a plain alert.
                    if (Advances > 0)
                    {
                        if (WdWinUtils.AskYesNo(msg + "\n是否打印发票？", Cst.Caption_SavePromt) ==
                            MessageBoxResult.Yes)
                        {
                            // sRegisterId and obj.InvoiceNo are each passed twice. InvoiceNo holds
                            // the dialog's number only when the invoice step above ran; otherwise
                            // it keeps whatever SaveData set.
                            await ZhuYuanPrintUtil.PrintYuJiaoJin(
                                PatientName,
                                YiBaoNo,
                                RuYuanKeShiItem?.Name,
                                sZhuYuanNo,
                                Advances.ToString(CultureInfo.InvariantCulture),
                                sRegisterId,
                                sRegisterId,
                                Address,
                                obj.InvoiceNo,
                                "住院押金缴款单",
                                DateTime.Now.ToString("yyyy-MM-dd"),
                                "",
                                true,
                                obj.InvoiceNo,
                                RenneZa.His.Common.His.his.UserName,
                                IDNumber,
                                RuYuanDateTime.Value);
                        }
                    }
                    else
                    {
                        WdWinUtils.Alert(msg, Cst.TipDialogTitle);
                    }

                    #endregion

                    #region 更新复诊预约的就诊状态

                    // FuZhenYuYueId goes through long.Parse, so a non-numeric id throws into the
                    // outer catch after the admission is already registered.
                    if (FuZhenYuYueEnable && IsFuZhenYuYue && !string.IsNullOrEmpty(FuZhenYuYueId))
                    {
                        await GyReservationAutoApi.Update(new DbModels.GyReservation()
                        {
                            Id = long.Parse(FuZhenYuYueId),
                            No = sRegisterId,
                            JiuZhenDate = DateTime.Now
                        });
                    }

                    #endregion

                    #region 【就诊卡读写处信息写入，用于入院登记完成后卡信息的写入】

                    // Card writing is offered only when the parameter equals exactly "是", and then
                    // only if the user agrees.
                    if (HisModule.HisParam(ModuleId, HisSysParam.SYS_PA_100245, "", false) == "是"
                        && WdWinUtils.AskYesNo("是否写入就诊卡信息？", Cst.Caption_SavePromt) == MessageBoxResult.Yes)
                    {
                        await PrintRuYuanDengJiAsync(
                            PatientName,
                            RuYuanKeShiItem?.Name,
                            ZyCode,
                            IDNumber,
                            RuYuanDateTime.Value,
                            RenneZa.His.Common.His.his.UserName);
                    }

                    #endregion

                    //请空控件数据
                    NewInfo();

                    //上传医故通

                    var ypService = MCService.New(RenneZa.ThirdParty.Interface.ModuleUtil.YGT_YSWN);
                    if (ypService != null)
                    {
                        // The record is fetched by the local sRegisterId, so clearing the form
                        // with NewInfo beforehand does not affect it. The post is skipped when
                        // MCService.New returns null.
                        DbModels.ZyRegisterInfo registerInfo = await ZyRegisterInfoAutoApi.Get(sRegisterId, RenneZa.His.Common.His.his.HospitalCode);
                        ypService.PostPatientInfo(registerInfo, 1);
                    }
                }
                catch (Exception e)
                {
                    // Reports any failure from building the invoice onward. Steps that already
                    // completed, such as Register or printing, are not undone.
                    WdWinUtils.Alert("登记出现异常:" + e.Message, Cst.TipDialogTitle);
                }
            }
        }
    }
}
