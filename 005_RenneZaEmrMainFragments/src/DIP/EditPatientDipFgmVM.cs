using ComLib.Service.Barcode;
using log4net;
using Prism.Events;
using System.CodeDom;
using System.CodeDom.Compiler;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Print;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using RenneZa.Emr.Main.AuthCodes;
using RenneZa.Emr.Main.CaseFileOperation;
using RenneZa.Emr.Main.ClientPlugin;
using RenneZa.Emr.Main.Fragments.CaseOperation;
using RenneZa.Emr.Main.Fragments.EmrPrint;
using RenneZa.Emr.Main.Fragments.TongYong;
using RenneZa.Emr.Main.Fragments.YunDangAn;
using RenneZa.Emr.Main.ViewModel;
using RenneZa.Emr.Main.Widget;
using RenneZa.Emr.Models;
using RenneZa.Emr.Models.CommonEntities;
using RenneZa.Emr.Models.Cured;
using RenneZa.Emr.Models.Db;
using RenneZa.Emr.System;
using RenneZa.Emr.View;
using RenneZa.His.Common;
using RenneZa.His.Common.UIInterface;
using RenneZa.His.YiJi.Beans;
using Renneza.Service.Client;
using RenneZa.Common.Fragments;
using RenneZa.Common.Windows;
using Microsoft.Win32;
using System.Windows.Threading;
using RenneZa.Common.Service;
using RenneZa.Common.Model;
using RenneZa.Common;
using System.Windows.Interactivity;
using System.IO.Compression;
using ComLib.Service.Common.Utilities;
using ComLib.Common.Extends;
using RenneZa.Common.Print;
using System.Print.Tools;
using RenneZa.Common.Service.Emr.v42base;
using RenneZa.Common.Attach;
using RenneZa.Emr.Models.Models;
using RenneZa.Common.Controls;

namespace RenneZa.Emr.Main.Fragments.DIP
{
    /// <summary>
    /// View model of EditPatientDipFgm. That dialog's XAML creates it as its DataContext named
    /// Model, so it needs a public parameterless constructor.
    /// </summary>
    public class EditPatientDipFgmVM : ModalViewModel
    {
        public EditPatientDipFgmVM()
        {
            // The title is fixed at construction and carries no patient-specific text.
            Title = "编辑基础信息";
        }
    }
}
