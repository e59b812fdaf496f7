using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using EMRView;
using HC.View;

namespace RenneZa.Emr.View
{
    /// <summary>
    /// The record view control: a toolbar (save, print), the document's text and its elements.
    /// Double-clicking an element opens its popup (frmRecordPop); the element menu offers "编辑"
    /// to the view's menu handlers. The document itself is the engine view HCEmrView.
    /// The text shown is the document's; the user types into the input below it: "插入" puts the
    /// typed text into the document at the caret (after the element picked in the list, inside a
    /// picked group), "填写" gives the picked element the typed text as its value.
    /// </summary>
    public class WDEmrView : UserControl
    {
        private readonly TextBox _text = new TextBox { IsReadOnly = true, TextWrapping = TextWrapping.Wrap, VerticalScrollBarVisibility = ScrollBarVisibility.Auto };
        private readonly ListBox _elements = new ListBox { Width = 220, DisplayMemberPath = "Key" };
        private readonly TextBox _input = new TextBox { AcceptsReturn = true, TextWrapping = TextWrapping.Wrap, Height = 60, VerticalScrollBarVisibility = ScrollBarVisibility.Auto };

        public WDEmrView()
        {
            HCEmrView = new WDEmrBaseView();
            HCEmrView.OnChange += (s, e) => { if (!HCEmrView.IsUpdating) RefreshText(); };
            HCEmrView.OnUpdateView += (s, e) => RefreshText();
            HCEmrView.FocusRequested += (s, e) => _input.Focus();

            var save = new Button { Content = "保存" };
            save.Click += (s, e) => (DataContext as WDEmrViewVM)?.OnSave?.Invoke(DataContext, EventArgs.Empty);
            var print = new Button { Content = "打印" };
            print.SetBinding(Button.CommandProperty, new Binding(nameof(WDEmrViewVM.PrintCommand)));
            var toolBar = new ToolBar();
            toolBar.Items.Add(save);
            toolBar.Items.Add(print);
            toolBar.SetBinding(VisibilityProperty, new Binding(nameof(WDEmrViewVM.ShowToolBar)) { Converter = new BooleanToVisibilityConverter() });

            _elements.SelectionChanged += (s, e) =>
            {
                if (_elements.SelectedItem is KeyValuePair<string, HCCustomItem> kv)
                {
                    HCEmrView.SetCaretAfter(kv.Value);
                }
            };
            _elements.MouseDoubleClick += (s, e) =>
            {
                if (_elements.SelectedItem is KeyValuePair<string, HCCustomItem> kv && kv.Value is DeItem de && DataContext is WDEmrViewVM vm
                    && new frmRecordPop(vm).PopupDeItem(de))
                {
                    RefreshText();
                }
            };
            var edit = new MenuItem { Header = "编辑" };
            edit.Click += (s, e) => { HCEmrView.InvokeMenu(WDEmrViewMenuKey.Edit); RefreshText(); };
            _elements.ContextMenu = new ContextMenu();
            _elements.ContextMenu.Items.Add(edit);

            var insert = new Button { Content = "插入" };
            insert.Click += (s, e) =>
            {
                if (HCEmrView.InsertText(_input.Text))
                {
                    _input.Clear();
                }
            };
            var fill = new Button { Content = "填写" };
            fill.Click += (s, e) =>
            {
                if (_elements.SelectedItem is KeyValuePair<string, HCCustomItem> kv && kv.Value is DeItem de && DataContext is WDEmrViewVM vm)
                {
                    bool cancel = HCEmrView.ReadOnly || (de.OwnerData?.ReadOnly ?? false);
                    new frmRecordPop(vm).OnSetActiveItemText(de, _input.Text, ref cancel);
                    RefreshText();
                }
            };
            var inputBar = new DockPanel();
            DockPanel.SetDock(inputBar, Dock.Bottom);
            var inputButtons = new StackPanel();
            DockPanel.SetDock(inputButtons, Dock.Right);
            inputButtons.Children.Add(insert);
            inputButtons.Children.Add(fill);
            inputBar.Children.Add(inputButtons);
            inputBar.Children.Add(_input);

            var panel = new DockPanel();
            DockPanel.SetDock(toolBar, Dock.Top);
            DockPanel.SetDock(_elements, Dock.Right);
            panel.Children.Add(toolBar);
            panel.Children.Add(inputBar);
            panel.Children.Add(_elements);
            panel.Children.Add(_text);
            Content = panel;
        }

        /// <summary>The engine view holding the document.</summary>
        public WDEmrBaseView HCEmrView { get; }

        /// <summary>
        /// Inserts a macro group at the caret: id in DeProp.Index, name in DeProp.Name, code in
        /// DeProp.Code, showing the title (or the name).
        /// </summary>
        public DeGroup InsertMacroGroup(long id, string name, string code, string title = null)
        {
            var props = new Dictionary<string, string>
            {
                [DeProp.Index] = id.ToString(),
                [DeProp.Name] = name,
                [DeProp.Code] = code,
            };
            var group = HCEmrView.InsertDeGroup(props, title ?? name);
            // What is inserted next goes after the macro group.
            if (group != null)
            {
                group.OwnerData.CaretItemNo = group.OwnerData.GetDomainEnd(group.OwnerData.Items.IndexOf(group)) + 1;
            }
            return group;
        }

        /// <summary>Puts the list's rows (cells separated by tabs) inside the group.</summary>
        public void InsertMacroList(DwListData list, DeGroup group)
        {
            var data = group?.OwnerData as HCRichData;
            int beginNo = data?.Items.IndexOf(group) ?? -1;
            if (beginNo < 0)
            {
                return;
            }
            data.SetDomainText(beginNo, string.Join("\r\n", list.Select(row => string.Join("\t", row))));
        }

        private void RefreshText()
        {
            _text.Text = HCEmrView.SaveToText();
            var elements = new List<KeyValuePair<string, HCCustomItem>>();
            var traverse = new WDItemTraverse
            {
                Areas = new HashSet<SectionArea> { SectionArea.saHeader, SectionArea.saPage, SectionArea.saFooter },
                Process = (HCCustomData data, int itemNo, int tags, Stack<HCDomainNode> stack, ref bool stop) =>
                {
                    var item = data.Items[itemNo];
                    if (item is DeItem de)
                    {
                        elements.Add(new KeyValuePair<string, HCCustomItem>(de[DeProp.Name] + "：" + de.Text, de));
                    }
                    else if (item is DeGroup group && group.MarkType == MarkType.cmtBeg)
                    {
                        elements.Add(new KeyValuePair<string, HCCustomItem>("[组] " + group[DeProp.Name], group));
                    }
                    else if (item is DeTable table)
                    {
                        elements.Add(new KeyValuePair<string, HCCustomItem>("[表格] " + table[DeProp.Name], table));
                    }
                }
            };
            HCEmrView.TraverseItem(traverse);
            _elements.ItemsSource = elements;
        }
    }
}
