/*
 * Settings dialog for which advice columns are shown. The fragment hands the column model to its
 * view model, and only once the window has loaded does InitDatas create the Save and Reset
 * commands. Save writes every property the model reports into HisConfiguration, plus a marker key
 * saying settings exist. Reset sets those properties back to false, deletes the same keys and the
 * marker, and has the model reload its settings. Both commands then alert and close the window
 * through the stored Fragment.
 */
using System.Reflection;
using System.Windows;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.His.Common.Util;
using RenneZa.His.ZhuYuan.Fragments.DoctorsAdvice;
using RenneZa.His.ZhuYuan.Model;

namespace RenneZa.His.ZhuYuan.Fragments.DoctorsAdvice
{
    /// <summary>
    /// YzShowSettingFragment.xaml 的交互逻辑
    /// </summary>
    public partial class YzShowSettingFragment : FragmentModal
    {
        /// <summary>
        /// 窗体构造函数
        /// </summary>
        /// <param name="settingModel"></param>
        public YzShowSettingFragment(YzColumnSettingModel settingModel)
        {
            InitializeComponent();
            // Save and Reset both end with Fragment.Close(), so this reference must be set before
            // either command runs.
            Model.Fragment = this;
            Model.SettintModel = settingModel;
        }

        protected override void OnFragmentLoaded(object sender, RoutedEventArgs e)
        {
            base.OnFragmentLoaded(sender, e);
            // Commands are created here rather than in the constructor, so they stay null until
            // the window has loaded.
            Model.InitDatas();
        }
    }

    public class YzShowSettingViewModel : ModalViewModel
    {
        public YzColumnSettingModel SettintModel
        {
            get => ((YzColumnSettingModel) GetValue());
            set => SetValue(value);
        }


        /// <summary>
        /// 保存设置
        /// </summary>
        public System.Windows.Input.ICommand CommandSave
        {
            get { return (System.Windows.Input.ICommand) GetValue(); }
            set { SetValue(value); }
        }


        /// <summary>
        /// 还原设置
        /// </summary>
        public System.Windows.Input.ICommand CommandReset
        {
            get { return (System.Windows.Input.ICommand) GetValue(); }
            set { SetValue(value); }
        }


        public RenneZa.Common.Fragments.Fragment Fragment { get; internal set; }

        internal void InitDatas()
        {
            CommandSave = new RenneZa.Common.Command.ActionCommand(SaveSetting);
            CommandReset = new RenneZa.Common.Command.ActionCommand(DeleteSetting);
        }


        /// <summary>
        /// 保存个性化设置
        /// </summary>
        /// <param name="obj"></param>
        private void SaveSetting(object obj)
        {
            foreach (PropertyInfo propertyInfo in SettintModel.GetPropertyInfos())
            {
                // The key is the reflected class name plus the property name, e.g. class Foo with
                // property Bar gives "FooBar"; each property returned must hold a bool for the
                // cast to succeed.
                HisConfiguration.SetConfig(propertyInfo.ReflectedType.Name + propertyInfo.Name,
                    (bool) propertyInfo.GetValue(SettintModel));
            }
            // The marker key is written last, only after every column value has been stored.
            HisConfiguration.SetConfig(SettintModel.HaveSettingKey, true);
            WdWinUtils.Alert(@"保存成功", @"提示");
            Fragment.Close();
        }

        private void DeleteSetting(object obj)
        {
            foreach (var propertyInfo in SettintModel.GetPropertyInfos())
            {
                // Uses the same key formula as SaveSetting so that every saved entry is found and
                // deleted.
                var key = propertyInfo.ReflectedType.Name + propertyInfo.Name;
                propertyInfo.SetValue(SettintModel, false);
                HisConfiguration.DelConfig(key);
            }

            HisConfiguration.DelConfig(SettintModel.HaveSettingKey);
            // Runs after the marker key is deleted, so the model reloads with no saved settings
            // flagged.
            SettintModel.ReloadSysParamterSetting();
            WdWinUtils.Alert("还原成功", "提示");
            Fragment.Close();
        }
    }
}
