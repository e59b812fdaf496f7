/*
 * Lists a hospital's department records with their insurance upload status, and lets the user
 * upload, edit or cancel them at the remote service through the GzOrgYbPlug interface. Search
 * fills RecList from the HIS API, filtered by the UploadStatus and Key properties, and gives every
 * row an unticked Selected flag and the session's center code. Upload, Edit and Cancel each build
 * a field map from a row and pass it to the plugin. Each then writes the outcome into the
 * department extension record and runs Search again to refresh the list. Rows are dynamic objects,
 * so their field names are checked only at run time.
 */
using Microsoft.CSharp.RuntimeBinder;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using RenneZa.Api.V2.His;
using RenneZa.Common.Command;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.His.Common;
using RenneZa.His.Models.Db;
using RenneZa.His.YiBao.Service;
using RenneZa.His.YiBao.Constant;

namespace RenneZa.His.YiBao.Plug.GuiZhou.GzOrg.Fragments
{
    /// <summary>
    /// Each bindable property below keeps its value in the base class's named store through
    /// GetValue and SetValue. The key string given always equals the property name.
    /// </summary>
    public class DeptUploadViewModel : ListViewModel<object>
    {
        public GzOrgMgrPanelVM MgrPanelVm { get; set; }

        public DeptUploadViewModel()
        {
            // Pairs each status code with a display label, plus one entry with an empty code.
            // Search sends UploadStatus to the API as it stands, so whatever code is set there is
            // the filter applied.
            this.UploadStatusMap = new Dictionary<String, String>()
            {
                {"", "全部" },
                {Constant.GzYbConstant.DeptSyncStatus.UPLOADED, "已上传" },
                {Constant.GzYbConstant.DeptSyncStatus.UNUPLOAD, "未上传" }
            };
        }

        public string Key
        {
            get { return GetString("Key"); }
            set { SetValue(value, "Key"); }
        }

        public Dictionary<String, String> UploadStatusMap
        {
            get { return (Dictionary<String, String>)GetValue("UploadStatusMap"); }
            set { SetValue(value, "UploadStatusMap"); }
        }

        public String UploadStatus
        {
            get { return GetString("UploadStatus"); }
            set { SetValue(value, "UploadStatus"); }
        }

        /// <summary>
        /// Holds dynamic rows. Upload reads each row's Selected, UploadStatus and DeptId, and a
        /// null list makes Upload fail into its error message.
        /// </summary>
        public List<object> RecList
        {
            get { return (List<object>)GetValue("RecList"); }
            set { SetValue(value, "RecList"); }
        }

        /// <summary>
        /// The single highlighted row that Edit and Cancel act on, separate from the ticked rows
        /// that Upload uses.
        /// </summary>
        public dynamic SelectedRec
        {
            get { return GetValue("SelectedRec"); }
            set { SetValue(value, "SelectedRec"); }
        }

        /// <summary>
        /// Each access creates a new ActionCommand, so the refresh calls after Upload, Edit and
        /// Cancel each go through a fresh instance.
        /// </summary>
        public ICommand SearchCommand { get { return new ActionCommand(Search, 500); } }
        public ICommand UploadCommand { get { return new ActionCommand(Upload, 500); } }
        public ICommand EditCommand { get { return new ActionCommand(Edit, 500); } }
        public ICommand CancelCommand { get { return new ActionCommand(Cancel, 500); } }

        /// <summary>
        /// The result replaces RecList as a whole, so ticks from the previous list are lost. If the
        /// API throws, the old list stays in place and the message is shown.
        /// </summary>
        private async void Search(object param)
        {
            try
            {
                Loading?.Show("正在加载...");
                RecList = await RenneZa.Api.V2.His.Api.RaldaVioYbApi.ListYbUploadDeptInfo(RenneZa.His.Common.His.his.HospitalCode, UploadStatus, Key);
                // Resets Selected to false and copies CenterCode from the session onto every row,
                // because the upload and edit payloads read CenterCode from the row itself. A null
                // result skips this loop.
                RecList?.ForEach((dynamic c) =>
                {
                    c.Selected = false;
                    c.CenterCode = RenneZa.His.Common.His.his.YBCenterCode;
                });
            }
            catch (Exception e)
            {
                // Failures are reported to the user here rather than rethrown, since an async void
                // method has no caller to observe them.
                this.ShowErrorMsg(GzYbConstant.ERROR_ALERT + e.Message);
            }
            finally
            {
                Loading?.Hide();
            }
        }

        private async void Upload(object param)
        {
            try
            {
                // Adding "" to c.UploadStatus turns a null status into an empty string before the
                // comparison, so rows with no status count as not uploaded and are kept. Example:
                // ticked rows with status UPLOADED, null and UNUPLOAD yield the last two.
                var nRecList = RecList.FindAll((dynamic c) => c.Selected && !string.Equals(c.UploadStatus + "", Constant.GzYbConstant.DeptSyncStatus.UPLOADED));
                if (nRecList == null || nRecList.Count == 0)
                {
                    // Thrown only to reach the catch below, which shows this text as the error.
                    throw new Exception("请选择要上报的记录");
                }
                // Only ticked rows not yet uploaded are sent. One row goes through the single-record
                // upload, several rows through the batch upload as one list; either way each sent
                // row is then recorded as uploaded locally.
                if (nRecList.Count == 1)
                {
                    dynamic deptinfo = nRecList[0];
                    // All three payload builders in this class use the same keys, and several are
                    // filled from differently named row fields: Name goes to OrganizationName,
                    // DeptId to HospitalOrganizationCode, ClearingFlag to RecoveryBalanceFlag and
                    // SingleCalculdate to CenterBufferFlag. A change to one builder should be
                    // mirrored in the others. Start and end times are parsed by
                    // DateTimeUtil.GetDateTime and rewritten with DateFormatLong.
                    var rec = new Dictionary<string, Object>()
                    {
                        ["HospitalOrganizationCode"] = deptinfo.DeptId,
                        ["OrganizationType"] = deptinfo.OrganizationType,
                        ["OrganizationName"] = deptinfo.Name,
                        ["StartTime"] = DateTimeUtil.GetDateTime(deptinfo.StartTime).ToString(DateTimeUtil.DateFormatLong),
                        ["EndTime"] = DateTimeUtil.GetDateTime(deptinfo.EndTime).ToString(DateTimeUtil.DateFormatLong),
                        ["OrganizationIntro"] = deptinfo.OrganizationIntro,
                        ["OrganizationGrade"] = deptinfo.OrganizationGrade,
                        ["BusinessType"] = deptinfo.BusinessType,
                        ["OperatingTimes"] = deptinfo.OperatingTimes,
                        ["RecoveryBalanceFlag"] = deptinfo.ClearingFlag,
                        ["CenterBufferFlag"] = deptinfo.SingleCalculdate,
                        ["OperatorCode"] = deptinfo.OperatorCode,
                        ["CenterCode"] = deptinfo.CenterCode,
                        ["OperatorName"] = deptinfo.OperatorName,
                        ["ImportFlag"] = deptinfo.ImportFlag,
                        ["ExportFlag"] = deptinfo.ExportFlag,
                        ["DassemblyAttributes"] = deptinfo.DassemblyAttributes,
                        ["Memo"] = deptinfo.Memo,
                    };
                    Loading?.Show("正在加载...");
                    ((GzOrgYbPlug)YBService.New(GzOrgYbPlug.ID).Interface).UploadDeptInfo(rec);
                    // The local record is written only after the plugin call returns without
                    // throwing, so a failed upload leaves the row not marked as uploaded.
                    // UploadStatus 1 marks it uploaded, with the current user and time. The (long)
                    // cast of a dynamic DeptId fails at run time if the value cannot convert,
                    // which also lands in the catch.
                    var entity = new GyDictDeptExtends()
                    {
                        UploadStatus = 1,
                        UploadUserId = RenneZa.His.Common.His.his.UserId,
                        UploadDate = DateTime.Now,
                        DeptId = (long)deptinfo.DeptId,
                        HospitalCode = RenneZa.His.Common.His.his.HospitalCode
                    };
                    await RenneZa.Api.V2.His.Api.Auto.GyDictDeptExtendsAutoApi.Update(entity);
                }
                else
                {
                    // The plugin receives every selected row in one UploadDeptsInfo call, and no
                    // local update happens before that call returns.
                    var deptinfos = new List<IDictionary<string, object>>();
                    nRecList.ForEach((dynamic item) =>
                    {
                        var rec = new Dictionary<string, Object>()
                        {
                            ["HospitalOrganizationCode"] = item.DeptId,
                            ["OrganizationType"] = item.OrganizationType,
                            ["OrganizationName"] = item.Name,
                            ["StartTime"] = DateTimeUtil.GetDateTime(item.StartTime).ToString(DateTimeUtil.DateFormatLong),
                            ["EndTime"] = DateTimeUtil.GetDateTime(item.EndTime).ToString(DateTimeUtil.DateFormatLong),
                            ["OrganizationIntro"] = item.OrganizationIntro,
                            ["OrganizationGrade"] = item.OrganizationGrade,
                            ["BusinessType"] = item.BusinessType,
                            ["OperatingTimes"] = item.OperatingTimes,
                            ["RecoveryBalanceFlag"] = item.ClearingFlag,
                            ["CenterBufferFlag"] = item.SingleCalculdate,
                            ["OperatorCode"] = item.OperatorCode,
                            ["CenterCode"] = item.CenterCode,
                            ["OperatorName"] = item.OperatorName,
                            ["ImportFlag"] = item.ImportFlag,
                            ["ExportFlag"] = item.ExportFlag,
                            ["DassemblyAttributes"] = item.DassemblyAttributes,
                            ["Memo"] = item.Memo,
                        };
                        deptinfos.Add(rec);
                    });
                    ((GzOrgYbPlug)YBService.New(GzOrgYbPlug.ID).Interface).UploadDeptsInfo(deptinfos);
                    // Local updates then run one row at a time, each awaited. If one fails, the
                    // rows already updated stay marked as uploaded, the rest stay unchanged, and
                    // the error is shown.
                    foreach (dynamic item in nRecList)
                    {
                        await RenneZa.Api.V2.His.Api.Auto.GyDictDeptExtendsAutoApi.Update(new GyDictDeptExtends()
                        {
                            UploadStatus = 1,
                            UploadUserId = RenneZa.His.Common.His.his.UserId,
                            UploadDate = DateTime.Now,
                            DeptId = (long)item.DeptId,
                            HospitalCode = RenneZa.His.Common.His.his.HospitalCode
                        });
                    }
                }
                // Reloads the list so the new statuses appear and all ticks are cleared.
                SearchCommand.Execute(null);
            }
            catch (Exception e)
            {
                this.ShowErrorMsg(GzYbConstant.ERROR_ALERT + e.Message);
            }
            finally
            {
                Loading?.Hide();
            }
        }

        /// <summary>
        /// Sends the highlighted row through EdidDeptInfo with the same payload as an upload. It
        /// then marks the row uploaded whatever its current status, using the same order as Upload:
        /// remote call first, then the local write.
        /// </summary>
        private async void Edit(object param)
        {
            try
            {
                if (SelectedRec == null)
                {
                    // Uses the same message text as the empty-selection check in Upload.
                    throw new Exception("请选择要上报的记录");
                }
                Loading?.Show("正在加载...");
                var rec = new Dictionary<string, Object>()
                {
                    ["HospitalOrganizationCode"] = SelectedRec.DeptId,
                    ["OrganizationType"] = SelectedRec.OrganizationType,
                    ["OrganizationName"] = SelectedRec.Name,
                    ["StartTime"] = DateTimeUtil.GetDateTime(SelectedRec.StartTime).ToString(DateTimeUtil.DateFormatLong),
                    ["EndTime"] = DateTimeUtil.GetDateTime(SelectedRec.EndTime).ToString(DateTimeUtil.DateFormatLong),
                    ["OrganizationIntro"] = SelectedRec.OrganizationIntro,
                    ["OrganizationGrade"] = SelectedRec.OrganizationGrade,
                    ["BusinessType"] = SelectedRec.BusinessType,
                    ["OperatingTimes"] = SelectedRec.OperatingTimes,
                    ["RecoveryBalanceFlag"] = SelectedRec.ClearingFlag,
                    ["CenterBufferFlag"] = SelectedRec.SingleCalculdate,
                    ["OperatorCode"] = SelectedRec.OperatorCode,
                    ["CenterCode"] = SelectedRec.CenterCode,
                    ["OperatorName"] = SelectedRec.OperatorName,
                    ["ImportFlag"] = SelectedRec.ImportFlag,
                    ["ExportFlag"] = SelectedRec.ExportFlag,
                    ["DassemblyAttributes"] = SelectedRec.DassemblyAttributes,
                    ["Memo"] = SelectedRec.Memo,
                };
                ((GzOrgYbPlug)YBService.New(GzOrgYbPlug.ID).Interface).EdidDeptInfo(rec);
                // Reached only when EdidDeptInfo did not throw. The stored status, user and time
                // are overwritten with the current values.
                var entity = new GyDictDeptExtends()
                {
                    UploadStatus = 1,
                    UploadUserId = RenneZa.His.Common.His.his.UserId,
                    UploadDate = DateTime.Now,
                    DeptId = (long)SelectedRec.DeptId,
                    HospitalCode = RenneZa.His.Common.His.his.HospitalCode
                };
                await RenneZa.Api.V2.His.Api.Auto.GyDictDeptExtendsAutoApi.Update(entity);

                SearchCommand.Execute(null);
            }
            catch (Exception e)
            {
                this.ShowErrorMsg(GzYbConstant.ERROR_ALERT + e.Message);
            }
            finally
            {
                Loading?.Hide();
            }
        }

        /// <summary>
        /// Cancel needs only the department id, name and start time, so its payload is much smaller
        /// than the upload and edit maps.
        /// </summary>
        private async void Cancel(object param)
        {
            try
            {
                if (SelectedRec == null)
                {
                    throw new Exception("请选择行！");
                }

                Loading?.Show("正在加载...");
                var rec = new Dictionary<string, object>()
                {
                    ["HospitalOrganizationCode"] = SelectedRec.DeptId,
                    ["OrganizationName"] = SelectedRec.Name,
                    ["StartTime"] = DateTimeUtil.GetDateTime(SelectedRec.StartTime).ToString(DateTimeUtil.DateFormatLong),
                };
                ((GzOrgYbPlug)YBService.New(GzOrgYbPlug.ID).Interface).CancelDeptInfo(rec);
                // Reverses an upload locally. The entity sent carries status 0, with the upload
                // user and date set to null.
                var entity = new GyDictDeptExtends()
                {
                    UploadStatus = 0,
                    UploadUserId = null,
                    UploadDate = null,
                    DeptId = (long)SelectedRec.DeptId,
                    HospitalCode = RenneZa.His.Common.His.his.HospitalCode
                };
                await RenneZa.Api.V2.His.Api.Auto.GyDictDeptExtendsAutoApi.Update(entity);

                // Refreshes the list so the cancelled row shows its new status.
                SearchCommand.Execute(null);
            }
            catch (Exception e)
            {
                this.ShowErrorMsg(GzYbConstant.ERROR_ALERT + e.Message);
            }
            finally
            {
                Loading?.Hide();
            }
        }
    }
}
