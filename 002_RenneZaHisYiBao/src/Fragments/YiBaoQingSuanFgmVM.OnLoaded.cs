/*
 * Runs a medical-insurance clearing (QingSuan) when the fragment loads. It fills a YBQingSuanParam
 * from the loaded settlement totals, or with zeros if there are no settlements and the user agrees
 * to go on. It sends the param through YBService, then saves a YbQingSuanRecord and a patient list
 * through HisYiBaoApi. If that save throws, the clearing result is passed to YBQingSuanUndo. Any
 * other failure is shown as an alert, and the loading overlay is hidden once the try block ends.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Controls;
using RenneZa.His.Common;
using RenneZa.Common.Util;
using RenneZa.His.YiBao.Service;
using RenneZa.His.Models;
using RenneZa.Api.V2;
using RenneZa.His.Models.View;
using RenneZa.His.YiBao.Model;
using RenneZa.Common;
using RenneZa.Common.Fragments;
using RenneZa.His.YiBao.Api;
using RenneZa.His.YiBao.Interface;
using RenneZa.His.Models.Db;
using RenneZa.Common.Constant;
using Newtonsoft.Json.Linq;
using HisInfo = RenneZa.His.Common.His;

namespace RenneZa.His.YiBao.Fragments 
{
    public partial class YiBaoQingSuanFgmVM : ModalViewModel
    {
        public async void OnLoaded()
        {
            // Clears the previous result list before a new clearing run starts.
            YBResultList = null;
            YBQingSuanParam ybParam = new YBQingSuanParam();
            ybParam.ClrNumber = this.ClrNumber;
            ybParam.InsureType = InsureType;
            ybParam.QingSuanType = QingSuanType;
            ybParam.ClrApplyUserName = HisInfo.his.UserName;
            // The apply date is the period end, so the same value feeds both ClrApplyDate and
            // EndDate.
            ybParam.ClrApplyDate = this.End;
            ybParam.BegnDate = this.Begin;
            ybParam.EndDate = this.End;
            ybParam.AreaClassify = this.YBClassifyType;
            // Amounts come from the view model's summed fields, but the hospital code is read from
            // the first settlement only. TotalNum is the row count, e.g. 12 settlements give 12.
            if (JieSuanList != null && JieSuanList.Count > 0)
            {
                ybParam.YBHospitalCode = JieSuanList[0].PatList_YBHospitalCode;
                ybParam.TotalCost = Zje;
                ybParam.FundPaymentCost = JjzfZje;
                ybParam.LargePaymentCost = BigPay;
                ybParam.CivilServantsCost = GwyfZje;
                ybParam.AccountPaymentCost = ZhzfZje;
                ybParam.TotalNum = JieSuanList.Count;
            }
			else
            {
                // Cancelling returns before the try block, so nothing is sent and the loading
                // overlay is never shown.
                if(WdWinUtils.WinConfirm("当前月份无病人结算数据，是否继续？","提示") == false)
                {
                    return;
                }

                // Without settlements, the insurance center code is used as the hospital code, and
                // every amount and count is zero.
                ybParam.YBHospitalCode = HisInfo.his.YBCenterCode;
                ybParam.TotalCost = 0;
                ybParam.FundPaymentCost = 0;
                ybParam.LargePaymentCost = 0;
                ybParam.CivilServantsCost = 0;
                ybParam.AccountPaymentCost = 0;
                ybParam.TotalNum = 0;
            }

            try
            {
                Loading?.Show("正在初始化医保通用平台...");
                // Waits half a second after showing the message before the request begins.
                await Task.Delay(500);

                //执行请求
                int ylType = int.Parse(YBType);
                var context = YBPanelVM?.NewContext();
                var ybQingSuan = YBService.New(ylType, context, true).Interface.YBQingSuan(ybParam);
                // A null result becomes an exception, so the outer catch alerts it and no record
                // is saved.
                if (ybQingSuan == null)
                {
                    throw new Exception("医保响应数据为空");
                }
                // Values from this view model are copied onto the response, so the record built
                // below reads AreaClassify from it.
                ybQingSuan.AreaClassify = this.YBClassifyType;
                ybQingSuan.QingSuanType = QingSuanType;
                ybQingSuan.ClrNumber = ClrNumber;
                Loading?.Show("清算数据保存中，可能需要较长时间...");

                //保存
                var ybQingSuanRecod = new YbQingSuanRecord();
                ybQingSuanRecod.HospitalCode = HisInfo.his.HospitalCode;
                ybQingSuanRecod.ClrNumber = ybParam.ClrNumber;
                ybQingSuanRecod.ClrInsureType = ybParam.InsureType;
                ybQingSuanRecod.ClrType = ybParam.QingSuanType;
                // Falls back to the HIS hospital code when the insurance hospital code is null,
                // empty or whitespace.
                ybQingSuanRecod.ClrYbHospitalCode = string.IsNullOrWhiteSpace(ybParam.YBHospitalCode) ? HisInfo.his.HospitalCode : ybParam.YBHospitalCode;
                ybQingSuanRecod.TotalCost = ybParam.TotalCost;
                ybQingSuanRecod.FundPaymentCost = ybParam.FundPaymentCost;
                ybQingSuanRecod.LargePaymentCost = ybParam.LargePaymentCost;
                ybQingSuanRecod.CivilServantsCost = ybParam.CivilServantsCost;
                ybQingSuanRecod.AccountPaymentCost = ybParam.AccountPaymentCost;
                ybQingSuanRecod.ClrApplyUserId = HisInfo.his.UserId.ToString();
                ybQingSuanRecod.ClrApplyUserName = HisInfo.his.UserName;
                ybQingSuanRecod.ClrApplyDate = ybParam.ClrApplyDate;
                ybQingSuanRecod.ClrYbSerialNumber = ybQingSuan.ClrYbSerialNumber;
                ybQingSuanRecod.AreaClassify = NumberUtil.ToInt(ybQingSuan.AreaClassify);
                // New records start with Status 0 and are marked as having data on the HIS side.
                ybQingSuanRecod.Status = 0;
                ybQingSuanRecod.YlType = YBType;
                ybQingSuanRecod.IsHisHaveData = true;//本系统是否有清算数据

                var request = new Dictionary<String, Object>();
                request.Add("HospitalCode", HisInfo.his.HospitalCode);

                var patList = new List<Dictionary<String, Object>>();
                var ybQingSuanDetailList = new List<YbQingSuanYbData>();
                if (this.JieSuanList != null && this.JieSuanList.Count > 0)
                {
                    // Only settlements whose InsType converts to 1 or 2 are listed, with InsType
                    // written as the string "1" or "2". Any other value is skipped.
                    foreach (var item in this.JieSuanList)
                    {
                        if (NumberUtil.ToInt(item.PatList_InsType) == 1)
                        {
                            var patItem = new Dictionary<String, Object>();
                            patItem.Add("PatCode", item.PatList_PatCode.ToString());
                            patItem.Add("PatName", item.PatList_Name.ToString());
                            patItem.Add("InsType", "1");
                            patList.Add(patItem);
                        }
                        else if (NumberUtil.ToInt(item.PatList_InsType) == 2)
                        {
                            var patItem = new Dictionary<String, Object>();
                            patItem.Add("PatCode", item.PatList_PatCode.ToString());
                            patItem.Add("PatName", item.PatList_Name.ToString());
                            patItem.Add("InsType", "2");
                            patList.Add(patItem);
                        }
                    }
                }

                try
                {
                    await HisYiBaoApi.QingSuanSave(request, ybQingSuanRecod, ybQingSuanDetailList, patList);
                    this.ShowErrorMsg("清算成功！", IconType.Success);
                }
                catch (Exception ex)
                {
                    //异常，执行撤销/拒绝清算
                    ybQingSuan.YBHospitalCode = ybParam.YBHospitalCode;
                    ybQingSuan.ClrApplyUserName = ybParam.ClrApplyUserName;
                    ybQingSuan.ClrApplyDate = ybParam.ClrApplyDate;
                    ybQingSuan.InsureType = ybParam.InsureType;
                    // The undo uses a service built without the panel context. It receives the
                    // response with the request's hospital code, user, date and insure type
                    // written back in.
                    var ybApi = YBService.New(int.Parse(YBType), true).Interface;
                    ybApi.YBQingSuanUndo(ybQingSuan);
                    
                    // The save error is shown after the undo call. This inner catch keeps it from
                    // reaching the outer handler.
                    WdWinUtils.Alert(ex.Message, "提示");
                }
                ybQingSuan = null;
            }
            catch (Exception ex)
            {
                WdWinUtils.Alert(ex.Message, "提示");
            }
            finally
            {
                // Runs after success and after both error paths, so the overlay does not stay open
                // once a run has started.
                Loading?.Hide();
            }
            return;
        }
    }
}
