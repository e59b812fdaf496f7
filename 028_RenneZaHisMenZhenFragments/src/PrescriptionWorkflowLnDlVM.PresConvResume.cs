/*
 * Backs the outpatient prescription workflow screen. initialized waits for the local cache and
 * then fills the lookup dictionaries, default dates and an empty drug detail list before handing
 * the data to CurrFgm. QueryConvension loads the drug lines of the selected record into
 * DrugDetailList. PresConvResume queries a prescription's status through CallService and shows the
 * result, and in one case it posts a reopen request. NowAbandonPrescription posts an offline
 * abandon. The methods share SelMdtrtInfoItem, Loading, DrugDetailList and CommandQuery, which
 * refreshes the list after a change.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Input;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Renneza.Service.Client;
using RenneZa.Calling.Core;
using RenneZa.Common;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.DocView.ViewModels;
using RenneZa.Emr.View;
using RenneZa.His.Common;
using RenneZa.His.Common.HisCache;
using RenneZa.His.Common.Util;
using RenneZa.His.MenZhen.Util;
using RenneZa.His.Models;
using RenneZa.His.Models.Db;
using RenneZa.His.YiBao;

namespace RenneZa.His.MenZhen.Fragments
{
    public partial class PrescriptionWorkflowLnDlVM: ListViewModel<object>
    {        
        /// <summary>
        /// Any exception is caught and shown as a warning, and the finally block hides the loading
        /// indicator even on failure.
        /// </summary>
        internal async void initialized()
        {
            try
            {
                Loading?.Show();

                // Every HisLocalCacheUtil read below depends on the cache, so this wait must come
                // first.
                await HisLocalCacheUtil.WaitCacheLoaded(Loading);

                List<object> hospitalInfoList = HisLocalCacheUtil.HospitalYiBaoDatas();
                // Keeps only entries whose YiBaoType is "100" and maps YiBaoCode to Name. A null
                // source leaves BingRenType null, and a duplicate YiBaoCode makes ToDictionary
                // throw into the catch below.
                BingRenType = hospitalInfoList?.FindAll(x => ("100").Equals(((dynamic)x).YiBaoType)).ToDictionary(x => ((dynamic)x).YiBaoCode, x => ((dynamic)x).Name);
                BingRenTypeIndex = 0;

                XingBie = HisLocalCacheUtil.LoadBaseDict(SysConstant.XingBie).ToDictionary(i => (object)i.Code, i => (object)i.Name);

                // Holds every cached department of the current hospital, with no further filter.
                _allDeptList = LocalCachedQuery<CachedDepartment>.New().Where("HospitalCode", RenneZa.His.Common.His.his.HospitalCode).Query();
                // The same call is made with true here and with false for the JieDan list on the
                // next line.
                KaiDanKeShiDatas = HisLocalCacheUtil.DepartmentDatas(true);
                JieDanKeShiDatas = HisLocalCacheUtil.DepartmentDatas(false);
                // Maps each BUMEN_ID to its BUMEN. A repeated BUMEN_ID throws.
                JieDanDept = JieDanKeShiDatas.ToDictionary(x => (object)Renneza.Service.Client.Data.DataUtil.GetItemValue(x, "BUMEN_ID"), x => (object)Renneza.Service.Client.Data.DataUtil.GetItemValue(x, "BUMEN"));

                // Uses the first patient type only. When BingRenType has no entries, the key is
                // null.
                var bingRenTypeKey = BingRenType.FirstOrDefault().Key;

                var inputJarg = new Dictionary<string, object>
                {
                    { "Brlx", bingRenTypeKey},
                    { "Category", SysConstant.MZ},
                };
                // The medical types are filtered by that first patient type and by Category MZ, so
                // this list follows the order of BingRenType.
                var list = HisLocalCacheUtil.LoadTableData(CacheConstant.O_MEDICAL_TYPE, inputJarg);
                // Each whole row is keyed by its "value" item.
                MenZhenTypeDatas = list.ToDictionary(x => Renneza.Service.Client.Data.DataUtil.GetItemValue(x, "value"), x => x);

                DoctorStyle = "jVadfwergredfsffesrdw423";
                PharProfttlStyle = "20182731211939L830350115";
                KaiDanDoctorDatas = HisLocalCacheUtil.DoctorDatas(true, false);
                JieDanDoctorDatas = HisLocalCacheUtil.DoctorDatas(false, false);
                IllnessItemStyle = "H5268X 6H262D 454OD8 2W4MN8";                      
                // Sorts by IllnessName, then SpellCode. The result is null when the source returns
                // null.
                IllnessDatas = HisLocalCacheUtil.FindIllnessDatas()?.OrderBy(x => ((dynamic)x).IllnessName).ThenBy(x => ((dynamic)x).SpellCode).ToList();
                RxUsedWayList = CommDataCache.DrugWayList;
                RxFrquList = CommDataCache.FrequenceList;
                NameItemStyle = "Y257SQ D26D20 3QM48U FH06XY";
                DrugDetailList = new ObservableCollection<PwDrugDetail>();
                ValiDays = "5";
                // The time range defaults to all of today, from its start to its end. The query
                // window defaults to the last three days up to now.
                StartTime = DateTimeUtil.DateTimeToStart(DateTime.Now);
                EndTime = DateTimeUtil.DateTimeToEnd(DateTime.Now);
                QueryBeginDate = DateTime.Now.AddDays(-3);
                QueryEndDate = DateTime.Now;
                ReqYiBaoYaoPinParam = "MenZhen";
                // Maps each status code to its display label, for example "02" to saved and "10"
                // to dispensed.
                StateDict = new Dictionary<object, object>
                {
                    {"start","未开方"},
                    {"02","已保存"},
                    {"4","已分批"},
                    {"5","已审核"},
                    {"7","已划价"},
                    {"9","已退费"},
                    {"10","已发药"},
                    {"11","已取消"},
                };

                // Runs only after every field above is set, so the fragment sees complete data.
                CurrFgm.SetData();
            }
            catch (Exception e)
            {
                Messager.Warning("初始化处方编辑界面失败，" + e.Message);
            }
            finally
            {
                Loading?.Hide();
            }
        }

        /// <summary>
        /// A null argument returns at once. The request key comes from SelMdtrtInfoItem.RxNo, so
        /// that selection must be set.
        /// </summary>
        private async void QueryConvension(PwMdtrtInfo mdtrtInfo)
        {
            if (mdtrtInfo == null)
            {
                return;
            }
            try
            {
                Loading?.Show("查询处方明细...");
                var list = await Renneza.Service.Client.ServiceRequestV2.Get("SP$His.MenZhen.PwDrugDetailService.QueryByRxNo")
               .Arg("RxNo", SelMdtrtInfoItem.RxNo)
               .Arg("HospitalCode", RenneZa.His.Common.His.his.HospitalCode)
               .RequestList<PwDrugDetail>("List");
                // An empty or null result returns early and leaves the previous DrugDetailList in
                // place.
                if (list == null || list.Count == 0)
                {
                    return;
                }
                // Replaces the whole collection rather than adding to the old one.
                DrugDetailList = new ObservableCollection<PwDrugDetail>(list);
            }
            catch (Exception e)
            {
                ShowErrorMsg(e.Message, IconType.Error);
            }
            finally
            {
                Loading?.Hide();
            }
        }

        internal async void PresConvResume()
        {
            if (SelMdtrtInfoItem == null)
            {
                Messager?.Warning("请选择要恢复的处方");
                return;
            }
            // Rejects any Status below 4. For example, Status 2 stops here and Status 4, the
            // batched code in StateDict, goes on.
            if (SelMdtrtInfoItem.Status < 4)
            {
                Messager?.Warning("已分批及以上的处方才能上传下载数据");
                return;
            }
            try
            {
                Dictionary<string, object> input = new Dictionary<string, object>();
                input["pres_no"] = SelMdtrtInfoItem.HiRxNo;
                // LoginUserId is filled from PointOrgCode.
                input["LoginUserId"] = RenneZa.His.Common.His.his.PointOrgCode;
                input["MdtrtId"] = SelMdtrtInfoItem.MdtrtId;
                input["PatnName"] = SelMdtrtInfoItem.PatnName;
                input["PsnCertType"] = SelMdtrtInfoItem.PsnCertType;
                input["Certno"] = SelMdtrtInfoItem.Certno;
                Loading?.Show("查询医保处方状态...");
                // A null output ends the method, and finally still hides the loading indicator.
                var output = PrescriptionWorkflowLnDlVM.CallService(rxChkInfoQuery, "05680650", input, "");
                if (output == null)
                {
                    return;
                }
                Loading?.Show("处理结果返回...");
                // Each value is read as a string. A key missing from the output yields null.
                var pres_no = output.Value<string>("pres_no");
                var hi_rx_no = output.Value<string>("hi_rx_no");
                var del_flag = output.Value<string>("del_flag");
                var init_med_pres_no = output.Value<string>("init_med_pres_no");
                var chrt_main_id = output.Value<string>("chrt_main_id");
                var chrt_valid_dura_d = output.Value<string>("chrt_valid_dura_d");
                // group_ctrlstas is not shown in the alert but is sent with the reopen request.
                var group_ctrlstas = output.Value<string>("group_ctrlstas");
                var group_exct_type_f = output.Value<string>("group_exct_type_f");
                var group_exct_type = output.Value<string>("group_exct_type");


                // Each line holds a label, three spaces and the value. Null values give an empty
                // line end.
                StringBuilder sb = new StringBuilder();
                sb.Append("处方号: ").Append("   ").AppendLine(pres_no);
                sb.Append("医保处方号: ").Append("   ").AppendLine(hi_rx_no);
                sb.Append("删除标记: ").Append("   ").AppendLine(del_flag);
                sb.Append("原处方ID: ").Append("   ").AppendLine(init_med_pres_no);
                sb.Append("病历ID: ").Append("   ").AppendLine(chrt_main_id);
                sb.Append("医保处方状态: ").Append("   ").AppendLine(chrt_valid_dura_d);
                sb.Append("处方链接状态: ").Append("   ").AppendLine(group_exct_type_f);
                sb.Append("处方链接类型: ").Append("   ").AppendLine(group_exct_type);
                WdWinUtils.Alert(sb.ToString(), "查询结果");
                // The method goes on only when init_med_pres_no equals "02". Any other value,
                // including null, ends it after the alert.
                if (!"02".Equals(init_med_pres_no))
                {
                    return;
                }
                // Sends Type 5 together with the two group fields read above.
                var node = await Renneza.Service.Client.ServiceRequestV2.Post("SP$His.MenZhen.PwPrescriptionService.ReOpenMdtrt")
               .Json()
               .Add("RxNo", SelMdtrtInfoItem.RxNo)
               .Add("Type", 5)
               .Add("group_ctrlstas", group_ctrlstas)
               .Add("group_exct_type_f", group_exct_type_f)
               .Add("HospitalCode", RenneZa.His.Common.His.his.HospitalCode)
               .RequestAsync("", true, 1);

                // The success message appears only when Status is true. The list refresh below
                // runs either way.
                if (node.Status)
                {
                    Messager.Success("处方恢复成功");
                }
                CommandQuery?.Execute(null);
            }
            catch (Exception e)
            {
                // Errors are shown in an alert with the same title as the query result.
                WdWinUtils.Alert(e.Message,"查询结果");
            }
            finally
            {
                Loading?.Hide();
            }
        }

        internal async void NowAbandonPrescription()
        {
            if (SelMdtrtInfoItem == null)
            {
                Messager?.Warning("请选择要恢复的处方");
                return;
            }
            // Only records with Status 0 or 1 pass. For example, Status 2 is rejected with an
            // error message.
            if (SelMdtrtInfoItem.Status > 1)
            {
                ShowErrorMsg("已审核以上的处方不能急使作废", IconType.Error);
                return;
            }
            // There is no try here, so a failed request or a false Status raises out of this
            // method.
            var resList = await Renneza.Service.Client.ServiceRequestV2.Post(SqlKey.MenZhenPwPrescriptionService.OFFLINE_ABANDON_PRESCRIPTION)
           .Json()
           .Add("MdtrtId", SelMdtrtInfoItem.MdtrtId)
           .Add("RegisterId", SelMdtrtInfoItem.RegisterId)
           .Add("RxNo", SelMdtrtInfoItem.RxNo)
           .Add("HospitalCode", RenneZa.His.Common.His.his.HospitalCode)
           .RequestAsync("", true, 1);
            if (!resList.Status)
            {
                // The server's message becomes the exception text.
                throw new Exception(resList.Message);
            }
            // The list is refreshed first. The details are then cleared because they belonged to
            // the abandoned record.
            CommandQuery?.Execute(null);
            DrugDetailList?.Clear();
        }
    } 
}
