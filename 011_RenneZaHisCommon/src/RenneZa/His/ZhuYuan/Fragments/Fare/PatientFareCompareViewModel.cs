/*
 * Holds the state for a patient fare comparison list view. Its bindable properties keep their
 * values in the base class, looked up by property name through GetValue and SetValue, and changing
 * the status selection refilters the data.
 */
using System.Dynamic;
using RenneZa.Common.Fragments;
using System.Windows;
using System.Collections.Generic;
using System.Windows.Input;
using System.Collections.ObjectModel;
using PdfiumViewer;
using System.Security.Cryptography;

namespace RenneZa.His.ZhuYuan.Fragments.Fare
{
    public partial class PatientFareCompareViewModel : ListViewModel<ExpandoObject>
    {
        internal Fragment Fragment;

        private List<object> CompareDatasource;

        internal List<object> FareDatas;

        public ObservableCollection<object> FareCompareDatas
        {
            // The cast needs the value stored under this name to be an ObservableCollection or
            // null; any other stored type throws InvalidCastException.
            get => (ObservableCollection<object>)GetValue(nameof(FareCompareDatas));
            set => SetValue(value, nameof(FareCompareDatas));
        }

        public Dictionary<object, object> StatusDatas
        {
            get => (Dictionary<object, object>)GetValue(nameof(StatusDatas));
            set => SetValue(value, nameof(StatusDatas));
        }

        public string StatusValue
        {
            get => GetString(nameof(StatusValue));
            set
            {
                // The value is stored before FilterFareDatas runs, so the filter sees the new
                // status rather than the previous one.
                SetValue(value, nameof(StatusValue));
                FilterFareDatas();
            }
        }

        public ICommand CommandImport
        {
            get => (ICommand)GetValue(nameof(CommandImport));
            set => SetValue(value, nameof(CommandImport));
        }
    }
}
