/*
 * Defines a modal dialog fragment and its view model, which exposes three string settings with no
 * checks.
 */
using System.Text;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;

namespace RenneZa.Emr.Main.Fragments.BingLi
{
    /// <summary>
    /// EditHomeSettingsFgm.xaml 的交互逻辑
    /// </summary>
    public partial class EditHomeSettingsFgm : DialogFragmentModal
    {
        public static int MODULE_ID = -1;

        public EditHomeSettingsFgm()
        {
            InitializeComponent();

            this.Model.ModuleId = MODULE_ID;
        }
    }

    public class EditHomeSettingsFgmVM:ModalViewModel
    {
        public EditHomeSettingsFgmVM()
        {
            this.Title = "编辑配置";     
        }


        /// <summary>
        /// These setters run no validation, and this model does not override Validate.
        /// </summary>
        public string username
        {
            get { return this.GetString("username"); }
            set { this.SetValue(value, "username"); }
        }

        public string WJWID
        {
            get { return this.GetString("WJWID"); }
            set { this.SetValue(value, "WJWID"); }
        }

        public string YLJGID
        {
            get { return this.GetString("YLJGID"); }
            set { this.SetValue(value, "YLJGID"); }
        }
    }
}
