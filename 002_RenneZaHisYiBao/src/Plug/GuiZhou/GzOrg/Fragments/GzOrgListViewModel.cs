/*
 * A WPF list view model that holds the filter inputs for a record search, the option maps that
 * feed its dropdowns, and the loaded records. Setting DataList also sets RecList, which keeps only
 * the records EvaluateRefund accepts. Each drug-category checkbox, IsAllRefund and DrugKey
 * reassign RecList from DataList, so the filter runs again over the full list. Choosing a Patient
 * calls ListDataPatient, and choosing a record calls Query. Both calls are fire-and-forget, and
 * the three commands run LoadData, OnSave and ListPatient.
 */
using Microsoft.Win32;
using NPOI.HSSF.UserModel;
using NPOI.HSSF.Util;
using System;
using System.Collections.Generic;
using RenneZa.Common.Command;
using RenneZa.Common.Fragments;
using RenneZa.Controls;
using System.Windows;
using RenneZa.His.Common;
using Newtonsoft.Json;
using RenneZa.Common;
using Newtonsoft.Json.Linq;
using System.Windows.Input;

namespace RenneZa.His.YiBao.Plug.GuiZhou.GzOrg.Fragments
{
    public partial class GzOrgListViewModel : ListViewModel<object>
    {
        GzOrgMgrPanelVM panelVm;
        /// <summary>
        /// Static, so a single map is shared by every instance of this view model.
        /// </summary>
        static Dictionary<string, int> YaoPingTranCountMap;
        GzOrg3505YiDianFgm yiDianFragment;
        /// <summary>
        /// Static like the map above, so every instance sees the same entries.
        /// </summary>
        static Dictionary<string, string> patientCostMap;
        public GzOrgMgrPanelVM MgrPanelVm { get => panelVm; set => panelVm = value; }
        public GzOrgListViewModel()
        {
            // The default range runs from today at 00:00 minus one month to today at 23:59:59. End
            // is midnight of tomorrow minus one second, so the whole of today is included.
            DateTime now = DateTime.Now;
            now = now.Date;
            Begin = now.AddMonths(-1); ;
            now = DateTime.Now;
            now = now.Date;
            now = now.AddDays(1);
            End = now.AddSeconds(-1);

            // The empty key is the "all" entry, and "1" and "-1" mark valid and invalid. Setting
            // UploadStatus to "" selects "all" by default.
            UploadStatusMap = new Dictionary<object, object>()
            {
                {"","全部"},
                {"1","有效" },
                {"-1","无效" },
            };
            UploadStatus = "";
            // Same as UploadStatusMap but with no "all" entry, for places where one status must be
            // chosen.
            UploadStatusMap1 = new Dictionary<object, object>()
            {
                {"1","有效" },
                {"-1","无效" },
            };

            // Here "-1" means outpatient and "1" means inpatient, the same codes SelectedRec
            // passes to Query.
            MzOrZyMap = new Dictionary<object, object>()
            {
                { "","全部"},
                {"-1","门诊" },
                {"1","住院" },
            };
            OutpatientNo = "";

            SETL_STATUSMap = new Dictionary<object, object>()
            {
                {"1","有效" },
                {"-1","无效" },
            };

            PageSize = 50;
            OnlyUploadBindingTRC = true;

            // Follows the same pattern, with "" for all and "1"/"-1" for the two insurance pool
            // types. PatientCostType starts at "".
            PatientCostTypeMap = new Dictionary<object, object>()
            {
                { "","全部"},
                {"1","职工基本医疗保险统筹" },
                {"-1","城乡居民基本医疗保险统筹" },
            };
            PatientCostType = "";

            // All four drug categories start checked, so the first RecList filter hides nothing by
            // category.
            IsXiYao = true;
            IsZhongChengYao = true;
            IsZhongCaoYao = true;
            IsCaiLiao = true;

            IsQuerySeltInfo = true;
        }

        public DateTime? Begin
        {
            get => (DateTime?)GetValue();
            set => SetValue(value);
        }
        public DateTime? End
        {
            get => (DateTime?)GetValue();
            set => SetValue(value);
        }
        public string Key
        {
            get => GetString();
            set => SetValue(value);
        }
        public string OutpatientNo
        {
            get => GetString();
            set => SetValue(value);
        }
        public Dictionary<object, object> UploadStatusMap
        {
            get => (Dictionary<object, object>)GetValue();
            set => SetValue(value);
        }
        public string UploadStatus
        {
            get => GetString();
            set => SetValue(value);
        }
        /// <summary>
        /// DataList keeps the full unfiltered result. Assigning it pushes the same list through the
        /// RecList setter, which filters it.
        /// </summary>
        public List<object> DataList
        {
            get => (List<object>)GetValue();
            set
            {
                SetValue(value);
                RecList = value;
            }
        }
        public List<object> RecList
        {
            get => (List<object>)GetValue();
            set
            {
                // A null list is stored as is. Otherwise FindAll builds a new list, so DataList
                // keeps every record and the filters can be reapplied.
                if (value != null)
                    value = value.FindAll(EvaluateRefund);
                SetValue(value);
            }
        }
        public object SelectedRec
        {
            get => GetValue();
            set
            {
                SetValue((dynamic)value, nameof(SelectedRec));
                // The mode is taken from the current Patient's MEDICAL_TYPE. Appending "" turns a
                // null Patient or null type into an empty string, so anything other than "1"
                // becomes -1. The returned task is discarded, so this setter does not wait for the
                // query.
                _ = Query((dynamic)value, "1".Equals(((dynamic)Patient)?.MEDICAL_TYPE + "") ? 1 : -1);
            }
        }

        public object SelectedTracingCode
        {
            get => GetValue();
            set => SetValue((dynamic)value, nameof(SelectedTracingCode));
        }
        public List<object> PatientList
        {
            get => (List<object>)GetValue();
            set => SetValue(value);
        }
        public object Patient
        {
            get => GetValue();
            set
            {
                SetValue((dynamic)value, nameof(Patient));
                // Loads the chosen patient's data together with the current OutpatientNo. The task
                // is not awaited.
                _ = ListDataPatient((dynamic)value, OutpatientNo);
            }
        }
        public Dictionary<object, object> MzOrZyMap
        {
            get => (Dictionary<object, object>)GetValue();
            set => SetValue(value);
        }
        public Dictionary<object, object> SETL_STATUSMap
        {
            get => (Dictionary<object, object>)GetValue();
            set => SetValue(value);
        }
        public Dictionary<object, object> UploadStatusMap1
        {
            get => (Dictionary<object, object>)GetValue();
            set => SetValue(value);
        }
        public bool OnlyUploadBindingTRC
        {
            get => GetBool();
            set => SetValue(value);
        }
        public Dictionary<object, object> PatientCostTypeMap
        {
            get => (Dictionary<object, object>)GetValue();
            set => SetValue(value);
        }
        public string PatientCostType
        {
            get => GetString();
            set => SetValue(value);
        }

        public bool IsXiYao
        {
            get => GetBool();
            set
            {
                SetValue(value);
                // Reassigning DataList runs EvaluateRefund again with the new checkbox state. The
                // other category flags, IsAllRefund and DrugKey do the same.
                RecList = DataList;
            }
        }
        public bool IsZhongChengYao
        {
            get => GetBool();
            set
            {
                SetValue(value);
                RecList = DataList;
            }
        }
        public bool IsZhongCaoYao
        {
            get => GetBool();
            set
            {
                SetValue(value);
                RecList = DataList;
            }
        }
        public bool IsCaiLiao
        {
            get => GetBool();
            set
            {
                SetValue(value);
                RecList = DataList;
            }
        }
        public bool IsAllRefund
        {
            get => GetBool();
            set
            {
                SetValue(value);
                RecList = DataList;
            }
        }

        public bool IsQuerySeltInfo
        {
            get => GetBool();
            set => SetValue(value);
        }

        //搜索
        public string DrugKey
        {
            get => GetString();
            set
            {
                SetValue(value);
                RecList = DataList;
            }
        }
        /// <summary>
        /// Each read of the property builds a new ActionCommand around LoadData.
        /// </summary>
        public ICommand SearchCommand => new ActionCommand(LoadData, 500);

        public ICommand UploadCommand => new ActionCommand(OnSave, 500);
        /// <summary>
        /// Reloads the patient list at the current PageIndex instead of resetting to the first
        /// page.
        /// </summary>
        public ICommand CheckUploadCommand => new ActionCommand(async o => await ListPatient(PageIndex), 500);
    }
}
