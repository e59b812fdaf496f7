/*
 * Modal search model holding a date range that InitDatas defaults to the seven days ending now.
 */
using System;

namespace RenneZa.Lis.Business.ViewModel.Child
{
    internal class ApplyPatientDaysSearchModel : Common.Fragments.ModalViewModel
    {
        public DateTime BeginDate { get => GetDateTime(); set => SetValue(value); }

        public DateTime EndDate { get => GetDateTime(); set => SetValue(value); }

        internal void InitDatas()
        {
            // Time of day is kept, not truncated to midnight.
            BeginDate = DateTime.Now.AddDays(-7);
            EndDate = DateTime.Now;
        }
    }
}
