/*
 * Dialog listing a patient's nursing sheets for multi-selection. Init stores the patient id and
 * starts an asynchronous load into DataList. Rows are checked one by one or through AllSelected,
 * and SelectedItems gathers the checked ones. On submit the command parameter is kept as Mode
 * before the base submit runs, and Validate accepts only when a row is checked.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using RenneZa.Api.V2.Emr.Api;
using RenneZa.Common;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.Controls.Component;
using RenneZa.Emr.Main.Fragments.HuanZhe;
using RenneZa.Emr.Models.Db;

namespace RenneZa.Emr.Main.Fragments.BingLi
{
    public partial class PatientBLHuLiRecordListFgm : DialogFragmentModal
    {
        public PatientBLHuLiRecordListFgm()
        {
            InitializeComponent();
        }

        protected override void OnCommandSubmit(object obj)
        {
            // Set before the base call so Mode is already filled when the base submit runs; a null
            // parameter leaves Mode null.
            Model.Mode = obj?.ToString();
            base.OnCommandSubmit(obj);
        }
    }

    public partial class PatientBLHuLiRecordListFgmVM : ModalViewModel
    {
        public long PatientId { get; set; }

        public string Mode { get; set; }
        public List<PatientNursingSheetModel> DataList
        {
            get { return (List<PatientNursingSheetModel>)GetValue(); }
            set { SetValue(value); }
        }
        public PatientNursingSheetModel SelectedDataItem
        {
            get { return (PatientNursingSheetModel)GetValue(); }
            set { SetValue(value); }
        }

        public bool AllSelected
        {
            get { return GetBool(); }
            // Stores the flag, then copies it onto every loaded row; with no data loaded only the
            // flag changes.
            set
            {
                SetValue(value);
                if (DataList != null)
                {
                    foreach (var item in DataList)
                    {
                        item.IsSelected = value;
                    }
                }
            }
        }

        public DocTypeNode DocType { get; private set; }

        /// <summary>
        /// Recomputed on each read, so rows toggled directly are counted; null while DataList is
        /// null.
        /// </summary>
        public List<PatientNursingSheetModel> SelectedItems =>
            DataList?.FindAll(doc => doc.IsSelected);

        public PatientBLHuLiRecordListFgmVM()
        {
            Title = "生命体征记录单列表";
            SelectedDataItem = null;
            AllSelected = false;
        }

        public void Init(long patientId)
        {
            PatientId = patientId;

            LoadData();
        }

        public async void LoadData()
        {
            try
            {
                var data = await PatientNursingSheetApi.List(PatientId, 1);
                // The serialize/deserialize round trip turns the API result into typed rows; on
                // failure DataList keeps its old value and a warning is shown.
                DataList = JsonConvert.DeserializeObject<List<PatientNursingSheetModel>>(JsonConvert.SerializeObject(data));
            }
            catch (Exception e)
            {
                Message = "获取数据失败: " + e.Message;
                MessageLevel = IconType.Warning;
            }
            finally
            {
                WaitMessage = null;
            }
        }

        public override bool Validate()
        {
            // With DataList null, the lifted comparison null > 0 is false, so validation fails.
            return base.Validate() && SelectedItems?.Count > 0;
        }
    }
}
