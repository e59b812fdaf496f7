/*
 * Loads one day's inpatient orders for a patient from the HIS service and saves fare entries back
 * to it. Load checks the chosen bill date against the service date, the admission time and the
 * department-entry time, then fills FareInfoDatas with that day's orders as stored, non-editable
 * rows. AutoLoadFirstDayPrescription fetches yesterday's orders and passes each one to CheckKuCun
 * as a new row. Both methods use DaysPrescription, which queries a begin/end timestamp range for
 * PatientInfo's RegisterId. The static SaveFare posts everything as JSON strings and, on success,
 * sends FareAddLoad through the messager.
 */
using System;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Dynamic;
using System.Threading.Tasks;
using RenneZa.Common;
using RenneZa.Common.Fragments;
using RenneZa.Common.Interfaces;
using RenneZa.Common.Util;
using RenneZa.His.Common;
using RenneZa.His.Common.Helper;
using RenneZa.His.Dip;
using RenneZa.His.Models.View;
using Renneza.Service.Client;

namespace RenneZa.His.ZhuYuan.Fragments.Fare
{
    public partial class YiZhuAddFareViewModel : ListViewModel<ExpandoObject>
    {
        public async void Load()
        {
            ZhuYuanRegisterInfo zyInfo = PatientInfo;
            if (CreateDate != DateTime.MinValue && ServiceDate != DateTime.MinValue)
            {
                // Both dates are moved to the end of their day, so only whole calendar days count.
                // For example, CreateDate on the 3rd at 08:00 and ServiceDate on the 1st at 23:00
                // give 2 days, so loading stops here.
                TimeSpan days = DateTimeUtil.DateTimeToEnd(CreateDate) - DateTimeUtil.DateTimeToEnd(ServiceDate);
                if (days.Days > 0)
                {
                    WdWinUtils.Alert("服务日期早于账单日期很多，是否确定?");
                    return;
                }
            }

            // The bill date may not come before admission, and this comparison uses the full time
            // of day.
            DateTime enterTime = zyInfo.EnterTime;
            if (enterTime.CompareTo(CreateDate) > 0)
            {
                WdWinUtils.Alert("账单日期不能早于入院时间[" + enterTime.ToString(DateTimeUtil.DateFormatLong) + "]，请重新选择");
                return;
            }
            // RuKeDate must be set, because the cast throws if it is null.
            DateTime ruKeDate = (DateTime)zyInfo.RuKeDate;
            if (ruKeDate.CompareTo(CreateDate) > 0)
            {
                WdWinUtils.Alert("账单日期不能早于入科时间[" + ruKeDate.ToString(DateTimeUtil.DateFormatLong) + "]，请重新选择");
                return;
            }

            // The list is cleared before the request runs, so it stays empty if the request
            // returns nothing.
            FareInfoDatas.Clear();
            // The range covers the whole calendar day of CreateDate, from its start to its end,
            // converted to timestamps.
            DateTime createDay = DateTimeUtil.DateTimeToStart(CreateDate);
            long begin = DateTimeUtil.DateTimeToLongTimeStamp(createDay);
            long end = DateTimeUtil.DateTimeToLongTimeStamp(DateTimeUtil.DateTimeToEnd(createDay));
            List<ZyPrescriptionDetailExt> daysPrescriptions = await DaysPrescription(begin, end);
            // DaysPrescription returns null when the response check fails, and that is treated as
            // no orders.
            if (daysPrescriptions == null)
            {
                daysPrescriptions = new List<ZyPrescriptionDetailExt>();
            }

            foreach (ZyPrescriptionDetailExt dayDetailExt in daysPrescriptions)
            {
                // Rows that come from the database are flagged so that the row and its price
                // cannot be edited.
                dayDetailExt.IsDbData = true;
                dayDetailExt.IsFareRowEdit = false;
                dayDetailExt.IsPriceEdit = false;
                FareInfoDatas.Add(dayDetailExt);
            }
        }

        public async void AutoLoadFirstDayPrescription()
        {
            DateTime now = DateTime.Now;
            // The window is all of yesterday by the local clock, whatever the bill date is.
            DateTime beginDay = DateTimeUtil.DateTimeToStart(now.AddDays(-1));
            long begin = DateTimeUtil.DateTimeToLongTimeStamp(beginDay);
            long end = DateTimeUtil.DateTimeToLongTimeStamp(DateTimeUtil.DateTimeToEnd(beginDay));
            List<ZyPrescriptionDetailExt> daysPrescriptions;
            try
            {
                daysPrescriptions = await DaysPrescription(begin, end);
            }
            catch (Exception ex)
            {
                // Unlike in Load, a failed request here is caught and shown as a warning instead
                // of being thrown.
                Messager?.Warning(ex.Message);
                return;
            }
            if (daysPrescriptions == null)
            {
                daysPrescriptions = new List<ZyPrescriptionDetailExt>();
            }
            foreach (ZyPrescriptionDetailExt dayDetailExt in daysPrescriptions)
            {
                // Each row is marked as new and checked through CheckKuCun with the trailing flag
                // set to true. The (int) cast drops any fractional quantity.
                dayDetailExt.IsDbData = false;

                CheckKuCun(dayDetailExt.ItemCode, dayDetailExt.ItemName, dayDetailExt.ItemType, dayDetailExt.AuditDeptId?.ToString(), (int)dayDetailExt.Quantity, true);
            }
        }

        public async Task<bool> SaveFare(string zyNo, int patientYbCode, string patientName, List<ZyPrescriptionDetailExt> zyPrescriptionDetails, List<PatientYiZhuRec> yiZhuDatas)
        {
            // Forwards the view model's YaoPinDatas, CreateDate, OpenDoctorID, AutoSendMed and
            // Messager to the static overload.
            return await SaveFare(zyNo, patientYbCode, patientName, zyPrescriptionDetails, yiZhuDatas, YaoPinDatas, CreateDate, OpenDoctorID, AutoSendMed, Messager);
        }

        public async static Task<bool> SaveFare(string zyNo, int patientYbCode, string patientName, List<ZyPrescriptionDetailExt> zyPrescriptionDetails, List<PatientYiZhuRec> yiZhuDatas, List<Object> yaoPinDatas, DateTime createDate, string openDoctorID, string autoSendMed, IMessager messager)
        {

            // An empty list is sent as null instead of an empty JSON array. None of the lists may
            // be null, because Count is read on each.
            ResponseEntityV2 response = await HttpApi.Service.PostAsync("ZhuYuan/FareYiZhu/SaveFare",
                new
                {
                    ZyNo = zyNo,
                    PatientYbCode = patientYbCode,
                    YiZhuData = yiZhuDatas.Count == 0 ? null : JsonConvert.SerializeObject(yiZhuDatas),
                    PatientName = patientName,
                    PrescriptionDetails = zyPrescriptionDetails.Count == 0 ? null : JsonConvert.SerializeObject(zyPrescriptionDetails),
                    YaoPinData = yaoPinDatas.Count == 0 ? null : JsonConvert.SerializeObject(yaoPinDatas),
                    CreateDate = createDate,
                    OpenDoctorID = openDoctorID,
                    AutoSendMed = autoSendMed,
                    ClientVersion = ConfigHelper.GetSysVersion()
                });
            // A null response returns false with no alert, while a failed status shows the
            // server's message.
            if (response != null)
            {
                if (response.Status)
                {
                    // FareAddLoad is sent only after a successful save.
                    messager.Send(WdMessengerNames.FareAddLoad);
                    return true;
                }
                else
                {
                    WdWinUtils.Alert(response.Message);
                }
            }
            return false;

        }

        //当天新开医嘱
        public async Task<List<ZyPrescriptionDetailExt>> DaysPrescription(long begin, long end)
        {
            string response = await HttpApi.Service.GetStringAsync("ZhuYuan/HushiZhanZhu/ZyOpenOrderByDateRange",
                new
                {
                    zyNo = PatientInfo.RegisterId,
                    beginTime = begin,
                    endTime = end
                });

            // CheckResponse yields null for a response it rejects. Otherwise the Data payload is
            // turned back into a string and deserialized as a list of orders.
            ResponseEntityV2 entity = HttpApi.CheckResponse(response);
            if (entity != null)
            {
                return JsonConvert.DeserializeObject<List<ZyPrescriptionDetailExt>>(entity.Data.ToString());
            }
            return null;
        }
    }

}
