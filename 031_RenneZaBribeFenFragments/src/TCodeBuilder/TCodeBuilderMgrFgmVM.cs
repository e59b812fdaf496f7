/*
 * Drives a page for generating code from templates, where each project records an interface
 * mapping file, a SQL project file, a database JSON file, a template folder and a target folder.
 * Property setters and open-file handlers load those files and rebuild the project's table, SQL
 * project and template lists. Ticks are kept for entries that still exist after a reload. The
 * build command assembles a dynamic model from the ticked tables and SQL projects, then renders
 * every ticked template file with Scriban into the target folder. The project list as a whole is
 * exported to and imported from one JSON file.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using BribeFen.TCodeBuilder;
using BribeFen.TDataDriver;
using BribeFen.TDataWork.Model;
using BribeFen.TDb;
using BribeFen.TMapping;
using BribeFen.TSqlBuilder;
using BribeFen.Utils;
using RenneZa.Common.Command;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.BribeFen.Utils;

namespace RenneZa.BribeFen.Fragments.TCodeBuilder
{
    /// <summary>
    /// Most state lives in the base class's GetValue/SetValue property store, so each bound value
    /// is a keyed entry rather than a backing field.
    /// </summary>
    public class TCodeBuilderMgrFgmVM : ModalViewModel
    {
        /// <summary>Caption of the confirmations this page asks.</summary>
        private const string title = "操作确认";

        /// <summary>
        /// Each command parameter is handed straight to its handler; OnOpenFileCommand and
        /// OnSaveCommand branch on that parameter as a string.
        /// </summary>
        public TCodeBuilderMgrFgmVM()
        {
            Projects = new();
            AddProjectCommand = new ActionCommand(OnAddProjectCommand);
            DeleteProjectCommand = new ActionCommand(OnDeleteProjectCommand);
            OpenFileCommand = new ActionCommand(OnOpenFileCommand);
            BuildCodeCommand = new ActionCommand(OnBuildCodeCommand);
            ExportProjectCommand = new ActionCommand(OnExportProjectCommand);
            SaveCommand = new ActionCommand(OnSaveCommand);
            ImportProjectCommand = new ActionCommand(OnImportProjectCommand);
        }

        public ICommand ImportProjectCommand { get => (ICommand)GetValue("ImportProjectCommand"); set => SetValue(value, "ImportProjectCommand"); }
        public ICommand ExportProjectCommand { get => (ICommand)GetValue("ExportProjectCommand"); set => SetValue(value, "ExportProjectCommand"); }
        public ICommand AddProjectCommand { get => (ICommand)GetValue("AddProjectCommand"); set => SetValue(value, "AddProjectCommand"); }
        public ICommand DeleteProjectCommand { get => (ICommand)GetValue("DeleteProjectCommand"); set => SetValue(value, "DeleteProjectCommand"); }

        #region Fields
        /// <summary>
        /// Handlers that change this list assign a new list afterwards, so the stored reference
        /// changes even after an in-place Add or Remove.
        /// </summary>
        public List<TCodeProject> Projects { get => (List<TCodeProject>)GetValue("Projects"); set => SetValue(value, "Projects"); }

        public TCodeProject Project { get => (TCodeProject)GetValue("Project"); set => SetValue(value, "Project"); }
        public ICommand SaveCommand { get => (ICommand)GetValue("SaveCommand"); set => SetValue(value, "SaveCommand"); }
        public ICommand OpenFileCommand { get => (ICommand)GetValue("OpenFileCommand"); set => SetValue(value, "OpenFileCommand"); }
        public List<TMappingInterface> Interfaces { get => (List<TMappingInterface>)GetValue("Interfaces"); set => SetValue(value, "Interfaces"); }
        /// <summary>
        /// Choosing an interface rebuilds Project.Tables from its base tables. This requires
        /// Project and Project.Tables to be non-null whenever a non-null value is set.
        /// </summary>
        public TMappingInterface Interface
        {
            get => (TMappingInterface)GetValue("Interface");
            set
            {
                SetValue(value, "Interface");
                if (value != null)
                {
                    Project.InterfaceId = value.Code;
                    // The IsSelected = true given here is always replaced by the loop below, so
                    // only the name match decides the tick.
                    var tables = new List<TCodeTable>(value.BaseTableList.Select(bt => new TCodeTable() { Name = bt.MappingTableName, Code = bt.TableCode, Tag = bt.Tag, IsSelected = true }));
                    foreach (var table in tables)
                    {
                        // A table stays ticked only if a table with the same name was ticked
                        // before. Tables new to this interface therefore start unticked, for
                        // example after switching to a different interface.
                        table.IsSelected = Project.Tables.Exists(tb => tb.Name.Equals(table.Name) && tb.IsSelected);
                    }
                    Project.Tables = tables;
                }
            }
        }

        public TCodeTable Table { get => (TCodeTable)GetValue("Table"); set => SetValue(value, "Table"); }
        public TCodeSqlProject SqlProject { get => (TCodeSqlProject)GetValue("SqlProject"); set => SetValue(value, "SqlProject"); }
        public TCodeFile TemplateFile
        {
            get => (TCodeFile)GetValue("TemplateFile");
            set
            {
                SetValue(value, "TemplateFile");
                // Choosing a template loads its text for editing and sets FileIndex to 0. A null
                // or path-less entry only records the selection.
                if (!string.IsNullOrEmpty(value?.File))
                {
                    TemplateText = ProjectUtil.ReadFile(value.File);
                    FileIndex = 0;
                }
            }
        }
        public ICommand BuildCodeCommand { get => (ICommand)GetValue("BuildCodeCommand"); set => SetValue(value, "BuildCodeCommand"); }
        public List<string> TargetFiles { get => (List<string>)GetValue("TargetFiles"); set => SetValue(value, "TargetFiles"); }
        public string TargetFile
        {
            get => GetString("TargetFile");
            set
            {
                SetValue(value, "TargetFile");
                // Choosing a target file loads its contents into FileText and sets FileIndex to 1,
                // mirroring TemplateFile's 0.
                if (!string.IsNullOrEmpty(value))
                {
                    FileText = ProjectUtil.ReadFile(value);
                    FileIndex = 1;
                }
            }
        }
        public string FileText { get => GetString("FileText"); set => SetValue(value, "FileText"); }
        public string ProjectFile { get; set; }
        public string TemplateText { get => GetString("TemplateText"); set => SetValue(value, "TemplateText"); }
        public int FileIndex { get => GetInt("FileIndex"); set => SetValue(value, "FileIndex"); }
        public string TemplateObjectText { get => GetString("TemplateObjectText"); set => SetValue(value, "TemplateObjectText"); }
        #endregion Fields

        /// <summary>
        /// Round-trips "{}" through JObject to get indented JSON, then wraps it between two
        /// identical marker lines to form TemplateObjectText.
        /// </summary>
        public void Init()
        {
            var json = "{}"; ;
            json = JsonConvert.DeserializeObject<JObject>(json).ToString(Formatting.Indented);
            TemplateObjectText = @"<!-- 变量 -->
" + json + @"
<!-- 变量 -->";
        }

        void OnAddProjectCommand(object obj)
        {
            // The 1 is appended as text rather than added. With two existing projects, Count gives
            // "2" and the name becomes "Project21", not "Project3".
            var p = new TCodeProject() { Name = "Project" + Projects.Count.ToString() + 1.ToString(), Code = "Project" + Projects.Count.ToString() + 1.ToString() };
            Projects.Add(p);
            Projects = new(Projects);
            Project = p;
        }

        void OnDeleteProjectCommand(object obj)
        {
            // Nothing is removed when no project is selected or the user does not answer Yes.
            if (Project == null || WdWinUtils.AskYesNo("将要删除当前项目！", title) != MessageBoxResult.Yes) { return; }
            Projects.Remove(Project);
            Projects = new(Projects);
        }

        void OnOpenFileCommand(object obj)
        {
            // Dispatches on the command parameter. "TargetFile" opens a folder picker first, while
            // "OpenTargetDir" only relists the current TargetDir, which the build uses after
            // writing.
            if ("InterfaceFile".Equals(obj))
            {
                OpenInterfaceFile();
            }
            else if ("TargetSqlFile".Equals(obj))
            {
                OpenSqlFile();
            }
            else if ("TemplateDir".Equals(obj))
            {
                OpenTemplateDir();
            }
            else if ("TargetFile".Equals(obj) || "OpenTargetDir".Equals(obj))
            {
                OpenTarget(!"OpenTargetDir".Equals(obj));
            }
            else if ("DatabaseFile".Equals(obj))
            {
                if (Project == null) { return; }
                Project.DatabaseFile = FileUtils.OpenFile(Project.DatabaseFile, "选择数据库文件", "数据库文件(*.json)|*.json");
            }
        }

        /// <summary>
        /// openFile false skips the picker, so an unchanged TargetDir is just rescanned.
        /// </summary>
        void OpenTarget(bool openFile)
        {
            if (Project == null) { return; }
            if (openFile) { Project.TargetDir = FileUtils.OpenFolder(Project.TargetDir); }
            if (string.IsNullOrEmpty(Project.TargetDir) || !Directory.Exists(Project.TargetDir))
            {
                return;
            }
            // Only top-level files are listed, because Directory.GetFiles is called without a
            // search option.
            var targetDir = Directory.GetFiles(Project.TargetDir);
            TargetFiles = new(targetDir);
            // Reassigning TargetFile to itself reruns its setter, so the open file's text is
            // reread from disk, for example after a build overwrote it.
            TargetFile = TargetFile;
        }

        /// <summary>
        /// 打开模板目录
        /// </summary>
        void OpenTemplateDir()
        {
            if (Project == null) { return; }
            Project.TemplateDir = FileUtils.OpenFolder(Project.TemplateDir);
            if (string.IsNullOrEmpty(Project.TemplateDir) || !Directory.Exists(Project.TemplateDir)) { return; }
            var fs = Directory.GetFiles(Project.TemplateDir);
            var templateFiles = new List<TCodeFile>();
            foreach (var file in fs)
            {
                // Matching is by full path, and an unknown file gets selected null, which becomes
                // true below. New templates in the folder therefore start ticked, unlike new
                // tables or SQL projects.
                var selected = Project.TemplateFiles?.Find(f => f.File.Equals(file))?.IsSelected;
                templateFiles.Add(new TCodeFile() { File = file, IsSelected = selected ?? true });
            }
            Project.TemplateFiles = templateFiles;
        }

        /// <summary>
        /// 打开接口映射文件
        /// </summary>
        void OpenInterfaceFile()
        {
            if (Project == null) { return; }
            var iPath = FileUtils.OpenFile(Project.InterfaceFile, "选择接口映射文件", TMappingInterface.FileFilter);
            // An empty path from the picker leaves Interfaces and InterfaceFile unchanged. The
            // path is stored only after the file has been loaded.
            if (string.IsNullOrEmpty(iPath)) { return; }
            Interfaces = TMappingInterface.FromFile(iPath);
            Project.InterfaceFile = iPath;
        }

        void OpenSqlFile()
        {
            if (Project == null) { return; }
            var path = FileUtils.OpenFile(Project.SqlFile, "选择接口映射文件", TSqlBuilderProject.FileFilter);
            #region Projects
            // Each SQL project from the file becomes a selectable entry carrying its Name, Code
            // and Tag.
            var projects = new List<TCodeSqlProject>(TSqlBuilderProject.FromFile(path).Select(p => new TCodeSqlProject()
            {
                Name = p.Name,
                Code = p.Code,
                IsSelected = true,
                Tag = p.Tag,
            }));
            // Ticks carry over by Code. Projects absent from the previous list start unticked,
            // which overrides the IsSelected = true set above.
            foreach (var p in projects) { p.IsSelected = Project.SqlProjects.Exists(sp => sp.Code.Equals(p.Code) && sp.IsSelected); }
            Project.SqlProjects = projects;
            #endregion Projects
            Project.SqlFile = path;
        }

        /// <summary>
        /// Builds one model object that every ticked template renders against. Any exception, such
        /// as a missing file or an unmatched interface, table or SQL code, ends the build with an
        /// error message. Files already written by earlier templates stay written.
        /// </summary>
        void OnBuildCodeCommand(object obj)
        {
            if (Project == null) { return; }
            try
            {
                dynamic o = new ExpandoObject();
                // Code takes the project's Name, while ProjectCode takes its Code.
                o.Code = Project.Name;
                o.ProjectCode = Project.Code;
                // The interface file is reread here rather than taken from Interfaces, so the
                // build uses the file's current contents.
                var ip = TMappingInterface.FromFile(Project.InterfaceFile).Find(itf => itf.Code.Equals(Project.InterfaceId));
                var tables = new List<object>();
                foreach (var projectTable in Project.Tables)
                {
                    if (projectTable.IsSelected)
                    {
                        var it = ip.BaseTableList.Find(tb => tb.MappingTableName.Equals(projectTable.Name));
                        // Mapping fields with an empty Code are skipped. Select is lazy, so the
                        // OracleDbField conversion runs each time a template enumerates Fields.
                        var fields = it.MappingList.FindAll(mf => !string.IsNullOrEmpty(mf.Code)).Select(mf =>
                        {
                            // Wrapping the field in OracleDbField supplies the Dbtype, Dblength
                            // and Nullable values exposed to templates.
                            var field = new OracleDbField(new DataNodeField()
                            {
                                Code = mf.Code,
                                Name = mf.Name,
                                IsNullable = mf.IsNullable,
                                Remark = mf.Remark,
                                Type = mf.Type,
                            });
                            dynamic ff = new ExpandoObject();
                            ff.Code = field.Code;
                            ff.Name = field.Name;
                            ff.Type = field.Dbtype;
                            ff.Length = field.Dblength;
                            ff.Nullable = field.Nullable;
                            ff.IsPk = mf.IsPk;
                            // ParseCode is the camel-cased column code, for example "USER_ID"
                            // becomes "userId".
                            ff.ParseCode = BuildParseCamelCase(field.Code);
                            return ff;
                        });
                        dynamic table = new ExpandoObject();
                        table.Code = it.MappingTableCode;
                        table.Name = it.MappingTableName;
                        table.SaveApi = it.SaveApi;
                        table.Tag = it.Tag;
                        table.Fields = fields;
                        tables.Add(table);
                    }
                }
                o.Tables = tables;
                // The database definitions are passed to TSqlBuilderProject.FromFile along with
                // the SQL file path.
                var database = JsonConvert.DeserializeObject<List<TDatabase>>(ProjectUtil.ReadFile(Project.DatabaseFile, null, null));
                var sqlProjects = TSqlBuilderProject.FromFile(Project.SqlFile, database);
                var sqlList = new List<object>();
                foreach (var sp in Project.SqlProjects)
                {
                    if (sp.IsSelected)
                    {
                        var p = sqlProjects.Find(x => x.Code.Equals(sp.Code));
                        var code = p.Code?.Replace("_", "_");
                        dynamic s = new ExpandoObject();
                        s.Code = p.Code;
                        // Codes containing an underscore are camel-cased; codes without one are
                        // used unchanged.
                        s.ParseCode = code?.Contains("_") == true ? BuildParseCamelCase(code, '_', true) : code;
                        // All projects from the file, ticked or not, are given as ExtraProjects to
                        // the SQL builder.
                        s.Sql = p.BuildSql(new TDbDataFieldSqlBuilderContext() { ExtraProjects = sqlProjects });
                        s.Tag = p.Tag;
                        s.BindingList = p.DataFieldList;
                        sqlList.Add(s);
                    }
                }
                o.SqlProjects = sqlList;
                // CustomJson, when present, becomes ExtraModel, so templates can read
                // project-specific values beside JsonModel.
                var extra = new ExpandoObject();
                if (!string.IsNullOrEmpty(Project.CustomJson))
                {
                    extra = JsonConvert.DeserializeObject<ExpandoObject>(Project.CustomJson);
                }
                foreach (var templateFile in Project.TemplateFiles)
                {
                    if (templateFile.IsSelected)
                    {
                        //输出路径
                        var template = Scriban.Template.Parse(new FileInfo(templateFile.File).Name);
                        var context = new { JsonModel = (object)o, ExtraModel = extra };
                        var path = template.Render(context).Replace("[END]", "");
                        //模板
                        template = Scriban.Template.Parse(ProjectUtil.ReadFile(templateFile.File));
                        // The rendered text has "&gt;" and "&lt;" turned back into ">" and "<"
                        // before writing.
                        var result = template.Render(context).Replace("&gt;", ">").Replace("&lt;", "<");
                        // Output goes directly into TargetDir with a backslash separator; an
                        // existing file of the same name is overwritten.
                        File.WriteAllText(Project.TargetDir + @"\" + path, result);
                    }
                }
                ShowErrorMsg("构建代码成功!", Common.Constant.IconType.Success);
                OnOpenFileCommand("OpenTargetDir");
            }
            catch (Exception er)
            {
                ShowErrorMsg("构建代码失败:" + er.Message, Common.Constant.IconType.Error);
            }
        }

        /// <summary>
        /// Picks the export path and then runs the ordinary save, which does nothing if the path
        /// came back empty.
        /// </summary>
        void OnExportProjectCommand(object obj)
        {
            ProjectFile = FileUtils.SaveFile(ProjectFile, "导出构建项目文件", TCodeProject.FileFilter);
            OnSaveCommand(null);
        }

        void OnSaveCommand(object obj)
        {
            // The "TemplateFile" parameter writes the edited template text back over its file, and
            // only after the user confirms.
            if ("TemplateFile".Equals(obj))
            {
                if (!string.IsNullOrEmpty(TemplateFile.File) && File.Exists(TemplateFile.File) && WdWinUtils.AskYesNo("将要覆盖原模板文件？", title) == MessageBoxResult.Yes)
                {
                    File.WriteAllText(TemplateFile.File, TemplateText);
                    ShowErrorMsg("保存成功!", Common.Constant.IconType.Success);
                }
                return;
            }
            if (string.IsNullOrEmpty(ProjectFile)) { return; }
            // Every project in the list is saved together, not only the selected one.
            FileUtils.Save(ProjectFile, JsonConvert.SerializeObject(Projects, Newtonsoft.Json.Formatting.Indented));
            ShowErrorMsg("项目保存至:" + ProjectFile, Common.Constant.IconType.Error);
        }
        void OnImportProjectCommand(object obj)
        {
            // Import replaces the whole project list with the file's contents. Project and the
            // other selections are left as they were.
            ProjectFile = FileUtils.OpenFile(ProjectFile, "导出构建项目文件", TCodeProject.FileFilter);
            if (string.IsNullOrEmpty(ProjectFile)) { return; }
            var text = ProjectUtil.ReadFile(ProjectFile);
            Projects = JsonConvert.DeserializeObject<List<TCodeProject>>(text);
        }

        /// <summary>
        /// Splits on splitChar and joins the parts. Parts longer than one character get an
        /// upper-case first letter and a lower-case rest, and with firstToLower only the first such
        /// part starts lower-case. One-character parts are lower-cased when firstToLower is set,
        /// otherwise upper-cased. For example "USER_ID" gives "userId", "X_NAME" gives "xname"
        /// because the first flag is still unused at "NAME", and with firstToLower false "USER_ID"
        /// gives "UserId".
        /// </summary>
        string BuildParseCamelCase(string f, char splitChar = '_', bool firstToLower = true)
        {
            if (string.IsNullOrEmpty(f)) { return f; }
            string parseCode = "";
            bool first = true;
            if (f.Contains(splitChar))
            {
                var s = f.Split(splitChar);

                foreach (var item in s)
                {
                    if (item.Length > 1)
                    {
                        var t = item[0].ToString()?.ToUpper() ?? "";
                        if (first && firstToLower) { first = false; t = t.ToLower(); }
                        parseCode += t + item.Substring(1, item.Length - 1).ToLower();
                    }
                    else
                    {
                        // Empty parts from repeated or edge separators land here and add nothing.
                        parseCode += firstToLower ? item.ToLower() : item.ToUpper();
                    }
                }
            }
            else
            {
                // Without a separator the whole string is one part, so "NAME" becomes "name".
                if (f.Length > 1)
                {
                    var t = f[0].ToString()?.ToUpper() ?? "";
                    if (first && firstToLower) { first = false; t = t.ToLower(); }
                    parseCode += t + f.Substring(1, f.Length - 1).ToLower();
                }
                else
                {
                    parseCode += firstToLower ? f.ToLower() : f.ToUpper();
                }
            }
            return parseCode;
        }
    }
}
