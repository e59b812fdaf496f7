/*
 * Handles the outpatient charging screen's commands and keeps the fee list FareList in step with
 * the patient's prescriptions. Picking a settlement patient reloads ChuFangList from the server.
 * Ticking prescriptions, one at a time or all at once from the menu, then calls LoadChuFangFare or
 * RemoveChuFangFare. Each load replaces FareList, hooks its CollectionChanged handler again and
 * refreshes the TjFmtStr summary through ShowFareInfo. The isMenuCheck flag is shared by the bulk
 * menu and the per-row checkbox handler, so the per-row handler returns early while the menu is
 * ticking every row. Reprinting a finished charge collects patient, fee and invoice data into a
 * SettlementData and sends it to an insurance or an ordinary print flow, depending on the card
 * reader type.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using RenneZa.Api.V2;
using RenneZa.His.Common;
using RenneZa.Common.Command;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.His.MenZhen.ViewModel;
using RenneZa.His.Models;
using RenneZa.His.Models.Db;
using RenneZa.His.Models.Model;
using RenneZa.His.YiBao.Service;
using RenneZa.His.YiBao.Util;
using RenneZa.His.YiBao.Model;
using RenneZa.His.Common.Util;
using RenneZa.Common;
using RenneZa.ThirdParty;
using Renneza.Service.Client;
using Renneza.Service.Client.Data;
namespace RenneZa.His.MenZhen.Fragments
{
    public partial class MenZhenShouFeiViewModel : ListViewModel<object>
    {
        public ActionCommand CommandExtract
        {
            get { return (ActionCommand)GetValue(); }
            set { SetValue(value); }
        }
        public ActionCommand CheckedChangeCommand
        {
            get { return (ActionCommand)GetValue(); }
            set { SetValue(value); }
        }
        public ActionCommand CommandMenu
        {
            get { return (ActionCommand)GetValue(); }
            set { SetValue(value); }
        }

        public ICommand CommandChargedPrint
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// Each read of this property builds a new ActionCommand, so two bindings never get the
        /// same command object.
        /// </summary>
        public ICommand CommandCopyIdNo
        {
            get
            {
                return new ActionCommand((obj) =>
                {
                   
                }, 500);
            }
        }

        /// <summary>
        /// Only rows with IsAdd set can be removed, and only after the user confirms a prompt that
        /// shows the item name. Rows loaded from prescriptions are left alone. When FareList came
        /// from LoadChuFangFare, the removal also raises its CollectionChanged handler.
        /// </summary>
        internal void DataGrid_OnMouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
           try
            {
                if (SelFareItem == null) return;

                if (!SelFareItem.IsAdd) return;

                if (!WdWinUtils.WinConfirm("确认删除【" + SelFareItem.ItemName)) return;

                FareList.Remove(SelFareItem);
            }
            catch (Exception ex)
            {
                WdWinUtils.Alert(ex.Message);
            }
 
        }

        
        public ICommand CommandQuantityChanged
        {
            get
            {
                return new ActionCommand((obj) => {  });
            }
        }




        /// <summary>
        /// The branch is chosen from the runtime type of the dynamic argument.
        /// </summary>
        public override async void OnCommandRefresh(dynamic parameter)
        {
            // Anything but text (a pager's page, or null) changes the settlement page.
            if (!(parameter is string))
            {
                ChangeSettlementPage((object)parameter);
                return;
            }
            // Text must be "patientCode,patientId". Without a comma, parts[1] throws, and
            // in this async void handler that exception is not caught here.
            var  parts = parameter.Split(',');
            // For example, "P001,42" gives patientCode "P001" and patientId "42". Only patientCode
            // goes on, with 1 as the second argument.
            string patientCode = parts[0];
            string patientId = parts[1];
            GetJieSuanPatientList(patientCode, 1);
        }

        internal async void OnCommandQuery(dynamic obj)
        {
            RefreshSettlementPatient();
        }


        internal async void OnCommandReadYBCard(dynamic obj)
        {
            ReadYbPatient();
        }

        internal async void GzHealthCodeVerify(dynamic obj)
        {
           
        }

        internal async void OnCommandSettlement(dynamic obj)
        {
            
        }

        private async void ToSettlementView(Dictionary<string, dynamic> param)
        {
            FareSettlementSucc(param);
        }

        /// <summary>
        /// Fills the post-settlement keys into param from the selected patient, the "BrlxName"
        /// entry and the current user. It then adds realMoneyUpper, built from real_money by
        /// ReportBuilder.ToDaXie, before JieSuanAfter runs. Both keys must be present, or the
        /// dictionary indexer throws.
        /// </summary>
        private async void ZiFeiSettlementSucc(Dictionary<string, dynamic> param)
        {
            MzSettlementAfterKeys.Fill(param, SelJieSuanPatientItem, param["BrlxName"], RenneZa.His.Common.His.his.UserName);
            param["realMoneyUpper"] = new RenneZa.His.Common.Helper.ReportBuilder().ToDaXie((decimal)param["real_money"]);
            JieSuanAfter(param);
        }
         
        private async Task LoadYzDatasPrint(string flowNo)
        {
           
        }

        /// <summary>
        /// Every key read here must be in param, or the indexer throws KeyNotFoundException, and a
        /// null value throws on ToString. AreaType is parsed from text by NumberUtil.ToInt.
        /// </summary>
        private YBMenZhenPatient GetYBMenZhenPatient(Dictionary<string, dynamic> param)
        {
            return new YBMenZhenPatient()
            {
                YiBaoDjId = param[KeyConst.KEY_YIBAO_DJID].ToString(),
                YBPayType = param[KeyConst.KEY_YB_PAYTYPE].ToString(),
                InsureType = param[KeyConst.KEY_INSURE_TYPE].ToString(),
                YBJieSuanId = param[KeyConst.KEY_YIBAO_JSID].ToString(),
                GeRenCode = param[KeyConst.KEY_YB_GRBH].ToString(),
                AreaType = NumberUtil.ToInt(param[KeyConst.KEY_YIBAO_AREATYPE].ToString())
            };
        }

        private void AddSelectedRow(dynamic rowItem)
        {
            if (FareList == null) return;

            WdWinUtils.Alert("当前无待收费项目");
        }


        /// <summary>
        /// Registers a callback with FormulaQueryService for itemId. When the callback runs, it
        /// turns the user's confirmed input into new fee rows and merges them into FareList. It
        /// returns null if the user gives no input and "" once rows are added.
        /// </summary>
        private async void SetYbParam(dynamic itemObj, string itemId, string medCodeType)
        {
            FormulaQueryService formulaQueryService = FormulaQueryService.New(this.AdmissionContext);
            formulaQueryService.SetFormula(itemId, ItemType.APPEND_MEDICINE_CALCULATION_RULES, param =>
            {
                // Removing the earlier TianJia rows for this itemId means running the callback
                // again replaces those rows instead of stacking them. ToList takes a snapshot
                // first, because removing from the collection while enumerating it directly would
                // throw InvalidOperationException.
                FareList.Where(fare => fare.ItemId == itemId && fare.ItemFlag == YbItemFlag.TianJia).ToList().ForEach(fare => FareList.Remove(fare));
                var modelParam = MedicineDataSource.FilterByItemIdType(param, modelList: itemObj);
                // 获取用户输入数据
                var inputParam = MedicineDataSource.Confirm(modelParam, this.Sender as IView);
                // When Confirm returns null, nothing is added, but the earlier TianJia rows have
                // already been removed by this point.
                if (inputParam == null)
                    return null;
                List<MzSettCostViewModel> models = new List<MzSettCostViewModel>();
                foreach (var inputItem in inputParam)
                {
                    // Entries with a blank ItemId are skipped, although the new row's ItemId is
                    // then taken from inputItem.Id.
                    if (string.IsNullOrWhiteSpace(inputItem.ItemId))
                        continue;
                    MzSettCostViewModel fareItem = new MzSettCostViewModel();
                    fareItem.DateValue = inputItem.Code;  // 医保服务项目编码

                    fareItem.ItemId = inputItem.Id;  // 本院收费项目ID
                    fareItem.ItemCode = inputItem.ItemCode;     // 本院收费项目编码

                    fareItem.IsCanEdit = false;
                    fareItem.Status = 0;
                    // Each new row starts with quantity 1, is not editable, has status 0, records
                    // the logged-in employee as Tjr and is charged now.
                    fareItem.Num = 1;
                    fareItem.Tjr = LoginInfo.EmpId.ToString();
                    fareItem.ChargeDate = DateTime.Now;
                    fareItem.HospitalCode = LoginInfo.CompanyId;
                    fareItem.ItemName = inputItem.Name;
                    // The type is passed through Convert.ToInt32 and back to text. If Type holds
                    // the text "02", it is stored as "2".
                    fareItem.ItemType = Convert.ToInt32(inputItem.Type).ToString();
                    fareItem.YpLx = inputItem.YpLx;
                    fareItem.YpXs = inputItem.YpXs;
                    fareItem.Unit = inputItem.Unit;
                    models.Add(fareItem);
                }

                EntityList<MzSettCostViewModel> newfaremodels = new EntityList<MzSettCostViewModel>(models); 
                // The first remaining row with the same itemId lends its De2 to every new row. The
                // TianJia rows for that itemId were already removed, so they cannot be the source.
                var firstFareModel = FareList.FirstOrDefault(fare => fare.ItemId == itemId);
                if (firstFareModel != null)
                    newfaremodels.ToList().ForEach(fare => fare.De2 = firstFareModel.De2);
                Wd.ModelUtil.ModelConvertHelper<MzSettCostViewModel>.MergeToCollection(FareList, newfaremodels);
                FareList.ToList().ForEach(fare => {  });

                ShowFareInfo();
                return "";
            });
        }

        private void AfterAddRowData()
        {
            YzThing = "";
            YzThingFocus = true;
        }


        private bool VerificationDatas()
        {
            return true;
        }

        /// <summary>
        /// Sums Num × Price, with a null price counting as 0. For example, rows (2, 3.5) and (1,
        /// null) give 7. ShowFareInfo uses the same formula.
        /// </summary>
        private decimal GetTotalAmount()
        {
            if (FareList == null || FareList.Count == 0)
                return 0;
            decimal totalAmount = 0;
            FareList.ToList().ForEach(detail => totalAmount += detail.Num * (detail.Price ?? 0));
            return totalAmount;
        }

        /// <summary>
        /// Works like GetTotalAmount but multiplies by De3. For example, Num 2 with De3 4.2 gives
        /// 8.4.
        /// </summary>
        private decimal GetRealTotalAmount()
        {
            if (FareList == null || FareList.Count == 0)
                return 0;
            decimal totalAmount = 0;
            FareList.ToList().ForEach(detail => totalAmount += detail.Num * detail.De3);
            return totalAmount;
        }

        /// <summary>
        /// Returns the first ticked prescription in list order, or null when the list is null,
        /// empty or has nothing ticked.
        /// </summary>
        private MzPrescriptionViewModel GetFirstCheckChuFang()
        {
            if (ChuFangList == null || ChuFangList.Count == 0)
                return null;
            foreach (MzPrescriptionViewModel viewModel in ChuFangList)
            {
                if (viewModel.isSelect)
                    return viewModel;
            }
            return null;
        }

        internal void OnCommandExtract(dynamic obj)
        {
            try
            {
                // A SelBrlxValue that is not numeric throws FormatException here, which the catch
                // below shows as an alert. Only insurance patient types go past the next check.
                int selBrlxId = int.Parse(SelBrlxValue);
                if (!YBCommUtil.IsYbPatient(selBrlxId))
                    return;

                // isNonLocal
                var param = new YBContext();
                // The off-site flag is sent as VALUE_YES or VALUE_NO, depending on IsNonlocalYb.
                param[KeyConst.KEY_YB_FWJG_BDADM] = IsNonlocalYb ? KeyConst.VALUE_YES : KeyConst.VALUE_NO;
                YBService.New(selBrlxId, param)
                    .Input(InputProperty.AreaType, KeyConst.VALUE_YES)
                    .Input(InputProperty.ShowErrorMsg, true)
                    .GetPatient(null, null);
            }
            catch (Exception ex)
            {
                WdWinUtils.Alert(ex.Message);
            }
        }

        /// <summary>
        /// SelChuFangItem.isSelect is read as the checkbox's new state.
        /// </summary>
        internal void OnCheckedChangeCommand(dynamic obj)
        {
            if (SelChuFangItem == null) return;

            if (isMenuCheck) return;

            try
            {
                // When prescriptions are charged separately, only one can be ticked. For example,
                // with A ticked, ticking B unticks every row, removes the fee rows of all
                // prescriptions, ticks B again and then loads B's fees.
                if (!isChuFangHeBingShouFei && SelChuFangItem.isSelect)
                {
                    // 重置已选择其他选项为默认值
                    ChuFangList.ToList().ForEach(chuFang => { chuFang.isSelect = false; });
                    RemoveChuFangFare();
                    SelChuFangItem.isSelect = true;
                }

                if (SelChuFangItem.isSelect)
                {                    
                    LoadChuFangFare();
                }
                else
                {
                    RemoveChuFangFare();
                }
            }
            catch (Exception e)
            {
                // The checkbox is flipped back so it matches the fee list. LoadChuFangFare catches
                // its own request errors, so this catch mostly covers RemoveChuFangFare and the
                // list changes.
                SelChuFangItem.isSelect = !SelChuFangItem.isSelect;
                WdWinUtils.Alert(e.Message);
            }
        }

        /// <summary>
        /// Ticks or unticks every prescription. A value of VALUE_YES selects all, and any other
        /// non-null value clears all. This is refused when prescriptions are charged separately.
        /// </summary>
        internal void OnCommandMenu(dynamic obj)
        {
            if (obj == null)
                return;
            if (!isChuFangHeBingShouFei)
            {
                Messager.Info("当前处方为分开收费,无法操作!");
                return;
            }
            // isMenuCheck stays set while the rows are flipped, so OnCheckedChangeCommand returns
            // early for each row.
            isMenuCheck = true;
            var chufanglist = ChuFangList;
            if (chufanglist != null)
                chufanglist.ToList().ForEach(chuFang => { chuFang.isSelect = Equals(obj, KeyConst.VALUE_YES); });
            isMenuCheck = false;
            try
            {
                // 全选
                if (Equals(obj, KeyConst.VALUE_YES))
                {
                    LoadChuFangFare();
                }
                else
                {
                    RemoveChuFangFare();
                }
            }
            catch (Exception e)
            {
                // Only the currently selected row is flipped back, and the other rows keep their
                // new state.
                SelChuFangItem.isSelect = !SelChuFangItem.isSelect;
                WdWinUtils.Alert(e.Message);
            }
        }

        internal async void OnChargedPrint(dynamic obj)
        {
            // Does nothing unless a patient is selected and charged records are loaded. The record
            // must match both SelectPatientId and Id.
            if (SelectPatientId != 0 && HaveChargePatientList != null)
            {
                var chargeRecord = (from dynamic p in HaveChargePatientList
                           where p.PatientId == SelectPatientId
                           where p.Id == Id
                           select p).FirstOrDefault();
                if (chargeRecord == null)
                {
                    // Alerts go through the application dispatcher, so they run on the UI thread.
                    Application.Current.Dispatcher.Invoke(delegate
                    {
                        WdWinUtils.Alert("没有找到当前病人的收费数据!");
                    });
                    return;
                }
                SettlementData sd = new SettlementData();
                sd.PatientInfo = chargeRecord.Patient;

                // This local FareList hides the property, so the reprint uses the fee rows stored
                // with this bill and not the list on screen.
                ObservableCollection<MzSettCostViewModel> FareList = await mzSetDataSource.GetFareInfo(chargeRecord.Id);

                sd.FareList = new ObservableCollection<MzSettCostViewModel>();
                foreach (MzSettCostViewModel fare in FareList)
                {
                    // A fee row with an empty Tjr falls back to the patient's doctor name.
                    if (String.IsNullOrEmpty(fare.Tjr))
                        fare.Tjr = sd.PatientInfo.DoctorName;

                    sd.FareList.Add(fare);
                }

                sd.FPInfo = await SettlementService.New().GetInvoiceInfoByBillId(chargeRecord.Id);
                sd.GhType = chargeRecord.GhType;
                sd.SettleTime = chargeRecord.SettleTime;
                if (sd.FPInfo == null)
                {
                    Application.Current.Dispatcher.Invoke(delegate
                    {
                        WdWinUtils.Alert("没有找到下当前病人的发票数据，您当前选择的病人可能是医保病人，请先收费！");
                    });
                    return;
                }
                PrintCommandsVM printCommand = new PrintCommandsVM(LoginInfo.CompanyId);
                // A Medicare or TMedicaleCard reader type prints the insurance bill, with the
                // insurance patient fetched by the invoice Id. Any other reader type prints the
                // ordinary outpatient bill.
                if (EnvContext.GetReadCardType() == (int)CardType.Medicare || EnvContext.GetReadCardType() == (int)CardType.TMedicaleCard)
                {
                    YBMenZhenPatient YbmzPatient = await SettlementService.New().GetPatientInfoById(sd.FPInfo.Id);
                    MedicarePrintFlow mzPrint = new MedicarePrintFlow(sd, YbmzPatient, printCommand);

                    YbWdWinUtils.PrintYbBill(mzPrint, null);
                }
                else
                {
                    PrintFlow mzPrint = new PrintFlow(sd, printCommand);
                    YbWdWinUtils.PrintMzBill(mzPrint, null);
                }
            }
        }

        private bool JieSuanSelChangeBefore(dynamic patientItem)
        {
            return true;
        }

        private async void JieSuanSelChange(dynamic patientItem)
        {
            // Lists the picked visit's prescriptions, then their fees (OnCommandSettlement, handed the charge code).
            string chargeCode = patientItem.ChargeCode?.ToString();
            // The list is cleared before the request, so a failed or empty request leaves no
            // prescriptions from the previous patient on screen.
            ChuFangList = null;
            try
            {
                var chuFangs = await ServiceRequestV2.Get(CHUFANG_LIST_API).Arg("chargeCode", chargeCode)
                    .Arg("HospitalCode", RenneZa.His.Common.His.his.HospitalCode).RequestList<Dictionary<string, object>>("data");
                ChuFangList = new ObservableCollection<MzPrescriptionViewModel>(DbDataConvert.ParseCameCaseList<MzPrescriptionViewModel>(chuFangs));
            }
            catch (Exception e)
            {
                // An empty-data error is not shown. OnCommandSettlement still runs, whether or not
                // the request succeeded.
                if (!e.Message.Contains("数据为空"))
                    Messager.Error(e.Message);
            }
            OnCommandSettlement(chargeCode);
        }

        /// <summary>
        /// Empties all lists and text fields and moves the patient type, sex and age-unit selectors
        /// back to their first entry.
        /// </summary>
        private void ClearView()
        {
            ChuFangList = null;
            HaveChargePatientList = null;
            JieSuanPatientList = null;
            FareList = null;
            YiLiaoZhenHao = string.Empty;
            Brxm = string.Empty;
            Zjhm = string.Empty;
            Jtdz = string.Empty;
            SelBrlxIndex = 0;
            SelSexIndex = 0;
            SelNldwIndex = 0;
        }

        private async void LoadChuFangFare(string patientCode = "")
        {
            // The fees of the ticked prescriptions, priced for the chosen patient type: the request
            // OnCommandSettlement makes for all of the visit's prescriptions. Nothing ticked leaves the list as it is.
            var prescriptionCodeList = ChuFangList?.Where(cf => cf.isSelect).Select(cf => cf.PrescriptionCode).ToList();
            if (prescriptionCodeList == null || prescriptionCodeList.Count == 0)
                return;
            try
            {
                List<MzSettCostViewModel> fares = DbDataConvert.ParseCameCaseList<MzSettCostViewModel>(await ServiceRequestV2.Post("PostMzDetailAndPayList")
                    .Json()
                    .Add("prescriptionCodeList", prescriptionCodeList)
                    .Add("brlx", SelBrlxValue)
                    .Add("HospitalCode", RenneZa.His.Common.His.his.HospitalCode)
                    .RequestList<Dictionary<string, object>>("data"));
                // Rows without HjTotalCost take TotalCost. For example, a TotalCost of 12.5 with a
                // null HjTotalCost gives 12.5.
                fares.ForEach(fare => { if (fare.HjTotalCost == null) fare.HjTotalCost = fare.TotalCost; });
                FareList = new ObservableCollection<MzSettCostViewModel>(fares);
                // The handler has to be attached to each new collection. Without it, edits to the
                // new list would not reach FareList_CollectionChanged.
                FareList.CollectionChanged += FareList_CollectionChanged;
                ShowFareInfo();
            }
            catch (Exception e)
            {
                if (!e.Message.Contains("数据为空"))
                    Messager.Error(e.Message);
            }
        }

        /// <summary>
        /// An empty or null list clears the summary. Otherwise the summary shows the row count and
        /// the sum of Num × Price, with a null price counting as 0. For example, 3 rows worth 45.00
        /// in total give a count of 3 and 45.00 yuan.
        /// </summary>
        private void ShowFareInfo()
        {
            if (FareList == null || FareList.Count() == 0)
            {
                TjFmtStr = "";
                return;
            }

            decimal totalAmount = 0;
            FareList.ToList().ForEach(detail => totalAmount += detail.Num * (detail.Price ?? 0));
            TjFmtStr = string.Format("统计:共{0}项费用, 总计费用为{1}元", FareList.Count, totalAmount);
        }

        private void RemoveChuFangFare()
        {
            if (ChuFangList == null || ChuFangList.Count == 0)
                return;
            if (FareList == null || FareList.Count == 0)
                return;
            // Removes the fee rows whose ItemId equals a prescription's Id, for every prescription
            // in ChuFangList, ticked or not. ToList snapshots make the removal during the loop
            // allowed.
            ChuFangList.ToList().ForEach(cf => FareList.Where(fare => fare.ItemId == cf.Id).ToList().ForEach(fare => FareList.Remove(fare)));
        }
    }
}
