/*
 * Prepares the drug stock-in fragment's view model before the user works with it. It first sets
 * the title and editability for the current view mode and records the current user as author. It
 * then fills lookup dictionaries for units, dosages, places and ways from an API call and the
 * local cache. If a document id is given, it awaits Init to load that document, and afterwards
 * builds the material map and request-parameter strings. Any failure is shown as an error message,
 * and the wait message is cleared in every case.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RenneZa.Api.V2.His.Api;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.His.Common.HisCache;
using RenneZa.Common.Constant;
using RenneZa.Common.Extension;
using RenneZa.His.YaoKu.Constant;

namespace RenneZa.His.YaoKu.Fragments
{
    /// <summary>
    /// YaoPinRuKuFragment.xaml 的交互逻辑
    /// </summary>
    public partial class YaoPinRuKuFragment : FragmentList
    {
        /// <summary>
        /// Because the method is async void, callers cannot await it, so the model may still be
        /// loading after the call returns; exceptions are handled by the try below.
        /// </summary>
        private async void InitModel(string documentId)
        {
            try
            {
                Model.ModuleId = MODULE_ID;
                Model.WaitMessage = "药品信心加载中";
                Model.IsUseSoldevex = SysConstant.IsUseAliSoldevex;
                if (string.Equals(HisModule.HisParam(MODULE_ID, RenneZa.His.Common.HisSysParam.SYS_PA_100050), "1") && string.Equals(HisModule.HisParam(MODULE_ID, RenneZa.His.Common.HisSysParam.SYS_PA_100050), "1"))
                {
                    // numberprice becomes 4 only when the parameter equals "1"; otherwise it keeps
                    // its current value.
                    numberprice = 4;
                }                
                // A mode outside these four cases leaves IsEditable and Title unchanged.
                switch (Model.Mode)
                {
					case ViewMode.Add:
						Model.IsEditable = true;
                        this.Title = Model.Title = "药品入库";
						break;
					case ViewMode.Edit:
						Model.IsEditable = true;
                        this.Title = Model.Title = "修改药品入库_" + documentId;
						break;
					case ViewMode.Audit:
						Model.IsEditable = false;
                        this.Title = Model.Title = "药品入库审核_" + documentId;
						break;
					case ViewMode.View:
						Model.IsEditable = false;
                        this.Title = Model.Title = "查看药品入库_" + documentId;
						break;
				}
                Model.Author = His.Common.His.his.UserAccount;
                Model.AuthorName = His.Common.His.his.UserName;
                Model.IsEnableDrugAddition = string.Equals(RenneZa.His.Common.HisModule.HisParam(MODULE_ID, RenneZa.His.Common.HisSysParam.SYS_PA_100081), "1");
                var units = await BaseUnitApi.List(His.Common.His.his.HospitalCode);
                // If the API returns null, Units stays null; duplicate Ids make ToDictionary throw
                // into the catch below.
                Model.Units = units?.ToDictionary(model => (object)model.Id, model => (object)model.Name);
                // Both columns share the same unit dictionary instance.
                Model.KVColumns = new Dictionary<string, System.Collections.Generic.IDictionary<object, object>>
                {
                    ["CompanyIndex"] = Model.Units,
                    ["TradeUnitSiID"] = Model.Units,
                };
                var dosages = HisLocalCacheUtil.LoadBaseDict("1").OrderBy(model => model.PyCode);
                Model.Dosages = dosages.ToDictionary(model => (object)model.Code, model => (object)model.Name);
                Model.Places = HisLocalCacheUtil.YaoKuMap();
                // A single place is preselected; -1 means nothing is selected.
                Model.PlaceIndex = Model.Places.Count == 1 ? 0 : -1;
                var ways = HisLocalCacheUtil.LoadBaseDict("D21944");
				// For a null documentId, IndexOf is skipped and null > -1 is false, so the
				// filtered branch runs.
				if (documentId?.IndexOf("YJBH") > -1)
				{
                    Model.Waies = ways?.ToDictionary(model => (object)model.Code, model => (object)model.Name);
					Model.IsEnableWay = false;
				}
				else
				{
                    // Codes ending in "D" are always dropped here, and codes ending in "H" are
                    // also dropped in Add mode.
                    ways = ways?.Where(model => !model.Code.EndsWith("D")).ToList();
					if (Model.Mode == RenneZa.His.YaoKu.Constant.ViewMode.Add)
					{
                        ways = ways?.Where(model => !model.Code.EndsWith("H")).ToList();
					}
                    Model.Waies = ways?.ToDictionary(model => (object)model.Code, model => (object)model.Name);
					Model.IsEnableWay = true;
				}
                // If Waies is null, the comparison is false and the index is -1.
                Model.WayIndex = Model.Waies?.Count == 1 ? 0 : -1;
                Model.IsEnableDate = true;
                // Init is awaited only after every lookup above has been filled.
                if (!string.IsNullOrWhiteSpace(documentId))
                {
                    Model.WaitMessage = "医院信息加载中";
                    await Init(documentId);
                }                
                var materialModes = HisLocalCacheUtil.LoadTableData(HisLocalCacheUtil.YaoPin_Info);
                // Keys are PkPm values, so a duplicate key throws.
                Model.MaterialModes = materialModes.ToDictionary(model => model.PkPm, model => model.Zuzhuang);
                Model.ProdoctorRequestParam = His.Common.His.his.HospitalCode + "-PRODUCTOR";
                Model.RuKuRequestParam = HisUtils.GetYbCode() + "-INPUT-" + His.Common.His.his.HospitalCode + "-DOCUMENT";
                Model.ClearError();
                Focus();
			}
            catch (Exception ex)
            {
                // Every exception from the steps above ends up here, including duplicate-key
                // failures.
                Model.ShowMessage(ex,"药品入库模块",RenneZa.Common.Constant.IconType.Error);
			}
            finally
            {
                // Clearing this in finally removes the wait message on both success and failure.
                Model.WaitMessage = null;
            }
        }
    }
}
