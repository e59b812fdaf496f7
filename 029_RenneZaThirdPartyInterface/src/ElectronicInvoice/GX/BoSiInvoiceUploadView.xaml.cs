/*
 * Defines an empty modal view model and a modal fragment whose code-behind only loads its XAML
 * layout. Neither type adds behaviour beyond the ModalViewModel and FragmentModal base types.
 */
using System.Windows;
using System.Windows.Controls;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using RenneZa.ThirdParty.Interface.ElectronicInvoice.Model;
using RenneZa.Common.Fragments;
using RenneZa.Common;
using RenneZa.ThirdParty.Interface.ElectronicInvoice.Interface;
using RenneZa.ThirdParty.Interface.ElectronicInvoice.Dao;
using RenneZa.His.Common;
using System.CodeDom.Compiler;
using RenneZa.His.Models.Db;

namespace RenneZa.ThirdParty.Interface.ElectronicInvoice.GX
{
    public class BoSiInvoiceUploadViewModel : ModalViewModel
    {

    }

    /// <summary>
    /// BoSiInvoiceUploadView.xaml 的交互逻辑
    /// </summary>
    public partial class BoSiInvoiceUploadFragment : FragmentModal
    {
        public BoSiInvoiceUploadFragment()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The mzOrZy argument is accepted but not stored or used, so this builds the same view as
        /// the parameterless constructor it chains to.
        /// </summary>
        public BoSiInvoiceUploadFragment(int mzOrZy)
            : this()
        {

        }
    }
}
