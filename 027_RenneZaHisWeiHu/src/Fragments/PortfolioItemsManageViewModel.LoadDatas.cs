/*
 * Loads the lookup data that the project maintenance view uses to turn stored codes into display
 * text, then starts loading equipment and portfolio items. LoadDatas waits for the local cache,
 * reads most lookup tables and dictionary groups from it, and builds key-to-value dictionaries.
 * LisEquipDatas fills the equipment map from a remote service. LoadBind collects the materials
 * bound to one group key into expando rows.
 */
#pragma warning disable 1573, 1591

using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using RenneZa.Common.Constant;
using RenneZa.Common.Util;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using System.Windows.Forms;
using RenneZa.His.Common.HisCache;
using System.Windows.Controls;
using RenneZa.His.Models.Db;
using Renneza.Service.Client;

namespace RenneZa.His.WeiHu.Fragments
{
    /// <summary>
    /// 项目维护
    /// </summary>
    public partial class PortfolioItemsManageViewModel : ListViewModel<System.Dynamic.ExpandoObject>
    {
        //慢加载  

        async void LoadDatas()
        {

            // The loading indicator is hidden in the finally block, so it closes whether loading
            // succeeds or fails.
            Loading?.Show();
            try
            {
                // The lookups below read the local cache, so they must wait until the cache has
                // finished loading.
                await HisLocalCacheUtil.WaitCacheLoaded(Loading);
               
                // IsBindMaterial is true only when the module parameter equals "0".
                IsBindMaterial = "0".Equals(HisModule.HisParam(ModuleId, HisSysParam.SYS_PA_100164, "", false));

                JieDanDeptMap = HisLocalCacheUtil.LoadTableData(HisLocalCacheUtil.Department).ToDictionary(dept => dept.Key, dept => dept.Value);

                FeiYongTypeDatas = HisLocalCacheUtil.LoadTableData(HisLocalCacheUtil.Fare_Type);
                FeiYongTypeMap = FeiYongTypeDatas.ToDictionary(dept => dept.Key, dept => dept.Value);

                CaiWuTypeMap = HisLocalCacheUtil.LoadTableData(HisLocalCacheUtil.CaiWu_Type).ToDictionary(dept => dept.Key, dept => dept.Value);

                var band = HisLocalCacheUtil.LoadGroupData(HisDictGroupKey.Group_ChaNeiJian);

                // An entry with an empty key and an empty value goes first, so an unset value
                // still has a match. ToDictionary throws if the group already has an empty key,
                // and the catch block then shows the error message.
                dynamic unknown = new System.Dynamic.ExpandoObject();
                unknown.Key = "";
                unknown.Value = "";
                band.Insert(0, unknown);


                JianChaTypeMap = band.ToDictionary(dept => dept.Key, dept => dept.Value);

                var leiXingData = HisLocalCacheUtil.LoadGroupData(HisDictGroupKey.Group_ProLeiXing);
                
                foreach (var item in leiXingData)
                {
                    // Keys from the two groups are prefixed before they are merged into one
                    // dictionary, so equal keys stay distinct. For example, "03" becomes "103"
                    // here and "203" below.
                    item.Key = "1" + item.Key;
                }

                var ziXingData = HisLocalCacheUtil.LoadGroupData(HisDictGroupKey.Group_PrpProperty);

                foreach (var item in ziXingData)
                {
                    item.Key = "2" + item.Key;
                }

                var keyNameMap = new List<dynamic>();

                keyNameMap.AddRange(leiXingData);
                keyNameMap.AddRange(ziXingData);

                CheckItemDatas = keyNameMap.ToList().ToDictionary(dict => dict.Key, dict => dict.Value);

                TrueFalseMap = HisLocalCacheUtil.LoadGroupData(HisDictGroupKey.Group_BoolVal).ToDictionary(dept => dept.Key, dept => dept.Value);

                //诊疗项目数据
                var zhenLiaoOriginDatas = HisLocalCacheUtil.LoadTableData(HisLocalCacheUtil.Project_Info);
                // Only project rows whose Project_Type is "01" are kept as the treatment-item
                // list.
                ZhenLiaoDatas = zhenLiaoOriginDatas.FindAll(item => item.Project_Type == "01");

                DictYaoPinDatas = HisLocalCacheUtil.LoadTableData(HisLocalCacheUtil.YaoPin_Info);
                DictProjectUnitDatas = HisLocalCacheUtil.LoadTableData(HisLocalCacheUtil.Project_Unit);

                // This async void call is not awaited. It runs alongside LoadPortfolioItem, which
                // may start before LisEquipmentsMap is set. Its errors are handled inside the
                // method, not by the catch below.
                LisEquipDatas();

                LoadPortfolioItem();
            }
            catch
            {
                Messager?.Send("加载数据出错", IconType.Error);
            }
            finally
            {
                Loading?.Hide();
            }
        }

        /// <summary>
        /// 获取所有设备数据
        /// </summary>
        private async void LisEquipDatas()
        {
            try
            {
                List<BaseLisEquipment> equip = await ServiceRequestV2.Get(ServiceModuleArg.SERVICE_MODULE_CallingSystem).RequestList<BaseLisEquipment>(ServiceModuleArg.BASELISEQUIP_SELECT);
                // An empty Id and Name are inserted first, so blank equipment values map to an
                // empty name.
                equip.Insert(0, new BaseLisEquipment() { Id = "", Name = "" });
                LisEquipmentsMap = equip.ToDictionary(dept => (object)dept.Id, dept => (object)dept.Name);
            }
            catch (Exception)
            {
                Messager?.Send("加载数据出错", IconType.Error);
            }

        }


        /// <summary>
        /// 获取项目绑定的物资
        /// </summary>
        private async void LoadBind(string itemKey)
        {
            List<dynamic> ye = new List<dynamic>();
            List<GyDictGroupBindMaterial> dictGroupBindMaterials = await HttpUtil.GetResultsList<GyDictGroupBindMaterial>(ServiceModuleArg.GYDICTGROUPBINDMATERIAL_SELECT, new
            {
                Group_Key = itemKey
            });
            dynamic expando;
            foreach (var item in dictGroupBindMaterials)
            {
                // Each bound material needs a separate request, one after another.
                int bg = await HttpUtil.GetResults<int>(ServiceModuleArg.MATERIALITEMINFO_SELECT, new
                {
                    Item_Id = item.Item_Id
                });
                // Only materials for which this request returns 0 become rows; all others are
                // skipped.
                if (bg == 0)
                {

                    expando = new System.Dynamic.ExpandoObject();
                    expando.Mater_Id = item.Item_Id;
                    expando.Item_Name = item.Item_Name;
                    expando.Item_Spec = item.Item_Spec;
                    expando.Over_Rate = item.Over_Rate;
                    // Builds a VALUES clause with the id, name, over rate and spec quoted.
                    // Rela_Num is unquoted, and four empty strings follow.
                    expando.info = "VALUES('" + item.Item_Id + "','" + item.Item_Name + "'," + item.Rela_Num + ",'" + item.Over_Rate + "','" + item.Item_Spec + "','','','','')";

                    ye.Add(expando);
                    continue;
                }

            }
        }
    }
}

#pragma warning restore 1573, 1591
