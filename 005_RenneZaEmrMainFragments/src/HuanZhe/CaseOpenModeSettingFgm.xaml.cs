/*
 * Reads the stored case-open-mode setting into three boolean flags for a modal dialog, and creates
 * that dialog. The view model's constructor sets the title and turns IsNormal on. Init then reads
 * the CASE_OPEN_MODE configuration value and sets IsFloat and IsWindow from it. The dialog's
 * constructor builds its XAML, assigns its module ID and then calls Init.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.His.Common.Util;

namespace RenneZa.Emr.Main.Fragments.HuanZhe
{
    public class CaseOpenModeSettingFgmVM : ModalViewModel
    {
        /// <summary>
        /// Key under which the open mode is stored; Init passes it to HisConfiguration.GetConfig.
        /// </summary>
        public static readonly String CASE_OPEN_MODE = "CASE_OPEN_MODE";

        /// <summary>Values of CASE_OPEN_MODE: documents open floating, in windows, or (the default) as tabs.</summary>
        public static readonly String FLOAT = "1";
        public static readonly String USE_WINDOW = "3";
        public static readonly String DEFAULT_CASE_OPEN_MODE = "2";
        public CaseOpenModeSettingFgmVM()
        {
            Title = "打开病历方式";
            IsNormal = true;
        }

        public Boolean IsNormal
        {
            get
            {
                return GetBool();
            }
            set
            {
                SetValue(value);
            }
        }

        public Boolean IsFloat
        {
            get
            {
                return GetBool();
            }
            set
            {
                SetValue(value);
            }
        }

        public Boolean IsWindow
        {
            get
            {
                return GetBool();
            }
            set
            {
                SetValue(value);
            }
        }

        public void Init()
        {
            try
            {
                String openMode = HisConfiguration.GetConfig(CASE_OPEN_MODE);
                IsNormal = true;
                // Compares against the literals that match FLOAT and USE_WINDOW, so a stored "3"
                // gives IsFloat false and IsWindow true; any other value, including null, leaves
                // both false.
                IsFloat = "1".Equals(openMode);
                IsWindow = "3".Equals(openMode);
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                // After writing the message to the console the exception is rethrown, so it
                // escapes the dialog's constructor.
                throw;
            }
        }
    }


    /// <summary>
    /// CaseOpenModeSettingFgm.xaml 的交互逻辑
    /// </summary>
    public partial class CaseOpenModeSettingFgm : DialogFragmentModal
    {
        public static int MODULE_ID = 902930;

        public CaseOpenModeSettingFgm()
        {
            InitializeComponent();
            Model.ModuleId = MODULE_ID;
            Model.Init();
        }
    }
}
