/*
 * Prepares the drug transfer-order screen: it sets editability and title from the view mode, then
 * fills the lookup dictionaries for dosage forms, units, receiving and sending places and medicine
 * records. These come from the local cache, plus one awaited unit-list call. When a document id is
 * given, the existing order is fetched after the lookups are filled. Any failure is shown as an
 * error message, and the wait message is cleared at the end either way.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using RenneZa.Common;
using RenneZa.Common.Constant;
using RenneZa.Common.Extension;
using RenneZa.Common.Fragments;
using RenneZa.Common.Model;
using RenneZa.Common.Model.View;
using RenneZa.Controls;
using RenneZa.His.Common;
using RenneZa.His.Common.HisCache;
using RenneZa.His.Common.Util;
using RenneZa.His.Models.Db;
using Prism.Commands;
using RenneZa.His.YaoKu.Constant;
using RenneZa.Api.V2.His.Api;

namespace RenneZa.His.YaoKu.Fragments {
    public partial class YaoPinDiaoBoFragment : FragmentList {
        private async void LoadData(string documentId) {
            try {
                Model.ModuleId = MODULE_ID;
                Model.WaitMessage = "正在加载药品调剂-调拨单数据...";
                // Add and Edit make the form editable; Audit and View make it read-only. Every
                // mode except Add appends the document id to the title. Any other mode leaves
                // IsEditable and Title unchanged.
                switch (Model.Mode) {
                    case ViewMode.Add:
                        Model.IsEditable = true;
                        Title = Model.Title = "药品调剂-调拨-新增";
                        break;
                    case ViewMode.Edit:
                        Model.IsEditable = true;
                        Title = Model.Title = "药品调剂-调拨-编辑-" + documentId;
                        break;
                    case ViewMode.Audit:
                        Model.IsEditable = false;
                        Title = Model.Title = "药品调剂-调拨-审核-" + documentId;
                        break;
                    case ViewMode.View:
                        Model.IsEditable = false;
                        Title = Model.Title = "药品调剂-调拨-查看-" + documentId;
                        break;
                }

                Model.Author = RenneZa.His.Common.His.his.UserAccount;
                Model.AuthorName = RenneZa.His.Common.His.his.UserName;
                var dosageBaseDicts = HisLocalCacheUtil.LoadBaseDict("PhysicalDosage");
                // The dosage entries are sorted by Id before the code-to-name map is built. A
                // duplicate Code makes ToDictionary throw, and the catch block reports it as a
                // load failure.
                dosageBaseDicts = new List<CachedBaseDict>(dosageBaseDicts.OrderBy((a) => a.Id));
                Model.Dosages = dosageBaseDicts.ToDictionary(
                  k => (object)k.Code,
                  v => (object)v.Name
                );
                var modle = Model;
                var unitsList = await BaseUnitApi.List(RenneZa.His.Common.His.his.HospitalCode);
                // If the API returns null, Units becomes null rather than an empty map. Unit keys
                // are the numeric Id converted to a string.
                modle.Units = unitsList?.ToDictionary(k => (object)k.Id.ToString(), v => (object)v.Name);
                // Both exported unit columns, the outer unit and the minimum unit, translate
                // through the same unit map.
                Model.KVColumns = new Dictionary<string, IDictionary<Object, Object>> {
                    {"UnitOuterCode",Model.Units},
                    {"UnitOuterCodeMin",Model.Units}
                };//导出用的字典
                var yaoFangDatas = HisLocalCacheUtil.YaoFangDatas(true);
                // Fields are read dynamically, so a cached record without PlaceInnerCode or
                // PlaceName fails at run time. A repeated PlaceInnerCode throws.
                var inPlaces = yaoFangDatas.ToDictionary(k => (object)((dynamic)k).PlaceInnerCode, v => (object)((dynamic)v).PlaceName);//生成源数据
                Model.InPlaces = inPlaces;
                // A single receiving place is preselected (index 0). With zero or several places,
                // -1 leaves nothing selected.
                Model.InPlaceIndex = Model.InPlaces.Count == 1 ? 0 : -1;
                Model.OutPlaces = HisLocalCacheUtil.YaoKuMap(false);
                Model.OutPlaceIndex = -1;
                // The branch field appears only when HospitalType is 2 and the module parameter
                // equals exactly "1". Branches then starts as an empty map with no selection.
                if (RenneZa.His.Common.His.his.HospitalType == 2 && HisModule.HisParam(YaoPinDiaoBoFragment.MODULE_ID, HisSysParam.SYS_PA_100097, "").Equals("1"))   //使用总院医师时，支持所属分院字段（有成本维度的需求）
                {
                    Model.HasSubHospital = true;
                    Model.Branches = new Dictionary<Object, Object>();
                    Model.BranchIndex = -1;
                } else {
                    Model.HasSubHospital = false;
                }
                if (!string.IsNullOrWhiteSpace(documentId)) {
                    Model.WaitMessage = "正在加载药品调剂数据...";
                    await GetObjectAsync(documentId);
                }
                Model.IsEnableDate = true;
                List<object> yaopinInfos;
                yaopinInfos = HisLocalCacheUtil.LoadTableData(HisLocalCacheUtil.YaoPin_Info);
                // Medicine records are keyed by YaoPinOuterCode, and each value is the whole
                // cached record.
                Model.MaterialModes = yaopinInfos.ToDictionary(k => (object)((dynamic)k).YaoPinOuterCode, v => v);
                Model.IsAllowEmptyGys = HisModule.HaveHisParam(YaoPinDiaoBoFragment.MODULE_ID, HisSysParam.SYS_PA_100331, "1", "0");
                Model.HospitalCode = RenneZa.His.Common.His.his.HospitalCode;
                Model.ClearError();
                Focus();
            } catch (Exception ex) {
                Model.ShowMessage(ex, "加载药品调剂-调拨单数据失败", IconType.Error);
            } finally {
                Model.WaitMessage = null;
            }
        }
    }
}
