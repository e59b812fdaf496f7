using System;
using System.Windows;
using RenneZa.Common;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.His.Common.Fragments;
using RenneZa.His.Models.Db;
using RenneZa.His.MenZhen.Fragments;
using Renneza.Service.Client;
using Newtonsoft.Json;
using System.Dynamic;
using RenneZa.Admin;
using RenneZa.ThirdParty.Interface.JKSys;
using WinForms = System.Windows.Forms;

namespace RenneZa.His.MenZhen.Fragments
{
    public partial class DoctorWorkstationViewModel : ListViewModel<object>
    {
#if false // another version's LaunchJiuZhenDetail: nothing calls it; it names ServiceRequestV2.AddParam, JKSysPlug.GetResUrlAsync, WebViewFragment.LoadUrl, which no part has
        public async void LaunchJiuZhenDetail()
        {
            // Checked before the request because the visit id sent to the server is read from the
            // selection.
            if(null==SelectedJiuZhenItem)
            {
                Messager.Warning("请选择需要查看的患者！");
                return;
            }
            
            var req = ServiceRequestV2.Get("Mz/GetResUrl")
                .AddParam("RecId", SelectedJiuZhenItem.entity_id)
                .AddParam("HospitalCode", RenneZa.His.Common.His.his.HospitalCode);
            try
            {
            var res = await req.ExecuteAsync();
            var rec = res.GetEntity<MzJzRec>("Rec");
            var diag = res.GetData<MzDiagRecord>("Diag");
            var resUrl = await JKSysPlug.GetResUrlAsync(rec, diag);
            // A null URL means the plug-in has no page for this visit, so nothing opens and no
            // message is shown.
            if (resUrl != null)
            {
                var fragment = new WebViewFragment(768, 1024);

                // LoadUrl is deferred until the fragment reports it has loaded, rather than called
                // right after construction.
                fragment.FragmentLoadedAction = () =>
                {
                    fragment.LoadUrl(resUrl);
                };
                Fragment.FragmentStackPush(new FragmentHolder(fragment, false), -1);
            }
            }
            catch (Exception ex)
            {
                Messager.Warning(ex.Message);
            }
        }
#endif
    }
}
