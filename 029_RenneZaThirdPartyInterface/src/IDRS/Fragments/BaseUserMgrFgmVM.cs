/*
 * A list view model for maintaining staff records. The rows are listed from a HIS-side table,
 * edited through a dialog, posted to or deleted from the IDRS service, and saved back through
 * ThirdIdrsBaseUserApi. Init must run first because it creates and initializes the IDRSApi that
 * delete and upload call. LoadData fills DoctorList with dynamic rows, each given an IsSelect
 * flag. The commands share DoctorList, which holds the selection flags, and Doctor, which is the
 * current row. Add and Edit save the dialog's values and reload. Upload posts the selected rows,
 * or failing that the current Doctor, and stamps each success with an upload time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using RenneZa.Api.V2.His.Api;
using RenneZa.Common.Command;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.His.Models.Db;
using RenneZa.ThirdParty.Interface.IDRS.Api;

namespace RenneZa.ThirdParty.Interface.IDRS.Fragments
{
    /// <summary>
    /// 人员维护
    /// </summary>
    public class BaseUserMgrFgmVM: ListViewModel<object>
    {

        public BaseUserMgrFgmVM() : base()
        {
            SearchCommand = new ActionCommand(OnSearchCommand, 500);
            AddCommand = new ActionCommand(OnAddCommand, 500);
            PageCommand = new ActionCommand(OnPageCommand, 500);
            EditCommand = new ActionCommand(OnEditCommand, 500);
            DeleteCommand = new ActionCommand(OnDeleteCommand, 500);
            UploadCommand = new ActionCommand(OnUploadCommand, 500);
            // Select-all sets every row's IsSelect to the opposite of whether the parameter equals
            // the string "true". So "true" clears all rows, while null, "false" or a boxed bool
            // true select all, because string.Equals returns false for a non-string argument.
            SellectAllCommand = new ActionCommand((obj) =>
            {
                if (DoctorList != null)
                {
                    // Each element is used dynamically and must already carry a writable IsSelect,
                    // which LoadData adds on every load.
                    foreach (dynamic item in DoctorList)
                    {
                        item.IsSelect = !"true".Equals(obj);
                    }
                }
            }, 500);
        }

        /// <summary>
        /// Null until Init assigns it, so delete and upload depend on Init having run.
        /// </summary>
        private IDRSApi api;

        /// <summary>
        /// 接口调用
        /// </summary>
        public IDRSApi IDRSApi { get => api; set => api = value; }

        /// <summary>
        /// 添加
        /// </summary>
        public ICommand AddCommand
        {
            get => (ICommand)GetValue(); set => SetValue(value);
        }
        /// <summary>
        /// 分页命令
        /// </summary>
        public ICommand PageCommand
        {
            get => (ICommand)GetValue(); set => SetValue(value);
        }

        /// <summary>
        /// 查询命令
        /// </summary>
        public ICommand SearchCommand
        {
            get => (ICommand)GetValue(); set => SetValue(value);
        }

        /// <summary>
        /// 修改命令
        /// </summary>
        public ICommand EditCommand
        {
            get => (ICommand)GetValue(); set => SetValue(value);
        }

        /// <summary>
        /// 删除命令
        /// </summary>
        public ICommand DeleteCommand
        {
            get => (ICommand)GetValue(); set => SetValue(value);
        }

        /// <summary>
        /// 上传命令
        /// </summary>
        public ICommand UploadCommand
        {
            get => (ICommand)GetValue();
            set => SetValue(value);
        }
        /// <summary>
        /// 全选命令
        /// </summary>
        public ICommand SellectAllCommand
        {
            get => (ICommand)GetValue();
            set => SetValue(value);
        }

        /// <summary>
        /// 人员列表
        /// </summary>
        public List<object> DoctorList { get => (List<object>)GetValue(); set => SetValue(value); }
        /// <summary>
        /// 人员
        /// </summary>
        public dynamic Doctor { get => GetValue(); set => SetValue(value, nameof(Doctor)); }

        private Fragment fragment;

        /// <summary>
        /// 当前界面
        /// </summary>
        public Fragment Fragment { get => fragment; set => fragment = value; }

        /// <summary>
        /// 关键字查询
        /// </summary>
        public string Keyword { get => GetString(); set => SetValue(value); }

        /// <summary>
        /// 初始化
        /// </summary>
        public async void Init()
        {
            try
            {
                // The API object is created and its Init awaited before the first load. An
                // exception from either step is reported by the catch below.
                IDRSApi = new IDRSApi();
                await IDRSApi.Init();
                PageSize = 50;
                // LoadData is async void with its own try/catch, so its failures never reach this
                // catch block.
                LoadData(0);
            }
            catch (Exception ex)
            {
                ShowErrorMsg($"加载数据失败：{ex.Message}");
            }
            finally
            {
                // The wait message is cleared whether initialization succeeded or failed.
                WaitMessage = null;
            }

        }

        private async void LoadData(int index)
        {
            //执行
            try
            {
                Loading?.Show($"正在从HIS中查询数据，请稍候...");
                // Every row for the current HIS hospital code is fetched in one call.
                var list = await ThirdIdrsBaseUserApi.List(His.Common.His.his.HospitalCode);
                // Each row is given IsSelect = false, so the rows must accept a new member.
                // Select-all and the upload filter read this flag.
                if (list != null && list.Any())
                {
                    foreach (dynamic item in list)
                    {
                        item.IsSelect = false;
                    }
                }
                // The list is assigned even when null. The count message then reads with an empty
                // count, because DoctorList?.Count yields null.
                DoctorList = list;
                ShowErrorMsg($"加载数据成功，共{DoctorList?.Count}条记录", IconType.Success);
            }
            catch (Exception ex)
            {
                ShowErrorMsg($"加载数据失败：{ex.Message}");
            }
            finally
            {
                Loading?.Hide();
            }
        }

        private void OnSearchCommand(object obj)
        {
            LoadData(0);
        }

        /// <summary>
        /// 添加
        /// </summary>
        /// <param name="obj"></param>
        private async void OnAddCommand(object obj)
        {
            try
            {
                // Adding starts from the selected row; with no selection only an error is shown.
                if (Doctor == null)
                {
                    ShowErrorMsg("请选择人员");
                    return;
                }
                // The dialog is prefilled from the row: USER_TYPE_CODE from its code field and
                // LOGIN_NAME from login_name.
                var fgm = new EditBaseUserFgm();
                fgm.Model.USER_TYPE_CODE = Doctor.code;
                fgm.Model.LOGIN_NAME = Doctor.login_name;
                if ((bool)new FragmentDialogWindow(fgm).ShowDialog())
                {
                    // Identity fields are copied from the selected row and the two editable fields
                    // come from the dialog. DeptCode is filled from org_code, the same as OrgCode.
                    var model = new ThirdIdrsBaseUser()
                    {
                        HospitalCode = Doctor.hospital_code,
                        Id = Doctor.id,
                        UserTypeCode = fgm.Model.USER_TYPE_CODE,
                        LoginName = fgm.Model.LOGIN_NAME,
                        OrgCode = Doctor.org_code,
                        DeptCode=Doctor.org_code,
                        CreateTime = Doctor.create_time
                    };
                    // After a successful save the list is reloaded from index 0.
                    await ThirdIdrsBaseUserApi.Save(model);
                    ShowSuccessMsg("保存成功");
                    LoadData(0);
                }
            }
            catch (Exception ex)
            {
                ShowErrorMsg($"保存失败：{ex.Message}");
            }
            finally
            {
                Loading?.Hide();
            }
        }

        private void OnPageCommand(object obj)
        {
            LoadData(PageIndex);
        }

        /// <summary>
        /// 删除服务
        /// </summary>
        /// <param name="obj"></param>
        private async void OnDeleteCommand(object obj)
        {
            // Deletion needs a row with a non-null upload_time, so rows never uploaded get the
            // same "please select" message as no selection.
            if (Doctor == null || Doctor.upload_time == null)
            {
                ShowErrorMsg("请选择人员");
                return;
            }
            try
            {
                Loading?.Show($"正在拉取数据...");
                // The remote record is deleted first, with hand-built JSON whose doubled braces
                // become literal braces. For id 7, hospital_code "H1" and login_name "zs" it
                // produces {"id": 7, "hospital_code": "H1","login_name": "zs"}, with id left
                // unquoted. If this call throws, the local delete is skipped.
                IDRSApi.CallDeleteService(IDRSServiceId.base_user,
                    string.Format(@"{{""id"": {0}, ""hospital_code"": ""{1}"",""login_name"": ""{2}""}}",
                    Doctor.id, Doctor.hospital_code, Doctor.login_name));
                // The local record is removed only after the remote call returns, then the current
                // page is reloaded.
                await ThirdIdrsBaseUserApi.Delete(Doctor.hospital_code, Doctor.id);
                ShowSuccessMsg("删除成功");
                LoadData(PageIndex);
            }
            catch (Exception ex)
            {
                ShowErrorMsg($"删除失败：{ex.Message}");
            }
            finally
            {
                Loading?.Hide();
            }
        }
        /// <summary>
        /// Edit follows the same flow as Add. Here a null dialog result counts as cancel, org_code
        /// is converted to a string and create_time is cast to DateTime?.
        /// </summary>
        private async void OnEditCommand(object obj)
        {
            if (Doctor == null)
            {
                ShowErrorMsg("请选择人员");
                return;
            }
            try
            {
                var fgm = new EditBaseUserFgm();
                fgm.Model.USER_TYPE_CODE = Doctor.code;
                fgm.Model.LOGIN_NAME = Doctor.login_name;
                if (new FragmentDialogWindow(fgm).ShowDialog() == true)
                {
                    var model = new ThirdIdrsBaseUser()
                    {
                        HospitalCode = Doctor.hospital_code,
                        Id = Doctor.id,
                        UserTypeCode = fgm.Model.USER_TYPE_CODE,
                        LoginName = fgm.Model.LOGIN_NAME,
                        OrgCode = Doctor.org_code?.ToString(),
                        DeptCode = Doctor.org_code?.ToString(),
                        CreateTime = (DateTime?)Doctor.create_time
                    };
                    await ThirdIdrsBaseUserApi.Save(model);
                    ShowSuccessMsg("修改成功");
                    LoadData(0);
                }
            }
            catch (Exception ex)
            {
                ShowErrorMsg($"修改失败：{ex.Message}");
            }
            finally
            {
                Loading?.Hide();
            }
        }

        /// <summary>
        /// 上传
        /// </summary>
        /// <param name="obj"></param>
        private async void OnUploadCommand(object obj)
        {
            try
            {
                // The checked rows are taken first. If none are checked, the current Doctor alone
                // is uploaded.
                var list=DoctorList?.FindAll((item) => ((dynamic)item).IsSelect);
                if (list == null || !list.Any())
                {
                    if (Doctor != null)
                    {
                        list = new List<object>();
                        list.Add(Doctor);
                    }
                }
                if (list == null || !list.Any())
                {
                    ShowErrorMsg("请选择人员");
                    return;
                }
                try
                {
                    // n counts only successful uploads. With three rows where the second fails,
                    // the progress shows 1/3, 2/3, 2/3.
                    var n = 1;
                    var err = "";
                    // Each row must be an IDictionary<string, object>. A cast failure here is
                    // outside the per-row try and ends the whole loop through the catch at 361.
                    foreach (IDictionary<string, object> item in list)
                    {
                        try
                        {
                            var dic = new Dictionary<string, object>();
                            foreach (var fld in item)
                            {
                                // Keys are lowercased for the posted payload. Keys that differ
                                // only by case collapse, with the later value kept.
                                dic[fld.Key.ToLower()] = fld.Value;
                            }
                            // org_name is added from the department lookup. A row without an
                            // org_code key throws here and is recorded as that row's failure.
                            dic["org_name"] = HisUtils.FindDeptNameById(dic["org_code"]);
                            Loading?.Show($"正在上传台账【{n}/{list.Count}】...");
                            // The post happens before the local save, so a failed post leaves no
                            // upload time recorded.
                            IDRSApi.CallPostService(IDRSServiceId.base_user, dic);
                            // Only the key fields and UploadTime are saved. The original row is
                            // indexed by lowercase names, so those exact keys must exist.
                            await ThirdIdrsBaseUserApi.Save(new ThirdIdrsBaseUser()
                            {
                                HospitalCode = item["hospital_code"]?.ToString(),
                                Id = item["id"]?.ToString(),
                                CreateTime = (DateTime?)item["create_time"],
                                UploadTime = DateTime.Now,
                            });
                            n++;
                        }
                        catch (Exception ex)
                        {
                            // Failures are collected per login_name and the loop continues with
                            // the next row.
                            err = err + $"{item["login_name"]}上传失败：{ex.Message}\r\n";
                        }

                    }
                    // Any failure produces one alert listing every failed row; otherwise a success
                    // message is shown. The list reloads in both cases.
                    if (!string.IsNullOrEmpty(err))
                    {
                        WdWinUtils.Alert("警告，部分人员上传失败：\r\n" + err, "数据上传");
                    }
                    else
                    {
                        ShowSuccessMsg("上传成功");
                    }
                    LoadData(PageIndex);
                }
                catch (Exception ex)
                {
                    ShowErrorMsg($"上传失败：{ex.Message}");
                }
                finally
                {
                    Loading?.Hide();
                }
            }
            catch (Exception ex)
            {
                // This outer handler catches errors raised before the upload loop, such as the
                // select filter on a row lacking IsSelect.
                ShowErrorMsg($"上传失败：{ex.Message}");
            }
            finally
            {
                Loading?.Hide();
            }
        }
    }
}
