/*
 * Shows a modal list of service addresses and applies the chosen one to the application config.
 * The constructor initializes the model and then routes a double-click on the list to the model's
 * submit command, so a double-click submits the current selection. ChangeNetwork reads the same
 * Model.Address selection, copies its URLs into AppConfig.Config and saves them. Depending on
 * softType, it can then launch another client from the application folder and shut this
 * application down.
 */
namespace RenneZa.His.Common.Fragments
{
    using System;

    using System.Windows;
    using System.Windows.Input;
    using System.Windows.Controls;
    using RenneZa.Common.Fragments;
    using RenneZa.His.Common;
    using RenneZa.Common.Constant;
    using RenneZa.Common;
    using RenneZa.His.Common.Helper;
    using RenneZa.Common.Model;

    /// <summary>
    /// ServiceAddressFgm.xaml 的交互逻辑
    /// </summary>
    public partial class ServiceAddressFgm : DialogFragmentModal
    {
        public ServiceAddressFgm() 
        {
            InitializeComponent();

            Model.Init();

            AddressList.MouseDoubleClick += AddressList_MouseDoubleClick;
        }

        /// <summary>
        /// Saves the selected gateway's addresses, starts the client picked by softType and shuts
        /// this one down. A softType of -1 keeps the saved group ids. Any value outside 0 to 7, -1
        /// included, saves without restarting anything; the default 8 is for the HIS main, which only saves.
        /// </summary>
        public void ChangeNetwork(int softType = 8)
        {
            var address = Model.Address;
            if (address == null) return;

            var config = AppConfig.Config;

            config.UpdateUrl = address.UpdateUrl;
            config.ApiUrl = address.ApiUrl;
            if (softType != -1)
                config.GroupIds = address.GroupIds;


            // The config is saved before any process is started or the app shuts down, so the
            // settings are written for every softType.
            config.Save(true);

            var exeName = "";

            if (softType == 0)
                exeName = "RenneZa.EMR.exe";
            else if (softType == 1)
                exeName = "RenneZa.Nurse.exe";
            else if (softType == 2)
                exeName = "RenneZa.Ops.exe";
            else if (softType == 3)
                exeName = "RenneZa.Mach.exe";
            else if (softType == 4)
                exeName = "RenneZa.Eqmt.exe";
            else if (softType == 5)
                exeName = "RenneZa.StatN.exe";
            else if (softType == 6)
                exeName = "RenneZa.Update.exe";
            else if (softType == 7)
                exeName = "RenneZa.Qc.exe";
            else
                return;
            // The target executable is looked for in the running application's own base directory.
            var path = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, exeName);
            // Only the EMR client is started with the --skip argument.
            if (softType == 0)
                System.Diagnostics.Process.Start(path, "--skip");
            else
                System.Diagnostics.Process.Start(path);

            // This application shuts down only after the other client has been started.
            System.Windows.Application.Current.Shutdown();
        }

        private void AddressList_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            var address = Model.Address;
            if (address == null) return;

            // Respects the command's CanExecute check, so a double-click does nothing when
            // submitting isn't allowed.
            if (Model.CommandSubmit.CanExecute(true))
            {
                Model.CommandSubmit.Execute(true);
            }
        }
    }
}
