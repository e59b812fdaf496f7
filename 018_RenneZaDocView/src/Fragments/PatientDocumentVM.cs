/*
 * Loads a patient's medical-record document from the DocView APIs into the EMR editor, refreshes
 * macro and runtime fields, and saves it back as base64 content with a per-field value map and
 * paper settings. ShowDocument must run first, because it sets Document, Patient, DocVersion and
 * Paper, which Save, ReSyncDocumentContent and BuildMacroData read. EditDocument opens the
 * document through ShowDocument and then unlocks it for editing. A document with no DocVersion is
 * treated as new: on edit it is submitted at once, and every resync fetches its macro values from
 * the server. Results of saving and editing reach the host through OnCallbackEvent, and the
 * remaining helpers fill image tables and field groups in the loaded document.
 */
using EMRView;
using HC.View;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Input;
using RenneZa.Common;
using RenneZa.Common.Command;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using Renneza.Common.Util;
using RenneZa.DocView.Api;
using RenneZa.DocView.Common;
using RenneZa.DocView.Models;
using RenneZa.DocView.ViewModels;
using RenneZa.Emr.View;

namespace RenneZa.DocView.Fragments
{
    /// <summary>
    /// View model for viewing and editing one patient document; the base class owns the editor
    /// (EmrView/_view), the ReadOnly flag, traversal and content setters used throughout.
    /// </summary>
    public class PatientDocumentVM : WdDocViewViewModel
    {
        /// <summary>
        /// 文档信息
        /// </summary>
        public DocInfo Document { get; private set; }

        /// <summary>
        /// 模板纸张信息
        /// </summary>
        public PaperInfo Paper { get; private set; }

        /// <summary>
        /// 文档版本，如果是新创建的文档则为null
        /// </summary>
        public int? DocVersion { get; private set; }

        /// <summary>
        /// 文档病人信息
        /// </summary>
        public PatientInfo Patient { get; private set; }

        /// <summary>
        /// 文档窗口模型
        /// </summary>
        public ModalViewModel FragmentVM { get; set; }

        /// <summary>
        /// 当前操作类型
        /// </summary>
        public int ApprovalCode { get; internal set; } = 2;

        WDDeItemEquationWork EquationWork = new WDDeItemEquationWork();

        /// <summary>
        /// Resolves the API factory each time from the module name passed to the constructor, so
        /// every call goes through the same module's endpoints.
        /// </summary>
        public WdDocViewApiFactory Api => WdDocViewApiFactory.Get(ParentModule);

        /// <summary>
        /// Builds the view model around an existing editor; the document stays empty until
        /// ShowDocument or EditDocument is awaited.
        /// </summary>
        public PatientDocumentVM(WDEmrView view, string parentModule)
            : base(view, parentModule)
        {
            // Turns off design mode so template structure is not editable while viewing patient
            // data.
            EmrView.DesignModeEx = false;
            // Routes the base class's save trigger (for example a toolbar save) to this class's
            // Save.
            base.OnSave = OnSave;

            // The command always resyncs with updateMacro set, so it refetches server macros even
            // for documents that already have a version.
            ReSyncDocumentContentCommand = new ActionCommand(OnReSyncDocumentContentCommand);
        }

        ICommand _ReSyncDocumentContentCommand;
        public ICommand ReSyncDocumentContentCommand
        {
            get { return _ReSyncDocumentContentCommand; }
            set
            {
                _ReSyncDocumentContentCommand = value;
                RaisePropertyChanged(nameof(ReSyncDocumentContentCommand));
            }
        }

        /// <summary>
        /// Event-style entry point for saving; it is async void, so callers cannot await it, and
        /// Save reports its own errors through FragmentVM and OnCallbackEvent.
        /// </summary>
        public async void OnSave(object sender, EventArgs e)
        {
            await Save();
        }

        public delegate void OnCallbackHandle(CallbackEventArgs args);

        /// <summary>
        /// Public delegate field that the host sets to learn about edit and save outcomes; it is
        /// invoked with a null check, so leaving it unset is allowed.
        /// </summary>
        public OnCallbackHandle OnCallbackEvent;


        /// <summary>
        /// Saves only when the editor is writable and has unsaved changes. It sends the document,
        /// empty signature content, the paper setup and a field-value map through UpdateContent.
        /// Success or failure is reported both as a message and as an OnSave callback carrying true
        /// or false.
        /// </summary>
        public async Task Save()
        {
            if (ReadOnly)
            {
                return;
            }

            if (!EmrView.IsChanged)
            {
                this.FragmentVM.ShowInfoMsg("没有变化，无需保存");
                return;
            }

            // Because of the early return above, the captured value is always false here, so the
            // finally block always leaves the editor writable again.
            bool _OldReadOnly = ReadOnly;

            try
            {
                // Locks the editor while the request is in flight so the content being sent is not
                // edited mid-save.
                ReadOnly = true;
                // Reads the editor's current paper rather than the Paper property, so page changes
                // made during editing are saved.
                PaperInfo _paper = GetPaper();
                Dictionary<string, object> body = new Dictionary<string, object>
                {
                    { "PatientId", Document.PatientId },
                    { "DocId", Document.DocId },
                    { "createUserId", DocSysParam.UserId },
                    { "UserName", DocSysParam.UserName },
                    { "HospCode", DocSysParam.HospitalCode },
                    { "content", SaveBase64String() },
                    { "SignContent", WDEmrViewVM.GetEmptyTemplateBase64String() },
                    { "SyncSignContent", WDEmrViewVM.GetEmptyTemplateBase64String() },
                    { "PaperCode", _paper.Code },
                    { "PaperOrientation", _paper.Orientation == HC.View.PaperOrientation.Vertical ? 1 : 2 },
                    { "PaperMarginLeft", _paper.MarginLeft },
                    { "PaperMarginRight", _paper.MarginRight },
                    { "PaperMarginTop", _paper.MarginTop },
                    { "PaperMarginBottom", _paper.MarginBottom },
                    { "PaperMarginHeader", _paper.MarginHeader },
                    { "PaperMarginFooter", _paper.MarginFooter }
                };

                // Maps each element's Index property to its current text. A later element with the
                // same Index overwrites an earlier one, and elements without an Index are left
                // out.
                var docProperties = new Dictionary<string, string>();

                TraverseElementEx(item =>
                {
                    DeItem vDeItem = item as DeItem;
                    if (vDeItem != null)
                    {
                        if (vDeItem.Propertys.ContainsKey(DeProp.Index))
                        {
                            docProperties[vDeItem.Propertys[DeProp.Index]] = vDeItem.Text;
                        }
                    }
                    else
                    {
                        DeGroup deGroup = item as DeGroup;
                        if (deGroup != null && deGroup.Propertys.ContainsKey(DeProp.Index))
                        {
                            // Groups are read by their Name property, but the result is stored
                            // under their Index, so the saved map is always keyed by Index.
                            docProperties[deGroup.Propertys[DeProp.Index]] = EmrView.GetDeGroupAsTextEx(deGroup[DeProp.Name]);
                        }
                    }
                });

                // The map is sent as base64 of its UTF-8 JSON, e.g. {"a":"b"} becomes the base64
                // of those bytes.
                body["DocValue"] = Convert.ToBase64String(Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(docProperties)));

                await Api.DocInfoApi.UpdateContent(body);
                // Cleared only after the API call succeeds; if the call throws, the document stays
                // marked as changed and can be saved again.
                EmrView.IsChanged = false;
                var msg = "保存成功";
                // A document without a version is a first submission, so success is worded as
                // submitted for approval instead of saved.
                if (!DocVersion.HasValue) msg = "提交审批成功";
                this.FragmentVM.ShowErrorMsg(msg, IconType.Success);
          
                this.OnCallbackEvent?.Invoke(new CallbackEventArgs
                {
                    Option = CallbackEventOption.OnSave,
                    Data = true
                });
            }
            catch (Exception e1)
            {
                this.FragmentVM.ShowErrorMsg("文档保存发生了异常:" + e1.Message, IconType.Error);
                this.OnCallbackEvent?.Invoke(new CallbackEventArgs
                {
                    Option = CallbackEventOption.OnSave,
                    Data = false
                });
            }
            finally
            {
                ReadOnly = _OldReadOnly;
            }
        }

        public void SetTraceMode(bool trace)
        {
            // Passes the trace flag straight to the editor; EditDocument sets it after loading so
            // that loading itself is not traced.
            _view.Trace = trace;
        }

        /// <summary>
        /// Loads a document into the editor and leaves it read-only. When the lookup returns
        /// nothing, it shows the empty template, hides the toolbar and leaves Document, Patient and
        /// DocVersion unchanged.
        /// </summary>
        internal async Task ShowDocument(long patientId, int docId, bool reSyncMacro = false)
        {
            var doc = await Api.DocInfoApi.Get(patientId, docId);
            if (doc == null)
            {
                // ReadOnly is lifted around SetContent so the empty template can be written in,
                // then restored to read-only.
                ReadOnly = false;
                SetContent(Encoding.UTF8.GetString(Convert.FromBase64String(WDEmrViewVM.GetEmptyTemplateBase64String())));
                ReadOnly = true;
                ShowToolBar = false;
                return;
            }
            Document = doc;

            // Patient gets only its Id here; any other PatientInfo field read later, such as
            // PatientCode during resync, keeps its default value.
            this.Patient = new PatientInfo() { Id = patientId };

            this.DocVersion = await Api.DocInfoApi.GetVersion(doc.PatientId, doc.DocId);
            // Unlocks the editor so SetContent and the resync below can write into it; SetReadOnly
            // at the end locks it again.
            ReadOnly = false;
            // The third argument asks for content differently when there is no version yet,
            // matching the extra signature fields read below for new documents.
            dynamic dynContent = await Api.DocContentApi.FindDocContentByDocId(doc.PatientId, doc.DocId, !this.DocVersion.HasValue, doc.TemplateId);

            // A stored empty-content marker is swapped for the empty template, so the decode below
            // always gets a loadable document.
            if (dynContent.content == DocCommon.EmptyBase64String)
            {
                dynContent.content = WDEmrViewVM.GetEmptyTemplateBase64String();
            }

            var _OldChanged = false;
            var docContent = Encoding.UTF8.GetString(Convert.FromBase64String(dynContent.content));
            // Only new documents restore signature and sync-signature content; versioned documents
            // load the main content alone.
            if(this.DocVersion == null)
            {
                string signContent = Encoding.UTF8.GetString(Convert.FromBase64String(dynContent.SignContent));
                string syncSignContent = Encoding.UTF8.GetString(Convert.FromBase64String(dynContent.SyncSignContent));
                this.SetContent(docContent, signContent, syncSignContent);
            }
            else
            {
                this.SetContent(docContent);
            }

            // Runs before the page format and paper are applied. With no DocVersion it always
            // pulls server macros, whatever reSyncMacro says.
            await ReSyncDocumentContent(reSyncMacro);
            this.EmrView.BeginUpdate();
            try
            {
                string s = dynContent.DocFormat + "";
                // Turns stored placeholders into editor page fields, e.g. "第#i#页/共#n#页" becomes
                // "第{页码}页/共{总页数}页"; a null DocFormat becomes "" through the + "" concatenation.
                this.EmrView.PageNoFormat = s.Replace("#i#", "{页码}").Replace("#n#", "{总页数}");
            }
            finally
            {
                this.EmrView.EndUpdate();
            }

            PaperInfo _paper = new PaperInfo(dynContent.PaperCode.ToString());
            _paper.Code = dynContent.PaperCode.ToString();
            _paper.Orientation = dynContent.PaperOrientation == 1 ? HC.View.PaperOrientation.Vertical : HC.View.PaperOrientation.Horizontal;
            _paper.MarginLeft = dynContent.PaperMarginLeft;
            _paper.MarginRight = dynContent.PaperMarginRight;
            _paper.MarginTop = dynContent.PaperMarginTop;
            _paper.MarginBottom = dynContent.PaperMarginBottom;
            _paper.MarginHeader = dynContent.PaperMarginHeader;
            _paper.MarginFooter = dynContent.PaperMarginFooter;
            _paper.HeaderID = dynContent.HeaderID.ToString();
            _paper.FooterID = dynContent.FooterID.ToString();
            // Explicit width and height are copied only when the paper's Size is not zero.
            if (_paper.Size != 0)
            {
                _paper.Width = dynContent.Width;
                _paper.Height = dynContent.Height;
            }

            this.Paper = _paper;
            this.SetPaper(this.Paper);
            SetReadOnly(true, true, true);

            // _OldChanged is always false, so filling the document and resyncing macros are never
            // counted as user edits.
            this.EmrView.IsChanged = _OldChanged;

            this.FragmentVM.ShowErrorMsg("加载成功", IconType.Success);
          
        }

        /// <summary>
        /// Loads the document read-only and then unlocks it. If a document was found and has no
        /// version, it marks it changed and saves it at once, submitting it for approval. It then
        /// raises OnEdit and hooks the diagnosis popup and the change handler.
        /// </summary>
        internal async Task EditDocument(long patientId, int docId, bool reSyncMacro = false, bool trace = false)
        {
            await ShowDocument(patientId, docId, reSyncMacro);
            SetReadOnly(false, false, false);
            this.SetTraceMode(trace);

            // Document stays null when no document was found and none was loaded before, and in
            // that case editing setup is skipped.
            if (Document != null)
            {
                if (this.DocVersion == null)
                {
                    // Forces IsChanged so that Save does not stop at its nothing-changed check.
                    this.EmrView.IsChanged = true;
                    await Save();
                }
                
                
                this.OnCallbackEvent?.Invoke(new CallbackEventArgs
                {
                    Option = CallbackEventOption.OnEdit
                });

                // Assigned through the frmRecordPop type, so the hook applies to that popup type
                // in general, and the most recent EditDocument call decides which view model
                // handles it.
                frmRecordPop.OnDefaultPopup = frmRecordPopEvent;
                this._view.OnChange += OnHCEmrViewChanged;

                //扫描病历中是否有运行时替换的DeItem，如果有暴露出来，编辑完成重新同步时重新赋值
                ScanRuntimeDeItem();
            }
        }

        /// <summary>
        /// Popup hook that returns true only when DiagPopup handled the item.
        /// </summary>
        private bool frmRecordPopEvent(frmRecordPop pop, DeItem aDeItem)
        {
            //弹出诊断选择窗口
            if (this.DiagPopup(pop, aDeItem))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Handles items whose Control property is Diag. Their DiagCode and DiagName properties
        /// hold the Index values of the groups that receive the chosen ICD code and name, and
        /// DiagType, if set, preselects the diagnosis type. It returns false if either target is
        /// missing or the dialog is cancelled.
        /// </summary>
        bool DiagPopup(frmRecordPop pop, DeItem aDeItem)
        {
            var properties = aDeItem.Propertys;

            var dataControl = properties.ContainsKey(DeProp.Control) ? properties[DeProp.Control] : "";

            if (dataControl.Equals(DeDataControlType.Diag))
            {
                var change_prop_field = properties.ContainsKey(DeProp.DiagType) ? properties[DeProp.DiagType] : "";
                var wd_sys_diag_code_field = properties.ContainsKey(DeProp.DiagCode) ? properties[DeProp.DiagCode] : "";
                var wd_sys_diag_name_field = properties.ContainsKey(DeProp.DiagName) ? properties[DeProp.DiagName] : "";

                if (string.IsNullOrEmpty(wd_sys_diag_code_field) || string.IsNullOrEmpty(wd_sys_diag_name_field))
                {
                    return false;
                }

                SelectDiagFgm diastt = new SelectDiagFgm();
                if (!string.IsNullOrEmpty(change_prop_field))
                {
                    diastt.Model.ZhenDuanType = change_prop_field;
                }

                FragmentDialogWindow diag = new FragmentDialogWindow(diastt);

                // A null dialog result counts as cancelled through GetValueOrDefault.
                if (diag.ShowDialog().GetValueOrDefault())
                {
                    var code = diastt.Model.ZhenDuanICD;
                    var name = diastt.Model.ZhenDuanName;
                    var dic = new Dictionary<string, string>();


                    TraverseElementEx(item =>
                    {
                        DeGroup deGroup = item as DeGroup;
                        if (deGroup != null)
                        {
                            // Targets are keyed by the group's Name property, because SetItemsText
                            // receives the name-keyed map under "data".
                            if (deGroup.Propertys.ContainsKey(DeProp.Index) && deGroup.Propertys[DeProp.Index] == wd_sys_diag_code_field)
                            {
                                dic[deGroup[DeProp.Name]] = code;
                            }
                            else if (deGroup.Propertys.ContainsKey(DeProp.Index) && deGroup.Propertys[DeProp.Index] == wd_sys_diag_name_field)
                            {
                                dic[deGroup[DeProp.Name]] = name;
                            }
                        }
                    });

                    var itemsText = new Dictionary<string, Dictionary<string, string>>
                    {
                        { "data", dic }
                    };
                    this.SetItemsText(itemsText);
                    return true;
                }
            }

            return false;
        }

        void OnHCEmrViewChanged(object sender, EventArgs e)
        {
        }


        /// <summary>
        /// 扫描病历中是否有运行时替换的DeItem，如果有暴露出来，编辑完成重新同步时重新赋值
        /// </summary>
        void ScanRuntimeDeItem()
        {

        }



        #region 内容处理
        /// <summary>
        /// Builds a page-area traversal whose callback marks rect items for reformatting and fills
        /// page-number items tagged RunPrint.
        /// </summary>
        void ReSyncPageProperty()
        {
            var aTraverse = new WDItemTraverse();
            aTraverse.Tag = 0;
            aTraverse.Stop = false;
            aTraverse.Areas = new HashSet<SectionArea> { SectionArea.Page };
            HCCustomItem vItem = null;
            EMRView.DeItem vDeItem = null;
            aTraverse.Process = (HCCustomData aData, int aItemNo, int aTags, Stack<HCDomainNode> aDomainStack, ref bool aStop) =>
            {
                vItem = aData.Items[aItemNo];
                if (vItem.StyleNo < HCStyle.Null)
                {
                    (vItem as HCCustomRectItem).FormatDirty();
                    return;
                }

                if (vItem is DeItem)
                {
                    vDeItem = vItem as DeItem;

                    if (vDeItem.Propertys.ContainsKey(DeProp.Index) && vDeItem.Propertys.ContainsKey(DeProp.Tag))
                    {
                        if (DeProp.RunPrint.Equals(vDeItem[DeProp.Tag]))
                        {
                            // pageNo sums the page counts of all sections before the item's
                            // section; e.g. sections with 3 and 2 pages give 3 for an item in the
                            // second section, so it shows page 4.
                            var pageNo = 0;
                            var _sections = this.EmrView.Sections;
                            var sectionIndex = _sections.IndexOf(aTraverse.CurSection);

                            for (int i = 0; i <= _sections.Count - 1; i++)
                            {
                                if (i == sectionIndex)
                                {
                                    break;
                                }
                                pageNo += _sections[i].PageCount;
                            }

                            var sIndex = vDeItem[DeProp.Index];

                            if (DeProp.Index_SumPage.Equals(sIndex))
                            {
                                // The total-page item receives the editor's overall PageCount, not
                                // the page count of its own section.
                                vDeItem.Text = this.EmrView.PageCount.ToString() ?? "";
                            }
                            else if (DeProp.Index_Page.Equals(sIndex))
                            {
                                vDeItem.Text = (pageNo+1).ToString() ?? "";
                            }
                        }
                    }
                }
            };

            this.EmrView.BeginUpdate();
            try
            {
            }
            finally
            {
                this.EmrView.EndUpdate();
            }
        }

        /// <summary>
        /// 重新进行病历同步
        /// </summary>
        /// <param name="updateMacro">是否更新宏数据</param>
        public async Task ReSyncDocumentContent(bool updateMacro = false)
        {
            //1.处理内容
            List<EMRView.DeItem> macroList = new List<EMRView.DeItem>();
            // Runtime items are those whose value is computed on the client: tags listed in
            // DeRuntimeItemTags, or unallocated items with tags wrapped in @, e.g. "@time@".
            List<EMRView.DeItem> runtimeItems = new List<EMRView.DeItem>();
            List<EMRView.DeItem> runtimeMacroItems = new List<EMRView.DeItem>();
            Dictionary<string, string> structIds = new Dictionary<string, string>();

            TraverseElementEx(item =>
            {
                EMRView.DeItem vDeItem = item as EMRView.DeItem;
                if (vDeItem != null)
                {
                    if (this.IsMacroItem(vDeItem))
                    {
                        //宏数据
                        macroList.Add(vDeItem);

                        //刷新配置了运行时解析的宏
                        var macroId = vDeItem[DeProp.Index];
                        // Macros listed as runtime-resolved get hospital, patient code, patient id
                        // and doc id stored in Ext2 to Ext5 before macro data is requested.
                        if (EditPatientDocFgmVM.RuntimeMacroIds.Contains(macroId))
                        {
                            vDeItem.Propertys[DeProp.Ext2] = DocSysParam.HospitalCode;
                            vDeItem.Propertys[DeProp.Ext3] = this.Patient.PatientCode;
                            vDeItem.Propertys[DeProp.Ext4] = this.Document.PatientId.ToString();
                            vDeItem.Propertys[DeProp.Ext5] = this.Document.DocId.ToString();
                            runtimeMacroItems.Add(vDeItem);
                        }

                    }
                    else if (vDeItem.Propertys.ContainsKey(DeProp.Tag))
                    {
                        string tag = vDeItem[DeProp.Tag];
                        if (WdDocViewViewModel.DeRuntimeItemTags.Contains(tag))
                        {
                            //运行时组件数据
                            runtimeItems.Add(vDeItem);
                        }
                        else if (!vDeItem.AllocValue && tag.StartsWith("@") && tag.EndsWith("@"))
                        {
                            runtimeItems.Add(vDeItem);
                        }

                        if (vDeItem.Propertys.ContainsKey(DeProp.Index))
                        {
                            // Only non-macro elements that carry a Tag are reached here, so
                            // structIds collects Index values for tagged items only.
                            structIds[vDeItem[DeProp.Index]] = vDeItem.Propertys[DeProp.Index];
                        }
                    }
                }
            }
            );

            Dictionary<string, Dictionary<string, string>> jsonText = new Dictionary<string, Dictionary<string, string>>();

            //传到服务器生成的值
            if (this.DocVersion == null || updateMacro)
            {
                // Server macros are fetched for new documents or on an explicit update; otherwise
                // stored macro values are kept.
                Dictionary<string, string> _macroData = await BuildMacroData(macroList);
                if (_macroData.Count > 0)
                {
                    jsonText["macro"] = _macroData;
                }
            }

            //在客户端处理的值
            if (!jsonText.ContainsKey("macro") && runtimeItems.Count > 0)
            {
                Dictionary<string, string> _macroData = await BuildMacroData(runtimeItems);
                if (_macroData.Count > 0)
                {
                    jsonText["macro"] = _macroData;
                }
            }

            //页面上动态解析赋值的值
            Dictionary<string, string> data = BuildRuntimeData(runtimeItems);
            // Local values such as the current time are filled under "data"; both "macro" and
            // "data" go to SetItemsText in a single call.
            if (data.Count > 0)
            {
                jsonText["data"] = data;
            }

            if(jsonText.Count > 0)
            {
                this.SetItemsText(jsonText);
            }

            
        }


        #endregion 内容处理

        bool IsMacroItem(EMRView.DeItem de)
        {
            // True only when the Tag property exists and equals the macro tag; an element without
            // a Tag is never a macro.
            return de.Propertys.ContainsKey(DeProp.Tag) && DeProp.Macro.Equals(de.Propertys[DeProp.Tag]);
        }

        /// <summary>
        /// Produces values only for items tagged as time, keyed by their Index; other runtime items
        /// add nothing. The Align property is read as the date format string, with TimeNormalFormat
        /// used when it is empty.
        /// </summary>
        Dictionary<string, string> BuildRuntimeData(List<DeItem> runtimeItems)
        {
            Dictionary<string, string> data = new Dictionary<string, string>();

            runtimeItems.ForEach(de =>
            {
                var _sType = de[DeProp.Tag];
                if (DeDataFormat.Time.Equals(_sType) || DeDataControlType.Time.Equals(_sType))
                {
                    var format = de[DeProp.Align];
                    if (string.IsNullOrEmpty(format))
                    {
                        format = DeDataFormat.TimeNormalFormat;
                    }

                    data[de[DeProp.Index]] = DateTime.Now.ToString(format);
                }
            });

            return data;
        }

        /// <summary>
        /// 对macroList中的每项Index进行取值，合并并构造为macro病历宏的调用数据
        /// </summary>
        /// <param name="macroList"></param>
        /// <returns></returns>
        async Task<Dictionary<string, string>> BuildMacroData(List<DeItem> macroList)
        {
            var _macroData = new Dictionary<string, string>();

            // Lazy selection of each item's Index value; duplicates are passed on to the API
            // unchanged.
            var _msgIds = macroList.Select(item => item[DeProp.Index]);

            // An empty list skips the API call and returns an empty map, which callers treat as no
            // macro data.
            if (_msgIds.Count() > 0)
            {
                var _getResult = await Api.DictDeMacroApi.GetMacroData(Document.PatientId, Document.DocId, Document.HospCode, _msgIds);
                foreach (var _msg in _getResult)
                {
                    var _row = _msg["content"]?.ToString();

                    //可能返回的是json数组，如所有诊断列表返回格式是：[{"field":"wd_sys_diag_all_name","value":"高热"}]
                    if ("1".Equals(_msg["isarray"].ToString()) && !string.IsNullOrEmpty(_row))
                    {
                        try
                        {
                            JArray arr = (JArray)JsonConvert.DeserializeObject(_row);
                            var joinedValue = "";
                            foreach (var item in arr)
                            {
                                if (string.IsNullOrEmpty(joinedValue))
                                {
                                    joinedValue = item.Value<string>("value");
                                }
                                else
                                {
                                    joinedValue = joinedValue + "，" + item.Value<string>("value");
                                }
                            }

                            _row = joinedValue;

                        }
                        catch (Exception e)
                        {
                            // If the content cannot be parsed as an array, the exception is only
                            // written to the console and the raw content is kept.
                            System.Console.WriteLine(e.Message);
                        }
                    }

                    // Keys drop the "#macro." prefix, e.g. "#macro.X" becomes "X"; empty content
                    // is replaced with a visible notice telling the user no macro data came back.
                    _macroData[(_msg["fieldName"].ToString()).Replace("#macro.", "")] = string.IsNullOrEmpty(_row) ? "==没有取到宏对应的数据，请检查病历小结返回的数据==" : _row;
                }
            }

            return _macroData;
        }

        /// <summary>
        /// async void command handler, so it catches its own exceptions; FragmentVM is checked for
        /// null because the command can fire before the host sets it.
        /// </summary>
        private async void OnReSyncDocumentContentCommand(object obj)
        {
            try
            {
                await ReSyncDocumentContent(true);
            }
            catch (Exception e1)
            {
                this.FragmentVM?.ShowErrorMsg("重新同步发生了异常:" + e1.Message, IconType.Error);
            }
        }

        #region 检查项图片插入

        /// <summary>
        /// Returns the plain text of a stored document without an editor view model. The API
        /// content is base64 of text that is itself base64 of the document stream, so it is decoded
        /// twice before HCEmrView loads it; empty content returns null.
        /// </summary>
        public static async Task<string> GetDocContentText(WdDocViewApiFactory api, string hospCode, long patientId, int docId)
        {
            dynamic _DynamicContent = await api.DocContentApi.FindDocContentByDocId(patientId, docId);

            string docContent = Encoding.UTF8.GetString(Convert.FromBase64String(_DynamicContent.content));
            if (string.IsNullOrEmpty(docContent))
            {
                return null;
            }

            MemoryStream StreamTmp = new MemoryStream();
            string dataText = null;

            try
            {
                if (!string.IsNullOrEmpty(docContent))
                {
                    HCEmrView vHCData = new HCEmrView();
                    var StreamStrResult = Convert.FromBase64String(docContent);
                    StreamTmp.SetLength(0);
                    StreamTmp.Write(StreamStrResult, 0, StreamStrResult.Length);
                    vHCData.LoadFromStream(StreamTmp);

                    dataText = vHCData.SaveToText();
                }
            }
            finally
            {
                StreamTmp?.Dispose();
            }

            return dataText;
        }

        /// <summary>
        /// 将images图片依次插入到病人图片表格的单元格中
        /// </summary>
        /// <param name="images"></param>
        internal void InitImages(string[] images)
        {
            // Null or empty input leaves the document and its changed flag untouched.
            if (images == null || images.Length == 0)
            {
                return;
            }

            EMRView.DeTable imageTable = null;
            // The return inside the callback only leaves that callback, so traversal continues and
            // a later PatientImage table replaces an earlier one.
            this.TraverseElementEx(item =>
            {
                EMRView.DeTable deTable = item as EMRView.DeTable;
                if (deTable != null)
                {
                    //查找图片表格
                    if (deTable[DeProp.Control] == DeDataControlType.PatientImage)
                    {
                        imageTable = deTable;
                        return;
                    }
                }
            });

            if (imageTable == null)
            {
                return;
            }

            var imageIndex = 0;
            // Fills cells row by row, one image per cell. A missing file still takes its cell,
            // e.g. [a, missing, c] in a 2x2 table fills (0,0) and (1,0) and leaves (0,1) empty;
            // images beyond the cell count are ignored.
            for (int i = 0; i < imageTable.RowCount; i++)
            {
                for (int j = 0; j < imageTable.ColCount; j++)
                {
                    if (imageIndex >= images.Length)
                    {
                        return;
                    }

                    var file = images[imageIndex];

                    if (string.IsNullOrEmpty(file) || !File.Exists(file))
                    {
                        imageIndex++;
                        continue;
                    }

                    //1.将文件处理成适合A4纸张的大小
                    var tempPath = Path.GetTempFileName();
                    using (FileStream fileStream = new FileStream(file, FileMode.Open))
                    {
                        // Scales each image into a temporary file bounded by 1024 by 1024 before
                        // it is loaded.
                        ImageUtil.ZoomAuto(fileStream, tempPath, 1024.0, 1024.0);
                    }

                    //2.设置到当前位置并将限制图片显示大小为单元格大小
                    HCRichData aData = imageTable.Rows[i][j].CellData;
                    var imageItem = new DeImageItem(aData);
                    imageItem.LoadGraphicFile(tempPath);
                    // Limits the displayed width to the cell's width and passes the image's own
                    // height.
                    imageItem.RestrainSize(aData.Width, imageItem.Height);

                    // Lets the UI process pending messages before each insert.
                    System.Windows.Forms.Application.DoEvents();
                    aData.InsertItem(imageItem);
                    _view.IsChanged = true;

                    imageIndex++;
                }
            }
        }

        /// <summary>
        /// Sets group text for each group whose Index is a key in values. IsChanged becomes true if
        /// any group matched and otherwise keeps its prior value.
        /// </summary>
        internal void SetDeGroupTextByCode(Dictionary<string, string> values)
        {
            if (values == null || !values.Any())
            {
                return;
            }

            var _changed = this.EmrView.IsChanged;
            this.TraverseElementEx(item =>
            {
                DeGroup deGroup = item as DeGroup;
                if (deGroup != null && deGroup.Propertys.ContainsKey(DeProp.Index) && values.ContainsKey(deGroup.Propertys[DeProp.Index]))
                {
                    this.EmrView.SetDataDeGroupTextEx(deGroup[DeProp.Name], values[deGroup.Propertys[DeProp.Index]]);
                    _changed = true;
                }
            });

            this.EmrView.IsChanged = _changed;
        }

        /// <summary>
        /// Inserts images into cells of tables whose Control equals tableTag. Each property whose
        /// key starts with TagImageContainer maps an image index to a cell.
        /// </summary>
        internal void InsertTagImages(string tableTag, string[] images)
        {
            if (string.IsNullOrEmpty(tableTag) || images == null || !images.Any())
            {
                return;
            }

            Dictionary<HCTableCell, int> cells = new Dictionary<HCTableCell, int>();

            this.TraverseElementEx(item =>
            {
                DeTable de = item as DeTable;
                if (de != null)
                {
                    if (de[DeProp.Control] == tableTag)
                    {
                        foreach (var prop in de.Propertys)
                        {
                            if (prop.Key.StartsWith(DeProp.TagImageContainer))
                            {
                                // The image index is the second '_'-separated part of the key, and
                                // the value is "row,col", e.g. key "..._2" with "1,0" puts
                                // images[2] into row 1, column 0; a non-numeric part makes
                                // int.Parse throw.
                                var valueIndex = int.Parse(prop.Key.Split('_')[1]);
                                var tableInfo = prop.Value.Split(',');
                                var row = int.Parse(tableInfo[0]);
                                var col = int.Parse(tableInfo[1]);

                                var cell = de.Rows[row][col];
                                // A cell listed more than once keeps the last image index read for
                                // it.
                                cells[cell] = valueIndex;
                            }
                        }
                    }
                }
            });

            foreach (var item in cells)
            {
                // An index past the end of images stops the whole loop, so cells enumerated after
                // it also get no image; missing files only skip their own cell.
                if (item.Value >= images.Length)
                {
                    return;
                }

                var file = images[item.Value];
                if (string.IsNullOrEmpty(file) || !File.Exists(file))
                {
                    continue;
                }

                //1.将文件处理成适合A4纸张的大小
                var tempPath = Path.GetTempFileName();
                using (FileStream fileStream = new FileStream(file, FileMode.Open))
                {
                    ImageUtil.ZoomAuto(fileStream, tempPath, 1024.0, 1024.0);
                }

                //2.设置到当前位置并将限制图片显示大小为单元格大小
                HCRichData aData = item.Key.CellData;
                var imageItem = new DeImageItem(aData);
                imageItem.LoadGraphicFile(tempPath);
                imageItem.RestrainSize(aData.Width, imageItem.Height);

                System.Windows.Forms.Application.DoEvents();
                aData.InsertItem(imageItem);
                _view.IsChanged = true;
            }
        }
        #endregion 检查项图片插入

        /// <summary>
        /// Payload for OnCallbackEvent; Save sets Data to true or false, while OnEdit leaves it
        /// null.
        /// </summary>
        public class CallbackEventArgs : EventArgs
        {
            /// <summary>
            /// 事件类型
            /// </summary>
            public CallbackEventOption Option { get; set; }

            /// <summary>
            /// 结果数据
            /// </summary>
            public object Data { get; set; }
        }

        /// <summary>
        /// Kinds of callbacks; this class raises OnEdit and OnSave, and OnClose is not raised here.
        /// </summary>
        public enum CallbackEventOption
        {
            /// <summary>
            /// 编辑
            /// </summary>
            OnEdit = 0,

            /// <summary>
            /// 保存或提交
            /// </summary>
            OnSave = 1,

            /// <summary>
            /// Value 2 closes the set of callback kinds.
            /// </summary>
            OnClose = 2
        }
    }

}
