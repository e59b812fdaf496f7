/*
 * Extends the patient-info view model with a tube id, a print-barcode flag, and a selected upload
 * record with its list of uploads. Each value is stored through the base GetValue/SetValue
 * accessors.
 */
using System.Collections.Generic;
using RenneZa.Lis.Models.Db;

namespace RenneZa.Lis.Business.ViewModel {
    class SampleTubeIdModel : ViewModel.BasePatientInfoModel {
        public string TubeId {
            get { return base.GetString(); }
            set { SetValue(value); }
        }
        public bool IsPrintBarcode {
            get { return (bool)GetValue(); }
            set { SetValue(value); }
        }
        public DbPatientApplyUpload ApplyUpload {
            get { return (DbPatientApplyUpload)GetValue(); }
            set { SetValue(value); }
        }
        public List<DbPatientApplyUpload> ApplyUploads {
            get { return (List<DbPatientApplyUpload>)GetValue(); }
            set { SetValue(value); }
        }
    }
}
