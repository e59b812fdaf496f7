/*
 * View model for a modal dialog that collects the settings of a patient record before it is
 * created or edited: template, record type, name, paper, orientation, margins, header, footer and
 * start page. LoadData reads the Mode, StandardTypeId and TemplateID already set on the instance,
 * fills the paper and header/footer lists, resolves display names and, in two modes, opens the
 * template picker at once. Picking a template copies its layout from the template's stored
 * content, with system defaults for paper, header and footer filling gaps. Setters marked with
 * Validate re-check their rule on every assignment, so required fields are flagged as the user
 * edits.
 */
namespace RenneZa.Emr.Main.Fragments.BingLi
{
    using RenneZa.Api.V2.Emr.Api;
    using RenneZa.Api.V2.Emr.Api.Auto;
    using RenneZa.Common.Command;
    using RenneZa.Common.Constant;
    using RenneZa.Common.Fragments;
    using RenneZa.Common.Model;
    using RenneZa.Controls.Component;
    using RenneZa.Emr.Main.Constant;
    using RenneZa.Emr.Main.Controls;
    using RenneZa.Emr.Main.Fragments.BingLiSystemSettings;
    using RenneZa.Emr.Models.Db;
    using RenneZa.His.Common;
    using System.Collections.Generic;
    using System;
    using System.Windows;
    using System.Windows.Input;

    /// <summary>
    /// Values live in the base class's keyed store through GetString/GetBool/GetInt/GetValue and
    /// SetValue, keyed by the property name.
    /// </summary>
    public class EditPatientBLFgmVM : ModalViewModel
    {
        /// <summary>
        /// Gives four-digit year, two-digit month and day joined by hyphens; it is appended to
        /// daily record names.
        /// </summary>
        private readonly string _DateFormat = "yyyy-MM-dd";

        private Fragment fgm;
        public Fragment Fragment { get => fgm; internal set => fgm = value; }
        public string PatientSerialNumber { get => GetString("PatientSerialNumber"); set => SetValue(value, "PatientSerialNumber"); }
        public string TypeName { get => GetString("TypeName"); set => SetValue(value, "TypeName"); }
        public bool IsFromTemplate {
            get => GetBool("IsFromTemplate");
            set
            {
                // The flag is stored before the template fields are cleared, so the TemplateName
                // validation below already sees false and accepts the empty name.
                SetValue(value, "IsFromTemplate");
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
            get => GetString("TemplateName");
            set
            {
                SetValue(value, "TemplateName");
                // Fails only when IsFromTemplate is true and the name is empty. The rule is
                // checked when the name is set, not when IsFromTemplate later changes.
                Validate(() => (IsFromTemplate && !string.IsNullOrEmpty(value)) || !IsFromTemplate, "请选择模板", "TemplateName");
            }
        }
        /// <summary>
        /// Null means no template; LoadData derives IsFromTemplate from this value.
        /// </summary>
        public long? TemplateID { get => (long?)GetValue("TemplateID"); set => SetValue(value, "TemplateID"); }
        [Validate]
        public string StandardTypeName
        {
            get => GetString("StandardTypeName");
            set
            {
                SetValue(value, "StandardTypeName");
                Validate(() => !string.IsNullOrEmpty(value), "请选择病历类型", "StandardTypeName");
            }
        }
        /// <summary>
        /// Kept as a string; a template's numeric StandardId is turned into text by concatenation
        /// with an empty string.
        /// </summary>
        public string StandardTypeId { get => GetString("StandardTypeId"); set => SetValue(value, "StandardTypeId"); }
        [Validate]
        public string Name
        {
            get => GetString("Name");
            set
            {
                SetValue(value, "Name");
                Validate(() => !string.IsNullOrEmpty(value), "请输入病历名称", "Name");
            }
        }
        public bool IsPrintHeader { get => GetBool("IsPrintHeader"); set => SetValue(value, "IsPrintHeader"); }
        public bool IsPrintFooter { get => GetBool("IsPrintFooter"); set => SetValue(value, "IsPrintFooter"); }
        public bool IsPrintHeaderFooter { get => GetBool("IsPrintHeaderFooter"); set => SetValue(value, "IsPrintHeaderFooter"); }
        public bool IsPrinted { get => GetBool("IsPrinted"); set => SetValue(value, "IsPrinted"); }
        public string Remark { get => GetString("Remark"); set => SetValue(value, "Remark"); }
        public List<DictPaper> PaperCodeList { get => (List<DictPaper>)GetValue("PaperCodeList"); set => SetValue(value, "PaperCodeList"); }
        [Validate]
        public string PaperCode
        {
            get => GetString("PaperCode");
            set {
                SetValue(value, "PaperCode");
                Validate(() => !string.IsNullOrEmpty(value), "纸型不对", "PaperCode");
            }
        }
        [Validate]
        public PaperOrientation PaperOrientation { get => (PaperOrientation)GetValue("PaperOrientation"); set => SetValue(value, "PaperOrientation"); }
        public int Left { get => GetInt("Left"); set => SetValue(value, "Left"); }
        public int Right { get => GetInt("Right"); set => SetValue(value, "Right"); }
        public int Top { get => GetInt("Top"); set => SetValue(value, "Top"); }
        public int Bottom { get => GetInt("Bottom"); set => SetValue(value, "Bottom"); }
        public List<DictCaseHeaderFooter> FooterList { get => (List<DictCaseHeaderFooter>)GetValue("FooterList"); set => SetValue(value, "FooterList"); }
        [Validate]
        public string FooterId
        {
            get => GetString("FooterId");
            set
            {
                SetValue(value, "FooterId");
                Validate(() => !string.IsNullOrEmpty(value), "请选择页脚", "FooterId");
            }
        }
        public List<DictCaseHeaderFooter> HeaderList { get => (List<DictCaseHeaderFooter>)GetValue("HeaderList"); set => SetValue(value, "HeaderList"); }
        [Validate]
        public string HeaderId
        {
            get => GetString("HeaderId");
            set
            {
                SetValue(value, "HeaderId");
                Validate(() => !string.IsNullOrEmpty(value), "请选择页眉", "HeaderId");
            }
        }
        public int HeaderMargin { get => GetInt("HeaderMargin"); set => SetValue(value, "HeaderMargin"); }
        public int FooterMargin { get => GetInt("FooterMargin"); set => SetValue(value, "FooterMargin"); }
        [Validate]
        public int PageStart { get => GetInt("PageStart"); set
            {
                SetValue(value, "PageStart");
                Validate(() => value > 0, "起始页不对", "PageStart");
            }
        }
        public bool IsEdit { get => GetBool("IsEdit"); set => SetValue(value, "IsEdit"); }
        public bool IsEditHeaderFooter { get => GetBool("IsEditHeaderFooter"); set => SetValue(value, "IsEditHeaderFooter"); }
        public bool IsNew { get => GetBool("IsNew"); set => SetValue(value, "IsNew"); }
        /// <summary>
        /// Set by the caller; it selects the daily-record path in LoadData and the date suffix in
        /// the template picker.
        /// </summary>
        EditPatientBLMode edit;
        public EditPatientBLMode Mode { get => edit; internal set => edit = value; }
        /// <summary>
        /// Passed to the type picker; LoadData copies StandardTypeId here when one is known.
        /// </summary>
        string standardTypePId = "";
        public string StandardTypePId { get => standardTypePId; set => standardTypePId = value; }
        public List<DocOperateInfo> OperateList { get => (List<DocOperateInfo>)GetValue("OperateList"); set => SetValue(value, "OperateList"); }
        public ICommand SelectTemplateCommand { get => (ICommand)GetValue("SelectTemplateCommand"); set => SetValue(value, "SelectTemplateCommand"); }
        public ICommand StandardTypeCommand { get => (ICommand)GetValue("StandardTypeCommand"); set => SetValue(value, "StandardTypeCommand"); }

        /// <summary>
        /// Sets defaults of 20 for every margin, portrait orientation and start page 1.
        /// IsFromTemplate is set to true while TemplateName is still unset, so no template
        /// validation runs here.
        /// </summary>
        public EditPatientBLFgmVM()
        {
            Title = "选择模板";
            Left = 20;
            Right = 20;
            Top = 20;
            Bottom = 20;
            HeaderMargin = 20;
            FooterMargin = 20;
            PaperOrientation = PaperOrientation.纵向;
            PageStart = 1;
            IsFromTemplate = true;
            IsNew = true;
            IsEdit = true;
            IsEditHeaderFooter = true;
            StandardTypeCommand = new ActionCommand(OnStandardTypeCommand);
            SelectTemplateCommand = new ActionCommand(OnSelectTemplateCommand);
        }

        /// <summary>
        /// async void, so callers cannot await it; every failure is caught below and shown as an
        /// error message. The three list requests run one after another.
        /// </summary>
        public async void LoadData()
        {
            try
            {
                WaitMessage = "正在加载数据";
                PaperCodeList = await DictPaperApi.List();
                HeaderList = await DictCaseHeaderFooterApi.List(His.his.HospitalCode, "header");
                FooterList = await DictCaseHeaderFooterApi.List(His.his.HospitalCode, "footer");

                // Daily records use a fixed record type and take their template ID from a system
                // parameter; an empty parameter leaves no template.
                if (Mode == EditPatientBLMode.NewDaily)
                {
                    //设置每日记录的模板
                    StandardTypeId = "16564";
                    var olsmd = HisModule.HisParam(ModuleId, HisSysParam.SYS_PA_100144);
                    TemplateID = string.IsNullOrEmpty(olsmd) ? null : long.Parse(olsmd);
                }

                // The type name lookup is skipped in daily mode, so StandardTypeName stays unset
                // until a template is picked.
                if (Mode != EditPatientBLMode.NewDaily && !string.IsNullOrEmpty(StandardTypeId))
                {
                    StandardTypeName = await new StandardTypeFragment().GetName(StandardTypeId);
                }

                if (!string.IsNullOrEmpty(StandardTypeId))
                    StandardTypePId = StandardTypeId;
                // If the lookup returns null, TemplateName becomes null and, while IsFromTemplate
                // is still true, is flagged as missing.
                if (TemplateID != null)
                {
                    var dict = await DictCaseTmplAutoApi.Get(TemplateID);
                    TemplateName = dict?.Name;
                }
                // Recomputed after the lookup; when it is false, the IsFromTemplate setter clears
                // TemplateID and TemplateName.
                IsFromTemplate = TemplateID != null;
                Message = "加载完成 , 请先选择模板";
                MessageLevel = IconType.Info;
                // The picker runs synchronously up to its first await, which comes after its modal
                // dialog closes, so WaitMessage stays shown until the user finishes picking.
                if(Mode== EditPatientBLMode.NewFromTemplate || Mode == EditPatientBLMode.NewDaily)
                {
                    OnSelectTemplateCommand(null);
                }
            }
            catch (Exception ex)
            {
                Message = "加载数据出错!"+ex.Message;
                MessageLevel = IconType.Error;
            }
            finally
            {
                WaitMessage = null;
            }
        }
       /// <summary>
       /// Opens the type tree dialog scoped by StandardTypePId. The callback copies the chosen
       /// item's name and ID and overwrites the record Name with the type name.
       /// </summary>
       async void OnStandardTypeCommand(object obj)
        {
            try
            {
                WaitMessage = "正在加载数据";
                await new StandardTypeFragment().Show(Fragment, vm =>
                {
                    var st = ((TreeDialogFragmentVM)vm).SelectedItem;
                    var std = st.Data;
                    StandardTypeName = st.Name;
                    StandardTypeId = st.ID;
                    Name = StandardTypeName;
                }, StandardTypePId);
            }
            catch (Exception ex)
            {
                Message = "加载数据出错!" + ex.Message;
                MessageLevel = IconType.Error;
            }
            finally
            {
                WaitMessage = null;
            }
        }
        /// <summary>
        /// The modal picker blocks until closed. GetValueOrDefault treats a null dialog result as
        /// cancel; cancel or no selection returns without touching any field.
        /// </summary>
        async void OnSelectTemplateCommand(object obj)
        {
            var tempalteListFgm = new BingLiTemplateListFgm(StandardTypeId, StandardTypeName);
            var dig = new FragmentDialog(tempalteListFgm, Application.Current.MainWindow).ShowDialog();
            if (!dig.GetValueOrDefault() || tempalteListFgm.Model.SelectedTemplate == null)
                return;
            try
            {
                var temp = tempalteListFgm.Model.SelectedTemplate;
                TemplateID = temp.Id;
                TemplateName = temp.Name;
                // For a template named "Progress", a daily record becomes "Progress" followed by
                // today's date in the format above.
                if (Mode == EditPatientBLMode.NewDaily)
                    Name = TemplateName + DateTime.Now.ToString(_DateFormat);
                else
                    Name = TemplateName;

                StandardTypeId = temp.StandardId+"";
                // The type name is fetched again from the template's own StandardId, so a type
                // chosen earlier is replaced by the template's type.
                StandardTypeName = await new StandardTypeFragment().GetName(temp.StandardId+"");
                IsFromTemplate = true;
                var content = await DictCaseTmplContentApi.Get(temp.Id);
                PaperCode = content.PaperCode;
                // With a default paper configured: an empty template paper takes the default; a
                // different one asks the user whether to switch; an equal one is kept as is.
                if (!string.IsNullOrEmpty(EmrSystem.EmrDefaultPaper))
                {
                    if(string.IsNullOrEmpty(PaperCode))
                    {
                        PaperCode = EmrSystem.EmrDefaultPaper;
                    }else if(!string.Equals(PaperCode, EmrSystem.EmrDefaultPaper)){
                        if (MessageBox.Show("选择的模板纸张为"+PaperCode+",是否修改为"+ EmrSystem.EmrDefaultPaper + "?", "提示", MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                            PaperCode = EmrSystem.EmrDefaultPaper;
                    }
                }
                // An orientation value of 1 maps to portrait; any other value maps to landscape.
                PaperOrientation = content.Orientation == 1 ? PaperOrientation.纵向 : PaperOrientation.横向;
                Left = content.Left;
                Right = content.Right;
                Top = content.Top;
                Bottom = content.Bottom;
                // Concatenation turns a null ID into an empty string, which triggers the default
                // fallback below and the required-field validation.
                HeaderId = content.HeaderId + "";
                FooterId = content.FooterId + "";
                HeaderMargin = content.MarginHeader;
                FooterMargin = content.MarginFooter;
                // Defaults only fill empty IDs; a header or footer stored with the template is
                // kept.
                if(string.IsNullOrEmpty(HeaderId) && !string.IsNullOrEmpty(EmrSystem.EmrDefaultHeader))
                {
                    HeaderId = EmrSystem.EmrDefaultHeader;
                }
                if (string.IsNullOrEmpty(FooterId) && !string.IsNullOrEmpty(EmrSystem.EmrDefaultFooter))
                {
                    FooterId = EmrSystem.EmrDefaultFooter;
                }
            }
            catch (Exception ex)
            {
                // Fields assigned before the failure keep their new values; the error is shown at
                // warning level.
                ShowErrorMsg("选择病历时出错!" + ex.Message, IconType.Warning);
            }
        }
    }
}
