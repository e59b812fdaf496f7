/*
 * Prepares the case-upload query screen: it waits for the local HIS cache, fills the dropdown maps
 * from fixed tables and from cached departments, doctors, insurance types and the SEX dictionary,
 * and picks default selections. It then creates the DIP and case-upload API objects, routes the
 * upload callback to ShowLoadFailure, loads the default values and makes the first LoadData call.
 * OnLoad is async void, so callers cannot await it. Any exception is caught here and shown as a
 * message.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using RenneZa.Common.Fragments;
using RenneZa.His.Common.HisCache;
using Renneza.Service.Client.Data;
using System.Linq;
using RenneZa.Common;
using RenneZa.Common.Interfaces;
using RenneZa.His.Common;
using Renneza.Service.Client;
using RenneZa.His.YiBao.Model;
using RenneZa.Common.Constant;
using RenneZa.Common.Util;
using ICSharpCode.SharpZipLib.Zip;
using RenneZa.His.YiBao.Fragments;

namespace RenneZa.His.YiBao.Plug.GuiZhou.Fragments.Case
{
    public partial class UploadCaseHomeToYBMgrFgmVM : ListViewModel<object>
    {
        /// <summary>
        /// 加载默认数据到查询表单
        /// </summary>
        public async void OnLoad()
        {
            try
            {
                this.WaitMessage = "初始化数据....";
                // The maps below are read from the local cache, so they are built only after this
                // wait completes.
                await HisLocalCacheUtil.WaitCacheLoaded(null);
                // The mixed keys (empty string, "1", "2" and text labels) are the values that
                // UpdateStatus can hold.
                this.UpdateStatusMap = new Dictionary<object, object>
                {
                    {"","全部"},
                    {"待上传","待上传"},
                    {"1","待审核"},
                    {"已通知","已通知"},
                    {"2","上传成功"},
                    {"上传失败","上传失败"}
                };
                //仅上传界面使用
                this.UpdateStatusMapShow = new Dictionary<object, object>
                {
                    {"待上传","待上传"},
                    {"1","待审核"},
                    {"已通知","已通知"},
                    {"2","上传成功"},
                    {"上传失败","上传失败"}
                };
                // Selects the "全部" entry, whose key is the empty string.
                this.UpdateStatus = "";
                this.TypeMap = new Dictionary<object, object> 
                {
                    { "1", "门诊病历" },
                    { "2", "住院病案" },
                };
                this.Type = "1";
                this.TimeTypeMap = new Dictionary<string, string>
                {
                    { "1", "就诊时间" },
                    { "2", "上传时间" },
                };
                this.TimeType = "1";
                // Names are the keys, so a name shared by two doctors
                // appears only once.
                this.UserMap = HisLocalCacheUtil.LoadDoctorList(RenneZa.His.Common.His.his.HospitalCode).Select(m => m.Name).Distinct().ToDictionary(n => n, n => n);
                this.OrgSearchKey = "他院住院病人";
                // Built as the hospital code plus "|2", so code "H01" gives "H01|2".
                this.DoctorParams = RenneZa.His.Common.His.his.HospitalCode + "|2";
                var depts = LocalCachedQuery<CachedDepartment>
                    .New()
                    .Where("HospitalCode", RenneZa.His.Common.His.his.HospitalCode)
                    .Query();
                // Inserted before building the map, so a cached department that also has Id 0
                // makes ToDictionary throw on the duplicate key, which ends in the catch below.
                depts.Insert(0, new CachedDepartment { Id = 0, Name = "全部" });
                this.KeShiMap = depts.ToDictionary(d => d.Id as object, d => d.Name as object);
                this.DepartmentId = "";
                var yibaotypes = HisLocalCacheUtil.HospitalYiBaoDatas();
                // A null result from the cache leaves CostTypeMap null rather than empty; SexMap
                // below works the same way.
                this.CostTypeMap = yibaotypes?.ToDictionary(d => d, d => d);
                var doctors = HisLocalCacheUtil.LoadDoctorList(RenneZa.His.Common.His.his.HospitalCode).FindAll(m => m.IsDoctor == 1);
                // Only entries with IsDoctor == 1 are kept; unlike UserMap, this map is keyed by
                // Id.
                this.DoctorMap = doctors.ToDictionary(d => d.Id as object, d => d.Name as object);
                var sexs = HisLocalCacheUtil.LoadBaseDict("SEX");
                this.SexMap = sexs?.ToDictionary(d => d.Code as object, d => d.Name as object);
                this.ChuYuanCaseUpdateStatus = "";
                //业务管理 , 这样的参数传输就比较好了
                var ids = new List<int> {GzWelriRenYbPlug.ID};
                Application.Current.Dispatcher.Invoke(() =>
                {
                });
                this.WnDipApi = WnDipApiProxy.New(this.Fragment);

                this.CaseUploadApi = new CaseUploadApi();
                // Upload results from CaseUploadApi are reported through this view model's
                // ShowLoadFailure.
                this.CaseUploadApi.OnCaseUploaded = this.ShowLoadFailure;
                //默认值
                DefaultValues = UploadCostSettingsFgmVM.GetDefaultValues() ?? new Dictionary<string, object>();
                // Runs last, after every map and default above is set.
                this.LoadData(0);
            }
            catch (Exception ex)
            {
                ShowErrorMsg("加载数据失败," + ex.Message);
            }
            finally
            {
                // Clears the wait message after both success and failure.
                this.WaitMessage = null;
            }
        }
    }
}
