/*
 * Drives a screen for report export jobs, kept in three levels: a paged list of main jobs, the
 * sheet jobs of the selected main job, and the field mappings of the selected sheet. InitData sets
 * up the commands and the default date range, loads the hospital lookup and the audit status
 * dictionary, then calls LoadFileData. Each level reloads the next: LoadFileData selects the first
 * main job and calls LoadSheetList, which selects the first sheet and calls GetFeilds. The
 * double-click handlers re-enter this chain at the sheet or field level. Upload saves a new main
 * job from an import dialog, Check sends an audit result with the mappings joined into
 * pipe-separated strings, and Export writes one record to a JSON file.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Renneza.Service.Client.Data;
using RenneZa.Api.V2.His.Api;
using RenneZa.Common;
using RenneZa.Common.Command;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.His.Common.Api.Auto;
using RenneZa.His.Common.HisCache;
using RenneZa.His.Models.Db;

namespace RenneZa.His.Common.Fragments
{
    /// <summary>
    /// Every property keeps its value under a string key through GetValue/SetValue. Some keys
    /// differ in case from the property name, such as "hospitalCode" and "begin", so code that
    /// reads the store by key must use those exact strings.
    /// </summary>
    public class ReportMgtModel : ListViewModel<ExpandoObject>
    {
        //主表
        public List<GyHospitalExportJobMain> GyHospitalExportJobMainList
        {
            get => GetValue<List<GyHospitalExportJobMain>>("GyHospitalExportJobMainList");
            set => SetValue(value, "GyHospitalExportJobMainList");
        }
        //当前主表
        public GyHospitalExportJobMain SelectGyHospitalExportJobMain
        {
            get => GetValue<GyHospitalExportJobMain>("SelectGyHospitalExportJobMain");
            set => SetValue(value, "SelectGyHospitalExportJobMain");
        }
        //sheet子表
        public List<GyHospitalExportJob> GyHospitalExportJobList
        {
            get => GetValue<List<GyHospitalExportJob>>("GyHospitalExportJobList");
            set => SetValue(value, "GyHospitalExportJobList");
        }
        /// <summary>
        /// 是否编辑
        /// </summary>
        public bool IsRowEdit
        {
            get => GetBool("IsRowEdit");
            set => this.SetValue(value, "IsRowEdit");
        }

        /// <summary>
        /// 当前sheet子表
        /// </summary>
        public GyHospitalExportJob SelectGyHospitalExportJob
        {
            get => GetValue<GyHospitalExportJob>("SelectGyHospitalExportJob");
            set => SetValue(value, "SelectGyHospitalExportJob");
        }

        /// <summary>
        /// 医疗机构编码
        /// </summary>
        public string HospitalCode
        {
            // HospitalCode, FileName, Begin and End are the filters that LoadFileData sends with
            // each list query.
            get => GetString("hospitalCode");
            set => SetValue(value, "hospitalCode");
        }

        /// <summary>
        /// 文件名
        /// </summary>
        public string FileName
        {
            get => GetString("fileName");
            set => SetValue(value, "fileName");
        }

        /// <summary>
        /// 文件时间
        /// </summary>
        public DateTime Begin
        {
            // DateTime.Now is passed to GetDateTime as its first argument, next to the key, for
            // both Begin and End.
            get => GetDateTime(DateTime.Now, "begin");
            set => SetValue(value, "begin");
        }

        public DateTime End
        {
            get => GetDateTime(DateTime.Now, "end");
            set => SetValue(value, "end");
        }

        /// <summary>
        /// Maps dictionary Id to Name, both boxed as object, and is filled in InitData from the
        /// local cache entry "AuditStatus".
        /// </summary>
        public Dictionary<object, object> AuditStatusList
        {
            get => GetValue<Dictionary<object, object>>("AuditStatusList");
            set => SetValue(value, "AuditStatusList");
        }

        public string AuditStatus
        {
            get => GetString("AuditStatus");
            set => SetValue(value, "AuditStatus");
        }

        /// <summary>
        /// Holds one entry per source column of the selected sheet. GetFeilds builds it and
        /// OnCommandCheck reads it back to build the audit request.
        /// </summary>
        public List<ExportFields> ExportFieldList
        {
            get => GetValue<List<ExportFields>>("ExportFieldList");
            set => SetValue(value, "ExportFieldList");
        }

        /// <summary>
        /// Holds the rows returned by GetSourceFeilds. GetFeilds searches them by their Field
        /// member to find a default export name.
        /// </summary>
        public List<object> ExportRows
        {
            get => GetValue<List<object>>("ExportRows");
            set => SetValue(value, "ExportRows");
        }

        /// <summary>
        /// The entries are read dynamically through their Code and Name members.
        /// </summary>
        public List<object> HospitalDatas
        {
            get => GetValue<List<object>>("HospitalDatas");
            set => SetValue(value, "HospitalDatas");
        }
        public Dictionary<object, object> HospitalDataMap
        {
            get => GetValue<Dictionary<object, object>>("HospitalDataMap");
            set => SetValue(value, "HospitalDataMap");
        }

        public string SqlQuery
        {
            get => GetString("SqlQuery");
            set => SetValue(value, "SqlQuery");
        }


        #region Command
        /// <summary>
        /// 上传
        /// </summary>
        public ICommand CommandUpload
        {
            get => GetValue<ICommand>("CommandUpload");
            set => SetValue(value, "CommandUpload");
        }

        /// <summary>
        /// 审批
        /// </summary>
        public ICommand CommandCheck
        {
            get => GetValue<ICommand>("CommandCheck");
            set => SetValue(value, "CommandCheck");
        }

        /// <summary>
        /// 启动
        /// </summary>
        public ICommand CommandStartDownLoad
        {
            get => GetValue<ICommand>("CommandStartDownLoad");
            set => SetValue(value, "CommandStartDownLoad");
        }

        /// <summary>
        /// 导出
        /// </summary>
        public ICommand CommandExport
        {
            get => GetValue<ICommand>("CommandExport");
            set => SetValue(value, "CommandExport");
        }

        /// <summary>
        /// 查询
        /// </summary>
        public ICommand CommandQuery
        {
            get => GetValue<ICommand>("CommandQuery");
            set => SetValue(value, "CommandQuery");
        }

        public ICommand GenerateSqlCommand
        {
            get => GetValue<ICommand>("GenerateSqlCommand");
            set => SetValue(value, "GenerateSqlCommand");
        }
        #endregion

        #region Intialize And IO
        /// <summary>
        /// Because this is async void, callers cannot await it. The two try blocks are separate, so
        /// a failure loading hospitals still lets the audit statuses and the job list load.
        /// </summary>
        internal async void InitData()
        {
            CommandUpload = new ActionCommand(OnCommandUpload);
            CommandCheck = new ActionCommand(OnCommandCheck);
            CommandStartDownLoad = new ActionCommand(OnCommandStartDownLoad);
            CommandExport = new ActionCommand(OnCommandExport);
            GenerateSqlCommand = new ActionCommand(OnGenerateSqlCommand);
            // AddHours(0), AddMinutes(0) and AddSeconds(0) leave the time unchanged, so Begin is
            // this moment one month ago. End adds 23:59:59 to now, so at 14:30 today End becomes
            // 14:29:59 tomorrow.
            Begin = DateTime.Now.AddMonths(-1).AddHours(0).AddMinutes(0).AddSeconds(0);
            End = DateTime.Now.AddHours(23).AddMinutes(59).AddSeconds(59);
            CommandQuery = new ActionCommand(OnCommandQuery);
            try
            {
                HospitalDatas = await GyDictHospitalInfoApi.Hospitals();
                // Maps hospital Code to Name. A duplicate Code makes ToDictionary throw, which is
                // reported as a warning.
                HospitalDataMap = this.HospitalDatas.ToDictionary(k => ((dynamic)k).Code, v => ((dynamic)v).Name);
            }
            catch (Exception ex)
            {
                Messager?.Warning(ex.Message);
            }
            // Keeps the list non-null before the first query, so bindings start with an empty
            // collection.
            if (GyHospitalExportJobMainList == null)
                GyHospitalExportJobMainList = new List<GyHospitalExportJobMain>();
            try
            {
                // A duplicate Id in the cached dictionary makes ToDictionary throw, which lands in
                // this catch. LoadFileData is async void and handles its own failures, so this
                // catch covers only its synchronous start.
                this.AuditStatusList = HisLocalCacheUtil.LoadBaseDict("AuditStatus").ToDictionary(k => (object)k.Id, v => (object)v.Name);
                LoadFileData();
            }
            catch (Exception ex)
            {
                Messager?.Warning(ex.Message);
            }
        }

        /// <summary>
        /// 查询医保审核报表任务
        /// </summary>
        internal async void LoadFileData(int pageIndex = 0)
        {
            try
            {
                Loading?.Show("请稍候");
                // pageIndex defaults to 0, so calls without an argument return to the first page.
                // The filter values are read from the properties at the moment of the call.
                var datas = await GyHospitalExportJobMainApi.List(new Dictionary<string, object>
                { 
                    {"hospitalCode" , this.HospitalCode },
                    {"begin" , this.Begin },
                    {"end" , this.End },
                    {"fileName" , this.FileName },
                }, PageSize, pageIndex);
                // PageIndex and PageTotal are set only after the request returns, so a failed
                // request leaves the previous paging values in place.
                PageIndex = pageIndex;
                PageTotal = datas.Total;
                GyHospitalExportJobMainList = datas.DataList;
                this.Message = $"合计 {PageTotal} 个文件，请点击文件查看文件详情。";
                // An empty result gives a null selection, and LoadSheetList then skips loading.
                this.SelectGyHospitalExportJobMain = GyHospitalExportJobMainList?.FirstOrDefault();
                //加载子表数据
                LoadSheetList();
            }
            catch (Exception ex)
            {
                this.ShowErrorMsg("查询失败，错误：" + ex.Message, IconType.Error);
            }
            finally
            {
                // Runs on both success and error. LoadSheetList shows and hides the indicator
                // again on its own.
                Loading?.Hide();
            }
        }

        /// <summary>
        /// 加载子表
        /// </summary>
        internal async void LoadSheetList()
        {
            try
            {
                // Nothing is loaded, and the indicator is not shown, until a main job is selected.
                if (SelectGyHospitalExportJobMain != null)
                {
                    Loading?.Show("请稍候");
                    //清空数据
                    GyHospitalExportJobList = new List<GyHospitalExportJob>();
                    var datas = await GyHospitalExportJobApi.List(SelectGyHospitalExportJobMain.Id);
                    GyHospitalExportJobList = datas;
                    // Selecting the first sheet and then calling GetFeilds builds the field
                    // mappings for it.
                    this.SelectGyHospitalExportJob = this.GyHospitalExportJobList.FirstOrDefault();
                    //获取字段
                    GetFeilds();
                }
            }
            catch (Exception ex)
            {
                this.ShowErrorMsg("查询失败，错误：" + ex.Message, IconType.Error);
            }
            finally
            {
                Loading?.Hide();
            }
        }

        /// <summary>
        /// Rebuilds ExportFieldList for the selected sheet from its SourceRows, the source rows
        /// from the server, and, for audited sheets, the saved export names and conditions. A null
        /// selection leaves the current list unchanged.
        /// </summary>
        internal async void GetFeilds()
        {
            try
            {
                string[] exportRows = null;
                Dictionary<string, string> search = new Dictionary<string, string>();
                if (this.SelectGyHospitalExportJob != null)
                {
                    // Status 2 is the value OnCommandCheck sends for a passed audit. Only then are
                    // the saved ExportRows and Search reused; for any other status, export names
                    // come from the source rows lookup.
                    if (SelectGyHospitalExportJob.AuditStatus == 2)
                    {
                        if (!string.IsNullOrEmpty(this.SelectGyHospitalExportJob.ExportRows))
                        {
                            exportRows = this.SelectGyHospitalExportJob.ExportRows?.Split('|');
                        }
                        if (!string.IsNullOrEmpty(this.SelectGyHospitalExportJob.Search))
                        {
                            string[] searchList = this.SelectGyHospitalExportJob.Search?.Split('|');
                            // Search has the form "name=value|name=value". For example,
                            // "Age=18|Sex=M" gives {Age: "18", Sex: "M"}. Items without exactly
                            // one '=' are dropped, and a repeated name makes ToDictionary throw,
                            // which is shown by the catch below.
                            search = searchList.Select(item => item.Split('=')).Where(parts => parts.Length == 2).ToDictionary(parts => parts[0].Trim(), parts => parts[1].Trim());
                        }
                    }
                    // The source rows are looked up by the sheet's file name and hospital code.
                    var rows = await GyHospitalExportJobApi.GetSourceFeilds(this.SelectGyHospitalExportJob.FileName, this.SelectGyHospitalExportJob.HospitalCode);
                    this.ExportRows = rows;
                    // SourceRows is split on '|' and one ExportFields is made per entry. Sort
                    // numbers the entries from 1, so "PAT_NAME|AGE" gives Sort 1 and 2.
                    string[] feilds = this.SelectGyHospitalExportJob.SourceRows?.Split('|');
                    ExportFieldList = new List<ExportFields>();
                    ExportFields exportFields = null;

                    for (int i = 0; i < feilds.Length; i++)
                    {
                        exportFields = new ExportFields();
                        exportFields.Sort = i + 1;
                        exportFields.SourceField = feilds[i];
                        // Saved export names are taken by position, which is why OnCommandCheck
                        // keeps empty entries in ExportRows. Otherwise the name comes from the
                        // first source row whose Field contains the source name as a substring, so
                        // source "AGE" matches Field "PAT_AGE". If no row matches, the name is
                        // null.
                        exportFields.ExportField = exportRows != null && exportRows.Length != 0 ? exportRows[i] : ((dynamic)rows.Find(a => ((dynamic)a)?.Field?.IndexOf(exportFields.SourceField) > -1))?.Name;
                        // The condition is found by export name in the parsed Search map. With an
                        // empty map it stays null.
                        exportFields.SearchCondition = search?.Count > 0 && search.ContainsKey(exportFields.ExportField) ? search[exportFields.ExportField] : null;
                        this.ExportFieldList.Add(exportFields);
                    }
                }
            }
            catch (Exception ex)
            {
                this.ShowErrorMsg(ex.Message);
            }
        }
        #endregion

        #region view events
        /// <summary>
        /// Reloads the sheets for whatever main job is currently selected. Because LoadSheetList is
        /// async void, this catch covers only its synchronous start, and later errors are shown
        /// inside it.
        /// </summary>
        internal void Main_OnMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            try
            {
                //加载子表数据
                LoadSheetList();
            }
            catch (Exception ex)
            {
                this.ShowErrorMsg(ex.Message);
            }
        }

        /// <summary>
        /// Rebuilds the field mappings for the currently selected sheet. As with the main grid,
        /// errors after the first await are handled inside GetFeilds.
        /// </summary>
        internal void Sheet_OnMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            try
            {
                //获取字段
                GetFeilds();
            }
            catch (Exception ex)
            {
                this.ShowErrorMsg(ex.Message);
            }
        }
        #endregion

        #region command handler
        private void OnCommandQuery(object obj)
        {
            try
            {
                Loading.Show();

                // Re-runs the list query for the current page with the current filter values.
                LoadFileData(PageIndex);

            }
            catch (Exception ex)
            {
                this.Messager.Error(ex.Message);
            }
            finally
            {
                Loading.Hide();
            }
        }

        //医疗机构字段导入
        private void OnCommandUpload(object obj)
        {
            try
            {
                // The import dialog's model is saved only when the dialog returns true. Cancelling
                // does nothing further.
                ImportFgm importFgm = new ImportFgm();
                var window = new FragmentDialogWindow(importFgm);
                if (window.ShowDialog() == true)
                {
                    OnSaveExcelData(importFgm.Model);
                }
            }
            catch (Exception ex)
            {
                // Errors here are shown in a modal alert rather than through ShowErrorMsg.
                WdWinUtils.Alert(ex.Message, "系统提示");
            }
            finally
            {
                Loading?.Hide();
            }
        }

        private async void OnSaveExcelData(ImportFgmVM ImportInfo)
        {
            try
            {
                // Begin and End are cut to their Date part, so both are sent at midnight. The
                // sheet list from the import dialog is sent as it is.
                var param = new Dictionary<string, object>
                {
                    { "hospitalCode", ImportInfo.HospitalCode },
                    { "applier", ImportInfo.Applier },
                    { "belongDepartment", ImportInfo.BelongDepartment },
                    { "phone", ImportInfo.Phone },
                    { "lastTime", ImportInfo.LastTime },
                    { "begin", ImportInfo.Begin.Date },
                    { "end", ImportInfo.End.Date },
                    { "fileName", ImportInfo.FileName },
                    { "gyHospitalExportJobList", ImportInfo.GyHospitalExportJobList }
                };
                await GyHospitalExportJobMainApi.Save(param);
                // After saving, the list reloads from the first page, with the default pageIndex,
                // so the new job can be seen.
                LoadFileData();
            }
            catch (Exception ex)
            {
                this.ShowErrorMsg("导入失败，错误：" + ex.Message, IconType.Error);
            }
        }

        /// <summary>
        /// 审批
        /// </summary>
        /// <param name="obj"></param>
        private async void OnCommandCheck(object obj)
        {
            try
            {
                // The check dialog supplies Pass and Remark through its Model.
                var window = new CheckFgm();
                var pd = new FragmentDialogWindow(window);

                if (pd.ShowDialog() == true)
                {
                    // The request carries only the id, hospital code, status, remark and the three
                    // joined strings built below.
                    GyHospitalExportJob item = new GyHospitalExportJob();
                    item.Id = SelectGyHospitalExportJob.Id;
                    item.HospitalCode = this.SelectGyHospitalExportJob.HospitalCode;
                    // A pass is sent as 2 and anything else as 3. Status 2 is what GetFeilds
                    // treats as having saved mappings.
                    item.AuditStatus = window.Model.Pass ? 2 : 3;
                    item.Remark = window.Model.Remark;
                    //判断是否选择导出字段
                    if (this.ExportFieldList.Where(p => p.ExportField == null)?.ToList()?.Count == this.ExportFieldList?.Count)
                    {
                        Messager?.Warning("请选择导出列！");
                        return;
                    }

                    //发送审核请求
                    List<string> exportRows = new List<string>();
                    List<string> conditions = new List<string>();
                    List<string> feilds = new List<string>();
                    // Take fields Name←PAT_NAME with no condition and Age←AGE with condition "18".
                    // They give ExportRows "Name|Age", Field "[Name]=[PAT_NAME]|[Age]=[AGE]" and
                    // Search "Age=18". string.Join writes a null export name as an empty entry,
                    // which keeps positions aligned with SourceRows.
                    this.ExportFieldList.ForEach(a =>
                    {
                        exportRows.Add(a.ExportField);
                        if (!string.IsNullOrEmpty(a.ExportField) && !string.IsNullOrEmpty(a.SearchCondition))
                        {
                            conditions.Add(a.ExportField + "=" + a.SearchCondition);
                        }
                        feilds.Add(!string.IsNullOrEmpty(a.SourceField) ? "[" + a.ExportField + "]=[" + a.SourceField + "]" : "[" + a.ExportField + "]");
                    });
                    item.ExportRows = exportRows != null ? string.Join("|", exportRows) : "";
                    item.Field = feilds != null ? string.Join("|", feilds) : "";
                    item.Search = conditions != null ? string.Join("|", conditions) : "";
                    await GyHospitalExportJobApi.Audit(item);
                    // Reloading the sheets shows the new status, but it also moves the selection
                    // back to the first sheet.
                    LoadSheetList();
                }
            }
            catch (Exception ex)
            {
                this.Messager?.Warning(ex.Message);
            }
        }

        /// <summary>
        /// 启动
        /// </summary>
        /// <param name="obj"></param>
        private void OnCommandStartDownLoad(object obj)
        {
        }

        private async void OnCommandExport(object obj)
        {
            //导出该表
            if (SelectGyHospitalExportJob != null)
            {
                var save = new System.Windows.Forms.SaveFileDialog();
                save.Title = "配置保存路径";
                save.RestoreDirectory = true;
                save.Filter = "Json Files(*.json)|*.json";
                // The suggested name is ExportTableName-HospitalCode.json. The extension is added
                // again below if the chosen name lacks it.
                save.FileName = SelectGyHospitalExportJob.ExportTableName + "-" + SelectGyHospitalExportJob.HospitalCode + ".json";
                if (save.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                {
                    return;
                }
                var fileName = save.FileName;
                if (!fileName.EndsWith(".json"))
                {
                    fileName += ".json";
                }
                try
                {
                    // Fetches the record by the sheet's Id and writes it as JSON with default
                    // Json.NET settings, replacing any existing file. ShowErrorMsg is also used
                    // for the success notice, with the Success icon.
                    var data = await BaseReportAutoApi.Get(SelectGyHospitalExportJob.Id);
                    System.IO.File.WriteAllText(fileName, Newtonsoft.Json.JsonConvert.SerializeObject(data));
                    ShowErrorMsg("导出成功！", IconType.Success);
                }
                catch (Exception ex)
                {
                    this.ShowErrorMsg("导出失败，错误：" + ex.Message, IconType.Error);
                }
            }
        }
        

        private void OnGenerateSqlCommand(object obj)
        {
            
        }
        #endregion

    }
}
