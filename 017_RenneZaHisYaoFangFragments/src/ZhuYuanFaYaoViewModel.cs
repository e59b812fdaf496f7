/*
 * Holds the bindable state of a medicine-dispensing screen in the key-value store inherited from
 * ListViewModel, and almost every property here is a thin wrapper over GetValue/SetValue or the
 * typed helpers. The state falls into groups: filter inputs (date range, codes, search key),
 * lookup maps for selectors, a prescription list with its selected row, that row's detail lines
 * with a selected detail, tracing-code records, and print options. Choosing a non-null
 * prescription or detail row that differs from the stored one runs CommandCfRowChanged or
 * CommandDetailRowChanged. FaYaoState also controls what IsJmyp and ShowTracingData report, so
 * those two are computed on each read rather than simply stored.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Dynamic;
using System.Windows.Input;
using RenneZa.Common.Fragments;
using RenneZa.His.Models.Model;
using RenneZa.His.Models.View;

namespace RenneZa.His.YaoFang.Fragments
{
    /// <summary>
    /// 住院发药
    /// </summary>
    public partial class ZhuYuanFaYaoViewModel : ListViewModel<ExpandoObject>
    {
        internal Fragment Fragment;
        private List<object> YaoPinDatas;

        public bool BeginDateFocus
        {
            get { return GetBool(); }
            set { SetValue(value); }
        }
        public bool IsNotAdmin
        {
            // The stored value is read as a nullable bool, so until something is assigned this
            // reports true.
            get { return (bool?) GetValue() ?? true; }
            set { SetValue(value); }
        }

        public DateTime BeginDate
        {
            // The current time is passed as the default, so an unset start date reads as now.
            get { return GetDateTime(DateTime.Now); }
            set { SetDateTime(value); }
        }

        public DateTime EndDate
        {
            set { SetDateTime(value); }
            // The default is one day after now. For example, if neither date is set and it is
            // 10:00, the range runs from 10:00 today to 10:00 tomorrow.
            get { return GetDateTime(DateTime.Now.AddDays(1)); }
        }

        public string YaoFangCode
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        public string SearchKey
        {
            // This uses a direct cast instead of GetString, so a stored value that is not a string
            // would throw InvalidCastException.
            get { return (string)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// Each map property casts its stored value directly, so whatever is assigned must match
        /// the declared dictionary type.
        /// </summary>
        public Dictionary<dynamic, dynamic> YaoFangMap
        {
            get { return (Dictionary<dynamic, dynamic>)GetValue(); }
            set { SetValue(value); }
        }

        public ExpandoObject YaoFangExtItem
        {
            get { return (ExpandoObject)GetValue(); }
            set { SetValue(value); }
        }

        public Dictionary<dynamic, dynamic> KaiDanKeShiMap
        {
            get { return (Dictionary<dynamic, dynamic>)GetValue(); }
            set { SetValue(value); }
        }

        public string KaiDanKeShiCode
        {
            get { return GetString(); }
            set { SetValue(value); }
        }
        public string KaiDanYiShengCode
        {
            get { return GetString(); }
            set { SetValue(value); }
        }
        public Dictionary<dynamic, dynamic> FaYaoRenYuanMap
        {
            get { return (Dictionary<dynamic, dynamic>)GetValue(); }
            set { SetValue(value); }
        }

        public string FaYaoRenYuanName
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        public bool FaYaoState
        {
            get { return GetBool(); }
            // Setting the state also assigns ShowTracingData. That property's getter never returns
            // the stored value; it always recomputes from FaYaoState and UseTracingCode.
            set
            {
                SetValue(value);
                ShowTracingData = value;
            }
        }

        public bool IsJmyp
        {
            // This reads true only when FaYaoState is false and the stored flag is true. A stored
            // true while FaYaoState is true reads as false.
            get { return !FaYaoState && GetBool(); }
            set { SetValue(value); }
        }

        public Dictionary<dynamic, dynamic> KaiDanYiShengMap
        {
            get { return (Dictionary<dynamic, dynamic>)GetValue(); }
            set { SetValue(value); }
        }

        public ExpandoObject KaiDanYiShenItem
        {
            get { return (ExpandoObject)GetValue(); }
            set { SetValue(value); }
        }

        public Dictionary<dynamic, dynamic> BingRenTypeMap
        {
            get { return (Dictionary<dynamic, dynamic>)GetValue(); }
            set { SetValue(value); }
        }

        public string BingRenTypeCode
        {
            get { return GetString(); }
            set { SetValue(value); }
        }
        public Dictionary<dynamic, dynamic> JiJiaDanWeiMap
        {
            get { return (Dictionary<dynamic, dynamic>)GetValue(); }
            set { SetValue(value); }
        }

        public Dictionary<object, object> FeiYongTypeMap
        {
            get { return (Dictionary<object, object>)GetValue(); }
            set { SetValue(value); }
        }

        public Dictionary<object, object> TrueFalseMap
        {
            get { return (Dictionary<object, object>)GetValue(); }
            set { SetValue(value); }
        }
        public Dictionary<object, object> ContainerNumberMap
        {
            get { return (Dictionary<object, object>)GetValue(); }
            set { SetValue(value); }
        }

        public Dictionary<dynamic, dynamic> MaterialModes
        {
            get { return (Dictionary<dynamic, dynamic>)GetValue(); }
            set { SetValue(value); }
        }

        public Dictionary<dynamic, dynamic> PackageSettings
        {
            get { return (Dictionary<dynamic, dynamic>)GetValue(); }
            set { SetValue(value); }
        }

        public ObservableCollection<YaoFangPrescription> PrescriptionDatas
        {
            get { return (ObservableCollection<YaoFangPrescription>)GetValue(); }
            set { SetValue(value); }
        }

        public YaoFangPrescription PrescriptionRow
        {
            get { return (YaoFangPrescription)GetValue(); }
            set
            {
                // The key is written by hand. It is used both for the KeyValues write and for the
                // change notification.
                var key = "PrescriptionRow";
                var oldValue = GetValue(key);
                // The new value is stored even when it equals the old one. Only the notification
                // and the command depend on the comparison below.
                KeyValues[key] = value;
                if (object.Equals(oldValue, value)) return;
                OnPropertyChanged(key);
                // A null selection, such as a cleared grid, raises the property change but does
                // not run the row-changed command.
                if (value != null)
                {
                    CommandCfRowChanged.Execute(null);
                }
            }
        }

        public List<ZyYaoFangPrescriptionDetail> PrescriptionDetailDatas
        {
            get { return (List<ZyYaoFangPrescriptionDetail>)GetValue(); }
            set { SetValue(value); }
        }

        public ZyYaoFangPrescriptionDetail PrescriptionDetailRow
        {
            get { return (ZyYaoFangPrescriptionDetail)GetValue(); }
            set
            {
                // This follows the same pattern as PrescriptionRow: store the value, stop if
                // unchanged, notify, and run CommandDetailRowChanged only for a non-null row.
                var key = "PrescriptionDetailRow";
                var oldValue = GetValue(key);
                KeyValues[key] = value;
                if (object.Equals(oldValue, value)) return;
                OnPropertyChanged(key);
                if (value != null)
                {
                    CommandDetailRowChanged.Execute(null);
                }
            }
        }

        public List<YfTracingCode> YfTracingCodeDatas
        {
            get { return (List<YfTracingCode>)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// This private flag is one of the two inputs to ShowTracingData.
        /// </summary>
        private bool UseTracingCode
        {
            get { return GetBool(); }
            set { SetValue(value); }
        }

        public bool ShowTracingData
        {
            // The getter returns true only when dispensing state is off and tracing codes are in
            // use. The setter's stored value does not affect what this returns.
            get { return !FaYaoState && UseTracingCode; }
            set { SetValue(value); }
        }

        public string ChuFangHao
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        public string BingRenName
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        public string ChuFangRiQi
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        public string DangQianChuangWei
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        public string ChuFangJinE
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        public Dictionary<object, object> ComeFromMap
        {
            get { return (Dictionary<object, object>)GetValue(); }
            set { SetValue(value); }
        }
        
        public Dictionary<object, object> JiXingMap
        {
            get { return (Dictionary<object, object>)GetValue(); }
            set { SetValue(value); }
        }

        public bool PrintSizeType
        {
            get { return GetBool(); }
            set { SetValue(value); }
        }

        public bool IsPreview
        {
            get { return GetBool(); }
            set { SetValue(value); }
        }
        public string PatientDiagNames
        {
            get { return GetString(); }
            set { SetValue(value); }
        }
        /// <summary>
        /// This is a plain auto-property kept outside the key-value store, so assigning it raises
        /// no change notification.
        /// </summary>
        public bool IsShowMerged { get; set; } = false;
        public ICommand CommandLoad
        {
            // The commands are kept in the same store as the data, so they must be assigned before
            // the UI invokes them.
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }

        public ICommand CommandPrint
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }

        public ICommand CommandSubmit
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }
    }
}
