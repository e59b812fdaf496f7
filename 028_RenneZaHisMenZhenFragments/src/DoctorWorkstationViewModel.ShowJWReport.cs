using System;
using System.Collections.Generic;

using Microsoft.Win32;

using RenneZa.Common.Interfaces;
using RenneZa.Common.Fragments;
using RenneZa.Common.Command;
using RenneZa.Common;
using RenneZa.Common.Constant;

using RenneZa.DocView.Models;

using RenneZa.His.Models.Db;
using RenneZa.His.Common;

using Renneza.Service.Client;
using RenneZa.His.Common.Fragments;
using RenneZa.ThirdParty.Interface.JWSys;
using RenneZa.Emr.View;

namespace RenneZa.His.MenZhen.Fragments
{
    /// <summary>
    /// 门诊医生工作站主界面
    /// </summary>
    public partial class DoctorWorkstationViewModel : ListViewModel<object>
    {
#if false // another version's ShowJWReport: nothing calls it; it names a request builder (SetData/Build/PostAsync) and GetJWReportParameter, which no part has
        /// <summary>
        /// Shows the external report for the selected visit. Being async void, every failure must
        /// be caught here, since no caller can observe it.
        /// </summary>
        async void ShowJWReport() {
            // With no visit selected, warn and return before the try, so no request is sent and
            // the loading indicator is never touched.
            if (SelectedJiuZhenItem == null)
            {
                Messager.Warning(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(69280));
                return;
            }

            try
            {
                var result = await ServiceRequestV2.Get(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(66360)).SetData(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(3376), SelectedJiuZhenItem.BlNo).SetData(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(64898), His.Common.His.his.HospitalCode).Build().PostAsync();

                var jzRecord = result.Get<MzJzRec>(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(66442));
                var diagRecord = result.GetList<MzDiagRecord>(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(66474));

                Dictionary<string, object> parameter = GetJWReportParameter(jzRecord, diagRecord);

                // The indicator appears only after the visit records are fetched, and the finally
                // block hides it on every path.
                Loading?.Show();
                dynamic url2 = await JWSysPlug.GetJWReportUrl(parameter, true);
                if (url2!=null)
                {
                    if (url2.code == btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(67262))
                    {
                        dynamic resUrl = url2.url;
                        WebViewFragment fragment = new WebViewFragment(768, 1024);
                        // The address is applied only once the fragment reports it has loaded.
                        fragment.FragmentLoadedAction = delegate {
                            fragment.LoadFromString(resUrl);
                        };

                        Fragment.FragmentStackPush(new FragmentHolder(fragment, false), -1);
                    }
                    else
                    {
                        Messager.Warning(string.Format(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(69304), url2.code, url2.msg));
                    }
                }
                else
                {
                    Messager.Warning(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(69372));
                }
            }
            catch (Exception ex)
            {
                // Errors from either request, or from reading the reply, end up here.
                ShowErrorMsg(ex.Message, IconType.Error);
            }
            finally
            {
                Loading?.Hide();
            }
        }
#endif
    }
}
