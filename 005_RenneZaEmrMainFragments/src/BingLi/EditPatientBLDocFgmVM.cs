/*
 * Holds the bindable state and commands of a modal editor for a patient's BingLi document. The
 * constructor binds each command property to a handler of this partial class, then creates a
 * BLDocViewModel that receives this instance. Most properties live in the base class's keyed store
 * through GetValue and SetValue, under a string key equal to the property name; EmrVM is the
 * exception and uses "EditEmrVM". Assigning EmrVM hands that object three refresh commands that
 * call back into this class, choosing a special character forwards it to EmrVM, and setting TEKey
 * re-runs the template-element filter.
 */
using HC.View;
using RenneZa.Common;
using RenneZa.Common.Command;
using RenneZa.Common.Fragments;
using RenneZa.Controls;
using RenneZa.Emr.Main.ViewModel;
using RenneZa.Emr.Models.Db;
using RenneZa.Emr.Models.Model;
using RenneZa.His.Models;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace RenneZa.Emr.Main.Fragments.BingLi
{
    /// <summary>
    /// 病历文件编辑
    /// </summary>
    public partial class EditPatientBLDocFgmVM : ModalViewModel
    {
        /// <summary>
        /// Static, so a single set is shared by every instance of this editor for the life of the
        /// process, and anything stored in it stays visible to instances created later.
        /// </summary>
        public static readonly HashSet<string> RuntimeMacroIds = new HashSet<string>();


        /// <summary>
        /// Every command is given the same 500L second argument; some calls pass a trailing null
        /// and others omit it. The order matters only at the end, where BLDocViewModel is created
        /// after all commands exist.
        /// </summary>
        public EditPatientBLDocFgmVM()
        {
            // These lambdas discard the command parameter because their handlers take no
            // arguments, while handlers passed as method groups receive the parameter directly.
            this.InsertTECommand = new ActionCommand(_ => this.OnInserDeCaseModel(), 500L, null);
            this.RefreshCommand = new ActionCommand(this.OnRefreshCommand, 500L, null);
            this.SaveAsTemplateCommand = new ActionCommand(this.DictCode_SingleSaveAsTmplCmd, 500L, null);
            this.ImportTemplateCommand = new ActionCommand(_ => this.OnInsertCaseModel(), 500L, null);
            this.SaveAsTemplateElementCommand = new ActionCommand(_ => this.SaveAsMySelfTemplate(), 500L, null);

            this.InsertTiWenCommand = new ActionCommand(this.OnInsertTiWenCommand, 500L, null);
            this.ReSyncHeaderFooterCommand = new ActionCommand(_ => this.RefreshHeaderFooter(), 500L, null);
            // The discard drops the value IssueFormat returns, so this command neither uses nor
            // waits on it.
            this.InsertYiZhuCommand = new ActionCommand(o => _ = this.IssueFormat(o), 500L, null);

            this.HistoryCommand = new ActionCommand(this.OnHistoryCommand, 500L);
            // Only flips the picker flag; choosing a character through SelectedSpecialChar sets it
            // back to false.
            this.OpenSpecialCharCommand= new ActionCommand((arg) => {
                this.IsOpenSpecial = !this.IsOpenSpecial;
            }, 500L);

            this.InsertYiJiCommand = new ActionCommand(o => this.InsertYYByMix(o), 500L);


            // The three selection commands are bound to the handler names shown here, which do not
            // follow the command names, so check the binding here before changing either side.
            this.SelectAllCommand = new ActionCommand(OnCheckAllCommand, 500L);
            this.InvertSelectCommand = new ActionCommand(DictCode_SingleDone0, 500L);
            this.CancelSelectAllCommand = new ActionCommand(OnSelectCaseModel, 500L);

            this.InsertProtectTextCommand = new ActionCommand(OnInsertProtectTextCommand, 500L);

            InsertYinYongDECommand = new ActionCommand(this.OnInsertYinYongDECommand, 500L);

            // The restore-error flag is set to false before its two commands are created, so it
            // starts out false rather than relying on what GetBool returns for a missing key.
            this.IsShowRestoreErr = false;
            this.RestoreErrCommand = new ActionCommand(this.OnRestoreErrCommand, 500L);
            this.CancelErrCommand = new ActionCommand(this.OnCancelErrCommand, 500L);
            this.FindCommand = new ActionCommand(this.OnFindCommand, 500L);
            // Receives this instance, and runs after every command has been assigned, so anything
            // it reads from this object during construction already exists.
            this.BLDocViewModel = new BLDocViewModel(this);
        }

        /// <summary>
        /// The store key is "EditEmrVM", not the property name, so any code that reads this value
        /// by key must use that string.
        /// </summary>
        public  PatientBingLiDocumentEmrVM EmrVM
        {
            get => (PatientBingLiDocumentEmrVM)this.GetValue("EditEmrVM");
            set
            {
                // The value is stored first, and a null value is stored without any commands being
                // touched.
                this.SetValue(value, "EditEmrVM");
                if (value != null)
                {
                    // Each non-null assignment creates three new command objects and replaces
                    // whatever refresh commands the assigned object already held. Assigning the
                    // same object twice therefore rebuilds them.
                    value.RefreshTiWenCommand = new ActionCommand(this.OnRefreshTiWenCommand, 500L, null);
                    value.RefreshYiZhuCommand = new ActionCommand(this.OnRefreshYiZhuCommand, 500L, null);
                    value.RefreshYiJiCommand = new ActionCommand(this.OnRefreshYiJiCommand, 500L, null);
                }
            }
        }

        /// <summary>
        /// Being an ObservableCollection, it reports added and removed items by itself, whereas the
        /// List-typed properties below report only when the whole list is replaced.
        /// </summary>
        public ObservableCollection<DictDeCaseTmpl> TemplateElementList
        {
            get => (ObservableCollection<DictDeCaseTmpl>)this.GetValue("TemplateElementList");
            set
            {
                this.SetValue(value, "TemplateElementList");
            }
        }
        public DictDeCaseTmpl SelectedTemplateElement
        {
            get => (DictDeCaseTmpl)this.GetValue("SelectedTemplateElement");
            set
            {
                this.SetValue(value, "SelectedTemplateElement");
            }
        }

        /// <summary>
        /// 插入模板要素
        /// </summary>
        public ICommand InsertTECommand
        {
            get => (ICommand)this.GetValue("InsertTECommand");
            set
            {
                this.SetValue(value, "InsertTECommand");
            }
        }

        /// <summary>
        /// 刷新命令
        /// </summary>
        public ICommand RefreshCommand
        {
            get => (ICommand)this.GetValue("RefreshCommand");
            set
            {
                this.SetValue(value, "RefreshCommand");
            }
        }

        /// <summary>
        /// 保存为模板
        /// </summary>
        public ICommand SaveAsTemplateCommand
        {
            get => (ICommand)this.GetValue("SaveAsTemplateCommand");
            set
            {
                this.SetValue(value, "SaveAsTemplateCommand");
            }
        }
        /// <summary>
        /// 使用模板
        /// </summary>
        public ICommand ImportTemplateCommand
        {
            get => (ICommand)this.GetValue("ImportTemplateCommand");
            set
            {
                this.SetValue(value, "ImportTemplateCommand");
            }
        }

        /// <summary>
        /// 保存为模板要素
        /// </summary>
        public ICommand SaveAsTemplateElementCommand
        {
            get => (ICommand)this.GetValue("SaveAsTemplateElementCommand");
            set
            {
                this.SetValue(value, "SaveAsTemplateElementCommand");
            }
        }


        /// <summary>
        /// 插入体温
        /// </summary>
        public ICommand InsertTiWenCommand
        {
            get => (ICommand)this.GetValue("InsertTiWenCommand");
            set
            {
                this.SetValue(value, "InsertTiWenCommand");
            }
        }
        /// <summary>
        /// 重进页眉页脚
        /// </summary>
        public ICommand ReSyncHeaderFooterCommand
        {
            get => (ICommand)this.GetValue("ReSyncHeaderFooterCommand");
            set
            {
                this.SetValue(value, "ReSyncHeaderFooterCommand");
            }
        }
        /// <summary>
        /// 插入医嘱
        /// </summary>
        public ICommand InsertYiZhuCommand
        {
            get => (ICommand)this.GetValue("InsertYiZhuCommand");
            set
            {
                this.SetValue(value, "InsertYiZhuCommand");
            }
        }

        /// <summary>
        /// 病历历史
        /// </summary>
        public ICommand HistoryCommand
        {
            get => (ICommand)this.GetValue("HistoryCommand");
            set
            {
                this.SetValue(value, "HistoryCommand");
            }
        }

        /// <summary>
        /// 模板要素过滤关键字
        /// </summary>
        public string TEKey
        {
            // Read through GetString rather than a cast, so the base class decides what an unset
            // key yields.
            get => this.GetString("TEKey");
            set
            {
                // Stored before filtering, so FilterTE sees the new value. The filter runs on
                // every assignment, including null and a repeat of the current key.
                this.SetValue(value, "TEKey");
                this.FilterTE(value);
            }
        }

        /// <summary>
        /// A plain List, so adding or removing items in place is not announced; assign a new list
        /// to refresh bindings.
        /// </summary>
        public List<PatientBtModel> TiWenList
        {
            get => (List<PatientBtModel>)this.GetValue("TiWenList");
            set => this.SetValue(value, "TiWenList");
        }

        public PatientBtModel SelectedTiWen
        {
            get => (PatientBtModel)this.GetValue("SelectedTiWen");
            set => this.SetValue(value, "SelectedTiWen");
        }

        public List<object> YiZhuList
        {
            get => (List<object>)this.GetValue("YiZhuList");
            set => this.SetValue(value, "YiZhuList");
        }

        /// <summary>
        /// Declared dynamic, so member access on the selected order is resolved only at run time,
        /// and a missing member fails then instead of at compile time.
        /// </summary>
        public dynamic SelectedYiZhu
        {
            get => this.GetValue("SelectedYiZhu");
            set => this.SetValue(value, "SelectedYiZhu");
        }

        public ICommand OpenSpecialCharCommand
        {
            get => (ICommand)this.GetValue("OpenSpecialCharCommand");
            set
            {
                this.SetValue(value, "OpenSpecialCharCommand");
            }
        }

        public bool IsOpenSpecial
        {
            get => this.GetBool("IsOpenSpecial");
            set
            {
                this.SetValue(value, "IsOpenSpecial");
            }
        }

        public string SelectedSpecialChar
        {
            get => this.GetString("SelectedSpecialChar");
            set
            {
                // The character is stored, then passed to EmrVM if one is assigned, and the picker
                // is closed in either case. For example, with EmrVM null the choice is kept here
                // only and IsOpenSpecial still becomes false.
                this.SetValue(value, "SelectedSpecialChar");
                if (this.EmrVM != null)
                {
                    this.EmrVM.SelectedSpecialChar = value;
                }
                this.IsOpenSpecial = false;
            }
        }

        /// <summary>
        /// 西医病历文体的填写格式
        /// </summary>
        public string[] XiYiFormat { get; set; }
        /// <summary>
        /// 中医病历文体的填写格式
        /// </summary>
        public string[] ZhongYiFormat { get; set; }
        /// <summary>
        /// 医技收费项目与对应填写格式
        /// </summary>
        public Dictionary<string, string> YiJiFormat { get; set; }
        /// <summary>
        /// 医技远程接口
        /// </summary>
        public IRemoteInterface YiJiRemoteInterface { get; set; }
        /// <summary>
        /// 插入医技收费项目
        /// </summary>
        public ICommand InsertYiJiCommand { get; set; }


        public ICommand SelectAllCommand
        {
            get => (ICommand)this.GetValue("SelectAllCommand");
            set
            {
                this.SetValue(value, "SelectAllCommand");
            }
        }

        public ICommand InvertSelectCommand
        {
            get => (ICommand)this.GetValue("InvertSelectCommand");
            set
            {
                this.SetValue(value, "InvertSelectCommand");
            }
        }

        public ICommand CancelSelectAllCommand
        {
            get => (ICommand)this.GetValue("CancelSelectAllCommand");
            set
            {
                this.SetValue(value, "CancelSelectAllCommand");
            }
        }

        /// <summary>
        /// Starts as false from the constructor; it can be set back to false through this property.
        /// </summary>
        public bool IsShowRestoreErr
        {
            get => this.GetBool("IsShowRestoreErr");
            set
            {
                this.SetValue(value, "IsShowRestoreErr");
            }
        }

        public ICommand RestoreErrCommand
        {
            get => (ICommand)this.GetValue("RestoreErrCommand");
            set
            {
                this.SetValue(value, "RestoreErrCommand");
            }
        }

        public ICommand CancelErrCommand
        {
            get => (ICommand)this.GetValue("CancelErrCommand");
            set
            {
                this.SetValue(value, "CancelErrCommand");
            }
        }

        /// <summary>
        /// Kept in the keyed store, unlike RestoreErrPath below, which is a plain auto-property.
        /// </summary>
        public string RestoreErrMessage
        {
            get => this.GetString("RestoreErrMessage");
            set
            {
                this.SetValue(value, "RestoreErrMessage");
            }
        }

        /// <summary>
        /// A plain auto-property outside the GetValue/SetValue store, so assigning it does not go
        /// through SetValue as the neighbouring restore-error properties do.
        /// </summary>
        public string RestoreErrPath { get; set; }

        /// <summary>
        /// 插入保护内容
        /// </summary>
        public ICommand InsertProtectTextCommand
        {
            get => (ICommand)this.GetValue("InsertProtectTextCommand");
            set
            {
                this.SetValue(value, "InsertProtectTextCommand");
            }
        }

        public ICommand FindCommand
        {
            get => (ICommand)this.GetValue("FindCommand");
            set
            {
                this.SetValue(value, "FindCommand");
            }
        }

     

        /// <summary>
        /// Assigned in the constructor without the this. prefix used elsewhere; it is the same
        /// instance property.
        /// </summary>
        public ICommand InsertYinYongDECommand
        {
            get => (ICommand)this.GetValue("InsertYinYongDECommand");
            set
            {
                this.SetValue(value, "InsertYinYongDECommand");
            }
        }

        /// <summary>
        /// A plain auto-property set once in the constructor; replacing it later leaves the earlier
        /// instance still holding its reference to this editor.
        /// </summary>
        public BLDocViewModel BLDocViewModel { get; set; }

    

    }
}
