/*
 * Shows a modal fragment with a data grid and a row of command buttons, both built at runtime. The
 * constructor gives the view model a reference to this view and turns on the reload option in
 * debug mode. PostParams passes query parameters to the view model's Init. BuildColumns and
 * BuildCommands clear the old grid columns and buttons, then rebuild them from a loader's field
 * list and a command list. Every button uses the view model's InterfaceCommand, so the command
 * code alone tells clicks apart.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using RenneZa.Common.Fragments;
using BribeFen.Utils;
using RenneZa.BribeFen.Fragments.TDataWork.Loader;

namespace RenneZa.BribeFen.Fragments
{
    public partial class TDataMgrFgm : FragmentModal
    {
        public TDataMgrFgmVM ViewModel { get { return Model; } }

        public TDataMgrFgm()
        {
            InitializeComponent();
            // Gives the view model a reference back to this view.
            Model.MgrFgm = this;

            if (BribeFenSystem.BRIBEFEN_DEBUG)
            {
                Model.IsShowReload = true;
            }
        }

        public void PostParams(object type)
        {
            // Null or any other argument type becomes an empty collection, so Init always gets a
            // non-null one.
            var nv = type as System.Collections.Specialized.NameValueCollection ?? new System.Collections.Specialized.NameValueCollection();
            Model.Init(nv);
        }

        public void BuildColumns(TRequestServiceLoader listLoader)
        {
            dgDataList.Columns.Clear();

            // Builds the first column in code as a checkbox bound to each row's IsSelected.
            var f = new FrameworkElementFactory(typeof(Grid));
            var cb = new FrameworkElementFactory(typeof(CheckBox));
            cb.SetBinding(CheckBox.IsCheckedProperty, new Binding("IsSelected"));
            cb.SetValue(VerticalAlignmentProperty, VerticalAlignment.Center);
            f.AppendChild(cb);

            var dt = new DataTemplate();
            dt.VisualTree = f;

            dgDataList.Columns.Add(new DataGridTemplateColumn() { Header = "", CellTemplate = dt });
            foreach (var field in listLoader.DataFields)
            {
                if (!field.IsHidden)
                {
                    // Hidden fields get no column; each visible field shows its Name as header and
                    // binds to its Code.
                    dgDataList.Columns.Add(new DataGridTextColumn() { Header = field.Name, Binding = new Binding(field.Code) });
                }
            }
        }

        public void BuildCommands(List<global::BribeFen.TDataWork.TDataCommand> commands)
        {
            ccCommandPanel.Children.Clear();
            if (commands == null || commands.Count == 0)
            {
                return;
            }

            foreach (var command in commands)
            {
                var bt = new RenneZa.Common.Controls.ImageButton();
                bt.Content = command.Name;
                bt.Command = Model.InterfaceCommand;
                bt.CommandParameter = command.Code;

                RenneZa.Common.Controls.ImageButtonType btnType;
                // An empty IconType, or one that is not an ImageButtonType member, falls back to
                // None.
                if (!string.IsNullOrEmpty(command.IconType) && Enum.TryParse(command.IconType, out btnType))
                {
                    bt.Type = btnType;
                }
                else
                {
                    bt.Type = Common.Controls.ImageButtonType.None;
                }

                if (!string.IsNullOrEmpty(command.ImagePath))
                {
                    bt.ImagePath = command.ImagePath;
                    // A size of zero or less defaults to 1024.
                    bt.ImagePathSize = command.ImagePathSize > 0 ? command.ImagePathSize : 1024;
                    if (command.ImagePadding > 0)
                    {
                        bt.ImagePadding = new Thickness(command.ImagePadding);
                    }
                }

                ccCommandPanel.Children.Add(bt);
            }
        }
    }
}
