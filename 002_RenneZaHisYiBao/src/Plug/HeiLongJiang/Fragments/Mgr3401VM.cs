/*
 * Lists department records for the current hospital and lets the user upload checked ones to the
 * medical insurance plug, edit or revoke the selected one, and record each outcome in the
 * department extension table. SearchCommand fills RecList from the HIS API, clears every row's
 * checkbox and stamps each row with the session's YBCenterCode. UploadCommand, EditCommand and
 * CancelCommand turn rows into field dictionaries, call RaldaVioYbPlug, then write UploadStatus
 * through GyDictDeptExtendsAutoApi and run the search again. Every command reports an exception
 * through ShowErrorMsg and hides the loading indicator in finally.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using RenneZa.Api.V2.His.Api;
using RenneZa.Api.V2.His.Api.Auto;
using RenneZa.Common.Command;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.His.Common;
using RenneZa.His.Models.Db;
using RenneZa.His.YiBao.Service;

namespace RenneZa.His.YiBao.Plug.HeiLongJiang.Fragments
{
    using His = RenneZa.His.Common.His;

    /// <summary>
    /// 业务名称：3401科室信息上传/撤销/编辑
    /// 功能编号：3401
    /// </summary>
    public class Mgr3401VM : ListViewModel<object>
    {
        RaldaVioMgrPanelVM mgrPanelVm;
        public RaldaVioMgrPanelVM MgrPanelVm
        {
            get { return mgrPanelVm; }
            set { mgrPanelVm = value; }
        }

        public Mgr3401VM() : base()
        {
            // The keys "", "0" and "1" are the values UploadStatus can take and passes to the
            // search; "0" is also the status that UploadCommand accepts.
            UploadStatusMap = new Dictionary<string, string> { 
                { "","全部" } , { "0", "未上传" }, { "1", "已上传" }
            };
        }

        /// <summary>
        /// 查询头部关键字
        /// </summary>
        public string Key
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 上传状态
        /// </summary>
        public Dictionary<string,string> UploadStatusMap
        {
            get { return (Dictionary<string, string>)GetValue(); }
            set { SetValue(value); }
        }
        /// <summary>
        /// Holds the key chosen from UploadStatusMap and is passed unchanged as the status filter
        /// of ListYbUploadDeptInfo.
        /// </summary>
        public string UploadStatus
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 列表数据
        /// </summary>
        public List<dynamic> RecList
        {
            // Rows are dynamic, so the field names read by the commands (DeptId, UploadStatus,
            // IsSelected and so on) are resolved only at run time.
            get { return (List<dynamic>)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 选中的数据
        /// </summary>
        public dynamic SelectedRec
        {
            // The single current row used by EditCommand and CancelCommand; it is separate from
            // the IsSelected checkboxes that UploadCommand reads.
            get { return GetValue(); }
            set
            {
                SetValue(value, nameof(SelectedRec));
            }
        }
        /// <summary>
        /// 查询命令
        /// </summary>
        public ICommand SearchCommand
        {
            // Each read of this property builds a new ActionCommand, so the other commands refresh
            // the list by reading it and calling Execute.
            get => new ActionCommand(async param =>
            {
                try
                {
                    Loading?.Show("依兰上报中...");
                    // Filters by the session's hospital code, the chosen upload status and the
                    // keyword; the result replaces RecList entirely.
                    RecList = await RaldaVioYbApi.ListYbUploadDeptInfo(His.his.HospitalCode, UploadStatus, Key);

                    // Clears the checkboxes so an old selection does not carry over. It also
                    // copies the session's YBCenterCode onto each row, which the upload and edit
                    // payloads later send as pool_area.
                    RecList?.ForEach(item =>
                    {
                        item.IsSelected = false;
                        item.YBCenterCode = His.his.YBCenterCode;
                    });
                }
                catch (Exception ex)
                {
                    ShowErrorMsg("3401科室信息上传  " + ex.Message);
                }
                finally
                {
                    // Runs on success and on failure, so the loading indicator never stays open
                    // after an error.
                    Loading?.Hide();
                }
            }, 500);
        }

        /// <summary>
        /// 上传命令
        /// </summary>
        public ICommand UploadCommand
        {
            get => new ActionCommand(async param =>
            {
                try
                {
                    // Appending "" turns UploadStatus into a string, so a numeric 0 and the text
                    // "0" both match. For example, rows with status 0, 1 and null that are all
                    // checked yield only the first, because 1 becomes "1" and null becomes "".
                    var list = RecList.FindAll(item => item.IsSelected && string.Equals(item.UploadStatus + "", "0"));
                    // With no checked pending row the method stops here, before any plug call or
                    // database write; the message reaches the user through the catch block.
                    if (list == null || list.Count == 0)
                    {
                        throw new Exception("请选择需要操作的数据");
                    }

                    // A single row goes through UploadDeptInfo; two or more are sent together
                    // through UploadDeptsInfo.
                    if (list.Count == 1)
                    {
                        var rec = list[0];
                        // SetupTime and EndTime are parsed by DateTimeUtil.GetDateTime and
                        // formatted with DateFormatLong, while FoundDate and the numeric counts
                        // are passed as they are.
                        var InterfaceContent = new Dictionary<string, object>
                        {
                            { "dept_code" , rec.DeptId },
                            { "dept_type" , rec.DeptIncode },
                            { "dept_name" , rec.DeptName },
                            { "begin_time" , DateTimeUtil.GetDateTime(rec.SetupTime).ToString(DateTimeUtil.DateFormatLong) },
                            { "stop_time", DateTimeUtil.GetDateTime(rec.EndTime).ToString(DateTimeUtil.DateFormatLong) },
                            { "dept_func_desc" , rec.DeptIntro },
                            { "dept_manager" , rec.ChargeLeader },
                            { "phone_no", rec.Phone },
                            { "dept_site" , rec.PositionDescri },
                            { "build_time" , rec.FoundDate },
                            { "bed_num" , rec.BedNum },
                            { "yb_bed_num" , rec.YbBedNum },
                            { "pool_area" , rec.YBCenterCode },
                            { "doctor_num" , rec.DoctorNum },
                            { "pharmacist_num" , rec.PharmacistNum },
                            { "nurse_num" , rec.NurseNum },
                            { "technician_num" , rec.TechnicianNum },
                            { "remark", rec.Remark },
                        };

                        Loading?.Show("依兰上报中...");
                        // The plug is looked up by its ID on every run and cast to RaldaVioYbPlug
                        // so its department methods can be called.
                        var ybPlug = (RaldaVioYbPlug)YBService.New(RaldaVioYbPlug.ID).Interface;
                        // The status row is written only after this call returns without throwing,
                        // so a rejected upload leaves the row at "0" and it can be picked again.
                        ybPlug.UploadDeptInfo(InterfaceContent);

                        // The extension row is identified by DeptId and HospitalCode. It is marked
                        // as uploaded, with the session user and the local time.
                        GyDictDeptExtends extend = new GyDictDeptExtends();
                        extend.UploadStatus = 1;
                        extend.UploadUserId = His.his.UserId;
                        extend.UploadDate = DateTime.Now;
                        extend.DeptId = rec.DeptId;
                        extend.HospitalCode = His.his.HospitalCode;

                        await GyDictDeptExtendsAutoApi.Update(extend);
                    }
                    else
                    {
                        // Builds one dictionary per row in list order, with the same eighteen
                        // fields as the single-row branch.
                        var deptinfos = new List<IDictionary<string, object>>();
                        list.ForEach(item =>
                        {
                            var deptinfo = new Dictionary<string, object>
                            {
                                { "dept_code" , item.DeptId },
                                { "dept_type" , item.DeptIncode },
                                { "dept_name" , item.DeptName },
                                { "begin_time" , DateTimeUtil.GetDateTime(item.SetupTime).ToString(DateTimeUtil.DateFormatLong) },
                                { "stop_time", DateTimeUtil.GetDateTime(item.EndTime).ToString(DateTimeUtil.DateFormatLong) },
                                { "dept_func_desc" , item.DeptIntro },
                                { "dept_manager" , item.ChargeLeader },
                                { "phone_no", item.Phone },
                                { "dept_site" , item.PositionDescri },
                                { "build_time" , item.FoundDate },
                                { "bed_num" , item.BedNum },
                                { "yb_bed_num" , item.YbBedNum },
                                { "pool_area" , item.YBCenterCode },
                                { "doctor_num" , item.DoctorNum },
                                { "pharmacist_num" , item.PharmacistNum },
                                { "nurse_num" , item.NurseNum },
                                { "technician_num" , item.TechnicianNum },
                                { "remark", item.Remark },
                            };
                            deptinfos.Add(deptinfo);
                        });

                        var ybPlug = (RaldaVioYbPlug)YBService.New(RaldaVioYbPlug.ID).Interface;
                        // The whole batch goes in one call, so an exception here skips the status
                        // update of every row in it.
                        ybPlug.UploadDeptsInfo(deptinfos);

                        // The updates are awaited one after another. If one fails, earlier rows
                        // stay at 1, later rows stay at 0, and the refresh below does not run.
                        foreach (var dept in list)
                        {
                            GyDictDeptExtends extend = new GyDictDeptExtends();
                            extend.UploadStatus = 1;
                            extend.UploadUserId = His.his.UserId;
                            extend.UploadDate = DateTime.Now;
                            extend.DeptId = dept.DeptId;
                            extend.HospitalCode = His.his.HospitalCode;

                            await GyDictDeptExtendsAutoApi.Update(extend);
                        }
                    }

                    // Reloads the list so uploaded rows show their new status and every checkbox
                    // is cleared again.
                    SearchCommand.Execute(null);
                }
                catch (Exception ex)
                {
                    ShowErrorMsg("3401科室信息上传  " + ex.Message);
                }
                finally
                {
                    Loading?.Hide();
                }
            }, 500);
        }

        /// <summary>
        /// 编辑命令
        /// </summary>
        public ICommand EditCommand
        {
            get => new ActionCommand(async param =>
            {
                try
                {
                    // Edit works on SelectedRec whatever its UploadStatus or checkbox state.
                    if (SelectedRec == null)
                    {
                        throw new Exception("请选择需要操作的数据");
                    }
                    Loading?.Show("依兰上报中...");

                    // Uses the same eighteen-field mapping as the upload, taken from SelectedRec.
                    var InterfaceContent = new Dictionary<string, object>
                    {
                        { "dept_code" , SelectedRec.DeptId },
                        { "dept_type" , SelectedRec.DeptIncode },
                        { "dept_name" , SelectedRec.DeptName },
                        { "begin_time" , DateTimeUtil.GetDateTime(SelectedRec.SetupTime).ToString(DateTimeUtil.DateFormatLong) },
                        { "stop_time", DateTimeUtil.GetDateTime(SelectedRec.EndTime).ToString(DateTimeUtil.DateFormatLong) },
                        { "dept_func_desc" , SelectedRec.DeptIntro },
                        { "dept_manager" , SelectedRec.ChargeLeader },
                        { "phone_no", SelectedRec.Phone },
                        { "dept_site" , SelectedRec.PositionDescri },
                        { "build_time" , SelectedRec.FoundDate },
                        { "bed_num" , SelectedRec.BedNum },
                        { "yb_bed_num" , SelectedRec.YbBedNum },
                        { "pool_area" , SelectedRec.YBCenterCode },
                        { "doctor_num" , SelectedRec.DoctorNum },
                        { "pharmacist_num" , SelectedRec.PharmacistNum },
                        { "nurse_num" , SelectedRec.NurseNum },
                        { "technician_num" , SelectedRec.TechnicianNum },
                        { "remark", SelectedRec.Remark },
                    };

                    var ybPlug = (RaldaVioYbPlug)YBService.New(RaldaVioYbPlug.ID).Interface;
                    // Sends the edited fields through the plug's EdidDeptInfo method; any
                    // exception skips the status write below.
                    ybPlug.EdidDeptInfo(InterfaceContent);

                    // After a successful edit the row is set to status 1, and the upload user and
                    // time are replaced with the current ones.
                    GyDictDeptExtends extend = new GyDictDeptExtends();
                    extend.UploadStatus = 1;
                    extend.UploadUserId = His.his.UserId;
                    extend.UploadDate = DateTime.Now;
                    extend.DeptId = SelectedRec.DeptId;
                    extend.HospitalCode = His.his.HospitalCode;

                    await GyDictDeptExtendsAutoApi.Update(extend);

                    SearchCommand.Execute(null);
                }
                catch (Exception ex)
                {
                    ShowErrorMsg("3401科室信息上传  " + ex.Message);
                }
                finally
                {
                    Loading?.Hide();
                }
            }, 500);
        }

        /// <summary>
        /// 撤销命令
        /// </summary>
        public ICommand CancelCommand
        {
            get => new ActionCommand(async param =>
            {
                try
                {
                    // Revocation also needs a selected row; without one nothing is sent and the
                    // message is shown.
                    if (SelectedRec == null)
                    {
                        throw new Exception("请选择需要撤销的数据");
                    }
                    Loading?.Show("依兰上报中...");

                    // Only the code, name and begin time of the department are sent for
                    // revocation.
                    var InterfaceContent = new Dictionary<string, object>
                    {
                        { "dept_code" , SelectedRec.DeptId },
                        { "dept_name" , SelectedRec.DeptName },
                        { "begin_time" , DateTimeUtil.GetDateTime(SelectedRec.SetupTime).ToString(DateTimeUtil.DateFormatLong) },
                    };

                    var ybPlug = (RaldaVioYbPlug)YBService.New(RaldaVioYbPlug.ID).Interface;
                    Dictionary<string, object> pars = new Dictionary<string, object>
                    {
                        {"INTERFACEINPARAM", InterfaceContent }
                    };
                    ybPlug.CancelDeptInfo(InterfaceContent);

                    GyDictDeptExtends extend = new GyDictDeptExtends();
                    // Resets the row to pending and clears the upload user and date, so the row
                    // matches the "0" filter of UploadCommand again.
                    extend.UploadStatus = 0;
                    extend.UploadUserId = null;
                    extend.UploadDate = null;
                    extend.DeptId = SelectedRec.DeptId;
                    extend.HospitalCode = His.his.HospitalCode;

                    await GyDictDeptExtendsAutoApi.Update(extend);

                    // Reloads the list so the revoked row shows as not uploaded.
                    SearchCommand.Execute(null);
                }
                catch (Exception ex)
                {
                    ShowErrorMsg("3401科室信息上传  " + ex.Message);
                }
                finally
                {
                    Loading?.Hide();
                }
            }, 500);
        }
    }
}
