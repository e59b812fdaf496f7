/*
 * A view model for a list screen of department records. It fetches the hospital's departments
 * through ThirdIdrsBaseDeptApi, shows them with a Checked flag on each row, and sends chosen rows
 * to the IDRS service through IDRSApi. It also records each sent row locally with
 * ThirdIdrsBaseDeptApi. Init must run first, because it creates the IDRSApi instance that the
 * delete and upload handlers call. Every delete or upload ends by reloading the whole list, which
 * resets all Checked flags.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using Renneza.Service.Client;
using RenneZa.Common.Command;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.His.Models.Db;
using System.Windows;
using RenneZa.ThirdParty.Interface.IDRS.Api;
using Microsoft.Win32;
using RenneZa.Api.V2.His.Api;

namespace RenneZa.ThirdParty.Interface.IDRS.Fragments
{
    public class BaseDeptMgrFgmVM : ListViewModel<object>
    {
        /// <summary>
        /// Null until Init assigns it, so the delete and upload handlers depend on Init having run.
        /// </summary>
        private IDRSApi _IDRSApi;

        private Fragment _Fragment;

        public BaseDeptMgrFgmVM() : base()
        {
            SearchCommand = new ActionCommand(OnSearchCommand);
            EditCommand = new ActionCommand(OnEditCommand);
            DeleteCommand = new ActionCommand(OnDeleteCommand);
            UploadCommand = new ActionCommand(OnUploadCommand);
            // Sets every row's Checked to the opposite of the parameter. Only a string exactly
            // equal to "True" clears the checks; null, a boxed bool or any other value checks
            // every row.
            SellectAllCommand = new ActionCommand((obj) =>
            {
                if (this.DeptList != null)
                {
                    foreach (dynamic item in this.DeptList)
                    {
                        item.Checked = !(bool.TrueString.Equals(obj));
                    }
                }
            });
        }

        public IDRSApi IDRSApi
        {
            get { return _IDRSApi; }
            set { _IDRSApi = value; }
        }
        /// <summary>
        /// 查询命令
        /// </summary>
        public System.Windows.Input.ICommand SearchCommand { get => (System.Windows.Input.ICommand)this.GetValue(nameof(SearchCommand)); set => this.SetValue(value, nameof(SearchCommand)); }
        /// <summary>
        /// 编辑命令
        /// </summary>
        public System.Windows.Input.ICommand EditCommand { get => (System.Windows.Input.ICommand)this.GetValue(nameof(EditCommand)); set => this.SetValue(value, nameof(EditCommand)); }
        /// <summary>
        /// 删除命令
        /// </summary>
        public System.Windows.Input.ICommand DeleteCommand { get => (System.Windows.Input.ICommand)this.GetValue(nameof(DeleteCommand)); set => this.SetValue(value, nameof(DeleteCommand)); }
        /// <summary>
        /// 上传命令
        /// </summary>
        public System.Windows.Input.ICommand UploadCommand { get => (System.Windows.Input.ICommand)this.GetValue(nameof(UploadCommand)); set => this.SetValue(value, nameof(UploadCommand)); }
        /// <summary>
        /// 全选
        /// </summary>
        public System.Windows.Input.ICommand SellectAllCommand { get => (System.Windows.Input.ICommand)this.GetValue(nameof(SellectAllCommand)); set => this.SetValue(value, nameof(SellectAllCommand)); }
        /// <summary>
        /// 数据列表
        /// </summary>
        public List<object> DeptList { get => (List<object>)this.GetValue(nameof(DeptList)); set => this.SetValue(value, nameof(DeptList)); }
        /// <summary>
        /// 选中数据
        /// </summary>
        public dynamic DeptInfo { get => this.GetValue(nameof(DeptInfo)); set => this.SetValue(value, nameof(DeptInfo)); }
        /// <summary>
        /// 碎片对象
        /// </summary>
        public Fragment Fragment { get => _Fragment; set => _Fragment = value; }
        /// <summary>
        /// 搜索关键词
        /// </summary>
        public String Keyword { get => base.GetString(nameof(Keyword)); set => this.SetValue(value, nameof(Keyword)); }

        /// <summary>
        /// 加载数据
        /// </summary>
        public async void Init()
        {
            try
            {
                // A new instance replaces anything assigned earlier through the IDRSApi property.
                _IDRSApi = new IDRSApi();
                await _IDRSApi.Init();

                // LoadData ignores its index and fetches the hospital's full list, so this page
                // size does not limit the rows shown.
                this.PageSize = 50;
                // LoadData is async void and not awaited. Its failures are reported by its own
                // catch, and WaitMessage is cleared before the load finishes.
                LoadData(0);
            }
            catch (Exception ex)
            {
                ShowErrorMsg("加载数据失败：" + ex.Message, RenneZa.Common.Constant.IconType.Error);
            }
            finally
            {
                this.WaitMessage = null;
            }
        }

        /// <summary>
        /// 加载数据
        /// </summary>
        private async void LoadData(int index)
        {
            try
            {
                Loading?.Show("正在获取科室数据");
                // The list is scoped to the hospital code held by the shared His object.
                var deptList = await ThirdIdrsBaseDeptApi.List(His.Common.His.his.HospitalCode);
                if (deptList != null && deptList.Any())
                {
                    // Each row gets a Checked member set to false, so the checkbox binding and the
                    // upload filter can read it. This requires the rows to accept a new dynamic
                    // member.
                    foreach (dynamic item in deptList)
                    {
                        item.Checked = false;
                    }
                }
                this.DeptList = deptList;
                // When the result is null, the count inside the brackets prints empty.
                this.ShowErrorMsg($"成功获取【{DeptList?.Count}】条！", RenneZa.Common.Constant.IconType.Success);
            }
            catch (Exception ex)
            {
                ShowErrorMsg("获取数据失败：" + ex.Message, RenneZa.Common.Constant.IconType.Error);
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

        private async void OnDeleteCommand(object obj)
        {
            // A selected row with a DEPT_NAME is required; otherwise an error is shown and nothing
            // is deleted.
            if (this.DeptInfo == null || this.DeptInfo.DEPT_NAME == null)
            {
                this.ShowErrorMsg("请先选中一条药品目录！", RenneZa.Common.Constant.IconType.Error);
                return;
            }

            try
            {
                Loading?.Show("正在获取药品目录");
                // The IDRS record is removed by a condition string: a DEPT_ID of 0301 gives
                // "DEPT_ID=0301". If this call throws, the local delete below does not run.
                this._IDRSApi.CallDeleteService(IDRSServiceId.base_dept, "DEPT_ID=" + this.DeptInfo.DEPT_ID);

                // The local record is keyed by both hospital and department id from the selected
                // row.
                await ThirdIdrsBaseDeptApi.Delete(this.DeptInfo.HOSPITAL_ID, this.DeptInfo.DEPT_ID);

                this.ShowSuccessMsg("科室数据删除成功！");

                LoadData(this.PageIndex);
            }
            catch (Exception ex)
            {
                ShowErrorMsg("科室数据删除失败：" + ex.Message, RenneZa.Common.Constant.IconType.Error);
            }
            finally
            {
                Loading?.Hide();
            }
        }

        private async void OnEditCommand(object obj)
        {
            try
            {
            }
            finally
            {
                Loading?.Hide();
            }
        }

        /// <summary>
        /// 批量上传
        /// </summary>
        /// <param name="obj"></param>
        private async void OnUploadCommand(Object obj)
        {
            // Checked rows take priority. When none are checked, the single selected DeptInfo row
            // is uploaded instead. When neither exists, an error is shown below.
            List<object> selectedList = this.DeptList?.FindAll((item) =>
            {
                return ((dynamic)item).Checked;
            });

            if (selectedList == null || selectedList.Any() == false)
            {
                if (DeptInfo != null)
                {
                    selectedList = new List<object>();
                    selectedList.Add(this.DeptInfo);
                }
            }

            if (selectedList == null || selectedList.Any() == false)
            {
                this.ShowErrorMsg("并未选中任何一条药品目录！", RenneZa.Common.Constant.IconType.Error);
                return;
            }

            try
            {
                int success = 1;
                string errorResult = "";

                foreach (dynamic item in selectedList)
                {
                    // Each row must also implement IDictionary<string, object>; a row that does
                    // not makes this cast throw, which the outer catch handles.
                    IDictionary<string, object> row = (IDictionary<string, object>)item;

                    try
                    {
                        Dictionary<string, object> record = new Dictionary<string, object>();

                        // Keys are lower-cased for the IDRS post, so DEPT_ID is sent as dept_id.
                        // The Save call below still reads the upper-case keys from the original
                        // row.
                        foreach (KeyValuePair<string, object> data in row)
                        {
                            record[data.Key.ToLower()] = data.Value;
                        }

                        // success starts at 1 and rises only after a row fully succeeds. With four
                        // rows where the second fails, the rows show 1/4, 2/4, 2/4 and 3/4.
                        Loading?.Show(string.Format("正在上传药品目录...[{0}/{1}]", success, selectedList.Count));
                        this._IDRSApi.CallPostService(IDRSServiceId.base_dept, record);

                        // The cast of DATA_TIMESTAMP throws if the value is neither a DateTime nor
                        // null. That failure lands in this row's catch and the loop moves on.
                        await ThirdIdrsBaseDeptApi.Save(new ThirdIdrsBaseDept()
                        {
                            HospitalCode = row["HOSPITAL_ID"]?.ToString(),
                            DeptCode = row["DEPT_ID"]?.ToString(),
                            CreateTime = (DateTime?)row["DATA_TIMESTAMP"],
                        });

                        success++;
                    }
                    catch (Exception ex)
                    {
                        // A failure is appended with its department code and the loop continues,
                        // so one bad row does not stop the rest.
                        errorResult += $"[医保科室编码：{row["DEPT_ID"]}]{ex.Message}\r\n";
                    }

                }

                // Any collected failure produces one modal alert listing all of them; only a run
                // with no failures shows the success message.
                if (string.IsNullOrEmpty(errorResult) == false)
                {
                    WdWinUtils.Alert("部分科室上传失败：" + errorResult, "上传失败");
                }
                else
                {
                    this.ShowSuccessMsg("批量上传药品目录成功！");
                }

                // The list reloads after partial failures too, so rows that were sent successfully
                // lose their checks along with the rest.
                LoadData(this.PageIndex);
            }
            catch (Exception ex)
            {
                ShowErrorMsg("药品目录成功上传失败：" + ex.Message, RenneZa.Common.Constant.IconType.Error);
            }
            finally
            {
                Loading?.Hide();
            }
        }
    }
}
