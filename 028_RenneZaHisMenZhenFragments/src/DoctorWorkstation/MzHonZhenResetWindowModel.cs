/*
 * Lists outpatient registration records in the freeze list and unfreezes a selected one. InitData
 * sets a default date range, builds two code-to-name lookups from the local cache, fixes the page
 * size and loads the first page. LoadPatientFreezeList is the one path that fetches data: it sends
 * the current date range, search key and page to MzRegisterFreezeApi and fills PageTotal and
 * PatientFreezeList from the response. The query command, paging refresh and a successful unfreeze
 * all call that loader, so the list follows the current filters and page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using RenneZa.Common.Command;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.His.Common;
using RenneZa.His.Common.HisCache;
using RenneZa.His.Models.Db;
using RenneZa.Api.V2.His.Api;

namespace RenneZa.His.MenZhen.Fragments.DoctorWorkstation
{
    public class MzHonZhenResetWindowModel : ListViewModel<object>
    {
        /// <summary>
        /// CommandClose calls Close on this field, so it must be assigned before that command runs.
        /// </summary>
        public MzHonZhenResetWindow Window;


        /// <summary>
        /// Filled by InitData from the cached SEX_LIST, keyed by Id with Name as the value.
        /// </summary>
        public Dictionary<object, object> SexDict
        {
            get { return GetValue(nameof(SexDict)) as Dictionary<object, object>; }
            set { SetValue(value, nameof(SexDict)); }
        }

        /// <summary>
        /// Filled by InitData from HospitalYiBaoDatas, keyed by each item's Code with its Name as
        /// the value.
        /// </summary>
        public Dictionary<object, object> MzDgvBrlx
        {
            get { return GetValue(nameof(MzDgvBrlx)) as Dictionary<object, object>; }
            set { SetValue(value, nameof(MzDgvBrlx)); }
        }

        public string PatientName
        {
            get { return GetString(nameof(PatientName)); }
            set { SetValue(value, nameof(PatientName)); }
        }

        public DateTime StartTime
        {
            get { return GetDateTime(nameof(StartTime)); }
            set { SetValue(value, nameof(StartTime)); }
        }

        public DateTime EndTime
        {
            get { return GetDateTime(nameof(EndTime)); }
            set { SetValue(value, nameof(EndTime)); }
        }

        public string QueryKey
        {
            get { return GetString(nameof(QueryKey)); }
            set { SetValue(value, nameof(QueryKey)); }
        }

        public List<MzRegisterInfo> PatientFreezeList
        {
            get { return GetValue(nameof(PatientFreezeList)) as List<MzRegisterInfo>; }
            set { SetValue(value, nameof(PatientFreezeList)); }
        }

        public MzRegisterInfo SelPatientFreezeItem
        {
            get { return GetValue(nameof(SelPatientFreezeItem)) as MzRegisterInfo; }
            set { SetValue(value, nameof(SelPatientFreezeItem)); }
        }

        /// <summary>
        /// Setting 3 to 6 also overwrites StartTime and EndTime with a preset range; any other
        /// value only stores the number. Each date goes through a string and back, which drops the
        /// time of day.
        /// </summary>
        public int SelectDateSpanType
        {
            get { return GetInt(nameof(SelectDateSpanType)); }
            set
            {
                SetValue(value, nameof(SelectDateSpanType));
                switch (value)
                {
                    // From midnight seven days ago to midnight today.
                    case 3:
                        //当前日期-7天
                        var dt = DateTime.Now;
                        dt = dt.AddDays(-7);
                        StartTime = DateTime.Parse(dt.ToString("yyyy-MM-dd"));
                        dt = DateTime.Now;
                        EndTime = DateTime.Parse(dt.ToString("yyyy-MM-dd"));
                        break;
                    // From the first of this month to the day before the first of next month,
                    // which is day 30 in a 30-day month.
                    case 4:
                        dt = DateTime.Now;
                        StartTime = DateTime.Parse(dt.ToString("yyyy-MM"+"-01"));
                        dt = DateTime.Now;
                        dt = dt.AddMonths(1);
                        dt = DateTime.Parse(dt.ToString("yyyy-MM") + "-01");
                        EndTime = dt.AddDays(-1);
                        break;
                    // From the first of last month to the day before the first of this month,
                    // which is the last day of last month.
                    case 5:
                        dt = DateTime.Now;
                        dt = dt.AddMonths(-1);
                        StartTime = DateTime.Parse(dt.ToString("yyyy-MM"+"-01"));
                        dt = DateTime.Now;
                        dt = DateTime.Parse(dt.ToString("yyyy-MM")+"-01");
                        EndTime = dt.AddDays(-1);
                        break;
                    // From January 1 to December 31 of the current year.
                    case 6:
                        dt = DateTime.Now;
                        StartTime = DateTime.Parse(dt.ToString("yyyy-01-01"));
                        dt = DateTime.Now;
                        EndTime = DateTime.Parse(dt.ToString("yyyy-12-31"));
                        break;
                }
            }
        }

        public int DateIndex
        {
            get { return GetInt(nameof(DateIndex)); }
            set { SetValue(value, nameof(DateIndex)); }
        }

        /// <summary>
        /// Reloads with the current filters and the current PageIndex; the page is not reset here.
        /// </summary>
        public ICommand CommandQuery => new ActionCommand(async x =>
        {

            try
            {
                Loading?.Show();
                LoadPatientFreezeList();
            }
            catch (Exception ex)
            {
                ShowErrorMsg(ex);
            }
            finally
            {
                Loading?.Hide();
            }
        }, 500);
        /// <summary>
        /// Needs a selected row; without one it shows an alert and makes no call.
        /// </summary>
        public ICommand CommandResetFreeze => new ActionCommand(async x =>
        {
            if (SelPatientFreezeItem == null)
            {
                WdWinUtils.Alert("请先选择需要解冻的挂号记录", "提示");
                return;
            }

            try
            {
                Loading?.Show();
                OnResetStatus();
            }
            catch (Exception ex)
            {
                ShowErrorMsg(ex);
            }
            finally
            {
                Loading?.Hide();
            }
        }, 500);

        public ICommand CommandClose => new ActionCommand(AD =>{Window.Close();}, 500);

        /// <summary>
        /// The default range runs from the start of the day three days ago to the end of today.
        /// PageSize is set before the first load so that request uses 50 rows.
        /// </summary>
        internal async void InitData()
        {
            try
            {
                StartTime = DateTimeUtil.DateTimeToStart(DateTime.Now).AddDays(-3);
                EndTime = DateTimeUtil.DateTimeToEnd(DateTime.Now);
                SexDict = HisLocalCacheUtil
                    .LoadBaseDict("SEX_LIST").ToDictionary<CachedBaseDict, object, object>(t => t.Id, t => t.Name);

                MzDgvBrlx = HisLocalCacheUtil.HospitalYiBaoDatas().ToDictionary<object, object, object>((dynamic k) => k.Code, (dynamic v) => v.Name);

                PageSize = 50;
                LoadPatientFreezeList();
            }
            catch (Exception ex)
            {
                
                ShowErrorMsg(ex);
            }
            finally
            {
                Loading?.Hide();
            }
        }

        /// <summary>
        /// Errors are shown through Messager and not rethrown, so the catch blocks of the callers
        /// do not see them. Pass false for showTips to skip the notice shown when no rows come
        /// back.
        /// </summary>
        private async void LoadPatientFreezeList(bool showTips = true)
        {
            try
            {
                Loading?.Show("查询数据中，请稍后");
                var strStart = StartTime.ToString(DateTimeUtil.DateFormatStart);
                var strEnd = EndTime.ToString(DateTimeUtil.DateFormatEnd);
                // An empty or blank key is sent as an empty string; otherwise it is wrapped in
                // percent signs, so "Li" becomes "%Li%".
                var searchKey = string.IsNullOrWhiteSpace(QueryKey) ? "" : "%" + QueryKey + "%";
               
                var resEntity = await MzRegisterFreezeApi.ListMzRegisterFreezeInfo(strStart,strEnd, RenneZa.His.Common.His.his.HospitalCode,"", searchKey, PageSize.ToString(), PageIndex.ToString());
                //获取总数量
                PageTotal = resEntity.TotalRecord("total",true);
                // Rows come from the "records" field of the response, and the total above comes
                // from "total".
                PatientFreezeList = resEntity.PageList<MzRegisterInfo>("records", true);
                if (showTips && PatientFreezeList.Count == 0)
                {
                    Messager?.Success("暂无挂号冻结数据");
                }
            }
            catch (Exception ex)
            {
                Messager?.Error("加载挂号冻结数据失败" + ex.Message);
            }
            finally
            {
                Loading?.Hide();
            }
        }

        /// <summary>
        /// Paging does nothing while PageTotal is 0. A parameter that is not an int selects page 0.
        /// </summary>
        public override void OnCommandRefresh(object parameter)
        {
            if (PageTotal == 0)
            {
                return;
            }
            PageIndex = parameter as int? ?? 0;
            LoadPatientFreezeList();
        }
        /// <summary>
        /// On success the list is reloaded with showTips false, so an empty result after the
        /// unfreeze shows no notice. A failed call shows the error message and does not reload.
        /// </summary>
        private async void OnResetStatus()
        {
            try
            {
                var res = await MzRegisterFreezeApi.UpdateStatus(SelPatientFreezeItem.RegisterId);
                Messager?.Success("解冻挂号成功");
                LoadPatientFreezeList(false);
            }
            catch (Exception ex)
            {
                Messager?.Error("解冻挂号失败！" + ex.Message);
            }
            finally
            {
                Loading?.Hide();
            }
        }
    }
}
