/*
 * Backs a prescription-review screen that lists sampling records for a date range and pharmacy,
 * shows each record's sampled prescriptions grouped by review expert, and lets the user add,
 * delete, distribute or cancel distribution. InitDatas must finish first: it fills the pharmacy
 * and business-type maps, creates the commands and sets IsInited, without which refresh does
 * nothing. Refresh loads the records and selects the first one. Assigning YfSamplingRow triggers
 * the detail load, which fills SamplingDetails and the grouped ReviewExpertDatas. The distribute
 * command reuses SamplingDetails, and the add, distribute and cancel paths reload details after
 * they act.
 */
namespace RenneZa.His.YaoFang.Fragments.Review
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Windows.Input;
    using RenneZa.Common.Command;
    using RenneZa.Common.Constant;
    using RenneZa.Common.Fragments;
    using RenneZa.Common.Util;
    using RenneZa.His.Common;
    using RenneZa.His.Common.HisCache;
    using RenneZa.His.Models.Db;
    using RenneZa.His.Models.View;
    using Renneza.Service.Client;
    public class SamplingDataViewMode : ListViewModel<Dictionary<object, object>>
    {
        /// <summary>
        /// Host fragment used to push the find and distribute fragments onto the parent stack, so
        /// it must be assigned before the add or distribute commands run.
        /// </summary>
        internal Fragment Fragment;

        /// <summary>
        /// Details of the currently selected record, kept so distribution can skip a second request
        /// when the sample still matches.
        /// </summary>
        private List<YfSamplingDetailExt> SamplingDetails;
        /// <summary>
        /// Becomes true only after InitDatas succeeds, so a failed init leaves refresh disabled.
        /// </summary>
        private bool IsInited;

        public Dictionary<object, object> BusTypeMap
        {
            get { return (Dictionary<object, object>)GetValue(); }
            set { SetValue(value); }
        }

        public Dictionary<object, object> YaoFangMap
        {
            get { return (Dictionary<object, object>)GetValue(); }
            set { SetValue(value); }
        }

        public string YaoFangCode
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        public DateTime BeginDate
        {
            // Defaults to the first day of the previous month, e.g. while in March it returns
            // March's preceding month's day 1 unless a value was set.
            get { return GetDateTime(DateTimeUtil.GetMonthsFirstDay(DateTime.Now.AddMonths(-1))); }
            set { SetValue(value); }
        }

        public DateTime EndDate
        {
            // Defaults to the last day of the previous month, pairing with BeginDate to cover one
            // whole month.
            get { return GetDateTime(DateTimeUtil.GetMonthsLastDay(DateTime.Now.AddMonths(-1))); }
            set { SetValue(value); }
        }
        public List<YfSamplingData> YfSamplingDatas
        {
            get { return (List<YfSamplingData>)GetValue(); }
            set { SetValue(value); }
        }

        public YfSamplingData YfSamplingRow
        {
            get { return (YfSamplingData)GetValue(); }
            set
            {
                SetValue(value);
                // Every assignment reloads details, including null, where LoadSamplingDetail
                // returns early.
                LoadSamplingDetail();
            }
        }

        public List<object> ReviewExpertDatas
        {
            get { return (List<object>)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// Holds one of the anonymous grouping objects from LoadSamplingDetail, so its members are
        /// read dynamically in DelDistribute.
        /// </summary>
        public dynamic ReviewExpertRow
        {
            get { return GetValue(); }
            set
            {
                SetValue(value, nameof(ReviewExpertRow));
            }
        }

        public ICommand CommandDistribute
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }

        public ICommand CommandDelDistribute
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }
        internal async void InitDatas()
        {
            try
            {
                // The pharmacy list is read from the local cache, so loading must complete before
                // it is queried.
                await HisLocalCacheUtil.WaitCacheLoaded(Loading);
                Loading?.Show();
                List<dynamic> list = HisLocalCacheUtil.YaoFangDatas();
                if (list == null || list.Count == 0)
                {
                    throw new Exception("药房数据为空");
                }
                // Prepends an entry with an empty code, which YaoFangCode selects by default
                // below.
                dynamic element = new System.Dynamic.ExpandoObject();
                element.YaofangCode = "";
                element.YaofangName = "全部";
                list.Insert(0, element);
                // ToDictionary throws on a repeated pharmacy code; the catch shows the message and
                // IsInited stays false.
                YaoFangMap = list.ToDictionary(k => k.YaofangCode.ToString(), v => v.YaofangName);
                YaoFangCode = "";
                BusTypeMap = new Dictionary<object, object>
                {
                    {1,"西药"},
                    {2,"中药"}
                };
                // Commands are created only on the success path, so a failed init leaves them
                // unset.
                CommandAdd = new ActionCommand(OnCommandAdd);
                CommandDel = new ActionCommand(OnCommandDel, 500);
                CommandDistribute = new ActionCommand(OnCommandDistribute, 500);
                CommandDelDistribute = new ActionCommand(DelDistribute, 500);
                IsInited = true;
            }
            catch (Exception ex)
            {
                WdWinUtils.Alert(Messager, ex.Message, IconType.Warning);
            }
            finally
            {
                Loading?.Hide();
            }
        }

        public override void OnCommandRefresh(object parameter)
        {
            LoadSamplingRecords();
        }
        async void LoadSamplingRecords()
        {
            try
            {
                // Refresh before InitDatas completes is ignored.
                if (!IsInited)
                {
                    return;
                }
                Loading?.Show();
                // Validates the range against a limit of 12 through the utility; any exception it
                // throws is shown as a warning and no request is sent.
                DateTimeUtil.CheckDateSpanLimit(BeginDate, EndDate, 12);
                // Start of BeginDate and end of EndDate, so both boundary days are fully included
                // in the query.
                long beginDate = DateTimeUtil.DateTimeToLongTimeStamp(DateTimeUtil.DateTimeToStart(BeginDate));
                long endDate = DateTimeUtil.DateTimeToLongTimeStamp(DateTimeUtil.DateTimeToEnd(EndDate));
                YfSamplingDatas = await ServiceRequestV2.Get("yaofang/review/sampling/data/list").Arg("beginDate", beginDate).Arg("endDate", endDate).Arg("yaofangCode", YaoFangCode).RequestList<YfSamplingData>();
                // Selecting the first record triggers its detail load through the setter; when the
                // list is empty no row is selected here.
                if (YfSamplingDatas.Count > 0)
                {
                    YfSamplingRow = YfSamplingDatas[0];
                }
            }
            catch (Exception ex)
            {
                Messager?.Warning(ex.Message);
            }
            finally
            {
                Loading?.Hide();
            }
        }
        async void LoadSamplingDetail()
        {
            try
            {
                YfSamplingData row = YfSamplingRow;
                if (row == null)
                {
                    return;
                }
                Loading?.Show();
                List<YfSamplingDetailExt> details = await FindSamplingDetail(row.SampleId);
                // Unassigned details get code 0 and a dash name so they fall into a single group.
                foreach (var item in details)
                {
                    if (string.IsNullOrEmpty(item.ReviewExpertName))
                    {
                        item.ReviewExpertCode = 0;
                        item.ReviewExpertName = "-";//未配发
                    }
                }
                // Groups by sample and expert and counts prescriptions, e.g. five details with
                // three unassigned and two for expert 7 give two rows with counts 3 and 2.
                var reviews = (from a in details
                              group a by new { a.SampleId, a.ReviewExpertCode, a.ReviewExpertName } into groups
                              select new
                              {
                                  groups.Key.SampleId,
                                  groups.Key.ReviewExpertCode,
                                  groups.Key.ReviewExpertName,
                                  Count = groups.Count()
                              }).ToList();
                // Cache and grouped list are replaced only after a successful load.
                SamplingDetails = details;
                ReviewExpertDatas = new List<object>(reviews);
            }
            catch(Exception ex)
            {
                Messager?.Warning(ex.Message);
            }
            finally
            {
                Loading?.Hide();
            }
        }

        private async Task<List<YfSamplingDetailExt>> FindSamplingDetail(long id)
        {
            return await ServiceRequestV2.Get("yaofang/review/sampling/data/detail/list").Arg("sampleId", id).RequestList<YfSamplingDetailExt>();
        }

        private void OnCommandAdd(object obj)
        {
            // The find fragment hands back the matching details, which go to distribution with
            // isShow set so the count is announced first.
            SamplingDataFindFragment fragment = new SamplingDataFindFragment();
            fragment.Model.SaveAction = result => {
                SampleDistribute(result, true);
            };
            Fragment.FragmentStackPushToTopParent(new FragmentHolder(fragment, true));
        }

        private async void OnCommandDistribute(object obj)
        {
            try
            {
                YfSamplingData row = YfSamplingRow;
                if (row == null)
                {
                    return;
                }
                Loading?.Show();
                List<YfSamplingDetailExt> details = SamplingDetails;
                // Reuses cached details only when they belong to the selected sample, checked
                // through the first detail; otherwise they are fetched again.
                if (details == null || details.Count == 0 || details[0].SampleId != row.SampleId)
                {
                    details = await FindSamplingDetail(row.SampleId);
                }
                SampleDistribute(details);
            }
            catch (Exception ex)
            {
                Messager?.Warning(ex.Message);
            }
            finally
            {
                Loading?.Hide();
            }

        }
        private async void DelDistribute(object obj)
        {
            try
            {
                Loading?.Show();
                dynamic reviewRow = ReviewExpertRow;
                // Code 0 marks the unassigned group, which has nothing to cancel.
                if (reviewRow == null || reviewRow.ReviewExpertCode == 0)
                {
                    WdMessageBox.Alert(Messager, "请选择处方点评专家！", IconType.Warning);
                    return;
                }
                if (!WdMessageBox.WinConfirm("是否确认取消配发？"))
                {
                    return;
                }
                // Explicit casts turn the dynamic members into the types sent in the request.
                long id = (long)reviewRow.SampleId;
                long code = (long)reviewRow.ReviewExpertCode;
                // Total comes from the local group count, while the result from the server is the
                // remaining number shown in the message.
                int total = reviewRow.Count;
                int result = await ServiceRequestV2.Post("yaofang/review/expert/cancel").Add("sampleId", id).Add("reviewExpertCode", code).RequestOne<int>();
                WdMessageBox.Alert(Messager, $"取消了本次过程点评专家{total}张处方权限，剩余{result}张处方。", IconType.Warning);
                // Reloads details so the grouping reflects the cancelled assignment.
                LoadSamplingDetail();
            }
            catch (Exception ex)
            {
                WdMessageBox.Alert(Messager, ex.Message, IconType.Warning);
            }
            finally
            {
                Loading?.Hide();
            }
        }
        private void SampleDistribute(List<YfSamplingDetailExt> details, bool isShow = false)
        {
            // Both null and 0 count as unassigned; details loaded through LoadSamplingDetail
            // already have 0, but lists from the find fragment may still hold null.
            var samples = details.FindAll(a => a.ReviewExpertCode == null || a.ReviewExpertCode == 0);
            if (samples.Count == 0)
            {
                WdWinUtils.Alert(Messager, "没有可以配发的处方！", IconType.Warning);
                return;
            }
            if (isShow)
            {
                WdWinUtils.Alert(Messager, $"查询到本旬有{samples.Count}张处方待配发！", IconType.Warning);
            }
            // After a save, details of the currently selected record are reloaded to show the new
            // assignments.
            SamplingDistributeFragment fragment = new SamplingDistributeFragment(samples);
            fragment.Model.SaveAction = success => {
                LoadSamplingDetail();
            };
            Fragment.FragmentStackPushToTopParent(new FragmentHolder(fragment, true));
        }


        private async void OnCommandDel(object obj)
        {
            try
            {
                YfSamplingData row = YfSamplingRow;
                if (row == null)
                {
                    return;
                }
                Loading?.Show();
                // Declining returns inside the try, so the finally block still hides the loading
                // indicator.
                if (!WdMessageBox.WinConfirm("是否确认删除抽查记录？"))
                {
                    return;
                }
                // Sends the record's prescription count along with its id in the delete request.
                await ServiceRequestV2.Post("yaofang/review/sampling/data/delete").Add("sampleId", row.SampleId).Add("updateCount", row.PrescriptionCount).RequestAsync();
                // Builds a new list without the deleted row, matched by reference, so the bound
                // property receives a new value.
                YfSamplingDatas = YfSamplingDatas.Where(a => a != row).ToList();
                // Setting null runs LoadSamplingDetail, which returns at once, so the cache and
                // grouped list are cleared by hand below.
                YfSamplingRow = null;
                SamplingDetails = null;
                ReviewExpertDatas = new List<object>();
            }
            catch (Exception ex)
            {
                Messager?.Warning(ex.Message);
            }
            finally
            {
                Loading?.Hide();
            }
        }
    }
}
