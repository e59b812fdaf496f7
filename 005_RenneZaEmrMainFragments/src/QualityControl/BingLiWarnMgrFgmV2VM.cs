/*
 * Backs a paged list of clinical warning records that can be filtered by department, time range,
 * warning type and doctor, and locked or unlocked one at a time. Every value is kept in the base
 * class's keyed store through GetValue/SetValue. Init must run before any load: it fills the
 * department map that LoadData reads. Each command ends in LoadData, which fetches one page and
 * adds display fields and a Status to each record. The lock and unlock handlers check that Status
 * before calling the API.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using RenneZa.Api.V2.Emr.Api;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.Api.V2.His.Api;
using System.Dynamic;
using System.Windows.Input;
using RenneZa.Common.Command;

namespace RenneZa.Emr.Main.Fragments.QualityControl
{
    /// <summary>
    /// 临床警示V2版
    /// </summary>
    public class BingLiWarnMgrFgmV2VM : ListViewModel<dynamic>
    {
        #region CommandProp
        public ICommand RefreshCommand
        {
            get
            {
                return (ICommand)this.GetValue("RefreshCommand");
            }
            set
            {
                this.SetValue(value, "RefreshCommand");
            }
        }

        public ICommand LockCommand
        {
            get
            {
                return (ICommand)this.GetValue("LockCommand");
            }
            set
            {
                this.SetValue(value, "LockCommand");
            }
        }

        public ICommand UnlockCommand
        {
            get
            {
                return (ICommand)this.GetValue("UnlockCommand");
            }
            set
            {
                this.SetValue(value, "UnlockCommand");
            }
        }
        public ICommand SearchCommand
        {
            get
            {
                return (ICommand)this.GetValue("SearchCommand");
            }
            set
            {
                this.SetValue(value, "SearchCommand");
            }
        }
        public ICommand CommandPage
        {
            get
            {
                return (ICommand)this.GetValue("CommandPage");
            }
            set
            {
                this.SetValue(value, "CommandPage");
            }
        }
        #endregion

        #region Prop
        /// <summary>
        /// Choices for the warning-type filter. The empty key is the "全部" option and is the default
        /// set in Init.
        /// </summary>
        public Dictionary<string, string> WarnTypeMap
        {
            get
            {
                return (Dictionary<string, string>)this.GetValue("WarnTypeMap");
            }
            set
            {
                this.SetValue(value, "WarnTypeMap");
            }
        }
        /// <summary>
        /// Key from WarnTypeMap, passed unchanged to ListWarnByPage. It starts as "" from Init.
        /// </summary>
        public string WarnType
        {
            get
            {
                return this.GetString("WarnType");
            }
            set
            {
                this.SetValue(value, "WarnType");
            }
        }


        public DateTime? BeginTime
        {
            get
            {
                return (DateTime?)this.GetValue("BeginTime");
            }
            set
            {
                this.SetValue(value, "BeginTime");
            }
        }


        public DateTime? EndTime
        {
            get
            {
                return (DateTime?)this.GetValue("EndTime");
            }
            set
            {
                this.SetValue(value, "EndTime");
            }
        }

        /// <summary>
        /// The current page of records as returned by the API. LoadData adds RowNum, QcCount,
        /// Status and HasDoctor to each one.
        /// </summary>
        public List<dynamic> DocList
        {
            get
            {
                return (List<dynamic>)this.GetValue("DocList");
            }
            set
            {
                this.SetValue(value, "DocList");
            }
        }
        /// <summary>
        /// The selected record. The lock and unlock handlers read its Id, HospitalCode, CaseId and
        /// the Status that LoadData derived.
        /// </summary>
        public dynamic Doc
        {
            get
            {
                return this.GetValue("Doc");
            }
            set
            {
                this.SetValue(value, "Doc");
            }
        }

        /// <summary>
        /// Display text for each of the four Status values that LoadData can assign.
        /// </summary>
        public Dictionary<object, object> StatusMap
        {
            get
            {
                return (Dictionary<object, object>)this.GetValue("StatusMap");
            }
            set
            {
                this.SetValue(value, "StatusMap");
            }
        }
        /// <summary>
        /// Query-string parameters built once in Init from the current session's hospital code and
        /// department id.
        /// </summary>
        public string ZhuYuanDoctorParams
        {
            get
            {
                return this.GetString("ZhuYuanDoctorParams");
            }
            set
            {
                this.SetValue(value, "ZhuYuanDoctorParams");
            }
        }

        /// <summary>
        /// Doctor filter passed unchanged to ListWarnByPage. This class never sets it.
        /// </summary>
        public string ZhuYuanDoctorId
        {
            get
            {
                return this.GetString("ZhuYuanDoctorId");
            }
            set
            {
                this.SetValue(value, "ZhuYuanDoctorId");
            }
        }

        /// <summary>
        /// Maps department id strings to names, plus a "全院" key with an empty value. LoadData joins
        /// these keys when no single department is chosen.
        /// </summary>
        public Dictionary<string, string> KeShiMap
        {
            get
            {
                return (Dictionary<string, string>)this.GetValue("KeShiMap");
            }
            set
            {
                this.SetValue(value, "KeShiMap");
            }
        }
        /// <summary>
        /// Holds a KeShiMap key, not a department name. Empty or "全院" means all listed departments.
        /// </summary>
        public string SelectedKeShi
        {
            get
            {
                return this.GetString("SelectedKeShi");
            }
            set
            {
                this.SetValue(value, "SelectedKeShi");
            }
        }
        #endregion

        #region CmdFun
        private void OnSearchCommand(object obj)
        {
            LoadData();
        }
        private void OnRefreshCommand(object obj)
        {
            LoadData();
        }
        /// <summary>
        /// Only an int parameter triggers a load. Any other parameter type is ignored.
        /// </summary>
        private void OnCommandPage(object parameter)
        {
            if (parameter is int index)
            {
                LoadData(index);
            }
        }
        private async void OnLockCommand(object obj)
        {
            // Doc.Status comes from the last LoadData. Records in "deleteWarn" state get the same
            // prompt as having no selection.
            if(Doc is null || "deleteWarn".Equals(Doc.Status))
            {
                ShowErrorMsg("请选择记录！");
                return;
            }
            try
            {
                // After the call succeeds, the current page is reloaded so the record's derived
                // Status reflects the change.
                await RenneZa.Api.V2.Emr.Api.PatientCaseQcRecApi.Lock(Doc.Id);
                LoadData(this.PageIndex);
            }
            catch (Exception e)
            {
                ShowErrorMsg("锁定时出错！原因：" + e.Message);
            }
        }
        private async void OnUnlockCommand(object obj)
        {
            // Records already in "hideWarn" state cannot be sent through this path and show the
            // selection prompt instead.
            if (Doc is null || "hideWarn".Equals(Doc.Status))
            {
                ShowErrorMsg("请选择记录！");
                return;
            }
            try
            {
                await RenneZa.Api.V2.Emr.Api.PatientCaseQcRecApi.Unlock(Doc.HospitalCode, Doc.CaseId, Doc.Id);
                LoadData(this.PageIndex);
            }
            catch (Exception e)
            {
                ShowErrorMsg("锁定时出错！原因：" + e.Message);
            }
        }
        #endregion

        #region Fun
        /// <summary>
        /// Builds the lookup maps and filter defaults, loads the user's departments, then loads
        /// page 0.
        /// </summary>
        public async void Init()
        {
            try
            {
                StatusMap = new Dictionary<object, object>()
                {
                    { "warn", "警示" },
                    { "printWarn", "打印警示" },
                    { "hideWarn", "隐藏警示" },
                    { "deleteWarn", "删除警示" }
                };
                // The keys match Status values that LoadData derives, so the filter choices line
                // up with the rows' displayed state.
                WarnTypeMap = new Dictionary<string, string>()
                {
                    { "","全部"},
                    { "deleteWarn", "删除警示" },
                    { "hideWarn", "隐藏警示" }
                };
                ZhuYuanDoctorParams = $"page=user_select&userStatus=0&hospitalCode={His.Common.His.his.HospitalCode}&deptId={His.Common.His.his.DepartmentIdInt}";
                WarnType = "";
                try
                {
                    // If this department call fails, the inner catch reports it and KeShiMap stays
                    // unset, so no load happens.
                    List<dynamic> ksList = await GyUserManageDeptApi.ListUserOpDept(His.Common.His.his.HospitalCode, His.Common.His.his.UserId);
                    Dictionary<string, string> ksMap = new Dictionary<string, string>();
                    // The "全院" key is inserted first, so it comes first when LoadData joins the
                    // keys.
                    ksMap.Add("全院", "");
                    // The indexer is used rather than Add, so a repeated department id overwrites
                    // its name instead of throwing.
                    ksList.ForEach(ks => { ksMap[ks.Id + ""] = ks.DeptName; });
                    KeShiMap = ksMap;
                    SelectedKeShi = "全院";
                    LoadData();
                }
                catch (Exception e)
                {
                    ShowErrorMsg("初始化时出错！原因：" + e.Message);
                }

            }
            catch (Exception e)
            {
                ShowErrorMsg("初始化时出错！原因：" + e.Message);
            }

        }
        #endregion
        #region ~LoadData
        /// <summary>
        /// 加载数据
        /// </summary>
        private async void LoadData(int index=0)
        {
            // LoadData is async void, so every failure, including a missing BeginTime or EndTime,
            // must be caught here and shown as a message.
            try
            {
                string ksStr = "";
                // Joins every key with commas and drops the trailing comma. With keys "全院", "12"
                // and "15" this builds "全院,12,15".
                if(string.IsNullOrEmpty(SelectedKeShi)|| SelectedKeShi.Contains("全院"))
                {
                    foreach (string ks in KeShiMap.Keys)
                    {
                        ksStr += ks + ",";
                    }
                    ksStr = ksStr.Substring(0, ksStr.Length - 1);
                }
                else
                {
                    ksStr = SelectedKeShi;
                }
                // Strips the "全院" marker from the joined list. "全院,12,15" becomes ",12,15"; a
                // single selected id such as "12" is unchanged.
                ksStr = ksStr.Replace("全院", "");
                var data = await RenneZa.Api.V2.Emr.Api.PatientCaseQcRecApi.ListWarnByPage(His.Common.His.his.HospitalCode, ksStr, 
                    BeginTime.Value, EndTime.Value, WarnType, ZhuYuanDoctorId, PageSize, index);
                // PageIndex and PageTotal are updated only after the fetch succeeds, so a failed
                // page request keeps the previous index.
                PageIndex = index;
                PageTotal = data.Total;
                DocList = data.DataList;
                DocList?.ForEach(doc =>
                {
                    // The sign of RN picks the layout. RN = -3 gives RowNum 3 with QcCount "死亡".
                    // RN = 5 gives RowNum "死亡" with QcCount 5.
                    var a = (decimal)doc.RN;
                    if (a<0)
                    {
                        doc.RowNum = a * -1;
                        doc.QcCount = "死亡";
                    }
                    else
                    {
                        doc.RowNum = "死亡";
                        doc.QcCount = a;
                    }

                    // The checks run in order, so HideTime wins over the flags. DeleteFlag 1 with
                    // PrintFlag 1 gives "printWarn", and DeleteFlag 1 alone gives "deleteWarn".
                    doc.Status = "warn";
                    if (doc.HideTime != null)
                    {
                        doc.Status = "hideWarn";
                    }
                    else if (doc.DeleteFlag == 1 && doc.PrintFlag == 1)
                    {
                        doc.Status = "printWarn";
                    }
                    else if (doc.DeleteFlag == 1)
                    {
                        doc.Status = "deleteWarn";
                    }

                    // HasDoctor is a display string: "有" when Doctor is present, "无" otherwise.
                    if(doc.Doctor != null)
                    {
                        doc.HasDoctor = "有";
                    }
                    else
                    {
                        doc.HasDoctor = "无";
                    }
                });
            }
            catch (Exception e)
            {
                ShowErrorMsg("获取临床警示记录时出错！原因：" + e.Message);
            }
        }
        #endregion
        /// <summary>
        /// Sets the paging size and default time range before Init, so the first load has both
        /// dates.
        /// </summary>
        public BingLiWarnMgrFgmV2VM()
        {
            PageSize = 50;
                // Keeps the current time of day, so one month ago at this moment marks the window
                // start.
                BeginTime = DateTime.Now.AddMonths(-1);
            // Today at 23:59:59, so records from the whole current day fall inside the range.
            EndTime = DateTime.Now.Date.AddHours(23).AddMinutes(59).AddSeconds(59);
            // Refresh and Search both reload page 0. Lock and Unlock reload the current page.
            RefreshCommand = new ActionCommand(OnRefreshCommand, 500);
            SearchCommand = new ActionCommand(OnSearchCommand, 500);
            UnlockCommand = new ActionCommand(OnUnlockCommand, 500);
            LockCommand = new ActionCommand(OnLockCommand, 500);
            CommandPage = new ActionCommand(OnCommandPage, 500);
        }
    }
}
