using System;
using System.Threading.Tasks;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.His.Models.Db;
using Renneza.Service.Client;

namespace RenneZa.His.MenZhen.Fragments
{
    public partial class DoctorWorkstationViewModel : ListViewModel<object>
    {
#if false // another version's InputGhQueuing: nothing calls it; it names WindowTitle, which no part has
        /// <summary>
        /// 保存排队号状态
        /// </summary>
        private async Task<object> InputGhQueuing(int Status)
        {
            if (IsUseCalling == false ) return null;
            if (this.SelectedHouZhenItem == null) return null;
            try
            {
                // A null JhTimes means the patient has never been called, so NewCallingInfo is
                // used with RecDate; otherwise UpdateCallingInfo.
                bool isSendCallButton = this.SelectedHouZhenItem.JhTimes == null;
                MzCallingInfo mzCalling =new MzCallingInfo();
                mzCalling.HospitalCode = ((RenneZa.His.Common.His)RenneZa.His.Common.His.his).HospitalCode;
                mzCalling.RegisterId = this.SelectedHouZhenItem.Id;
                mzCalling.DeptId = this.SelectedHouZhenItem.KsCode;
                mzCalling.DeptName = HisUtils.FindDeptNameById(mzCalling.DeptId);
                mzCalling.DoctorId = ((RenneZa.His.Common.His)RenneZa.His.Common.His.his).UserId;
                mzCalling.DoctorName = ((RenneZa.His.Common.His)RenneZa.His.Common.His.his).UserName;
                mzCalling.Status = Status;
                // Call count: for example, null gives 1 and 2 gives 3.
                mzCalling.JhTimes = this.SelectedHouZhenItem.JhTimes == null ? 1 : this.SelectedHouZhenItem.JhTimes + 1;
                mzCalling.JhDate = DateTime.Now;
                CallTimeStart =(DateTime) mzCalling.JhDate; 
                if (isSendCallButton==true)
                {
                    mzCalling.RecDate= DateTime.Now;
                }
                else if(mzCalling.Status==1)
                {
                    mzCalling.GhDate = DateTime.Now;
                    // For status 1 on a repeat call, the stored count is sent unchanged instead of
                    // the incremented one, and GhDate is stamped.
                    mzCalling.JhTimes = this.SelectedHouZhenItem.JhTimes;
                }
                var updateRcObj = await ServiceRequestV2.Post(isSendCallButton ?"NewCallingInfo" :"UpdateCallingInfo").Json()
                    .AddDataValues(mzCalling, OverWriteEmpty: false).RequestAsync();
                return updateRcObj;
            }
            catch (Exception ex)
            {
                // A failure is shown to the user and returns null, the same as the guards above.
                WdWinUtils.Alert(ex.Message, WindowTitle);
            }
            return null;
        }
#endif
    }
}
