/*
 * Exposes the prescription-entry properties of the doctor workstation view model, covering usage
 * way, frequency, medication dates, dosage and item type. Each property reads through GetValue,
 * GetString, GetBool or GetDateTime and writes through SetValue. Only the search-row setter does
 * more than store its value.
 */
using System;
using System.Collections.Generic;
using RenneZa.Common.Fragments;

namespace RenneZa.His.MenZhen.Fragments
{
    public partial class DoctorWorkstationViewModel : ListViewModel<object>
    {
        /// <summary>
        /// The setter stores the value first. Only for a non-null row does it clear PwYzThing to an
        /// empty string and pass the row to AddSelectedRow; assigning null just stores null.
        /// </summary>
        public dynamic PwYiZhuNameSeachRow
        {
            get { return GetValue(); }
            set
            {
                SetValue(value, nameof(PwYiZhuNameSeachRow));
                if (value != null)
                {
                    PwYzThing = "";
                    this.AddSelectedRow(value);
                }
            }
        }
        public bool RxUsedWayFocus { get => GetBool(); set => SetValue(value); }
        /// <summary>
        /// The cast throws InvalidCastException if the stored value is not a List&lt;object&gt;,
        /// while a stored null yields null.
        /// </summary>
        public List<object> RxUsedWayList { get => (List<object>)GetValue(); set => SetValue(value); }
        public dynamic RxUsedWayRowItem { get => GetValue(); set => SetValue(value, nameof(RxUsedWayRowItem)); }
        public string RxUsedWayCodg { get => GetString(); set => SetValue(value); }
        public string RxUsedWayName { get => GetString(); set => SetValue(value); }

        public bool RxFrquFocus { get => GetBool(); set => SetValue(value); }
        public List<object> RxFrquList { get => (List<object>)GetValue(); set => SetValue(value); }
        public dynamic RxFrquRowItem { get => GetValue(); set => SetValue(value, nameof(RxFrquRowItem)); }
        public string RxFrquCodg { get => GetString(); set => SetValue(value); }
        public string RxFrquName { get => GetString(); set => SetValue(value); }
        public bool HospApprFlag { get => GetBool(); set => SetValue(value); }
        public DateTime MedcBegntime
        {
            // Passes tomorrow's date to GetDateTime, computed from DateTime.Today on every read
            // rather than fixed once.
            get => GetDateTime(DateTime.Today.AddDays(1));
            set => SetValue(value);
        }
        public DateTime MedcEndtime
        {
            // Passes today plus four days, three days after the begin-time argument; for example,
            // read on the 1st these give the 2nd and the 5th.
            get => GetDateTime(DateTime.Today.AddDays(4));
            set => SetValue(value);
        }

        public string PwSinDoscnt { get => GetString(); set => SetValue(value); }
        public string PwSinDosunt { get => GetString(); set => SetValue(value); }
        public string PwDrugCnt { get => GetString(); set => SetValue(value); }
        public string PwDrugDosunt { get => GetString(); set => SetValue(value); }
        public string PwDrugSpec { get => GetString(); set => SetValue(value); }
        /// <summary>
        /// Like the list casts above, this throws if the stored value is another type.
        /// </summary>
        public Dictionary<object,object> RxItemTypeDatas { get => (Dictionary<object,object>)GetValue(); set => SetValue(value); }
        public string RxItemTypeCode { get => GetString(); set => SetValue(value); }
        public string RxItemTypeName { get => GetString(); set => SetValue(value); }
    }
}
