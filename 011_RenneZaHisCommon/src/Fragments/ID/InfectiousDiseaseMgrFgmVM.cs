/*
 * Backs a modal screen that lists infectious disease records for the current hospital, filtered by
 * a date range, doctor and keyword, and shown one page at a time. Init fills the category map and
 * page size, then loads the first page. Search, delete and each editor submission all reload the
 * page in PageIndex through LoadData. Add and edit build an editor fragment and push it onto the
 * stack of the host Fragment, so Fragment must be set before either runs. Print turns the selected
 * record into a dictionary of report field values and check marks and hands it to the report
 * helper.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using Newtonsoft.Json;
using Renneza.Service.Client.Data;
using RenneZa.Common.Command;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.Common.Model;
using RenneZa.His.Common.Api;
using RenneZa.His.Common.Api.Auto;
using RenneZa.His.Common.Helper;
using RenneZa.His.Models.Db;

namespace RenneZa.His.Common.Fragments.ID
{
    /// <summary>
    /// Commands are wired in the constructor, but no data is loaded until Init is called.
    /// </summary>
    public class InfectiousDiseaseMgrFgmVM : ModalViewModel
    {
        private InfectiousDiseaseMgrFgm fragment;

        public InfectiousDiseaseMgrFgmVM()
        {
            Title = "传染病管理";
            // The default range covers the last six months. The start is cut to midnight and the
            // end is pushed to 23:59:59 today by formatting each date to text and parsing it back,
            // so that parse relies on the current culture reading that format.
            var begin = DateTime.Now;
            begin = begin.AddMonths(-6);
            Begin = DateTime.Parse(begin.ToString("yyyy-MM-dd 00:00:00"));
            begin = DateTime.Now;
            End = DateTime.Parse(begin.ToString("yyyy-MM-dd 23:59:59"));
            Domain = new DiseaseDomain();
            AddCommand = new ActionCommand(OnAddCommand);
            EditCommand = new ActionCommand(OnEditCommand);
            DeleteCommand = new ActionCommand(OnDeleteCommand);
            SearchCommand = new ActionCommand(OnSearchCommand);
            PrintCommand = new ActionCommand(OnPrintCommand);
        }

        public DateTime? Begin
        {
            get => GetValue<DateTime?>();
            set => SetValue(value);
        }
        public DateTime? End
        {
            get => GetValue<DateTime?>();
            set => SetValue(value);
        }
        public ICommand SearchCommand
        {
            get => GetValue<ICommand>();
            set => SetValue(value);
        }
        public string DoctorId
        {
            get => GetString();
            set => SetValue(value);
        }
        public string Key
        {
            get => GetString();
            set => SetValue(value);
        }
        public List<GyInfectiousDisease> PatientList
        {
            get => GetValue<List<GyInfectiousDisease>>();
            set => SetValue(value);
        }
        public GyInfectiousDisease Patient
        {
            get => GetValue<GyInfectiousDisease>();
            set => SetValue(value);
        }
        public int PageIndex
        {
            get => GetInt();
            set => SetValue(value);
        }
        public int PageTotal
        {
            get => GetInt();
            set => SetValue(value);
        }
        public int PageSize
        {
            get => GetInt();
            set => SetValue(value);
        }
        public ICommand PrintCommand
        {
            get => GetValue<ICommand>();
            set => SetValue(value);
        }
        public ICommand AddCommand
        {
            get => GetValue<ICommand>();
            set => SetValue(value);
        }
        public ICommand EditCommand
        {
            get => GetValue<ICommand>();
            set => SetValue(value);
        }
        public ICommand DeleteCommand
        {
            get => GetValue<ICommand>();
            set => SetValue(value);
        }
        public ICommand ExportCommand
        {
            get => GetValue<ICommand>();
            set => SetValue(value);
        }
        public DiseaseDomain Domain
        {
            get => GetValue<DiseaseDomain>();
            set => SetValue(value);
        }
        public InfectiousDiseaseMgrFgm Fragment
        {
            get
            {
                return this.fragment;
            }
            set
            {
                this.fragment = value;
            }
        }
        public Dictionary<object, object> SourceMap
        {
            get => GetValue<Dictionary<object, object>>();
            set => SetValue(value);
        }
        public void Init()
        {
            try
            {
                // Maps the class codes A and B to their display labels ("Class A" and "Class B").
                this.SourceMap = new System.Collections.Generic.Dictionary<object, object>
                {
                    {"A","甲类"},{"B","乙类"}
                };
                // PageSize has to be set before LoadData runs, because it is sent to the list
                // call.
                this.PageSize = 50;
                this.PageIndex = 0;
                this.LoadData(this.PageIndex);
            }
            catch (Exception ex)
            {
                this.ShowErrorMsg("加载数据失败：" + ex.Message, IconType.Error);
            }
        }
        /// <summary>
        /// Sends the hospital code, date range, doctor and keyword as filters, together with the
        /// page size and the requested page index. The method is async void, so callers cannot
        /// await it. Any failure is caught here and shown as a message.
        /// </summary>
        private async void LoadData(int index)
        {
            try
            {
                var result = await GyInfectiousDiseaseApi.List(new Dictionary<string, object>
                {
                    { "HospCode", His.his.HospitalCode },
                    { "Begin", Begin },
                    { "End", End },
                    { "DoctorId", DoctorId },
                    { "Key", Key }
                }, PageSize, index);
                // PageIndex, PageTotal and the list change only after a successful call. If the
                // call fails, the previous page stays on screen with its old values.
                PageIndex = index;
                PageTotal = result.Total;
                PatientList = result.DataList;
                this.ShowErrorMsg($"查询成功,共有{PageTotal}条记录", IconType.Success);
            }
            catch (Exception ex)
            {
                ShowErrorMsg($"查询异常：{ex.Message}", IconType.Error);
            }
        }
        /// <summary>
        /// Runs the query again with the current filters at the current page index; the index is
        /// not reset to zero.
        /// </summary>
        private void OnSearchCommand(object obj)
        {
            this.LoadData(this.PageIndex);
        }
        private void OnAddCommand(object obj)
        {
            // The title is set before Init, so the editor's Init sees it.
            var fgm = new EditInfectiousDiseaseFgm();
            fgm.Model.Title = "新增传染病";
            fgm.Model.Domain = Domain;
            // A new record starts with the hospital, doctor and user from the current session.
            fgm.Model.PatientInfo = NewPatientInfo();
            fgm.Model.Init();
            // When the editor submits, the current page reloads, so the new record shows up if it
            // falls on that page.
            fgm.ActionSubmited += vm => LoadData(PageIndex);
            Fragment.FragmentStackPush(new FragmentHolder(fgm));
        }
        private void OnEditCommand(object obj)
        {
            if (Patient == null)
            {
                this.ShowErrorMsg("请先选中一行数据", IconType.Error);
                return;
            }
            var fgm = new EditInfectiousDiseaseFgm();
            fgm.Model.IsEdit = true;
            fgm.Model.Domain = Domain;
            // The JSON round trip deep-copies the selected row, so edits do not change the object
            // held in PatientList. The list only shows the changes after a reload.
            fgm.Model.PatientInfo = JsonConvert.DeserializeObject<GyInfectiousDisease>(JsonConvert.SerializeObject(Patient));
            fgm.Model.Init();
            fgm.ActionSubmited += vm => LoadData(PageIndex);
            Fragment.FragmentStackPush(new FragmentHolder(fgm));
        }
        private async void OnDeleteCommand(object obj)
        {
            if (Patient == null)
            {
                ShowErrorMsg("请先选中一行数据", IconType.Error);
                return;
            }
            // Any answer other than Yes cancels the delete without calling the service.
            if (WdWinUtils.AskYesNo("确定要删除传染病记录【" + Patient.Name + "】吗？", "提问") != MessageBoxResult.Yes) return;
            try
            {
                // The reload runs only after the delete call returns, so the list never shows a
                // record that has just been removed.
                await GyInfectiousDiseaseAutoApi.Delete(this.Patient.Id);
                LoadData(PageIndex);
            }
            catch (Exception ex)
            {
                ShowErrorMsg("调用服务异常，删除失败：" + ex.Message, IconType.Error);
            }
        }
        /// <summary>
        /// long.Parse needs HospitalCode to be numeric text. OnAddCommand does not catch the
        /// exception it throws otherwise.
        /// </summary>
        private GyInfectiousDisease NewPatientInfo()
        {
            return new GyInfectiousDisease
            {
                HospCode = long.Parse(His.his.HospitalCode),
                HospName = His.his.HospitalName,
                DoctorId = His.his.DoctorId.ToString(),
                Doctor = His.his.UserName,
                RecDate = DateTime.Now,
                UpdateTime = DateTime.Now
            };
        }
        private async void OnPrintCommand(object obj)
        {
            if (Patient == null)
            {
                this.ShowErrorMsg("请先选中一行数据", IconType.Error);
                return;
            }
            try
            {
                var dictionary = new Dictionary<string, object>();
                dictionary["PatientNo"] = Patient.Code;
                // Domain.TypeMap is looked up by the type's string form. A type missing from the
                // map throws inside the try block, and the error message is shown.
                dictionary["Case"] = Domain.TypeMap[Patient.Type.ToString()];
                dictionary["Xm"] = Patient.Name;
                dictionary["DwMc"] = Patient.Work;
                dictionary["Lxdh"] = Patient.Contact;
                dictionary["Ygsf"] = Patient.Province;
                dictionary["Ygcs"] = Patient.City;
                dictionary["Ygqx"] = Patient.County;
                dictionary["Ygxzsq"] = Patient.Town;
                dictionary["Ygmprncm"] = Patient.Village;
                dictionary["Ygmprjmww"] = Patient.HomeNo;
                dictionary["Ygdd"] = Patient.Other;
                dictionary["Zsbrbmbz"] = Patient.CorrectName;
                dictionary["Ssyy"] = Patient.Reason;
                dictionary["DwYymc"] = Patient.HospName;
                dictionary["DwYylxdh"] = Patient.HospContact;
                dictionary["Bgys"] = Patient.Doctor;
                dictionary["Bz"] = Patient.Remark;
                dictionary["Rq"] = Patient.Parent;
                // The birthday is turned into text in the current culture here, then parsed back
                // further down. The birth fields are filled only when a birthday exists.
                DateTime? birthday = Patient.Birthday;
                string birthdayText = null;
                if (birthday != null)
                {
                    DateTime valueOrDefault = birthday ?? default(DateTime);
                    birthdayText = valueOrDefault.ToString();
                }
                else
                    birthdayText = null;
                // The age value is printed only when a unit is present. The unit is then appended
                // to pick a check-box field: a unit "X" would mark the field "AgeX".
                if (!string.IsNullOrEmpty(Patient.AgeUnit))
                {
                    dictionary["Age"] = Patient.Age;
                    dictionary["Age" + Patient.AgeUnit] = "√";
                }
                if (!string.IsNullOrEmpty(birthdayText))
                {
                    DateTime birth = DateTime.Parse(birthdayText);
                    dictionary["Csny"] = birth;
                    dictionary["Csn"] = birth;
                    dictionary["Sryizen"] = birth;
                }
                if (!string.IsNullOrEmpty(Patient.IdNo))
                {
                    // Writes one field per ID character, numbered from 1. An 18-character ID fills
                    // Sfzh1 to Sfzh18.
                    var index = 1;
                    foreach (var ch in Patient.IdNo)
                    {
                        dictionary["Sfzh" + index.ToString()] = ch.ToString() ?? "";
                        ++index;
                    }
                }
                // Any Sex value other than exactly "Male", including null, ticks the Xm_Sex0 box.
                if ("Male".Equals(Patient.Sex))
                    dictionary["Xm_Sex1"] = "√";
                else
                    dictionary["Xm_Sex0"] = "√";
                // BeginDate is not nullable and the formatted text is never empty, so the onset
                // fields are always filled. The round trip through "yyyy-MM-dd" drops the time of
                // day.
                DateTime date = Patient.BeginDate;
                string outCaseTime = date.ToString("yyyy-MM-dd");
                if (!string.IsNullOrEmpty(outCaseTime))
                {
                    var onset = DateTime.Parse(outCaseTime);
                    dictionary["Fbrq"] = onset;
                    dictionary["Fbn"] = onset;
                    dictionary["Drq"] = onset;
                }
                // The diagnosis date goes through the same format and parse, so it also has no
                // time of day and always fills its four fields.
                date = Patient.DiagnosisNoseDate;
                string zdrq = date.ToString("yyyy-MM-dd");
                if (!string.IsNullOrEmpty(zdrq))
                {
                    var diagnosed = DateTime.Parse(zdrq);
                    dictionary["Zdrq"] = diagnosed;
                    dictionary["Zdn"] = diagnosed;
                    dictionary["Zdny"] = diagnosed;
                    dictionary["ZdnyKqye"] = diagnosed;
                }
                // DeadDate is nullable. The death fields are set only when a date is present, and
                // they also lose the time of day.
                DateTime? deadDate = Patient.DeadDate;
                string swsj = null;
                if (deadDate != null)
                {
                    date = deadDate ?? default(DateTime);
                    swsj = date.ToString("yyyy-MM-dd");
                }
                if (!string.IsNullOrEmpty(swsj))
                {
                    var dead = DateTime.Parse(swsj);
                    dictionary["Swsj"] = dead;
                    dictionary["Swn"] = dead;
                    dictionary["Nyswsj"] = dead;
                }
                // RecDate is stored at full precision but printed as a date only.
                date = Patient.RecDate;
                string tbrq = date.ToString("yyyy-MM-dd");
                if (!string.IsNullOrEmpty(tbrq))
                {
                    var recorded = DateTime.Parse(tbrq);
                    dictionary["Tbrq"] = recorded;
                    dictionary["Tbn"] = recorded;
                    dictionary["Tbny"] = recorded;
                }
                // Each coded field becomes a check mark on the field named by prefix plus value.
                // For example, Classify 2 ticks "Zbfl2".
                dictionary["Xjzrsj" + Patient.Location.ToString()] = "√";
                dictionary["Zbfl" + Patient.Classify] = "√";
                dictionary["Zdbl" + Patient.DiagnosisNoseType] = "√";
                dictionary["A" + Patient.A] = "√";
                dictionary["B" + Patient.B] = "√";
                dictionary["C" + Patient.C] = "√";
                // The last argument is true only when the command parameter is the text "打印预览"
                // ("print preview"). Any other parameter, including null, passes false.
                await ReportHelper.PrintAsync(HisModule.HisReport(ModuleId, "ReportTest", ""), dictionary, "打印预览".Equals(obj));
            }
            catch (Exception ex)
            {
                ShowErrorMsg("打印预览错误：" + ex.Message, IconType.Error);
            }
        }
    }
}
