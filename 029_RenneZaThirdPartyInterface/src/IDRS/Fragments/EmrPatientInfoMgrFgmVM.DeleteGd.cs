/*
 * Deletes the selected patient's archived record once a patient is selected, no lock is present
 * and the user answers Yes, then reloads the current page.
 */
using System;
using System.Windows;
using RenneZa.Api.V2.His.Api;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;

namespace RenneZa.ThirdParty.Interface.IDRS.Fragments
{
    public partial class EmrPatientInfoMgrFgmVM : ListViewModel<dynamic>
    {
        /// <summary>
        /// 删除归档的病历
        /// </summary>
        public async virtual void DeleteGd()
        {
            // With no selected patient there is no Id to delete, so only an error is shown.
            bool cond1 = this.Patient == null;
            if (cond1)
            {
                this.ShowErrorMsg(StringTable.Get(99734), IconType.Error);
                return;
            }

            // Any lock info blocks deletion.
            bool cond2 = this.Patient.LockInfo != null;
            if (cond2)
            {
                WdWinUtils.Alert(StringTable.Get(99762), StringTable.Get(8436));
                return;
            }

            // Any answer other than Yes returns before the API is called.
            MessageBoxResult cond3 = WdWinUtils.AskYesNo(StringTable.Get(99812), StringTable.Get(71880));
            bool cond4 = cond3 != MessageBoxResult.Yes;
            if (cond4) return;

            try
            {
                await ThirdIdrsEmrPatientInfoApi.DeleteGrade(this.Patient.Id);
                this.ShowSuccessMsg(StringTable.Get(96910));
                // Reloads the same page index so the list reflects the deletion.
                this.LoadData(this.PageIndex);
            }
            catch (Exception ex)
            {
                this.ShowErrorMsg(StringTable.Get(96924) + ex.Message, IconType.Error);
            }
            finally
            {
                // Runs after success or failure; the null check skips it when no loading indicator
                // exists.
                this.Loading?.Hide();
            }
        }
    }
}
