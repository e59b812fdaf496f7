using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Web.Services.Description;
using RenneZa.Api.V2.His.Api;
using RenneZa.Common;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.His.Models.Db;
using RenneZa.His.YiBao.Model;

namespace RenneZa.His.YiBao.Fragments
{
    /// <summary>
    /// 上传费用明细到大病统筹
    /// </summary>
    public partial class UploadCostDetailToFenlaZoMgrFgmVM : ListViewModel<object>, IYbProcessMessage
    {
        /// <summary>
        /// Returns the server's upload records aligned to the expected service steps. Each expected
        /// step missing at its position gets a pending placeholder (Status 0), so the result is
        /// never shorter than the step list. Example: expected [A,B,C] and server [A,C] give
        /// [A,B(0),C].
        /// </summary>
        private async Task<List<YbGyPriberixUpload>> GetServerUploadList(dynamic patient)
        {
            List<YbGyPriberixUpload> zhKsrcfys = await FenlaZoApi.LoadPatientUpload(
                Common.His.his.HospitalCode, patient.Id, (int)patient.FeeType)
                ?? new List<YbGyPriberixUpload>();
            // FeeType 1 selects the outpatient steps; any other value selects the inpatient steps.
            List<string> serviceIds = (int)patient.FeeType == 1 ? ValidMzServiceIds : ValidZyServiceIds;
            for (var i = 0; i < serviceIds.Count; i++)
            {
                string ksrcfysItem = serviceIds[i];
                if (zhKsrcfys.Count > i && zhKsrcfys[i].ServiceId.Equals(ksrcfysItem))
                    continue;
                zhKsrcfys.Insert(i,
                    new YbGyPriberixUpload()
                    {
                        HospitalCode = Common.His.his.HospitalCode,
                        RegisterId = patient.Id,
                        MzOrZy = (int)patient.FeeType,
                        ServiceId = ksrcfysItem,
                        Status = 0
                    });
            }

            return zhKsrcfys;
        }

#if false // another version of the batch upload: SendMessage, YbOperationName, SelectItems, Mds, YbApis.UploadFenlaZo, EnumHelper, CbsbEnum and the record's ErrorMsg stand nowhere, and nothing calls it; the upload command runs .30's UploadCost
        private async void DoAction(object obj)
        {
            this.SendMessage("开始"+this.YbOperationName);
            // The ids are copied up front, so selection changes during the awaits do not change
            // this loop.
            var patientIds = SelectItems.Select(it => it.Id).ToList();
            
            foreach (var item in patientIds)
            {
                try
                {
                List<string> missingProps;
                this.SendMessage(string.Format("{0}，请稍等", this.YbOperationName));
                dynamic patient = await Mds.FindByIdAsync<dynamic>(item);
                // A patient without Transtype is reported and skipped; the remaining patients are
                // still processed.
                if (!patient.CheckProperties(new string[] { "Transtype" }, out missingProps))
                {
                    this.SendMessage(string.Format("{0}：病人属性{1}缺失", item, missingProps.Join(",")));
                    continue;
                }

                List<YbGyPriberixUpload> serverYgUploadList = await GetServerUploadList(patient);
                // The aligned list must not be empty, because Last throws on an empty list.
                YbGyPriberixUpload latestUploadItem = serverYgUploadList.Last();
                if (latestUploadItem.Status == 0)//最后一个项目未上传成功
                {
                    // An earlier failed step (Status -1) is only reported and does not stop the
                    // upload.
                    var uploadFailedList = serverYgUploadList.Find(it => it.Status == -1);
                    if (uploadFailedList != null)
                    {
                        this.SendMessage(string.Format("ServiceId:{0},上次上传的费用明细有错误:{1}，请进入【大病上传费用明细异常记录】界面查看!!!", uploadFailedList.ServiceId, uploadFailedList.ErrorMsg));
                    }
                    dynamic wsUploadResult = await YbApis.UploadFenlaZo(patient, this);
                    if (wsUploadResult == null)
                    {
                        this.SendMessage(string.Format("{0}：[HIS费用汇总表]记录对应的[大病上传上传费用明细记录]不存在。", patient.Id));
                        continue;
                    }
                    // The list is reloaded after the upload so the last step's position matches
                    // the upload result.
                    List<YbGyPriberixUpload> yb = await GetServerUploadList(patient);
                    YbGyPriberixUpload latesyb = yb.Last();

                    if (wsUploadResult[latesyb == null ? 0 : yb.IndexOf(latesyb)].Code == 0)
                    {
                        this.SendMessage(string.Format("{0}：本次上传费用明细失败:{1}", patient.Id,
                            EnumHelper.GetOptionText((int)wsUploadResult[latesyb == null ? 0 : yb.IndexOf(latesyb)].Code,
                                typeof(CbsbEnum.Status))));
                        continue;
                    }

                }
                // Reached when no step is pending or after a successful upload.
                this.SendMessage(String.Format("{0}已成功上传{1}", item,
                    serverYgUploadList.Where(it => it.Status == 1).ToList().Count));
                }
                catch (Exception ex)
                {
                    this.SendMessage(string.Format("{0}：{1}", item, ex.Message));
                }
            }
        }
#endif
    }
}
