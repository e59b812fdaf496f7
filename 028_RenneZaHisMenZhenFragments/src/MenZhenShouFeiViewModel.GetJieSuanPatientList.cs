/*
 * Loads outpatient billing data for the charge screen. GetJieSuanPatientList fetches one page of
 * patients, uncharged when index is 0 and charged otherwise, and selects the first row. It then
 * passes that row's ChargeCode to OnCommandSettlement, which posts the prescription codes from
 * ChuFangList to fetch fee lines into FareList and shows their totals. OnCommandBinLiPreView loads
 * the orders for a flow number and pushes a print-selection window onto the fragment stack. Each
 * network call shows Loading before it starts and hides it in a finally block.
 */
using Microsoft.Win32;
using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;

using System.Windows;
using RenneZa.Common.Fragments;
using System.Windows.Controls;
using RenneZa.His.MenZhen.ViewModel;
using RenneZa.Common.Util;
using Renneza.Service.Client;
using Renneza.Service.Client.Data;
using RenneZa.His.Common;
using RenneZa.His.Models.Model;
using RenneZa.His.MenZhen.Fragments.DoctorWorkstation;
using RenneZa.Common;
using RenneZa.His.YiBao;
using RenneZa.His.MenZhen.Util;

namespace RenneZa.His.MenZhen.Fragments
{
    public partial class MenZhenShouFeiViewModel : ListViewModel<object>
    {
        public async void OnCommandSettlement(string patientCode)
        {
            // FareList is cleared first so that an early return leaves no fees from the previous
            // patient on screen.
            FareList?.Clear();
            if (ChuFangList == null || ChuFangList.Count == 0)
            {
                return;
            }
            List<string> prescriptionCodeList = new List<string>();
            ChuFangList.ToList().ForEach((item) =>
            {
                prescriptionCodeList.Add(item.PrescriptionCode);
            });
            if (prescriptionCodeList.Count == 0)
            {
                return;
            }
            try
            {
                Loading?.Show("数据加载中...");
                // The request sends the prescription codes, the selected patient type SelBrlxValue
                // and the hospital code, and the returned dictionaries are parsed from camel-case
                // keys into MzSettCostViewModel items.
                List<MzSettCostViewModel> FareList2 = DbDataConvert.ParseCameCaseList<MzSettCostViewModel>(await ServiceRequestV2.Post("PostMzDetailAndPayList")
                                                    .Json()
                                                    .Add("prescriptionCodeList", prescriptionCodeList)
                                                    .Add("brlx", SelBrlxValue)
                                                    .Add("HospitalCode", RenneZa.His.Common.His.his.HospitalCode)
                                                    .RequestList<Dictionary<string, object>>("data"));

                if (FareList2 != null && FareList2.Count > 0)
                {
                    // Lines with no HjTotalCost fall back to TotalCost; for example, a line with
                    // TotalCost 12.5 and a null HjTotalCost shows 12.5.
                    FareList2.ForEach(b => { if (b.HjTotalCost == null) b.HjTotalCost = b.TotalCost; });
                    FareList = new ObservableCollection<MzSettCostViewModel>(FareList2);
                    // The handler is attached on every call because FareList is replaced by a new
                    // collection rather than refilled.
                    FareList.CollectionChanged += FareList_CollectionChanged;
                    ShowFareInfo();
                    // When patientCode is non-empty, the call continues to the object overload of
                    // OnCommandSettlement with null, which is a separate method from this string
                    // version.
                    if (!string.IsNullOrEmpty(patientCode))
                        OnCommandSettlement((object)null);
                }
            }
            catch (Exception e)
            {
                // An empty-data message from the service means there are no fees, so it is not
                // shown as an error.
                if (!e.Message.Contains("数据为空"))
                    Messager.Error(e.Message);
            }
            finally
            {
                Loading?.Hide();
            }
        }

        /// <summary>
        /// 得到结算病人列表
        /// </summary>
        /// <param name="patientCode"></param>
        /// <param name="index"></param>
        public async Task GetJieSuanPatientList(string patientCode, int index)
        {
            try
            {
                Loading?.Show();

                ClearView();

                // 查询条件
                string query = "";
                if (!string.IsNullOrWhiteSpace(QueryKey))
                {
                    // The key is wrapped in single quotes before it is sent; a blank key sends an
                    // empty string.
                    query = "'" + QueryKey + "'";
                }

                // Paging comes from PageSize and PageIndex rather than from the arguments, and the
                // dates use DateTimeUtil's start and end formats.
                var entity = await ServiceRequestV2.Get("PostzTempPatientListNotCharge")
                        .Arg("pageSize", PageSize.ToString())
                        .Arg("pageIndex", PageIndex.ToString())
                        .Arg("setIdorChargeCode", patientCode)
                        .Arg("query", query)
                        .Arg("beginDate", BeginDate.ToString(DateTimeUtil.DateFormatStart))
                        .Arg("endDate", EndDate.ToString(DateTimeUtil.DateFormatEnd))
                        .Arg("havingCharge", index == 0 ? "false" : "true")
                        .Arg("HospitalCode", RenneZa.His.Common.His.his.HospitalCode)
                        .RequestAsync();

                int totalCount = entity.TotalRecord("totalcount");
                // PageTotal receives the total record count read from "totalcount", not a page
                // count.
                PageTotal = totalCount;
                var d = entity.PageList<object>("patientlist");

                if (d?.Count > 0)
                {
                    if (index == 0)
                    {
                        // Only the uncharged list has its first row's PatientCode overwritten with
                        // the passed code, through dynamic binding.
                        JieSuanPatientList = new ObservableCollection<object>(d);
                        (JieSuanPatientList[0] as dynamic).PatientCode = patientCode;
                        SelJieSuanPatientItem = JieSuanPatientList[0];
                    }
                    else
                    {
                        HaveChargePatientList = new ObservableCollection<object>(d);
                        SelJieSuanPatientItem = HaveChargePatientList[0];
                    }

                    if (SelJieSuanPatientItem != null)
                    {
                        // The selected row's ChargeCode becomes the patientCode argument, so
                        // OnCommandSettlement also takes its follow-up step whenever that code is
                        // non-empty.
                        OnCommandSettlement(SelJieSuanPatientItem.ChargeCode.ToString());
                    }

                }
            }
            catch (Exception ex)
            {
                // Any failure in the query or the settlement start is shown as an alert titled
                // with the error caption.
                WdWinUtils.Alert(ex.Message, "错误");
            }
            finally
            {
                Loading?.Hide();
            }
        }

        /// <summary>
        /// 查看病历预览
        /// </summary>
        public async void OnCommandBinLiPreView(object item)
        {
            // The item is read dynamically, so it needs a flowno member at run time.
            await ShowBinLiPreView((item as dynamic).flowno);
        }

        private async Task ShowBinLiPreView(string flowNo)
        {
            var entity = await ServiceRequestV2.Get("PostMzYizhuListByFlowNo").Arg("flowno", flowNo).Arg("HospitalCode", RenneZa.His.Common.His.his.HospitalCode).RequestAsync();
            // The returned order rows are parsed into MzYzRecViewModel items and passed to the
            // window together with the flow number.
            MzSelectPrintWindow win = new MzSelectPrintWindow(new ObservableCollection<MzYzRecViewModel>(DbDataConvert.ParseCameCaseList<MzYzRecViewModel>(entity.List<Dictionary<string, object>>("data"))).ToList(), flowNo);
            this.Fragment.FragmentStackPush(new FragmentHolder(win), -1);
        }
    }
}
