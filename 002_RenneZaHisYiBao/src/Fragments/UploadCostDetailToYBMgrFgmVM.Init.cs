/*
 * Initializes the insurance cost-detail upload management view model. Init waits for the local HIS
 * cache and sets button visibility by hospital code prefix. It then fills the filter dictionaries
 * behind the page's selectors, creates the per-plugin uploaders and the case-upload and YxDip APIs
 * wired to this view model's callbacks, and finally calls LoadData. The other handler deletes the
 * selected patient audit record after a yes/no prompt and reloads the page for the current
 * Patient. Both methods are async void, so each catches its own exceptions and reports them
 * through ShowErrorMsg.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.His.Common.HisCache;
using RenneZa.His.YiBao.Dip.HljYxDip;
using RenneZa.His.YiBao.Model;
using RenneZa.Common.Constant;
using RenneZa.Api.V2.His.Api.Auto;
using Renneza.Service.Client.Data;
using RenneZa.His.YiBao.Plug.GuiZhou;
using RenneZa.His.YiBao.Plug.HeiLongJiang;
using RenneZa.His.YiBao.Plug.LiaoNing;

namespace RenneZa.His.YiBao.Fragments
{
    using His = RenneZa.His.Common.His;

    /// <summary>
    /// 病历上传-医保管理端视图模型类
    /// </summary>
    public partial class UploadCostDetailToYBMgrFgmVM : ListViewModel<object>, IYbProcessMessage
    {
        #region 方法（构造、加载数据、设置等）

        /// <summary>
        /// Deletes SelectedPatientAudit on the server. It does nothing unless His.IsWeiHuOrg is
        /// true and a record is selected, and the user must answer Yes to the prompt.
        /// </summary>
        private async void LoadDataCompleted_Event(object arg1, object arg2)
        {
            if (!His.IsWeiHuOrg || SelectedPatientAudit == null) return;
            if (WdWinUtils.AskYesNo("确认要删除！", "操作提问") != System.Windows.MessageBoxResult.Yes) return;
            try
            {
                await YbCostDetailUploadAuditAutoApi.Delete(SelectedPatientAudit.Id);
                WdWinUtils.Alert("操作成功", "操作提问");
                // Reloads from Patient so the deleted audit row disappears; this is only reached
                // when Delete did not throw.
                InitPage(Patient);
            }
            catch (Exception ex)
            {

                ShowErrorMsg($"出现异常：{ex.Message}", IconType.Error);
            }
        }
        #endregion

        #region 初始化
        public async void Init()
        {
            try
            {
                // Shows a wait message for the whole initialization; the finally block clears it
                // whether setup succeeds or fails.
                WaitMessage = "请稍后";
                // The maps below are read from the local cache, so they must not be built before
                // it finishes loading.
                await HisLocalCacheUtil.WaitCacheLoaded();
                IsShowSubmitButton = true;
                // Two specific hospital code prefixes hide the submit and print actions, and only
                // the first enables auditing. Other hospitals keep the submit button and the print
                // defaults.
                if (His.his.HospitalCode.StartsWith("411503070000"))
                {
                    IsAuditEnable = true;
                    IsShowSubmitButton = false;
                    IsShowPrintUploadPreview = false;
                    IsShowPrintDownload = false;
                }
                else if (His.his.HospitalCode.StartsWith("231003030000"))
                {
                    IsAuditEnable = false;
                    IsShowSubmitButton = false;
                    IsShowPrintUploadPreview = false;
                    IsShowPrintDownload = false;
                }
                // In these selector maps the empty-string key stands for all, so UpdateStatus = ""
                // starts the filter unfiltered.
                UpdateStatusMap = new Dictionary<object, object>() { { "", "全部" }, { "yes", "已更新" }, {"1","正在上传" }, { "3", "上传成功" }, { "2", "上传失败" }, { "no", "未更新" } };
                UpdateStatus = "";
                TypeMap = new Dictionary<object, object> { { "1", "自动" }, { "no", "手动" } };
                Type = "1";
                UploadAuditTypeMap = new Dictionary<object, object>() { { 0, "全部" }, { 1, "审核通过" }, { 2, "审核拒绝" }, { 3, "审核中" }, { 4, "审核失败" } };
                UserMap = LocalCachedQuery<CachedUser>.New().Query().ToDictionary<CachedUser, object, object>(e => e.Id, e => e.Name);
                OrgSearchKey = "出院诊断";
                DoctorParams = $"{His.his.HospitalCode},CO,,,AT";
                var depts = LocalCachedQuery<CachedDepartment>.New().Where("HospitalCode", His.his.HospitalCode).Query();
                // Prepends an all-departments entry with Id 0 before the dictionary is built.
                // ToDictionary throws on a duplicate key, which would be caught below as an
                // initialization error.
                depts.Insert(0, new CachedDepartment
                {
                    Id = 0,
                    Name = "全部"
                });
                KeShiMap = depts.ToDictionary<CachedDepartment, object, object>(d => d.Id, d => d.Name);
                KeShiId = "";
                ZhuanYuanBeiAnMap = new Dictionary<object, object>() { { "", "全部" }, { "1", "上传成功" }, { "3", "已归档" }, { "2", "拒绝归档" }, {"4","撤销归档" } };
                // The ZhuanYuanBeiAn filter is shown for every hospital except the second prefix
                // above.
                if (!His.his.HospitalCode.StartsWith("231003030000"))
                {
                    ShowZhuanYuanBeiAn = true;
                }
                ZhuanYuanBeiAn = "";
                TimeTypeMap = new Dictionary<string, string>() { { "1", "用药时间" }, { "no", "基础信息更新时间" } };
                TimeType = "1";
                HashSet<string> enableYbIds = new HashSet<string> 
                { 
                    GzOrgYbPlug.ID.ToString(),
                    RaldaVioYbPlug.ID.ToString(),
                    HuaXinYbPlug.ID.ToString(),
                };
                // Keeps only entries whose id matches one of the three enabled plugin IDs. A null
                // cache result becomes an empty list, so CostType falls back to "".
                var types = (HisLocalCacheUtil.HospitalYiBaoDatas() ?? new List<object>()).FindAll(data => enableYbIds.Contains(data.id?.ToString()));

                // Keys are the whole cache objects and values their dynamic name property, so
                // CostTypeMap keys differ from CostType, which holds the id.
                CostTypeMap = types?.ToDictionary<object, object, object>(type => type, type => ((dynamic)type).name);
                CostType = types.Count > 0 ? types[0].id : "";

                // Only doctors with a non-blank SignPic are offered.
                var doctors = HisLocalCacheUtil.LoadDoctorList(His.his.HospitalCode).FindAll(d => !String.IsNullOrWhiteSpace(d.SignPic));

                DoctorMap = doctors.ToDictionary<CachedDoctor, object, object>(d => d.Id, d => d.Name);

                var sexs = HisLocalCacheUtil.LoadBaseDict("xb");

                SexMap = sexs?.ToDictionary<CachedBaseDict, object, object>(d => d.Code, d => d.Name);

                if (!string.IsNullOrEmpty(His.his.HospitalAddress))
                {
                    // The address is split on '#'. For example, "A#B#C" gives HospitalCity "AB",
                    // while a value without '#' leaves HospitalCity unchanged.
                    String[] Address = His.his.HospitalAddress.Split('#');
                    if (Address.Length>1) { HospitalCity = Address[0] + Address[1]; }
                }
                InitAudit();

                // Each uploader receives the same UserMap built above to resolve user ids to
                // names.
                RaldaVioYbCostUpload = new RaldaVioYbCostUpload();
                RaldaVioYbCostUpload.UserMap = UserMap;

                GzOrgYbCostUpload = new GzOrgYbCostUpload();
                GzOrgYbCostUpload.UserMap = UserMap;

                HuaXinYbCostUpload = new HuaXinYbCostUpload();
                HuaXinYbCostUpload.UserMap = UserMap;

                CaseUploadApi = new CaseUploadApi();
                CaseUploadApi.OnCaseUploaded = ReloadAfterError;

                // YxDipApi pulls its upload payload through OnGetYxDipRequestData and reports
                // messages via NotifyError.
                YxDipApi = new YxDipApi(Fragment.ParentFragment);
                YxDipApi.OnGetUploadDataEvent += OnGetYxDipRequestData;
                YxDipApi.OnShowMessageEvent += NotifyError;

                AreaTypeMap = new Dictionary<string, string>() { { "", "全部" }, { "1", "地市内" }, { "2", "省外" }, { "3", "省内地市" }, { "4", "省外医院" } };
                AreaType = "";
                // Data is loaded only after every map and API object above exists.
                LoadData();
            }
            catch (Exception ex)
            {

                ShowErrorMsg($"页面初始化异常：{ex.Message}", IconType.Error);
            }
            finally
            {
                WaitMessage = null;
            }
        }
        #endregion
    }
}
