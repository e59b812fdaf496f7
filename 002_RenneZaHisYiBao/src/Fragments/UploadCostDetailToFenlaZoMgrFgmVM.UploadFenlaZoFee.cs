/*
 * Uploads one patient's fee data through the given FenlaZoPlug and then records the upload status
 * through FenlaZoApi. The dictionary returned by DoFee is either sent whole or, for service ids
 * listed in YjServiceIds, split into its Data items. In that case each item is uploaded and marked
 * on its own before the overall record is marked.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using Newtonsoft.Json;
using NPOI.SS.UserModel;
using RenneZa.Api.V2.His.Api;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.His.Common;
using RenneZa.His.Models;
using RenneZa.His.Models.Db;
using RenneZa.His.YiBao.Model;
using RenneZa.His.YiBao.Plug.GuiZhou;

namespace RenneZa.His.YiBao.Fragments {
    /// <summary>
    /// 上传收费信息到贵州职能付款平台
    /// </summary>
    public partial class UploadCostDetailToFenlaZoMgrFgmVM : ListViewModel<object>, IYbProcessMessage {
        public async Task UploadFenlaZoFee(dynamic patient, YbGyPriberixUpload up, FenlaZoPlug service) {
            Dictionary<string, object> result = await DoFee(patient, up);

            string uploadId = "";
            if (YjServiceIds.Contains(up.ServiceId)) {
                // For these services result["Data"] must hold a List<YjUploadMode>: a missing key
                // throws KeyNotFoundException and another type makes the cast throw.
                List<YjUploadMode> data = (List<YjUploadMode>) result["Data"];
                foreach (var yj in data) {
                    uploadId = service.Upload(patient, up, yj.Data);

                    // Each item is marked with UploadStatus 1 and its own returned id right after
                    // its upload, so items already sent stay marked if a later one throws.
                    await RenneZa.Api.V2.His.Api.FenlaZoApi.UpdateYjStatus(new YbGyPriberixYjUpload {
                        HospitalCode = RenneZa.His.Common.His.his.HospitalCode,
                        ApplyId = yj.ApplyId,
                        ApplyKind = yj.ApplyKind,
                        UploadStatus = 1,
                        UploadId = uploadId,
                        UserId = RenneZa.His.Common.His.his.UserId,
                        UserName = RenneZa.His.Common.His.his.UserName,
                        UploadTime = DateTime.Now
                    });
                }

                // The per-item ids are dropped here, and the overall record gets a fresh Snowflake
                // id instead of the last item's id.
                uploadId = SnowflakeTool.NextId().ToString();
            }
            else {
                uploadId = service.Upload(patient, up, result);
            }

            // Runs after either branch and marks this registration and service with Status 1 and
            // whichever uploadId was set above.
            await RenneZa.Api.V2.His.Api.FenlaZoApi.UpdateStatus(new YbGyPriberixUpload {
                HospitalCode = RenneZa.His.Common.His.his.HospitalCode,
                RegisterId = up.RegisterId,
                MzOrZy = up.MzOrZy,
                ServiceId = up.ServiceId,
                Status = 1,
                UploadId = uploadId,
                UserId = RenneZa.His.Common.His.his.UserId,
                UserName = RenneZa.His.Common.His.his.UserName,
                UploadDate = DateTime.Now,
            });
        }
    }
}
