/*
 * Uploads stocktake records one row at a time, working through RecList in order. A row is skipped
 * when both of its statuses are already 1 or when it has no org code. Otherwise the stocktake info
 * goes out through the RaldaVioYbPlug interface if Status is not 1, and the result is saved with
 * RaldaVioYbApi.UpdatePanCunStatus. A change record is then saved with UpdatePanCunChangeStatus if
 * that step is still pending. A failure in one row shows an error and the loop moves on to the
 * next row.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using RenneZa.His.Common;
using RenneZa.His.Models.Db;
using RenneZa.Api.V2.His.Api;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.His.YiBao.Service;

namespace RenneZa.His.YiBao.Plug.HeiLongJiang.Fragments
{
    using His = RenneZa.His.Common.His;

    public partial class LoadDataViewModel : ListViewModel<object>
    {
        /// <summary>
        /// Being async void, this returns to its caller at the first await and cannot be awaited,
        /// so errors are handled inside each iteration.
        /// </summary>
        public async void RefreshData()
        {
            for (int i = 0; i < RecList.Count; i++)
            {
                var item = RecList[i];
                try
                {
                    if (item.Status == 1 && item.InvChgUploadStatus == 1)
                    {
                        continue;
                    }

                    if (string.IsNullOrEmpty(item.OrgCode))
                    {
                        continue;
                    }

                    // The counter is 1-based: with i = 0 and five rows the message reads 1/5.
                    MgrPanelVm.Loading?.Show($"正在上传{item.CreateDate}（{item.OrgCode}），第{i+1}/{RecList.Count}条数据");
                    await Task.Delay(50);
                    if (item.Status != 1)
                    {
                        // This one timestamp feeds createTime in the request and UploadTime on the
                        // saved record and the row, so all three agree.
                        var date = DateTime.Now;
                        var reqData = new Dictionary<string, dynamic>();
                        reqData["orgCode"] = item.OrgCode;
                        reqData["orgName"] = item.OrgName;
                        reqData["createDate"] = item.CreateDate;
                        reqData["medOrgCode"] = item.MedOrgCode;
                        reqData["createTime"] = date.ToString(DateTimeUtil.DateFormatShort);
                        reqData["medOrgName"] = item.MedOrgName;
                        reqData["psnCertType"] = item.PsnCertType;
                        reqData["psnIdetNo"] = item.PsnIdetNo;
                        reqData["psnName"] = item.PsnName;
                        reqData["fixmedinsSetlId"] = item.FixmedinsSetlId;
                        reqData["setlId"] = item.SetlId;
                        // The request always carries an empty drugDetail list.
                        reqData["drugDetail"] = new List<Dictionary<string, dynamic>>();
                        var api = (RaldaVioYbPlug)YBService.New(RaldaVioYbPlug.ID, true).Interface;
                        // The id returned here becomes UploadId on both the saved record and the
                        // row.
                        string uploadId = api.UploadPanDianInfo(reqData);

						var upload = new YbYkPanCunUpload();
						upload.HospitalCode = His.his.HospitalCode;
						upload.StoreInId = item.StoreInId;
						upload.DrugStockId = item.DrugStockId;
						upload.DrugCode = item.DrugCode;
						upload.YbCode = item.YbCode;
						upload.Status = 1;
						upload.UserId = His.his.UserId;
						upload.UserName = His.his.UserName;
						upload.UploadTime = date;
						upload.UploadId = uploadId;
						var cnt = await RaldaVioYbApi.UpdatePanCunStatus(upload);
						// Status takes the count returned by the update, and only a result of 1
						// lets the change branch below run for this row in the same pass.
						item.Status = cnt;
                        item.UploadTime = date;
                        item.UploadUserId = His.his.UserId;
                        item.UploadUserName = His.his.UserName;
                        item.UploadId = uploadId;
					}
					//盘存变更上传
					if (item.Status == 1 && item.InvChgUploadStatus != 1)
                    {
                        // Unlike the first step, this upload id is generated locally rather than
                        // returned by an API.
                        var uploadId = SnowflakeTool.NextId().ToString();
                        var date = DateTime.Now;
						var upload = new YbYkPanCunUpload();
						upload.HospitalCode = His.his.HospitalCode;
						upload.StoreInId = item.StoreInId;
						upload.DrugStockId = item.DrugStockId;
						upload.InvChgUploadStatus = 1;
						upload.InvChgUploadUserId = His.his.UserId;
						upload.InvChgUploadUserName = His.his.UserName;
						upload.InvChgUploadTime = date;
						upload.InvChgUploadId = uploadId;
						var cnt = await RaldaVioYbApi.UpdatePanCunChangeStatus(upload);
						item.InvChgUploadStatus = cnt;
						item.InvChgUploadTime = date;
						item.InvChgUploadUserId = His.his.UserId;
						item.InvChgUploadUserName = His.his.UserName;
						item.InvChgUploadId = uploadId;
					}
					// Runs after every row that reaches the upload steps.
					await Load(0);
				}
                catch (Exception e)
                {
                    ShowErrorMsg($"上传失败！信息：{e.Message}", IconType.Error);
                }
				finally
				{
					// Because continue inside try still passes through finally, Hide also runs for
					// skipped rows.
					MgrPanelVm.Loading?.Hide();
				}
			}
		}
	}
}
