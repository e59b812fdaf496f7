/*
 * View model for a list editor shown as a modal fragment, with a design mode and an edit mode. In
 * design mode the user picks a workflow template file, project and input interface. The chosen
 * fields become rows of a fixed design template, and saving those rows turns them into the field
 * designs of a new project. In edit mode each row is a data object, and selecting one binds it
 * into the property panel of the editor fragment. The static Show* methods build the fragment, set
 * the mode flags, load the model and return Project or DataList only when the dialog closes with
 * true. Project, DataList and IsEditMode are shared by every command.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using RenneZa.Common.Base;
using RenneZa.Common.Command;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using System.IO;
using RenneZa.Common.Model;
using BribeFen.Model;
using Newtonsoft.Json;
using BribeFen.TDataDriver;
using BribeFen.TDataWork;
using BribeFen.TDataList;
using RenneZa.BribeFen.Utils;
using BribeFen.Utils;
using RenneZa.His.Common;
using BribeFen.TDataWork.Model;

namespace RenneZa.BribeFen.Fragments
{
    public class TListObjectMgrFgmVM : ModalViewModel
    {
        /// <summary>
        /// 管理器
        /// </summary>
        public TListObjectMgrFgm MgrFgm { get; set; }

        /// <summary>
        /// Starts in edit mode with the design panel hidden; the static Show* methods override
        /// these flags before loading.
        /// </summary>
        public TListObjectMgrFgmVM()
        {
            IsEditMode = true;
            IsShowDesign = false;
            IsShowDialog = false;
            DataList = new List<object>();
            AddCommand = new ActionCommand(OnAddCommand);
            DeleteCommand = new ActionCommand(OnDeleteCommand);
            DebugCommand = new ActionCommand(OnDebugCommand);
            OpenProjectCommand = new ActionCommand(OnOpenProjectCommand);
            DesignCommand = new ActionCommand(OnDesignCommand);
            SaveDesignCommand = new ActionCommand(OnSaveDesignCommand);
        }

        public List<object> DataList
        {
            get { return (List<object>)GetValue(); }
            set { SetValue(value, nameof(DataList)); }
        }

        /// <summary>
        /// Setting this also rebinds the property panel to the new row, or clears it when the value
        /// is null.
        /// </summary>
        public dynamic SelectedData
        {
            get { return GetValue(); }
            set { SetValue(value, nameof(SelectedData)); OnSelectedItem(value); }
        }
         

        public ICommand AddCommand
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value, nameof(AddCommand)); }
        }
        public ICommand DeleteCommand
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value, nameof(DeleteCommand)); }
        }


        public bool IsEditMode
        {
            get { return GetBool(); }
            set { SetValue(value, nameof(IsEditMode)); }
        }



        /// <summary>
        /// Holds whichever project Init last loaded; in design mode that is the fixed
        /// design-template project, not the one being designed.
        /// </summary>
        public ListEditorProject Project { get; set; }



        public ICommand SaveDesignCommand
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value, nameof(SaveDesignCommand)); }
        }



        public bool IsShowDialog
        {
            get { return GetBool(); }
            set { SetValue(value, nameof(IsShowDialog)); }
        }


        public bool IsShowDesign
        {
            get { return GetBool(); }
            set { SetValue(value, nameof(IsShowDesign)); }
        }


        /// <summary>
        /// 设计模板文件
        /// </summary>
        [RenneZa.Common.Model.ValidateAttribute]
        public string DesignProjectFile
        {
            get { return GetString(); }
            // The rule only fails when IsShowDesign is true, so in plain edit mode an empty value
            // passes; the same pattern holds for the other validated design properties.
            set { SetValue(value, nameof(DesignProjectFile)); Validate(() => !IsShowDesign || !string.IsNullOrEmpty(value), "请设计模板文件", nameof(DesignProjectFile)); }
        }
        public string DesignProjectId
        {
            get { return GetString(); }
            set { SetValue(value, nameof(DesignProjectId)); }
        }
        /// <summary>
        /// 设计模板录入界面
        /// </summary>
        [RenneZa.Common.Model.ValidateAttribute]
        public string DesignInterfaceId
        {
            get { return GetString(); }
            set { SetValue(value, nameof(DesignInterfaceId)); Validate(() => !IsShowDesign || !string.IsNullOrEmpty(value), "请设置录入界面", nameof(DesignInterfaceId)); }
        }
        public ICommand DebugCommand
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value, nameof(DebugCommand)); }
        }

        public ICommand OpenProjectCommand
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value, nameof(OpenProjectCommand)); }
        }


        public List<TDataWorkProject> DesignProjects
        {
            get { return (List<TDataWorkProject>)GetValue(); }
            set { SetValue(value, nameof(DesignProjects)); }
        }


        [RenneZa.Common.Model.ValidateAttribute]
        public TDataWorkProject DesignProject
        {
            get { return (TDataWorkProject)GetValue(); }
            // Also copies the project's Code into DesignProjectId, so clearing the selection sets
            // the id to null.
            set { SetValue(value, nameof(DesignProject)); Validate(() => !IsShowDesign || value != null, "请设置流程配置", nameof(DesignProject)); DesignProjectId = value?.Code; }
        }
       
        public ICommand DesignCommand
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value, nameof(DesignCommand)); }
        }

        [RenneZa.Common.Model.ValidateAttribute]
        public string DesignProjectName
        {
            get { return GetString(); }
            // Title is rebuilt from both name and code whenever either one changes.
            set { SetValue(value, nameof(DesignProjectName)); Validate(() => !IsShowDesign || !string.IsNullOrEmpty(value), "请设置项目名称", nameof(DesignProjectName)); Title = $"{value}({DesignProjectCode}"; }
        }

        [RenneZa.Common.Model.ValidateAttribute]
        public string DesignProjectCode
        {
            get { return GetString(); }
            set { SetValue(value, nameof(DesignProjectCode)); Validate(() => !IsShowDesign || !string.IsNullOrEmpty(value), "请设置项目代码", nameof(DesignProjectCode)); Title = $"{DesignProjectName}({value}"; }
        }

        /// <summary>
        /// Previews the list with no rows, using the current Project or, when none is set yet, a
        /// project built from the design fields.
        /// </summary>
        private void OnDebugCommand(object obj)
        {
            var project = Project ?? new ListEditorProject
            {
                File = DesignProjectFile,
                ProjectId = DesignProjectId,
                InterfaceId = DesignInterfaceId,
            };
            Init(project, new List<object>());
        }

        /// <summary>
        /// A cancelled or empty file choice clears the project list. Otherwise the current
        /// DesignProjectId is kept, so the same project is reselected if the new file contains it.
        /// </summary>
        private void OnOpenProjectCommand(object obj)
        {
            var file = FileUtils.OpenFile(fileName: DesignProjectFile, filter: "工作流模板文件|*.twp.json");
            if (string.IsNullOrEmpty(file))
            {
                DesignProjects = null;
                return;
            }
            InitDesign(file, DesignProjectId);
        }

        /// <summary>
        /// With filterTag null or empty every project in the file is kept; otherwise only projects
        /// whose Tag equals it. If FromFile returns null, DesignProject ends up null and
        /// OnDesignCommand returns without loading anything.
        /// </summary>
        private void InitDesign(string templateFile, string projectId, string interfaceId = "", string filterTag = null)
        {
            DesignProjectFile = templateFile;
            DesignProjects = TDataWorkProject.FromFile(templateFile)?.FindAll(p => string.IsNullOrEmpty(filterTag) || filterTag.Equals(p.Tag));
            DesignProject = DesignProjects?.Find(p => p.Code.Equals(projectId));
            // The default interfaceId of "" leaves design unstarted until the user sets an
            // interface.
            DesignInterfaceId = interfaceId;
            OnDesignCommand(null);
        }
        /// <summary>
        /// Same as the file overload, but it also restores code, name and the template itself into
        /// Project. Because Project is set before OnDesignCommand runs, that call reuses the
        /// template's saved FieldDesigns instead of deriving them from the fields.
        /// </summary>
        private void InitDesign(ListEditorProject template, string filterTag = null)
        {
            DesignProjectFile = template.File;
            DesignProjects = TDataWorkProject.FromFile(template.File)?.FindAll(p => string.IsNullOrEmpty(filterTag) || filterTag.Equals(p.Tag));
            DesignProject = DesignProjects?.Find(p => p.Code.Equals(template.ProjectId));
            DesignInterfaceId = template.InterfaceId;
            DesignProjectCode = template.Code;
            DesignProjectName = template.Name;
            Project = template;
            OnDesignCommand(null);
        }
        /// <summary>
        /// Needs both a project and an interface id; with either missing it does nothing, so it can
        /// be called repeatedly while the user fills in the form.
        /// </summary>
        private void OnDesignCommand(object obj)
        {
            if (DesignProject == null || string.IsNullOrEmpty(DesignInterfaceId))
            {
                return;
            }
            try
            {
                // Leaving edit mode makes OnSaveDesignCommand act and makes add, delete and field
                // disabling stand down.
                IsEditMode = false;
                var project = new ListEditorProject { Name = DesignProjectName, Code = DesignProjectCode, File = DesignProjectFile, ProjectId = DesignProjectId, InterfaceId = DesignInterfaceId };
                project.Init();
                // Existing field designs on the current Project take priority. Only when they are
                // absent are designs generated from the fields that project.Init loaded.
                var fieldDesigns = Project?.FieldDesigns ?? ListFieldDesign.FromFields(project.DataFields);
                // The rows shown are the field designs, edited through a fixed list template whose
                // file, project and interface are given here.
                Init(new ListEditorProject { File = @"工作流列表录入模板.twp.json", ProjectId = "d88e678f2e60441d8ffc9c6b61b9aea4", InterfaceId = "5485AC6F8E951BE564" }, fieldDesigns.Select(d => (object)d));
            }
            catch (Exception ex)
            {
                ShowErrorMsg($"配置字段失败：{ex.Message}");
            }
        }
        /// <summary>
        /// Only acts in design mode after a design list has been loaded.
        /// </summary>
        private void OnSaveDesignCommand(object obj)
        {
            if (Project == null || IsEditMode)
            {
                return;
            }
            var project = new ListEditorProject { Name = DesignProjectName, Code = DesignProjectCode, File = DesignProjectFile, ProjectId = DesignProjectId, InterfaceId = DesignInterfaceId };
            // A JSON round trip converts the dynamic row objects into typed ListFieldDesign
            // instances.
            var json = JsonConvert.SerializeObject(DataList);
            project.FieldDesigns = JsonConvert.DeserializeObject<List<ListFieldDesign>>(json);
            // Detaches the field designs from the design-template project before Project is
            // replaced by the designed one.
            Project.FieldDesigns = null;
            Project = project;
            IsEditMode = true;
            IsShowDialog = true;
            // Back in edit mode, and since Project is now set, this previews the designed list
            // with no rows.
            OnDebugCommand(null);

            Console.WriteLine(JsonConvert.SerializeObject(project));
        }

        /// <summary>
        /// 设置录入列表
        /// </summary>
        public void Init(ListEditorProject project, IEnumerable<object> dataList)
        {
            // Project is assigned before project.Init, so it still holds the new project if Init
            // or column building throws and the error is shown.
            try
            {
                Project = project;
                Title = $"{project.Name}({project.Code}";
                project.Init();
                MgrFgm.BuildColumns(project.DataFields);
                // The rows are copied into a new list, so later adds and removes do not change the
                // caller's sequence; a null sequence gives an empty list.
                DataList = dataList != null ? new List<object>(dataList) : new List<object>();
            }
            catch (Exception ex)
            {
                ShowErrorMsg($"设置列表模板失败：{ex.Message}");
            }
        }


        private void OnSelectedItem(dynamic item)
        {
            // The panel is cleared first, so a null selection leaves it empty.
            MgrFgm.ccDataProp.Content = null;
            if (item == null)
            {
                return;
            }
            IDataNodeDataBinding bindingItem = item as IDataNodeDataBinding;
            if (bindingItem == null)
            {
                // Rows that do not implement the binding interface are wrapped so they can be
                // bound like data nodes.
                bindingItem = new TListObjectBinding(item);
            }
            var nodeId = Project.EditWdmNodeId;
            var editWork = Project.EditWdm.GetWork(Project.EditWdmWorkId);
            // Only in edit mode are node children disabled, using the field designs. A field with
            // IsEnable false gets Disabled true, and fields without a matching design keep their
            // current flag.
            if (IsEditMode)
            {
                var nd = editWork.DataDriver.Nodes.Find(d => d.Id.Equals(nodeId));
                if (nd != null)
                {
                    if (Project.FieldDesigns?.Count > 0)
                    {
                        foreach (var df in nd.Children)
                        {
                            var fd = Project.FieldDesigns.Find(d => d.Code.Equals(df.Code));
                            if (fd != null)
                            {
                                df["Disabled"] = !fd.IsEnable;
                            }
                        }
                    }
                }
            }
            // Binds the edit work's view into the property panel. The predicate limits binding of
            // the selected row to the node whose Id equals nodeId.
            editWork.BindingView(nodeId, MgrFgm.ccDataProp).InitDataDriver(node => { node.BindingData(bindingItem); }, node => nodeId.Equals(node.Id));
        }

        private void OnAddCommand(object obj)
        {
            if (!IsEditMode)
            {
                return;
            }
            // Fields with no default get "" so the new object starts with empty strings rather
            // than nulls.
            var nodeFields = Project.DataFields.ToDataNodeFields();

            var defaultFields = nodeFields.FindAll(f => f.DefaultValue == null);
            defaultFields.ForEach(f => f.DefaultValue = "");

            var dataObj = DataDriver.NewObjectData(nodeFields, new TExpandoObject());
            DataList.Add(dataObj);
            // The list is rebuilt before the new row is selected so that numbering is already
            // applied when it binds.
            RebuildDataList(DataList);
            SelectedData = dataObj;
        }
        private void OnDeleteCommand(object obj)
        {
            if (!IsEditMode)
            {
                return;
            }
            if ((SelectedData == null))
            {
                return;
            }
            if (WdWinUtils.AskYesNo("确认删除?", "删除提示") != MessageBoxResult.Yes)
            {
                return;
            }
            // Selection is cleared before removal so the property panel lets go of the row being
            // deleted.
            var selectedItem = SelectedData;
            SelectedData = null;
            DataList.Remove(selectedItem);
            RebuildDataList(DataList);
        }

        /// <summary>
        /// Replaces DataList with a new list instance, then renumbers every field whose Type is
        /// "序号" and has no default. Each row gets its 1-based position; for example, after deleting
        /// the second of three rows the remaining rows become 1 and 2.
        /// </summary>
        private void RebuildDataList(List<object> dataList)
        {
            DataList = new List<object>(dataList);
            //以下处理是为了解决序号问题
            var keys = Project.DataFields.FindAll(f => "序号".Equals(f.Type) && f.DefaultValue == null);
            if (keys.Count == 0)
            {
                return;
            }
            var sortKeys = new HashSet<string>(keys.Select(_ => _.Code));
            for (int i = 0; i < DataList.Count; i++)
            {
                // Rows are treated as string-keyed dictionaries, which holds for the expando
                // objects that OnAddCommand creates.
                IDictionary<string, object> dataObj = (dynamic)DataList[i];
                foreach (var key in sortKeys)
                {
                    dataObj[key] = i + 1;
                }
            }
        }

        /// <summary>
        /// IsShowDesign is set before loading so the design validation rules apply. On OK the code
        /// and name typed by the user are copied onto the returned Project; on cancel it returns
        /// null.
        /// </summary>
        public static ListEditorProject ShowDesignDialog(string templateFile, string projectId, string interfaceId = "", string filterTag = null)
        {
            var wnd = new TListObjectMgrFgm();
            wnd.Model.IsShowDesign = true;
            wnd.Model.IsShowDialog = false;
            wnd.Model.InitDesign(templateFile, projectId, interfaceId, filterTag);
            var dlg = new FragmentDialogWindow(wnd);
            if (dlg.ShowDialog().GetValueOrDefault())
            {
                wnd.Model.Project.Code = wnd.Model.DesignProjectCode;
                wnd.Model.Project.Name = wnd.Model.DesignProjectName;
                return wnd.Model.Project;
            }
            return null;
        }
        /// <summary>
        /// Edit variant of ShowDesignDialog, starting from an existing template so its saved field
        /// designs are reused.
        /// </summary>
        public static ListEditorProject ShowDesignEditDialog(ListEditorProject template, string filterTag = null)
        {
            var wnd = new TListObjectMgrFgm();
            wnd.Model.IsShowDesign = true;
            wnd.Model.IsShowDialog = false;
            wnd.Model.InitDesign(template, filterTag);
            var dlg = new FragmentDialogWindow(wnd);
            if (dlg.ShowDialog().GetValueOrDefault())
            {
                wnd.Model.Project.Code = wnd.Model.DesignProjectCode;
                wnd.Model.Project.Name = wnd.Model.DesignProjectName;
                return wnd.Model.Project;
            }
            return null;
        }
        /// <summary>
        /// Opens in edit mode on the given rows. On OK it returns the model's current DataList
        /// instance, and on cancel it returns null.
        /// </summary>
        public static List<object> ShowEditorDialog(ListEditorProject template, IEnumerable<object> dataList)
        {
            var wnd = new TListObjectMgrFgm();
            wnd.Model.IsEditMode = true;
            wnd.Model.IsShowDesign = false;
            wnd.Model.Init(template, dataList);
            wnd.Model.IsShowDialog = true;
            var dlg = new FragmentDialogWindow(wnd);
            if (dlg.ShowDialog().GetValueOrDefault())
            {
                return wnd.Model.DataList;
            }
            return null;
        }
    }
}
