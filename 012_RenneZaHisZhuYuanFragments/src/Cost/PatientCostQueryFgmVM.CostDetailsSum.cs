/*
 * Searches settlement cost records from typed text, builds per-category cost summaries for the
 * current patient, and prints a cost detail list from them. Text changes run QueryByName, which
 * cancels any running search and stores the newest results in costData. PrintList calls
 * GetCostDetailsSum, which either groups costData by SysClassCode when
 * IsHaveInsuranceTransactionData is set, or gathers registration, dictionary and balance records
 * and hands them to the balance service, then merges the surgery fee and surgery material rows in
 * OperationFeeDealWith. The summary, the patient info and costData then feed the report. The parts
 * share costData, currPatient, stopAccounting, iasDataSive and mqhZsCoreType.
 */
using Prism.Commands;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Threading;
using System.Threading.Tasks;
using System.Linq;
using System.Windows;
using ModelsInPatient = RenneZa.His.Models.InPatient;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.His.Models;
using System.Runtime.CompilerServices;
using RenneZa.Service.Client;
using RenneZa.His.YiBao;
using HIS.BizCommon.YiBao;

namespace RenneZa.His.ZhuYuan.Fragments.Cost
{
    /// <summary>
    /// 病人查询（结算查询）
    /// </summary>
    public partial class PatientCostQueryFgmVM : ModalViewModel
    {
        /// <summary>
        /// Created once, when the view model is constructed, through ServiceLocator.
        /// </summary>
        private IYiBaoSettlementService iYiBaoSettlementService = ServiceLocator.Create<IYiBaoSettlementService>();

        /// <summary>
        /// 根据住院号查询
        /// </summary>
        public DelegateCommand QueryByIDCommand { get; set; }

        /// <summary>
        /// 查询令牌
        /// </summary>
        private CancellationTokenSource queryCancellationTokenSource { get; set; } = new CancellationTokenSource();

        /// <summary>
        /// 根据文本框的内容查询
        /// </summary>
        private void BarItem_TextChanged(object s)
        {
            // The search text is read from the bound property StrUN_DifferenceCodeInsurance, not
            // from the event argument.
            QueryByName();
        }
        /// <summary>
        /// 按病人姓名查询
        /// </summary>
        private async void QueryByName()
        {
            // The same text is sent as both the patient name and the clinic code, with no
            // inpatient number, so a typed value can match either field; IsShowTuiFei is passed on
            // as IsReturnAll.
            var param = new BilCostDetailsQueryParameter()
            {
                PatientName = StrUN_DifferenceCodeInsurance,
                InpatientNO = null,
                ClinicCode= StrUN_DifferenceCodeInsurance,
                IsReturnAll = IsShowTuiFei
            };
            // Each search cancels the one still running and starts with a new token, so only
            // the latest text's results are kept.
            queryCancellationTokenSource.Cancel();
            queryCancellationTokenSource = new CancellationTokenSource();
            var token = queryCancellationTokenSource.Token;
            var cTask = ServiceLocator.Create<ICostService>().CompleteCostSettleQueryAsync(param, token);
            // If the service gives back no task, nothing is awaited and costData keeps its
            // previous value.
            if (cTask != null)
            {
                // The results replace costData; a failed query is shown as a message, and a
                // cancelled one is dropped.
                try
                {
                    var result = await cTask;
                    // A newer keystroke may cancel this token after the results have arrived; this
                    // check keeps those stale results from overwriting the newer search's data.
                    if (!token.IsCancellationRequested)
                    {
                        costData = result;
                    }
                }
                catch (OperationCanceledException)
                {
                }
                catch (Exception ex)
                {
                    // Because the method is async void, an exception not caught here would not
                    // reach any caller, so each failure is shown to the user here.
                    DisplayMessage(ex.Message);
                }
            }
        }

        /// <summary>
        /// 收费单打印逻辑
        /// </summary>
        public void PrintList()
        {
            // Without a selected patient the print request does nothing.
            if (currPatient != null)
            {
                try
                {
                    // 处理数据
                    var costDetailsSum = GetCostDetailsSum();
                    if (costDetailsSum == null)
                    {
                        // A null summary means a precondition failed and GetCostDetailsSum has
                        // already shown the message.
                        return;
                    }

                    var patient = new PatientInfo { InpatientNO = currPatient.InpatientNO };
                    var patientInfo = ServiceLocator.Create<ICostService>().GetPatientInfo(patient);
                    // The report shows the current patient's OutDepartment in place of whatever
                    // department the service returned.
                    patientInfo.Department = currPatient.OutDepartment;
                    // 加载报表
                    ReportParameterHelper helper = new ReportParameterHelper();
                    // Cast<BilCostDetails> succeeds only if each summary row is a BilCostDetails;
                    // otherwise ToList throws InvalidCastException, which the catch below shows as
                    // a message.
                    var resport = helper.GenerateYiBaoCostDetailedList(patientInfo, costData, costDetailsSum.Cast<BilCostDetails>().ToList(), false);
                    // 打印
                    resport.Print();
                }
                catch(Exception ex)
                {
                    // Any failure in the lookups, the summary or the printing ends up here as a
                    // message box rather than an unhandled exception.
                    DisplayMessage(ex.Message);
                }
            }
        }

        /// <summary>
        /// 打印按钮事件
        /// </summary>
        public AsyncCommand PrintCommand { get; set; }

        /// <summary>
        /// 病历加载人员选择
        /// </summary>
        private UserModel billListSelectedBasUser { get; set; }

        /// <summary>
        /// 病历加载人员选择
        /// </summary>
        public UserModel BillListSelectedBasUser
        {
            get { return billListSelectedBasUser; }
            set
            {
                billListSelectedBasUser = value;
            }
        }

        /// <summary>
        /// Its properties are auto-properties, so setting them raises no PropertyChanged
        /// notification.
        /// </summary>
        public class Temp : BindableBase
        {
            public string CheckMech
            {
                get; set;
            }

            public DateTime? InHospitalDate
            {
                get; set;
            }

            public DateTime? OutHospitalDate
            {
                get; set;
            }
        }

        /// <summary>
        /// 标记 - 医保患者是否有交易数据
        /// </summary>
        private bool IsHaveInsuranceTransactionData { get; set; }

         /// <summary>
        /// 医保交易数据费用统计 - 费用汇总
        /// </summary>
        private IEnumerable<BilCostDetailsSum> GetInsuranceTransactionDataCostDetailsSum()
        {
            // One row per SysClassCode; the name comes from the group's first record, and
            // CostAmount sums HisCostAmount. Example: two rows of one class with HisCostAmount 30
            // and 20 give a single row with CostAmount 50. An empty costData gives an empty list.
            var costDetailsSum = costData.GroupBy(p => p.SysClassCode).
                                    Select(p => new
                                    {
                                        SysClassCode = p.First().SysClassCode,
                                        SysClassName = p.First().SysClassName,
                                        CostAmount = p.Sum(c => c.HisCostAmount),
                                        OwnExpensesAmount = p.Sum(c => c.OwnExpensesAmount),
                                        PaymentOfUnits = p.Sum(c => c.PaymentOfUnits)
                                    });
            // ToList materializes the rows, so later edits to the summary change these objects and
            // are not re-run against costData.
            return costDetailsSum.Select(p => new BilCostDetailsSum
            {
                SysClassCode = p.SysClassCode,
                SysClassName = p.SysClassName,
                CostAmount = p.CostAmount,
                OwnExpensesAmount = p.OwnExpensesAmount,
                PaymentOfUnits = p.PaymentOfUnits
            }).ToList();
        }

        #region 处理业务1（部分情况处理逻辑不一致）

         /// <summary>
        /// 1--省会医保  2--市医保
        /// </summary>
        private int mqhZsCoreType = 0;

        /// <summary>
        /// 疾病证明编号对应医保记账数据
        /// </summary>
        private IEnumerable<InsuranceAccountSum> iasDataSive = null;

        /// <summary>
        /// 处理数据源 - GetCostDetailsSum方法和wzbxPrintCostDetailsInfo方法可共用
        /// </summary>
        /// <returns></returns>
        private IEnumerable<BilCostDetailsSum> GetCostDetailsSum()
        {
            #region 参数是否存在为空的情况返回空数据
            // Both checks show a message and return null, which PrintList treats as a reason to
            // stop printing.
            if (stopAccounting == null)
            {
                DisplayMessage("请您确认：结账时间数据不为空！");
                return null;
            }

            if (currPatient == null)
            {
                DisplayMessage("请您确认：病人信息不为空！");
                return null;
            }
            #endregion

            var costDetailsSum = new List<BilCostDetailsSum>();
            // Grouped transaction data takes priority; the accounting path below runs only when
            // that flag is false.
            if (IsHaveInsuranceTransactionData) // 医保交易数据
            {
                costDetailsSum = GetInsuranceTransactionDataCostDetailsSum().ToList();
            }
            else // 医保记账数据
            {
                #region 准备数据

                // 查询医保患者登记记录
                var patientInHos = RenneZa.Service.Client.ServiceLocator.Create<IBasicDataService>().GetBasPatientInHos(new BasPatientInHosQueryParameter()
                {
                    InpatientNo = currPatient.InpatientNO,
                    IsConvoy = RenneZa.His.Common.BoolValue.No,
                });

                // 基础字典
                var basdicData = BasDictionaryAPI.GetBasDictionaryList();
                ChgBalanceRecordQueryParameter record2 = new ChgBalanceRecordQueryParameter();
                record2.InPatientNo = currPatient.InpatientNO;
                string mqhTypeQuyr = "1005";
                // mqhZsCoreType 1 selects "1004"; 0, 2 or any other value ends up with "1005".
                if (mqhZsCoreType != 0)
                {
                    mqhTypeQuyr = mqhZsCoreType == 1 ? "1004" : "1005";
                }
                // First throws InvalidOperationException if no dictionary entry of class QHXX0043
                // matches the code; PrintList catches it and shows it as a message.
                record2.MQHType = RenneZa.Service.Client.ServiceLocator.Create<IBasicDataService>()
                    .GetBasDictionaryList()
                    .First(i => i.SysClassCode.EqualsWithTrim("QHXX0043") && i.SysCode.EqualsWithTrim(mqhTypeQuyr)).ID;
                // 查询疾病编码是否为重大疾病
                ChgBalanceRecord[] cases2 = ServiceLocator.Create<IBalanceAccountsService>().GetChgBalanceRecord(record2);

                // 辅助数据
                ObservableCollection<BasDictionary> basdicData2 = RenneZa.Service.Client.ServiceLocator.Create<IBasicDataService>().GetBasDictionaryList();
                // isCountryInsurance chooses "1008" over "1007" for the query parameter's MQHType.
                string quyr = isCountryInsurance ? "1008" : "1007";
                // 医保交易数据 是否打特病的证
                FeeDetailsQueryParameter queryParameter = new FeeDetailsQueryParameter();
                if (currPatient.BirthDay != null)
                {
                    queryParameter.Brithday = currPatient.BirthDay;
                }
                else
                {
                    // A missing birthday is sent as 0001-01-01, which is the same value as
                    // DateTime.MinValue.
                    queryParameter.Brithday = new DateTime(1, 1, 1);
                }
                queryParameter.InPatientNo = currPatient.InpatientNO;
                queryParameter.PatientName = currPatient.PatientName;
                queryParameter.Receipt_No = "09";
                queryParameter.TransactionType = "11";
                queryParameter.Balance_Type = "08";
                queryParameter.MQHType = quyr;
                #endregion

                #region 数据处理
                // Its return value is not used. costDetailsSum, which is still empty at this
                // point, is passed in and returned at the end, so the summary rows come from this
                // call's handling of that list, together with stopAccounting.BillEndDate and
                // iasDataSive.
                Ioc.GetService<IBalanceAccountsService>().GetInHospitalPatientCostDetailsSum(patientInHos, costData, basdicData, basdicData2, null, conreninsurance, null, costDetailsSum, queryParameter, cases2, stopAccounting.BillEndDate,iasDataSive);

                // Needs a non-empty patientInHos, because OperationFeeDealWith calls First on it.
                // If both surgery rows are present, it also needs a "3010" account row in
                // iasDataSive.
                OperationFeeDealWith(costData, costDetailsSum, basdicData, patientInHos, iasDataSive);

                // Needs iasDataSive to be non-null here. The warning is shown when the account
                // sums hold more than one row.
                if (iasDataSive.Count() > 1)
                {
                    // 超出支付标准提示
                    MessageBox.Show("注意事项:金额超过盟（市）内定点医疗机构住院支付标准，超出部分由患者个人自负.", "提示", MessageBoxButton.OK, MessageBoxImage.Warning);
                }
                #endregion
            }
            return costDetailsSum;
        }
        #endregion

        /// <summary>
        /// 手术费业务处理 - 如果是新疆医保，手术费和手术材料必须一样，合到一块取最大值，计算自费金额
        /// </summary>
        /// <param name="costData"></param>
        /// <param name="costDetailsSum"></param>
        /// <param name="basdicData"></param>
        /// <param name="patientInHos"></param>
        /// <param name="iasDataSive"></param>
        private void OperationFeeDealWith(BilCostDetailsList costData, List<BilCostDetailsSum> costDetailsSum, ObservableCollection<BasDictionary> basdicData, IEnumerable<BasPatientInHos> patientInHos, IEnumerable<InsuranceAccountSum> iasDataSive)
        {
            // First throws on an empty registration list. A null RateType raises an exception with
            // the patient's name, which PrintList shows.
            if (patientInHos.First().RateType == null)
            {
                throw new Exception(patientInHos.First().PatientName + "入院登记中无报销类别不能默认省外医保");
            }

            // The merge runs only when there is a "1002" row named exactly 手术费 and a "1003" row
            // whose name contains 手术材料费; the later lookups match "1002" rows by Contains and take
            // the first.
            if (costDetailsSum.Where(i => i.DictClassificationCode == "1002" && string.Equals(i.DictName, "手术费")).FirstOrDefault() != null && costDetailsSum.Where(i => i.DictClassificationCode == "1003" && i.DictName.Contains("手术材料费")).FirstOrDefault() != null)
            {
                // ToList never returns null, so the check below always passes, even when no FEE000
                // entry has code 4007 or 9004.
                var infoCode = basdicData.Where(i => i.SysClassCode == "FEE000" && (i.SysCode == "4007" || i.SysCode == "9004")).Select(i => i.ID).ToList();
                decimal ownCostTemp = 0;
                if (infoCode != null)
                {
                    foreach (var item in patientInHos)
                    {
                        // For each registration, takes the cost rows billed under its RateType
                        // that have a non-null UnOwnExpensesRatio.
                        var cosFee = costData.Where(i => i.UnOwnExpensesRatio != null && i.DictExecBillingCode == item.RateType).ToList();
                        if (cosFee != null && cosFee.Count() > 0)
                        {
                            // Keeps rows with an OwnExpensesRatio of 0 whose DictItemCode is one
                            // of the selected dictionary IDs.
                            var cosOwnFee = cosFee.Where(i => i.OwnExpensesRatio == 0).Join(infoCode, j => j.DictItemCode, t => t, (e, r) => e).ToList();
                            if (cosOwnFee != null && cosOwnFee.Count() > 0)
                            {
                                // Accumulates across all registrations. Example: matching rows of
                                // 100 and 50 add 150 to ownCostTemp.
                                ownCostTemp += Convert.ToDecimal(cosOwnFee.Sum(j => j.HisCostAmount));
                            }
                        }
                    }

                    var frees = costDetailsSum.Where(i => i.DictClassificationCode == "1002" && i.DictName.Contains("手术费")).FirstOrDefault();
                    // Convert.ToDecimal turns a null own expense into 0 before adding. Example:
                    // own 100 plus ownCostTemp 150 gives 250; with a cost of 800, the payment
                    // becomes 550.
                    frees.OwnExpensesAmount = Convert.ToDecimal(frees.OwnExpensesAmount) + ownCostTemp;
                    costDetailsSum.Where(i => i.DictClassificationCode == "1002" && i.DictName.Contains("手术费")).FirstOrDefault().OwnExpensesAmount = frees.OwnExpensesAmount;
                    frees.PaymentOfUnits = frees.CostAmount - frees.OwnExpensesAmount;
                    costDetailsSum.Where(i => i.DictClassificationCode == "1002" && i.DictName.Contains("手术费")).FirstOrDefault().PaymentOfUnits = frees.PaymentOfUnits;

                    var mz = costDetailsSum.Where(i => i.DictClassificationCode == "1002" && i.DictName.Contains("手术费")).FirstOrDefault().CostAmount;
                    var msh = costDetailsSum.Where(i => i.DictClassificationCode == "1003" && i.DictName.Contains("手术材料费")).FirstOrDefault().CostAmount;
                    decimal frCosMax = 0;
                    // Picks the larger of the two costs; when they are equal, the material cost is
                    // used.
                    if (mz > msh)
                    {
                        frCosMax = mz;
                    }
                    else
                    {
                        frCosMax = msh;
                    }

                    // Apply_Money and Clinc_Money on the first "3010" account row both get the
                    // larger cost. A missing "3010" row would throw NullReferenceException.
                    iasDataSive.Where(i => i.AccountCode == "3010").FirstOrDefault().Apply_Money =
                    iasDataSive.Where(i => i.AccountCode == "3010").FirstOrDefault().Clinc_Money = frCosMax;
                    costDetailsSum.Where(i => i.DictClassificationCode == "1002" && i.DictName.Contains("手术费")).FirstOrDefault().CostAmount = frCosMax;

                    // Example: surgery fee 800, material fee 1200 gives the material row cost
                    // 1200, the surgery row's own expense, and payment 1200 minus that own expense.
                    costDetailsSum.Where(i => i.DictClassificationCode == "1003" && i.DictName.Contains("手术材料费")).FirstOrDefault().CostAmount = frCosMax;
                    // The material row takes over the surgery row's own expense, so the
                    // own-expense amount survives the surgery row's removal.
                    costDetailsSum.Where(i => i.DictClassificationCode == "1003" && i.DictName.Contains("手术材料费")).FirstOrDefault().OwnExpensesAmount = frees.OwnExpensesAmount;
                    // Continuing the example: with a maximum of 1200 and an own expense of 250,
                    // the payment is 950.
                    costDetailsSum.Where(i => i.DictClassificationCode == "1003" && i.DictName.Contains("手术材料费")).FirstOrDefault().PaymentOfUnits = frCosMax - Convert.ToDecimal(frees.OwnExpensesAmount);
                    // IndexOf finds the same object the lookup returned, so exactly the surgery
                    // fee row is removed and only the merged material row remains.
                    costDetailsSum.RemoveAt(costDetailsSum.IndexOf(costDetailsSum.Where(i => i.DictClassificationCode == "1002" && i.DictName.Contains("手术费")).FirstOrDefault()));
                }
            }
        }
    }
}
