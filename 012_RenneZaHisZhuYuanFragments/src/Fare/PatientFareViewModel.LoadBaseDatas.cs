/*
 * Prepares a patient-fare list view from the local cache and then loads the fares from the service
 * one page at a time. LoadBaseDatas waits for the cache, builds lookup maps, creates the commands
 * and sets IsInited. The reload command first asks the service for the number of matching rows.
 * Only when that count is nonzero does it reset to the first page and fetch the rows into Items.
 * The count and the page request send the same patient, date, drug code and type filter.
 */
using System;
using System.Linq;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using RenneZa.Common.Fragments;
using StringPool = btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9;
using RenneZa.His.Common;
using RenneZa.His.Common.HisCache;
using Renneza.Service.Client;
using RenneZa.Common.Util;
using RenneZa.Common.Command;
using RenneZa.Common.Constant;


namespace RenneZa.His.ZhuYuan.Fragments.Fare
{
    /// <summary>
    /// 患者费用
    /// </summary>
    public partial class PatientFareViewModel : ListViewModel<object>
    {


        #region 加载数据

        /// <summary>
        /// Because this runs as async void, any failure is handled by the catch below. IsInited
        /// becomes true only when every step before it succeeds.
        /// </summary>
        private async void LoadBaseDatas()
        {
            try
            {
                // Every lookup below reads the local cache, so it must finish loading first.
                await HisLocalCacheUtil.WaitCacheLoaded(Loading);

                var unitList = HisLocalCacheUtil.LoadTableData(HisLocalCacheUtil.Project_Unit, null, StringPool.ol99ukmDA(1324));
                // ToDictionary throws on a duplicate key, so one repeated key in a table raises
                // the alert and skips every step after it.
                MedicinalUnit = unitList.ToDictionary<object, object, object>(x => x.GetPropStringValue(StringPool.ol99ukmDA(1328)), x => x.GetPropStringValue(StringPool.ol99ukmDA(80092)));

                var gList = HisLocalCacheUtil.LoadGroupData(StringPool.ol99ukmDA(0));
                BaseUnit = gList.ToDictionary<object, object, object>(x => x.GetPropStringValue(StringPool.ol99ukmDA(36060)), x => x.GetPropStringValue(StringPool.ol99ukmDA(36070)));

                var depts = HisLocalCacheUtil.LoadTableData(HisLocalCacheUtil.Department, null, "");
                DeptMap = depts.ToDictionary<object, object, object>(x => x.GetPropStringValue(StringPool.ol99ukmDA(15726)), x => x.GetPropStringValue(StringPool.ol99ukmDA(2320)));

                var users = HisLocalCacheUtil.LoadTableData(HisLocalCacheUtil.Hospital_User, null, "");
                UserMap = users.ToDictionary<object, object, object>(x => x.GetPropStringValue(StringPool.ol99ukmDA(8910)), x => x.GetPropStringValue(StringPool.ol99ukmDA(7832)));


                YaoPinDatas = HisLocalCacheUtil.YaoPinDatas();
                ZhuYuanDatas = HisLocalCacheUtil.YiZhuDatas(StringPool.ol99ukmDA(218));

                //获取可开医生
                OpenDoctorDataList = HisLocalCacheUtil.DoctorDatas(true, true);

                // The result is stored in IsCheckYpInfo for use elsewhere in the class.
                IsCheckYpInfo = HisModule.HaveHisParam(ModuleId, HisSysParam.SYS_PA_100344, StringPool.ol99ukmDA(0), StringPool.ol99ukmDA(66), false);

                CommandRealoadFares = new ActionCommand(RealoadFares, 500);
                CommandEmpty = new ActionCommand(EmptyRequestArg, 500);
                CommandFareBack = new ActionCommand(BackSelectFare, 500);
                CommandAddFare = new ActionCommand(AddSelectFare, 500);


                // The same PageSize is sent with each page request in LoadPatientFares.
                PageSize = 200;

                IsInited = true;
            }
            catch (Exception err)
            {
                WdWinUtils.Alert(Messager, StringPool.ol99ukmDA(25534) + err.Message, IconType.Error, StringPool.ol99ukmDA(6874));
            }

          
        }



        /// <summary>
        /// 统计患者费用明细数量
        /// </summary>
        /// <param name="patientCode"></param>
        internal async Task<int> LoadPatientCounts(string patientCode)
        {
            // With no patient the method returns 0 without calling the service, so a caller like
            // RealoadFares stops.
            if (string.IsNullOrEmpty(patientCode)) return 0;

            try
            {
                // A null CfDate is sent as an empty string rather than being left out.
                var cfDate = CfDate?.ToString(DateTimeUtil.DateFormatShort) ?? "";
                var count = await ServiceRequestV2.Get(StringPool.ol99ukmDA(78266))
                .Arg(StringPool.ol99ukmDA(52370), patientCode)
                .Arg(StringPool.ol99ukmDA(78360), cfDate)
                .Arg(StringPool.ol99ukmDA(78376), DrugCode)
                .Arg(StringPool.ol99ukmDA(68608), IsDrug ? StringPool.ol99ukmDA(0) : IsMetery ? StringPool.ol99ukmDA(218) : StringPool.ol99ukmDA(232))
                .RequestOne<int>(StringPool.ol99ukmDA(64548));


                // A zero count returns early, so PageTotal keeps its old value.
                if (count == 0) return 0;

                PageTotal = count;
                return count;
            }
            catch (Exception err)
            {
                WdWinUtils.Alert(Messager, StringPool.ol99ukmDA(25534) + err.Message, IconType.Error, StringPool.ol99ukmDA(6874));
            }

            return 0;
        }

        /// <summary>
        /// 加载患者费用
        /// </summary>
        internal async void LoadPatientFares()
        {


            // The patient code is copied to a local before the await, so the later request uses
            // this value.
            var patientCode = PatientCode;
            if (string.IsNullOrEmpty(patientCode)) return;


            try
            {
                var cfDate = CfDate?.ToString(DateTimeUtil.DateFormatShort) ?? "";

                var results = await ServiceRequestV2.Get(StringPool.ol99ukmDA(78396))
               .Arg(StringPool.ol99ukmDA(52370), patientCode)
               .Arg(StringPool.ol99ukmDA(64830), PageSize)
               .Arg(StringPool.ol99ukmDA(64842), PageIndex)
               .Arg(StringPool.ol99ukmDA(78360), cfDate)
               .Arg(StringPool.ol99ukmDA(78376), DrugCode)
               .Arg(StringPool.ol99ukmDA(68608), IsDrug ? StringPool.ol99ukmDA(0) : IsMetery ? StringPool.ol99ukmDA(218) : StringPool.ol99ukmDA(232))
               .RequestList();

                // The page replaces Items with a new collection rather than adding to the old one.
                Items = new ObservableCollection<object>(results);
            }
            catch (Exception err)
            {
                WdWinUtils.Alert(Messager, StringPool.ol99ukmDA(25534) + err.Message, IconType.Error, StringPool.ol99ukmDA(6874));
            }
        }



        /// <summary>
        /// 根据条件重新获取费用，显示统计信息
        /// </summary>
        private async void RealoadFares(object para)
        {
            // The list is cleared first, so it stays empty when the count is zero or the count
            // request fails.
            Items?.Clear();

            var patientCode = PatientCode;
            var total = await LoadPatientCounts(patientCode);

            if (total == 0) return;

            // Filters may have changed, so paging restarts at the first page. LoadPatientFares is
            // not awaited, so this method returns before the rows arrive.
            PageIndex = 0;
            LoadPatientFares();
        }

        #endregion
    }
}
