/*
 * Collects one line of text in a modal panel and returns it through callbacks. TextInputViewModel
 * stores the name, text and label dock, and checks the text each time it is set. TextInputPanel
 * forwards its setters into Model and seeds it in the constructor. On submit it validates, awaits
 * the optional Task, invokes ActionSubmited and then asks the parent fragment to close it.
 */
using System;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using RenneZa.Common.Fragments;
using RenneZa.Common.Extension;
using RenneZa.Common.Constant;
using RenneZa.Common.Command;
using System.Runtime.CompilerServices;
using RenneZa.Common.Model;

namespace RenneZa.Controls.Component
{
    /// <summary>
    ///  ViewModel
    /// </summary>
    public class TextInputViewModel : ModalViewModel
    {
        public string Name
        {
            // An unset name reads as an empty string rather than null.
            get { return this.GetString("Name") ?? string.Empty; }
            set { this.SetString(value, "Name"); }
        }

        [Validate]
        public string Text
        {
            get { return this.GetString("Text"); }
            set
            {
                this.SetString(value, "Text");
                // The emptiness rule uses AllowNull as it stands when Text is set, so changing
                // AllowNull later does not re-check the current text until Text is assigned again.
                this.Validate(this.AllowNull || !string.IsNullOrWhiteSpace(value), "文本不能为空！", "Text");
            }
        }

        public Dock NameDock
        {
            // Stored as an int, and reads as Dock.Left until it is set.
            get { return (Dock)this.GetInt((int)Dock.Left, "NameDock"); }
            set { this.SetInt((int)value, "NameDock"); }
        }


        /// <summary>
        /// A plain field with no change notification; it only affects the next Text validation.
        /// </summary>
        private bool allowNull = false;
        /// <summary>
        /// 是否允许为空
        /// </summary>
        public bool AllowNull
        {
            get { return this.allowNull; }
            set { this.allowNull = value; }
        }
    }

    /// <summary>
    /// TextInputPanel.xaml 的交互逻辑
    /// </summary>
    public partial class TextInputPanel : FragmentModal
    {

        public bool AllowNull
        {
            set
            {
                Model.AllowNull = value;
            }
        }

        public string Text
        {
            set
            {
                Model.Text = value;
            }
        }

        public Dock NameDock
        {
            set
            {
                Model.NameDock = value;
            }
        }

        public Func<string, Task> Task { get; set; }

        public Action<string> ActionSubmited { get; set; }

        /// <summary>
        /// 构造函数
        /// </summary>
        public TextInputPanel(string name, string title = "输入", string value = "")
        {
            InitializeComponent();
            this.Model.Name = name;
            this.Model.Title = title;
            // With the default empty value and AllowNull still false, this assignment records the
            // "text cannot be empty" error.
            this.Model.Text = value;

            // Clears that error so the panel does not open already showing it.
            this.Model.ClearError();
        }

        /// <summary>
        /// 提交回调
        /// </summary>
        protected async override void OnCommandSubmit(object obj)
        {
            if (this.Model.ValidateWithMessage())
            {
                try
                {
                    var str = this.Model.Text;
                    if (this.Task != null)
                    {
                        // A throwing task skips the callback and the close, and its message lands
                        // in the catch below.
                        await this.Task(str);
                    }

                    ActionSubmited?.Invoke(str);

                    this.ParentFragment?.FragmentClose(this);
                }
                catch (Exception ex)
                {
                    // The panel stays open with the error message so the user can correct the text
                    // and submit again.
                    this.Model.Message = ex.GetMessage();
                    this.Model.MessageLevel = IconType.Error;
                }
            }
        }
    }
}
