/*
 * Serves as the base view model for nursing-document screens, with a modal view that hooks its
 * commands to keyboard shortcuts. HuLiBaseFragment keeps the current patient and its commands,
 * stored by name through the base's GetValue/SetValue. It also holds a text colour that it applies
 * to an attached rich text box, and a stored 16K-paper flag. It builds a numbered diagnosis text
 * and pads content with leading spaces. HuLiBaseFragmentModal reads those commands once, when it
 * is initialized, so commands assigned later are not picked up by its key bindings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using RenneZa.Api.V2.Emr.Api;
using RenneZa.Common.Command;
using RenneZa.Common.Fragments;
using RenneZa.Controls.Component;
using RenneZa.Emr.Models.Db;
using RenneZa.Emr.Models.Model;
using RenneZa.His.Common;
using RenneZa.His.Common.HisCache;
using RenneZa.His.Common.Util;

namespace RenneZa.Emr.Main.Fragments.BingLi {
    using His = RenneZa.His.Common.His;
    /// <summary>
    /// 护理文书基类
    /// </summary>
    public class HuLiBaseFragment : ListViewModel<object> {
        /// <summary>
        /// POST病人ID
        /// </summary>
        private long patientId;

        /// <summary>
        /// POST病人信息
        /// </summary>
        private PatientModel patientInfo;
        /// <summary>
        /// Configuration key for the paper flag; only the stored value "1" means 16K.
        /// </summary>
        private static readonly string Emr_HuLi_Print_Paper_16K_Conf = "emr_hl_paper_16k";


        /// <summary>
        /// Red is the default text colour; the two colour commands do nothing while ColorTextBox is
        /// null.
        /// </summary>
        public HuLiBaseFragment() {
            this.TextColor = Brushes.Red;
            SetColorCommand = new ActionCommand((o) => {
                // A null TextColor fails the pattern match, so no colour is applied.
                if (!(this.TextColor is SolidColorBrush brush)) {
                    return;
                }

                this.ColorTextBox?.SetColor(brush.Color);
            });
            ClearColorCommand = new ActionCommand((o) => {
                this.ColorTextBox?.ClearColor();
            });
        }

        /// <summary>
        /// POST病人id
        /// </summary>

        public long PatientId {
            get => this.patientId;
            // Only derived screens can assign the patient id that BuildZhenDuan queries with.
            protected set => this.patientId = value;
        }

        /// <summary>
        /// POST病人信息
        /// </summary>

        public PatientModel PatientInfo {
            get => this.patientInfo;
            set => this.patientInfo = value;
        }

        /// <summary>
        /// 刷新POST命令
        /// </summary>

        public ICommand RefreshCommand {
            get => (ICommand)this.GetValue("RefreshCommand");
            set => this.SetValue(value, "RefreshCommand");
        }

        /// <summary>
        /// 编辑POST命令
        /// </summary>

        public ICommand EditCommand {
            get => (ICommand)this.GetValue("EditCommand");
            set => this.SetValue(value, "EditCommand");
        }

        /// <summary>
        /// 保存POST命令
        /// </summary>

        public ICommand SaveCommand {
            get => (ICommand)this.GetValue("SaveCommand");
            set => this.SetValue(value, "SaveCommand");
        }

        /// <summary>
        /// 取消POST编辑命令
        /// </summary>

        public ICommand CancelCommand {
            get => (ICommand)this.GetValue("CancelCommand");
            set => this.SetValue(value, "CancelCommand");
        }

        /// <summary>
        /// 添加POST命令
        /// </summary>

        public ICommand AddCommand {
            get => (ICommand)this.GetValue("AddCommand");
            set => this.SetValue(value, "AddCommand");
        }

        /// <summary>
        /// 签字POST命令
        /// </summary>

        public ICommand QianZiCommand {
            get => (ICommand)this.GetValue("QianZiCommand");
            set => this.SetValue(value, "QianZiCommand");
        }

        /// <summary>
        /// 删除POST命令
        /// </summary>

        public ICommand DeleteCommand {
            get => (ICommand)this.GetValue("DeleteCommand");
            set => this.SetValue(value, "DeleteCommand");
        }

        public ICommand SetColorCommand {
            get => (ICommand)this.GetValue("SetColorCommand");
            set => this.SetValue(value, "SetColorCommand");
        }

        public ICommand ClearColorCommand {
            get => (ICommand)this.GetValue("ClearColorCommand");
            set => this.SetValue(value, "ClearColorCommand");
        }

        /// <summary>
        /// 文本编辑时 设置TextColor 来设置文本颜色
        /// </summary>
        public SolidColorBrush TextColor {
            get => (SolidColorBrush)this.GetValue("TextColor");
            set => this.SetValue(value, "TextColor");
        }

        /// <summary>
        /// The view must assign this box; the colour commands act on whichever box is set at the
        /// time they run.
        /// </summary>
        public WDRichTextBox ColorTextBox { get; set; }

        /// <summary>
        /// /护理里是否配置16K纸 （默认8k）
        /// </summary>
        /// <returns></returns>
        public bool GetIs16kConfig() {
            // A missing setting falls back to "", so the result is false unless "1" has been
            // stored.
            return "1".Equals(HisConfiguration.GetConfig(Emr_HuLi_Print_Paper_16K_Conf, ""));
        }

        public void SetIs16KConfig(bool is16K) {
            HisConfiguration.SetConfig(Emr_HuLi_Print_Paper_16K_Conf, is16K ? "1" : "0");
        }


        /// <summary>
        /// 根据选中的病人，加载诊断信息 WY开头住院诊断
        /// </summary>
        /// <returns></returns>
        public async Task<string> BuildZhenDuan() {
            // Diagnosis lines are numbered from startIndex, which becomes 2 when a "WY"
            // admission-diagnosis line is written first.
            string result = "";
            int startIndex = 1;

            // The parameter is read under the nursing record's module id (901002, PatientBLHuLiRecordFgm's and
            // PatientNursingRecFgm's), not this screen's ModuleId.
            string type = HisModule.HisParam(PatientNursingRecFgm.MODULE_ID, HisSysParam.SYS_PA_100133, "",
                false);

            var list = await PatientDiagnosisRecApi.List(this.PatientId, false);

            // The admission line is written when the parameter is not "2", or when the list is
            // empty. A null list makes `list?.Count == 0` false, so with "2" and a null list no
            // admission line appears. Example: type "0", one admission diagnosis and two records
            // gives "WY…\n2.name\n3.name\n".
            if (!"2".Equals(type) || (list?.Count == 0)) {
                //用住院诊断
                if (!string.IsNullOrEmpty(this.PatientInfo?.RuYuanDiag?.ToString())) {
                    result = "WY" + this.PatientInfo?.RuYuanDiag + "\n";
                    startIndex = 2;
                }
            }

            // Records are listed only for an empty, "0" or "2" parameter; with "1", only the
            // admission line can appear.
            if (string.IsNullOrEmpty(type) || "0".Equals(type) || "2".Equals(type)) {
                // Sorting is ascending by Type parsed as an integer; a non-numeric Type makes
                // int.Parse throw.
                list?.Sort((o, o1) => int.Parse(o.Type) - int.Parse(o1.Type));
                // With a null list the comparison is false, so the loop is skipped.
                for (int i = 0; i < list?.Count; i++) {
                    PatientDiagnosisRec rec = list[i];
                    result += string.Format("{0}.{1}\n", i + startIndex, rec.Name);
                }
            }

            return result;
        }

        protected bool CanEdit(object info) {
            // The argument is ignored; editing depends only on the current post name containing
            // "护".
            return His.his.PostName.Contains("护");
        }

        protected string InitContent(string content) {
            // This parameter is read under this screen's ModuleId, unlike the one in
            // BuildZhenDuan.
            if ("1".Equals(HisModule.HisParam(this.ModuleId, HisSysParam.SYS_PA_100186, "", false)) &&
                !string.IsNullOrEmpty(content)) {
                //需要对中文字符左对齐进行补空处理
                int length = content.Length > 8 ? 8 : content.Length;
                int emptyCount = 0;
                for (int i = 0; i < length; i++) {
                    if (!' '.Equals(content[i])) break;
                    emptyCount++;
                }

                length = 8 - emptyCount;
                string str = "";
                while (length-- > 0) {
                    str += " ";
                }

                return str + content;
            }

            return content;
        }

        /// <summary>
        /// Null or empty input yields the title with the fixed "单个纯文本" suffix. Otherwise each entry
        /// is appended as " id name" after "列表带文本".
        /// </summary>
        public string ListToString(IEnumerable<CachedBaseDict> list, string title) {
            if (list == null || !list.Any()) {
                return title + "单个纯文本";
            }

            string str = title + "列表带文本";
            foreach (CachedBaseDict dict in list) {
                str += " " + dict.Id + " " + dict.Name;
            }

            return str;
        }
    }

    public class HuLiBaseFragmentModal : BLBaseFragmentModal {
        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);
            // Bindings are added only when the DataContext is already a HuLiBaseFragment at this
            // point.
            if (this.DataContext is HuLiBaseFragment vmDoc) {
                this.InputBindings.Add(new KeyBinding(vmDoc.AddCommand, new KeyGesture(Key.A, ModifierKeys.Alt)));
                this.InputBindings.Add(new KeyBinding(vmDoc.EditCommand, new KeyGesture(Key.E, ModifierKeys.Alt)));
                this.InputBindings.Add(new KeyBinding(vmDoc.DeleteCommand, new KeyGesture(Key.D, ModifierKeys.Alt)));
                this.InputBindings.Add(new KeyBinding(vmDoc.CancelCommand, new KeyGesture(Key.X, ModifierKeys.Alt)));
                // Both Alt+X and Escape trigger cancel.
                this.InputBindings.Add(new KeyBinding(vmDoc.CancelCommand, new KeyGesture(Key.Escape)));
                this.InputBindings.Add(new KeyBinding(vmDoc.RefreshCommand, new KeyGesture(Key.R, ModifierKeys.Alt)));
                // Save uses Ctrl+S, while the other shortcuts use Alt.
                this.InputBindings.Add(new KeyBinding(vmDoc.SaveCommand, new KeyGesture(Key.S, ModifierKeys.Control)));
                this.InputBindings.Add(new KeyBinding(vmDoc.QianZiCommand, new KeyGesture(Key.Q, ModifierKeys.Alt)));
            }
        }

        protected override void OnCommandMoveFocus(object obj)
        {
            KeyEventArgs p = obj as KeyEventArgs;
            if (p != null) {
                // Enter inside a WDRichTextBox stays in the box as input unless the modifiers are
                // exactly Ctrl. So Ctrl+Enter still moves focus, but Ctrl+Shift+Enter does not.
                if (p.Source is WDRichTextBox && p.Key == Key.Return && p.KeyboardDevice.Modifiers != ModifierKeys.Control) {
                    return;
                }
            }
            // Any argument that is not a KeyEventArgs, and every other key, is passed to the base
            // focus handling.
            base.OnCommandMoveFocus(obj);
        }
    }
}
