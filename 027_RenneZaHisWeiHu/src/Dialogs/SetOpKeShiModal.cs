/*
 * Lets an operator choose which departments a user belongs to and save that choice. InitData
 * builds the full department list from the local cache. LoadUserKeShiData then fetches the user's
 * current departments from the service, ticks the matching entries and records their ids in
 * OldDepts. CommandSave compares the ticked set with OldDepts and stops with a notice when nothing
 * changed; otherwise it posts the whole selection and closes the dialog through its parent
 * fragment. UserId and Fragment must be set before InitData runs, because both the load and the
 * close depend on them.
 */
using System;
using System.Linq;
using System.Windows.Input;
using System.Runtime.CompilerServices;
using RenneZa.Common.Command;
using RenneZa.Common.Config;
using RenneZa.Common.Constant;
using RenneZa.Common.Model.View;
using RenneZa.His.WeiHu.Model;
using RenneZa.His.Models.Db;
using RenneZa.Common.Fragments;
using System.Collections.Generic;
using Renneza.Service.Client;
using RenneZa.His.Common.HisCache;

namespace RenneZa.His.WeiHu.Dialogs {
    public class SetOpKeShiModal : ModalViewModel{
        private  DialogFragmentModal fragment;

        public  DialogFragmentModal Fragment {
            set => fragment = value;
            get => fragment;
        }

        private long userId;

        public  long UserId {
            set => userId = value;
            get => userId;
        }



        /// <summary>
        /// 科室数据
        /// </summary>
        public List<DeptRoomSelect> KeShiDatas {
            set => SetValue(value, "KeShiDatas");
            get => (List<DeptRoomSelect>) GetValue("KeShiDatas");
        }

        #region  加载数据

        public void InitData() {
            var allDatas = HisLocalCacheUtil.LoadTableData(HisLocalCacheUtil.Department);
            var keShiDatas = new List<DeptRoomSelect>();
            // Rows are read through dynamic, so DeptId and DeptName are bound at run time, and a
            // row lacking either member throws here.
            foreach (dynamic k in allDatas) {
                keShiDatas.Add(new DeptRoomSelect {
                    Id = k.DeptId,
                    Name = k.DeptName,
                });
            }
            KeShiDatas = keShiDatas;

            // LoadUserKeShiData is async void and is not awaited, so InitData returns before the
            // selections are applied.
            LoadUserKeShiData();
        }

        public async void LoadUserKeShiData() {
            try {
                Loading?.Show();
                // Cleared first so that a refresh rebuilds the baseline instead of appending
                // duplicates; if the request fails, the list stays empty.
                OldDepts.Clear();
                var deptds = await ServiceRequestV2.Get("api/gy/userManage/dept")
                    .Arg(SelectUserConstant.UserIdParams, UserId.ToString())
                    .RequestList<GyUserManageDept>("Response_Result_Data");
                foreach (var dept in KeShiDatas) {
                    var f = deptds.FirstOrDefault(a => a.DeptId == dept.Id);
                    if (f == null) {
                        dept.IsSelected = false;
                    } else {
                        OldDepts.Add(dept.Id);
                        dept.IsSelected = true;
                    }
                }

            }
            catch (Exception e) {
                Messager?.Warning(e.Message);
            }
            finally {
                Loading?.Hide();
            }
        }
        #endregion

        #region 提交保存
        private readonly List<long> OldDepts = new List<long>();
        public ICommand CommandSave {
            get { return new ActionCommand(async obj => {
                try {

                    var sDepts = KeShiDatas.FindAll(a => a.IsSelected).Select(a => new { Id = a.Id });
                    // Equal counts, with every selected id found in OldDepts, mean the two sets
                    // are identical. For example, old {1,2} and selected {2,1} report no change,
                    // while selected {1,3} finds 3 missing and saves. Different counts always
                    // save.
                    if (sDepts.Count() == OldDepts.Count) {
                        bool sd = false;
                        foreach (var s in sDepts) {
                            if (!OldDepts.Contains(s.Id)) {
                                sd = true;
                                break;
                            }
                        }
                        if (!sd) {
                            Messager?.Info("当前科室没有修改");
                            return;
                        }
                    }
                    var ds = new List<long>();
                    foreach (var s in sDepts) {
                        ds.Add(s.Id);
                    }
                    await ServiceRequestV2.Post($"api/gy/userManage/dept/update")
                        .Json()
                        .Add("Depts", ds)
                        .Add("IsUpdate", OldDepts.Count > 0)
                        .Add(SelectUserConstant.UserIdParams, UserId)
                        .RequestAsync();
                    Messager?.Success("保存成功");
                    Fragment.ParentFragment?.FragmentClose(Fragment);

                }
                catch (Exception e) {
                    // Save failures are reported through Message and MessageLevel rather than
                    // through Messager.
                    Message = "保存失败：" + e.Message;
                    MessageLevel = IconType.Error;
                }

            }, 500); }
        }

        public ICommand CommandRefresh {
            get { return new ActionCommand(obj => {
                LoadUserKeShiData();
            }, 500); }
        }
        #endregion
    }
}
