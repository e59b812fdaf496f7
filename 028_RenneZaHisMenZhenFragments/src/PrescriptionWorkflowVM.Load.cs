/*
 * Fills the prescription workflow view model with its lookup lists and defaults, and loads drug
 * details for a selected record. Load waits for the local HIS cache, then reads insurance types,
 * sexes, departments, doctors, illnesses, usage ways and frequencies into bindable properties.
 * LoadRetailDetailInfos queries the prescription service and replaces DrugDetailList with the
 * result. Both methods show the Loading indicator first and hide it in finally.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using RenneZa.Common.Fragments;
using RenneZa.Common;
using System.Collections.ObjectModel;
using RenneZa.His.MenZhen.Util;
using RenneZa.His.Models.Db;
using RenneZa.His.Common;
using Renneza.Service.Client;
using Newtonsoft.Json;
using RenneZa.His.Common.HisCache;
using RenneZa.His.Common.Helper;
using RenneZa.Common.Constant;
using RenneZa.His.Models;
using RenneZa.Controls;

namespace RenneZa.His.MenZhen.Fragments
{
    public partial class PrescriptionWorkflowVM : ListViewModel<object>
    {
        /// <summary>
        /// 数据加载
        /// </summary>
        public async void Load()
        {
            try
            {
                Loading?.Show();
                // Waiting here means every cache read below runs only after the cache has finished
                // loading.
                await HisLocalCacheUtil.WaitCacheLoaded(Loading);

                #region 医保类型
                var binRenFenLei = HisLocalCacheUtil.HospitalYiBaoDatas();
                // Each entry maps to itself. If the cache returns null, BingRenType becomes null,
                // and a duplicate entry makes ToDictionary throw, which lands in the catch below.
                BingRenType = binRenFenLei?.FindAll(x => true).ToDictionary(x => x, x => x);
                BingRenTypeIndex = 0;
                #endregion
                #region 性别
                var xingBieDatas = HisLocalCacheUtil.LoadTableData("GY_GGTJ", new Dictionary<string, object>()
                {
                    { "tjlb", 1121 },
                }, "xingbie");
                // There is no null check here, so a null result or a duplicate value throws and
                // skips the remaining setup.
                XingBie = xingBieDatas.ToDictionary(x => x, x => x);
                #endregion
                #region 科室
                //科室下拉选项绑定
                _allDeptList = LocalCachedQuery<CachedDepartment>.New()
                    .Where("HospitalCode", RenneZa.His.Common.His.his.HospitalCode).Query();
                //所属科室
                KaiDanKeShiDatas = HisLocalCacheUtil.DepartmentDatas(true);
                // The true and false arguments fetch two separate lists, one for the ordering
                // department and one for the receiving department. Only the receiving list also
                // becomes the JieDanDept dictionary.
                JieDanKeShiDatas = HisLocalCacheUtil.DepartmentDatas(false);

                JieDanDept = JieDanKeShiDatas.ToDictionary(x => x, x => x);
                #endregion
                //医师列表 或 药师列表
                DoctorStyle = "Dept";
                PharProfttlStyle = "Doct";
                KaiDanDoctorDatas = HisLocalCacheUtil.DoctorDatas(true, false);
                JieDanDoctorDatas = HisLocalCacheUtil.DoctorDatas(false, false);
                #region 疾病
                IllnessItemStyle = "IllnessItem";
                // OrderBy on a bool puts false before true, so items with IsHot false come first,
                // then SortNo orders each group. The cast throws if IsHot is missing or not a
                // bool.
                IllnessDatas = HisLocalCacheUtil.FindIllnessDatas()
                    ?.OrderBy(x => (bool)x.GetProperty("IsHot"))
                    .ThenBy(x => x.GetProperty("SortNo")).ToList();
                #endregion
                #region 药品/其他相关
                //需初始化一个默认值 否则 无法随意的使用绑定, FindDict
                RxUsedWayList = CommDataCache.DrugWayList;
                RxFrquList = CommDataCache.FrequenceList;

                //名称框的样式
                NameItemStyle = "NameItem";

                // This starts the view with an empty detail list rather than null.
                DrugDetailList = new ObservableCollection<PwDrugDetail>();
                ValiDays = "3"; //有效期
                #endregion


                //开始时间
                QueryBeginDate = DateTime.Now.AddDays(-3);
                // The default query window is the last three days up to now.
                QueryEndDate = DateTime.Now;
                #region 状态数据字典
                // Keys are strings "0" to "7", so a lookup with an integer state code finds no
                // entry.
                StateDict = new Dictionary<object, object>()
                {
                    {"0","已保存" },
                    {"1","已发送"},
                    {"2","已退回" },
                    {"3","已审核" },
                    {"4","已召回" },
                    {"5","已打印" },
                    {"6","已取消" },
                    {"7","已收费" },
                };
                #endregion

                //处方类别
                CurrFgm.SetData();
            }
            catch (Exception ex)
            {
                // Any exception stops the steps that follow it, so the properties after the
                // failing line keep their earlier values.
                Messager.Warning("初始化基础数据异常:" + ex.Message);
            }
            finally
            {
                Loading?.Hide();
            }
        }
        /// <summary>
        /// 加载处方的信息
        /// </summary>
        public async void LoadRetailDetailInfos(PwMdtrtInfo mdtrtInfo)
        {
            if (mdtrtInfo == null) return;
            try
            {
                this.Loading?.Show("正在查询...");
                var detailList = await ServiceRequestV2.Get("PrscServiceV2/GetPwDrugDetailBy")
                    .Arg("string", SelMdtrtInfoItem.RxNo)
                    .Arg("hospCode", RenneZa.His.Common.His.his.HospitalCode)
                    .RequestList<PwDrugDetail>("Prsc.PrscService.PwDrugDetail");
                // A null or empty result leaves the previous DrugDetailList in place.
                if (detailList != null && detailList.Count > 0)
                {
                    // A new collection is assigned rather than filling the old one.
                    DrugDetailList = new ObservableCollection<PwDrugDetail>(detailList);
                }
            }
            catch (Exception error)
            {
                ShowErrorMsg(error.Message, IconType.Error);
            }
            finally
            {
                this.Loading?.Hide();
            }
        }
    }
}
