/*
 * Backs a form for maintaining document templates, with a tree of template types and a grid of
 * templates. Toolbar handlers check the selected type or template against the current hospital
 * code and fixed system root ids. If the check passes, they push an edit fragment onto the
 * fragment stack with a submit callback that calls the model's add or edit methods. Grid rows that
 * pass a check can be dragged onto tree items, which calls MoveTemplate. PostParams must run
 * first, because it sets the model's parent module, module id and fragment before the first
 * LoadData.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using RenneZa.Common.Fragments;
using RenneZa.DocView.Common;

namespace RenneZa.DocView.Fragments
{
    /// <summary>
    /// 文书模板维护
    /// </summary>
    public partial class DocTemplateFragment : FragmentModal
    {
        /// <summary>
        /// PostParams copies this id into the model's ModuleId before data is loaded.
        /// </summary>
        public static int MODULE_ID = 903003;

        /// <summary>
        /// Holds the adorner shown during the current drag, so it can be removed once DoDragDrop
        /// returns.
        /// </summary>
        private DraggableAdorner myAdornment;

        public DocTemplateFragment()
        {
            InitializeComponent();
            // Drags start from mouse movement over the grid, not from a button press, so a drag
            // begins only when the pointer moves with the left button held down.
            this.dgTemplateList.MouseMove += DgTemplateList_MouseMove;

            //绑定拖放事件
            this.BLTree.AllowDrop = true;
        }

        private void TreeViewItem_DragOver(object sender, DragEventArgs e)
        {
            // Only marks the event handled; the allowed effect is not changed here.
            e.Handled = true;
        }

        private void TreeViewItem_Drop(object sender, DragEventArgs e)
        {
            TreeViewItem to = sender as TreeViewItem;
            if (to != null)
            {
                //拖放结束时恢复原始背景颜色
                to.Background = Brushes.White;

                // Reads the template placed under the same key by DgTemplateList_MouseMove; the
                // result is null when the drag carries no such data.
                dynamic bltmpl = e.Data.GetData(Constant.GRID_DRAG_KEY);
                BingLiTemplateType node = to.DataContext as BingLiTemplateType;
                // Dropping a template onto the type whose Id equals the template's Pid does
                // nothing, so a drop onto its current parent sends no move to the model.
                if (bltmpl != null && !node.Id.Equals(bltmpl.Pid))
                {
                    this.Model.MoveTemplate(bltmpl, node);
                }
                e.Handled = true;
            }
        }

        private void TreeViewItem_DragEnter(object sender, DragEventArgs e)
        {
            TreeViewItem to = sender as TreeViewItem;
            if (to != null)
            {
                //拖动经过时改变背景颜色
                to.Background = Brushes.Coral;
                // Expands a collapsed node when a drag enters it, so its children can become drop
                // targets without releasing the drag.
                BingLiTemplateType node = to.DataContext as BingLiTemplateType;
                if (!node.IsExpanded)
                {
                    node.IsExpanded = true;
                }
                e.Handled = true;
            }
        }

        private void TreeViewItem_DragLeave(object sender, DragEventArgs e)
        {
            TreeViewItem to = sender as TreeViewItem;
            if (to != null)
            {
                //拖动离开时恢复背景颜色
                to.Background = Brushes.White;
                e.Handled = true;
            }
        }

        private void TreeViewItem_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            // The right click may land on a text block or border inside the item, so this walks up
            // to the enclosing TreeViewItem; clicks outside any item give null and are ignored.
            TreeViewItem tvi = VisualUpwardSearch<TreeViewItem>(e.OriginalSource as DependencyObject) as TreeViewItem;
            if (tvi != null)
            {
                // Focuses the item and selects its type so the right-clicked node becomes the
                // model's selected type; Handled stops further processing of the click.
                tvi.Focus();
                e.Handled = true;
                this.Model.SelectType((BingLiTemplateType)tvi.DataContext, false);
            }
        }

        static DependencyObject VisualUpwardSearch<T>(DependencyObject source)
        {
            // Compares exact runtime types, so a type derived from T is skipped and the search
            // continues upward until it reaches the visual root and returns null.
            while (source != null && source.GetType() != typeof(T))
                source = VisualTreeHelper.GetParent(source);

            return source;
        }

        private void BtnAddType_Click(object sender, RoutedEventArgs e)
        {
            if (this.Model.SelectedType == null)
            {
                Model.ShowErrorMsg("请选择父节点!", RenneZa.Common.Constant.IconType.Warning);
                return;
            }
            long pid = this.Model.SelectedType.Id;
            // Permission rule: root -1 is allowed only when the hospital code equals the fixed
            // code; roots -2, -3 and -4 are always allowed; any other node is allowed only if its
            // HospCode matches the current hospital. For example, pid -3 passes whatever its
            // HospCode is.
            bool isSys = pid == -1 && "MELVARIO".Equals(DocSysParam.HospitalCode);
            List<long> sysRoots = new List<long>() {-2, -3, -4 };
            if (!(isSys || sysRoots.Contains(pid) || DocSysParam.HospitalCode.Equals(this.Model.SelectedType.HospCode)))
            {
                Model.ShowErrorMsg("禁止操作系统节点!", RenneZa.Common.Constant.IconType.Error);
                return;
            }
            EditDocTypeFragment page = new EditDocTypeFragment();
            page.Model.ParentName = this.Model.SelectedType.Name;
            page.Model.Title = "增加随文单-文书";
            this.FragmentStackPush(new FragmentHolder(page, false));
            // The callback reads Model.SelectedType when the submit happens, not when the page
            // opened, so the new type goes under whatever is selected at that moment.
            page.ActionSubmited = (model) =>
            {
                this.Model.AddType(this.Model.SelectedType, model);
            };
        }

        private void BtnAddTemplate_Click(object sender, RoutedEventArgs e)
        {
            if (this.Model.SelectedType == null)
            {
                Model.ShowErrorMsg("请选择父节点!", RenneZa.Common.Constant.IconType.Warning);
                return;
            }

            long pid = this.Model.SelectedType.Id;
            bool isSys = pid == -1 && "MELVARIO".Equals(DocSysParam.HospitalCode);
            List<long> sysRoots = new List<long>() { -2, -3, -4 };
            if (!(isSys || sysRoots.Contains(pid) || DocSysParam.HospitalCode.Equals(this.Model.SelectedType.HospCode)))
            {
                Model.ShowErrorMsg("禁止操作系统节点!", RenneZa.Common.Constant.IconType.Error);
                return;
            }

            EditDocInfoFragment page = new EditDocInfoFragment(this.Model.ParentModule);
            page.Model.TypeName = this.Model.SelectedType.Name;
            page.Model.LoadData();
            page.Model.Title = "增加随文单-文档";
            page.ActionSubmited = (model) =>
            {
                // Passes null content, so the new template starts empty, unlike the save-as path,
                // which copies existing content.
                Model.AddTemplate(model, null);
            };
            this.FragmentStackPush(new FragmentHolder(page, false));
        }

        private async void BtnEditTemplate_Click(object sender, RoutedEventArgs e)
        {
            if (this.Model.SelectedTemplate == null && this.Model.SelectedType == null)
            {
                Model.ShowErrorMsg("请选选中节点!", RenneZa.Common.Constant.IconType.Warning);
                return;
            }

            bool isType = false;
            long id = -1;
            string pid = null, name = null, pName = null;

            bool isRefresh = false;
            // A selected template takes precedence over a selected type, so editing a type
            // requires that no template is selected.
            if (this.Model.SelectedTemplate != null)
            {
                isType = this.Model.SelectedTemplate.IsType;
                id = this.Model.SelectedTemplate.Id;
                pid = this.Model.SelectedTemplate.Pid.ToString();
                name = this.Model.SelectedTemplate.Name;
                // The parent name shown is the selected type's name, the node the template belongs
                // to.
                pName = this.Model.SelectedType.Name;
                if (!DocSysParam.HospitalCode.Equals(this.Model.SelectedTemplate.HospCode))
                {
                    Model.ShowErrorMsg("禁止操作系统文档模板!", RenneZa.Common.Constant.IconType.Error);
                    return;
                }
            }
            else
            {
                isType = true;
                // Only type edits started from the tree reload all data afterwards, so the renamed
                // node shows up in the tree.
                isRefresh = true;
                id = this.Model.SelectedType.Id;
                pid = this.Model.SelectedType.Pid.ToString();
                name = this.Model.SelectedType.Name;
                pName = this.Model.SelectedType.Parent?.Name;
                // Unlike the add handlers, this list includes -1, so none of the four system roots
                // can be edited, whatever the hospital code.
                List<long> sysRoots = new List<long>() { -1, -2, -3, -4 };
                if (sysRoots.Contains(this.Model.SelectedType.Id))
                {
                    Model.ShowErrorMsg("禁止操作系统节点!", RenneZa.Common.Constant.IconType.Error);
                    return;
                }
                if (!DocSysParam.HospitalCode.Equals(this.Model.SelectedType.HospCode))
                {
                    Model.ShowErrorMsg("禁止操作系统文档模板!", RenneZa.Common.Constant.IconType.Error);
                    return;
                }
            }

            if (isType)
            {
                // Loads the stored record by id; if it is null, the method returns without a
                // message.
                var type = await this.Model.Api().DictDocTmplApi.Get(id);
                if (type == null) { return; }
                EditDocTypeFragment page = new EditDocTypeFragment();
                page.Model.ParentName = pName;
                page.Model.Title = "编辑随文单-文书";
                page.Model.Name = type.Name;
                page.Model.Remark = type.Remark;
                this.FragmentStackPush(new FragmentHolder(page, false));
                page.ActionSubmited = async (model) =>
                {
                    Model.EditType(type, model);
                    if (isRefresh)
                    {
                        await this.Model.LoadData();
                    }
                };
            }
            else
            {
                // The template is dynamic, so each field below is cast to the page model's type at
                // run time.
                dynamic template = await this.Model.LoadTemplate(id);
                if (template != null)
                {
                    EditDocInfoFragment page = new EditDocInfoFragment(this.Model.ParentModule);
                    page.Model.TypeName = pName;
                    page.Model.Name = template.Name;
                    page.Model.CreatorType = (UseType)template.CreatorType;
                    page.Model.PatientSex = (UseSex)template.PatientSex;
                    page.Model.StandardTypeId = (long)template.StandardTypeId;
                    page.Model.Remark = template.Remark;
                    // The stored flag is numeric; only the value 1 maps to true.
                    page.Model.IsUseDefaultPaper = template.IsUseDefaultPaper == 1;
                    page.Model.PaperCode = template.PaperCode;
                    page.Model.PaperOrientation = (PaperOrientation)template.PaperOrientation;
                    page.Model.Left = (int)template.Left;
                    page.Model.Right = (int)template.Right;
                    page.Model.Top = (int)template.Top;
                    page.Model.Bottom = (int)template.Bottom;
                    page.Model.HeaderId = template.HeaderId;
                    page.Model.FooterId = template.FooterId;
                    page.Model.HeaderMargin = (int)template.HeaderMargin;
                    page.Model.FooterMargin = (int)template.FooterMargin;
                    page.Model.LoadData();
                    page.Model.Title = "编辑随文单-文档";
                    page.ActionSubmited = (model) =>
                    {
                        Model.EditTemplate(template, model);

                    };
                    this.FragmentStackPush(new FragmentHolder(page, false));
                }
            }
        }

        private void BtnDeleteTemplate_Click(object sender, RoutedEventArgs e)
        {
            // Deletion is handled entirely by the model, which receives the original sender and
            // event arguments.
            this.Model.DeleteTemplate_Clicked(sender, e);
        }

        private void BLTree_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            // SelectedItem may be null, for example after the tree's items are replaced, and the
            // null is passed straight to SelectType.
            BingLiTemplateType b = (BingLiTemplateType)this.BLTree.SelectedItem;
            this.Model.SelectType(b, false);
        }

        internal void Open(Fragment fragment)
        {
            // A null fragment is ignored, so nothing is switched.
            if (fragment != null)
            {
                Switcher.FragmentSwitch(fragment);
            }
        }

        private async void btnSaveAsTemplate_Click(object sender, RoutedEventArgs e)
        {
            if (this.Model.SelectedType == null)
            {
                Model.ShowErrorMsg("请选择父节点!", RenneZa.Common.Constant.IconType.Warning);
                return;
            }
            // The guard blocks when no template is selected or when IsType equals the string
            // "False".
            if (this.Model.SelectedTemplate == null || "False".Equals(this.Model.SelectedTemplate.IsType))
            {
                Model.ShowErrorMsg("请选择模板!", RenneZa.Common.Constant.IconType.Warning);
                return;
            }
            // The id is captured before any await, so the submit callback copies content from this
            // template even if the selection changes while the dialog is open.
            string templateId = this.Model.SelectedTemplate.Id.ToString();
            dynamic template = await this.Model.LoadTemplate(this.Model.SelectedTemplate.Id);
            if (template != null)
            {
                long selectedTypeId = this.Model.SelectedType.Id;
                bool isSys = selectedTypeId == -1 && "MELVARIO".Equals(DocSysParam.HospitalCode);
                List<long> sysRoots = new List<long>() { -2, -3, -4 };
                // The permission check applies to the target type, the selected tree node, and
                // runs only after the source template has loaded.
                if (!(isSys || sysRoots.Contains(selectedTypeId) || DocSysParam.HospitalCode.Equals(this.Model.SelectedType.HospCode)))
                {
                    Model.ShowErrorMsg("禁止操作系统节点!", RenneZa.Common.Constant.IconType.Error);
                    return;
                }
                EditDocInfoFragment page = new EditDocInfoFragment(this.Model.ParentModule);
                page.Model.TypeName = this.Model.SelectedType.Name;
                page.Model.Name = template.Name;
                page.Model.CreatorType = (UseType)template.CreatorType;
                page.Model.PatientSex = (UseSex)template.PatientSex;
                page.Model.StandardTypeId = (long)template.StandardTypeId;
                page.Model.Remark = template.Remark;
                page.Model.IsUseDefaultPaper = template.IsUseDefaultPaper == 1;
                page.Model.PaperCode = template.PaperCode;
                page.Model.PaperOrientation = (PaperOrientation)template.PaperOrientation;
                page.Model.Left = (int)template.Left;
                page.Model.Right = (int)template.Right;
                page.Model.Top = (int)template.Top;
                page.Model.Bottom = (int)template.Bottom;
                page.Model.HeaderId = template.HeaderId;
                page.Model.FooterId = template.FooterId;
                page.Model.HeaderMargin = (int)template.HeaderMargin;
                page.Model.FooterMargin = (int)template.FooterMargin;
                page.Model.LoadData();
                page.Model.Title = "保存当前模板信息到目标目录";
                page.ActionSubmited = async (model) =>
                {
                    // The content is fetched only on submit and attached to the new template, so
                    // the copy keeps the source's body while taking metadata from the form.
                    var ret = await this.Model.Api().DictDocTmplContentApi.Get(templateId);
                    Model.AddTemplate(model, ret.Content);
                };
                this.FragmentStackPush(new FragmentHolder(page, false));
            }
        }

        public async void PostParams(object type)
        {
            // A non-collection argument becomes an empty collection, so lookups below read from it
            // rather than from the argument.
            NameValueCollection col = type as NameValueCollection ?? new NameValueCollection();
            this.Model.ParentModule = col[RenneZa.Common.Constant.ConstantStr.PARAM_STR_FARGMENT_RETURN].ToString();
            this.Model.ModuleId = MODULE_ID;
            this.Model.Fragment = this;
            // LoadData runs only after ParentModule, ModuleId and Fragment are set, so the load
            // sees this fragment's context.
            await this.Model.LoadData();
        }

        /// <summary>
        /// 按下鼠标开始拖拽模板
        /// </summary>
        private void DgTemplateList_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                if (this.dgTemplateList.SelectedIndex > -1)
                {
                    // The row is taken from the selected index rather than the point under the
                    // mouse, so the drag always carries the selected row.
                    DataGridRow row = RenneZa.Controls.Excel.DataGridPlus.GetRow(this.dgTemplateList, this.dgTemplateList.SelectedIndex);
                    
                    // 拿到row对应的模板数据
                    dynamic template = row.DataContext;

                    // 如果模板是文档,不进行拖拽保存操作
                    if ("False".Equals(template.IsType))
                    {
                        // Rows whose IsType equals the string "False" start no drag.
                        return;
                    }

                    // 放置一个包含数据和数据对应模板对象的对象
                    DataObject dragData = new DataObject(Constant.GRID_DRAG_KEY, template);

                    // 添加拖拽时显示的装饰层
                    var adornerLayer = AdornerLayer.GetAdornerLayer(this);
                    // The adorner draws the dragged row on this fragment's adorner layer while the
                    // drag is in progress.
                    myAdornment = new DraggableAdorner(row);
                    adornerLayer.Add(myAdornment);
                    // DoDragDrop blocks until the drop finishes or is cancelled, so the Remove on
                    // the next line runs only after the drag has ended.
                    DragDrop.DoDragDrop(this, dragData, DragDropEffects.Copy);
                    //拖拽结束后移除装饰层
                    adornerLayer.Remove(myAdornment);
                }
            }
        }
    }
}
