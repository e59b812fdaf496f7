/*
 * Backs a list screen that searches patient case records by date range, key and upload status, and
 * sends a selected case's details to an insurance plug-in. The search and paging commands call
 * LoadData, which fetches one page and fills RecList. The upload command reads SelectedRec and
 * merges its structured case JSON and the record itself into an adminfo section. It then builds
 * diagnosis rows and, guided by the saved parameter SYS_PA_100257, decodes extra section records
 * into five lists filtered by the field sets built in the constructor. After the plug-in call it
 * inserts or updates an upload-status row; the settings command edits that same parameter, so the
 * saved JSON decides which sections later uploads include.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using Newtonsoft.Json;
using BribeFen.TDataDriver;
using Renneza.Service.Client.Data;
using RenneZa.Api.V2.Emr.Api;
using RenneZa.Api.V2.His.Api;
using RenneZa.Api.V2.His.Api.Auto;
using RenneZa.Common.Command;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.Emr.Models.Db;
using RenneZa.His.Common;
using RenneZa.His.Models.Db;
using RenneZa.His.YiBao.Service;

namespace RenneZa.His.YiBao.Plug.GuiZhou.GzOrg.Fragments
{
    using His = RenneZa.His.Common.His;
    using static StringTable.StringLookup;

    /// <summary>
    /// Page state, filters and commands are held through GetValue/SetValue under string keys, so
    /// each key string must match its property name.
    /// </summary>
    public class UploadRecordListViewModel : ListViewModel<object>
    {
        /// <summary>
        /// Each of the six field sets is a whitelist that BuildData uses to copy keys from a source
        /// dictionary into one upload section; every set also holds "PAGE".
        /// </summary>
        private readonly HashSet<string> adminfo_fields;
        /// <summary>
        /// Whitelist for rows decoded from records whose parameter key is "coursrinfo".
        /// </summary>
        private readonly HashSet<string> coursrinfo_fields;
        /// <summary>
        /// Whitelist for rows decoded from "dscginfo" records.
        /// </summary>
        private readonly HashSet<string> dscginfo_fields;
        /// <summary>
        /// Whitelist for rows decoded from "dieinfo" records.
        /// </summary>
        private readonly HashSet<string> dieinfo_fields;
        /// <summary>
        /// Whitelist for rows decoded from "oprninfo" records.
        /// </summary>
        private readonly HashSet<string> oprninfo_fields;
        /// <summary>
        /// Whitelist for rows decoded from "rescinfo" records.
        /// </summary>
        private readonly HashSet<string> rescinfo_fields;

        public UploadRecordListViewModel()
        {
            // Some keys appear in more than one set; each set is used on its own, so the overlap
            // only means the same key is copied into several sections.
            adminfo_fields = new HashSet<string>
            {
                Lookup(227088), Lookup(193748), Lookup(193098), Lookup(227108), Lookup(200450), Lookup(128200),
                Lookup(193126), Lookup(227126), Lookup(227150), Lookup(200348), Lookup(200370), Lookup(227180),
                Lookup(203538), Lookup(227194), Lookup(227230), Lookup(169506), Lookup(227266), Lookup(227284),
                Lookup(174074), Lookup(227304), Lookup(227324), Lookup(227336), Lookup(227356), Lookup(227378),
                Lookup(227398), Lookup(227416), Lookup(227436), Lookup(227454), Lookup(227472), Lookup(227492),
                Lookup(227506), Lookup(227534), Lookup(227562), Lookup(227600), Lookup(227644), Lookup(227680),
                Lookup(227712), Lookup(227736), Lookup(227774), Lookup(227812), Lookup(227852), Lookup(227880),
                Lookup(227908), Lookup(227936), Lookup(227962), Lookup(228004), Lookup(228048), Lookup(228076),
                Lookup(228112), Lookup(228128), Lookup(228150), Lookup(228182), Lookup(228206), Lookup(228226),
                Lookup(228256), Lookup(228276), Lookup(228304), Lookup(228332), Lookup(228354), Lookup(228376),
                Lookup(228400), Lookup(204182), Lookup(194002), Lookup(228424), Lookup(228446), Lookup(149694),
                Lookup(228464), Lookup(228476), Lookup(228498), Lookup(169544), Lookup(228522), Lookup(228544),
                Lookup(228562), Lookup(228584), Lookup(228596), Lookup(228618), Lookup(228668), Lookup(228708),
                Lookup(228722), Lookup(228754), Lookup(228776), Lookup(169586), Lookup(228796), Lookup(228818),
                Lookup(228838), Lookup(228860), Lookup(204340),
                "PAGE"
            };
            coursrinfo_fields = new HashSet<string>
            {
                Lookup(228892), Lookup(200348), Lookup(200370), Lookup(227150), Lookup(227180), Lookup(228920),
                Lookup(227266), Lookup(228940), Lookup(228182), Lookup(228960), Lookup(228982), Lookup(229020),
                Lookup(229058), Lookup(229098), Lookup(229138), Lookup(229176), Lookup(229204), Lookup(229242),
                Lookup(229280), Lookup(229320), Lookup(229360), Lookup(229398), Lookup(229426), Lookup(228256),
                Lookup(228332), Lookup(228354), Lookup(229448),
                "PAGE"
            };

            oprninfo_fields = new HashSet<string>
            {
                Lookup(229478), Lookup(229506), Lookup(164378), Lookup(229526), Lookup(229548), Lookup(229580),
                Lookup(229612), Lookup(229644), Lookup(229686), Lookup(229722), Lookup(229754), Lookup(229786),
                Lookup(166078), Lookup(168730), Lookup(168752), Lookup(168764), Lookup(229814), Lookup(194324),
                Lookup(194356), Lookup(229846), Lookup(229874), Lookup(166438), Lookup(229902), Lookup(167650),
                Lookup(229932), Lookup(229960), Lookup(230000), Lookup(230040), Lookup(230062), Lookup(230092),
                Lookup(168796), Lookup(168818), Lookup(230120), Lookup(168850), Lookup(168872), Lookup(230142),
                Lookup(230184), Lookup(230226), Lookup(230248), Lookup(168894), Lookup(230276), Lookup(230308),
                Lookup(230342), Lookup(230376), Lookup(230404), Lookup(230440), Lookup(230476), Lookup(230508),
                Lookup(230540), Lookup(230570), Lookup(230596), Lookup(230626), Lookup(230654), Lookup(230696),
                Lookup(230728), Lookup(230770), Lookup(230800), Lookup(230828), Lookup(167932),
                "PAGE"
            };
            rescinfo_fields = new HashSet<string>
            {
                Lookup(230850), Lookup(149902), Lookup(200370), Lookup(227150), Lookup(227180), Lookup(196534),
                Lookup(196512), Lookup(230868), Lookup(230888), Lookup(194324), Lookup(194356), Lookup(230908),
                Lookup(230940), Lookup(230962), Lookup(230982), Lookup(231002), Lookup(231032), Lookup(231060),
                Lookup(231092), Lookup(231114), Lookup(231146), Lookup(231178), Lookup(231190), Lookup(231220),
                Lookup(231256), Lookup(200330),
                "PAGE"
            };
            dieinfo_fields = new HashSet<string>
            {
                Lookup(149902), Lookup(200370), Lookup(227150), Lookup(227180), Lookup(203538), Lookup(231276),
                Lookup(231296), Lookup(231316), Lookup(231346), Lookup(231366), Lookup(231392), Lookup(231428),
                Lookup(231458), Lookup(169598), Lookup(228354), Lookup(204182), Lookup(194002), Lookup(228400),
                Lookup(205048),
                "PAGE"
            };

            dscginfo_fields = new HashSet<string>
            {
                Lookup(231488), Lookup(194028), Lookup(231510), Lookup(231296), Lookup(231542), Lookup(231582),
                Lookup(231604), Lookup(200392), Lookup(231628), Lookup(231646), Lookup(231678),
                "PAGE"
            };

            // The default range is a month back from today's midnight to now; AddMonths clamps the
            // day, so from the 31st it lands on the last day of a shorter month.
            Begin = DateTime.Now.Date.AddMonths(-1);
            End = DateTime.Now;
            // The map's keys are the UploadStatus values that LoadData sends as "uploadStatus";
            // the empty key stands for records not yet uploaded.
            UploadStatusMap = new Dictionary<string, string>
            {
                {"", "未上传"},
                {"1", "已出院"},
                {Lookup(804), "已调整"}
            };
            // All four commands are created here with the same 500 argument, so the bound
            // properties are set before the view reads them.
            SearchCommand = new ActionCommand(OnSearchCommand, 500);
            UploadCommand = new ActionCommand(OnUploadCommand, 500);
            CommandPage = new ActionCommand(OnCommandPage, 500);
            SettingsCommand = new ActionCommand(OnSettingsCommand, 500);
        }

        public GzOrgMgrPanelVM MgrPanelVm { get; set; }

        public DateTime? Begin
        {
            get => (DateTime?) GetValue("Begin");
            set => SetValue(value, "Begin");
        }

        public DateTime? End
        {
            get => (DateTime?) GetValue("End");
            set => SetValue(value, "End");
        }

        public string Key
        {
            get => GetString("Key");
            set => SetValue(value, "Key");
        }

        public Dictionary<string, string> UploadStatusMap
        {
            get => (Dictionary<string, string>) GetValue("UploadStatusMap");
            set => SetValue(value, "UploadStatusMap");
        }

        public string UploadStatus
        {
            get => GetString("UploadStatus");
            set => SetValue(value, "UploadStatus");
        }

        /// <summary>
        ///     查询
        /// </summary>
        public ICommand SearchCommand
        {
            get => (ICommand) GetValue("SearchCommand");
            set => SetValue(value, "SearchCommand");
        }

        /// <summary>
        ///     上传
        /// </summary>
        public ICommand UploadCommand
        {
            get => (ICommand) GetValue("UploadCommand");
            set => SetValue(value, "UploadCommand");
        }

        public ICommand CommandPage
        {
            get => (ICommand) GetValue("CommandPage");
            set => SetValue(value, "CommandPage");
        }

        public List<object> RecList
        {
            get => (List<object>) GetValue("RecList");
            set => SetValue(value, "RecList");
        }

        public dynamic SelectedRec
        {
            get => GetValue("SelectedRec");
            set => SetValue(value, "SelectedRec");
        }


        public ICommand SettingsCommand
        {
            get => (ICommand) GetValue("SettingsCommand");
            set => SetValue(value, "SettingsCommand");
        }

        /// <summary>
        /// A page index arrives only when the parameter is a boxed int; any other parameter, null
        /// included, reloads page 0.
        /// </summary>
        private void OnCommandPage(object parameter)
        {
            if (parameter is int)
            {
                var index = (int) parameter;
                LoadData(index);
                return;
            }

            LoadData(0);
        }

        /// <summary>
        /// Runs as async void, so every failure after the first await must be caught by the try
        /// below or it escapes to the caller's context.
        /// </summary>
        private async void OnUploadCommand(object obj)
        {
            if (SelectedRec == null)
            {
                ShowErrorMsg("请选择要上传的病例");
                return;
            }

            // When 城市ID equals Lookup(804), the user must confirm; any answer other than Yes ends
            // the upload before any call is made.
            if (Lookup(804).Equals(SelectedRec.城市ID) &&
                WdWinUtils.AskYesNo("该病例未转病案完成，该病例相关信息可能没有上传！\r\n是否还要上传该病例？") !=
                MessageBoxResult.Yes)
                return;

            try
            {
                // The record's 病案号 is the key for the structured case and for every later query in
                // this method.
                PatientStructuredCase structuredCase = await PatientStructuredCaseApi.Get(SelectedRec.病案号);

                var adminfo = new Dictionary<string, object>();
                // The case text is base64 of UTF-8 JSON; a bad string throws, and the catch at the
                // end shows the message instead of uploading.
                if (!string.IsNullOrEmpty(structuredCase.CaseStructured))
                {
                    var structuredCaseData = JsonConvert.DeserializeObject<Dictionary<string, object>>(
                        System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(structuredCase.CaseStructured)));
                    // Passing a non-null autoValue makes every adminfo field present, set to "1"
                    // when the structured data lacks it.
                    BuildData(adminfo_fields, structuredCaseData, adminfo, "");
                }

                // The second pass copies from the selected record with no autoValue, so record
                // values overwrite structured ones and absent fields stay as the first pass left
                // them.
                BuildData(adminfo_fields, SelectedRec, adminfo);

                // Each pair first turns an id into a job number, then looks up a user name from
                // that new value, so the two lines must keep this order.
                adminfo[Lookup(228276)] = HisUtils.FindJobNumberById(adminfo[Lookup(228276)]?.ToString(), "");
                adminfo[Lookup(228304)] = HisUtils.FindUseNameById(adminfo[Lookup(228276)]?.ToString());

                adminfo[Lookup(228332)] = HisUtils.FindJobNumberById(adminfo[Lookup(228332)]?.ToString(), "");
                adminfo[Lookup(228354)] = HisUtils.FindUseNameById(adminfo[Lookup(228332)]?.ToString());

                adminfo[Lookup(228376)] = HisUtils.FindJobNumberById(adminfo[Lookup(228376)]?.ToString(), "");
                adminfo[Lookup(228400)] = HisUtils.FindUseNameById(adminfo[Lookup(228376)]?.ToString());

                adminfo[Lookup(204182)] = HisUtils.FindJobNumberById(adminfo[Lookup(204182)]?.ToString(), "");
                adminfo[Lookup(194002)] = HisUtils.FindUseNameById(adminfo[Lookup(204182)]?.ToString());

                // This name comes from the Lookup(204340) field, which is not overwritten here,
                // unlike the pairs above.
                adminfo[Lookup(228860)] = HisUtils.FindUseNameById(adminfo[Lookup(204340)]?.ToString());

                // Sets PAGE after both BuildData passes, so the copied PAGE value never reaches
                // the upload.
                adminfo["PAGE"] = Lookup(804);

                var input = new Dictionary<string, object>();
                input.Add("hospCode", His.his.HospitalCode);
                input.Add(Lookup(406270), SelectedRec.病案号);
                // Diagnoses are fetched per hospital and case number; a null list yields an empty
                // diseinfo.
                List<dynamic> diagList = await PatientCaseInfoApi.ListPatientChuYuanDiagOnlyYb(input);

                var diseinfo = new List<Dictionary<string, object>>();

                // main marks that a primary row has been written; i numbers rows from 1 in list
                // order.
                var main = false;
                var i = 1;
                diagList?.ForEach(zd =>
                {
                    // diagType defaults to Lookup(125596) and changes only when 诊断类别 matches one
                    // of the three compared values.
                    string diagType = Lookup(125596);
                    if (Lookup(125178).Equals(zd.诊断类别))
                        diagType = Lookup(125652);
                    else if (Lookup(127738).Equals(zd.诊断类别))
                        diagType = Lookup(125668);
                    else if (Lookup(804).Equals(zd.诊断类别))
                        diagType = Lookup(804);

                    var row = new Dictionary<string, object>();
                    row.Add(Lookup(133148), Lookup(125596));
                    // Only the first row whose diagType is Lookup(804) gets Lookup(804) here;
                    // later ones get "1". With three rows all of that type, rows 1, 2 and 3 get
                    // Lookup(804), "1" and "1".
                    row.Add(Lookup(134170), Lookup(804).Equals(diagType) && !main ? Lookup(804) : "1");
                    row.Add(Lookup(405696), i.ToString());
                    row.Add(Lookup(196634), zd.发生日期);
                    // The code and name go into one of two column pairs by diagType; the other
                    // pair is set to empty strings, so every row has all keys.
                    row.Add(Lookup(405738),
                        diagType == Lookup(804) || diagType == Lookup(125596) ? zd.diagCode : "");
                    row.Add(Lookup(405778),
                        diagType == Lookup(804) || diagType == Lookup(125596) ? zd.诊断名称 : "");
                    row.Add(Lookup(203714),
                        diagType == Lookup(125652) || diagType == Lookup(125668) ? zd.diagCode : "");
                    row.Add(Lookup(405806),
                        diagType == Lookup(125652) || diagType == Lookup(125668) ? zd.诊断名称 : "");
                    row.Add(Lookup(405836), "");
                    row.Add(Lookup(405864), "");
                    row.Add("PAGE", Lookup(804));
                    diseinfo.Add(row);

                    // main is set after the row is added so the current row can still qualify as
                    // primary.
                    if (Lookup(804).Equals(diagType) && !main)
                        main = true;

                    i++;
                });

                var coursrinfo = new List<Dictionary<string, object>>();
                var oprninfo = new List<Dictionary<string, object>>();
                var rescinfo = new List<Dictionary<string, object>>();
                var dieinfo = new List<Dictionary<string, object>>();
                var dscginfo = new List<Dictionary<string, object>>();

                // The saved parameter is a JSON object that maps section keys such as "coursrinfo"
                // to record categories; when it is empty only adminfo and diseinfo carry data.
                var conf = HisModule.HisParam(ModuleId, HisSysParam.SYS_PA_100257, "", false);
                if (!string.IsNullOrEmpty(conf))
                {
                    var param = JsonConvert.DeserializeObject<Dictionary<string, string>>(conf);
                    var ssName = "";
                    foreach (var kv in param)
                    {
                        // Empty values and keys containing Lookup(401752) are left out of the
                        // category list sent to the server.
                        if (!string.IsNullOrEmpty(kv.Value) && !kv.Key.Contains(Lookup(401752)))
                        {
                            ssName += kv.Value + Lookup(194886);
                        }
                    }

                    // Every kept value is followed by Lookup(194886), so dropping the last
                    // character removes the final appended character.
                    if (ssName.Length > 0)
                    {
                        ssName = ssName.Substring(0, ssName.Length - 1);
                        // One query returns records for all listed categories; each record's 类别 is
                        // matched back to its section key below.
                        List<dynamic> records = await ZyRegisterInfoApi.ListYbOperation(SelectedRec.病案号, ssName);
                        foreach (var kv in param)
                        {
                            // The static Equals compares 类别 to the value without failing when
                            // either is null; records with empty 数据 are skipped.
                            records?.FindAll(cc => Equals(cc.类别, kv.Value)).ForEach(c =>
                            {
                                if (string.IsNullOrEmpty(c.数据))
                                    return;

                                var json = System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(c.数据));
                                var sectionData = JsonConvert.DeserializeObject<Dictionary<string, object>>(json);
                                var row = new Dictionary<string, object>();
                                // Each record becomes one row in the list named by its parameter
                                // key; a key matching none of the five sections decodes the record
                                // but adds no row.
                                if ("coursrinfo".Equals(kv.Key))
                                {
                                    BuildData(coursrinfo_fields, sectionData, row, "");
                                    coursrinfo.Add(row);
                                    return;
                                }

                                if ("oprninfo".Equals(kv.Key))
                                {
                                    BuildData(oprninfo_fields, sectionData, row, "");
                                    oprninfo.Add(row);
                                    return;
                                }

                                if ("rescinfo".Equals(kv.Key))
                                {
                                    BuildData(rescinfo_fields, sectionData, row, "");
                                    rescinfo.Add(row);
                                    return;
                                }

                                if ("dieinfo".Equals(kv.Key))
                                {
                                    BuildData(dieinfo_fields, sectionData, row, "");
                                    dieinfo.Add(row);
                                    return;
                                }

                                if ("dscginfo".Equals(kv.Key))
                                {
                                    BuildData(dscginfo_fields, sectionData, row, "");
                                    dscginfo.Add(row);
                                }
                            });
                        }
                    }
                }

                // The seven sections, including empty lists, go as one dictionary to the plug-in's
                // UploadYbCaseDetail; the status row below is written only if that call returns
                // without throwing.
                var data = new Dictionary<string, object>();
                data["adminfo"] = adminfo;
                data["diseinfo"] = diseinfo;
                data["coursrinfo"] = coursrinfo;
                data["oprninfo"] = oprninfo;
                data["rescinfo"] = rescinfo;
                data["dieinfo"] = dieinfo;
                data["dscginfo"] = dscginfo;


                ((GzOrgYbPlug) YBService.New(GzOrgYbPlug.ID, true).Interface).UploadYbCaseDetail(data);

                // A non-empty 上传状态 is reused as the row Id and chooses Update below; an empty one
                // makes a new Guid and an Insert.
                var status = new ZyPatientUploadStatus
                {
                    Id = string.IsNullOrEmpty(SelectedRec.上传状态)
                        ? Guid.NewGuid().ToString()
                        : SelectedRec.上传状态,
                    HospCode = His.his.HospitalCode,
                    PatientCode = SelectedRec.病案号,
                    UpdateDate = DateTime.Now,
                    UploadId = Guid.NewGuid().ToString(),
                    OpDate = DateTime.Now,
                    OpUserId = His.his.UserId.ToString(),
                    OpUserName = His.his.UserName,
                    Status = Lookup(804),
                    UploadType = Lookup(125668)
                };

                // This check repeats the Id test above so the insert or update choice matches how
                // the Id was chosen.
                if (string.IsNullOrEmpty(SelectedRec.上传状态))
                    await ZyPatientUploadStatusAutoApi.Insert(status);
                else
                    await ZyPatientUploadStatusAutoApi.Update(status);
            }
            catch (Exception exception)
            {
                // Any failure, whether decoding, fetching, the plug-in or the status save, ends
                // here with one message and leaves the list as it was.
                ShowErrorMsg(Lookup(236020) + exception.Message);
            }
        }

        /// <summary>
        /// For each field, an exact key wins over the upper-case key. When both are missing, "1" is
        /// written only if autoValue is non-null, and autoValue's own value is never used. With
        /// field "abc" and source key "ABC", the "ABC" value is copied.
        /// </summary>
        private void BuildData(HashSet<string> fields, IDictionary<string, object> sourceData,
            Dictionary<string, object> data, string autoValue = null)
        {
            foreach (var field in fields)
            {
                if (sourceData.ContainsKey(field))
                    data[field] = sourceData[field];
                else if (sourceData.ContainsKey(field.ToUpper()))
                    data[field] = sourceData[field.ToUpper()];
                else if (autoValue != null) data[field] = "1";
            }
        }


        /// <summary>
        ///     查询
        /// </summary>
        /// <param name="obj"></param>
        private void OnSearchCommand(object obj)
        {
            // A new search always restarts at page 0 with the current filters.
            LoadData(0);
        }

        private void OnSettingsCommand(object obj)
        {
            // The settings form comes from a work definition loaded by name with UTF-8 before it
            // is bound to the dialog's panel.
            var loader = new WorkDriverManager();
            loader.LoadWork("YBService.UploadSettings", typeof(EditUploadSettingsFgm), "NewMemberAcquireWork",
                System.Text.Encoding.UTF8);

            // The stored JSON is read before the dialog opens and pre-fills the "maintenance" node
            // when present.
            var configJson = HisModule.HisParam(ModuleId, HisSysParam.SYS_PA_100257, "", false);

            var fgm = new EditUploadSettingsFgm
            {
                Width = double.NaN,
                Height = double.NaN
            };
            var work = loader.GetWork(Lookup(192180));

            // The callback sets the title from the node name and fills the node only when a saved
            // configuration exists.
            work.BindingView("maintenance", fgm.mainPanel).InitDataDriver(node =>
                {
                    fgm.Model.Title = node.Name;
                    if (!string.IsNullOrEmpty(configJson))
                    {
                        var data = JsonConvert.DeserializeObject<System.Dynamic.ExpandoObject>(configJson);
                        node.FillData(data);
                    }
                }
            );


            // On submit, the "maintenance" input is serialized as the new parameter value and
            // saved under SYS_PA_100257 for this hospital.
            work.OnSubmitEvent = async input =>
            {
                try
                {
                    var config = JsonConvert.SerializeObject(input["maintenance"]);

                    await GyParameterApi.Save(new GyParameter
                    {
                        Id = HisSysParam.SYS_PA_100257,
                        HospitalCode = His.his.HospitalCode,
                        SysName = "民族8106-13为心衰-心脏骤停,相同有省级、市级统筹的,以省级统筹为准",
                        SysValue = config,
                        SysExplain = "上传参数设置"
                    });

                    // The in-memory SysParam entry is updated too, so values read from it match
                    // the saved JSON without a reload.
                    var ss = His.his.SysParam;

                    ss[HisSysParam.SYS_PA_100257.ToString()] = config;

                    WdWinUtils.Alert("保存成功");
                    work.SubmitOk(null);
                }
                catch (Exception ex)
                {
                    // A save failure goes back to the work through SubmitFailed and is not shown
                    // here.
                    work.SubmitFailed(ex);
                }
            };

            var dialog = new FragmentDialogWindow(fgm);

            // Clicking submit runs the work and then calls ResultOk; an exception thrown by
            // ExcuteWork is shown and skips ResultOk.
            fgm.ActionSubmited = model =>
            {
                try
                {
                    work.ExcuteWork(true);
                    dialog.ResultOk();
                }
                catch (Exception ex)
                {
                    WdWinUtils.Alert(ex.Message);
                }
            };

            dialog.ShowDialog();
        }

        /// <summary>
        /// async void: errors are caught below and shown, and paging state is left unchanged.
        /// </summary>
        private async void LoadData(int index)
        {
            try
            {
                // The filters are copied before the await, so edits made while the query runs
                // don't change this request.
                string uploadStatus = UploadStatus;
                string key = Key;
                var data = await ZyRegisterInfoApi.ListPatientYbCase(
                       new Dictionary<string, object>
                       {
                            {"hospCode", His.his.HospitalCode},
                            {"uploadStatus", uploadStatus},
                            {"key", key},
                            {"begin", Begin},
                            {"end", End}
                       }, PageSize,
                        index);

                // PageIndex and PageTotal change only after a successful fetch, so a failed page
                // request keeps the previous page shown.
                PageIndex = index;
                PageTotal = data.Total;

                RecList = data.DataList;
            }
            catch (Exception ex)
            {
                ShowErrorMsg("出错了：" + ex.Message);
            }
        }
    }
}
