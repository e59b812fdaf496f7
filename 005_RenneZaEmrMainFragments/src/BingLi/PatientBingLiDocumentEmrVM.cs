/*
 * Backs a medical record editor: it loads one patient's record document from the case APIs into
 * the view, fills its macro, computed and structured fields, switches it to editing and saves it
 * back with its paper settings and a Base64 JSON map of structured values. ShowDocument loads the
 * document and leaves the view read-only. EditDocument builds on it: it unlocks the view, hooks
 * the popup and change handlers and refreshes linked values. OnSave is also installed as the base
 * class's save handler. ReSyncDocumentContent, ScanRuntimeDeItem and RefreshWdRefDeItem each walk
 * the elements with TraverseElementEx, collect values into forms keyed by element kind and write
 * them with one SetItemsText call. Static helpers export a stored record as text, or every stored
 * record of a patient as PDF files, without a view model instance.
 */
using HC.View;
using EMRView;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Linq.Expressions;
using System.Printing;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using RenneZa.Api.V2.Emr.Api;
using RenneZa.Common;
using RenneZa.Common.Command;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.Controls;
using RenneZa.Emr.Main.Fragments.HuanZhe;
using RenneZa.DocView.Models;
using RenneZa.Emr.Main.Model;
using RenneZa.Emr.View;
using RenneZa.His.Common;
using Renneza.Service.Client;
using DeItem = EMRView.DeItem;
using DeGroup = EMRView.DeGroup;
using DeTable = EMRView.DeTable;
using DeData = RenneZa.Emr.View.XmlNodeData.DeData;

namespace RenneZa.Emr.Main.Fragments.BingLi
{
    /// <summary>
    /// 患者病历文档视图模型
    /// </summary>
    public class PatientBingLiDocumentEmrVM : RenneZa.Emr.Main.ViewModel.WDEmrBaseVM
    {
        /// <summary>Print range (1-based pages) and whether a partial-page print keeps header and footer.</summary>
        public int PrintPageStart { get; set; }
        public int PrintPageEnd { get; set; }
        public bool PrintHeader { get; set; }
        public bool PrintFooter { get; set; }

        // Tags of the patient-information group and of its data element (this build's choice).
        private const string USER_INFO_KEY = "UserInfo";
        private const string USER_INFO_DE_KEY = "UserInfoDe";

        /// <summary>
        /// Backing fields for the four command properties. Only the resync command is created in
        /// this class; the three refresh commands stay null until something outside assigns them.
        /// </summary>
        private ICommand _ReSyncDocumentContentCommand;
        private ICommand _RefreshTiWenCommand;
        private ICommand _RefreshYiZhuCommand;
        private ICommand _RefreshYiJiCommand;

        /// <summary>
        /// 文档配置对象
        /// </summary>
        public BingLiDocNode Document { get; private set; }

        /// <summary>
        /// 纸张
        /// </summary>
        public PaperInfo Paper { get; private set; }

        /// <summary>
        /// 当前显示的文档版本
        /// </summary>
        public int? DocVersion { get; private set; }

        /// <summary>
        /// 患者本次住院信息
        /// </summary>
        public PatientNode Patient => Document.Patient;

        /// <summary>
        /// 片段视图模型
        /// </summary>
        public ModalViewModel FragmentVM { get; set; }

        /// <summary>
        /// 审批状态
        /// </summary>
        public int ApprovalCode { get; internal set; } = 2;

        /// <summary>
        /// 等式计算器
        /// </summary>
        private WDDeItemEquationWork EquationWork { get; set; } = new WDDeItemEquationWork();

        // 回调处理代理
        public OnCallbackHandle OnCallbackEvent;

        /// <summary>
        /// 构造方法
        /// </summary>
        /// <param name="view"></param>
        public PatientBingLiDocumentEmrVM(WDEmrView view) : base(view)
        {
            _view.DesignModeEx = false;
            // Installs OnSave as the base view model's save handler, so a save raised through the
            // base runs the upload below.
            base.OnSave = OnSave;
            // The resync command calls ReSyncDocumentContent with updateMacro true; the 500 is
            // passed to ActionCommand as given.
            ReSyncDocumentContentCommand = new ActionCommand(OnReSyncDocumentContentCommand, 500);
        }

        /// <summary>
        /// 重新同步病历内容。目前仅用于重新替换包含最新宏元素的内容
        /// </summary>
        public ICommand ReSyncDocumentContentCommand
        {
            get => _ReSyncDocumentContentCommand;
            set
            {
                _ReSyncDocumentContentCommand = value;
                // Change notification lets a binding pick up a command that is replaced after the
                // view is bound; the other command setters work the same way.
                RaisePropertyChanged(nameof(ReSyncDocumentContentCommand));
            }
        }

        /// <summary>
        /// EditDocument runs this command after a successful load, but only when it has been
        /// assigned. Its action comes from outside this class, as for the two commands below.
        /// </summary>
        public ICommand RefreshTiWenCommand
        {
            get => _RefreshTiWenCommand;
            set
            {
                _RefreshTiWenCommand = value;
                RaisePropertyChanged(nameof(RefreshTiWenCommand));
            }
        }

        public ICommand RefreshYiZhuCommand
        {
            get => _RefreshYiZhuCommand;
            set
            {
                _RefreshYiZhuCommand = value;
                RaisePropertyChanged(nameof(RefreshYiZhuCommand));
            }
        }

        public ICommand RefreshYiJiCommand
        {
            get => _RefreshYiJiCommand;
            set
            {
                _RefreshYiJiCommand = value;
                RaisePropertyChanged(nameof(RefreshYiJiCommand));
            }
        }

        /// <summary>
        /// 保存病历文档
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public async void OnSave(object sender, EventArgs e)
        {
            // A read-only document is never saved, even with pending changes. This also stops a
            // second save while one is running, because ReadOnly is held true until the upload
            // ends.
            if (ReadOnly)
            {
                return;
            }

            // Nothing is uploaded when the view reports no edits. For a record with no saved
            // version, EditDocument forces IsChanged to true so that its first save passes this
            // check.
            if (!_view.IsChanged)
            {
                FragmentVM.ShowInfoMsg("病历未发生变更，无需保存");
                return;
            }

            // The prior ReadOnly value is kept so that the finally block restores it whether the
            // upload succeeds or throws.
            var bRead = ReadOnly;

            try
            {
                // ReadOnly is set true for the whole save, and OnSave itself returns early while
                // it is true.
                ReadOnly = true;
                //获取纸张对象
                var paper = GetPaper();

                // Request body for CaseInfoApi.UpdateContent: the document body as Base64,
                // empty-template Base64 for the left and right data, and the paper settings.
                // Orientation is stored as a page count, 1 for portrait and 2 for anything else.
                // ShowDocument maps it back: 1 becomes portrait and any other value landscape.
                var dicObj = new Dictionary<string, object>
                {
                    ["patientId"] = Document.Patient.Id,
                    ["docId"] = Document.Id,
                    ["userId"] = RenneZa.His.Common.His.his.UserId,
                    ["userName"] = RenneZa.His.Common.His.his.UserName,
                    ["hospCode"] = RenneZa.His.Common.His.his.HospitalCode,
                    ["dataBase64"] = this.SaveBase64String(),
                    ["docName"] = Document.Name,


                    ["leftData"] = WDEmrViewVM.GetEmptyTemplateBase64String(),
                    ["rightData"] = WDEmrViewVM.GetEmptyTemplateBase64String(),

                    ["paperCode"] = paper.Code,
                    ["pages"] = paper.Orientation == PaperOrientation.cpoPortrait ? 1 : 2,
                    ["marginLeft"] = paper.MarginLeft,
                    ["marginRight"] = paper.MarginRight,
                    ["marginTop"] = paper.MarginTop,
                    ["marginBottom"] = paper.MarginBottom,
                    ["headerHeight"] = Paper.MarginHeader,
                    ["footerHeight"] = Paper.MarginFooter
                };

                // Collects structured values keyed by their wd:sys:struct:id. Items are visited in
                // document order, so when two elements share an id, the later one's text wins.
                // Refstruct items are skipped here; their values are filled from the patient's
                // structured case by BuildStructData.
                var docProperties = new Dictionary<string, string>();
                TraverseElementEx(item =>
                {
                    if (item is DeItem de)
                    {
                        if (!IsWdRefDeItem(de.Propertys) && de.Propertys.ContainsKey("wd:sys:struct:id"))
                        {
                            //处理结构化数据
                            docProperties[de.Propertys["wd:sys:struct:id"]] = de.Text;
                        }
                    }
                    else if (item is DeGroup dg)
                    {
                        // A group's value is its whole content as text, read through the view by
                        // the group's tag.
                        if (dg.Propertys.ContainsKey("wd:sys:struct:id"))
                        {
                            //处理结构化数据
                            docProperties[dg.Propertys["wd:sys:struct:id"]] = _view.GetDeGroupAsText(dg[DeItem.TagField]);
                        }
                    }
                    else if (item is DeTable dt)
                    {
                        // Tables are converted by BuildTableData. A null result adds nothing, and
                        // a failure is written to the console so that the save continues with the
                        // remaining elements.
                        try
                        {
                            var kv = RenneZa.BribeFen.Fragments.Emr.TEmrCaseDocWorker.BuildTableData(dt);
                            if (kv != null)
                            {
                                docProperties[kv.Key] = kv.Value;
                            }
                        }
                        catch (Exception ex)
                        {
                            Console.WriteLine(ex.Message);
                        }
                    }
                });

                // The map is serialized to JSON, encoded as UTF-8 and then as Base64. For example,
                // a map holding id1 → text is sent as the Base64 form of that JSON object under
                // the properties key.
                dicObj["properties"] = Convert.ToBase64String(Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(docProperties)));

                // If the upload throws, IsChanged stays true and the catch reports the error, so
                // the edits remain pending for a later save.
                await CaseInfoApi.UpdateContent(dicObj);
                _view.IsChanged = false;

                var msg = "更新病历内容成功";
                // A document without a saved version reports a first save instead of an update.
                // DocVersion is not refreshed here, so it still reflects the state when the
                // document was loaded.
                if (DocVersion == null)
                {
                    msg = "保存病历内容成功";
                }
#pragma warning disable CS4014
                // The message task is not awaited, so the callback below runs without waiting for
                // it.
                FragmentVM.ShowErrorMsg(msg, IconType.Success);
#pragma warning restore
                //回调,更新隔离中状态
                OnCallbackEvent?.Invoke(new CallbackEventArgs() { Option = CallbackEventOption.OnSave, Data = true });
            }
            catch (Exception ex)
            {
#pragma warning disable CS4014
                // On failure the callback receives Data false; on success it receives true, so
                // listeners can tell the two outcomes apart.
                FragmentVM.ShowErrorMsg("更新病历内容失败：" + ex.Message, IconType.Error);
#pragma warning restore
                //回调,更新隔离中状态
                OnCallbackEvent?.Invoke(new CallbackEventArgs() { Option = CallbackEventOption.OnSave, Data = false });
            }
            finally
            {
                ReadOnly = bRead;
            }
        }

        /// <summary>
        /// 设定病历文档是否是Trace模式
        /// </summary>
        /// <param name="trace"></param>
        public void SetTraceMode(bool trace)
        {
            // Trace mode is passed straight to the view; EditDocument sets it after unlocking the
            // document.
            _view.Trace = trace;
        }

        /// <summary>
        /// 加载并显示病历文档，返回是否加载成功
        /// </summary>
        /// <param name="doc"></param>
        /// <returns></returns>
        internal async Task<bool> ShowDocument(BingLiDocNode doc)
        {
            // Stays true unless a step below throws. EditDocument enters edit mode only on a true
            // result.
            var result = true;
            try
            {
                Document = doc;
                // A null version marks a record with no saved content yet. This value steers the
                // template loading, the macro and refstruct filling and the save message
                // throughout the class.
                DocVersion = await CaseInfoApi.GetVersion(doc.Patient.Id, doc.Id);
                ReadOnly = false;
                //获取文档内容
                dynamic docContent = await CaseContentApi.FindDocContentByDocId(doc.Patient.Id, doc.Id, (DocVersion == null));
                // Content that decodes to nothing is replaced by an empty template, so the loaders
                // below get a document to load.
                if (CaseCommonApi.EmptyBase64String.Equals(docContent.DocContent))
                {
                    //处理解密后无数据的情况
                    docContent.DocContent = WDEmrViewVM.GetEmptyTemplateBase64String();
                }
                // Set only when the user restores a record from history and agrees to save it. The
                // view is then marked changed, so the restored content counts as an edit.
                var hasExtAction = false;
                // The content (DocContent, downloaded from the record's file, or the template's for a
                // record without a saved version) decodes to text that is itself Base64. The Weihu
                // branch below probes it for that, and GetDocContentText decodes the same field twice.
                string text = Encoding.UTF8.GetString(Convert.FromBase64String(docContent.DocContent));
                // A record with no saved version also loads the left and right data that come with
                // its content; a saved record loads only the main text.
                if (DocVersion == null)
                {
                    string leftText = Encoding.UTF8.GetString(Convert.FromBase64String(docContent.LeftData));
                    string rightText = Encoding.UTF8.GetString(Convert.FromBase64String(docContent.RightData));
                    LoadFromBase64String(text, leftText, rightText);
                }
                else
                {
                    // Only when IsWeiHuOrg is set is the text probed as Base64. If the probe
                    // fails, the user may pick a record from the history dialog instead.
                    if (RenneZa.His.Common.His.IsWeiHuOrg)
                    {
                        try
                        {
                            Convert.FromBase64String(text);
                        }
                        catch (Exception ex)
                        {
                            if (RenneZa.His.Common.WdWinUtils.AskYesNo("打开病历失败！是否选择手动恢复？", "提示") == MessageBoxResult.Yes)
                            {
                                // The dialog returns an id string, empty when nothing is chosen. A
                                // chosen id replaces text as the content loaded below.
                                // hasExtAction is set only if the user also agrees to save.
                                var recordId = PatientBLDocRecordFgm.Show(doc.Patient.Id, Patient.Name, doc.Id, doc.Name);
                                if (!string.IsNullOrEmpty(recordId) && RenneZa.His.Common.WdWinUtils.AskYesNo("已将选中的病历恢复至编辑界面，是否保存？", "提示") == MessageBoxResult.Yes)
                                {
                                    text = recordId;
                                    hasExtAction = true;
                                }
                            }
                            Console.WriteLine(ex.Message);
                        }
                    }
                    LoadFromBase64String(text);
                }

                // Fills macro, computed and refstruct fields after loading. With updateMacro
                // false, macros and refstruct values are fetched only for a record with no saved
                // version.
                await ReSyncDocumentContent(false);

                // The page number format is set between BeginUpdate and EndUpdate, and EndUpdate
                // sits in finally so that an exception cannot leave the view inside an update.
                _view.BeginUpdate();
                try
                {
                    string pageNoFormat = docContent.PageNoFormat + "";
                    // The stored placeholders become the view's markers; for example,
                    // "{PageNo}/{PageCount}" becomes "#/=".
                    _view.PageNoFormat = pageNoFormat.Replace("{PageNo}", "#").Replace("{PageCount}", "=");//第#页，共=页
                }
                finally
                {
                    _view.EndUpdate();
                }

                //纸张信息
                var paper = new PaperInfo(docContent.PaperCode.ToString());
                // Paper settings are rebuilt from the stored values, the reverse of the mapping
                // OnSave sends.
                paper.Code = docContent.PaperCode.ToString();
                paper.Orientation = docContent.Pages == 1 ? PaperOrientation.cpoPortrait : PaperOrientation.cpoLandscape;
                paper.MarginLeft = (float)docContent.MarginLeft;
                paper.MarginRight = (float)docContent.MarginRight;
                paper.MarginTop = (float)docContent.MarginTop;
                paper.MarginBottom = (float)docContent.MarginBottom;
                paper.MarginHeader = (float)docContent.HeaderHeight;
                paper.MarginFooter = (float)docContent.FooterHeight;
                paper.HeaderID = docContent.HeaderID.ToString();
                paper.FooterID = docContent.FooterID.ToString();
                // An explicit width and height are copied only when the paper's Size is nonzero;
                // otherwise they are left as PaperInfo set them.
                if (paper.Size != 0)
                {
                    paper.Width = (float)docContent.Width;
                    paper.Height = (float)docContent.Height;
                }
                Paper = paper;
                SetPaper(Paper);
                // Every successful load ends read-only; EditDocument unlocks the view afterwards.
                SetReadOnly(true, true, true);
                // The document counts as changed only after a history restore the user chose to
                // save, so that OnSave will upload it.
                _view.IsChanged = hasExtAction;
                FragmentVM.ShowErrorMsg("加载病历文档成功", IconType.Success);
            }
            catch (Exception ex)
            {
                // A failed load also leaves the view read-only, and the false result keeps
                // EditDocument from unlocking it.
                SetReadOnly(true, true, true);
                FragmentVM.ShowErrorMsg("读取病历文档失败：" + ex.Message, IconType.Error);
                result = false;
            }

            return result;
        }

        /// <summary>
        /// 编辑病程文档模式
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="trace"></param>
        public async Task EditDocument(BingLiDocNode doc, bool trace = false)
        {
            // Edit mode, handlers and refreshes are set up only after a successful load.
            if (await ShowDocument(doc))
            {
                //设置编辑模式
                SetReadOnly(false, false, false);
                SetTraceMode(trace);
                // A record without a saved version is saved once straight away. IsChanged is
                // forced true because OnSave skips unchanged documents. OnSave is not awaited, so
                // the steps below run while the upload is in progress.
                if (DocVersion == null)
                {
                    //编辑模式保存一下，使右上角页码能及时更新为编辑中
                    _view.IsChanged = true;
                    OnSave(this, EventArgs.Empty);
                }
                // Each refresh command runs only if something has assigned it.
                RefreshTiWenCommand?.Execute(null);
                RefreshYiZhuCommand?.Execute(null);
                RefreshYiJiCommand?.Execute(null);
                //回调,更新隔离中状态
                OnCallbackEvent?.Invoke(new CallbackEventArgs() { Option = CallbackEventOption.OnEdit });

                //回调事件
                EMRView.frmRecordPop.OnDefaultPopup = frmRecordPopEvent;
                // Recalculates table formulas after changes in the view, using the items
                // ScanRuntimeDeItem registers just below.
                _view.OnChange += OnHCEmrViewChanged;

                //检索特殊项
                ScanRuntimeDeItem();
                await RefreshWdRefDeItem();
            }
        }

        /// <summary>
        /// 病历Pop行为判定（诊断弹窗）
        /// </summary>
        private bool frmRecordPopEvent(EMRView.frmRecordPop pop, EMRView.DeItem aDeItem)
        {
            // The diagnosis dialog is tried first. The diagnosis manager's default popup is used
            // only when the dialog does not handle the item.
            if (DiagPopup(pop, aDeItem))
            {
                return true;
            }
            return PatientZhenDuanMgrFgmVM.OnCaseDocDeDefaultPopupEvent(pop, aDeItem);
        }

        private bool DiagPopup(EMRView.frmRecordPop pop, EMRView.DeItem aDeItem)
        {
            var dic = aDeItem.Propertys;
            // Missing properties read as empty strings, so an item without these keys falls
            // through to false.
            var wd_sys_struct_type_field = dic.ContainsKey("wd:sys:struct:type") ? dic["wd:sys:struct:type"] : "";
            if ("sys:struct:diag".Equals(wd_sys_struct_type_field))
            {
                var wd_sys_diag_type_field = dic.ContainsKey("wd:sys:diag:type") ? dic["wd:sys:diag:type"] : "";

                var wd_sys_diag_code_field = dic.ContainsKey("wd:sys:diag:code") ? dic["wd:sys:diag:code"] : "";
                var wd_sys_diag_name_field = dic.ContainsKey("wd:sys:diag:name") ? dic["wd:sys:diag:name"] : "";
                // Both target struct ids are required. Without either of them, the item is left to
                // the fallback popup.
                if (string.IsNullOrEmpty(wd_sys_diag_code_field) || string.IsNullOrEmpty(wd_sys_diag_name_field))
                {
                    return false;
                }

                var diagFgm = new SelectDiagFgm();
                // A configured diagnosis type presets the dialog's type; otherwise the dialog
                // keeps its default.
                if (!string.IsNullOrEmpty(wd_sys_diag_type_field))
                {
                    diagFgm.Model.ZhenDuanType = wd_sys_diag_type_field;
                }
                FragmentDialogWindow diagWindow = new FragmentDialogWindow(diagFgm, null);
                // A dialog result of null or false returns false, so the fallback popup runs next.
                if (diagWindow.ShowDialog() ?? false)
                {
                    string code = diagFgm.Model.ZhenDuanICD;
                    string name = diagFgm.Model.ZhenDuanName;
                    var dataObj = new Dictionary<string, string>();
                    // Finds the groups whose struct id matches the configured code id or name id,
                    // and maps each group's tag to the chosen ICD code or name. A group that
                    // matches the code id is not checked against the name id.
                    TraverseElementEx(item =>
                    {
                        if (item is DeGroup dg)
                        {
                            if (dg.Propertys.ContainsKey("wd:sys:struct:id") && object.Equals(dg.Propertys["wd:sys:struct:id"], wd_sys_diag_code_field))
                            {
                                dataObj[dg[DeItem.TagField]] = code;
                            }
                            else if (dg.Propertys.ContainsKey("wd:sys:struct:id") && object.Equals(dg.Propertys["wd:sys:struct:id"], wd_sys_diag_name_field))
                            {
                                dataObj[dg[DeItem.TagField]] = name;
                            }
                        }
                    });
                    // Written under the RefItem form, the same form ReSyncDocumentContent and
                    // RefreshWdRefDeItem use for refstruct values.
                    var setItems = new Dictionary<string, Dictionary<string, string>>
                    {
                        [DeType.RefItem] = dataObj
                    };
                    SetItemsText(setItems);
                    // True tells frmRecordPopEvent that the popup was handled.
                    return true;
                }
            }

            return false;

        }

        private void OnHCEmrViewChanged(object sender, EventArgs e)
        {
            // Any exception while reading the active table or recalculating is swallowed, and the
            // document is left as it was.
            try
            {
                // Only a table under the caret that has a wd:runtime:formula value is
                // recalculated; for any other item the method returns at once.
                var de = _view.ActiveSection.ActiveData.GetActiveItem() as DeTable;
                if (de is null || string.IsNullOrEmpty(de.Propertys["wd:runtime:formula"]))
                {
                    return;
                }

                var equation = de.Propertys["wd:runtime:formula"];

                var cell = de.GetEditCell();
                // With no cell being edited, there is nothing to recalculate.
                if (cell is null)
                {
                    return;
                }
                // The edited cell's text and its row and column, taken from the start of the
                // selection, go to EquationWork.Update, which returns the dependent values to
                // write.
                var data = cell.CellData.SaveToText();
                var vals = EquationWork.Update(equation, de.SelectCellRang.StartRow, de.SelectCellRang.StartCol, data);

                //赋值操作
                var setItems = new Dictionary<string, string>();
                // Each returned value is turned into a string and written under the wd:runtime
                // form in a single SetItemsText call.
                foreach (var pair in vals)
                {
                    setItems[pair.Key] = pair.Value.ToString();
                }
                SetItemsText(new Dictionary<string, Dictionary<string, string>>()
                {
                    ["wd:runtime"] = setItems
                });

            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// 扫描运行时特殊DE项
        /// </summary>
        private void ScanRuntimeDeItem()
        {
            var items = new List<DeItem>();
            var tableMap = new Dictionary<string, DeTable>();
            // Registers with EquationWork each wd:runtime item that has a formula. It also
            // collects tables that have a wd:runtime:key, a later table replacing an earlier one
            // with the same key. OnHCEmrViewChanged uses the same EquationWork for later
            // recalculation.
            TraverseElementEx(item =>
            {
                if (item is DeItem de)
                {
                    if (de.Propertys.ContainsKey("wd:sys:type")
                        && "wd:runtime".Equals(de.Propertys["wd:sys:type"])
                        && !string.IsNullOrEmpty(de.Propertys["wd:runtime:formula"]))
                    {
                        //处理运行时元素数据项
                        EquationWork.AddItem(de);
                    }
                }
                else if (item is DeTable dt)
                {
                    if (dt.Propertys.ContainsKey("wd:runtime:key") && !string.IsNullOrEmpty(dt.Propertys["wd:runtime:key"]))
                    {
                        tableMap[dt.Propertys["wd:runtime:key"]] = dt;
                    }
                }
            });
            try
            {
                // Init works out starting values from the collected tables, and they are written
                // under the wd:runtime form. Any failure is swallowed, so EditDocument carries on.
                var vals = EquationWork.Init(tableMap);

                //赋值操作
                var setItems = new Dictionary<string, string>();
                foreach (var pair in vals)
                {
                    setItems[pair.Key] = pair.Value.ToString();
                }
                SetItemsText(new Dictionary<string, Dictionary<string, string>>() { ["wd:runtime"] = setItems });
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// 重新计算病历文档中命名域内的页码
        /// </summary>
        private void ReSyncPageProperty()
        {
            // The traversal visits only the footer areas of each section.
            var aTraverse = new WDItemTraverse
            {
                Tag = 0,
                Stop = false,
                Areas = new HashSet<SectionArea> { SectionArea.saFooter }
            };
            HC.View.HCCustomItem vItem = null;
            DeItem vDeItem = null;
            aTraverse.Process = (HCCustomData aData, int aItemNo, int aTags, Stack<HCDomainNode> aDomainStack, ref bool aStop) =>
            {
                vItem = aData.Items[aItemNo];
                // Items with a style number below HCStyle.Null are treated as rect items: they are
                // marked for reformatting and not inspected further.
                if (vItem.StyleNo < HCStyle.Null)
                {
                    (vItem as HCCustomRectItem).FormatDirty();
                    return;
                }
                if (vItem is DeItem)
                {
                    vDeItem = vItem as DeItem;
                    // Only page-property items that also have a value type are filled.
                    // sys:page:cnt gets the page total over all sections, and sys:page:idx gets
                    // the zero-based index of the section being traversed. For example, sections
                    // of 2 and 3 pages give a count of 5, and an item in the second section gets
                    // 1.
                    if (vDeItem.Propertys.ContainsKey("wd:sys:type")
                        && vDeItem.Propertys.ContainsKey("wd:sys:type:val")
                        && "wd:sys:pageprop".Equals(vDeItem["wd:sys:type"]))
                    {
                        var pageCount = 0;
                        var sections = _view.Sections;
                        var sectionIndex = sections.IndexOf(aTraverse.CurSection);
                        foreach (var section in sections)
                        {
                            pageCount += section.PageCount;
                        }
                        var sysType = vDeItem["wd:sys:type:val"];
                        if ("sys:page:cnt".Equals(sysType))
                        {
                            vDeItem.Text = pageCount.ToString() ?? "";
                        }
                        else if ("sys:page:idx".Equals(sysType))
                        {
                            vDeItem.Text = sectionIndex.ToString() ?? "";
                        }
                    }
                }
            };
            _view.BeginUpdate();
            try
            {
            }
            finally
            {
                _view.EndUpdate();
            }
        }
        /// <summary>
        /// 重新同步病历文档内容
        /// </summary>
        /// <param name="updateMacro">是否连接最新的宏数据替换文件中的对应数据（宏数据在文档更新API处理）</param>
        /// <returns></returns>
        /// <summary>
        /// Writes one order of the result list (its content, YZNR) into the record at the caret, one order a line.
        /// </summary>
        public void InsertYiZhu(object yiZhu)
        {
            // The entry is read through dynamic binding, so any object with a YZNR member works; a
            // missing member throws at runtime.
            EmrView.InsertText(Convert.ToString(((dynamic)yiZhu).YZNR) + "\r\n");
        }

        /// <summary>
        /// ShowDocument calls this with false on every load, and the resync command calls it with
        /// true. The flag governs refstruct values as well as macros.
        /// </summary>
        public async Task ReSyncDocumentContent(bool updateMacro = false)
        {
            // Every list and map is filled in one traversal, and all writes happen later in a
            // single SetItemsText call.
            var vMacroList = new List<DeItem>();//当前患者宏数据
            var runtimeItems = new List<DeItem>();  //需要计算的运行时元素，计算器不在此处处理，只做解析
            var runtimeMacroItems = new List<DeItem>(); //需要计算的后台请求类型数据
            var structIds = new Dictionary<string, string>();//业务使用结构化数据
            var wdRefStructIds = new Dictionary<string, string>();//运行时使用结构化数据

            //先获取数据
            TraverseElementEx(item =>
            {

                if (item is DeItem vDeItem)
                {
                    // Macro items are always queued for lookup. Those whose tag is in
                    // RuntimeMacroIds also get the hospital, patient and document ids written into
                    // their own properties before the request.
                    if (IsMacroItem(vDeItem))
                    {
                        vMacroList.Add(vDeItem);
                        //处理患者特别申明的运行时宏元素（需要后台进行处理）
                        var macro = vDeItem[DeItem.TagField];
                        if (EditPatientBLDocFgmVM.RuntimeMacroIds.Contains(macro))
                        {
                            vDeItem.Propertys["wd:macro:hospital:code"] = Patient.HospCode;
                            vDeItem.Propertys["wd:macro:patientcode"] = Patient.Code;
                            vDeItem.Propertys["wd:macro:patientid"] = Patient.Id.ToString();
                            vDeItem.Propertys["wd:macro:docid"] = Document.Id.ToString();
                            runtimeMacroItems.Add(vDeItem);
                        }
                    }
                    else if (vDeItem.Propertys.ContainsKey("wd:sys:type") && !IsWdRefDeItem(vDeItem.Propertys))
                    {
                        var t = vDeItem["wd:sys:type"];
                        //处理那些被静态化的计算项
                        if (!vDeItem.AllocValue && (t.StartsWith("$") && t.EndsWith("$")))
                        {
                            runtimeItems.Add(vDeItem);
                        }

                        //结构化数据
                        if (vDeItem.Propertys.ContainsKey("wd:sys:struct:id"))
                        {
                            structIds[vDeItem[DeItem.TagField]] = vDeItem.Propertys["wd:sys:struct:id"];
                        }
                    }
                    else if (IsWdRefDeItem(vDeItem.Propertys))
                    {
                        // IsWdRefDeItem guarantees that the struct id key exists, so this lookup
                        // cannot miss.
                        wdRefStructIds[vDeItem[DeItem.TagField]] = vDeItem.Propertys["wd:sys:struct:id"];
                    }
                }
                else if (item is DeGroup vDeGroup)
                {
                    var tag = vDeGroup[DeItem.TagField];
                    //针对患者信息域进行编辑授权处理
                    if (!USER_INFO_DE_KEY.Equals(tag) && USER_INFO_KEY.Equals(tag))
                    {
                        //对于患者签名做特殊控制
                        var userId = vDeGroup[DeItem.USER_FIELD];
                        vDeGroup.ReadOnly = true;
                        if (object.Equals(userId, RenneZa.His.Common.His.his.UserId.ToString()))
                        {
                            vDeGroup.ReadOnly = false;
                        }
                    }
                    if (IsWdRefDeItem(vDeGroup.Propertys))
                    {
                        wdRefStructIds[vDeGroup[DeItem.TagField]] = vDeGroup.Propertys["wd:sys:struct:id"];
                    }
                    else
                    {
                        if (vDeGroup.Propertys.ContainsKey("wd:sys:struct:id"))
                        {
                            structIds[vDeGroup[DeItem.TagField]] = vDeGroup.Propertys["wd:sys:struct:id"];
                        }
                    }
                }
            });

            var forms = new Dictionary<string, Dictionary<string, string>>();

            //处理宏数据
            var baseData = DocVersion;
            // Macro values are fetched only for a record with no saved version or when a resync
            // asks for them; otherwise saved records keep their stored macro text.
            if (baseData == null || updateMacro)
            {
                //获取宏替换数据
                var macroData = await BuildMacroData(vMacroList);
                if (macroData.Count > 0)
                {
                    forms["macro"] = macroData;
                }
            }


            // When no macro form was built, the computed items are sent to the same lookup, so
            // their values come from the server by their tags.
            if (!forms.ContainsKey("macro") && runtimeItems.Count > 0)
            {
                //重新汇总数据，获取汇总后的宏数据
                var macroData = await BuildMacroData(runtimeItems);
                if (macroData.Count > 0)
                {
                    forms["macro"] = macroData;
                }
            }

            //处理静态化的计算元素
            var rtData = BuildRuntimeData(runtimeItems);
            // $DATETIME$ items get the current time, written under DeData.RUNTIMEKEY alongside any
            // macro form.
            if (rtData.Count > 0)
            {
                forms[DeData.RUNTIMEKEY] = rtData;
            }

            if (wdRefStructIds.Count > 0)
            {
                // Refstruct values follow the same rule as macros: they are fetched only for an
                // unsaved record or a forced resync. During editing, RefreshWdRefDeItem compares
                // them for saved records.
                if (DocVersion == null || updateMacro)
                {
                    //结构化业务数据
                    var structData2 = await BuildStructData(wdRefStructIds);
                    if (structData2.Count > 0)
                    {
                        forms[DeType.RefItem] = structData2;
                    }
                }
            }

            // SetItemsText runs once with every form, and not at all when every form came back
            // empty.
            if (forms.Count > 0)
            {
                SetItemsText(forms);
            }
        }

        /// <summary>
        /// 是否是WDRef
        /// </summary>
        /// <param name="props"></param>
        /// <returns></returns>
        private bool IsWdRefDeItem(Dictionary<string, string> props)
        {
            // The check requires the struct id key as well as the refstruct type, so callers may
            // read wd:sys:struct:id without checking for it.
            return props.ContainsKey("wd:sys:type") && "wd:refstruct".Equals(props["wd:sys:type"]) && props.ContainsKey("wd:sys:struct:id");
        }

        /// <summary>
        /// 是否是常规宏元素
        /// </summary>
        /// <param name="de"></param>
        /// <returns></returns>
        private bool IsMacroItem(DeItem de)
        {
            // Only items whose wd:sys:type is exactly "macro" count.
            return de.Propertys.ContainsKey("wd:sys:type")
                && "macro".Equals(de.Propertys["wd:sys:type"]);
        }

        /// <summary>
        /// 构建计算输出数据
        /// </summary>
        /// <param name="runtimeItems"></param>
        /// <returns></returns>
        private Dictionary<string, string> BuildRuntimeData(List<DeItem> runtimeItems)
        {
            var data = new Dictionary<string, string>();
            runtimeItems.ForEach(de =>
            {
                // Only $DATETIME$ produces an entry here; any other dollar type adds nothing.
                var t = de["wd:sys:type"];

                //计算元素
                //时间日期值处理，计算项目为当前系统时间$DATETIME$
                if ("$DATETIME$".Equals(t))
                {
                    var format = de["wd:sys:format"];
                    // An empty format falls back to a year-month-day pattern with Chinese unit
                    // characters.
                    if (string.IsNullOrEmpty(format))
                    {
                        format = "yyyy年MM月dd日";
                    }
                    // Keyed by the item's tag, like every other form built in this class.
                    data[de[DeItem.TagField]] = DateTime.Now.ToString(format);
                }
            });
            return data;
        }

        /// <summary>
        /// 获取宏数据
        /// </summary>
        private async Task<Dictionary<string, string>> BuildMacroData(List<DeItem> macroList)
        {
            var data = new Dictionary<string, string>();
            // The items' tags are the macro codes sent to the server, and duplicates are sent as
            // they are.
            var items = macroList.Select(item => item[DeItem.TagField]);
            if (items.Count() > 0)
            {
                var macros = await GetMacroData(Patient.Id, Document.Id, Patient.HospCode, items);
                foreach (var m in macros)
                {
                    var macroValue = m["wd_sys_value"]?.ToString();
                    // Object-typed macros hold a JSON array, and their code fields are joined with
                    // &$&, so [{code:A},{code:B}] becomes A&$&B. A value that fails to parse is
                    // logged and kept unchanged.
                    if ("[{'data':'Object'}]".Equals(m["wd_sys_type"].ToString()) && !string.IsNullOrEmpty(macroValue))
                    {
                        //对象类型处理
                        try
                        {
                            var vals = (JArray)JsonConvert.DeserializeObject(macroValue);
                            var jsonData = "";
                            foreach (var v in vals)
                            {
                                if (string.IsNullOrEmpty(jsonData))
                                {
                                    jsonData = v.Value<string>("code");
                                }
                                else
                                {
                                    jsonData += "&$&" + v.Value<string>("code");
                                }
                            }
                            macroValue = jsonData;
                        }
                        catch (Exception ex)
                        {
                            Console.WriteLine(ex.Message);
                        }
                    }
                    // The key is the code with wd_macro_ removed, so wd_macro_name becomes name. A
                    // null or empty value is stored as an empty string.
                    data[m["wd_sys_code"].ToString().Replace("wd_macro_", "")] = string.IsNullOrEmpty(macroValue) ? "" : macroValue;
                }
            }
            return data;
        }

        /// <summary>
        /// 构建结构化数据
        /// </summary>
        private async Task<Dictionary<string, string>> BuildStructData(Dictionary<string, string> structIds)
        {
            var data = new Dictionary<string, string>();
            // The patient has one structured case, whose CaseStructured text is Base64 of UTF-8
            // JSON that maps struct ids to values.
            var structEntity = await RenneZa.Api.V2.Emr.Api.PatientStructuredCaseApi.GetPatientStructuredCase(Patient.Id);
            // A missing record or an empty case yields an empty map, which callers treat as
            // nothing to update.
            if (structEntity != null && !string.IsNullOrEmpty(structEntity.CaseStructured))
            {
                var contentBin = Convert.FromBase64String(structEntity.CaseStructured);
                var caseStruct = Newtonsoft.Json.JsonConvert.DeserializeObject<Dictionary<string, string>>(Encoding.UTF8.GetString(contentBin));
                // Each element tag maps to its struct id. Ids absent from the case get no entry,
                // so those elements are not written.
                foreach (var kv in structIds)
                {
                    if (caseStruct.ContainsKey(kv.Value))
                    {
                        data[kv.Key] = caseStruct[kv.Value];
                    }
                }
            }
            return data;
        }

        /// <summary>
        /// 后台宏数据请求
        /// </summary>
        /// <param name="patientId"></param>
        /// <param name="docId"></param>
        /// <param name="hospCode"></param>
        /// <param name="ids"></param>
        /// <returns></returns>
        public static async Task<List<Dictionary<string, object>>> GetMacroData(long patientId, int docId, string hospCode, IEnumerable<string> ids)
        {
            // Codes are joined with | and the trailing separator is removed: a and b give a|b, and
            // no codes give an empty string.
            var macro_codes = new StringBuilder();
            foreach (var id in ids)
            {
                macro_codes.Append(id + "|");
            }
            if (macro_codes.Length > 0)
            {
                macro_codes.Length = macro_codes.Length - 1;
            }
            // The current user's id, name, account and department go with every request, next to
            // the patient, document and hospital passed in.
            var response = await ServiceRequestV2.Post("api/hospserv/getcasemacrodata").Json()
                .Add("patient_id", patientId)
                .Add("doc_id", docId)
                .Add("user_id", RenneZa.His.Common.His.his.UserId)
                .Add("hosp_code", hospCode)
                .Add("dept_code", RenneZa.His.Common.His.his.DepartmentIdInt)
                .Add("user_name", RenneZa.His.Common.His.his.UserName)
                .Add("user_account", RenneZa.His.Common.His.his.UserAccount)
                .Add("macro_codes", macro_codes.ToString())
                .RequestAsync();
            // Rows come from the DATA list. BuildMacroData reads wd_sys_code, wd_sys_type and
            // wd_sys_value from each row.
            return response.List<Dictionary<string, object>>("DATA");
        }
        #region "打印 相关"

        /// <summary>
        /// 导出病历文档文本
        /// </summary>
        public static async Task<string> GetDocContentText(string hospCode, string patientCode, string patientId = "", string docId = "10")
        {
            // When no patient id is given, it is looked up by patient code in the logged-in user's
            // hospital, not in the hospCode argument. An unknown code returns null.
            long pid = -1;
            if (string.IsNullOrEmpty(patientId))
            {
                patientId = await RenneZa.Api.V2.Emr.Api.PatientInfoApi.GetPatientIdByCode(RenneZa.His.Common.His.his.HospitalCode, patientCode);
                if (string.IsNullOrEmpty(patientId))
                {
                    return null;
                }
                pid = long.Parse(patientId);
            }
            else
            {
                pid = long.Parse(patientId);
            }

            // The first non-deleted record for the document id is used; if there is none, the
            // method returns null.
            var caseDocInfos = await CaseInfoApi.List(hospCode, pid, null, docId);
            var caseDoc = caseDocInfos?.Find(doc => !doc.IsDel);
            if (caseDoc == null)
            {
                return null;
            }

            dynamic docContent = await CaseContentApi.FindDocContentByDocId(pid, caseDoc.DocId);

            // The stored content is Base64 of UTF-8 text that is itself Base64 of the view's
            // binary stream, so it is decoded twice.
            string base64Data = Encoding.UTF8.GetString(Convert.FromBase64String(docContent.DocContent));
            if (string.IsNullOrEmpty(base64Data))
            {
                return null;
            }

            string content = null;

            using (var ms = new MemoryStream())
            {
                if (!string.IsNullOrEmpty(base64Data))
                {
                    // A separate view instance is loaded from the bytes only to turn the record
                    // into plain text.
                    var view = new HCEmrView();
                    byte[] byteArray = Convert.FromBase64String(base64Data);
                    ms.SetLength(0);
                    ms.Write(byteArray, 0, byteArray.Length);
                    view.LoadFromStream(ms);
                    content = view.SaveToText();
                }
            }

            return content;
        }

        /// <summary>
        /// 导出病人文档为PDF文件
        /// </summary>
        /// <param name="hospCode"></param>
        /// <param name="patientId"></param>
        /// <param name="fileRoot"></param>
        public static async Task ExportPatientDocToPdf(string hospCode, long patientId, string fileRoot)
        {
            // Every non-deleted record of the patient is exported to fileRoot/<record name>.pdf,
            // and one shared view is reloaded for each record.
            var docInfos = await CaseInfoApi.List(hospCode, patientId);
            var docList = docInfos?.FindAll(doc => !doc.IsDel);
            if (docList != null)
            {
                var view = new HCEmrView();
                foreach (var doc in docList)
                {
                    try
                    {
                        dynamic docContent = await CaseContentApi.FindDocContentByDocId(patientId, doc.DocId);
                        string base64Data = Encoding.UTF8.GetString(Convert.FromBase64String(docContent.DocContent));
                        if (!string.IsNullOrEmpty(base64Data))
                        {
                            using (MemoryStream ms = new MemoryStream())
                            {
                                byte[] byteArray = Convert.FromBase64String(base64Data);
                                ms.SetLength(0);
                                ms.Write(byteArray, 0, byteArray.Length);
                                view.LoadFromStream(ms);
                                // Page indexes are zero-based, running from 0 to PageCount - 1, so
                                // every page is printed.
                                var pages = new List<int>();
                                for (int i = 0; i < view.PageCount; i++)
                                {
                                    pages.Add(i);
                                }
                                var vPDF_FileName = fileRoot + "/" + doc.Name + ".pdf";
                                view.PrintPDF(vPDF_FileName, 1, pages.ToArray());
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // A record that fails to load or print is logged and skipped, and the rest
                        // still export.
                        Console.WriteLine(ex.Message);
                    }
                }
            }
        }

        #endregion

        private async void OnReSyncDocumentContentCommand(object obj)
        {
            // Forces the macro and refstruct refresh even for a record that already has a saved
            // version.
            await ReSyncDocumentContent(true);
        }

        private async Task RefreshWdRefDeItem()
        {
            //获取所有wd:refstruct类型数据
            //同步当前已经运行加载到内容中的信息（如果不统一则进行提示）

            var wdRefStructIds = new Dictionary<string, string>();
            var wdRefStructData = new Dictionary<string, string>();
            // Collects each refstruct element's struct id and its current text; groups read their
            // text through the view.
            TraverseElementEx(item =>
            {
                if (item is DeItem de)
                {
                    if (IsWdRefDeItem(de.Propertys))
                    {
                        wdRefStructIds[de[DeItem.TagField]] = de.Propertys["wd:sys:struct:id"];
                        wdRefStructData[de[DeItem.TagField]] = de.Text;
                    }
                }
                else if (item is DeGroup dg)
                {
                    if (IsWdRefDeItem(dg.Propertys))
                    {
                        wdRefStructIds[dg[DeItem.TagField]] = dg.Propertys["wd:sys:struct:id"];
                        wdRefStructData[dg[DeItem.TagField]] = _view.GetDeGroupAsText(dg[DeItem.TagField]);
                    }
                }
            });

            var forms = new Dictionary<string, Dictionary<string, string>>();
            if (wdRefStructIds.Count > 0)
            {
                var newData = await BuildStructData(wdRefStructIds);
                foreach (var kv in wdRefStructData)
                {
                    // Entries whose new value equals the current text are dropped, leaving only
                    // values that differ. For example, current A against new A is removed, while A
                    // against B is kept.
                    if (newData.ContainsKey(kv.Key) && object.Equals(newData[kv.Key], kv.Value))
                    {
                        //删除相同数据
                        newData.Remove(kv.Key);
                    }
                }
                //处理存在差异的情况
                if (newData.Count > 0)
                {
                    forms[DeType.RefItem] = newData;
                }
            }
            // A module parameter value of "1" updates without asking; any other value asks the
            // user first.
            var autoUpdateParam = RenneZa.His.Common.HisModule.HisParam(EditPatientBLDocFgm.MODULE_ID, RenneZa.His.Common.HisSysParam.SYS_PA_100341, "", false);
            if (forms.Count > 0)
            {
                if ("1".Equals(autoUpdateParam) || RenneZa.His.Common.WdWinUtils.AskYesNo("文档中有部分数据与最新记录不匹配，是否自动更新？", "提示") == MessageBoxResult.Yes)
                {
                    //如果不一致则更新
                    SetItemsText(forms);
                    // Applied values mark the document changed, so the update goes out with the
                    // next save.
                    _view.IsChanged = true;
                }
            }

        }
        /// <summary>
        /// 回调事件参数
        /// </summary>
        public class CallbackEventArgs : EventArgs
        {
            /// <summary>
            /// 事件类型
            /// </summary>
            public CallbackEventOption Option { get; set; }
            /// <summary>
            /// 事件数据
            /// </summary>
            public object Data { get; set; }

        }

        //回调处理
        public delegate void OnCallbackHandle(CallbackEventArgs args);

        /// <summary>
        /// 事件类类型
        /// </summary>
        public enum CallbackEventOption
        {
            /// <summary>
            /// Raised by EditDocument after entering edit mode, with no data.
            /// </summary>
            OnEdit,
            /// <summary>
            /// Raised by OnSave, with Data true on success and false on failure.
            /// </summary>
            OnSave,
        }
    }
}
