/*
 * Defines a modal dialog titled "资料编辑" whose view-model exposes a save command through the base
 * class's named value store, with an Init method that does nothing. The constructor copies the
 * static module id onto the model.
 */
using RenneZa.Common.Model.View;
using RenneZa.Emr.Models.Model;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using RenneZa.Common.Fragments;
using RenneZa.BribeFen.Fragments;
using RenneZa.Common.Command;
using RenneZa.Emr.Models.Model;
using BribeFen.TDataDriver;
using Axgregn6Lib;
using RenneZa.Common.Helper;
using RenneZa.His.Common;
using RenneZa.His.Common.Helper;

namespace RenneZa.Emr.Main.Fragments.BingLi
{
    /// <summary>
    /// InfoEditFgm.xaml 的交互逻辑
    /// </summary>
    public partial class InfoEditFgm : DialogFragmentModal
    {
        /// <summary>
        /// Set before the dialog is constructed, because the constructor reads it only once.
        /// </summary>
        public static int MODULE_ID;
        public InfoEditFgm()
        {
            InitializeComponent();

            // Every instance created afterwards takes whatever value the static field holds at
            // that moment.
            Model.ModuleId = MODULE_ID;
        }
    }

    public class InfoEditFgmVM : ModalViewModel
    {
        public ICommand SaveCommand
        {
            get { return (ICommand)GetValue("SaveCommand"); }
            set { SetValue(value, "SaveCommand"); }
        }
        public InfoEditFgmVM()
        {
            Title = "资料编辑";
        }
        public void Init()
        {

        }
    }
}
