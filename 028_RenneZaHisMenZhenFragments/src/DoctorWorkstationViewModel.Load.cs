using System;
using System.Threading.Tasks;
using RenneZa.Common.Fragments;
using RenneZa.Common;
using System.Windows;
using RenneZa.His.Models;
using RenneZa.His.Common;
using RenneZa.ThirdParty.Api;
using RenneZa.Api.V2;

namespace RenneZa.His.MenZhen.Fragments
{
    public partial class DoctorWorkstationViewModel : ListViewModel<object>
    {
#if false // another version's Load: nothing calls it; it names UpdateSelected, DoctorWorkstationFragment.Refresh, DoctorWorkstationFragment.LoadMedicalAdvice, LoadExamItem, DoctorWorkstationFragment.LoadTransfusion and more, which no part has
        public async Task Load(dynamic val, int dgvType)
        {
            // The selection updates first, so it changes even when nothing is loaded below.
            UpdateSelected(val);

            // Only grid types 1 and 2 with a non-null entry trigger a load; any other call just
            // updates the selection.
            if ((dgvType == 1 || dgvType == 2) && val != null)
            {
                try
                {
                    Loading?.Show("加载中...");

                    // Tab 8 and any index above 9 load nothing, but the indicator still shows and
                    // hides.
                    if (MainTabIndex == 0)
                    {
                        // val is dynamic, so a missing member fails at run time and lands in the
                        // catch below.
                        await Fragment.Refresh(val.SearchParams.Clone());
                    }
                    else if (MainTabIndex == 1)
                    {
                        await Fragment.LoadMedicalAdvice(val);
                    }
                    else if (MainTabIndex == 2)
                    {
                        await LoadExamItem(val);
                    }
                    else if (MainTabIndex == 3)
                    {
                        await Fragment.LoadTransfusion(val);
                    }
                    else if (MainTabIndex == 4)
                    {
                        await Fragment.LoadOther(val);
                    }
                    else if (MainTabIndex == 5)
                    {
                        await Fragment.LoadClinicList(val);
                    }
                    else if (MainTabIndex == 6)
                    {
                        Fragment.LoadPrescriptions(val);
                    }
                    else if (MainTabIndex == 7)
                    {
                        await LoadChufang(val);
                    }
                    else if (MainTabIndex == 9)
                    {
                        Fragment.LoadHistory(val);
                    }
                }
                catch (Exception ex)
                {
                    // The error is not rethrown, so awaiting callers always complete normally.
                    Messager.Error(ex.Message);
                }
                finally
                {
                    Loading.Hide();
                }
            }
        }
#endif
    }
}
