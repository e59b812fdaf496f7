/*
 * Backs a prescription sampling review screen, with YfSamplingDetails as the state its three
 * commands share. InitDatas must run first: it fills the lookup maps, sets the default Status and
 * creates the commands, which are null until then. The search command replaces YfSamplingDetails
 * with server records for the date range and Status. The review command opens a sub-fragment over
 * those records, or over only the unreviewed ones. The status command posts the ids of the
 * selected rows and updates their local Status only when the server confirms every id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using RenneZa.Common.Command;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.His.Common;
using RenneZa.His.Models.Db;
using RenneZa.His.Models.View;

namespace RenneZa.His.YaoFang.Fragments.Review
{
    public class PrescriptionReviewViewMode : ListViewModel<Dictionary<object, object>>
    {
        /// <summary>
        /// The getter passes the first day of the previous calendar month, taken from the current
        /// clock, to GetDateTime.
        /// </summary>
        public DateTime BeginDate
        {
            get
            {
                return GetDateTime(DateTimeUtil.GetMonthsFirstDay(DateTime.Now.AddMonths(-1)));
            }
            set
            {
                SetValue(value);
            }
        }

        /// <summary>
        /// The getter passes the last day of the previous calendar month to GetDateTime, so the
        /// default range covers one whole month.
        /// </summary>
        public DateTime EndDate
        {
            get
            {
                return GetDateTime(DateTimeUtil.GetMonthsLastDay(DateTime.Now.AddMonths(-1)));
            }
            set
            {
                SetValue(value);
            }
        }

        public Dictionary<object, object> BusTypeMap
        {
            get
            {
                return GetValue<Dictionary<object, object>>("BusTypeMap");
            }
            set
            {
                SetValue(value);
            }
        }

        public Dictionary<object, object> StatusMap
        {
            get
            {
                return GetValue<Dictionary<object, object>>("StatusMap");
            }
            set
            {
                SetValue(value);
            }
        }

        /// <summary>
        /// This is sent as the "status" query argument when searching. InitDatas sets it to 1,
        /// which StatusMap labels 未审核.
        /// </summary>
        public int Status
        {
            get
            {
                return GetInt("Status");
            }
            set
            {
                SetValue(value);
            }
        }

        public List<YfSamplingDetailExt> YfSamplingDetails
        {
            get
            {
                return GetValue<List<YfSamplingDetailExt>>("YfSamplingDetails");
            }
            set
            {
                SetValue(value);
            }
        }

        public ICommand CommandSearch
        {
            get
            {
                return GetValue<ICommand>("CommandSearch");
            }
            set
            {
                SetValue(value);
            }
        }

        public ICommand CommandPrescriptionReview
        {
            get
            {
                return GetValue<ICommand>("CommandPrescriptionReview");
            }
            set
            {
                SetValue(value);
            }
        }

        public ICommand CommandChangeStatus
        {
            get
            {
                return GetValue<ICommand>("CommandChangeStatus");
            }
            set
            {
                SetValue(value);
            }
        }


        /// <summary>
        /// PrescriptionReview pushes its sub-fragment through this, so it must be assigned before
        /// that command runs.
        /// </summary>
        internal Fragment Fragment;

        internal void InitDatas()
        {
            try
            {
                // The keys are boxed ints, so a lookup matches only with int keys; for example, a
                // long 1 or a string "1" finds nothing.
                BusTypeMap = new Dictionary<object, object>() { { 1, "门诊处方" }, { 2, "住院处方" } };
                StatusMap = new Dictionary<object, object>() { { 1, "未审核" }, { 2, "合格" }, { 3, "不合格" } };
                Status = 1;
                // Bindings to the commands see null until these assignments run.
                CommandSearch = new ActionCommand(LoadUserSamplingRecords);
                CommandPrescriptionReview = new ActionCommand(PrescriptionReview);
                CommandChangeStatus = new ActionCommand(ChangeStatus);
            }
            catch (Exception ex)
            {
                WdWinUtils.Alert(Messager, ex.Message);
            }

        }

        /// <summary>
        /// 加载抽检记录 异步请求
        /// </summary>
        /// <param name="obj"></param>
        private async void LoadUserSamplingRecords(object obj)
        {
            try
            {
                Loading?.Show();
                // The list is cleared before the request, so a failed search leaves an empty list
                // rather than stale rows.
                YfSamplingDetails = new List<YfSamplingDetailExt>();
                // The end date is stretched to the end of its day and the start to the start of
                // its day, so both boundary days are fully included.
                var endTime = DateTimeUtil.DayToEnd(EndDate);
                var startTime = DateTimeUtil.DayToSrart(BeginDate);
                // The range is checked against a span limit of 12 before any request. Anything
                // this throws reaches the catch and is shown as an alert.
                DateTimeUtil.CheckDateSpanLimit(startTime, endTime, 12);
                // The query takes long timestamps, not DateTime values.
                var startUnix = DateTimeUtil.DateTimeToLongTimeStamp(startTime);
                var endUnix = DateTimeUtil.DateTimeToLongTimeStamp(endTime);
                YfSamplingDetails = await Renneza.Service.Client.ServiceRequestV2.Get("/yaofang/Review/exampleNoReviewList")
                    .Arg("startTime", startUnix).Arg("endTime", endUnix).Arg("status", Status).RequestList<YfSamplingDetailExt>();
            }
            catch (Exception ex)
            {
                WdWinUtils.Alert(Messager, ex.Message);
            }
            finally
            {
                Loading?.Hide();
            }
        }



        private void PrescriptionReview(object obj)
        {
            // Both branches below start from this list as it is right now.
            var details = this.YfSamplingDetails;
            if (details == null || details.Count == 0)
            {
                WdWinUtils.Alert(Messager, "暂无处方信息");
                return;
            }
            // The command parameter picks the scope. "5" keeps only records with Status 1, and any
            // other value passes the whole list.
            var categories = obj.ToString();
            List<YfSamplingDetailExt> yfSamplingDetailsExt;
            if ("5".Equals(categories))
            {
                // For example, statuses [1, 2, 1, 3] give the two records with Status 1. If none
                // match, the user is alerted and nothing opens.
                yfSamplingDetailsExt = details?.FindAll(delegate (YfSamplingDetailExt yfSamplingDetail) { return yfSamplingDetail.Status == 1; });
                if (yfSamplingDetailsExt == null || yfSamplingDetailsExt.Count == 0)
                {
                    WdWinUtils.Alert(Messager, "未查询到未审核处方！");
                    return;
                }
            }
            else
            {
                yfSamplingDetailsExt = details;
            }
            var prescriptionReviewSubFragment = new PrescriptionReviewSubFragment(yfSamplingDetailsExt);
            // The sub-fragment receives the chosen list itself. When the parameter is not "5",
            // that is the same object as YfSamplingDetails.
            Fragment.FragmentStackPushToTopParent(new FragmentHolder(prescriptionReviewSubFragment));
        }

        /// <summary>
        /// 批量修改状态
        /// </summary>
        /// <param name="obj"></param>
        private async void ChangeStatus(object obj)
        {
            try
            {
                // Loading is shown before validation, so the finally block still hides it on each
                // early return.
                Loading?.Show();
                var details = this.YfSamplingDetails;
                if (details == null || details.Count == 0)
                {
                    WdWinUtils.Alert(Messager, "暂无处方信息");
                    return;
                }

                // The command parameter becomes the new status and must parse as an int. A parse
                // error is caught and alerted.
                var status = int.Parse(obj.ToString());
                var yfSamplingDetailsExt = details.FindAll(delegate (YfSamplingDetailExt yfSamplingDetail) { return yfSamplingDetail.IsSelected; });
                if (yfSamplingDetailsExt.Count == 0)
                {
                    WdWinUtils.Alert(Messager, "未查询到操作项");
                    return;
                }
                // One selected record with Status 3 (unqualified) blocks the whole batch; the row
                // number shown is its 1-based position in the full list, not in the selection.
                var badYfsrecept = yfSamplingDetailsExt.FirstOrDefault(delegate (YfSamplingDetailExt yfSamplingDetail) { return yfSamplingDetail.Status == 3; });
                if (badYfsrecept != null)
                {
                    var index = details.IndexOf(badYfsrecept);
                    WdWinUtils.Alert(Messager, string.Format("当前第{0}行状态已为'不合格',不可点评!", index + 1));
                    return;
                }
                // Only ids are posted. The local records are changed afterwards, and only on
                // confirmation.
                var ids = yfSamplingDetailsExt.Select(yfSamplingDetail => yfSamplingDetail.Id).ToList();

                var result = await Renneza.Service.Client.ServiceRequestV2.Post("/yaofang/Review/reviewYfSamplingDetail")
                    .Json().Add("ids", ids).Add("status", status).RequestOne<int>();
                // The server answers with a count, and local statuses change only when it equals
                // the number of ids sent. For example, if 3 ids are sent and 2 come back, the user
                // sees 审核失败 and no row changes.
                if (result == ids.Count)
                {
                    foreach (var yfSamplingDetailExt in yfSamplingDetailsExt)
                    {
                        // Updating the local records keeps the list in step with the server
                        // without another search.
                        yfSamplingDetailExt.Status = status;
                    }
                    WdWinUtils.Alert(Messager, "修改成功");
                }
                else
                {
                    WdWinUtils.Alert(Messager, "审核失败");
                }
                yfSamplingDetailsExt = null;
                ids = null;
            }
            catch (Exception ex)
            {
                WdWinUtils.Alert(Messager, ex.Message);
            }
            finally
            {
                Loading?.Hide();
            }
        }
    }
}
