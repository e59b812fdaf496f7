/*
 * The code-behind for the time-configuration fragment, plus a view model and dialog for editing a
 * tree node's name and remark. The fragment starts loading as soon as it is built. The view model
 * checks Name each time it is set.
 */
using System.Windows.Controls;
using RenneZa.Api.V2.Emr.Api;
using RenneZa.Common;
using RenneZa.Common.Command;
using RenneZa.Common.Fragments;
using RenneZa.Common.Model;
using RenneZa.Controls.Component;
using RenneZa.Emr.Models.Db;
using RenneZa.Emr.Models.Model;
using RenneZa.His.Common;

namespace RenneZa.Emr.Main.Fragments.BingLiSystemSettings
{
    /// <summary>
    /// SanCeSheetTestTimeFgm.xaml 的交互逻辑
    /// </summary>
    public partial class SanCeSheetTestTimeFgm : FragmentModal
    {
        public static int MODULE_ID = 903009;
        public SanCeSheetTestTimeFgm()
        {
            // The module id is assigned before LoadData runs.
            InitializeComponent();
            Model.ModuleId = MODULE_ID;
            Model.LoadData();
        }
    }
    public class EditTreeItemFgmVM : ModalViewModel
    {
        public string ParentName
        {
            get { return (string)GetValue(nameof(ParentName)); }
            set { SetValue(value, nameof(ParentName)); }
        }

        [Validate]
        public string Name
        {
            get { return (string)GetValue(nameof(Name)); }
            set {
                SetValue(value, nameof(Name));
                // Runs on every assignment: null or empty fails with the required-name message,
                // and any non-empty string passes.
                Validate(() => {
                    return !string.IsNullOrEmpty(value);
                }, "必须填写节点名称!", nameof(Name));
            }
        }

        public string Remark
        {
            get { return (string)GetValue(nameof(Remark)); }
            set { SetValue(value, nameof(Remark)); }
        }
    }

    public partial class EditTreeItemFgm : DialogFragmentModal
    {

        public EditTreeItemFgm()
        {
            InitializeComponent();
        }
    }

}
