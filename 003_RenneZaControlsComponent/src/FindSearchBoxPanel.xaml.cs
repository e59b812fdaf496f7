/*
 * Hosts a modal picker whose write-only properties just forward settings into Model, so the view
 * model holds all the state. On submit, once Model validation passes, it shows the parent's
 * loading indicator, awaits the optional ActionTask with Model.SelectedItem, and then closes
 * itself through the parent. If anything throws, the panel stays open and shows the exception
 * message as an error.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using RenneZa.Common.Extension;
using RenneZa.Common.Fragments;
using System.Runtime.CompilerServices;

namespace RenneZa.Controls.Component
{
    /// <summary>
    /// FindSearchBoxPanel.xaml 的交互逻辑
    /// </summary>
    public partial class FindSearchBoxPanel : FragmentModal
    {
        /// <summary>
        /// Callback that receives the selected item on submit. If it is left null, submitting only
        /// closes the panel.
        /// </summary>
        private Func<object, Task> actionTask;

        public Func<object, Task> ActionTask 
        {
            get => actionTask;
            set => actionTask = value;
        }

        public String ValuePath { set => Model.ValuePath = value; }

        public String DisplayPath { set => Model.DisplayPath = value; }

        public String SelectedValue { set => Model.SelectedValue = value; }

        public int MaxColumn { set => Model.MaxColumn = value; }

        public String ShowStyle { set => Model.ShowStyle = value; }

        public List<Object> Items { set => Model.Items = value; }


        [MethodImpl(MethodImplOptions.NoInlining)]
        public FindSearchBoxPanel(string name, string title="查找")
        {
            InitializeComponent();
            Model.Name = name;
            Model.Title = title;
            // The defaults are the "Name" and "Id" paths, 3 columns and the "Row" style. Setting
            // these properties after construction replaces them.
            DisplayPath = "Name";
            ValuePath = "Id";
            MaxColumn = 3;
            ShowStyle = "Row";
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override async void OnCommandSubmit(object obj)
        {
            if (Model.ValidateWithMessage())
            {
                try
                {
                    ParentFragment?.Loading?.Show();
                    if (ActionTask != null)
                    {
                        await ActionTask.Invoke(Model.SelectedItem);
                    }
                    ParentFragment?.FragmentClose(this);
                }
                catch (Exception exp)
                {
                    Model.Message = exp.GetMessage();
                    Model.MessageLevel = Common.Constant.IconType.Error;
                }
                finally
                {
                    // This runs after both success and failure, so the loading indicator shown
                    // above is always hidden again.
                    ParentFragment?.Loading?.Hide();
                }
            }
        }
    }
}
