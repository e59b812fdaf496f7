/*
 * Prepares the view model of a requisition document before it is shown. The view mode sets whether
 * the form can be edited and what its title says. Lookup dictionaries are filled from the local
 * cache and from a unit API. Branch selection is set up, and any existing document is loaded.
 * Errors become a message, and the wait message is always cleared at the end.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using RenneZa.Common.Constant;
using RenneZa.Common.Extension;
using RenneZa.Common.Fragments;
using RenneZa.Common.Model.View;
using RenneZa.His.Common;
using RenneZa.His.Common.HisCache;
using RenneZa.His.YaoKu.Constant;
using RenneZa.Api.V2.His.Api;
using RenneZa.His.Models.Db;

namespace RenneZa.His.YaoKu.Fragments

{
    /// <summary>
    /// 药房申领单
    /// </summary>
    public partial class YaoFangShenLingFragment : FragmentList
    {
 
        /// <summary>
        /// Runs as async void, so callers cannot await it. Exceptions are caught inside, and
        /// Model.Mode must already be set before it runs.
        /// </summary>
        private async void Init(string documentId)
        {
            try
            {
                Model.ModuleId = MODULE_ID;
                Model.WaitMessage = "正在初始化单据状态...";
                // If the mode matches none of the four cases, IsEditable and the title keep their
                // previous values.
                switch (Model.Mode)
                {
                    case ViewMode.Add:
                        Model.IsEditable = true;
                        this.Title = Model.Title = "新建药房申领单";
                        break;
                    case ViewMode.Edit:
                        Model.IsEditable = true;
                        this.Title = Model.Title = "编辑药房申领单:" + documentId;
                        break;
                    case ViewMode.Audit:
                        Model.IsEditable = false;
                        this.Title = Model.Title = "审核药房申领单:" + documentId;
                        break;
                    case ViewMode.View:
                        Model.IsEditable = false;
                        this.Title = Model.Title = "查看药房申领单:" + documentId;
                        break;
                }

                Model.Author = RenneZa.His.Common.His.his.UserAccount;
                Model.AuthorName = RenneZa.His.Common.His.his.UserName;

                //药品剂型
                var dosages = HisLocalCacheUtil.LoadBaseDict("YaoPin_Info_DosageType");
                // The list is ordered by name first, so the dictionary built next is filled in
                // name order; a duplicate code makes ToDictionary throw into the catch below.
                dosages=new List<CachedBaseDict>(dosages.OrderBy(it=>it.Name));
                Model.Dosages = dosages.ToDictionary(it => (object)it.Code, it => (object)it.Name);
             
                //批量设置药品单位
                Model.Units = (await BaseUnitApi.List(RenneZa.His.Common.His.his.HospitalCode))?.ToDictionary(it => (object)it.Id.ToString(), it => (object)it.Name);
                
                // Both columns point to the same Units dictionary instance.
                Model.KVColumns = new Dictionary<string, IDictionary<object, object>>()
                {
                    {"Tallies", Model.Units},
                    {"Packages", Model.Units}
                };

                //药库全部药库 用于数据对比
                var places= HisLocalCacheUtil.YaoFangDatas(true, true);
                Model.AllPlaces = places.ToDictionary(it => (object)HisUtils.GetTableString(it, "Code"), it => (object)HisUtils.GetTableString(it, "Name", "Places", "Code"));
                
                //药库数据
                var yaokuMap = HisLocalCacheUtil.YaoKuMap();
                Model.OutPlaces = yaokuMap; //药库
                // An index of -1 means nothing is selected yet.
                Model.OutPlaceIndex = -1;
                Model.InPlaces = HisLocalCacheUtil.YaoFangDatas(true).ToDictionary(it => (object)HisUtils.GetTableString(it, "Code"), it => (object)HisUtils.GetTableString(it, "Name", "Places", "Code")); //药房
                // With exactly one configured place, index 0 is selected; with zero or several
                // places it stays -1.
                Model.InPlaceIndex = Model.InPlaces.Count == 1 ? 0 : -1; //如果配置的药房只有一个 直接选中

                var ts = HisLocalCacheUtil.LoadTableData(HisLocalCacheUtil.YaoPin_Info);
                Model.MaterialModes=ts.ToDictionary(t=>(object)HisUtils.GetTableString(t,"Code"),t=>(object)(HisUtils.GetTableString(t, "Name","Materialss","Code")));
                
                //是否有子院区
                if (RenneZa.His.Common.His.his.HospitalType == 2 && HisModule.HisParam(MODULE_ID, HisSysParam.SYS_PA_100097).Equals("是"))
                {
                    Model.HasSubHospital = true;
                    Model.Branches = new Dictionary<object, object>();
                    Model.BranchIndex = -1;
                }
                else
                {
                    Model.HasSubHospital = false;
                }

                if (!string.IsNullOrWhiteSpace(documentId))
                {
                    Model.WaitMessage = "单据状态加载成功...";
                    // Loaded only after every lookup dictionary has been filled, so those
                    // dictionaries are populated by the time the document is read.
                    await GetYkTransferRecModel(documentId);
                }

                // The alert shows only for a new document when the cache holds no out-places;
                // existing documents still open.
                if(string.IsNullOrWhiteSpace(documentId) && yaokuMap.Count == 0)
                {
                    // 药库不存在时
                    WdWinUtils.Alert("没有可用药库,不能申领药品!\n可能应为药库被删除或药库账户不能使用导致的错误", "申领出错啦!");
                }

                Model.IsAllowEmptyGys = HisModule.HaveHisParam(MODULE_ID, HisSysParam.SYS_PA_100331, "是", "启用");
                Model.HospitalCode = RenneZa.His.Common.His.his.HospitalCode;
                // Clears any errors left over from the steps above.
                Model.ClearError();
                this.Focus();
            }
            catch (Exception e)
            {
                Model.ShowMessage(e, "初始化出错了!", IconType.Error);
            }
            finally
            {
                // Runs on both success and failure, so the wait message is always cleared.
                Model.WaitMessage = null;
            }
        }

    }
}
