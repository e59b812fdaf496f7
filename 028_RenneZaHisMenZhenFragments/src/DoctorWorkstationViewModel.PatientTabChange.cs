using System;
using System.Threading.Tasks;
using System.Windows;
using RenneZa.Admin;
using RenneZa.Common;
using RenneZa.Common.Fragments;
using System.Xaml;
using RenneZa.DocView;
using Renneza.Service.Client;

namespace RenneZa.His.MenZhen.Fragments
{
    public partial class DoctorWorkstationViewModel : ListViewModel<object>
    {
#if false // another version's OpenPatientDoc: nothing calls it; it names DoctorWorkstationViewModel.LoadPatientDoc, which no part has
        public async Task OpenPatientDoc(dynamic patient)
        {
            // With no patient, open a blank editor for document id 0L instead of loading a record.
            if (patient == null)
            {
                await MzDocView.EditDoc(0L, 1);
                return;
            }

            await this.LoadPatientDoc(patient);
        }
#endif

#if false // another version's PatientTabChange: nothing calls it; it names GetYiJiList, which no part has
        public async void PatientTabChange(object obj)
        {
            // Tabs are matched by their exact caption text, so renaming a caption stops that tab's
            // refresh.
            if ("病人列表".Equals(obj))
            {
                YiZhuList?.ForEach(m => { });
            }
            if("执行管理".Equals(obj))
            {
                var yiJiList = await GetYiJiList();
                // A null or empty execution list skips the loop.
                if (yiJiList?.Count>0)
                {
                    yiJiList.ForEach(m => { });
                }
            }

        }
#endif

#if false // another version's SelectNavItemClick: nothing calls it; it names ShowViewCond, which no part has
        public async void SelectNavItemClick()
        {
            dynamic current = null;
            // Tab 1 reads the waiting-list selection and tab 2 the finished-list one; any other
            // tab, or no selection, leaves current null and the click does nothing.
            if (PatientTabIndex == 1)
                current = SelectedJiuZhenItem;
            else if (PatientTabIndex == 2)
                current = SelectedJieSuJiuZhenItem;
            if (current == null) return;

            await ShowViewCond(current);
        }
#endif
    }
}
