/*
 * Fetches a patient's case record and passes it through the view model's initialisation, data load
 * and sub-fragment setup behind a loading indicator, showing any failure as an error message.
 */
using System;
using System.Windows;
using RenneZa.Api.V2.Emr.Api;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.Emr.Main.Constant;
using RenneZa.Emr.Models.Model;
using RenneZa.BribeFen;

namespace RenneZa.Emr.Main.Fragments.BingLi
{
    public partial class PatientBLHomeFgmVM: ModalViewModel
    {
        /// <summary>
        /// Being async void, it returns to the caller at the first await, so callers cannot wait
        /// for the load to finish.
        /// </summary>
        internal async void LoadCaseData(long patientId)
        {
            bool isEdit = this.IsEdit;

            try
            {
                // Editing is switched off while the record loads.
                this.IsEdit = false;
                this.Loading.Show("首页数据加载中..");
                this.PatientId = patientId;
                PatientCaseModel model = await PatientCaseInfoApi.GetCase(PatientId);

                // The three steps run one after another, each given the same fetched model.
                await Init(model);
                await LoadData(model);
                await SeltInfoFgmVm.Init(this, model);

                this.IsEdit = true;
            }
            catch (Exception ex)
            {
                this.IsEdit = false;
                isEdit = false;
                ShowErrorMsg("加载首页数据失败：" + ex.Message, IconType.Error);
            }
            finally
            {
                // After a successful load IsEdit ends at its value on entry; a failed load
                // leaves editing locked.
                this.IsEdit = isEdit;
                // Hidden in finally, so the indicator closes on failure as well.
                this.Loading.Hide();
            }

        }
    }
}
