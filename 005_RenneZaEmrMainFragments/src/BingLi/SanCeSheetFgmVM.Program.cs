using System;
using System.Threading.Tasks;
using RenneZa.Common.Fragments;
using RenneZa.Emr.Models.Db;
using RenneZa.Emr.Models.Model;

namespace RenneZa.Emr.Main.Fragments.BingLi
{
    /// <summary>
    /// Members of the temperature sheet that its pieces use and none holds: the backing fields of .2, the page command
    /// and the sync from the nursing records.
    /// </summary>
    public partial class SanCeSheetFgmVM : ModalViewModel
    {
        private bool hip;
        private bool hiq;
        private PatientModel hir;

        /// <summary>
        /// Shows a week page of the chart; the parameter (when a page number) becomes PageIndex.
        /// </summary>
        private async void OnPageCommand(object page)
        {
            if (page is int index)
            {
                PageIndex = index < 0 ? 0 : index;
            }
            await LoadReportByPage(PageIndex);
        }

        /// <summary>
        /// Writes the readings of a nursing record into the temperature sheet at the time slot nearest the record's
        /// time, keeping that slot's other values (the readings the record lacks stay as they were).
        /// </summary>
        public static async void SyncFromHuLiRecord(DateTime testDate, PatientBtModel reading)
        {
            var slots = await Api.V2.Emr.Api.DictTemperatureTestTimeApi.List(His.Common.His.his.HospitalCode);
            if (slots == null || slots.Count == 0 || reading.PatientId == null)
            {
                return;
            }
            DictTemperatureTestTime slot = slots[0];
            foreach (var s in slots)
            {
                if (TimeSpan.TryParse(s.Time, out var t) && TimeSpan.TryParse(slot.Time, out var best)
                    && Math.Abs((t - testDate.TimeOfDay).Ticks) < Math.Abs((best - testDate.TimeOfDay).Ticks))
                {
                    slot = s;
                }
            }
            var day = testDate.Date;
            var existing = await Api.V2.Emr.Api.PatientTemperatureSheetApi.ListTest(His.Common.His.his.HospitalCode, reading.PatientId.Value, day, day.AddDays(1).AddSeconds(-1));
            var data = existing?.Find(e => e.TestTimeId == slot.Id) ?? new PatientBtModel();
            data.Bt = reading.Bt ?? data.Bt;
            data.Pulse = reading.Pulse ?? data.Pulse;
            data.Br = reading.Br ?? data.Br;
            data.Hr = reading.Hr ?? data.Hr;
            data.Bp = reading.Bp ?? data.Bp;
            data.Drink = reading.Drink ?? data.Drink;
            data.Intake = reading.Intake ?? data.Intake;
            data.Output = reading.Output ?? data.Output;
            data.PatientId = reading.PatientId;
            data.TestTimeId = slot.Id;
            data.TestDate = day;
            data.Days = reading.Days;
            data.HospCode = His.Common.His.his.HospitalCode;
            await Api.V2.Emr.Api.PatientTemperatureSheetApi.Save(data);
        }
    }
}
