using RenneZa.Common.Fragments;
using System.Windows.Controls;
using RenneZa.Common.Controls;
using System.Windows;
using RenneZa.Common.Windows;
using Microsoft.Win32;
using log4net.Core;
using RenneZa.His.Common;
using RenneZa.Common.Model;
using ComLib.Service.Client.Services;
using System.Windows.Threading;
using log4net;
using RenneZa.Emr.Main.Fragments.TongYong;
using RenneZa.Emr.Main.CaseFileOperation;
using RenneZa.Emr.Main.Fragments.VerifyPassword;
using RenneZa.Emr.Main.Fragments.TemplateContent;
using RenneZa.Emr.Main.AuthCodes;
using ComLib.Service.Client.Data;
using ComLib.Service.Barcode;
using System.Windows.Interop;
using RenneZa.Common.Attach;
using ComLib.Service.Common.Utilities;
using RenneZa.His.Common.Beans;

namespace RenneZa.Emr.Main.Fragments.DIP
{
    public partial class EditPatientDipFgm : DialogFragmentModal
    {
        /// <summary>
        /// Module id of this dialog, separate from the patient list's 904001.
        /// </summary>
        public static int MODULE_ID = 902000;
        public EditPatientDipFgm()
        {
            // Creates the EditPatientDipFgmVM DataContext and the named sections, such as
            // DIP_PATIENT and the tab items, that are reachable as fields.
            InitializeComponent();
        }
    }
}
