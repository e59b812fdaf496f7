/*
 * Searches prescriptions for a pharmacy and dispensing state, loads prescription details on demand
 * and queries summary dispensing records, all feeding view-model properties bound to the screen.
 * OnBtnSearch fills ChuFangMainDatas and selects its first row; selection changes reach
 * OnChuFangMainSelectedChanged, which caches details on the selected prescription.
 * OnChooseAllChanged raises the shared IsBatch flag while it toggles every row, so the selection
 * handler skips per-row loading, and then may call TaskLoadDetail for the current summary row.
 * Each entry point shows Loading, reports failures through a warning alert and hides Loading in
 * finally.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using RenneZa.Common.Constant;
using System.Dynamic;
using RenneZa.His.Models.Db;
using RenneZa.His.Common;
using RenneZa.Common.Util;
using Renneza.Service.Client;
using RenneZa.His.Models.View;

namespace RenneZa.His.YaoFang.Fragments
{
    public partial class ZYHuiZongFaYaoViewModel : RenneZa.Common.Fragments.ListViewModel<ExpandoObject>
    {
        private async void OnBtnSearch()
        {
            try
            {
                // Earlier choices are cleared before validation, so they are dropped even when the
                // search stops at a warning.
                HuiZongChooseDatas?.Clear();
                var keShiCode = CfKeShiCode;
                var fayaoCode = ResYaoFangCode;
                // Pharmacy and ordering department are required only in the NotHzState mode; the
                // other modes may search with them empty.
                if (NotHzState)
                {
                    if (string.IsNullOrEmpty(fayaoCode))
                    {
                        WdWinUtils.Alert(Messager, "请选择会诊暂存药房", IconType.Warning);
                        return;
                    }
                    if (string.IsNullOrEmpty(keShiCode))
                    {
                        WdWinUtils.Alert(Messager, "请选择开单科室", IconType.Warning);
                        return;
                    }
                }
                // The date span is checked against a limit of 2 before Loading is shown; anything
                // it throws goes to the catch, which shows the message.
                DateTimeUtil.CheckDateSpanLimit(ReqBeginDate, ReqEndDate, 2);
                Loading?.Show();
                var beginDt = DateTimeUtil.DateTimeToStart(ReqBeginDate);
                var endDt = DateTimeUtil.DateTimeToEnd(ReqEndDate);
                // The mutually exclusive state flags map to a numeric code: NotHzState gives 1,
                // HaveHzState 2, SendHzState 3, and 0 when none is set.
                int hzState = 0;

                if (NotHzState)
                {
                    hzState = 1;
                }
                else if (HaveHzState)
                {
                    hzState = 2;
                }
                else if (SendHzState)
                {
                    hzState = 3;
                }
                // The department argument's key depends on IsInHospitalDept, so one request sends
                // either inhosDeptCode or opDeptCode, never both.
                var datas = await ServiceRequestV2.Get("api/v2/his/fayao/zyhz/prescription/search")
                    .Arg("fayaoWindowCode", fayaoCode)
                    .Arg("hzState", hzState.ToString())
                    .Arg("beginDate", DateTimeUtil.DateTimeToLongTimeStamp(beginDt).ToString())
                    .Arg("endDate", DateTimeUtil.DateTimeToLongTimeStamp(endDt).ToString()) 
                    .Arg(IsInHospitalDept?"inhosDeptCode":"opDeptCode",keShiCode) 
                    .Arg("doctorCode",KaiDanDoctorCode)
                    .Arg("searchKey",SearchKey) 
                    .Arg("useForHz",UsageVal) 
                    .RequestList<YaoFangPrescription>();
                ChuFangMainDatas = datas;
                // The lifted comparison is false when datas is null, so no row is selected and the
                // alert reports 0.
                if (datas?.Count > 0)
                {
                    ChuFangMainRowData = datas[0];
                } 
                WdWinUtils.Alert(Messager, $"查询到（{datas?.Count ?? 0}）条记录", IconType.Success); 
            }
            catch (Exception ex)
            {
                WdWinUtils.Alert(Messager, ex.Message, IconType.Warning);
            }
            finally
            {
                Loading?.Hide();
            }
        }

        internal async void OnChuFangMainSelectedChanged(YaoFangPrescription huiZongModel, bool recalcute = false)
        {
            try
            {
                // While OnChooseAllChanged toggles rows, IsBatch is true and detail loading is
                // skipped for every row.
                if (IsBatch)
                {
                    return;
                }
                Loading?.Show();
                // Details are cleared first, so a null prescription leaves the detail list empty.
                ChuFangDetailsDatas = null;

                if (huiZongModel != null)
                {
                    // Details are cached on the prescription object, so each one is queried at
                    // most once until PrescriptionDetails is reset.
                    if (huiZongModel.PrescriptionDetails == null)
                    {
                        var detailDatas =await QueryPrescriptionDetails(huiZongModel.PrescriptNo);
                        huiZongModel.PrescriptionDetails = detailDatas;
                    }
                    ChuFangDetailsDatas = huiZongModel.PrescriptionDetails;
                    // BindChooseData runs only when the caller asks, after the detail list has
                    // been replaced.
                    if (recalcute)
                    {
                        BindChooseData();
                    } 
                }
            }
            catch (Exception ex)
            {
                WdWinUtils.Alert(Messager, ex.Message, IconType.Warning);
            }
            finally
            {
                Loading?.Hide();
            }
        }

        /// <summary>
        /// Fills the current summary row's code list and detail list only when they are empty;
        /// request failures are caught and leave the row's data as it was.
        /// </summary>
        async Task TaskLoadDetail()
        {
            var recipeRow = HZChuFangMainRowData;
            if (recipeRow != null)
            {
                List<string> recipeCodes = new List<string>();
                if ((recipeRow.PrescriptCodeDatas?.Count ?? 0) == 0)
                {
                    var prescriptCode = recipeRow.PrescriptNo;
                     
                    // A comma-separated number is split locally, e.g. "A1,B2" gives ["A1", "B2"];
                    // only a blank number triggers the server lookup by Id.
                    if (!string.IsNullOrWhiteSpace(prescriptCode))
                    {
                        String[] codes = prescriptCode.Split(',');
                        recipeCodes = new List<string>(codes);
                    }
                    else
                    {
                        try
                        {
                            recipeCodes = await ServiceRequestV2.Get("api/v2/his/fayao/zyhz/yz/code/listv2").Arg("id", recipeRow.Id.ToString())
                                .RequestList<string>();
                        }
                        catch (Exception)
                        {

                        }
                    }
                    // The list is stored even when empty, including after a failed lookup.
                    recipeRow.PrescriptCodeDatas = recipeCodes;
                }
               
                if ((recipeRow.FareDetailDatas?.Count ?? 0) == 0 && recipeCodes.Count > 0)
                {
                    try
                    {
                        // The codes are posted as a JSON body under "data".
                        var details = await ServiceRequestV2.Post("api/v2/his/fayao/zyhz/detail/list/bycode").Json().Add("data", recipeCodes).RequestList<ZyPrescriptionDetailExt>();
                        foreach (var item in details)
                        {
                            // Where a drug stock id has an entry in BatchCodeMap, that batch value
                            // replaces ProductBatch before the list is stored on the row.
                            if (BatchCodeMap.ContainsKey(item.DrugStockId))
                            {
                                item.ProductBatch = BatchCodeMap[item.DrugStockId].ToString();
                            }
                        }
                        recipeRow.FareDetailDatas = details;
                    }
                    catch (Exception)
                    {
                        
                    }
                    
                }
            }
        }

        async Task QueryHuiZongRecord()
        {
            try
            {
                DateTimeUtil.CheckDateSpanLimit(HuiZongBeginDate, HuiZongEndDate, 2);
                Loading?.Show();
                var beginDt = DateTimeUtil.DateTimeToLongTimeStamp(DateTimeUtil.DateTimeToStart(HuiZongBeginDate));
                var endDt = DateTimeUtil.DateTimeToLongTimeStamp(DateTimeUtil.DateTimeToEnd(HuiZongEndDate));
                // ReqFaYaoStateNot gives 1, ReqFaYaoStateSend gives 2, and neither sends 0.
                int state = 0;

                if (ReqFaYaoStateNot)
                {
                    state = 1;
                }
                else if (ReqFaYaoStateSend)
                {
                    state = 2;
                }
                List<YfZyHzSendDrugRecExt> datas = await ServiceRequestV2
                    .Get("api/v2/his/fayao/zyhz/sendrecord/search")
                    .Arg("beginDate", beginDt.ToString())
                    .Arg("endDate", endDt.ToString())
                    .Arg("fayaoWindowCode", HuiZongYaoFangCode)
                    .Arg("deptCode", KeShiCode)
                    .Arg("opUser", HuiZongRenYuan)
                    .Arg("prescriptNo", ReqChuFangHao)
                    .Arg("hzState", state.ToString())
                    .RequestList<YfZyHzSendDrugRecExt>(); 
                // Results are wrapped in a new ObservableCollection, replacing the previous
                // collection, and the first record becomes the current row.
                HZChuFangMainDatas = new ObservableCollection<YfZyHzSendDrugRecExt>(datas);
                if (datas?.Count > 0)
                {
                    HZChuFangMainRowData = datas[0];
                } 
                WdWinUtils.Alert(Messager, $"查询到（{datas?.Count ?? 0}）条记录", IconType.Success);
            }
            catch (Exception ex)
            {
                WdWinUtils.Alert(Messager, ex.Message, IconType.Warning);
            }
            finally
            {
                Loading?.Hide();
            }
        }

        internal async void OnChooseAllChanged(bool chooseAll)
        {
            try
            {
                if (ChuFangMainDatas == null)
                {
                    return;
                }
                Loading?.Show(); 
                // IsBatch must be set before IsSelected changes, so selection handlers return
                // early instead of loading details per row.
                IsBatch = true;
                HuiZongChooseDatas?.Clear(); 
                foreach (var item in ChuFangMainDatas)
                {
                    item.IsSelected = chooseAll;
                }

                // The short delay yields before IsBatch is cleared.
                await Task.Delay(10);
                IsBatch = false;
                if (chooseAll)
                {
                    // Only selecting all loads details; clearing the selection does not.
                    await TaskLoadDetail();
                }
            }
            catch (Exception)
            {
                // IsBatch is reset on failure so later single selections load details again.
                IsBatch = false;
            }
            finally
            {
                Loading?.Hide();
            }
        }
    }
}
