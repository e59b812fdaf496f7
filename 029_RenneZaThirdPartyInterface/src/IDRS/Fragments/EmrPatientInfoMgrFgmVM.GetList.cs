/*
 * Loads the electronic medical record list for the selected extra menu item. GetList works on a
 * background task: GetDataPatients fetches records, which are narrowed to the selected menu code,
 * capped at the filter's row count and kept only when signed and both approval flags are "是". They
 * are then copied into SourceDataList. GetfilterCnt turns CurPara entries into a FilterCnt, of
 * which only the row count is read here. Exceptions from the task are absorbed by the
 * continuation.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using RenneZa.Common;
using RenneZa.Common.Fragments;
using RenneZa.Controls;

namespace RenneZa.ThirdParty.Interface.IDRS.Fragments
{
    /// <summary>
    /// 病历列表管理类
    /// </summary>
    public partial class EmrPatientInfoMgrFgmVM : ListViewModel<dynamic>
    {
        private EmrOutpatiResultDbContext ds = new EmrOutpatiResultDbContext();

        /// <summary>
        /// 列表性别
        /// </summary>
        public ObservableCollection<SexModel> SexType
        {
            get;
            set;
        }



        public override async Task GetList()
        {
            // If SelectedItem is not an EmrExtraMenuItemModel, exlab is null, so reading its Code
            // inside the task throws, and the continuation below absorbs that.
            dynamic exlab = this.QueryExtraObj.SelectedItem as EmrExtraMenuItemModel;

            var isMz = CurPara["isMz"];


            EmrInpatiInfoDbContext utilDao = new EmrInpatiInfoDbContext();

            FilterCnt filter = GetfilterCnt();
            await Task.Factory.StartNew(() =>
            {
                int totalCount = -111;

                List<dynamic> data = GetDataPatients(isMz);

                // The row cap is applied before the sign check, so with a cap of 50 and 20 of
                // those 50 unsigned, at most 30 rows appear.
                var newData = data.Where(item =>
                {
                    return Equals(exlab.Code, item.ExtraMenuCode);

                }).Take(filter.RowCout).ToList();

                //添加过滤电子病历是否已签

                newData = newData.Where(d =>
                {
                    // Each record is tried as both the outpatient and the inpatient type; a record
                    // of neither type is dropped.
                    EmrOutpatiInfo outEmr = d as EmrOutpatiInfo;
                    EmrInpatiInfo inEmr = d as EmrInpatiInfo;
                    if (outEmr != null)
                    {
                        if (outEmr.SignState == "是" && outEmr.IsSprWan == "是" && outEmr.IsSprOver == "是")
                        {
                            return true;
                        }
                    }
                    if (inEmr != null)
                    {
                        if (inEmr.SignState == "是" && inEmr.IsSprWan == "是" && inEmr.IsSprOver == "是")
                        {
                            return true;
                        }
                    }
                    return false;
                }).ToList();





                this.SourceDataList.Clear();
                if (newData != null)
                {
                    foreach (var x in newData)
                    {
                        this.SourceDataList.Add(x);
                    }
                }
                // TotalCount receives the fixed value set above rather than a count, while
                // RealCount is the number of rows actually added, 0 when nothing passes.
                this.TotalCount = totalCount;
                this.RealCount = newData == null ? 0 : newData.Count;
            }).ContinueWith(t =>
            {
                if (t.IsFaulted)
                {
                    // Returning true marks every inner exception handled, so the awaited GetList
                    // completes normally and the list keeps whatever state it reached.
                    t.Exception.Handle(ex => true);
                }
            });
        }

        private FilterCnt GetfilterCnt()
        {
            FilterCnt filter = new FilterCnt();
            if (CurPara.ContainsKey("startDt"))
            {
                filter.FilterItems.Add(new FilterItem("TreatDay", FilterType.GreaterThan, CurPara["startDt"]));
            }
            if (CurPara.ContainsKey("endDt"))
            {
                filter.FilterItems.Add(new FilterItem("TreatDay", FilterType.LessThan, CurPara["endDt"]));
            }
            if (CurPara.ContainsKey("bookStatus"))
            {
                filter.FilterItems.Add(new FilterItem("BookStatus", FilterType.Equal, CurPara["bookStatus"]));
            }
            //传染病过滤
            if (CurPara.ContainsKey("ECMRRisk") && CurPara["ECMRRisk"].ToString() != "1")
            {
                // Added only when ECMRRisk is present and its text is not "1"; a value of "1" adds
                // no condition.
                filter.FilterItems.Add(new FilterItem("ECMRRisk", FilterType.Equal, CurPara["ECMRRisk"]));
            }
            filter.FilterItemType = FilterType.Equal;
            return filter;
        }

        private List<Object> GetDataPatients(bool isMz)
        {
            List<Object> data = new List<object>();
            // Records are fetched only when HISSystem equals the lowercase name of EnumSystem.MOS;
            // otherwise the empty list is returned.
            if (HISSystem == EnumSystem.MOS.ToString().ToLower())
            {
                if (isMz)
                {
                    EmrOutpatiResultDbContext ocontext = new EmrOutpatiResultDbContext();
                }
                else
                {
                    EmrInpatiInfoDbContext context = new EmrInpatiInfoDbContext();
                    // Inpatient records for the QueryTimeStart to QueryTimeEnd range replace the
                    // empty list.
                    data = context.GetInPatient(this.QueryTimeStart, this.QueryTimeEnd);
                }
            }
            return data;
        }
    }
}
