/*
 * Opens a document template for editing in design mode inside a modal fragment. The constructor
 * checks its arguments, wires a view model to the embedded view and then loads the template.
 * Closing is cancelled when the view model's OnClosing returns false. After the close, any
 * ClosedEvent subscriber is told.
 */
using System;
using System.ComponentModel;
using RenneZa.Common;
using RenneZa.Common.Fragments;
using RenneZa.Common.Model.View;
using RenneZa.DocView.ViewModels;

namespace RenneZa.DocView.Fragments
{
    /// <summary>
    /// EditDocTemplateFragment.xaml 的交互逻辑
    /// </summary>
    public partial class EditDocTemplateFragment : FragmentModal
    {
        public static int MODULE_ID = 903031;


        public EventHandler ClosedEvent;

        public EditDocTemplateFragment(String templateId, bool isReadOnly, String parentModule)
        {
            // Both checks run before InitializeComponent, so bad arguments fail before any view is
            // built.
            if (String.IsNullOrEmpty(templateId))
            {
                throw new ArgumentException(WDEnvironment.TableString[10020]);
            }
            if (String.IsNullOrEmpty(parentModule))
            {
                throw new ArgumentException(WDEnvironment.TableString[10038]);
            }
            InitializeComponent();
            Model.ModuleId = MODULE_ID;
            Model.ParentModule = parentModule;
            Model.IsReadOnly = isReadOnly;

            // The view model must exist before design mode is set on its view on the next line.
            Model.EmrVM = new WdDocViewViewModel(this.EmrView,parentModule);

            Model.EmrVM.EmrView.DesignModeEx = true;
            Model.EmrVM.FragmentModal = this;
            Model.TemplateId = templateId;

            // Load Template Data ..
            Model.LoadData(templateId);
        }

        public override void OnClosing(CancelEventArgs e)
        {
            // Returning false keeps the fragment open.
            if (Model.EmrVM.OnClosing() == false)
            {
                e.Cancel = true;
            }
        }

        public override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);
            // 通知编辑框被关闭，可以关联如左侧模板列表刷新
            if (ClosedEvent != null)
            {
                // Handlers receive null event args and must not read them.
                ClosedEvent(this, null);
            }
        }
    }
}
