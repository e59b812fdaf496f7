/*
 * Collects a single date in a modal panel and hands it to the caller on submit. Its setters
 * forward values into Model, and the constructor seeds the title, name and starting value. On
 * submit the value passes validation, then the optional async Task, then ActionSubmited, and
 * finally the parent fragment closes the panel.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using RenneZa.Common.Fragments;
using RenneZa.Common.Extension;
using RenneZa.Common.Constant;
using RenneZa.Common.Command;
using System.Runtime.CompilerServices;

namespace RenneZa.Controls.Component
{
    /// <summary>
    /// DatePickerPanel.xaml 的交互逻辑
    /// </summary>
    public partial class DatePickerPanel : FragmentModal
    {

        public bool AllowNull
        {
            set
            {
                Model.AllowNull = value;
            }
        }

        public DateTime Date
        {
            set
            {
                Model.Date = value;
            }
        }

        public DateTime DateStart
        {
            set
            {
                Model.DateStart = value;
            }
        }

        public DateTime DateEnd
        {
            set
            {
                Model.DateEnd = value;
            }
        }

        public Dock NameDock
        {
            set
            {
                Model.NameDock = value;
            }
        }

        public Func<DateTime?, Task> Task { get; set; }

        public Action<DateTime?> ActionSubmited { get; set; }


        /// <summary>
        /// Holds its own copy so the getter returns the last value set here without reading Model.
        /// </summary>
        private bool showLongTime = false;
        public bool IsShowLongTime
        {
            get { return showLongTime; }
            set { showLongTime = value; Model.IsShowLongTime = value; }
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        public DatePickerPanel(string name,string title = "输入", DateTime? date = null)
        {
            InitializeComponent();
            // A null date starts the picker at the current time; note this seeds LongDate, while
            // submit reads Date.
            this.Model.LongDate = date == null ? DateTime.Now : (DateTime)date;
            this.Model.Name = name;
            this.Model.Title = title;

            // Discards any validation state left by the assignments above, so the panel opens
            // without an error showing.
            this.Model.ClearError();
        }

        /// <summary>
        /// 提交回调
        /// </summary>
        protected async override void OnCommandSubmit(object obj)
        {
            // Nothing runs and the panel stays open when validation fails.
            if (this.Model.ValidateWithMessage())
            {
                try
                {
                    DateTime? dateTime = this.Model.Date;
                    if (this.Task != null)
                    {
                        // Awaited before ActionSubmited, so the callback only sees values the task
                        // accepted without throwing.
                        await this.Task(dateTime);
                    }

                    ActionSubmited?.Invoke(dateTime);

                    this.ParentFragment?.FragmentClose(this);
                }
                catch (Exception ex)
                {
                    // Any failure from the task, the callback or closing is shown in the panel,
                    // and the panel is left open so the user can retry.
                    this.Model.Message = ex.GetMessage();
                    this.Model.MessageLevel = IconType.Error;
                }
            }
        }
    }
}
