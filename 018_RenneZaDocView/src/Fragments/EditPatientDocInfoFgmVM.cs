/*
 * Holds the editable settings for a new patient document (template, standard catalogue entry,
 * name, paper, margins, header and footer standards, page numbering and print flags) and fills
 * them from services and dialogs. The constructor sets defaults and wires two commands. LoadData
 * then fetches the paper and header/footer lists and resolves a passed-in template ID to its name;
 * in template-based or daily modes it opens the template picker at once. Picking a template copies
 * its name, standard entry and layout content into these properties. Picking a standard entry sets
 * the standard and the document name, and several setters run a validation rule on every
 * assignment.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using RenneZa.Common.Command;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.Common.Model;
using RenneZa.Controls.Component;
using RenneZa.DocView.Common;
using RenneZa.DocView.Models;
using RenneZa.DocView.ViewModels;

namespace RenneZa.DocView.Fragments
{
    public class EditPatientDocInfoFgmVM : DocViewBaseViewModel
    {
        /// <summary>
        /// Used only when Mode is NewDaily, to append the current time to the template name as
        /// year, month, day, hour and minute with Chinese unit markers.
        /// </summary>
        private readonly string _DateFormat;
        public EditPatientDocInfoFgmVM()
        {
            _DateFormat = "yyyy年MM月dd日HH点mm分";
            Title = "新建模板";
            Left = Right = Top = Bottom = 20;
            HeaderMargin = FooterMargin = 20;
            PaperOrientation = PaperOrientation.纵向;
            PageStart = 1;
            // IsFromTemplate starts true, so the template-required rule on TemplateName applies
            // from the first assignment; the margins of 20 and page start of 1 stay until a picked
            // template's content overwrites them.
            IsFromTemplate = true;

            IsNew = true;
            IsEdit = true;
            IsEditHeaderFooter = true;
            StandardTypeCommand = new ActionCommand(OnStandardTypeCommand);
            SelectTemplateCommand = new ActionCommand(OnSelectTemplateCommand);

        }

        /// <summary>
        /// Host fragment handed to the standard catalogue dialog in OnStandardTypeCommand.
        /// </summary>
        public Fragment Fragment { get; internal set; }

        public string PatientSerialNumber
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 文件类型：S表示基于标准目录创建的文件，D表示基于存档目录创建的文件，空为自由文件
        /// </summary>
        public string TypeName
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 是否从模板创建标识
        /// </summary>
        public bool IsFromTemplate
        {
            get { return GetBool(); }
            set
            {
                // The new value is stored before the clearing below, so the empty TemplateName
                // assignment is validated with IsFromTemplate already false and passes.
                SetValue(value);
                if (!value)
                {
                    TemplateID = null;
                    TemplateName = "";
                }
            }
        }

        [Validate]
        public string TemplateName
        {
            get { return GetString(); }
            set
            {
                SetValue(value);
                // A non-empty name is required only while IsFromTemplate is true; otherwise any
                // value, even empty, passes. The rule reads IsFromTemplate at the moment of
                // assignment, so later changes to IsFromTemplate do not re-check it.
                Validate(() => { return (IsFromTemplate && !string.IsNullOrEmpty(value)) || !IsFromTemplate; }, "模板不能为空", nameof(TemplateName));
            }
        }

        /// <summary>
        /// 模板文档代号ID
        /// </summary>
        public long? TemplateID
        {
            get { return (long?)GetValue(); }
            set { SetValue(value); }
        }

        [Validate]
        public string StandardTypeName
        {
            get { return GetString(); }
            set
            {
                SetValue(value);
                // Each assignment re-runs this rule, so clearing the standard entry marks it
                // invalid immediately.
                Validate(() => { return !string.IsNullOrEmpty(value); }, "标准目录不能为空", nameof(StandardTypeName));
            }
        }

        /// <summary>
        /// 标准目录ID
        /// </summary>
        public string StandardTypeId
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        [Validate]
        public string Name
        {
            get { return GetString(); }
            set
            {
                SetValue(value);
                // Name is overwritten by a template pick and again by a standard catalogue pick,
                // whichever happens last.
                Validate(() => { return !string.IsNullOrEmpty(value); }, "文档名不能为空", nameof(Name));
            }
        }

        /// <summary>
        /// 该文档当前打印是否需要（选择性）打印首页页眉
        /// </summary>
        public bool IsPrintHeader
        {
            get { return GetBool(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 该文档当前打印是否需要打印尾页页脚
        /// </summary>
        public bool IsPrintFooter
        {
            get { return GetBool(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 该文档当前打印是否需要打印页眉页脚横线
        /// </summary>
        public bool IsPrintHeaderFooter
        {
            get { return GetBool(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 是否已经打印过
        /// </summary>
        public bool IsPrinted
        {
            get { return GetBool(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 备注
        /// </summary>
        public string Remark
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 纸张列表
        /// </summary>
        public List<DictPaper> PaperCodeList
        {
            get { return (List<DictPaper>)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 纸张代码
        /// </summary>
        [Validate]
        public string PaperCode
        {
            get { return GetString(); }
            set
            {
                SetValue(value);
                Validate(() => { return !string.IsNullOrEmpty(value); }, "纸张不能为空", nameof(PaperCode));
            }
        }

        /// <summary>
        /// 纸张方向
        /// </summary>
        [Validate()]
        public PaperOrientation PaperOrientation
        {
            get { return (PaperOrientation)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 左边距
        /// </summary>
        public int Left
        {
            get { return GetInt(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 右边距
        /// </summary>
        public int Right
        {
            get { return GetInt(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 上边距
        /// </summary>
        public int Top
        {
            get { return GetInt(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 下边距
        /// </summary>
        public int Bottom
        {
            get { return GetInt(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 页脚标准列表
        /// </summary>
        public List<DictDocHeaderFooter> FooterList
        {
            get { return (List<DictDocHeaderFooter>)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 页脚标准
        /// </summary>
        [Validate]
        public string FooterId
        {
            get { return GetString(); }
            set
            {
                SetValue(value);
                Validate(() => { return !string.IsNullOrEmpty(value); }, "页脚标准不能为空", nameof(FooterId));
            }
        }

        /// <summary>
        /// 页眉标准列表
        /// </summary>
        public List<DictDocHeaderFooter> HeaderList
        {
            get { return (List<DictDocHeaderFooter>)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 页眉标准
        /// </summary>
        [Validate]
        public string HeaderId
        {
            get { return GetString(); }
            set
            {
                SetValue(value);
                Validate(() => { return !string.IsNullOrEmpty(value); }, "页眉标准不能为空", nameof(HeaderId));
            }
        }

        /// <summary>
        /// 页眉距纸张上边距距离
        /// </summary>
        public int HeaderMargin
        {
            get { return GetInt(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 页脚距纸张下边距距离
        /// </summary>
        public int FooterMargin
        {
            get { return GetInt(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 起始页码
        /// </summary>
        [Validate]
        public int PageStart
        {
            get { return GetInt(); }
            set
            {
                SetValue(value);
                // The rule passes only for values of 1 or more; 0 or a negative start fails.
                Validate(() => { return value > 0; }, "页眉标准不能为空", nameof(PageStart));
            }
        }

        public bool IsEdit
        {
            get { return GetBool(); }
            set { SetValue(value); }
        }

        public bool IsEditHeaderFooter
        {
            get { return GetBool(); }
            set { SetValue(value); }
        }

        public bool IsNew
        {
            get { return GetBool(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// Decides whether LoadData opens the template picker (NewFromTemplate or NewDaily) and,
        /// after a pick, whether the current time is appended to the name (NewDaily only).
        /// </summary>
        public EditPatientBLMode Mode { get; internal set; }

        /// <summary>
        /// Passed to the standard catalogue dialog; LoadData replaces this default with
        /// StandardTypeId whenever that is non-empty.
        /// </summary>
        public string StandardTypePId { get; set; } = "2";
        public List<DocOperateInfo> OperateList
        {
            get { return (List<DocOperateInfo>)GetValue(); }
            set { SetValue(value); }
        }

        public ICommand SelectTemplateCommand
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }

        public ICommand StandardTypeCommand
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }
        #region 初始化
        /// <summary>
        /// 加载数据
        /// </summary>
        public async void LoadData()
        {
            // Because the method is async void, callers cannot await it; every failure inside is
            // caught and reported through Message, and WaitMessage is cleared in finally on both
            // paths.
            try
            {
                WaitMessage = "正在加载...";
                //获取纸张信息
                PaperCodeList = await this.Api().DictPaperApi.List();

                //获取页眉页脚标准
                HeaderList = await this.Api().DictDocHeaderFooterApi.List(DocSysParam.HospitalCode, "1");
                // Header and footer standards come from the same service and are told apart only
                // by the second argument.
                FooterList = await this.Api().DictDocHeaderFooterApi.List(DocSysParam.HospitalCode, "2");

                if (!string.IsNullOrEmpty(StandardTypeId))
                {
                    StandardTypePId = StandardTypeId;
                }
                //可传入模板， 有模板列显示模板信息
                if (TemplateID != null)
                {
                    // If the lookup returns null, TemplateName becomes null and, while
                    // IsFromTemplate is true, fails its rule.
                    var template = await Api().DictDocTmplApi.Get(TemplateID);
                    TemplateName = template?.Name;

                }

                //如果有模板ID，标记为模板创建
                IsFromTemplate = TemplateID != null ? true : false;

                // Reached after IsFromTemplate has been reset from TemplateID; with no ID it
                // becomes false, which also clears TemplateName through its setter.
                Message = "加载完成";
                MessageLevel = IconType.Success;

                // The picker is not awaited: the modal dialog blocks here until closed, but the
                // lookups after its first await finish after this method has already cleared
                // WaitMessage.
                if (Mode == EditPatientBLMode.NewFromTemplate || Mode == EditPatientBLMode.NewDaily)
                {
                    //模板导入时选择模板
                    OnSelectTemplateCommand(null);
                }
            }
            catch (Exception ex)
            {
                Message = "加载失败!" + ex.Message;
                MessageLevel = IconType.Error;
            }
            finally
            {
                WaitMessage = null;
            }
        }
        /// <summary>
        /// 模板选择
        /// </summary>
        /// <param name="obj"></param>
        private async void OnSelectTemplateCommand(object obj)
        {
            // The picker receives the current standard entry's ID and name.
            DocTemplateListFgm modal = new DocTemplateListFgm(ParentModule, StandardTypeId, StandardTypeName);
            var dialog = new FragmentDialogWindow(modal, Application.Current.MainWindow);
            var isok = dialog.ShowDialog();
            // ShowDialog returns a nullable bool; only an explicit true together with a selection
            // proceeds, so cancelling leaves every field unchanged.
            if (isok == true && modal.Model.SelectedTemplate != null)
            {
                try
                {
                    var item = modal.Model.SelectedTemplate;
                    this.TemplateID = item.Id;
                    this.TemplateName = item.Name;
                    // For a template named A, NewDaily gives A followed by the current time in
                    // _DateFormat; any other mode uses A as is.
                    if (this.Mode == EditPatientBLMode.NewDaily)
                        this.Name = $"{this.TemplateName}{DateTime.Now.ToString(_DateFormat)}";
                    else
                        this.Name = this.TemplateName;

                    // The standard ID is stored as text, and its display name is fetched
                    // separately and awaited before IsFromTemplate is confirmed.
                    this.StandardTypeId = item.StandardId.ToString();
                    var taskStandardName = new StandardTypeFragment(Api()).GetName(item.StandardId.ToString());
                    this.StandardTypeName = await taskStandardName;
                    this.IsFromTemplate = true;
                    //获取模板信息
                    var t_content = await Api().DictDocTmplContentApi.Get(item.Id);
                    this.PaperCode = t_content.PaperCode;
                    // Any stored orientation other than the integer value of 纵向 becomes 横向.
                    this.PaperOrientation = t_content.Orientation == (int)PaperOrientation.纵向 ? PaperOrientation.纵向 : PaperOrientation.横向;
                    this.Left = t_content.Left;
                    this.Right = t_content.Right;
                    this.Top = t_content.Top;
                    this.Bottom = t_content.Bottom;
                    // The IDs are converted to strings to fit the string properties and their
                    // non-empty rules.
                    this.HeaderId = t_content.HeaderId.ToString();
                    this.FooterId = t_content.FooterId.ToString();
                    this.HeaderMargin = t_content.MarginHeader;
                    this.FooterMargin = t_content.MarginFooter;
                }
                catch (Exception e)
                {
                    ShowErrorMsg($"文档创建失败，{e.Message }");
                }
            }
        }

        /// <summary>
        /// 标准目录
        /// </summary>
        /// <param name="obj"></param>
        private async void OnStandardTypeCommand(object obj)
        {
            try
            {
                WaitMessage = "正在加载...";
                // The callback receives the dialog's model cast to TreeDialogFragmentVM;
                // StandardTypePId goes in as the last argument, possibly already replaced by
                // LoadData.
                await new StandardTypeFragment(Api()).Show(Fragment, m =>
                {
                    var vm = (TreeDialogFragmentVM)m;
                    var vm_seletedItem = vm.SelectedItem.Data;
                    this.StandardTypeName = vm.SelectedItem.Name;
                    this.StandardTypeId = vm.SelectedItem.ID;
                    // This replaces any name set earlier, including one taken from a picked
                    // template.
                    this.Name = StandardTypeName;//名称默认与标准目录相同。
                }, StandardTypePId);
            }
            catch (Exception e)
            {
                Message = "加载失败!" + e.Message;
                MessageLevel = IconType.Error;
            }
            finally
            {
                WaitMessage = null;
            }
        }
        #endregion

        public override string GetParentModule()
        {
            // Returns ParentModule unchanged, the same value handed to the template picker.
            return ParentModule;
        }
    }
}
