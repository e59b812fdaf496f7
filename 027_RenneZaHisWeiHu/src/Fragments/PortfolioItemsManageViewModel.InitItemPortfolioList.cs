/*
 * Loads the material bindings configured for one item key from the service and rebuilds
 * BindMaterialDatas as dynamic rows. Each binding's MaterialId is matched against the cached
 * DictYaoPinDatas. On a miss, the local cache is checked, reloaded into DictYaoPinDatas and
 * searched again. Matched rows get a name and a description built from the material's fields and
 * unit names from DictProjectUnitDatas. Failures outside the inner reload are reported through
 * Messager rather than thrown.
 */
using Renneza.Service.Client;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.His.Common.HisCache;
using RenneZa.His.Models.Db;
using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Linq.Expressions;

namespace RenneZa.His.WeiHu.Fragments
{

    public partial class PortfolioItemsManageViewModel : ListViewModel<System.Dynamic.ExpandoObject>
    {

        /// <summary>
        /// Being async void, callers cannot await this or observe its exceptions, so errors are
        /// handled inside.
        /// </summary>
        async void InitItemPortfolioList(string itemKey)
        {
            try
            {

                var result = await ServiceRequestV2.Get(HisServiceId.SERVICE_ID_WEIHU).Arg("itemKey",itemKey).RequestList<GyDictGroupBindMaterial>("api_gy_data/getItemMaterialConfig");

                // The collection is replaced only after the request returns, so a failed request
                // leaves the previous collection in place.
                BindMaterialDatas = new ObservableCollection<dynamic>();
                // A null result is treated as an empty list, leaving an empty collection.
                foreach (GyDictGroupBindMaterial group in (result ?? new List<GyDictGroupBindMaterial>()))
                {
                    var id = group.MaterialId;
                    dynamic materialInfo = DictYaoPinDatas.FirstOrDefault(d => d.id == id);
                    if (materialInfo==null)
                    {
                        try
                        {
                            // Each unmatched id repeats this check and reload. Failures are
                            // ignored, so the row is still added, just without Name and desc.
                            await RenneZa.His.Common.HisCache.HisLocalCacheUtil.CheckDateAndDown(HisLocalCacheUtil.YaoPin_Info);
                            DictYaoPinDatas = RenneZa.His.Common.HisCache.HisLocalCacheUtil.LoadTableData(HisLocalCacheUtil.YaoPin_Info,null,"");
                            materialInfo = DictYaoPinDatas.FirstOrDefault(d => d.id == id);
                        } catch (Exception) { }

                    }
                    dynamic s = new System.Dynamic.ExpandoObject();
                    s.GroupId = group.GroupId;
                    s.id = id;
                    s.Count = group.Count;

                    // Rows with no matching material keep only GroupId, id and Count.
                    if (materialInfo != null)
                    {
                        s.Name = materialInfo.Name;
                        string desc = "";
                        if (!string.IsNullOrEmpty(materialInfo.format))
                        {
                            // Format is appended only when non-empty. For example, format "10ml",
                            // inUnitNumber 2 and a unit named "box" give " #f56b0010ml 事项数量:2box
                            // 执行科室:" plus the execute unit name if one is found.
                            desc += " #f56b00" + materialInfo.format;
                        }

                        desc += " 事项数量:";
                        desc += materialInfo.inUnitNumber;

                        dynamic inUnit = (DictProjectUnitDatas.FirstOrDefault(d =>d !=null &&materialInfo.inUnitName == d.id));
                        if (inUnit != null )
                        {  
                            desc += inUnit.Name;
                        }

                        desc += " 执行科室:";
                        dynamic executeUnit = (DictProjectUnitDatas.FirstOrDefault(d => d != null && materialInfo.executeUnitName == d.id));
                        if (executeUnit != null)
                        {
                            desc += executeUnit.Name;
                        }

                        s.desc = desc;

                    }

                    BindMaterialDatas.Add(s);
                }
            }
            catch (Exception s)
            {
                Messager?.Send(s.Message, IconType.Error);
            }
            
        }

    }



}
