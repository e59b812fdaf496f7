/*
 * Builds a monthly prescription statistics summary from sampled prescription records fetched from
 * a service, and prints it through a report template. InitDatas has to run first, because it fills
 * the business type choices and creates the search and print commands. Search fetches the records
 * for the chosen month and business type and checks them against a server-side prescription total
 * and a status of 2. If they pass, it fills the CaclCount properties with sums and ratios. Print
 * passes the records and those figures to a report file, but only after a load that passed the
 * check.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RenneZa.His.Common;
using RenneZa.His.Common.Helper;
using RenneZa.His.Models.Db;
using Renneza.Service.Client;
using RenneZa.Common;
using RenneZa.Common.Command;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;

namespace RenneZa.His.YaoFang.Fragments.Review
{
    /// <summary>
    /// Every property below keeps its value through the base class's GetValue/SetValue pair, so
    /// assigning a property is how results reach the view.
    /// </summary>
    public class OverallRatingViewMode : ListViewModel<Dictionary<object, object>>
    {
        internal Fragment Fragment;

        public DateTime QueryMonth
        {
            // The getter hands GetDateTime the date one month before now as its fallback, so the
            // month being queried defaults to the previous one.
            get { return GetDateTime(DateTime.Now.AddMonths(-1)); }
            set { SetValue(value); }
        }


        /// <summary>
        /// Keys are the integer codes that BusType takes and that are sent to the service; values
        /// are the labels shown for them.
        /// </summary>
        public Dictionary<object, object> BusTypeMap
        {
            get { return (Dictionary<object, object>) GetValue(); }
            set { SetValue(value); }
        }

        public int BusType
        {
            get { return GetInt(); }
            set { SetValue(value); }
        }


        public List<YfSamplingDetail> YfSamplingDetails
        {
            get { return (List<YfSamplingDetail>) GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// Set by each search and read by Print, which refuses to print while this is true.
        /// </summary>
        public bool HaveErrorData
        {
            get { return GetBool(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// CfTotal, UnauthorizedCount and UnsubmitCount are filled only when a load fails the
        /// check; a load that passes leaves them as they were.
        /// </summary>
        public int CfTotal
        {
            get { return GetInt(); }
            set { SetValue(value); }
        }

        public int UnauthorizedCount
        {
            get { return GetInt(); }
            set { SetValue(value); }
        }

        public int UnsubmitCount
        {
            get { return GetInt(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// CaclCountA to CaclCountP are written only when a load passes the check; when it fails,
        /// the figures from the previous load remain.
        /// </summary>
        public int CaclCountA
        {
            get { return GetInt(); }
            set { SetValue(value); }
        }

        public double CaclCountB
        {
            get { return GetDouble(); ; }
            set { SetValue(value); }
        }

        public int CaclCountC
        {
            get { return GetInt(); }
            set { SetValue(value); }
        }

        public double CaclCountD
        {
            get { return GetDouble(); }
            set { SetValue(value); }
        }

        public int CaclCountE
        {
            get { return GetInt(); }
            set { SetValue(value); }
        }

        public double CaclCountF
        {
            get { return GetDouble(); }
            set { SetValue(value); }
        }

        public int CaclCountG
        {
            get { return GetInt(); }
            set { SetValue(value); }
        }

        public double CaclCountH
        {
            get { return GetDouble(); }
            set { SetValue(value); }
        }

        public int CaclCountI
        {
            get { return GetInt(); }
            set { SetValue(value); }
        }

        public int CaclCountJ
        {
            get { return GetInt(); }
            set { SetValue(value); }
        }

        public decimal CaclCountK
        {
            get { return GetDecimal(); }
            set { SetValue(value); }
        }

        public double CaclCountL
        {
            get { return GetDouble(); }
            set { SetValue(value); }
        }

        public int CaclCountO
        {
            get { return GetInt(); }
            set { SetValue(value); }
        }

        public double CaclCountP
        {
            get { return GetDouble(); }
            set { SetValue(value); }
        }

        public System.Windows.Input.ICommand CommandSearch
        {
            get { return (System.Windows.Input.ICommand) GetValue(); }
            set { SetValue(value); }
        }

        public System.Windows.Input.ICommand CommandPrint
        {
            get { return (System.Windows.Input.ICommand) GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// Sets BusType to 0, the first entry of BusTypeMap, and wires the commands; the spinner is
        /// hidden again in finally whether or not this succeeds.
        /// </summary>
        internal void InitDatas()
        {
            try
            {
                Loading?.Show();
                BusTypeMap = new Dictionary<object, object>()
                {
                    {0, "门诊"}, {1, "住院"}, {2, "药剂科"}
                };
                BusType = 0;
                CommandSearch = new ActionCommand(LoadSamplingRecords);
                CommandPrint = new ActionCommand(Print);
            }
            catch (Exception eee)
            {
                WdWinUtils.Alert(Messager, eee.Message, RenneZa.Common.Constant.IconType.Error);
            }
            finally
            {
                Loading?.Hide();
            }
        }

        /// <summary>
        /// Sends the first day of QueryMonth, as a timestamp, together with BusType to the service.
        /// It treats the month as incomplete if the server's CfTotal differs from the number of
        /// records returned, or if any record has Status 2.
        /// </summary>
        private async void LoadSamplingRecords(object obj)
        {
            try
            {
                Loading?.Show();
                var queryMonth = DateTimeUtil.DateTimeToLongTimeStamp(DateTimeUtil.GetMonthsFirstDay(QueryMonth));
                var result = await ServiceRequestV2.Get(ServiceApiV2.GetStatisticalYfSampingDetail)
                    .Arg("PrescriptionDate", queryMonth).Arg("BusType", BusType).RequestAsync("");
                var list = result.List<YfSamplingDetail>("dataList", true);
                var cfTotal = result.One<int>("CfTotal", true);
                // Assigned before the completeness check, so the grid still shows these records
                // when that check fails; Print then refuses them through HaveErrorData.
                YfSamplingDetails = list;
                var noAuthCount = list.FindAll(a => a.Status == 2).Count();
                // For example, CfTotal 50 with 48 records, or 50 records of which one has Status
                // 2, sets HaveErrorData, shows the error and returns before any ratio is computed.
                if (cfTotal != list.Count || noAuthCount>0)
                {
                    HaveErrorData = true;
                    CfTotal = cfTotal;
                    UnauthorizedCount = noAuthCount;//未处理数量
                    // This is the server total minus the Status 2 count: with CfTotal 50 and 3
                    // such records it is 47.
                    UnsubmitCount = cfTotal - noAuthCount;
                    WdWinUtils.Alert(Messager, ("本月门诊处方统计" + (noAuthCount>0?"出现未提交处方配伍审核数据":"") + "不完整，无法正确计算，请重新整理审核后再统计"), RenneZa.Common.Constant.IconType.Error);
                    return;
                }
                HaveErrorData = false;
                // The money total is a decimal sum kept whole for CaclCountK; it is converted to
                // double only for the per-prescription average.
                var sumPrescriptionMoney = list.Sum(a => a.PrescriptionMoney);
                var sumA = 0;
                var sumC = 0;
                var sumE = 0;
                var sumG = 0;
                var sumO = 0;
                foreach (var item in list)
                {
                    sumA += item.DrugCount;
                    sumC += item.AntibacterialDrugCount;
                    sumE += item.InjectionDrugCount;
                    sumG += item.BaseDrugCount;
                    // A record whose IsLogical has no value is not counted.
                    sumO +=  item.IsLogical==true?1:0;
                }

                CaclCountA = sumA;
                // Average number of drugs per prescription: 120 drugs over 40 prescriptions gives
                // 3.00. If CfTotal is 0 and no records return, the check passes and the double
                // division gives NaN.
                CaclCountB = Math.Round(((Convert.ToDouble(sumA) / Convert.ToDouble(cfTotal))),2);
                CaclCountC = sumC;
                // D and F are percentages of the prescription total: 10 antibacterial drugs over
                // 40 prescriptions gives 25.00.
                CaclCountD = Math.Round(((Convert.ToDouble(sumC) / Convert.ToDouble(cfTotal))*100),2);
                CaclCountE = sumE;
                CaclCountF = Math.Round(((Convert.ToDouble(sumE) / Convert.ToDouble(cfTotal))*100),2);
                CaclCountG = sumG;
                // Unlike D and F, this percentage is taken over the drug total sumA rather than
                // over prescriptions: 30 base drugs out of 120 gives 25.00.
                CaclCountH = Math.Round(((Convert.ToDouble(sumG) / Convert.ToDouble(sumA)) * 100), 2);
                CaclCountI = sumA;
                // CaclCountI repeats the drug total, and CaclCountJ is always 100.
                CaclCountJ = 100;
                CaclCountK = sumPrescriptionMoney;
                // Average prescription money: 2000 over 40 prescriptions gives 50.00.
                CaclCountL = Math.Round(((Convert.ToDouble(sumPrescriptionMoney) / Convert.ToDouble(cfTotal))), 2);
                CaclCountO = sumO;
                // Without the ×100 used for D, F and H, this is a fraction between 0 and 1: 30
                // logical records out of 40 gives 0.75.
                CaclCountP = Math.Round(((Convert.ToDouble(sumO) / Convert.ToDouble(cfTotal))), 2);
            }
            catch (Exception eee)
            {
                // Request or parsing failures only produce a warning, and the values from the
                // previous load are kept.
                Messager?.Warning(eee.Message);
            }
            finally
            {
                Loading?.Hide();
            }
        }

        /// <summary>
        /// Does nothing until complete records have been loaded. The report month is taken from the first
        /// record's PrescriptionDate.
        /// </summary>
        private void Print(object obj)
        {
            var list = YfSamplingDetails;
            if (list == null || list.Count == 0 || HaveErrorData)
            {
                return;
            }
            // The records become the report's table rows. The CaclCount values in the parameters
            // below are the ones from the last load that passed the check.
            var b = DataTableUtil.ListToDataTable(list);
            var para = new Dictionary<string, object>()
            {
                {"hospitalName", RenneZa.His.Common.His.his.HospitalName},
                {"Date",list[0].PrescriptionDate.ToString("yyyy年MM月")},
                {"CaclCountA", CaclCountA},
                {"CaclCountB", CaclCountB},
                {"CaclCountC", CaclCountC},
                {"CaclCountD", CaclCountD},
                {"CaclCountE", CaclCountE},
                {"CaclCountF", CaclCountF},
                {"CaclCountG", CaclCountG},
                {"CaclCountH", CaclCountH},
                {"CaclCountI", CaclCountI},
                {"CaclCountJ", CaclCountJ},
                {"CaclCountK", CaclCountK},
                {"CaclCountL", CaclCountL},
                {"CaclCountO", CaclCountO},
                {"CaclCountP", CaclCountP},
                {"table", b}

            };
            // The template path is relative; the final true argument is passed through to
            // ReportHelper.Print.
            ReportHelper.Print("Doc/审核/统计本月发药.fr3", para, true);
        }
    }
}
