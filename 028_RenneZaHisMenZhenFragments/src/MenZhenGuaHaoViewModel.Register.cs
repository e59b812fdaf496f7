/*
 * Backs a registration screen in four ways: it loads the register types and their fee lines,
 * fetches a Ylzh, opens a print selection view for a flow, and runs the full registration and
 * settlement. Register is the core path. It validates the input, builds an MzRegisterInfo and an
 * MzSettlement, and runs the YiBao pre-settlement and settlement when the patient type needs it
 * and the fee is above zero. It then fills the shared param dictionary and sends it to
 * MzSettlementApi.RegisterSettlement. After a successful save it confirms the YiBao settlement,
 * then clears and reloads the screen. Several methods are async void and catch their own
 * exceptions, reporting them through Messager instead of to the caller.
 */
using HC.View;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.SqlClient;
using System.Linq;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using RenneZa.His.MenZhen.ViewModel;
using RenneZa.His.Models;
using RenneZa.His.Models.Db;
using RenneZa.Common.Constant;
using RenneZa.Common.Extension;
using RenneZa.Common.Fragments;
using RenneZa.Common.Model.View;
using RenneZa.His.Common;
using RenneZa.His.Common.Api;
using RenneZa.His.Common.HisCache;
using RenneZa.His.MenZhen;
using RenneZa.His.MenZhen.Util;
using RenneZa.His.YiBao;
using RenneZa.His.YiBao.Exceptions;
using RenneZa.His.YiBao.Model;
using RenneZa.ThirdParty.Api.GzHealthCode;
using RenneZa.ThirdParty.Api.GzHealthCode.Response;
using RenneZa.His.YiBao.Util;
using Microsoft.Win32;
using System.Security.Policy;
using RenneZa.His.MenZhen.Fragments.DoctorWorkstation;
using Renneza.Service.Client;
using RenneZa.Api.V2.His.Api;
using Renneza.Service.Client.Data;
using System.Runtime.CompilerServices;
using System.IO.Ports;
using RenneZa.Common.Interfaces;

namespace RenneZa.His.MenZhen.Fragments {
    public partial class MenZhenGuaHaoViewModel : ListViewModel<object> {

        /// <summary>
        /// The brlx argument is the patient-type filter for the cached register type table, and the
        /// department filter is fixed to SysConstant.MZ. Any failure is reported through Messager
        /// and not rethrown, since callers of an async void cannot observe it.
        /// </summary>
        public async void LoadRegisterTypes(int brlx) {
            try {
                this.Djlx = HisLocalCacheUtil.LoadTableData(HisLocalCacheUtil.Register_Type, new Dictionary<string, object> {
                    {
                        btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(28042),
                        brlx
                    },
                    {
                        btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(28058),
                        SysConstant.MZ
                    }
                }, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(34114));
                MenZhenGuaHaoViewModel menZhenGuaHaoViewModel = this;
                List<object> djlx = this.Djlx;
                // Indexing element 0 throws when Djlx is an empty list; the catch below reports
                // that as an error. A null Djlx just clears SelectedDjlx.
                menZhenGuaHaoViewModel.SelectedDjlx = ((djlx != null) ? djlx[0] : null);
                if (this.RegisterFareItem != null) {
                    // A null fee list is turned into an exception so that the catch shows the
                    // load-failure message, not a null-reference error.
                    List<object> result = await this.LoadRegisterFare();
                    if (result == null) {
                        throw new Exception(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(87720));
                    }
                    this.RegisterFareDetailList = new ObservableCollection<object>(result);
                }
                // If SelBrlxValue is anything other than this fixed value, extraction runs for
                // that value and the method ends, so the Ylzh reset below is reached only for that
                // one value.
                if (!string.Equals(this.SelBrlxValue, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(1696))) {
                    this.OnCommandExtract(this.SelBrlxValue);
                    return;
                }
                // Clears Ylzh only when it is not user-editable, leaving any number the user typed
                // in place.
                if (!this.IsEditYLZH) {
                    this.Ylzh = "";
                }
            } catch (Exception exception) {
                IMessager messager = this.Messager;
                if (messager != null) {
                    messager.Error(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(87764) + exception.Message);
                }
            }
        }

        /// <summary>
        /// Has no try/catch, so a request or parsing failure surfaces in the returned Task for the
        /// caller to handle.
        /// </summary>
        public async Task ShowPrintWindow(string flowNo) {
            ResponseEntityV2 response = await ServiceRequestV2.Get(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(77430))
                .Arg(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(3376), flowNo)
                .Arg(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(64898), RenneZa.His.Common.His.his.HospitalCode)
                .RequestAsync("", true, 1);
            // Reads the record list from the response, maps its underscore-separated keys to
            // camel-case MzYzRecViewModel properties, and hands the list and flowNo to the print
            // window.
            MzSelectPrintWindow printWindow = new MzSelectPrintWindow(new ObservableCollection<MzYzRecViewModel>(DbDataConvert.ParseCameCaseList<MzYzRecViewModel>(response.List<Dictionary<string, object>>(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(55390), true), '_')).ToList<MzYzRecViewModel>(), flowNo);
            // Shows the print window by pushing it onto the fragment stack instead of opening a
            // separate window.
            this.Fragment.FragmentStackPush(new FragmentHolder(printWindow, false), -1);
        }

        /// <summary>
        /// The order is fixed: validate, build the register and settlement records, run the YiBao
        /// pre-settlement and settlement, optionally check the invoice, save through the service,
        /// and confirm YiBao only after the save. Every exit, including the early returns, goes
        /// through the finally block.
        /// </summary>
        public async void Register()
        {
            YBMenZhenJieSuan ybmenZhenJieSuan = null;
            MzRegisterInfo mzRegisterInfo = null;
            MzRegisterInfo register = null;
            // Copies ybPatient into a local once, so every step of this run uses the same patient
            // even if the field changes during an await.
            YBPatient patient = this.ybPatient;
            try
            {
                try
                {
                    // A non-numeric SelBrlxValue throws here. The general catch reports it, and no
                    // undo runs because ybmenZhenJieSuan is still null.
                    int brlx = int.Parse(this.SelBrlxValue);
                    if (YBCommUtil.IsYbPatient(brlx))
                    {
                        this.InitDiagnotis();
                        if (patient == null)
                        {
                            this.ShowErrorMsg(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(87786), IconType.Error);
                            return;
                        }
                    }
                    else if (this.IsEditYLZH && !await this.ValidYlzh())
                    {
                        return;
                    }
                    // The loading indicator appears only after the patient checks. Returns before
                    // or after this point still reach Loading.Hide in finally.
                    this.Loading.Show(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(87832));
                    if (!this.ValidateWithMessage())
                    {
                        this.ShowErrorMsg(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(58514), IconType.Error);
                        return;
                    }
                    // A false result returns without a message from this method.
                    if (!this.CheckDataIsOK())
                    {
                        return;
                    }
                    // ghSumFare controls three later steps: building fee details, the YiBao
                    // settlement, and the invoice lookup. With a total of 0, all three are skipped
                    // and the invoice entry stays "".
                    this.ghSumFare = this.GetGhSumFare();
                    mzRegisterInfo = this.GetMzRegisterInfo(brlx, patient);
                    // The generated RegisterId is copied to the settlement below. It is also what
                    // lets the YBException handler delete the register record.
                    mzRegisterInfo.RegisterId = await BaseModuleApi.GetSnowId();
                    // The YbCard is carried over from the last registration only for a non-YiBao
                    // patient with YiLiaoCodeEdit set, and only when both Zjhm and Brxm match.
                    // Clearing LastMzRegisterInfo after success stops it from applying again.
                    if (this.LastMzRegisterInfo != null &&
                        !YBCommUtil.IsYbPatient(brlx) && this.YiLiaoCodeEdit &&
                        this.LastMzRegisterInfo != null && this.LastMzRegisterInfo.IdentifyCode == this.Zjhm &&
                        this.LastMzRegisterInfo.Name == this.Brxm)
                    {
                        mzRegisterInfo.YbCard = this.LastMzRegisterInfo.YbCard;
                    }
                    register = mzRegisterInfo;
                    var result = new
                    {
                        details = new List<MzSettlementDetail>()
                    };
                    MzSettlement hospSettlement = this.GetMzSettlement(brlx);
                    hospSettlement.RegisterId = register.RegisterId;
                    if (this.ghSumFare > decimal.Parse("0"))
                    {
                        // Adds one MzSettlementDetail per entry in RegisterFareDetailList. Price
                        // and Money are read from the txxmdj field with "0" as the fallback, so a
                        // missing field gives a zero price and does not throw.
                        this.RegisterFareDetailList.ToList<object>().ForEach(delegate (object m)
                        {
                            GyDictZtInfo registerFareItem = this.RegisterFareItem;
                            string fieldName = btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(88180);
                            string fareCode = DataUtil.GetItemValue(m, fieldName);
                            object obj = ViewModelUtils.GetField(registerFareItem, fieldName, fareCode);
                            result.details.Add(new MzSettlementDetail
                            {
                                FeeCode = ((obj != null) ? obj.ToString() : null),
                                FeeName = ViewModelUtils.GetField(registerFareItem, "lyshfl_name", registerFareItem.Name).ToString(),
                                Price = decimal.Parse(ViewModelUtils.GetField(registerFareItem, "txxmdj", "0").ToString()),
                                PlanPrice = new decimal?(decimal.Parse("0")),
                                Money = new decimal?(decimal.Parse(ViewModelUtils.GetField(registerFareItem, "txxmdj", "0").ToString()))
                            });
                        });
                    }
                    YbTyGrxx01 ybTyGrxx01 = CommUtil.GetYbTyGrxx01(patient);
                    List<YbTyGrxx02> ybTyGrxx02 = CommUtil.GetYbTyGrxx02(patient);
                    List<YbMzJsxx01> list = null;
                    List<YbMzJsxx02> list2 = null;
                    List<YbMzCostDetail> list3 = null;
                    // YiBao settlement runs only for a YiBao patient with a positive total. A
                    // false pre-settlement result ends registration before any settlement is made.
                    if (YBCommUtil.IsYbPatient(brlx) && this.ghSumFare > 0.0M)
                    {
                        if (!this.YiBaoYuJieSuan(register))
                        {
                            return;
                        }
                        // Copies the YiBao registration, settlement ids and amounts onto the
                        // hospital settlement, so the saved record holds the split between fund
                        // payments and personal cash.
                        ybmenZhenJieSuan = this.YiBaoJieSuan(register);
                        hospSettlement.YbRegisterCode = ybmenZhenJieSuan.YiBaoDengJiId;
                        hospSettlement.RegisterType = ybmenZhenJieSuan.YBPayType;
                        hospSettlement.YbSettleCode = ybmenZhenJieSuan.YBJieSuanId;
                        hospSettlement.YbInsuranceType = ybmenZhenJieSuan.InsureType;
                        hospSettlement.TotalMoney = new decimal?(ybmenZhenJieSuan.Cost);
                        hospSettlement.YbReimburse = new decimal?(ybmenZhenJieSuan.YBTotalPay);
                        hospSettlement.YbBasicOverall = new decimal?(ybmenZhenJieSuan.YBTongChouCost);
                        hospSettlement.YbAccountPay = new decimal?(ybmenZhenJieSuan.YBGeRenCost);
                        hospSettlement.YbOtherReimburse = new decimal?(ybmenZhenJieSuan.YBOtherCost);
                        hospSettlement.ShiShouMoney = new decimal?(ybmenZhenJieSuan.GeRenCash);
                        list = ybmenZhenJieSuan.Jsxx01List;
                        list2 = CommUtil.GetYbJsxx02(ybmenZhenJieSuan);
                        list3 = CommUtil.GetYbCostDetail(ybmenZhenJieSuan);
                    }
                    // param is a shared field, so it is cleared first to keep keys from a previous
                    // registration out of this request.
                    this.param.Clear();
                    this.param["settlement"] = hospSettlement;
                    this.param["registerFees"] = result.details;
                    this.param["hasFare"] = (RenneZa.His.Common.His.his.IsInvoiceEnable ? btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(1920) : btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(1696));
                    // The invoice entry defaults to "" and is replaced with the CheckInvoice
                    // result only when the fee is positive and invoices are enabled.
                    this.param[btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(87898)] = "";
                    this.param[btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(87922)] = ybTyGrxx01;
                    this.param[btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(87942)] = ybTyGrxx02;
                    this.param[btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(87970)] = list;
                    this.param[btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(87998)] = list2;
                    this.param[btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(88026)] = list3;
                    this.param[btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(88062)] = mzRegisterInfo;
                    if (this.ghSumFare > decimal.Parse("0") && RenneZa.His.Common.His.his.IsInvoiceEnable)
                    {
                        Dictionary<string, object> param = this.param;
                        param[btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(87898)] = await this.CheckInvoice(this.Fphm);
                    }
                    // The ?? "" keeps a null Zjhm from being passed to ContainsKey. With no mapped
                    // health code, the entry sent is "".
                    HealthCodeVerifyResponse value = HealthCodeUtil.IdNoHealthCodeMap.ContainsKey(this.Zjhm ?? "")
                        ? (HealthCodeVerifyResponse)HealthCodeUtil.IdNoHealthCodeMap[this.Zjhm]
                        : null;
                    this.param[btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(88094)] = ((value == null) ? "" : value.GzCodeID);
                    // If this save throws, ybmenZhenJieSuan is already set, so the general catch
                    // calls MenZhenJieSuanUndo to reverse the YiBao settlement.
                    MzSettlement settlement = await MzSettlementApi.RegisterSettlement(this.param);
                    // Confirmation comes only after the hospital settlement is saved, so a failed
                    // save can still be undone instead of leaving a confirmed YiBao settlement.
                    if (YBCommUtil.IsYbPatient(brlx) && this.ghSumFare > 0.0M && ybmenZhenJieSuan != null)
                    {
                        this.ybService.MenZhenJieSuanConfirm(this.menZhenPatient, ybmenZhenJieSuan);
                    }
                    this.GhSuccAfter(register, settlement);
                    this.LastMzRegisterInfo = null;
                    this.clearShow();
                    this.loadMzRegisterList();
                }
                catch (YBException ybexception)
                {
                    // On a YiBao error, the register record is deleted if an id was already
                    // assigned, and the message is shown in an alert. This handler does not call
                    // MenZhenJieSuanUndo.
                    if (register != null && !string.IsNullOrWhiteSpace(register.RegisterId))
                    {
                        await MzRegisterInfoApi.Delete(register);
                    }
                    WdWinUtils.Alert(ybexception.Message, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(3358));
                }
                catch (Exception ex)
                {
                    // Undo runs only when a YiBao settlement result exists and the menZhenPatient
                    // field is set; errors from earlier steps are only reported.
                    if (this.menZhenPatient != null && ybmenZhenJieSuan != null)
                    {
                        this.ybService.MenZhenJieSuanUndo(this.menZhenPatient);
                    }
                    IMessager messager = this.Messager;
                    if (messager != null)
                    {
                        messager.Error(ex.Message);
                    }
                }
            }
            finally
            {
                // Re-enables the register button and hides the loading indicator on every exit,
                // whether the method succeeded, returned early or threw.
                this.RBtnResister = true;
                this.Loading.Hide();
            }
        }

        /// <summary>
        /// Fetches a Ylzh from the service for non-YiBao patients only. A response with null Data
        /// sets Ylzh to null, and any failure, including a bad SelBrlxValue, becomes a warning.
        /// </summary>
        public async void LoadYlzh() {
            try
            {
                if (!YBCommUtil.IsYbPatient(int.Parse(this.SelBrlxValue)))
                {
                    ResponseEntityV2 batch_number = await ServiceRequestV2.Get(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(80230))
                        .Arg(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(64898), RenneZa.His.Common.His.his.HospitalCode)
                        .RequestAsync("", true, 1);
                    if (batch_number != null)
                    {
                        this.Ylzh = ((batch_number.Data != null) ? batch_number.Data.ToString() : null);
                    }
                }
            }
            catch (Exception ex)
            {
                this.Messager.Warning(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(80308) + ex.Message);
            }
        }

        /// <summary>
        /// Repeats the fee-loading step of LoadRegisterTypes without reloading the register types,
        /// and uses its own error prefix.
        /// </summary>
        public async void LoadRegisterFareDetails() {
            try {
                if (this.RegisterFareItem != null) {
                    List<object> result = await this.LoadRegisterFare();
                    if (result == null) {
                        throw new Exception(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(87720));
                    }
                    this.RegisterFareDetailList = new ObservableCollection<object>(result);
                }
            } catch (Exception exception) {
                IMessager messager = this.Messager;
                if (messager != null) {
                    messager.Error(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(88126) + exception.Message);
                }
            }
        }
    }
}
