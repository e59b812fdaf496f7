/*
 * Handles a call on the selected waiting patient, stopping with a warning when none is selected or
 * getHouZhenStatus returns false. Otherwise it copies the dynamic row into CurrentPatient, awaits
 * the SaveCallInfo(0) overload and refreshes the calling display.
 */
using System;
using RenneZa.Calling.Core.Model;
using RenneZa.Common;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.His.Models;
using RenneZa.ThirdParty.Api;

namespace RenneZa.His.MenZhen.Fragments
{
    public partial class DoctorWorkstationViewModel : ListViewModel<object>
    {
        public async void SaveCallInfo(object item)
        {
            dynamic houZhenItem = SelectedHouZhenItem;
            if (houZhenItem == null)
            {
                Messager.Warning("请先选择患者"); return;
            }
            if (await getHouZhenStatus() == false)
            {
                Messager.Warning("请先接诊");
                // Reloads the waiting list before returning, so the view shows current statuses.
                await QueryHzDatas("", false);
                return;
            }
            try
            {
                long id = 0;
                // If Id does not parse as a long, id stays 0.
                long.TryParse(houZhenItem.Id.ToString(), out id);
                // Age is the sum of Age and AgeOffset, resolved at run time because the row is
                // dynamic.
                CurrentPatient = new CallingItem
                {
                    Id = id,
                    Name = houZhenItem.Name,
                    No = houZhenItem.his_mz_flow_no?.ToString(),
                    Sex = houZhenItem.Sex,
                    Age = houZhenItem.Age + houZhenItem.AgeOffset,
                    IdNo = houZhenItem.idcard_no,
                };
                await SaveCallInfo(0);
                RefeshCallingDisplay(true);
            }
            catch (Exception) { }
            // Any error in the try block is swallowed, so this check still runs after a failed
            // save.
            if (IsCalledJieZhen)
            {
                OnCommandJieZhen(null);
            }
            return ;
        }
    }
}
