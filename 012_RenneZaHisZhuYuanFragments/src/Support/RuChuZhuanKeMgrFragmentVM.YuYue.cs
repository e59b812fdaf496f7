using System.Collections.Generic;
using System.Threading.Tasks;
using RenneZa.Api.V2.His.Api.Auto;
using RenneZa.Common.Fragments;

namespace RenneZa.His.ZhuYuan.Fragments
{
    public partial class RuChuZhuanKeMgrFragmentVM : ModalViewModel
    {
        /// <summary>
        /// 预约患者出院接收: the reservations booked for this admission (PatientNo is the registration id,
        /// as Yuyue books them) that still wait (status 0) are set to 1, the received status of the
        /// reservation list.
        /// </summary>
        private static async Task PatientYuYue(string registerId)
        {
            var paged = await RenneZa.His.Common.Api.GyReservationApi.List(new Dictionary<string, object>
            {
                { "HospitalCode", RenneZa.His.Common.His.his.HospitalCode },
                { "Key", registerId },
            }, 100, 0);
            foreach (var yuYue in paged?.DataList ?? new List<RenneZa.His.Models.Db.GyReservation>())
            {
                if (registerId != yuYue.PatientNo || yuYue.Status != 0)
                    continue;
                yuYue.Status = 1;
                await GyReservationAutoApi.Update(yuYue);
            }
        }
    }
}
