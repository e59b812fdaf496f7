/*
 * Holds the state behind a patient-record export screen: the patient, the selected record group,
 * the displayed items and a tri-state select-all flag. Setting the select-all flag to true or
 * false pushes that value down to every displayed group and to each record inside it. GetRecord
 * turns the displayed items into diagnosis dictionaries and posts them to the migrate endpoint,
 * keeping IsBusy set until the callback runs. InitPatientModel must come before GetRecord, which
 * reads the patient id from PatientModel.
 */
using Microsoft.CSharp.RuntimeBinder;
using System.Collections.Generic;
using System.Linq;
using RenneZa.Api.V2;
using RenneZa.Emr.Models;
using RenneZa.BribeFen;

namespace RenneZa.Emr.Main.Fragments.BingLi
{
    /// <summary>
    /// 病历检索主界面ViewModel
    /// </summary>
    public class PatientBLHomeExportFgmVM : RenneZa.Common.Fragments.ListViewModel<object>
    {
        #region ===SelectedItems属性 选中的集合数据===
        private EmrClassPatientRecord _SelectedItems;
        /// <summary>
        /// 选中的集合数据 - 属性
        /// </summary>
        public EmrClassPatientRecord SelectedItems
        {
            get { return _SelectedItems; }
            set { _SelectedItems = value; OnPropertyChanged(); }
        }
        #endregion

        #region ===PatientModel属性 病人标识符===
        private dynamic _PatientModel;
        /// <summary>
        /// 病人标识符
        /// </summary>
        public dynamic PatientModel
        {
            get { return _PatientModel; }
            set { _PatientModel = value; OnPropertyChanged(); }
        }
        #endregion

        #region ===Record属性 ===

        private dynamic _Records;
        public dynamic Records
        {
            get { return _Records; }
            set { _Records = value; OnPropertyChanged(); }
        }
        #endregion
        /// <summary>
        /// 显示的单据集合
        /// </summary>
        public List<PluginModel> DocInfos { get; set; }

        #region ===是否全选===
        private bool? _IsSelectedAll = false;
        /// <summary>
        /// 是否全选
        /// </summary>
        public bool? IsSelectedAll
        {
            get
            {
                return _IsSelectedAll;
            }
            set
            {
                // A null value is the indeterminate state, so it is stored without changing any
                // item. SelectedAll runs before the field is updated.
                if (value != null)
                {
                    SelectedAll(value);
                }
                _IsSelectedAll = value;
                OnPropertyChanged();
            }
        }
        #endregion

        #region 初始化病人数据
        /// <summary>
        /// 初始化病人数据
        /// </summary>
        public void InitPatientModel(dynamic pm)
        {
            PatientModel = pm;
        }
        #endregion
        #region ===选中操作===
        /// <summary>
        /// 选中操作
        /// </summary>
        private void SelectedAll(bool? isSelect)
        {
            // With no displayed items there is nothing to change, so the method returns early.
            if (ViewObjects.Count == 0) return;//没有数据的情况下不进行操作
            if (isSelect != null)
            {
                // Each displayed item is cast to EmrClassPatientRecord, so an item of any other
                // type throws InvalidCastException.
                foreach (EmrClassPatientRecord item in ViewObjects)
                {
                    item.IsSelected = (bool)isSelect;
                    foreach (DocPatientRecord _m in item.PatientRecordList)
                    {
                        _m.IsSelected = (bool)isSelect;
                    }
                }
            }
        }

        #endregion

        #region ===GetRecord===
        internal void GetRecord()
        {
            List<Dictionary<string, object>> dat_order_diagnose_drgs = new List<Dictionary<string, object>>();
            // Numbers the entries in list order starting at 0, so three items get order_id 0, 1
            // and 2.
            int orderId = 0;
            this.IsBusy = true;
            // PatientModel must already be set; member access on a null dynamic throws
            // RuntimeBinderException.
            string id = PatientModel.op_patient_id;
            // Each item is read dynamically, so it must expose every member used below. When
            // diag_name is empty, diag_desc is used instead, and when amis_code is empty, code is
            // used.
            ViewObjects.Cast<dynamic>().ToList().ForEach(zd =>
            {
                dat_order_diagnose_drgs.Add(new Dictionary<string, object>()
                {
                    { "op_patient_id", id },
                    { "content", !string.IsNullOrEmpty(zd.diag_name) ? zd.diag_name : zd.diag_desc },
                    { "amis_code", !string.IsNullOrEmpty(zd.amis_code) ? zd.amis_code : zd.code },
                    { "order_id", orderId++ },
                    { "amis_name", zd.amis_name },
                    { "diag_type", zd.diag_type_name },
                    { "diag_code", zd.diag_code },
                    { "diag_time", zd.diag_time },
                });
            });
            // The list is sent as Body next to an empty Data map. The callback clears IsBusy
            // without looking at success.
            RenneZa.Api.V2.HTTP.Instance.Post("api/ysDiagnosisDesc/migrate", new Dictionary<string, object>(){
                {"Data",new Dictionary<string, object>(){}},
                {"Body",dat_order_diagnose_drgs},
            }, (success, body, zd, result) =>
            {
                this.IsBusy = false;
            });
        }
        #endregion
    }
}
