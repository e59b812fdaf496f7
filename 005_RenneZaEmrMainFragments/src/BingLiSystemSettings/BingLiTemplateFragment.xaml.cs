/*
 * Runs the case template settings screen: a category tree (BLTree) and a template grid
 * (dgTemplateList). Selecting or right-clicking a tree node passes its category to
 * Model.SelectType. The add, edit and save-as buttons then read Model.SelectedType and
 * Model.SelectedTemplate, check hospital ownership and push an EditBLTypeFragment or
 * EditBLFragment onto the fragment stack. Each dialog returns its result to the Model through an
 * ActionSubmited callback. Dragging a grid row onto a tree node hands the row and the target
 * category to Model.Edit.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using RenneZa.Controls;
using RenneZa.Controls.Excel;
using RenneZa.Emr.Main.Fragments;
using RenneZa.Common;
using RenneZa.Common.Fragments;
using RenneZa.Common.Model;
using RenneZa.Common.Constant;
using RenneZa.Emr.Models;
using RenneZa.Emr.Models.Db;
using RenneZa.BribeFen;
using RenneZa.Common.Controls;
using RenneZa.His.Common;
using RenneZa.His.Common.Fragments.Report;
using RenneZa.Api.V2.Emr;
using RenneZa.Api.V2.Emr.Api;
using RenneZa.Api.V2.Emr.Api.Auto;

namespace RenneZa.Emr.Main.Fragments.BingLiSystemSettings
{
    /// <summary>
    /// BingLiTemplateFragment.xaml 的交互逻辑
    /// </summary>
    public partial class BingLiTemplateFragment : FragmentModal
    {
        /// <summary>
        /// Module identifier that the constructor copies into Model.ModuleId. It is a public
        /// static, so changing it affects every instance created afterwards.
        /// </summary>
        public static int MODULE_ID = 903003;
        /// <summary>
        /// Adorner that shows the dragged row. dataGrid_MouseMove creates a new one for each drag
        /// and removes it from the adorner layer once DoDragDrop returns.
        /// </summary>
        DraggableAdorner myAdornment = null;
        public BingLiTemplateFragment()
        {
            InitializeComponent();
            Model.ModuleId = MODULE_ID;
            Model.Fragment = this;
            // LoadBLT is started without being awaited, so the constructor returns before the tree
            // data has loaded.
            _ = Model.LoadBLT();
            // The grid's MouseMove starts a drag, and tree nodes can receive the drop because
            // AllowDrop is enabled on BLTree below.
            dgTemplateList.MouseMove += new MouseEventHandler(dataGrid_MouseMove);
            BLTree.AllowDrop = true;
        }
        #region 拖拽

        /// <summary>
        /// Marking DragOver as handled stops it from routing further up the tree; the drag effect
        /// chosen by the source is left unchanged.
        /// </summary>
        void TreeViewItem_DragOver(object sender, DragEventArgs e)
        {
            e.Handled = true;
        }

        void TreeViewItem_Drop(object sender, DragEventArgs e)
        {
            if (sender is TreeViewItem)
            {
                TreeViewItem tvi = sender as TreeViewItem;
                tvi.Background = Brushes.White;
                // The payload is looked up under the same format key that dataGrid_MouseMove uses;
                // data dragged under any other key yields null and nothing is edited.
                dynamic obj = e.Data.GetData("BingLiTemplateModel");
                var type = tvi.DataContext as BingLiTemplateType;
                // A drop onto the category the row already belongs to (its Pid equals the node Id)
                // is ignored, so only a real change of category reaches Model.Edit.
                if (obj != null && !type.Id.Equals(obj.Pid))
                {
                    // Edit is not awaited, so the drop handler returns before the change is
                    // committed.
                    _ = Model.Edit(type, obj);
                }
                e.Handled = true;
            }
        }

        void TreeViewItem_DragEnter(object sender, DragEventArgs e)
        {
            if (sender is TreeViewItem)
            {
                TreeViewItem tvi = sender as TreeViewItem;
                // The node is highlighted and expanded while the pointer is over it, so its child
                // categories become reachable as targets during the same drag. DragLeave and Drop
                // restore the white background.
                tvi.Background = Brushes.Coral;
                BingLiTemplateType tp = tvi.DataContext as BingLiTemplateType;
                if(!tp.IsExpanded)
                {
                    tp.IsExpanded = true;
                }
                e.Handled = true;
            }
        }

        void TreeViewItem_DragLeave(object sender, DragEventArgs e)
        {
            if (sender is TreeViewItem)
            {
                TreeViewItem tvi = sender as TreeViewItem;
                tvi.Background = Brushes.White;
                e.Handled = true;
            }
        }
        #endregion

        #region 获得节点、选中节点
        private void TreeViewItem_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            // A right-click usually lands on the text or icon inside a node, so the search walks
            // up from the original source to the enclosing TreeViewItem.
            TreeViewItem treeViewItem = VisualUpwardSearch<TreeViewItem>(e.OriginalSource as DependencyObject) as TreeViewItem;
            if (treeViewItem != null)
            {
                treeViewItem.Focus();
                e.Handled = true;

                // The right-clicked node's category becomes Model's selection, so the buttons act
                // on it even without a left-click.
                Model.SelectType((BingLiTemplateType)treeViewItem.DataContext, false);
            }
        }
        /// <summary>
        /// Walks up the visual parent chain until it reaches an element whose runtime type is
        /// exactly T; derived types do not match. It returns null if the root is passed without a
        /// match.
        /// </summary>
        static DependencyObject VisualUpwardSearch<T>(DependencyObject source)
        {
            while (source != null && source.GetType() != typeof(T))
                source = VisualTreeHelper.GetParent(source);

            return source;
        }
        #endregion
        #region 按钮事件
        #region 类别-新建
        private void BtnAddType_Click(object sender, RoutedEventArgs e)
        {
            // Every later read of SelectedType in this handler depends on this null check.
            if(Model.SelectedType == null)
            {
                this.Model.ShowErrorMsg("请先选择父级！", IconType.Info);
                return;
            }

            long pid = Model.SelectedType.Id;
            bool isPublicHospital = pid == -1 && "686" == His.Common.His.his.HospitalCode;
            List<long> publicIds = new List<long> { -2, -3, -4 };
            // Creating is allowed in three cases: the Id is -1 and the hospital code is "686"; the
            // Id is -2, -3 or -4; or the category's HospCode equals the current hospital's.
            // Example: Id -3 passes for any hospital, while Id -1 at another hospital passes only
            // if HospCode matches.
            if (!(isPublicHospital || publicIds.Contains(pid) || His.Common.His.his.HospitalCode == Model.SelectedType.HospCode))
            {
                this.Model.ShowErrorMsg("公共医院的分类无法编辑", IconType.Error);
                return;
            }

            EditBLTypeFragment editBLTypeFragment = new EditBLTypeFragment();

            editBLTypeFragment.Model.ParentName = Model.SelectedType.Name;
            editBLTypeFragment.Model.Title = "创建病志分类";

            FragmentStackPush(new FragmentHolder(editBLTypeFragment), -1);

            // The lambda reads Model.SelectedType when the dialog is submitted, not when it was
            // opened, so the new category goes under whatever is selected at submit time.
            editBLTypeFragment.ActionSubmited = (model) =>
            {
                Model.CommitBLType(model, Model.SelectedType);
            };
        }
        #endregion

        #region 模版-新建
        private void BtnAddTemplate_Click(object sender, RoutedEventArgs e)
        {
            if (Model.SelectedType == null)
            {
                this.Model.ShowErrorMsg("请先选择父级！", IconType.Info);
                return;
            }

            long pid = Model.SelectedType.Id;
            bool isPublicHospital = pid == -1 && "686" == His.Common.His.his.HospitalCode;
            List<long> publicIds = new List<long> { -2, -3, -4 };
            if (!(isPublicHospital || publicIds.Contains(pid) || His.Common.His.his.HospitalCode == Model.SelectedType.HospCode))
            {
                this.Model.ShowErrorMsg("公共医院的分类无法编辑", IconType.Error);
                return;
            }

            EditBLFragment ef = new EditBLFragment();
            ef.Model.TypeName = Model.SelectedType.Name;
            ef.Model.LoadData();
            ef.Model.Title = "创建病志模版";
            ef.ActionSubmited = (model) =>
            {
                // Passing null as the content creates a template with no body, unlike the save-as
                // handler, which passes copied content.
                Model.CommitBLSetting(null, model);
            };
            FragmentStackPush(new FragmentHolder(ef), -1);
        }
        #endregion

        #region 编辑
        private async void BtnEditTemplate_Click(object sender, RoutedEventArgs e)
        {
            // A selected grid item takes priority; the tree category is edited only when no
            // template is selected.
            if (Model.SelectedTemplate == null && Model.SelectedType == null)
            {
                this.Model.ShowErrorMsg("请先选择编辑项目", IconType.Info);
                return;
            }
            bool isType = false;
            long tId = -1;
            string typeName = null;
            bool isRefresh = false;
            if (Model.SelectedTemplate != null)
            {
                // A grid row can itself be a category, in which case the category dialog opens
                // below.
                isType = Model.SelectedTemplate.IsType;
                tId = Model.SelectedTemplate.Id;
                typeName = Model.SelectedType.Name;

                if (!His.Common.His.his.HospitalCode.Equals(Model.SelectedTemplate.HospCode))
                {
                    this.Model.ShowErrorMsg("公共医院的病志无法编辑", IconType.Error);
                    return;
                }
            }
            else
            {
                isType = true;
                // Only a category taken from the tree triggers a tree reload after it is saved, so
                // a renamed node is shown with its new name.
                isRefresh = true;
                tId = Model.SelectedType.Id;
                typeName = Model.SelectedType.Parent?.Name;

                // The fixed Ids -1 to -4 are always refused here, even though the add handlers
                // accept some of them as parents.
                if (new List<long> { -1, -2, -3, -4 }.Contains(Model.SelectedType.Id))
                {
                    this.Model.ShowErrorMsg("公共分类无法编辑", IconType.Error);
                    return;
                }
                else if (!His.Common.His.his.HospitalCode.Equals(Model.SelectedType.HospCode))
                {
                    this.Model.ShowErrorMsg("公共医院的病志无法编辑", IconType.Error);
                    return;
                }
            }
            #region 编辑分类弹出子窗口
            if (isType)
            {
                // The category record is fetched fresh from the API; if it comes back null, no
                // dialog opens.
                DictCaseTmpl type = await DictCaseTmplAutoApi.Get(tId);
                if (type != null)
                {
                    EditBLTypeFragment editType = new EditBLTypeFragment();

                    editType.Model.ParentName = typeName;
                    editType.Model.Title = "编辑病志分类";
                    editType.Model.Name = type.Name;
                    editType.Model.Remark = type.Remark;
                    FragmentStackPush(new FragmentHolder(editType), -1);
                    editType.ActionSubmited = (model) =>
                    {
                        Model.ResetBLType(model, type);
                        if (isRefresh)
                        {
                            _ = this.Model.LoadBLT();
                        }

                    };
                }


            }
            #endregion

            #region 编辑模版弹出子窗口
            else
            {

                // The detail is dynamic, so the fields below are resolved at runtime; the numeric
                // ones are cast to enums or int for the dialog model.
                dynamic template = await Model.GetTemplateDetail(tId);

                if (template != null)
                {
                    EditBLFragment ef = new EditBLFragment();

                    ef.Model.TypeName = typeName;
                    ef.Model.Name = template.Name;
                    ef.Model.CreatorType = (UseType)(template.CreatorType);
                    ef.Model.PatientSex = (UseSex)(template.PatientSex);
                    // Concatenating with an empty string turns the id into a string.
                    ef.Model.StandardTypeId = template.StandardTypeId + "";
                    ef.Model.Remark = template.Remark;
                    // The paper flag is stored as a number, and only 1 maps to true; for example,
                    // 0 or 2 gives false.
                    ef.Model.IsUseDefaultPaper = template.IsUseDefaultPaper == 1;
                    ef.Model.PaperCode = template.PaperCode;
                    ef.Model.PaperOrientation = (PaperOrientation)template.PaperOrientation;
                    ef.Model.Left = (int)template.Left;
                    ef.Model.Right = (int)template.Right;
                    ef.Model.Top = (int)template.Top;
                    ef.Model.Bottom = (int)template.Bottom;
                    ef.Model.HeaderId = template.HeaderId;
                    ef.Model.FooterId = template.FooterId;
                    ef.Model.HeaderMargin = (int)template.HeaderMargin;
                    ef.Model.FooterMargin = (int)template.FooterMargin;
                    ef.Model.LoadData();
                    ef.Model.Title = "编辑病志模版";
                    ef.ActionSubmited = (model) =>
                    {
                        // saveCaseTmpl receives both the original detail object and the edited
                        // dialog model.
                        Model.saveCaseTmpl(template, model);
                    };
                    FragmentStackPush(new FragmentHolder(ef), -1);
                }
            }
            #endregion
        }
        #endregion
        #endregion

        private void BLTree_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            // A cleared selection casts to null and is passed on unchanged.
            BingLiTemplateType treeViewItem = (BingLiTemplateType)BLTree.SelectedItem;
            Model.SelectType(treeViewItem, false);
        }

        void dataGrid_MouseMove(object sender, MouseEventArgs e)
        {
            // Any mouse move with the left button held starts a drag of the selected row, not of
            // the row under the pointer.
            if (e.LeftButton == MouseButtonState.Pressed && dgTemplateList.SelectedIndex > -1)
            {
                DataGridRow dr = DataGridPlus.GetRow(dgTemplateList, dgTemplateList.SelectedIndex);
                dynamic item = dr.DataContext;
                // Rows whose IsType equals the string "true" are not draggable.
                if ("true".Equals(item.IsType))
                {
                    return;
                }
                DataObject dataObject = new DataObject("BingLiTemplateModel", item);
                AdornerLayer layer = AdornerLayer.GetAdornerLayer(this);
                myAdornment = new DraggableAdorner(dr);

                layer.Add(myAdornment);

                // DoDragDrop blocks until the drop completes or is cancelled, so the adorner is
                // removed only after the drag ends.
                DragDrop.DoDragDrop(this, dataObject, DragDropEffects.Copy);
                layer.Remove(myAdornment);
            }
        }
        /// <summary>
        /// Switches to the given fragment; a null argument does nothing.
        /// </summary>
        internal void Open(Fragment fragment)
        {
            if (fragment != null)
            {
                Switcher.FragmentSwitch(fragment);
            }

        }

        private async void btnSaveAsTemplate_Click(object sender, RoutedEventArgs e)
        {
            if (Model.SelectedType == null)
            {
                this.Model.ShowErrorMsg("请先选择父级！", IconType.Info);
                return;
            }
            // Save-as needs a real template row, not a category row and not an empty selection.
            if (Model.SelectedTemplate == null || "true".Equals(Model.SelectedTemplate.IsType))
            {
                this.Model.ShowErrorMsg("请先选择编辑项目", IconType.Info);
                return;
            }

            // The id is captured as a string at click time and used when the dialog is submitted,
            // even if the selection has changed in between.
            string tId = Model.SelectedTemplate.Id.ToString();
            dynamic template = await Model.GetTemplateDetail(Model.SelectedTemplate.Id);
            if (template == null)
            {
                return;
            }

            long pid = Model.SelectedType.Id;
            bool isPublicHospital = pid == -1 && "686" == His.Common.His.his.HospitalCode;
            List<long> publicIds = new List<long> { -2, -3, -4 };
            if (!(isPublicHospital || publicIds.Contains(pid) || His.Common.His.his.HospitalCode == Model.SelectedType.HospCode))
            {
                this.Model.ShowErrorMsg("公共医院的分类无法编辑", IconType.Error);
                return;
            }

            // The dialog is filled with the source template's settings, the same way the edit
            // handler fills it, so the copy starts from identical page and paper values.
            EditBLFragment ef = new EditBLFragment();

            ef.Model.TypeName = Model.SelectedType.Name;
            ef.Model.Name = template.Name;
            ef.Model.CreatorType = (UseType)(template.CreatorType);
            ef.Model.PatientSex = (UseSex)(template.PatientSex);
            ef.Model.StandardTypeId = template.StandardTypeId + "";
            ef.Model.Remark = template.Remark;
            ef.Model.IsUseDefaultPaper = template.IsUseDefaultPaper == 1;
            ef.Model.PaperCode = template.PaperCode;
            ef.Model.PaperOrientation =  (PaperOrientation)template.PaperOrientation;
            ef.Model.Left = (int)template.Left;
            ef.Model.Right = (int)template.Right;
            ef.Model.Top = (int)template.Top;
            ef.Model.Bottom = (int)template.Bottom;
            ef.Model.HeaderId = template.HeaderId;
            ef.Model.FooterId = template.FooterId;
            ef.Model.HeaderMargin = (int)template.HeaderMargin;
            ef.Model.FooterMargin = (int)template.FooterMargin;
            ef.Model.LoadData();
            ef.Model.Title = "病志";
            ef.ActionSubmited = async (model) =>
            {
                // On submit, the stored content of the source template is fetched and passed to
                // CommitBLSetting, so the new template starts with a copy of that body.
                DictCaseTmplContent content = await DictCaseTmplContentApi.Get(tId);
                Model.CommitBLSetting(content.Content, model);
            };
            FragmentStackPush(new FragmentHolder(ef), -1);
        }
    }


}
