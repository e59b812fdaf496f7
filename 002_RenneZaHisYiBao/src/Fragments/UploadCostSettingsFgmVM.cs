/*
 * Backs a modal dialog that edits a JSON settings object stored in one system parameter, plus the
 * lookup tables its fields choose from. Init fills five code-to-name maps from the local base
 * dictionary cache, then waits for the cache to finish loading before it filters charge items. It
 * then parses the saved parameter, or the built-in default, into SettingsInfo. SaveCommand writes
 * SettingsInfo back through the parameter API and refreshes the in-memory parameter cache.
 * Separately, the static GetDefaultValues reads the same parameter for callers outside the dialog.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Newtonsoft.Json;
using RenneZa.Common.Command;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.His.Common.HisCache;
using RenneZa.His.Common;
using RenneZa.His.Models.Db;
using RenneZa.Api.V2.His.Api;

namespace RenneZa.His.YiBao.Fragments {
    public class UploadCostSettingsFgmVM : ModalViewModel {
        /// <summary>
        /// Used when the stored parameter is empty, and again when the user chooses to restore
        /// defaults after a parse error. GetDefaultValues compares its MIN_DATE literal with the
        /// one written here, so changing one without the other makes GetDefaultValues return null.
        /// </summary>
        private static readonly String _DEFAULT_CONFIG_JSON = "{\"MIN_DATE\":\"2021-12-01\",\"MAX_DATE\":\"2023-12-01\",\"MAX_COUNT\":5,\"DIAGNOSE_MODE\":\"CURRENT\",\"INPATIENT_COST_CATEGORY\":\"全部\",\"OUTPATIENT_COST_CATEGORY\":\"全部\",\"COST_ITEM_CATEGORY\":\"全部\",\"INPATIENT_CATEGORIES\":\"2,3\"}";
        private UploadCostSettingsFgm fragment;
        public UploadCostSettingsFgm Fragment {
            get {
                return this.fragment;
            }
            internal set {
                this.fragment = value;
            }
        }
        /// <summary>
        /// The command is built here, not lazily, so the binding sees it as soon as the dialog is
        /// created.
        /// </summary>
        public UploadCostSettingsFgmVM() {
            base.Title = "[C]设置费用分类统计别名";
            this.SaveCommand = new ActionCommand(new Action<Object>(this.OnSaveCommand), 500L, null);
        }
        /// <summary>
        /// Holds an ExpandoObject, so fields are added or read by name without a fixed type, and
        /// serializing it on save writes back every key it holds, including ones the dialog never
        /// shows.
        /// </summary>
        public dynamic SettingsInfo {
            get {
                return this.GetValue("SettingsInfo");
            }
            set {
                this.SetValue(value, "SettingsInfo");
            }
        }
        public Dictionary<Object, Object> HI_PAYMTDMap {
            get {
                return (Dictionary<Object, Object>)this.GetValue("HI_PAYMTDMap");
            }
            set {
                this.SetValue(value, "HI_PAYMTDMap");
            }
        }
        public Dictionary<Object, Object> IPT_MED_TYPEMap {
            get {
                return (Dictionary<Object, Object>)this.GetValue("IPT_MED_TYPEMap");
            }
            set {
                this.SetValue(value, "IPT_MED_TYPEMap");
            }
        }
        public Dictionary<Object, Object> NWB_ADM_TYPEMap {
            get {
                return (Dictionary<Object, Object>)this.GetValue("NWB_ADM_TYPEMap");
            }
            set {
                this.SetValue(value, "NWB_ADM_TYPEMap");
            }
        }
        public Dictionary<Object, Object> BLD_CATMap {
            get {
                return (Dictionary<Object, Object>)this.GetValue("BLD_CATMap");
            }
            set {
                this.SetValue(value, "BLD_CATMap");
            }
        }
        public ICommand SaveCommand {
            get {
                return (ICommand)this.GetValue("SaveCommand");
            }
            set {
                this.SetValue(value, "SaveCommand");
            }
        }
        public Dictionary<Object, Object> SP_PSN_TYPEMap {
            get {
                return (Dictionary<Object, Object>)this.GetValue("SP_PSN_TYPEMap");
            }
            set {
                this.SetValue(value, "SP_PSN_TYPEMap");
            }
        }
        public List<Object> HuLiCostItems {
            get {
                return (List<Object>)this.GetValue("HuLiCostItems");
            }
            set {
                this.SetValue(value, "HuLiCostItems");
            }
        }
        /// <summary>
        /// Each lookup map gets an entry with an empty Id at index 0, so a selector bound to it can
        /// show the unset choice. ToDictionary throws if a cached dictionary already contains an
        /// empty or duplicate Id.
        /// </summary>
        public async void Init() {
            List<CachedBaseDict> baseDicts = HisLocalCacheUtil.LoadBaseDict("HIS30006");
            baseDicts.Insert(0, new CachedBaseDict {
                Id = "",
                Name = "(未设置)"
            });
            this.HI_PAYMTDMap = baseDicts.ToDictionary((CachedBaseDict k) => (Object)k.Id, (CachedBaseDict v) => (Object)v.Name);
            baseDicts = HisLocalCacheUtil.LoadBaseDict("HIS30005");
            baseDicts.Insert(0, new CachedBaseDict {
                Id = "",
                Name = "(未设置)"
            });
            this.IPT_MED_TYPEMap = baseDicts.ToDictionary((CachedBaseDict k) => (Object)k.Id, (CachedBaseDict v) => (Object)v.Name);
            baseDicts = HisLocalCacheUtil.LoadBaseDict("NWB600022");
            baseDicts.Insert(0, new CachedBaseDict {
                Id = "",
                Name = "(未设置)"
            });
            this.NWB_ADM_TYPEMap = baseDicts.ToDictionary((CachedBaseDict k) => (Object)k.Id, (CachedBaseDict v) => (Object)v.Name);
            baseDicts = HisLocalCacheUtil.LoadBaseDict("GB2491");
            baseDicts.Insert(0, new CachedBaseDict {
                Id = "",
                Name = "(未设置)"
            });
            this.BLD_CATMap = baseDicts.ToDictionary((CachedBaseDict k) => (Object)k.Id, (CachedBaseDict v) => (Object)v.Name);
            baseDicts = HisLocalCacheUtil.LoadBaseDict("HIS30016");
            baseDicts.Insert(0, new CachedBaseDict {
                Id = "",
                Name = "(未设置)"
            });
            this.SP_PSN_TYPEMap = baseDicts.ToDictionary((CachedBaseDict k) => (Object)k.Id, (CachedBaseDict v) => (Object)v.Name);
            // Charge items come from a cache that may still be loading, so this await must stay
            // before the YiZhuDatas call.
            await HisLocalCacheUtil.WaitCacheLoaded(this.Loading);
            List<Object> chargeItems = HisLocalCacheUtil.YiZhuDatas("HIS10002");
            // Keeps only items whose ItemType is one of the two charge-item codes. If the cache
            // returns no list, the property is null rather than empty.
            this.HuLiCostItems = ((chargeItems != null) ? chargeItems.FindAll((Object a) => (Boolean)("CHRG_ITEM_CODG".Equals(((dynamic)a).ItemType) || "CHRG_ITEM".Equals(((dynamic)a).ItemType))) : null);
            // Reads the same parameter that OnSaveCommand writes, through the module-scoped
            // lookup.
            String settingsJson = HisModule.HisParam(this.ModuleId, HisSysParam.SYS_PA_100231, "", false);
            if (String.IsNullOrEmpty(settingsJson)) {
                settingsJson = UploadCostSettingsFgmVM._DEFAULT_CONFIG_JSON;
            }
            try {
                this.SettingsInfo = JsonConvert.DeserializeObject<ExpandoObject>(settingsJson);
            } catch (Exception ex) {
                // Answering anything but Yes rethrows. Because Init is async void, the exception
                // goes to the caller's synchronization context, not to a caller that could catch
                // it.
                if (MessageBoxResult.Yes != WdWinUtils.AskYesNo("配置参数项解析出错-" + ex.Message + "！\n是否需要恢复默认配置？", "确认")) {
                    throw;
                }
                this.SettingsInfo = JsonConvert.DeserializeObject<ExpandoObject>(UploadCostSettingsFgmVM._DEFAULT_CONFIG_JSON);
            }
            // DeserializeObject can return null, for example when the stored text is the JSON
            // literal null. An empty ExpandoObject keeps the bindings and the save path working.
            if (this.SettingsInfo == null) {
                this.SettingsInfo = new ExpandoObject();
            }
        }
        /// <summary>
        /// The null guard blocks saving when Init has not set SettingsInfo. Any failure in
        /// serializing, saving or refreshing the cache is shown as an error, and CommandSubmit is
        /// then not run.
        /// </summary>
        private async void OnSaveCommand(Object obj) {
            if (this.SettingsInfo == null) {
                base.ShowErrorMsg("配置参数为空，无法保存！", IconType.Error);
            } else {
                try {
                    dynamic json = JsonConvert.SerializeObject(this.SettingsInfo);
                    // The record is saved under the same parameter Id that Init and
                    // GetDefaultValues read, scoped to the current hospital code.
                    await GyParameterApi.Save(new GyParameter {
                        Id = HisSysParam.SYS_PA_100231,
                        HospitalCode = Common.His.his.HospitalCode,
                        SysName = "医保适配",
                        SysValue = (String)json,
                        SysExplain = "门诊统筹上传费用分类统计设置参数"
                    });
                    // Updates the in-memory parameter cache so later HisParam reads see the new
                    // value without a reload.
                    Common.His.his.SysParam[HisSysParam.SYS_PA_100231.ToString()] = json;
                    WdWinUtils.Alert("保存成功", "提示");
                    // Runs only after the save succeeds, so the dialog is only submitted with
                    // settings that were actually stored.
                    ICommand commandSubmit = base.CommandSubmit;
                    if (commandSubmit != null) {
                        commandSubmit.Execute(null);
                    }
                } catch (Exception ex) {
                    base.ShowErrorMsg("保存参数项时报错-" + ex.Message, IconType.Error);
                }
            }
        }
        /// <summary>
        /// Opens the cost-upload settings dialog before a cost print (the cost builders read the saved
        /// settings through GetDefaultValues); returns when the dialog closes.
        /// </summary>
        public static System.Threading.Tasks.Task ShowUp(RenneZa.His.YiBao.Model.YBContext context, Object patient, Boolean isPreview) {
            UploadCostSettingsFgm fragment = new UploadCostSettingsFgm();
            new FragmentDialogWindow(fragment).ShowDialog();
            return System.Threading.Tasks.Task.CompletedTask;
        }
        /// <summary>
        /// Returns null when the parameter is empty, when it cannot be parsed, or when MIN_DATE is
        /// missing or differs from the expected literal. Otherwise it returns the remaining keys,
        /// such as DIAGNOSE_MODE and the cost category entries, as a string-keyed dictionary.
        /// </summary>
        public static Dictionary<String, Object> GetDefaultValues() {
            try {
                String settingsJson = HisModule.HisParam(UploadCostSettingsFgm.MODULE_ID, HisSysParam.SYS_PA_100231, "", false);
                if (String.IsNullOrEmpty(settingsJson)) {
                    return null;
                }
                Dictionary<String, Object> settings = JsonConvert.DeserializeObject<Dictionary<String, Object>>(settingsJson);
                // The ?. handles a MIN_DATE key with a null value, which then fails the comparison
                // instead of throwing.
                if (!settings.ContainsKey("MIN_DATE") || !"2021-12-01".Equals(settings["MIN_DATE"]?.ToString())) {
                    return null;
                }
                // Date range, count and inpatient category keys are removed, so callers only
                // receive the remaining keys. Remove ignores keys that are absent.
                settings.Remove("MIN_DATE");
                settings.Remove("MAX_DATE");
                settings.Remove("MAX_COUNT");
                settings.Remove("INPATIENT_CATEGORIES");
                settings.Remove("MIN_DATE");
                return settings;
            } catch (Exception) {
                return null;
            }
        }
    }
}
