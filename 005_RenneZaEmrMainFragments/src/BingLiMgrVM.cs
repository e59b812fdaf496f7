/*
 * Runs the case-document manager behind the patient tree: operations raised by the tree arrive
 * through the OperateEvent that OnOperate subscribes to, and are dispatched by the sender's node
 * type and the option text. Type nodes create documents or open nursing and other record views as
 * tabs, and document nodes open, edit, sign, approve, close or extend case documents. Tabs live in
 * Fragment, whose OpeningItems set is filled before and emptied after every open so a second
 * request for the same node cannot start a duplicate tab. Server calls go through the case, QC and
 * patient APIs, after which the patient's tree is reloaded. A static reference to the last-built
 * manager lets CacheDocument write every changed open editor to disk, and OpenHuLi opens nursing
 * records from a bare patient code.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using RenneZa.Emr.Main.Constant;
using RenneZa.Emr.Main.Controls;
using RenneZa.Emr.Main.Fragments.BingLi;
using RenneZa.Emr.Main.Fragments.BingLiSystemSettings;
using RenneZa.Emr.Main.Fragments.HuanZhe;
using RenneZa.Emr.Main.Fragments.QualityControl;
using RenneZa.Emr.View;
using RenneZa.His.Common;
using RenneZa.His.YiJi.Constant;
using RenneZa.His.YiJi.Fragments;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.Common.Model.View;
using RenneZa.Common.Network;
using RenneZa.Emr.Models;
using RenneZa.Emr.Models.Db;
using RenneZa.Emr.Models.Model;
using RenneZa.His.Common.HisCache;
using RenneZa.Api.V2.Emr.Api;
using RenneZa.Emr.Main.Commons;

namespace RenneZa.Emr.Main.Fragments
{
    using His = RenneZa.His.Common.His;

    public partial class BingLiMgrVM : ModalViewModel
    {
        /// <summary>
        /// Set by every constructor call, so it always points at the most recently built manager;
        /// CacheDocument reads it and does nothing while it is null.
        /// </summary>
        private static BingLiMgrVM MgrInstance;
        public HuanZheMgrVM HuanZheMgrVM
        {
            get => (HuanZheMgrVM)GetValue("HuanZheMgrVM");
            set
            {
                // Subscribing here is what routes every tree operation into OnOperate; a null
                // value stores the property but subscribes nothing.
                SetValue(value, "HuanZheMgrVM");
                if(value != null)
                    value.OperateEvent += OnOperate;
            }
        }

        private TabControlFragmentBase _fragment;
        public TabControlFragmentBase Fragment
        {
            get { return _fragment; }
            internal set { _fragment = value; }
        }

        private bool _isAutoLoadPatient;
        public bool IsAutoLoadPatient
        {
            get { return _isAutoLoadPatient; }
            set { _isAutoLoadPatient = value; }
        }

        /// <summary>
        /// Registers this instance as the one CacheDocument works on.
        /// </summary>
        public BingLiMgrVM()
        {
            MgrInstance = this;
        }

        /// <summary>
        /// Fragment must be assigned before this call, because both the fragment and its
        /// FragmentSwitcher are dereferenced here; HuanZheMgrVM must be set as well when
        /// IsAutoLoadPatient is true.
        /// </summary>
        public void Init()
        {
            BingLiWarnQueryFgmV2VM.NotifyDoctor2WriteDoc(His.his.DoctorId.ToString(), Fragment, this.Fragment.FragmentSwitcher);

            if (this.IsAutoLoadPatient) HuanZheMgrVM.LoadData();
        }

        /// <summary>
        /// Declared async void because it is an event handler, so nothing is returned to the
        /// raiser; every failure from the synchronous branches and the awaited document operation
        /// is caught here and shown with the option name, e.g. "打开失败, ...".
        /// </summary>
        protected virtual async void OnOperate(string option, object sender)
        {
            try
            {
                // Type and document nodes are tested before the generic BaseNode case, so only
                // other nodes whose IconType is "患者搜索" reach the patient-search branch;
                // PatientNode operations are deliberately ignored.
                if (sender is DocTypeNode)
                {
                    OnOperateType((DocTypeNode)sender, option);
                }
                else if (sender is BingLiDocNode)
                {
                    await OnOperateDocument((BingLiDocNode)sender, option);
                }
                else if (sender is PatientNode)
                {
                }
                else if (sender is BaseNode && ((BaseNode)sender).IconType == "患者搜索"
                    && !Fragment.HasItem(sender as BaseNode))
                {
                    Fragment.AddItem("患者", this, sender as BaseNode, new HuanZhe.PatientListFragment());
                }
            }
            catch (ServerException se)
            {
                ShowErrorMsg($"{option}失败, 请检查网络或与管理员联系\r\n{se.Message}");
            }
            catch (Exception e)
            {
                ShowErrorMsg($"{option}失败, 请检查网络或与管理员联系\r\n{e.Message}");
            }
        }

        /// <summary>
        /// Handles options raised on a document-type folder. The create options differ only in the
        /// EditPatientBLMode passed on, and "打开" picks a view by the folder's IconType; an IconType
        /// that matches no branch does nothing.
        /// </summary>
        private void OnOperateType(DocTypeNode type, string option)
        {
            if ("创建病历".Equals(option))
            {
                AddPatientBingLi(EditPatientBLMode.NewFromTemplate, type);
            }
            else if ("创建空白病历".Equals(option))
            {
                AddPatientBingLi(EditPatientBLMode.NewEmpty, type);
            }
            else if ("新建一次病程".Equals(option))
            {
                AddPatientBingLi(EditPatientBLMode.NewDaily, type);
            }
            else if ("签字".Equals(option)
                || "取消签字".Equals(option))
            {
                // Every child is cast to BingLiDocNode; a child of another type throws an
                // InvalidCastException, which OnOperate catches and reports.
                foreach (BingLiDocNode doc in type.Children)
                {
                    OnDocQianZiOrCancel(doc);
                }
            }
            else if ("审核".Equals(option)
                || "取消审核".Equals(option))
            {
                foreach (BingLiDocNode doc in type.Children)
                {
                    OnDocApprovalOrCancel(doc);
                }
            }
            else if ("打开".Equals(option))
            {
                // Each view below is opened through TryDoAddItemAction keyed by the folder node,
                // so opening a folder whose tab already exists only brings that tab forward.
                if ("11".Equals(type.IconType))//护理评估单
                {
                    TryDoAddItemAction(type, () =>
                    {
                        SanCeSheetFgm frag = new SanCeSheetFgm();
                        frag.Model.Patient = type.Patient.Info;
                        frag.Model.PatientId = type.Patient.Id;
                        frag.Model.PatientInDate = type.Patient.Info.RuYuanDate;
                        // PatientStatus 1 is what marks the patient as out; the leave date is
                        // copied only when that holds and ChuYuanDate is not null.
                        frag.Model.IsOut = type.Patient.Info.PatientStatus == 1;
                        if (type.Patient.Info.ChuYuanDate != null && frag.Model.IsOut)
                        {
                            frag.Model.PatientLeaveDate = type.Patient.Info.ChuYuanDate;
                        }
                        Fragment.AddItem(type.Patient.Name + "护理评估单", this, type, frag);
                    });

                }
                else if ("12".Equals(type.IconType))//护理记录单
                {
                    TryDoAddItemAction(type, () =>
                    {
                        PatientBLHomeFgm frag = new PatientBLHomeFgm();
                        frag.ParentFragment = Fragment;
                        frag.Model.LoadCaseData(type.Patient.Id);
                        Fragment.AddItem(type.Patient.Name + "护理记录单", this, type, frag);
                    });

                }
                else if ("21".Equals(type.IconType))//护理记录
                {
                    TryDoAddItemAction(type, () =>
                    {
                        PatientBLHuLiRecordFgm frag = new PatientBLHuLiRecordFgm();
                        frag.Model.Init(type.Patient.Info);
                        Fragment.AddItem(type.Patient.Name + "婴幼儿护理记录", this, type, frag);
                    });
                }
                else if ("22".Equals(type.IconType))//护理记录2
                {
                    TryDoAddItemAction(type, () =>
                    {
                        ChildBLHuLiRecordFgm frag = new ChildBLHuLiRecordFgm();
                        frag.Model.Init(type.Patient.Info);
                        Fragment.AddItem(type.Patient.Name + "成人护理记录", this, type, frag);
                    });
                }
                else if ("23".Equals(type.IconType))//护理记录3
                {
                    TryDoAddItemAction(type, () =>
                    {
                        PuerperalBLHuLiRecordFgm frag = new PuerperalBLHuLiRecordFgm();
                        frag.Model.Init(type.Patient.Info);
                        Fragment.AddItem(type.Patient.Name + "成人护理记录", this, type, frag);
                    });
                }
                else if ("24".Equals(type.IconType))//护理记录4
                {
                    TryDoAddItemAction(type, () =>
                    {
                        BabyBLHuLiRecordFgm frag = new BabyBLHuLiRecordFgm();
                        frag.Model.Init(type.Patient.Info);
                        Fragment.AddItem(type.Patient.Name + "新生儿护理记录", this, type, frag);
                    });
                }
                else if ("25".Equals(type.IconType))//护理观察单
                {
                    TryDoAddItemAction(type, () =>
                    {
                        BabySanCeSheetFgm frag = new BabySanCeSheetFgm();
                        frag.Model.Patient = type.Patient.Info;
                        frag.Model.PatientId = type.Patient.Id;
                        frag.Model.PatientInDate = type.Patient.Info.RuYuanDate;
                        frag.Model.IsOut = type.Patient.Info.PatientStatus == 1;
                        if (type.Patient.Info.ChuYuanDate != null && frag.Model.IsOut)
                        {
                            frag.Model.PatientLeaveDate = type.Patient.Info.ChuYuanDate;
                        }
                        Fragment.AddItem(type.Patient.Name + "婴幼儿护理观察单", this, type, frag);
                    });
                }
                else if ("26".Equals(type.IconType))//分娩记录
                {
                    TryDoAddItemAction(type, () =>
                    {
                        WomanChildBirthFragment wcb = new WomanChildBirthFragment();
                        // This view is keyed by the patient code as a string rather than by the
                        // tree's patient Id.
                        wcb.Model.PatientId = type.Patient.Info.PatientCode.ToString();
                        Fragment.AddItem(type.Patient.Name + "分娩记录", this, type, wcb);
                    });
                }
                else if ("17".Equals(type.IconType))//报告
                {
                    TryDoAddItemAction(type, () =>
                    {
                        var fragment = new LisPacsViewerFragment();
                        fragment.ViewModel.ApplySource = ApplySource.ZhuYuan;
                        fragment.ViewModel.Init(type.Patient.Info.PatientCode);
                        this.Fragment.AddItem(type.Patient.Name + "检查检验", this, type, fragment);
                    });
                }
                else if ("医嘱记录单".Equals(type.IconType))
                {
                    // The order-sheet view comes from an external handler; when none is registered
                    // the option silently does nothing.
                    if (EmrAdapter.OnGetHisZhuYuanYiZhuPrintViewEvent != null)
                    {
                        TryDoAddItemAction(type, () =>
                        {
                            // The handler receives these values as the single element of an object
                            // array, and HosName comes from a system parameter rather than from
                            // the patient.
                            Dictionary<string, object> dict = new Dictionary<string, object>();
                            dict["Name"] = type.Patient.Info.Name;
                            dict["Sex"] = type.Patient.Info.SexName;
                            dict["BedNo"] = type.Patient.Info.BedCode;
                            dict["ZhuyuanNo"] = type.Patient.Info.HisId;
                            dict["Age"] = type.Patient.Info.Age;
                            dict["HuliDepartment"] = type.Patient.Info.DeptName;
                            dict["HosName"] = HisModule.HisParam(this.ModuleId, HisSysParam.SYS_PA_100049, "", false);
                            dict["DeptId"] = type.Patient.Info.DeptId;

                            // A handler result that is not a Fragment, including null, adds no
                            // tab.
                            Fragment frag = EmrAdapter.OnGetHisZhuYuanYiZhuPrintViewEvent(new object[] { dict }) as Fragment;
                            if (frag != null)
                                this.Fragment.AddItem(type.Patient.Name + "医嘱记录单", this, type, frag);
                        });
                    }
                }
                else if ("手术麻醉记录".Equals(type.IconType))
                {
                    TryDoAddItemAction(type, () =>
                    {
                        PatientAnesthesiaRecordMgrFgm frag = new PatientAnesthesiaRecordMgrFgm();
                        frag.Model.Init(type.Patient.Info);
                        Fragment.AddItem(type.Patient.Name + "手术麻醉记录", this, type, frag);
                    });
                }
                else if ("产程图".Equals(type.IconType))
                {
                    TryDoAddItemAction(type, () =>
                    {
                        PatientChanChengRecordMgrFgm frag = new PatientChanChengRecordMgrFgm();
                        frag.Model.Init(type.Patient.Info);
                        Fragment.AddItem(type.Patient.Name + "产程图", this, type, frag);
                    });
                }
                else if ("D5".Equals(type.IconType))
                {
                    TryDoAddItemAction(type, () =>
                    {
                        PatientDeathFgm frag = new PatientDeathFgm();
                        frag.Model.Init(type.Patient.Info);
                        Fragment.AddItem(type.Patient.Name + "D5抢救记录", this, type, frag);
                    });
                }
                else if (EmrType.TypePatientNursingRecConf.Equals(type.IconType)) // 护理记录单 类型
                {
                    TryDoAddItemAction(type, () =>
                    {
                        PatientNursingRecFgm frag = new PatientNursingRecFgm();
                        // The folder's Tag carries the nursing-record configuration; if it is not
                        // a PatientNursingRecConf the model receives null for it.
                        frag.Model.Init(type.Patient.Info, type.Tag as PatientNursingRecConf);
                        // The folder title is appended so tabs for different configurations of the
                        // same patient get different names.
                        this.Fragment.AddItem(type.Patient.Name + "护理评估单" + type.Title, this, type, frag);
                    });
                }
            }
        }

        /// <summary>
        /// Handles options raised on a single document node; options that match no branch are
        /// ignored.
        /// </summary>
        private async Task OnOperateDocument(BingLiDocNode doc, string option)
        {
            if ("打开".Equals(option))
                await OpenPatientBingLiDoc(doc);
            else if ("签字".Equals(option) || "取消签字".Equals(option))
                OnDocQianZiOrCancel(doc);
            else if ("审核".Equals(option) || "取消审核".Equals(option))
                OnDocApprovalOrCancel(doc);
            else if ("关闭".Equals(option))
            {
                // Closing is guarded by HasItem, so closing a document that has no open tab is a
                // no-op.
                if (Fragment.HasItem(doc))
                    this.Fragment.CloseItem(doc);
            }
            else if ("编辑属性".Equals(option))
                await EditPatientBingLi(doc);
            else if ("删除".Equals(option))
            {
                // Only the open tab for this node is closed here; no server call is made in this
                // method.
                this.Fragment.CloseItem(doc);
            }
            else if ("查看操作记录".Equals(option))
            {
                // Shows the document's operation history for this patient and document id.
                PatientBLDocRecordFgm.Show(doc.Patient.Id, doc.Patient.Name, doc.Id, doc.Name);
            }
            else if ("新增一次病程".Equals(option) || "新增一次文书记录".Equals(option))
            {
                // The new entry goes in the same folder, placed right after this one: a document
                // with Idx 3 yields a new one with Idx 4.
                DocTypeNode type = doc.Parent as DocTypeNode;
                AddPatientBingLi("新增一次病程".Equals(option) ? EditPatientBLMode.NewDaily : EditPatientBLMode.NewEmpty, type, doc.Info.Idx + 1);
            }
        }

        /// <summary>
        /// Only touches a document whose editor tab is open. Approved documents become read-only;
        /// otherwise the editor is made writable again with trace mode switched on.
        /// </summary>
        private void OnDocApprovalOrCancel(BingLiDocNode doc)
        {
            EditPatientBLDocFgm item = this.Fragment.GetItemByTag(doc) as EditPatientBLDocFgm;
            if (item != null)
            {
                if (doc.IsApproval)
                {
                    item.Model.EmrVM.SetReadOnly(true);
                }
                else
                {
                    item.Model.EmrVM.SetReadOnly(false);
                    item.Model.EmrVM.SetTraceMode(true);
                }
            }
        }

        /// <summary>
        /// Loads the stored properties of a case document, shows them in a properties dialog, and
        /// writes the edited values back when the dialog is confirmed.
        /// </summary>
        private async Task EditPatientBingLi(BingLiDocNode doc)
        {
            CaseModel model = await CaseInfoApi.GetModel(doc.Patient.Id, doc.Id);
            if (model == null)
            {
                ShowErrorMsg($"文书《{doc.Title} 》不存在");
                return;
            }
            PatientNode patient = doc.Patient;

            EditPatientBLFgm frag = new EditPatientBLFgm();
            frag.Model.PatientSerialNumber = $"{patient.Name} 序号：{patient.Id}";
            frag.Model.TypeName = doc.Parent.Title;
            frag.Model.TemplateID = model.TemplateId;
            frag.Model.StandardTypeId = "" + model.StandardId;
            frag.Model.Name = model.Name;
            // NowPageType 1, 2 and 3 turn on header-only, footer-only and header-plus-footer
            // printing; any other value leaves all three flags off.
            if(model.NowPageType == 1)
            {
                frag.Model.IsPrintHeader = true;
            }
            else if(model.NowPageType == 2)
            {
                frag.Model.IsPrintFooter = true;
            }
            else if (model.NowPageType == 3)
            {
                frag.Model.IsPrintHeaderFooter = true;
            }
            frag.Model.IsPrinted = model.IsPrint;
            frag.Model.Remark = model.Remark;
            // A stored paper code of "A4" is shown as "PT_A4"; other codes pass through unchanged,
            // and PrintOrientation 1 means 纵向 while every other value means 横向.
            frag.Model.PaperCode = "A4".Equals(model.PaperCode) ? "PT_A4" : model.PaperCode;
            frag.Model.PaperOrientation = model.PrintOrientation == 1 ? PaperOrientation.纵向 : PaperOrientation.横向;
            frag.Model.PageStart = model.StartPageNo;
            frag.Model.Left = model.Left;
            frag.Model.Right = model.Right;
            frag.Model.Top = model.Top;
            frag.Model.Bottom = model.Bottom;
            frag.Model.HeaderMargin = model.MarginHeader;
            frag.Model.FooterMargin = model.MarginFooter;
            frag.Model.HeaderId = model.HeaderId;
            frag.Model.FooterId = model.FooterId;

            frag.Model.IsNew = false;
            frag.Model.Mode = EditPatientBLMode.Edit;
            // Edit rights may be held under either the user id or the doctor id; without them, or
            // once the document has a signer, every property is read-only.
            if (doc.HasPower(His.his.UserId.ToString(), "编辑") || doc.HasPower(His.his.DoctorIdString, "编辑"))
            {
                if (model.SignUserId == null)
                {
                    frag.Model.IsEdit = true;

                    // Header and footer stay editable only while the server reports no version for
                    // the document, i.e. GetVersion returns null.
                    int? version = await CaseInfoApi.GetVersion(doc.Patient.Id, doc.Id);
                    frag.Model.IsEditHeaderFooter = version == null;

                }
                else
                {
                    frag.Model.IsEdit = false;
                    frag.Model.IsEditHeaderFooter = false;
                }
            }
            else
            {
                frag.Model.IsEdit = false;
                frag.Model.IsEditHeaderFooter = false;
            }

            if (frag.Model.IsEdit)
            {
                // An editable document that is already open in a tab must be closed first, since
                // its unsaved content would be lost; answering No abandons the whole edit.
                if (Fragment.HasItem(doc))
                {
                    if (WdWinUtils.AskYesNo("正在编辑此病历，关闭病历文书内容将会丢失，确定要关闭么", "关闭") == MessageBoxResult.No)
                    {
                        return;
                    }
                    Fragment.CloseItem(doc);
                }
            }

            // Builds the history rows shown in the dialog: create, last edit, sign and audit, each
            // with user name and date.
            frag.Model.OperateList = new List<DocOperateInfo>()
            {
                new DocOperateInfo() {Operate="创建",User=model.CreateUserName,Date=model.CreateDate},
                new DocOperateInfo() {Operate="编辑",User=model.LastUserName,Date=model.LastDate},
                new DocOperateInfo() {Operate="签字",User=model.SignUserName,Date=string.IsNullOrEmpty(model.CreateUserName)? null:model.SignDate},
                new DocOperateInfo() {Operate="审核",User=model.AuditUserName,Date=string.IsNullOrEmpty(model.AuditUserName) ?  null:model.AuditDate}
            };

            frag.Model.LoadData();

            // Changes are saved only when the dialog returns true; cancelling discards them.
            if (new FragmentDialog(frag, Application.Current.MainWindow).ShowDialog()==true)
            {
                try
                {
                    if (EmrCommon.IsQualityControlEnable)
                    {
                        // With quality control enabled, a locked document makes this call throw,
                        // and the catch below reports the failure so nothing is saved.
                        await PatientCaseQcRecApi.CheckDocIsLocked(His.his.HospitalCode, patient.Id, model.DocId);
                    }

                    // Edit and create user and date fields are all filled with the current user
                    // and time, and Del and Approval are reset to 0 on every save.
                    Dictionary<string, object> dict = new Dictionary<string, object>()
                    {
                        ["DocId"] = model.DocId,
                        ["PatientId"] = patient.Id,
                        ["DirId"] = model.DirId,
                        ["Idx"] = model.Idx,

                        ["Del"] = 0,
                        ["Approval"] = 0,
                        ["EditUserId"] = His.his.UserId,
                        ["EditUserName"] = His.his.UserName,
                        ["EditDate"] = DateTime.Now,
                        ["CreateUserId"] = His.his.UserId,
                        ["CreateUserName"] = His.his.UserName,
                        ["CreateDate"] = DateTime.Now,
                        ["HospitalCode"] = His.his.HospitalCode,
                        ["OperatorUserId"] = His.his.UserId,
                        ["OperatorUserName"] = His.his.UserName,

                        ["Name"] = frag.Model.Name,
                        ["StandardTypeId"] = frag.Model.StandardTypeId,
                        ["Remark"] = frag.Model.Remark,
                        ["IsPrinted"] = frag.Model.IsPrinted ? 1 : 0,
                        ["TemplateID"] = frag.Model.TemplateID,
                        ["PrintWithHeaderFooter"] = frag.Model.IsPrintHeader ? 1 : frag.Model.IsPrintFooter ? 2 : frag.Model.IsPrintHeaderFooter?3:0,
                        ["PaperCode"] = frag.Model.PaperCode,
                        ["PrintOrientation"] = (int)frag.Model.PaperOrientation,
                        ["Left"] = frag.Model.Left,
                        ["Bottom"] = frag.Model.Bottom,
                        ["Top"] = frag.Model.Top,
                        ["Right"] = frag.Model.Right,
                        ["MarginHeader"] = frag.Model.HeaderMargin,
                        ["MarginFooter"] = frag.Model.FooterMargin,
                        ["HeaderId"] = frag.Model.HeaderId,
                        ["FooterId"] = frag.Model.FooterId,
                        ["StartPageNo"] =frag.Model.PageStart,

                        ["StandardTypeName"]= frag.Model.StandardTypeName,
                        ["IsFinishe"]= !PatientUtil.IsMyPatient(patient.Info)? 1 : 0,
                        ["IsFinishWithPrint"]= EmrSystem.EmrIsFinishWithPrint,
                    };
                    await CaseInfoApi.Edit(dict);

                    // Reloads the patient's tree so renamed or moved documents show their new
                    // properties.
                    await HuanZheMgrVM.LoadData(patient);
                }
                catch (Exception e)
                {
                    ShowErrorMsg("修改病历属性失败, 请检查网络或与管理员联系\r\n" + e.Message);
                }
            }
        }

        /// <summary>
        /// Opens a case document in an editor tab, choosing between editing, approval editing and
        /// read-only display from document state, user rights and system parameters.
        /// </summary>
        private async Task OpenPatientBingLiDoc(BingLiDocNode doc)
        {
            // An existing tab is simply shown, and a node that is still being opened is ignored,
            // so double-clicks during the awaits below cannot create a second tab.
            if (Fragment.HasItem(doc))
            {
                Fragment.ShowItem(doc);
                return;
            }
            if (Fragment.OpeningItems.Contains(doc))
            {
                return;
            }
            // Removed again in the finally block on every exit path, including the early returns
            // and any exception.
            Fragment.OpeningItems.Add(doc);
            try
            {
                // The print-preview node has no Info, so it is handled before anything reads
                // doc.Info.
                if (doc.Info == null && "打印预览".Equals(doc.Title))
                {
                    PrintPatientBLDocFgm printFrag = new PrintPatientBLDocFgm();
                    DocTypeNode type = doc.Parent as DocTypeNode;
                    printFrag.Model.EmrVM.LoadData(type);
                    this.Fragment.AddItem($"{doc.Patient.Name} 的打印预览", this, doc, printFrag);
                    return;
                }
                //打开是是否是已经删除
                if (doc.Info.IsDel)
                {
                    ShowErrorMsg($"文书《{doc.Title} 》不存在或已被删除");
                    return;
                }

                string ztim = "病历文档";
                // 判断是否是只读
                bool isReadOnly = "1".Equals(HisModule.HisParam(this.ModuleId, HisSysParam.SYS_PA_100004, "", false));
                bool isCanEditInType7 = "1".Equals(HisModule.HisParam(this.ModuleId, HisSysParam.SYS_PA_100145, "", false));
                // Despite its name, this flag holds edit rights, granted under either the user id
                // or the doctor id.
                bool has_power_approval = doc.HasPower(His.his.UserId.ToString(), "编辑") || doc.HasPower(His.his.DoctorIdString, "编辑");

                bool updateToApproval = false;

                // The role list from the parameter is wrapped in %% so every entry, including the
                // first and last, can be found as %%name%%.
                string right = "%%" + HisModule.HisParam(this.ModuleId, HisSysParam.SYS_PA_100146, "", false) + "%%";

                if (!has_power_approval && !string.IsNullOrEmpty(right))
                {
                    if (right.EndsWith("%%"))
                    {
                        CachedDoctor update = LocalCachedQuery<CachedDoctor>.New().Where("UserId", doc.CreateUserId.ToString()).QueryOne();
                        if (update != null)
                        {
                            // Rank is taken from position in the list: for "%%A%%B%%" a user whose
                            // post is A (index 0) may change a document written by B (index 4),
                            // but not the reverse. If the creator's work name is missing from the
                            // list, IndexOf gives -1 and approval is never granted.
                            int indexOfCreate = right.IndexOf("%%" + update.WorkName + "%%");
                            int indexOfUser = right.IndexOf("%%" + His.his.PostName + "%%");
                            updateToApproval = indexOfUser >= 0 && indexOfUser < indexOfCreate;

                            if (!updateToApproval)
                                WdWinUtils.Alert($"书写旧文书只有书写者本人， 书写者 “{update.WorkName}” 或 主任才能修改／审核／删除文书,请联系管理员", "提示");
                        }
                    }
                    else
                    {
                        updateToApproval = right.Contains("%%" + His.his.PostName + "%%");//包含的角色具备修改旧病历的权限
                    }

                }

                EditPatientBLDocFgm frag;
                // A new editor is derived from the fragment's current document view when it is an
                // EditPatientBLDocFgm, otherwise built fresh.
                if (Fragment != null && Fragment.DocView is EditPatientBLDocFgm)
                {
                    frag = ((EditPatientBLDocFgm)Fragment.DocView).NewDocView();
                }
                else
                {
                    frag = new EditPatientBLDocFgm(true);
                }
                // Approval through the role list opens the document for editing with ApprovalCode
                // 5.
                if (updateToApproval)
                {
                    frag.Model.EmrVM.ApprovalCode = 5;
                    await frag.Model.EmrVM.EditDocument(doc, isReadOnly);
                }
                else
                {
                    // This path is for superiors: the document must be signed, or unsigned editing
                    // must be allowed by parameter for users without edit rights, it must not
                    // already be approved, and the patient must accept this doctor as approver.
                    if (
                        (doc.IsQianZi || (isCanEditInType7 && !has_power_approval)) &&
                        !doc.IsApproval &&//文书审核完成后不能修改文书
                        doc.Patient.CanApprovalBy(His.his.DoctorId))
                    {
                        // The doctor ids 2 and 4 below are set by which of the patient's doctor
                        // slots the current doctor fills; ZrDoctorId or KzrDoctorId give 2,
                        // ZzDoctorId gives 4.
                        if ((doc.Patient.Info.ZrDoctorId == His.his.DoctorId
                                || doc.Patient.Info.KzrDoctorId == His.his.DoctorId))
                        {
                            frag.Model.EmrVM.ApprovalCode = 2;
                            await frag.Model.EmrVM.EditDocument(doc, isReadOnly);
                        }
                        else if (doc.Patient.Info.ZzDoctorId == His.his.DoctorId)
                        {
                            frag.Model.EmrVM.ApprovalCode = 4;
                            await frag.Model.EmrVM.EditDocument(doc, isReadOnly);
                        }
                    }
                    else if (has_power_approval)
                    {
                        if (doc.IsQianZi)
                            await frag.Model.EmrVM.ShowDocument(doc);

                        else
                        {
                            bool ok = true;
                            // 打开病历前， 需要校验病历是否能打开
                            string msg = "";
                            if (EmrCommon.IsQualityControlEnable)
                            {
                                try
                                {
                                    // With quality control enabled, a locked document throws here;
                                    // the message is kept and the document is opened read-only
                                    // instead of failing.
                                    await PatientCaseQcRecApi.CheckDocIsLocked(His.his.HospitalCode, doc.Patient.Id, doc.Id);
                                }
                                catch (Exception e)
                                {
                                    msg = e.Message;
                                    ok = false;
                                }
                            }

                            if (ok)
                            {
                                await frag.Model.EmrVM.EditDocument(doc, false);
                            }
                            else
                            {
                                WdWinUtils.Alert($"加载病历历出现问题（无法获取编辑权限）：{msg}", "提示");
                                await frag.Model.EmrVM.ShowDocument(doc);
                            }

                        }
                    }
                    else
                    {
                        await frag.Model.EmrVM.ShowDocument(doc);
                    }
                }

                // The tab title combines patient name and document title.
                ztim = $"{doc.Patient.Name} 的 {doc.Title}";
                this.Fragment.AddItem(ztim, this, doc, frag);

            }
            finally
            {
                Fragment.OpeningItems.Remove(doc);
            }
        }

        /// <summary>
        /// Shows the new-document dialog for a type folder and, on submit, creates the document on
        /// the server and opens it. Declared async void, so a caller cannot await it or catch its
        /// errors.
        /// </summary>
        private async void AddPatientBingLi(EditPatientBLMode mode, DocTypeNode type, int? idx = null)
        {
            PatientNode patient = type.Patient;
            EditPatientBLFgm editFgm = new EditPatientBLFgm();
            editFgm.Model.Title = "新建病历";
            editFgm.Model.Mode = mode;
            // Only the NewEmpty mode starts without a template.
            editFgm.Model.IsFromTemplate = mode != EditPatientBLMode.NewEmpty;
            editFgm.Model.PatientSerialNumber = $"{patient.Name} 序号：{patient.Id}";
            editFgm.Model.TypeName = type.Title;
            editFgm.Model.StandardTypeId = type.Info.StandardId.ToString();
            editFgm.Model.LoadData();

            FragmentDialog dialog = new FragmentDialog(editFgm, Application.Current.MainWindow);
            // Runs when the dialog's form is submitted; the dialog stays open on failure because
            // DialogResult and Close are only reached after a successful save.
            editFgm.ActionSubmited = async (vm) =>
            {
                try
                {
                    if (EmrCommon.IsQualityControlEnable)
                    {
                        // StandardTypeId must parse as a long; a non-numeric value throws and is
                        // reported as a failed creation.
                        await QcCoreApi.PreCaseEdit(His.his.HospitalCode, patient.Id, long.Parse(editFgm.Model.StandardTypeId), 1);
                    }

                    Dictionary<string, object> dict = new Dictionary<string, object>();
                    dict["PatientId"] = patient.Id;
                    dict["DirId"] = type.Info.DirId;
                    dict["Del"] = 0;
                    dict["Approval"] = 0;
                    dict["EditUserId"] = His.his.UserId;
                    dict["EditUserName"] = His.his.UserName;
                    dict["EditDate"] = DateTime.Now;
                    dict["CreateUserId"] = His.his.UserId;
                    dict["CreateUserName"] = His.his.UserName;
                    dict["CreateDate"] = DateTime.Now;
                    // New documents are stored with the editor's empty template as their content.
                    dict["dataBase64"] = WDEmrViewVM.GetEmptyTemplateBase64String();
                    dict["HospitalCode"] = His.his.HospitalCode;
                    dict["OperatorUserId"] = His.his.UserId;
                    dict["OperatorUserName"] = His.his.UserName;
                    dict["DeptId"] = type.Patient.Info.DeptId;

                    EditPatientBLFgmVM model = editFgm.Model;
                    dict["Name"] = model.Name;
                    dict["docName"] = model.Name;
                    dict["StandardTypeId"] = model.StandardTypeId;
                    dict["Remark"] = model.Remark;
                    dict["IsPrinted"] = model.IsPrinted ? 1 : 0;
                    dict["TemplateID"] = model.TemplateID;
                    dict["PrintWithHeaderFooter"] = model.IsPrintHeader ? 1 : model.IsPrintFooter ? 2 : model.IsPrintHeaderFooter ? 3 : 0;
                    dict["PaperCode"] = model.PaperCode;
                    dict["PrintOrientation"] = (int)model.PaperOrientation;
                    dict["Left"] = model.Left;
                    dict["Bottom"] = model.Bottom;
                    dict["Top"] = model.Top;
                    dict["Right"] = model.Right;
                    dict["MarginHeader"] = model.HeaderMargin;
                    dict["MarginFooter"] = model.FooterMargin;
                    dict["HeaderId"] = model.HeaderId;
                    dict["FooterId"] = model.FooterId;
                    dict["StartPageNo"] = model.PageStart;
                    // Idx is sent only when inserting after an existing document; a plain create
                    // omits it.
                    if (idx != null)
                    {
                        dict["Idx"] = idx;
                    }
                    dict["IsFinishe"] = PatientUtil.IsMyPatient(patient.Info) ? 1 : 0;
                    dict["StandardTypeName"] = model.StandardTypeName;
                    dict["IsFinishWithPrint"] = EmrSystem.EmrIsFinishWithPrint;
                    dict["IsQualityControl"] = EmrCommon.IsQualityControlEnable ? 1 : 0;

                    // The server returns the id of the new document, which is opened right after
                    // the tree reload so the new node exists.
                    string docId = await CaseInfoApi.Add(dict);

                    await HuanZheMgrVM.LoadData(patient);
                    HuanZheMgrVM.DoOpen(patient, docId, true);
                    dialog.DialogResult = true;
                    dialog.Close();
                }
                catch (Exception e)
                {
                    ShowErrorMsg("创建病历失败, 请检查网络或与管理员联系\r\n" + e.Message);
                }
            };
            dialog.ShowDialog();
        }

        /// <summary>
        /// Only touches a document whose editor tab is open: signed documents become read-only,
        /// unsigned ones writable again.
        /// </summary>
        private void OnDocQianZiOrCancel(BingLiDocNode doc)
        {
            EditPatientBLDocFgm item = this.Fragment.GetItemByTag(doc) as EditPatientBLDocFgm;
            if (item != null)
            {
                if (doc.IsQianZi)
                {
                    item.Model.EmrVM.SetReadOnly(true);
                }
                else
                {
                    item.Model.EmrVM.SetReadOnly(false);
                }
            }
        }

        /// <summary>
        /// Runs a synchronous tab-building action at most once per tag: an open tab is shown, a tag
        /// still being opened is ignored, and the tag is always removed from OpeningItems
        /// afterwards even if the action throws.
        /// </summary>
        private void TryDoAddItemAction(object tag, Action action)
        {
            if (Fragment.HasItem(tag))
            {
                Fragment.ShowItem(tag);
            }
            else if (Fragment.OpeningItems.Contains(tag))
            {
                return;
            }
            else
            {
                Fragment.OpeningItems.Add(tag);
                try
                {
                    action();
                }
                finally { Fragment.OpeningItems.Remove(tag); }
            }
        }

        #region 预留接口

        /// <summary>
        /// Writes every open editor with unsaved changes to an .emr file under
        /// BaseDirectory\Err\{HospitalCode}\{UserId}\, named {patientId}_{docId}.emr, e.g. patient
        /// 100 and document 7 give 100_7.emr. After each save IsChanged is set to updateChangedTo,
        /// so the default false marks the documents as saved.
        /// </summary>
        public static void CacheDocument(bool updateChangedTo = false)
        {
            try
            {
                var mgr = MgrInstance;
                if (mgr == null) return;

                Action<EditPatientBLDocFgm> updateDocCacheAction = (blFgm) =>
                {
                    EditPatientBLDocFgmVM varient = blFgm.Model;
                    string pathIdx = AppDomain.CurrentDomain.BaseDirectory + $"Err\\{His.his.HospitalCode}\\{His.his.UserId}\\";
                    string path = string.Format("{0}{1}_{2}.emr", pathIdx, varient.EmrVM.Patient.Id, varient.EmrVM.Document.Id);
                    // Each document has its own try, so one failed write does not stop the others;
                    // errors only go to the console.
                    try
                    {
                        System.IO.Directory.CreateDirectory(pathIdx);
                        varient.EmrVM.EmrView.SaveToFile(path);
                        blFgm.Model.EmrVM.EmrView.IsChanged = updateChangedTo;
                    }
                    catch (Exception e)
                    {
                        Console.WriteLine(e.Message);
                    }
                };

                // Both tab host types are walked because their items are stored differently:
                // TabItems in Items for one, layout documents in Children for the other.
                var frags2 = mgr.Fragment as TabControlFragment;
                if (frags2 != null)
                {
                    foreach (var tabItem in frags2.TabControl.Items)
                    {
                        SelfCloseTabItem tmp = tabItem as SelfCloseTabItem;
                        if (tmp == null) continue;
                        EditPatientBLDocFgm blFgm = tmp.Content as EditPatientBLDocFgm;
                        if (blFgm == null) continue;

                        if (blFgm.Model.EmrVM.EmrView.IsChanged)
                            updateDocCacheAction(blFgm);
                    }
                }

                var frags3 = mgr.Fragment as TabControlFragmentV2;
                if (frags3 != null)
                {
                    foreach (var tabItem in frags3.TabControl.Children)
                    {
                        CaseLayoutDocument tmp = tabItem as CaseLayoutDocument;
                        if (tmp == null) continue;
                        EditPatientBLDocFgm blFgm = tmp.Content as EditPatientBLDocFgm;
                        if (blFgm == null) continue;

                        if (blFgm.Model.EmrVM.EmrView.IsChanged)
                            updateDocCacheAction(blFgm);
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }
        #endregion

        /// <summary>
        /// Opens a nursing record for a patient found by code, pushing the tab onto the given
        /// fragment rather than this manager's Fragment, so it bypasses the OpeningItems guard.
        /// </summary>
        public static async Task OpenHuLi(Fragment fragment, string patientCode, string type)
        {
            PatientModel pm = await PatientInfoApi.GetPatientModel(His.his.HospitalCode, patientCode);
            if (pm == null)
            {
                WdWinUtils.Alert("对不起，患者信息请求失败，请联系管理员", "提示");
                return;
            }

            // Edit permission for the record type is checked first; discharged patients can be
            // refused depending on system settings.
            if(!HuanZheMgrVM.CanEditHuLi(pm, type))
            {
                WdWinUtils.Alert("对不起，当前患者已出院，根据系统权限参数设置，您不可编辑该患者的文书信息", "提示");
                return;
            }

            Fragment frag = null;
            string tim = "";

            // The type string picks the record view; any unrecognised type, including null, falls
            // back to the adult record.
            if ("新生儿".Equals(type))
            {
                ChildBLHuLiRecordFgm temp = new ChildBLHuLiRecordFgm();
                tim = $"{pm.Name} 的新生儿护理记录";
                temp.Model.Init(pm);
                frag = temp;
            }
            else if ("婴幼儿".Equals(type))
            {
                BabyBLHuLiRecordFgm temp = new BabyBLHuLiRecordFgm();
                tim = $"{pm.Name} 的婴幼儿护理记录";
                temp.Model.Init(pm);
                frag = temp;
            }
            else if ("产后".Equals(type))
            {
                PuerperalBLHuLiRecordFgm temp = new PuerperalBLHuLiRecordFgm();
                tim = $"{pm.Name} 的产后护理记录";
                temp.Model.Init(pm);
                frag = temp;
            }
            else
            {
                PatientBLHuLiRecordFgm temp = new PatientBLHuLiRecordFgm();
                tim = $"{pm.Name} 的成人护理记录";
                temp.Model.Init(pm);
                frag = temp;
            }

            fragment.FragmentPushTab(frag, tim);
        }
    }
}
