using System;
using System.Net.Http;
using Newtonsoft.Json;
using System.Linq;
using System.Threading.Tasks;
using RenneZa.Admin;
using RenneZa.Common;
using RenneZa.Common.Controls;
using RenneZa.Common.Fragments;
using RenneZa.DocView.Models;
using RenneZa.His.Common;
using RenneZa.His.Models;
using RenneZa.His.YiBao;
using RenneZa.Emr.View;
using RenneZa.Calling.Core;
using RenneZa.ThirdParty.Api;
using RenneZa.Api.V2;

namespace RenneZa.His.MenZhen.Fragments
{
    public partial class DoctorWorkstationViewModel : ListViewModel<object>
    {
#if false // another version's LoadLastCaseContent: nothing calls it but itself; it names PatientCurrent, CreateCaseDoc, which no part has
        public async Task LoadLastCaseContent(dynamic pateint, bool isNotOnce = false)
        {
            // Cleared first so an early return or failure leaves no documents from the previous
            // patient.
            CaseDatas = null;
            if (pateint == null)
                return;
            try
            {
                long masterId;
                // If LocalId doesn't parse, masterId stays 0.
                long.TryParse(pateint.LocalId.ToString(), out masterId);

                LoadYiZhuYiJi();

                var docList = await MzDocView.ListDoc(((RenneZa.His.Common.His)RenneZa.His.Common.His.his).HospitalCode, masterId);
                if (docList?.Count == 0)
                {
                    //当前是初诊模式，且今日已初诊过病人，则不初诊
                    if (PatientTabIndex != 1)
                        return;
                    var zhenShi = ZhenShiDatas.FirstOrDefault(t => t.LocalId == PatientCurrent.LocalId);
                    if (zhenShi == null)
                        return;
                    if (Convert.IsDBNull(zhenShi._DocId))
                        return;
                    // On the reload after CreateCaseDoc, stop here so an empty list never creates
                    // a document twice or recurses again.
                    if (isNotOnce)
                        return;
                    long docId = Convert.ToInt64(zhenShi._DocId);
                    string tempCaseDoc = zhenShi._TempCaseDoc;
                    await CreateCaseDoc(masterId, docId, tempCaseDoc);
                    await LoadLastCaseContent(pateint, true);
                    return;
                }
                CaseDatas = docList;
                // Off only while CaseItem is assigned; the finally block turns it back on even if
                // that throws.
                _CanReloadCaseDoc = false;
                // The first entry is shown as the newest document.
                CaseItem = docList[0];
                _CanReloadCaseDoc = true;
                await LoadCaseContent(CaseItem.PatientId, CaseItem.DocId);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
            finally
            {
                _CanReloadCaseDoc = true;
            }
        }
#endif
    }
}
