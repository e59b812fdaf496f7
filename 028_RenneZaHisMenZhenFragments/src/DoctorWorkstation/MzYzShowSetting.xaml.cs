/*
 * Edits a MzYzColumnSettingModel and stores its settings in HisConfiguration.
 * MzYzShowSettingFragment wraps a model passed in by the caller and, once loaded, has the view
 * model create the Save and Reset commands. Save writes each property the model reports as a bool
 * config entry, plus a marker key. Reset sets those properties to false, deletes the entries and
 * the marker, and reloads the model's settings. Both commands then alert and close the dialog.
 */
using RenneZa.Common.Command;
using RenneZa.Common.Fragments;
using RenneZa.His.Common.Util;
using System.Windows.Input;
using RenneZa.His.MenZhen.Fragments.Model;
using System.Windows;
using RenneZa.His.Common;

 
namespace RenneZa.His.MenZhen.Fragments.DoctorWorkstation
{
    public class MzYzShowSettingViewModel : ModalViewModel
    {
        public MzYzColumnSettingModel SettintModel
        {
            get
            {
                return (MzYzColumnSettingModel)GetValue(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(31092));
            }
            set
            {
                SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(31092));
            }
        }

        public ICommand CommandSave
        {
            get { return (ICommand)GetValue(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(36438)); }
            set { SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(36438)); }
        }
        public ICommand CommandReset
        {
            get { return (ICommand)GetValue(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(51592)); }
            set { SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(51592)); }
        }

        /// <summary>
        /// This runs from OnFragmentLoaded, so CommandSave and CommandReset are null until the
        /// fragment has loaded.
        /// </summary>
        internal void InitDatas()
        {
            CommandSave = new ActionCommand(SaveSetting);
            CommandReset = new ActionCommand(DeleteSetting);
        }

        private void SaveSetting(object obj)
        {
            var infos = SettintModel.GetPropertyInfos();
            foreach (var pi in infos)
            {
                // The key is the reflected type's name followed by the property name; for example,
                // type A with property B gives AB. Every reported property must hold a bool, or
                // the cast throws.
                HisConfiguration.SetConfig(pi.ReflectedType.Name + pi.Name, (bool)pi.GetValue(SettintModel));
            }
            // The marker is set alongside the column values and deleted on reset.
            HisConfiguration.SetConfig(SettintModel.HaveSettingKey, true);
            WdWinUtils.Alert(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(51620), btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(3358));
            Fragment.Close();
        }

        private void DeleteSetting(object obj)
        {
            var infos = SettintModel.GetPropertyInfos();
            foreach (var pi in infos)
            {
                var configKey = pi.ReflectedType.Name + pi.Name;
                // Each property is cleared to false in the model as well as deleted from
                // configuration, so the open model does not keep the old values.
                pi.SetValue(SettintModel, false);
                HisConfiguration.DelConfig(configKey);
            }
            HisConfiguration.DelConfig(SettintModel.HaveSettingKey);
            // The reload runs only after every column key and the marker have been deleted.
            SettintModel.ReloadSysParamterSetting();
            WdWinUtils.Alert(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(51632), btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(3358));
            Fragment.Close();
        }

        Fragment fragment;
        /// <summary>
        /// The fragment's constructor sets this; both Save and Reset call Close on it, so it must
        /// be set before either command runs.
        /// </summary>
        public Fragment Fragment
        {
            get
            {
                return fragment;
            }

            internal set
            {
                fragment = value;
            }
        }
    }

    /// <summary>
    /// 关于西药的展示配置
    /// </summary>
    public partial class MzYzShowSettingFragment : FragmentModal
    {

        public MzYzShowSettingFragment(MzYzColumnSettingModel settingModel)
        {
            this.InitializeComponent();
            // The fragment is assigned here so that the commands, created later on load, can close
            // this dialog.
            Model.Fragment = this;
            Model.SettintModel = settingModel;
        }

        protected override void OnFragmentLoaded(object sender, RoutedEventArgs e)
        {
            base.OnFragmentLoaded(sender, e);
            Model.InitDatas();
        }
    }
}
