/*
 * Builds a command that turns each charge item it receives into a one-unit settlement detail,
 * stamped with the selected department and doctor, and appends it to a list held in the command's
 * closure.
 */
using System.Collections.Generic;
using System.Windows;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.His.Models.Db;
using RenneZa.Api.V2;
using RenneZa.His.Common.Api;
using RenneZa.Common.Util;
using System.Security.Policy;

namespace RenneZa.His.MenZhen.Fragments
{
    public partial class MenZhenGuaHaoViewModel : ListViewModel<object>
    {
        public MenZhenGuaHaoViewModel()
        {
            // The command below captures these, so the list and the last detail live across calls
            // and each call adds one entry.
            var details = new List<MzSettlementDetail>();
            MzSettlementDetail detail = null;
            OnCommand = new RelayCommand<dynamic>((item) =>
            {
                // One generated id goes onto both the item and its detail, so the two can be
                // matched.
                var itemSerialNumber = SnowflakeTool.NextId().ToString();
                item.ItemSerialNumber = itemSerialNumber;
                detail = new MzSettlementDetail
                {
                    Sign = 1
                };
                detail.ItemCode = item.ItemCode;
                detail.ItemName = item.ItemName;
                detail.Unit = item.Unit;
                detail.Quantity = 1;
                detail.Price = NumberUtil.GetRound(item.Price);
                // Since quantity is one, money equals the rounded price.
                detail.Money = NumberUtil.GetRound(item.Price);
                detail.CostCategoryId = item.CostCategoryId;
                detail.YbCode = item.YbCode;
                // SelectedDept must be set before the command runs, or this line throws.
                detail.ReceiveDept = SelectedDept.Id;
                detail.ExecUnitPrice = NumberUtil.GetRound(item.Price);
                detail.PrescriptDept = SelectedDept.Id;
                // Uses the global doctor id when no doctor is selected.
                detail.PrescribeDoctor = SelectedDoctor != null ? SelectedDoctor.Id.ToString() : RenneZa.His.Common.His.his.DoctorIdString;
                detail.HospitalCode = RenneZa.His.Common.His.his.HospitalCode;
                detail.Status = RenneZa.His.Common.His.hisEndo.ArrivalStationYes;
                detail.ItemSerialNumber = itemSerialNumber;
                details.Add(detail);
            });
        }
    }
}
