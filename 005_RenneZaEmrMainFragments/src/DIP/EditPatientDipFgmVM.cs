/*
 * The view model behind the basic-information editing dialog. It only sets the dialog title;
 * everything else comes from ModalViewModel.
 */
using log4net;
using System.CodeDom;
using System.CodeDom.Compiler;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using RenneZa.Emr.Main.ViewModel;
using RenneZa.Emr.Models;
using RenneZa.Emr.Models.Db;
using RenneZa.Emr.View;
using RenneZa.His.Common;
using Renneza.Service.Client;
using RenneZa.Common.Fragments;
using Microsoft.Win32;
using System.Windows.Threading;
using RenneZa.Common.Model;
using RenneZa.Common;
using System.Windows.Interactivity;
using System.IO.Compression;
using RenneZa.Common.Attach;
using RenneZa.Common.Controls;

namespace RenneZa.Emr.Main.Fragments.DIP
{
    public class EditPatientDipFgmVM : ModalViewModel
    {
        public EditPatientDipFgmVM()
        {
            // The title is fixed in the constructor, so every instance of this editor opens with
            // the same heading.
            Title = "编辑基础信息";
        }
    }
}
