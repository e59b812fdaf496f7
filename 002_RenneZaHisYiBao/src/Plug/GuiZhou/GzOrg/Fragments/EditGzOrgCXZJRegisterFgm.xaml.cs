/*
 * Modal dialog built around one YBPatient: the constructor loads the dialog's component, gives the
 * patient to its Model, then asks the Model to set up the view.
 */
namespace RenneZa.His.YiBao.Plug.GuiZhou.GzOrg.Fragments
{
    using System.Windows;
    using RenneZa.Common.Fragments;
    using RenneZa.His.YiBao.Model;
    
    
    /// <summary>
    /// EditGzOrgCXZJRegisterFgm
    /// </summary>
    public partial class EditGzOrgCXZJRegisterFgm : DialogFragmentModal, System.Windows.Markup.IComponentConnector
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public EditGzOrgCXZJRegisterFgm(YBPatient ybPatient)
        {
            this.InitializeComponent();
            // The patient is assigned before InitView so that call can already use it.
            this.Model.ybPatient = ybPatient;
            this.Model.InitView();
        }
    }
}
