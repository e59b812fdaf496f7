using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.His.Models.Model;

namespace RenneZa.His.YaoFang.Fragments
{
    /// <summary>
    /// 养护档案编辑: edits a copy of the first selected record; submit hands the copy to
    /// ActionSubmited (which applies it to every selected record) and closes the page.
    /// </summary>
    public class MaintainEditFragment : FragmentModal
    {
        public MaintainEditFragment()
        {
            Model = new MaintainEditViewModel();
            DataContext = Model;
            var form = new Grid { Margin = new Thickness(12) };
            form.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            form.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(240) });
            AddRow(form, "完整性", new TextBox(), TextBox.TextProperty, "MaintainRecord.Completeness");
            AddRow(form, "清晰度", new TextBox(), TextBox.TextProperty, "MaintainRecord.Definition");
            AddRow(form, "破损程度", new TextBox(), TextBox.TextProperty, "MaintainRecord.DamageDegree");
            AddRow(form, "包装颜色", new TextBox(), TextBox.TextProperty, "MaintainRecord.PackageColor");
            AddRow(form, "养护措施", new TextBox(), TextBox.TextProperty, "MaintainRecord.Measures");
            AddRow(form, "养护日期", new DatePicker(), DatePicker.SelectedDateProperty, "MaintainRecord.MaintainDate");
            Content = ModalLayout.Build(form);
        }

        public MaintainEditViewModel Model { get; }

        internal static void AddRow(Grid form, string label, FrameworkElement editor, DependencyProperty property, string path)
        {
            form.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            var text = new TextBlock { Text = label, Margin = new Thickness(4), VerticalAlignment = VerticalAlignment.Center };
            editor.Margin = new Thickness(4);
            editor.SetBinding(property, new Binding(path) { Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged });
            Grid.SetRow(text, form.RowDefinitions.Count - 1);
            Grid.SetRow(editor, form.RowDefinitions.Count - 1);
            Grid.SetColumn(editor, 1);
            form.Children.Add(text);
            form.Children.Add(editor);
        }

        protected override async void OnCommandSubmit(object obj)
        {
            try
            {
                if (Model.ActionSubmited != null) await Model.ActionSubmited(Model.MaintainRecord);
                Close();
            }
            catch (Exception e)
            {
                Model.Message = e.Message;
                Model.MessageLevel = IconType.Error;
            }
        }
    }

    public class MaintainEditViewModel : ModalViewModel
    {
        /// <summary>
        /// The record being edited: a copy of the editable fields of the record given, so a
        /// cancelled edit leaves the list as it was.
        /// </summary>
        public MaintainRecord MaintainRecord
        {
            get { return (MaintainRecord)GetValue(nameof(MaintainRecord)); }
            set
            {
                SetValue(value == null ? null : new MaintainRecord
                {
                    Id = value.Id, Name = value.Name, Completeness = value.Completeness, Definition = value.Definition,
                    DamageDegree = value.DamageDegree, PackageColor = value.PackageColor, Measures = value.Measures,
                    MaintainDate = value.MaintainDate
                }, nameof(MaintainRecord));
            }
        }

        public Func<MaintainRecord, Task> ActionSubmited { get; set; }
    }

    /// <summary>
    /// Title on top, the form, the message line and the submit/cancel buttons, bound to a
    /// ModalViewModel.
    /// </summary>
    internal static class ModalLayout
    {
        internal static UIElement Build(UIElement form)
        {
            var title = new TextBlock { Margin = new Thickness(8), FontSize = 14 };
            title.SetBinding(TextBlock.TextProperty, new Binding("Title"));
            DockPanel.SetDock(title, Dock.Top);
            var message = new TextBlock { Margin = new Thickness(8, 0, 8, 0), TextWrapping = TextWrapping.Wrap };
            message.SetBinding(TextBlock.TextProperty, new Binding("Message"));
            DockPanel.SetDock(message, Dock.Bottom);
            var buttons = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right, Margin = new Thickness(8) };
            var ok = new Button { Content = "确定", Width = 80, Margin = new Thickness(4, 0, 4, 0) };
            ok.SetBinding(Button.CommandProperty, new Binding("CommandSubmit"));
            var cancel = new Button { Content = "取消", Width = 80, Margin = new Thickness(4, 0, 4, 0) };
            cancel.SetBinding(Button.CommandProperty, new Binding("CommandCancel"));
            buttons.Children.Add(ok);
            buttons.Children.Add(cancel);
            DockPanel.SetDock(buttons, Dock.Bottom);
            var root = new DockPanel();
            root.Children.Add(title);
            root.Children.Add(buttons);
            root.Children.Add(message);
            root.Children.Add(form);
            return root;
        }
    }
}
