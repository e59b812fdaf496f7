/*
 * Runs the action named by a string command parameter against the selected settlement record,
 * SelJieSuanItem. Invoice, insurance-receipt and prescription actions are handed to separate
 * handlers. Serial-number correction and pay-type change post to the service and call
 * LoadJieSuanData after a successful response. Copy actions put one field of the record on the
 * clipboard. A blank parameter or an empty selection ends the call before any action runs.
 */
using System;
using System.Linq;
using System.Windows;
using RenneZa.Common;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.His.Common;
using RenneZa.His.Models;
using RenneZa.His.Models.Db;
using RenneZa.His.YiBao;
using RenneZa.His.YiBao.Util;
using Renneza.Service.Client;

namespace RenneZa.His.MenZhen.Fragments
{
    public partial class MenZhenZongHeGuangLiViewModel : ListViewModel<object>
    {
        /// <summary>
        /// 开红冲蓝
        /// </summary>
        async void KaiHongChongLan(object param)
        {
            string sType = param.ToString();
            if(string.IsNullOrWhiteSpace(sType))
            {
                return;
            }
            // Every action below reads SelJieSuanItem, so no action starts without a selected
            // record.
            if (SelJieSuanItem == null)
            {
                Messager.Warning("请选择病人一条收费记录");
                return;
            }
            // The flag tells the handler whether the invoice is electronic: "普通发票" passes false
            // and "电子发票" passes true.
            if (string.Equals(sType, "普通发票") || string.Equals(sType, "电子发票"))
            {
                OrdinaryInvoiceProcess(!string.Equals("普通发票", sType), SelJieSuanItem);
                return;
            }
            if (string.Equals(sType, "医保电子票据") || string.Equals(sType, "医保普通票据") || string.Equals(sType, "医保混合票据"))
            {
                YiBaoMenuProcess(sType, SelJieSuanItem);
                return;
            }
            if (string.Equals(sType, "电子处方") || string.Equals(sType, "红像电子发票") || string.Equals(sType, "红像发票"))
            {
                ElectronicInvoiceMenuProcess(sType, SelJieSuanItem);
                return;
            }
            if (string.Equals(sType, "流水号冲正"))
            {
                // Correction is open only to organisations flagged as maintenance units.
                if (RenneZa.His.Common.His.IsWeiHuOrg == false)
                {
                    WdWinUtils.Alert("该功能为维护单位特殊功能，无法操作。");
                    return;
                }
                // A null medical type code is checked as 0.
                if (YBCommUtil.IsYbPatient(SelJieSuanItem.MedicalTypeCode ?? 0) == false)
                {
                    Messager.Warning("选中记录不是医保病人，请重新选择");
                    return;
                }
                // Nothing is posted unless the user confirms, and the prompt shows the patient's
                // name.
                if (WdWinUtils.WinConfirm("是否要冲正病人【" + SelJieSuanItem.PatientName + "】的病历记录?") == false)
                {
                    return;
                }
                try
                {
                    var response = ServiceRequestV2.Post("/api/ViewIntf/MzMedicalRecord/CorrentMedicalRecords")
                        .Json()
                        .Add("Id", SelJieSuanItem.Id)
                        .Add("HospitalCode", Common.His.his.HospitalCode)
                        .Request();
                    // A failed status returns here with no message of its own.
                    if (response.Status == false)
                    {
                        return;
                    }
                    Messager.Success("流水号冲正完成，请在【医保对接】再次上传流水记录");
                    // Reloads the settlement list so it shows the corrected record.
                    await LoadJieSuanData();
                }
                catch (Exception exp1)
                {
                    WdWinUtils.Alert(exp1.Message);
                }
                return;
            }

            if (string.Equals(sType, "流水查询") || string.Equals(sType, "复制卡号") || string.Equals(sType, "复制身份证号") || string.Equals(sType, "复制医保登记号") || string.Equals(sType, "复制医保结算号"))
            {
                try
                {
                    // Stays empty unless one branch below picks a field. "流水查询" copies the patient
                    // name and the "复制" actions copy the card, ID, insurance registration or
                    // insurance settlement number.
                    string cmdName = "";
                    if (string.Equals(sType, "流水查询"))
                    {
                        cmdName = SelJieSuanItem.PatientName;
                    }
                    else if (string.Equals(sType, "复制卡号"))
                    {
                        cmdName = SelJieSuanItem.CardNo;
                    }
                    else if (string.Equals(sType, "复制身份证号"))
                    {
                        cmdName = SelJieSuanItem.PersonCode;
                    }
                    else if (string.Equals(sType, "复制医保登记号"))
                    {
                        cmdName = SelJieSuanItem.YbRegisterCode;
                    }
                    else if (string.Equals(sType, "复制医保结算号"))
                    {
                        cmdName = SelJieSuanItem.YbSettleCode;
                    }
                    // A clipboard exception goes to the catch below, so no success message is
                    // shown in that case.
                    Clipboard.SetDataObject(cmdName);
                    Messager.Success("已经复制到剪贴板");
                }
                catch
                {

                }
                return;
            }
            if (string.Equals(sType, "修改支付方式"))
            {
                try
                {
                    // The dialog gets the record id and the current pay type as a string.
                    PayTypeFgm fgm = new PayTypeFgm(SelJieSuanItem.Id, SelJieSuanItem.PayType.ToString());
                    FragmentDialogWindow dialog = new FragmentDialogWindow(fgm);
                    var IsDialogOk = dialog.ShowDialog();
                    // Cancelling or closing the dialog leaves the pay type unchanged.
                    if(IsDialogOk == true)
                    {
                        // payItem is the option the user selected, and payOld is the option whose
                        // PayCode matches the record's current pay type.
                        var payItem = fgm.Model.ZhiFuTypeList.ToList().Find(a => a.IsSelected); // 选项的支付方式
                        var payOld = fgm.Model.ZhiFuTypeList.ToList().Find(a => a.PayCode.Equals(SelJieSuanItem.PayType.ToString()));//原来的支付方式
                        // Picking the current pay type again sends no request.
                        if (payItem.PayCode.Equals(SelJieSuanItem.PayType.ToString()))
                        {
                            // 相同无需操作
                            return;
                        }
                        if( MessageBox.Show("确定要将支付方式从【" + payOld.PayName + "】修改为【" + payItem.PayName + "】吗？",
                            "修改支付方式", MessageBoxButton.YesNo, MessageBoxImage.Question) != MessageBoxResult.Yes)
                        {
                            return;
                        }
                        // The record id comes from the dialog model, which was built from
                        // SelJieSuanItem.Id.
                        var response = ServiceRequestV2.Post("/api/ViewIntf/MzMedicalRecord/UpdatePayType")
                            .Json()
                            .Add("recordid", fgm.Model.Id)
                            .Add("paycode", payItem.PayCode)
                            .Request();
                        if(response.Status == false)
                        {
                            return;
                        }
                        Messager.Success("修改支付方式完成，请及时同报销机构沟通");
                        // Reloads the list so the new pay type shows.
                        await LoadJieSuanData();
                    }
                }
                catch(Exception exp)
                {
                    // The null-conditional call means no warning is shown if Messager is null.
                    Messager?.Warning(exp.Message);
                }
                return;
            }
        }
    }
}
