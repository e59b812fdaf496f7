/*
 * A modal view model that loads a catalogue of data elements and, when given a patient id, also
 * loads that patient's structured case record so the chosen element's recorded value can be shown.
 * Init fills YinYongDeItems and, for a patient, decodes the record into PatientData. Each time
 * SelectedDeItem changes, ItemContent is looked up by the item's Code in PatientData. Both
 * commands require a selection, set InsertMode, then execute CommandSubmit with the view model
 * itself, so the receiver reads the selection, content and mode from it.
 */
using RenneZa.Common.Fragments;
using RenneZa.Common.Command;
using System.Windows.Input;
using RenneZa.Api.V2.Emr.Api;
using Newtonsoft.Json;
using System.Collections.Generic;
using RenneZa.Emr.Models.Db;
using System.Text;
using System;

namespace RenneZa.Emr.Main.Fragments.BingLi
{
    public class InsertYinYongDEFgmVM : ModalViewModel
    {
        public enum DeInsertMode
        {
            /// <summary>
            /// 未知
            /// </summary>
            None,
            /// <summary>
            /// 插入引用内容 
            /// </summary>
            Insert,
            /// <summary>
            /// 插入删除线
            /// </summary>
            Edit
        }

        public ICommand InsertEditCommand { get; set; }
        public ICommand InsertYinYongCommand { get; set; }
        public List<DictDeSyllabus> YinYongDeItems
        {
            get { return GetValue() as List<DictDeSyllabus> ; }
            set { SetValue(value); }
        }

        public DictDeSyllabus SelectedDeItem
        {
            get { return GetValue() as DictDeSyllabus; }
            set
            {
                SetValue(value);
                ItemContent = "";
                // The lookup runs only when the selection changes, so a selection made before Init
                // finishes uses the initial empty dictionary and is not refreshed afterwards.
                if (value != null && PatientData.ContainsKey(value.Code))
                {
                    ItemContent = PatientData[value.Code]?.ToString();
                }
            }
        }
        /// <summary>
        /// 当前内容
        /// </summary>
        public string ItemContent
        {
            get { return GetString(); }
            set { SetValue(value); }
        }
        /// <summary>
        /// 病历内容 病案首页显示对应的值
        /// </summary>
        public bool IsShowContent
        {
            get { return GetBool(); }
            set { SetValue(value); }
        }
        /// <summary>
        /// 患者数据，病历档案数据不显示
        /// </summary>
        public Dictionary<string, object> PatientData { get;set; }

        /// <summary>
        /// 插入方式
        /// </summary>
        public DeInsertMode InsertMode { get; set; }


        public InsertYinYongDEFgmVM()
        {
            Title = "引用内容";
            PatientData = new Dictionary<string, object>();
            InsertEditCommand = new ActionCommand(OnInsertEditCommand,500);
            InsertYinYongCommand = new ActionCommand(OnInsertYinYongCommand, 500);
        }
        public async void Init(long? patientId = null,string patientName = null)
        {
            // The content is shown only when a patient id is passed; without one, PatientData
            // stays empty.
            IsShowContent = patientId.HasValue;
            try
            { 
                //获取数据元目录及其映射关系
                var syllabus = await DictDeSyllabusApi.List("FrmMain");
                // A null reply becomes an empty list, so the filter below still runs and the list
                // binds as empty.
                syllabus = syllabus ?? new List<DictDeSyllabus>();
                //只要标准代码为558的数据，所以此处要优先过滤一次
                YinYongDeItems = syllabus.FindAll(i => "558".Equals(i.StandardCode) && !string.IsNullOrEmpty(i.Code));
                if (patientId.HasValue)
                {
                    // The title gets the patient name appended after the base title and a dash.
                    Title = Title + "-" + patientName;
                    //获取病案首页数据
                    var p = await PatientStructuredCaseApi.GetPatientStructuredCase(patientId.Value);
                    if (p != null && !string.IsNullOrEmpty(p.CaseStructured))
                    {
                        // The stored text is decoded in three steps: Base64 to bytes, the bytes as
                        // UTF-8 text, then the text as a JSON object whose top-level keys become
                        // the dictionary keys.
                        var dt = JsonConvert.DeserializeObject<Dictionary<string, object>>(Encoding.UTF8.GetString(Convert.FromBase64String(p.CaseStructured)));
                        PatientData = dt;
                    }
                }
            }
            catch (System.Exception ex)
            {
                // A failure in either request or in decoding ends up here; YinYongDeItems may
                // already be set if only the patient part failed.
                ShowErrorMsg("获取数据异常:" + ex.Message);
            }
        }
        void OnInsertEditCommand(object obj)
        {
            if (SelectedDeItem == null)
            {
                ShowErrorMsg("操作失败，请选择操作项目");
                return;
            }
            InsertMode = DeInsertMode.Edit;
            // If no handler is attached to CommandSubmit, nothing happens beyond setting the mode.
            CommandSubmit?.Execute(this);
        }

        void OnInsertYinYongCommand(object obj)
        {
            if (SelectedDeItem == null)
            {
                ShowErrorMsg("操作失败，请选择操作项目");
                return;
            }
            InsertMode = DeInsertMode.Insert;
            CommandSubmit?.Execute(this);
        }
    }
}
