/*
 * A view model that lists departments with their medical-insurance upload status and lets the user
 * search, upload, edit or cancel them. Search fills RecList from the API and resets each row.
 * Every other action sends the row's fields to the HuaXinYbPlug interface obtained from
 * YBService.New, records the new status through GyDictDeptExtendsAutoApi.Update, then re-runs
 * SearchCommand so the list shows the change. Upload works on the checked rows that are not yet
 * uploaded; edit and cancel work on SelectedRec. Each handler reports any exception through
 * ShowErrorMsg and hides Loading in its finally block.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using RenneZa.Api.V2.His.Api;
using RenneZa.Api.V2.His.Api.Auto;
using RenneZa.Common.Command;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.His.Common;
using RenneZa.His.YiBao.Service;

namespace RenneZa.His.YiBao.Plug.LiaoNing.Fragments
{
    public class DeptUploadListViewModel : ListViewModel<object>
    {
        /// <summary>
        /// Held in a plain field, unlike the other properties, which go through the base class's
        /// GetValue/SetValue store.
        /// </summary>
        private HuaXinMgrPanelVM _mgrPanelVM;



        public HuaXinMgrPanelVM MgrPanelVm
        {
            get => _mgrPanelVM;
            set => _mgrPanelVM = value;
        }

        public DeptUploadListViewModel() : base()
        {
            // The empty key is the entry labelled "all"; whichever key the user picks is bound to
            // UploadStatus and passed unchanged as the status filter in ActCommSearch.
            UploadStatusMap = new Dictionary<string, string>()
            {
                { "",  "全部"},
                { RenneZa.His.Models.Db.GyDictDeptExtends.UploadStatus_0_WeiShangChuanSrt ,  "未上传"},
                { RenneZa.His.Models.Db.GyDictDeptExtends.UploadStatus_1_YiShangChuanSrt ,  "已上传"}
            };
        }

        /**
         * 查询内容
         */
        public string Key
        {
            get => GetString(nameof(Key));
            set => SetValue(value, nameof(Key));
        }

        /**
         * 医院科室上传状态字典 <key,名称>
         */
        public Dictionary<string, string> UploadStatusMap
        {
            get => (Dictionary<string, string>)GetValue(nameof(UploadStatusMap));
            set => SetValue(value, nameof(UploadStatusMap));
        }

        /**
         * 上传状态
         */
        public string UploadStatus
        {
            // Uses a string literal rather than nameof, but the literal equals the property name,
            // so it reads and writes the same store entry.
            get => GetString("UploadStatus");
            set => SetValue(value, "UploadStatus");
        }

        /**
         * 科室信息
         */
        public List<object> RecList
        {
            // Replaced as a whole by each search; upload filters it for checked rows, so its items
            // must expose Checked and _upload_status_.
            get => ((List<object>)GetValue(nameof(RecList)));
            set => SetValue(value, nameof(RecList));
        }

        /// <summary>
        /// Typed dynamic, so the field reads in ActCommEdit and ActCommCancel are bound at run
        /// time; a record lacking a field fails only when the handler runs, and its catch block
        /// reports the error.
        /// </summary>
        public dynamic SelectedRec
        {
            get => GetValue(nameof(SelectedRec));
            set => this.SetValue(value, nameof(SelectedRec));
        }

        /// <summary>
        /// Each getter builds a new ActionCommand on every access, so SearchCommand.Execute(null)
        /// in the other handlers just runs ActCommSearch once more.
        /// </summary>
        public ICommand SearchCommand => new ActionCommand(ActCommSearch);
        public ICommand UploadCommand => new ActionCommand(UploadMiddleRec);
        public ICommand EditCommand => new ActionCommand(ActCommEdit);
        public ICommand CancelCommand => new ActionCommand(ActCommCancel);

        /**
         * 查询
         */
        private async void ActCommSearch(object param)
        {
            try
            {
                Loading?.Show();
                // Filters by the current hospital code plus the UploadStatus and Key values bound
                // from the view.
                RecList = await RaldaVioYbApi.ListYbUploadDeptInfo(RenneZa.His.Common.His.his.HospitalCode, UploadStatus, Key);
                // Every fresh row starts unchecked so earlier ticks do not carry over, and gets
                // the global centre code, which the upload and edit paths later send as
                // _center_code_; the null-conditional call leaves a null result untouched.
                RecList?.ForEach((dynamic item) =>
                {
                    item.Checked = false;
                    item._center_code_ = RenneZa.His.Common.His.his.YBCenterCode;
                });
            }
            catch (Exception ex)
            {
                ShowErrorMsg("功能错误：" + ex.Message, IconType.Error);
            }
            finally
            {
                Loading?.Hide();
            }
        }

        /**
         * 上传
         */
        private async void UploadMiddleRec(object param)
        {
            try
            {
                // Only rows that are both ticked and still in the not-uploaded state are taken, so
                // ticking an already uploaded row has no effect on the upload.
                List<dynamic> checkedItem = RecList.FindAll(CheckWhenUpload);

                if (checkedItem == null || checkedItem.Count == 0)
                {
                    // Thrown so the catch block below shows the prompt with the same error prefix
                    // as real failures.
                    throw new Exception($"请先选择要上传的记录");
                }


                // Two or more rows go to the plugin in one UploadDeptsInfo call; exactly one row
                // goes through UploadDeptInfo in the else branch. For example, three checked rows
                // give one batch call followed by three status updates.
                if (checkedItem.Count != 1)
                { // 如果要上传的数据不只是一条
                    List<IDictionary<string, Object>> deptinfos = new List<IDictionary<string, Object>>();

                    checkedItem.ForEach(item =>
                    {
                        // Builds the same keys as the single-record path; the row's ID is sent as
                        // the HIS department code, and both timestamps are formatted with
                        // DateFormatLong.
                        IDictionary<string, Object> deptinfo = new Dictionary<string, Object>()
                        {
                            { "_his_dept_code_",        item.ID },
                            { "_attribute_",            item._attribute_ },
                            { "_dept_name_",            item._dept_name_ },
                            { "_create_time_",          DateTimeUtil.DateFormatString(item._create_time_, DateTimeUtil.DateFormatLong) },
                            { "LST_EDIT_TIME",          DateTimeUtil.DateFormatString(item.LST_EDIT_TIME, DateTimeUtil.DateFormatLong) },
                            { "_hospital_dept_code_",   item._hospital_dept_code_ },
                            { "_hospital_dept_name_",   item._hospital_dept_name_ },
                            { "_hospital_parent_id_",   item._hospital_parent_id_ },
                            { "_short_name_",           item._short_name_ },
                            { "_pinyin_code_",          item._pinyin_code_ },
                            { "_wubi_code_",            item._wubi_code_ },
                            { "_delcode_",              item._delcode_ },
                            { "_center_code_",          item._center_code_ },
                            { "_zyt_dept_code_",        item._zyt_dept_code_ },
                            { "_ksdm_yn_s_",            item._ksdm_yn_s_ },
                            { "_ksfz_",                 item._ksfz_ },
                            { "_xdkyn_",                item._xdkyn_ },
                            { "_ksdm_memo_",            item._ksdm_memo_ }
                        };
                        deptinfos.Add(deptinfo);
                    });

                    ((HuaXinYbPlug)(YBService.New(HuaXinYbPlug.ID, true).Interface)).UploadDeptsInfo(deptinfos);

                    // Once the batch call returns without throwing, each sent row is marked
                    // uploaded locally, as the single-record path below does.
                    foreach (dynamic item in checkedItem)
                    {
                        // Each row is saved as status 1 with the current user and time, keyed by
                        // DeptId and HospitalCode. The updates are awaited one after another, so
                        // if one throws, the later rows keep their old status and the refresh is
                        // skipped.
                        RenneZa.His.Models.Db.GyDictDeptExtends gyDictDeptExtends = new RenneZa.His.Models.Db.GyDictDeptExtends();
                        gyDictDeptExtends.UploadStatus = 1;
                        gyDictDeptExtends.UploadUserId = RenneZa.His.Common.His.his.UserId;
                        gyDictDeptExtends.UploadDate = DateTime.Now;
                        gyDictDeptExtends.DeptId = item.ID;
                        gyDictDeptExtends.HospitalCode = RenneZa.His.Common.His.his.HospitalCode;
                        await GyDictDeptExtendsAutoApi.Update(gyDictDeptExtends);
                    }
                }
                else
                {
                    // Exactly one row is checked here, so index 0 is that row.
                    dynamic item = checkedItem[0];
                    Dictionary<string, Object> param_ = new Dictionary<string, Object>();
                    param_["_his_dept_code_"] = item.ID;         // his系统科室编码
                    param_["_attribute_"] = item._attribute_;             // 科室属性（疾病诊断科室必须上传）
                    param_["_dept_name_"] = item._dept_name_;             // 科室名称
                    param_["_create_time_"] = DateTimeUtil.DateFormatString(item._create_time_, DateTimeUtil.DateFormatLong);           // 科室创建时间
                    param_["LST_EDIT_TIME"] = DateTimeUtil.DateFormatString(item.LST_EDIT_TIME, DateTimeUtil.DateFormatLong);            // 科室最后修改时间
                    param_["_hospital_dept_code_"] = item._hospital_dept_code_;   // 医院（科室）编码
                    param_["_hospital_dept_name_"] = item._hospital_dept_name_;   // 医院（科室）名称
                    param_["_hospital_parent_id_"] = item._hospital_parent_id_;   // 上级医院（科室）编码
                    param_["_short_name_"] = item._short_name_;           // 科室简称
                    param_["_pinyin_code_"] = item._pinyin_code_;          // 拼音码
                    param_["_wubi_code_"] = item._wubi_code_;             // 五笔码
                    param_["_delcode_"] = item._delcode_;                // 科室删除标志
                    param_["_center_code_"] = item._center_code_; // 中心（组织机构）医保编码
                    param_["_zyt_dept_code_"] = item._zyt_dept_code_;          // 科室在就医助手科室代码
                    param_["_ksdm_yn_s_"] = item._ksdm_yn_s_;             // 是否住院科室（Y 是 N 否）（中心老字段）
                    param_["_ksfz_"] = item._ksfz_;                  // 是否科室分支（Y 是 N 否）
                    param_["_xdkyn_"] = item._xdkyn_;                 // 是否下单科室（Y 是 N 否）
                    param_["_ksdm_memo_"] = item._ksdm_memo_;            // 备注（中心老字段）
                    // Shown only on this single-record path, just before the plugin call; the
                    // finally block hides it on every path.
                    Loading?.Show();
                    ((HuaXinYbPlug)(YBService.New(HuaXinYbPlug.ID, true).Interface)).UploadDeptInfo(param_);

                    // The status is written only after UploadDeptInfo returns without throwing; a
                    // plugin failure jumps to the catch block and leaves the row marked not
                    // uploaded.
                    RenneZa.His.Models.Db.GyDictDeptExtends gyDictDeptExtends = new RenneZa.His.Models.Db.GyDictDeptExtends();
                    gyDictDeptExtends.UploadStatus = 1;
                    gyDictDeptExtends.UploadUserId = RenneZa.His.Common.His.his.UserId;
                    gyDictDeptExtends.UploadDate = DateTime.Now;
                    gyDictDeptExtends.DeptId = item.ID;
                    gyDictDeptExtends.HospitalCode = RenneZa.His.Common.His.his.HospitalCode;
                    await GyDictDeptExtendsAutoApi.Update(gyDictDeptExtends);
                }

                // Reloads the list so uploaded rows show their new status and all check marks are
                // cleared.
                SearchCommand.Execute(null);
            }
            catch (Exception ex)
            {
                ShowErrorMsg("功能错误：" + ex.Message, IconType.Error);
            }
            finally
            {
                Loading?.Hide();
            }
        }

        /// <summary>
        /// Predicate for FindAll in UploadMiddleRec. Appending an empty string turns a numeric or
        /// null status into a string, with null becoming an empty string, so it can be compared
        /// with the string constant for the not-uploaded state.
        /// </summary>
        private bool CheckWhenUpload(dynamic c)
        {
            return c.Checked && string.Equals(c._upload_status_ + "", RenneZa.His.Models.Db.GyDictDeptExtends.UploadStatus_0_WeiShangChuanSrt);
        }

        /**
         * 修改科室信息
         */
        private async void ActCommEdit(object param)
        {
            try
            {
                // Edit uses the single selected row, not the check boxes, so nothing is sent until
                // a row is selected.
                if (SelectedRec == null)
                {
                    throw new Exception($"请先选择要上传的记录");
                }

                Loading?.Show();

                Dictionary<string, Object> param_ = new Dictionary<string, Object>();
                param_["_his_dept_code_"] = SelectedRec.ID;         // his系统科室编码
                param_["_attribute_"] = SelectedRec._attribute_;             // 科室属性（疾病诊断科室必须上传）
                param_["_dept_name_"] = SelectedRec._dept_name_;             // 科室名称
                param_["_create_time_"] = DateTimeUtil.DateFormatString(SelectedRec._create_time_, DateTimeUtil.DateFormatLong);           // 科室创建时间
                param_["LST_EDIT_TIME"] = DateTimeUtil.DateFormatString(SelectedRec.LST_EDIT_TIME, DateTimeUtil.DateFormatLong);            // 科室最后修改时间
                param_["_hospital_dept_code_"] = SelectedRec._hospital_dept_code_;   // 医院（科室）编码
                param_["_hospital_dept_name_"] = SelectedRec._hospital_dept_name_;   // 医院（科室）名称
                param_["_hospital_parent_id_"] = SelectedRec._hospital_parent_id_;   // 上级医院（科室）编码
                param_["_short_name_"] = SelectedRec._short_name_;           // 科室简称
                param_["_pinyin_code_"] = SelectedRec._pinyin_code_;          // 拼音码
                param_["_wubi_code_"] = SelectedRec._wubi_code_;             // 五笔码
                param_["_delcode_"] = SelectedRec._delcode_;                // 科室删除标志
                param_["_center_code_"] = SelectedRec._center_code_; // 中心（组织机构）医保编码
                param_["_zyt_dept_code_"] = SelectedRec._zyt_dept_code_;          // 科室在就医助手科室代码
                param_["_ksdm_yn_s_"] = SelectedRec._ksdm_yn_s_;             // 是否住院科室（Y 是 N 否）（中心老字段）
                param_["_ksfz_"] = SelectedRec._ksfz_;                  // 是否科室分支（Y 是 N 否）
                param_["_xdkyn_"] = SelectedRec._xdkyn_;                 // 是否下单科室（Y 是 N 否）
                param_["_ksdm_memo_"] = SelectedRec._ksdm_memo_;            // 备注（中心老字段）
                ((HuaXinYbPlug)(YBService.New(HuaXinYbPlug.ID, true).Interface)).EdidDeptInfo(param_);

                // After a successful edit the row's status is written as 1 with the current user
                // and time, the same as after a first upload.
                RenneZa.His.Models.Db.GyDictDeptExtends gyDictDeptExtends = new RenneZa.His.Models.Db.GyDictDeptExtends();
                gyDictDeptExtends.UploadStatus = 1;
                gyDictDeptExtends.UploadUserId = RenneZa.His.Common.His.his.UserId;
                gyDictDeptExtends.UploadDate = DateTime.Now;
                gyDictDeptExtends.DeptId = SelectedRec.ID;
                gyDictDeptExtends.HospitalCode = RenneZa.His.Common.His.his.HospitalCode;
                await GyDictDeptExtendsAutoApi.Update(gyDictDeptExtends);

                SearchCommand.Execute(null);
            }
            catch (Exception ex)
            {
                ShowErrorMsg("功能错误：" + ex.Message, IconType.Error);
            }
            finally
            {
                Loading?.Hide();
            }
        }


        /**
         * 取消上传
         */
        private async void ActCommCancel(object param)
        {
            try
            {
                if (SelectedRec == null)
                {
                    throw new Exception("请先选择要取消上传的记录");
                }

                Loading?.Show();
                // Only three fields identify the department for cancellation: its HIS code, its
                // name and its formatted creation time.
                Dictionary<string, object> dto = new Dictionary<string, object>()
                    {
                        {"_his_dept_code_",SelectedRec.ID },     // his系统科室编码
                        {"_dept_name_",SelectedRec._dept_name_ }, // 科室名称
                        {"_create_time_",DateTimeUtil.DateFormatString(SelectedRec._create_time_, DateTimeUtil.DateFormatLong) } // 科室创建时间
                    };

                ((HuaXinYbPlug)(YBService.New(HuaXinYbPlug.ID, true).Interface)).CancelDeptInfo(dto);

                RenneZa.His.Models.Db.GyDictDeptExtends gyDictDeptExtends = new RenneZa.His.Models.Db.GyDictDeptExtends();
                // Status 0, with the uploader and upload date set to null, clears the fields that
                // the upload paths fill, so the row is eligible for upload again.
                gyDictDeptExtends.UploadStatus = 0;
                gyDictDeptExtends.UploadUserId = null;
                gyDictDeptExtends.UploadDate = null;
                gyDictDeptExtends.DeptId = SelectedRec.ID;
                gyDictDeptExtends.HospitalCode = RenneZa.His.Common.His.his.HospitalCode;
                await GyDictDeptExtendsAutoApi.Update(gyDictDeptExtends);

                // The refresh lets the cancelled row appear again under the not-uploaded filter.
                SearchCommand.Execute(null);
            }
            catch (Exception ex)
            {
                ShowErrorMsg("功能错误：" + ex.Message, IconType.Error);
            }
            finally
            {
                Loading?.Hide();
            }
        }
    }
}
