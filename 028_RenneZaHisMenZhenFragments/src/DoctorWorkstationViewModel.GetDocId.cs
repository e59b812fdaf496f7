using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using RenneZa.Api.V2.His.Api;
using RenneZa.Common;
using RenneZa.Common.Fragments;
using RenneZa.DocView.Models;
using RenneZa.His.Common;
using Renneza.Service.Client;
using RenneZa.ThirdParty.Interface.Utils;

namespace RenneZa.His.MenZhen.Fragments
{
    public partial class DoctorWorkstationViewModel : ListViewModel<object>
    {
#if false // another version's ThirdDiagnosisCheck: nothing calls it; it names LogType, which no part has
        /// <summary>
        /// Exceptions are logged here rather than rethrown, since async void gives the caller
        /// nothing to await.
        /// </summary>
        private async void ThirdDiagnosisCheck(string hisMzFlowNo, string hisZyPatientId)
        {
            if (!IsEnableCRB) return;
            try
            {
                var result = await ThirdIdrsEmrActivityInfoApi.ListPatientDiag(hisMzFlowNo, hisZyPatientId);
                if (result != null)
                {
                    // CheckOk is read by name through reflection; entries whose CheckOk is null
                    // are kept along with those set to true.
                    result = result.FindAll(x => x != null && x.GetType().GetProperty("CheckOk").GetValue(x) == null || (bool)x.GetType().GetProperty("CheckOk").GetValue(x));
                }
                if (result != null && result.Any())
                {
                    // Names are joined with a full-width semicolon, and SubInfo is added in
                    // parentheses only when it is non-empty, e.g. "A(已X)；B".
                    var names = string.Join("；", result.ToList().Select(x => x.GetType().GetProperty("Name").GetValue(x).ToString() + (string.IsNullOrEmpty(x.GetType().GetProperty("SubInfo").GetValue(x)?.ToString()) ? "" : "(已" + x.GetType().GetProperty("SubInfo").GetValue(x).ToString() + ")")).ToList());
                    WdWinUtils.Alert("该患者"+ names + "符合精神病学诊断依据，建议人工复核！如有疑问，请咨询精神科会诊医师。", "温馨提示");
                }
            }
            catch (Exception ex)
            {
                BiiLogger.Log(-1, "ThirdDiagnosisCheck异常", LogType.Error, ex.Message);
            }
        }
#endif
        private async Task<int> GetDocId(long templateId, long flowCode, string name)
        {
            int docId = 1;
            if (templateId == -1)
            {
                await MzDocView.CreateDoc(flowCode, name);
                var eachTemplateDocInfos = await MzDocView.ListDoc(Common.His.his.HospitalCode, flowCode);
                if (eachTemplateDocInfos == null || !eachTemplateDocInfos.Any())
                {
                    throw new Exception("创建病例失败！");
                }
                CaseDatas = eachTemplateDocInfos;
                // The last entry of the reloaded list is taken as the document just created.
                var theDoc = eachTemplateDocInfos[eachTemplateDocInfos.Count - 1];
                // With no template on that document, the default id 1 is returned and no user data
                // is sent.
                if (theDoc.TemplateId == null)
                {
                    return docId;
                }
                docId = theDoc.DocId;
                templateId = theDoc.TemplateId.Value;
            }
            //取病例模板关联的自定义数据
            var res = await ServiceRequestV2.Get("MzTemplateApi/GetDocDataForUser")
                .Arg("templateId", templateId)
                .Arg("hospitalCode", Common.His.his.HospitalCode)
                .RequestAsync();

            dynamic one = res.One();
            Dictionary<string, string> userData = new Dictionary<string, string>();

            if(one != null)
            {
                foreach(var pair in one)
                {
                    // A null value is stored as an empty string.
                    userData[pair.Key] = pair.Value?.ToString() ?? "";
                }
            }
            //创建病例 将userData也提交进去
            await MzDocView.CreateDoc(templateId, flowCode, name, null,true, userData,null,docId);
            return docId;
        }
    }
}
