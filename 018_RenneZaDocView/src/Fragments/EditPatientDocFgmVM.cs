/*
 * Edits one patient document in the window that holds it, through the PatientDocumentVM held in
 * EmrVM, which must be set before any public entry point or command runs. The public entry points
 * (EditDoc, ShowDoc, CreateDoc, RefreshDocMacro) each call Init first. Init hooks EmrVM's
 * callbacks for the crash-recovery prompt and loads the template element list. The save-as
 * commands serialize the open document, rebuild it in a separate WdDocViewViewModel, swap element
 * text for each element's "name" property, and post the Base64 result with paper settings to the
 * API. On close, a leftover .hc file for the same hospital, user, patient and document raises a
 * prompt that RestoreErrCommand or CancelErrCommand resolves.
 */
using HC.View;
using RenneZa.DocView.Common;
using RenneZa.DocView.Models;
using RenneZa.DocView.ViewModels;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using RenneZa.Common;
using RenneZa.Common.Command;
using RenneZa.Common.Constant;
using RenneZa.Common.Extension;
using RenneZa.Common.Fragments;
using RenneZa.Common.Model.View;
using RenneZa.Common.Util;

namespace RenneZa.DocView.Fragments
{
    /// <summary>
    /// Bindable state is kept through the base class's GetValue and SetValue, keyed by property
    /// name. Almost every method dereferences EmrVM without a null check, so it has to be assigned
    /// first.
    /// </summary>
    public class EditPatientDocFgmVM : DocViewBaseViewModel
    {
        /// <summary>
        /// The document editor that every command here acts on. Init subscribes to its
        /// OnCallbackEvent.
        /// </summary>
        public PatientDocumentVM EmrVM
        {
            get => (PatientDocumentVM)GetValue(nameof(EmrVM));
            set => SetValue(value, nameof(EmrVM));
        }

        /// <summary>
        /// LoadData replaces this collection outright. A filter set through TEKey lives on the
        /// default view of the old instance, so the new list shows unfiltered until TEKey is set
        /// again.
        /// </summary>
        public ObservableCollection<DictDeDocTmpl> TemplateElementList
        {
            get => (ObservableCollection<DictDeDocTmpl>)GetValue(nameof(TemplateElementList));
            set => SetValue(value, nameof(TemplateElementList));
        }

        /// <summary>
        /// OnInsertTECommand does nothing while this is null.
        /// </summary>
        public DictDeDocTmpl SelectedTemplateElement
        {
            get => (DictDeDocTmpl)GetValue(nameof(SelectedTemplateElement));
            set => SetValue(value, nameof(SelectedTemplateElement));
        }

        public ICommand InsertTECommand
        {
            get => (ICommand)GetValue(nameof(InsertTECommand));
            set => SetValue(value, nameof(InsertTECommand));
        }

        public ICommand RefreshCommand
        {
            get => (ICommand)GetValue(nameof(RefreshCommand));
            set => SetValue(value, nameof(RefreshCommand));
        }

        public ICommand SaveAsTemplateCommand
        {
            get => (ICommand)GetValue(nameof(SaveAsTemplateCommand));
            set => SetValue(value, nameof(SaveAsTemplateCommand));
        }

        public ICommand ImportTemplateCommand
        {
            get => (ICommand)GetValue(nameof(ImportTemplateCommand));
            set => SetValue(value, nameof(ImportTemplateCommand));
        }

        public ICommand SaveAsTemplateElementCommand
        {
            get => (ICommand)GetValue(nameof(SaveAsTemplateElementCommand));
            set => SetValue(value, nameof(SaveAsTemplateElementCommand));
        }

        public ICommand ExportPDFCommand
        {
            get => (ICommand)GetValue(nameof(ExportPDFCommand));
            set => SetValue(value, nameof(ExportPDFCommand));
        }

        public ICommand InsertTiWenCommand
        {
            get => (ICommand)GetValue(nameof(InsertTiWenCommand));
            set => SetValue(value, nameof(InsertTiWenCommand));
        }

        public ICommand ReSyncHeaderFooterCommand
        {
            get => (ICommand)GetValue(nameof(ReSyncHeaderFooterCommand));
            set => SetValue(value, nameof(ReSyncHeaderFooterCommand));
        }

        public ICommand InsertYiZhuCommand
        {
            get => (ICommand)GetValue(nameof(InsertYiZhuCommand));
            set => SetValue(value, nameof(InsertYiZhuCommand));
        }

        public ICommand HistoryCommand
        {
            get => (ICommand)GetValue(nameof(HistoryCommand));
            set => SetValue(value, nameof(HistoryCommand));
        }

        /// <summary>
        /// Setting the key stores it and then rebuilds the filter on TemplateElementList's default
        /// view. A null or empty key removes the filter.
        /// </summary>
        public string TEKey
        {
            get => GetString(nameof(TEKey));
            set
            {
                SetValue(value, nameof(TEKey));
                FilterTE(value);
            }
        }

        public List<object> YiZhuList
        {
            get { return (List<object>)GetValue(nameof(YiZhuList)); }
            set { SetValue(value, nameof(YiZhuList)); }
        }

        public dynamic SelectedYiZhu
        {
            get { return GetValue(nameof(SelectedYiZhu)); }
            set { SetValue(value, nameof(SelectedYiZhu)); }
        }

        /// <summary>
        /// 打开特殊符号弹出窗体
        /// </summary>
        public ICommand OpenSpecialCharCommand { get => (ICommand)GetValue(nameof(OpenSpecialCharCommand)); set => SetValue(value, nameof(OpenSpecialCharCommand)); }

        /// <summary>
        /// 是否打开特殊符号选择器
        /// </summary>
        public bool IsOpenSpecial { get => GetBool(nameof(IsOpenSpecial)); set => SetValue(value, nameof(IsOpenSpecial)); }

        /// <summary>
        /// 选择的特殊字符
        /// </summary>
        public string SelectedSpecialChar
        {
            // The setter forwards the value to EmrVM when one is set. It also closes the picker on
            // every assignment, including null.
            get => GetString(nameof(SelectedSpecialChar));
            set
            {
                // OpenSpecialCharCommand sets this to null before opening. The null passes to
                // EmrVM and closes the picker, so IsOpenSpecial must be set true after this
                // assignment, never before.
                SetValue(value, nameof(SelectedSpecialChar));
                if (EmrVM != null)
                {
                    EmrVM.SelectedSpecialChar = value;
                }
                IsOpenSpecial = false;
            }
        }

        public string[] XiYiFormat { get; set; }
        public string[] ZhongYiFormat { get; set; }

        public IRemoteInterface YiJiRemoteInterface { get; set; }

        public ICommand InsertYiJiCommand { get; set; }

        public ICommand SelectAllCommand { get => (ICommand)GetValue(nameof(SelectAllCommand)); set => SetValue(value, nameof(SelectAllCommand)); }

        public ICommand InvertSelectCommand { get => (ICommand)GetValue(nameof(InvertSelectCommand)); set => SetValue(value, nameof(InvertSelectCommand)); }

        public ICommand CancelSelectAllCommand { get => (ICommand)GetValue(nameof(CancelSelectAllCommand)); set => SetValue(value, nameof(CancelSelectAllCommand)); }
        /// <summary>
        /// 异常恢复提示状态
        /// </summary>
        public bool IsShowRestoreErr { get => GetBool(nameof(IsShowRestoreErr)); set => SetValue(value, nameof(IsShowRestoreErr)); }
        /// <summary>
        /// 异常恢复提示文字
        /// </summary>
        public string RestoreErrMessage { get => GetString(nameof(RestoreErrMessage)); set => SetValue(value, nameof(RestoreErrMessage)); }

        /// <summary>
        /// 异常恢复文件所在位置
        /// </summary>
        public string RestoreErrPath { get; set; }
        /// <summary>
        /// 异常恢复
        /// </summary>
        public ICommand RestoreErrCommand { get => (ICommand)GetValue(nameof(RestoreErrCommand)); set => SetValue(value, nameof(RestoreErrCommand)); }
        /// <summary>
        /// 取消异常恢复提示
        /// </summary>
        public ICommand CancelErrCommand { get => (ICommand)GetValue(nameof(CancelErrCommand)); set => SetValue(value, nameof(CancelErrCommand)); }
        public ICommand InsertProtectTextCommand { get => (ICommand)GetValue(nameof(InsertProtectTextCommand)); set => SetValue(value, nameof(InsertProtectTextCommand)); }
        /// <summary>
        /// 查找
        /// </summary>
        public ICommand FindCommand { get => (ICommand)GetValue(nameof(FindCommand)); set => SetValue(value, nameof(FindCommand)); }

        /// <summary>
        /// 业务对象
        /// </summary>
        public BLDocViewModel BLDocViewModel { get; set; }

        /// <summary>
        /// Static, so one set is shared by every instance in the process.
        /// </summary>
        public static readonly HashSet<string> RuntimeMacroIds = new HashSet<string>();

        /// <summary>
        /// Only the commands created here are non-null after construction. InsertTiWenCommand,
        /// InsertYiZhuCommand, ExportPDFCommand, the selection commands, InsertYiJiCommand and
        /// InsertProtectTextCommand start out null.
        /// </summary>
        public EditPatientDocFgmVM()
        {
            InsertTECommand = new ActionCommand(OnInsertTECommand);
            RefreshCommand = new ActionCommand(OnRefreshCommand, 500);
            SaveAsTemplateCommand = new ActionCommand(OnSaveAsTemplateCommand);
            ImportTemplateCommand = new ActionCommand(OnImportTemplateCommand);
            SaveAsTemplateElementCommand = new ActionCommand(OnSaveAsTemplateElementCommand);
            ReSyncHeaderFooterCommand = new ActionCommand(OnReSyncHeaderFooterCommand);
            // The previous choice is cleared first because the SelectedSpecialChar setter also
            // closes the picker. Reversing these two lines would leave the picker closed.
            OpenSpecialCharCommand = new ActionCommand(new Action<object>(o =>
            {
                SelectedSpecialChar = null;
                IsOpenSpecial = true;
            }), 500);
            IsShowRestoreErr = false;
            RestoreErrCommand = new ActionCommand(OnRestoreErrCommand, 500);
            CancelErrCommand = new ActionCommand(OnCancelErrCommand, 500);
            FindCommand = new ActionCommand(OnFindCommand, 500);
            HistoryCommand = new ActionCommand(OnHistoryCommand, 500);
            // The business view model receives this instance, so it can reach EmrVM and the other
            // state here.
            BLDocViewModel = new BLDocViewModel(this);
        }

        /// <summary>
        /// Hooks EmrVM's callback event and then loads the template element list. EmrVM must
        /// already be set, because the subscription dereferences it immediately.
        /// </summary>
        private async Task Init()
        {
            EmrVM.OnCallbackEvent += args =>
            {
                // A save callback whose Data is the boxed boolean true deletes the recovery file
                // and hides the prompt. A null Data, false, or a non-bool value leaves the file in
                // place.
                if (args.Option == PatientDocumentVM.CallbackEventOption.OnSave)
                {
                    if (Equals(args.Data, true))
                    {
                        OnCancelErrCommand(null);
                    }
                }
                else if (args.Option == PatientDocumentVM.CallbackEventOption.OnClose)
                {
                    // Example: HospCode "H1", CreateUserId 7, PatientId 42 and DocId 100 give
                    // "<base directory>ClientData\H1\7\42_100.hc". AppDomain's BaseDirectory
                    // already ends with a separator, so none is added.
                    var dir = AppDomain.CurrentDomain.BaseDirectory + $@"ClientData\{EmrVM.Document.HospCode}\{EmrVM.Document.CreateUserId}\";
                    var fileName = dir + $"{EmrVM.Document.PatientId}_{EmrVM.Document.DocId}.hc";
                    // On close, an existing file for this document shows the prompt.
                    // RestoreErrPath is kept for OnRestoreErrCommand and OnCancelErrCommand, and
                    // the file's creation time goes into the message.
                    if (File.Exists(fileName))
                    {
                        var info = new FileInfo(fileName);
                        RestoreErrPath = fileName;
                        IsShowRestoreErr = true;
                        RestoreErrMessage = $"文件于{info.CreationTime}进行非正常关闭，请还原或取消。";
                    }
                }
            };

            await LoadData();
        }
        /// <summary>
        /// Requests elements for the current hospital, department and user, passing 2 as the second
        /// argument. Only items whose Type is not 1 are kept.
        /// </summary>
        private async Task LoadData()
        {
            try
            {
                var data = await Api().DictDeDocTmplApi.List(DocSysParam.HospitalCode, 2, DocSysParam.DepartmentIdInt, DocSysParam.UserId);

                // A null response leaves the previous list in place. Exceptions are shown to the
                // user and not rethrown, so callers awaiting this always continue.
                if (data != null)
                {
                    this.TemplateElementList = new ObservableCollection<DictDeDocTmpl>(data.FindAll(e => e.Type != 1));
                }
            }
            catch (Exception e)
            {
                ShowErrorMsg("加载模板元素列表时发生错误：" + e.Message);
            }
        }

        #region 事件
        /// <summary>
        /// Async void, so every exception must be caught inside. The try covers the awaited resync.
        /// </summary>
        private async void OnInsertTECommand(object obj)
        {
            if (SelectedTemplateElement == null)
            {
                return;
            }
            try
            {
                // Only requires a selection to exist, then asks EmrVM to resync its content with
                // the flag set to true.
                await EmrVM.ReSyncDocumentContent(true);
            }
            catch (Exception e)
            {
                ShowErrorMsg("加载模板元素发生错误：" + e.Message);
            }
        }

        /// <summary>
        /// Builds a case-insensitive substring filter. An item passes when the key appears in its
        /// lowercased name or in either code that PyWbCode derives from that name.
        /// </summary>
        private void FilterTE(string key)
        {
            if (TemplateElementList != null)
            {
                ICollectionView view = CollectionViewSource.GetDefaultView(TemplateElementList);

                if (string.IsNullOrEmpty(key))
                {
                    view.Filter = null;
                    return;
                }

                // The predicate runs per item each time the view refreshes, so both codes are
                // recomputed for every item on every refresh. Example: key "AB" becomes "ab", and
                // an element named "XabY" passes on its name alone.
                view.Filter = te =>
                {
                    var de = (DictDeDocTmpl)te;
                    key = key.ToLower();

                    var name = de.Name.ToLower();
                    var py = PyWbCode.getPyCode(name).ToLower();
                    var wb = PyWbCode.getWbCode(name).ToLower();

                    return (name.Contains(key) || py.Contains(key) || wb.Contains(key));
                };
            }
        }

        /// <summary>
        /// Reloads the element list. LoadData reports its own errors, so nothing escapes this async
        /// void handler.
        /// </summary>
        private async void OnRefreshCommand(object obj)
        {
            await LoadData();
        }

        private void OnHistoryCommand(object obj)
        {
            // Needs EmrVM.Document and EmrVM.Patient to be loaded, since their ids and names are
            // passed straight through.
            PatientDocHistoryFgm.Show(EmrVM.Document.PatientId, EmrVM.Patient.Name, EmrVM.Document.DocId, EmrVM.Document.Name,ParentModule );
        }

        /// <summary>
        /// The dialog opens with the document's name pre-filled. Cancelling or closing it returns
        /// before anything is serialized or sent.
        /// </summary>
        private async void OnSaveAsTemplateCommand(object obj)
        {
            var fgm = new SaveAsDocTemplateFgm(ParentModule);
            fgm.Model.TemplateName = EmrVM.Document.Name;
            var result = new FragmentDialogWindow(fgm).ShowDialog();
            if (result != true)
            {
                return;
            }

            try
            {
                string content = "";
                // The open document is saved into memory and reloaded into a separate view model.
                // The text replacement below then only alters the copy, never the document being
                // edited.
                using (MemoryStream ms = new MemoryStream())
                {
                    EmrVM.SaveToStream(ms);
                    var vm = new WdDocViewViewModel(new Emr.View.WDEmrView(), ParentModule);
                    vm.LoadFromStream(ms);
                    // Every element that has a "name" property gets that name as its text. The
                    // template therefore carries element names instead of the text entered in this
                    // document.
                    vm.TraverseElement(it => { if (it.Propertys.ContainsKey("name")) it.Text = it.Propertys["name"]; });
                    content = vm.SaveBase64String();
                }

                var type = fgm.Model.GetSelectedTypeId();
                var paper = EmrVM.Paper;
                // The new record's id is generated on the client with SnowflakeTool before the Add
                // call.
                var newId = SnowflakeTool.NextId();
                // PaperOrientation's default value is sent as 1 and any other value as 2;
                // CreateDoc reads 1 back as Portrait. deptId becomes 0 when IsChos() is true.
                // isChos depends only on whether the hospital code is "0".
                await Api().DictDocTmplApi.Add(new Dictionary<string, object>
                {
                    { "id", newId },
                    { "typeCode", type },
                    { "content", content },
                    { "formatParam", 0 },
                    { "paperCode", paper.Code },
                    { "orientation", paper.Orientation == default(HC.View.PaperOrientation) ? 1 : 2 },
                    { "marginL", paper.MarginLeft },
                    { "marginB", paper.MarginBottom },
                    { "marginT", paper.MarginTop },
                    { "marginR", paper.MarginRight },
                    { "marginH", paper.MarginHeader},
                    { "marginDE", paper.MarginFooter },
                    { "headerID", paper.HeaderID },
                    { "footerID", paper.FooterID },
                    { "name",  fgm.Model.TemplateName },
                    { "pyCode", PyWbCode.getPyCode(fgm.Model.TemplateName,9) },
                    { "wbCode", PyWbCode.getWbCode(fgm.Model.TemplateName,9) },
                    { "isPrintHeader", 0 },
                    { "isPrintFooter", 0 },
                    { "remark", "保存系统模板的副本" },
                    { "standardId",  EmrVM.Document.StandardId },
                    { "sortIndex", 0 },
                    { "hospCode", DocSysParam.HospitalCode },
                    { "deptId", fgm.Model.IsChos() ?0L: DocSysParam.DepartmentIdInt },
                    { "createUserId", DocSysParam.UserId },
                    { "isChos", "0".Equals(DocSysParam.HospitalCode) ? 1 : 0  },
                    { "isPrivate", fgm.Model.IsPrivate()?1:0 },
                    { "createTime", DateTime.Now },
                    { "type", 0 },
                    { "custom", 0 },
                    { "showFlag", 1 },
                });
                // The success alert appears only after Add completes. An API exception skips it
                // and lands in the catch below.
                WdMessageBox.Alert("保存成功!", Constant.AlertTitle);
            }
            catch (Exception e)
            {
                ShowErrorMsg("发生错误：" + e.Message);
            }
        }
        /// <summary>
        /// The outer try covers opening the list dialog. The inner one covers fetching and applying
        /// the chosen template, and reports its failures as a warning instead.
        /// </summary>
        private async void OnImportTemplateCommand(object obj)
        {

            try
            {
                var fgm = new DocTemplateListFgm(ParentModule);
                var result = new FragmentDialogWindow(fgm, Application.Current.MainWindow).ShowDialog();
                // Nothing happens unless the dialog returns true and a template was actually
                // selected.
                if (result != true || fgm.Model.SelectedTemplate == null)
                {
                    return;
                }

                try
                {
                    var content = await Api().DictDocTmplContentApi.Get(fgm.Model.SelectedTemplate.Id);
                    // Read-only is lifted before SetContent, so the template body can be written
                    // into the editor, then the content is resynced.
                    EmrVM.ReadOnly = false;
                    EmrVM.SetContent(content.GetContent(), null, null);
                    await EmrVM.ReSyncDocumentContent(true);
                }
                catch (Exception e)
                {
                    this.ShowErrorMsg("获取模板元素发生错误，请重试：" + e.Message, IconType.Warning);
                }
            }
            catch (Exception e)
            {
                ShowErrorMsg("发生错误：" + e.Message);
            }
          
        }

        /// <summary>
        /// Same serialize-and-rename path as OnSaveAsTemplateCommand, but the result is stored as a
        /// template element, not a document template.
        /// </summary>
        private async void OnSaveAsTemplateElementCommand(object obj)
        {

            try
            {
                var fgm = new SaveAsDocTemplateElementFgm();
                fgm.Model.TemplateName = EmrVM.Document.Name;
                var result = new FragmentDialogWindow(fgm).ShowDialog();
                if (result != true)
                {
                    return;
                }

                string content = null;
                using (MemoryStream ms = new MemoryStream())
                {
                    EmrVM.SaveToStream(ms);

                    var vm = new WdDocViewViewModel(new Emr.View.WDEmrView(), ParentModule);
                    vm.LoadFromStream(ms);
                    vm.TraverseElement(it => { if (it.Propertys.ContainsKey("name")) it.Text = it.Propertys["name"]; });
                    content = vm.SaveBase64String();
                }

                var newId = SnowflakeTool.NextId();
                Dictionary<string, object> param = new Dictionary<string, object>();
                param["name"] = fgm.Model.TemplateName;
                param["remark"] = "从文档编辑器保存的数据元模板";
                // Type 2 passes LoadData's Type != 1 filter, so the reload after a successful save
                // can list the new element.
                param["type"] = 2;
                // deptId and createUserId are sent as strings, with "0" when the element is not
                // department-scoped or not private. This differs from the numeric values used in
                // OnSaveAsTemplateCommand.
                param["deptId"] = fgm.Model.IsKeShi() ? DocSysParam.DepartmentIdInt.ToString() : "0";
                param["id"] = newId;
                param["typeCode"] = fgm.Model.GetSelectedTypeId();
                param["pyCode"] = PyWbCode.getPyCode(fgm.Model.TemplateName, 9);
                param["wbCode"] = PyWbCode.getWbCode(fgm.Model.TemplateName, 9);
                param["sortIndex"] = 0;
                param["showFlag"] = 1;
                param["createUserId"] = fgm.Model.IsPrivate() ? DocSysParam.UserId.ToString() : "0";
                param["createTime"] = DateTime.Now;
                param["hospCode"] = DocSysParam.HospitalCode;
                param["content"] = content;
                // The inner try keeps save errors apart from dialog and serialization errors. The
                // list reloads only after a successful Add.
                try
                {
                    await Api().DictDeDocTmplApi.Add(param, true);
                    WdMessageBox.Alert("保存成功!", Constant.AlertTitle);

                    await LoadData();
                }
                catch (Exception e)
                {
                    ShowErrorMsg("保存数据元模板时发生错误：" + e.Message);
                }
            }
            catch (Exception e)
            {
                ShowErrorMsg("发生错误：" + e.Message);
            }
        }

        /// <summary>
        /// Fetches the header and the footer by the ids stored on EmrVM.Paper, one request each.
        /// Either request failing leaves the editor untouched.
        /// </summary>
        private async void OnReSyncHeaderFooterCommand(object obj)
        {
            try
            {

                var hf = await Api().DictDocHeaderFooterApi.Get(EmrVM.Paper.HeaderID);
                var header = hf.GetContent();

                hf = await Api().DictDocHeaderFooterApi.Get(EmrVM.Paper.FooterID);
                var footer = hf.GetContent();

                // All three read-only flags are lifted so SetContent can write the header and
                // footer. A null body is passed, and afterwards the last two flags are set back to
                // true.
                EmrVM.SetReadOnly(false, false, false);
                EmrVM.SetContent(null, header, footer);
                EmrVM.SetReadOnly(false, true, true);
            }
            catch (Exception e)
            {
                ShowErrorMsg("发生错误：" + e.Message);
            }
        }
        #endregion

        #region 方法

        /// <summary>
        /// Returns the module name this view model was opened under.
        /// </summary>
        public override string GetParentModule()
        {
            return ParentModule;
        }

        /// <summary>
        /// 编辑病历
        /// </summary>
        public async Task EditDoc(long docId, int docIdx = 1)
        {
            // Init runs before EditDocument, so the close and save callbacks and the element list
            // are in place. Errors are shown, not rethrown, so callers such as CreateDoc carry on
            // after a failed open.
            try
            {
                await Init();
                await EmrVM.EditDocument(docId, docIdx);
            }
            catch (Exception e)
            {
                ShowErrorMsg("编辑病历报错：" + e.Message);
            }
        }

        public async Task ShowDoc(long docId, int docIdx)
        {
            // Same order as EditDoc, but the document is shown with the third argument false.
            try
            {
                await Init();
                await EmrVM.ShowDocument(docId, docIdx, false);
            }
            catch (Exception e)
            {
                ShowErrorMsg("报错：" + e.Message);
            }
        }

        /// <summary>
        /// 从模板创建病历
        /// </summary>
        public async Task CreateDoc(long templateId, long docId, string docName, string[] images, bool isOverrid, Dictionary<string, string> data, Dictionary<string, string[]> tagImages, int docIdx)
        {
            // Init runs first, even when the method later does nothing. That happens when a record
            // already exists and isOverrid is false, because the flag stays false and every later
            // step is skipped.
            try
            {
                await Init();
                // The flag becomes true when no record exists, or when one existed, isOverrid was
                // set, and it has just been deleted.
                bool isExists = false;
                var info =  await Api().DocInfoApi.Get(docId, docIdx);
                if (info != null)
                {
                    if (isOverrid)
                    {
                        //存在并删除数据
                        await Api().DocInfoApi.Delete(docId, docIdx);
                        isExists = true;
                    }
                }
                else
                {
                    //不存在直接新增
                    isExists = true;
                }
                if (isExists)
                {

                    var tpl = await Api().DictDocTmplApi.Get(templateId);
                    var _tplContent = await Api().DictDocTmplContentApi.Get(templateId);
                    // A missing template content aborts with a message before any record is
                    // written. A null tpl instead throws at tpl.StandardId and is reported by the
                    // outer catch.
                    if (_tplContent == null)
                    {
                        ShowErrorMsg("加载模板失败！");
                        return;
                    }

                    // The new record starts with empty content, and its paper settings are copied
                    // from the template. Orientation 1 maps to Portrait and any other value to
                    // Landscape.
                    Dictionary<string, object> m = new Dictionary<string, object>();
                    m["docId"] = docId;
                    m["docIdx"] = docIdx;
                    m["status"] = 0;
                    m["step"] = 0;
                    m["isChos"] = 0;
                    m["createUserInDialog"] = DocSysParam.UserId;
                    m["createUserNameInDialog"] = DocSysParam.UserName;
                    m["createDateInDialog"] = DateTime.Now;
                    m["modifyUserIdInDialog"] = DocSysParam.UserId;
                    m["modifyUserNameInDialog"] = DocSysParam.UserName;
                    m["modifyDateInDialog"] = DateTime.Now;
                    m["content"] = DocCommon.EmptyBase64String;
                    m["hospCode"] = DocSysParam.HospitalCode;
                    m["createUserId"] = DocSysParam.UserId;
                    m["createUserName"] = DocSysParam.UserName;
                    m["deptId"] = DocSysParam.DepartmentIdInt;
                    m["name"] = docName;
                    m["standardId"] = tpl.StandardId;
                    m["remark"] = "";
                    m["isPrinted"] = 0;
                    m["templateID"] = templateId;
                    m["isPrintHeaderFooter"] = 3;
                    m["paperCode"] =  _tplContent.PaperCode;
                    m["orientation"] = _tplContent.Orientation == 1 ? HC.View.PaperOrientation.Portrait : HC.View.PaperOrientation.Landscape;
                    m["marginL"] = _tplContent.Left;
                    m["marginB"] = _tplContent.Bottom;
                    m["marginT"] = _tplContent.Top;
                    m["marginR"] = _tplContent.Right;
                    m["marginH"] = _tplContent.MarginHeader;
                    m["marginDE"] = _tplContent.MarginFooter;
                    m["headerID"] = _tplContent.HeaderId;
                    m["footerID"] = _tplContent.FooterId;
                    m["pageStart"] = 1;
                    m["sortIndex"] = 0;
                    if (isExists)
                    {
                        await Api().DocInfoApi.Add(m);
                    }
                    else
                    {
                        await Api().DocInfoApi.UpdateContent(m);
                    }

                    // The record must exist before EditDoc loads it. Images, tagged images and the
                    // group text from data are applied to that loaded document, and Save persists
                    // everything at the end.
                    await EditDoc(docId, docIdx);

                    EmrVM.InitImages(images);

                    // A null tagImages skips tagged images. Each key's image array is inserted
                    // under that tag.
                    if (tagImages != null)
                    {
                        foreach (var tag in tagImages)
                        {
                            EmrVM.InsertTagImages(tag.Key, tag.Value);
                        }
                    }

                    EmrVM.SetDeGroupTextByCode(data);
                    await EmrVM.Save();
                }
            }
            catch (Exception e)
            {
                ShowErrorMsg("遇到错误：" + e.Message);
            }
        }
        /// <summary>
        /// A direct pass-through with no error handling, so API failures reach the caller.
        /// </summary>
        internal async Task DeleteDoc(long docId, int docIdx)
        {
            await Api().DocInfoApi.Delete(docId, docIdx);
        }

        /// <summary>
        /// Shows the document info dialog pre-filled for template mode. Example: docId 100 and
        /// docName "Admission" give the serial number "100_Admission".
        /// </summary>
        internal async Task AddDoc(long docId, string docName)
        {
            var fgm = new EditPatientDocInfoFgm(ParentModule);
            fgm.Model.Title = "添加病历";
            fgm.Model.Mode = EditPatientBLMode.NewFromTemplate;
            fgm.Model.IsFromTemplate = true;
            fgm.Model.PatientSerialNumber = $"{docId}_{docName}";
            fgm.Model.TypeName = "";
            fgm.Model.StandardTypeId = "";
            fgm.Model.LoadData();
            var result = new FragmentDialogWindow(fgm, Application.Current.MainWindow).ShowDialog();
            // A cancelled dialog adds nothing. Exceptions from the API are not caught here.
            if (result == true)
            {
                Dictionary<string, object> param = new Dictionary<string, object>();
                param["docId"] = docId;
                param["status"] = 0;
                param["step"] = 0;
                param["isChos"] = 0;
                param["createUserInDialog"] = DocSysParam.UserId;
                param["createUserNameInDialog"] = DocSysParam.UserName;
                param["createDateInDialog"] = DateTime.Now;
                param["modifyUserIdInDialog"] = DocSysParam.UserId;
                param["modifyUserNameInDialog"] = DocSysParam.UserName;
                param["modifyDateInDialog"] = DateTime.Now;
                param["content"] = DocCommon.EmptyBase64String;
                param["hospCode"] = DocSysParam.HospitalCode;
                param["createUserId"] = DocSysParam.UserId;
                param["createUserName"] = DocSysParam.UserName;
                param["deptId"] = DocSysParam.DepartmentIdInt;
                param["name"] = fgm.Model.Name;
                param["standardId"] = fgm.Model.StandardTypeId;
                param["remark"] = fgm.Model.Remark;
                param["isPrinted"] = fgm.Model.IsPrinted ? 1 : 0;
                param["templateID"] = fgm.Model.TemplateID;
                // The flags are checked in order: header gives 1, then footer gives 2, then
                // both-flag gives 3, otherwise 0. With IsPrintHeader and IsPrintFooter both true,
                // the result is 1.
                param["isPrintHeaderFooter"] = fgm.Model.IsPrintHeader ? 1 : fgm.Model.IsPrintFooter ? 2 : fgm.Model.IsPrintHeaderFooter ? 3 : 0;
                param["paperCode"] = fgm.Model.PaperCode;
                param["orientation"] = (int)fgm.Model.PaperOrientation;
                param["marginL"] = fgm.Model.Left;
                param["marginB"] = fgm.Model.Bottom;
                param["marginT"] = fgm.Model.Top;
                param["marginR"] = fgm.Model.Right;
                param["marginH"] = fgm.Model.HeaderMargin;
                param["marginDE"] = fgm.Model.FooterMargin;
                param["headerID"] = fgm.Model.HeaderId;
                param["footerID"] = fgm.Model.FooterId;
                param["pageStart"] = fgm.Model.PageStart;
                param["isDeleted"] = 0;
                param["standardTypeName"] = fgm.Model.StandardTypeName;
                param["isFromTemplate"] = 1;
                param["custom"] = 0;
                await Api().DocInfoApi.Add(param);
            }
        }

        /// <summary>
        /// A direct pass-through to the document list API; errors propagate.
        /// </summary>
        internal async Task<List<DocInfo>> ListDoc(string hospCode, long docId)
        {
            return await Api().DocInfoApi.List(hospCode, docId);
        }

        /// <summary>
        /// Reopens the document with macros resynced, marks the view changed and saves. Unlike
        /// EditDoc, errors reach the caller.
        /// </summary>
        internal async Task RefreshDocMacro(long docId, int docIdx)
        {
            // Captured before Init and EditDocument run. The finally block puts it back whether
            // the save succeeds or throws.
            var isReadOnly = EmrVM.ReadOnly;
            try
            {
                await Init();
                await EmrVM.EditDocument(docId, docIdx, reSyncMacro: true);
                EmrVM.EmrView.IsChanged = true;
                await EmrVM.Save();
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                EmrVM.ReadOnly = isReadOnly;
            }
        }

        /// <summary>
        /// Clears the prompt state only after the recovery file is deleted. A null path or a
        /// missing file leaves everything as it is, since File.Exists returns false for both.
        /// </summary>
        private void OnCancelErrCommand(object obj)
        {
            if (File.Exists(RestoreErrPath))
            {
                try
                {
                    File.Delete(RestoreErrPath);
                    IsShowRestoreErr = false;
                    RestoreErrMessage = "";
                    RestoreErrPath = "";
                }
                catch (Exception e)
                {
                    // A failed delete is only written to the console, and the prompt stays
                    // visible.
                    Console.WriteLine(e.Message);
                }
            }
        }
        /// <summary>
        /// Loads the recovery file into the editor and flags it changed, so the restored content
        /// counts as unsaved. The file is deleted only after a successful load.
        /// </summary>
        private void OnRestoreErrCommand(object obj)
        {
            if (File.Exists(RestoreErrPath))
            {
                try
                {
                    EmrVM.EmrView.LoadFromFile(RestoreErrPath);
                    EmrVM.EmrView.IsChanged = true;
                    ShowErrorMsg("恢复成功！", IconType.Success);
                    OnCancelErrCommand(null);
                }
                catch (Exception e)
                {
                    // On failure the file and the prompt are kept, so the user can still retry or
                    // cancel.
                    ShowErrorMsg("恢复失败！" + e.Message, IconType.Error);
                }
            }

        }

        /// <summary>
        /// Opens the shared finder instance. It holds no state from this view model.
        /// </summary>
        private void OnFindCommand(object obj)
        {
            DocFinder.Instance.ShowFinder();
        }
        #endregion

    }
}
