/*
 * View model for a hospital-level DIP settings dialog. Init fetches the hospital's saved config
 * through DipGroupApi and keeps it in CurrentConfig. It then loads the version list for that
 * config's area code and copies each field into the bindable properties. When no config comes
 * back, or the fetch throws, IsDipEnabled is set false and the fields are left unassigned. The
 * save command builds a new GyDictDipConfig from the bound properties and sends it to
 * DipGroupApi.SaveConfig; on success it stores the config in the static
 * PatientDipGroupFgmVM.DIP_CONFIG.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using RenneZa.Api.V2.His.Api;
using RenneZa.Common.Command;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.His.Models.Db;

namespace RenneZa.His.Dip.Fragments
{
    public class HospitalDipConfigFgmVM : ModalViewModel
    {
        private GyDictDipConfig currentConfig;

        public HospitalDipConfigFgmVM()
        {
            Title = "医院DIP配置";
            SaveCommand = new ActionCommand(OnSaveCommand, 500);
        }

        public List<string> VersionList
        {
            get => (List<string>)GetValue();
            set => SetValue(value);
        }

        public string DipVersion
        {
            get => GetString();
            set => SetValue(value);
        }

        public decimal HospitalFactor
        {
            get => GetDecimal();
            set => SetValue(value);
        }

        public decimal SettlementPoint
        {
            get => GetDecimal();
            set => SetValue(value);
        }

        /// <summary>
        /// The six per-group settlement points are nullable and are copied as-is in both
        /// directions, so a missing value stays null through load and save, unlike HospitalFactor
        /// and SettlementPoint.
        /// </summary>
        public decimal? SeltPointLocalEmployee
        {
            get => GetDecimal();
            set => SetValue(value);
        }

        public decimal? SeltPointLocalResident
        {
            get => GetDecimal();
            set => SetValue(value);
        }

        public decimal? SeltPointRemoteEmployee
        {
            get => GetDecimal();
            set => SetValue(value);
        }

        public decimal? SeltPointRemoteResident
        {
            get => GetDecimal();
            set => SetValue(value);
        }

        public decimal? SeltPointProvEmployee
        {
            get => GetDecimal();
            set => SetValue(value);
        }

        public decimal? SeltPointProvResident
        {
            get => GetDecimal();
            set => SetValue(value);
        }

        public string Remark
        {
            get => GetString();
            set => SetValue(value);
        }

        /// <summary>
        /// Becomes true only when Init receives a non-null config, and is not part of the saved
        /// config.
        /// </summary>
        public bool IsDipEnabled
        {
            get => GetBool();
            set => SetValue(value);
        }

        /// <summary>
        /// Holds the config returned by Init, or null if none was found; OnSaveCommand reads only
        /// its AreaCode.
        /// </summary>
        public GyDictDipConfig CurrentConfig
        {
            get => currentConfig;
            set => currentConfig = value;
        }

        public ICommand SaveCommand
        {
            get => (ICommand)GetValue();
            set => SetValue(value);
        }

        public async Task Init()
        {
            try
            {
                // The hospital code from His.Common.His.his is the same key that OnSaveCommand
                // writes into the saved config.
                var config = await DipGroupApi.GetConfig(His.Common.His.his.HospitalCode);
                CurrentConfig = config;

                if (config != null)
                {
                    // The fetched config's area code selects which version list is loaded, and
                    // this finishes before the fields below are copied.
                    await LoadVersionList(config.AreaCode);
                    IsDipEnabled = true;

                    DipVersion = config.DipVersion;
                    HospitalFactor = config.HospitalFactor;
                    SettlementPoint = config.SettlementPoint;
                    SeltPointLocalEmployee = config.SeltPointLocalEmployee;
                    SeltPointLocalResident = config.SeltPointLocalResident;
                    SeltPointRemoteEmployee = config.SeltPointRemoteEmployee;
                    SeltPointRemoteResident = config.SeltPointRemoteResident;
                    SeltPointProvEmployee = config.SeltPointProvEmployee;
                    SeltPointProvResident = config.SeltPointProvResident;
                    Remark = config.Remark;
                }
                else
                {
                    IsDipEnabled = false;
                }
            }
            catch (Exception ex)
            {
                // Catches errors from GetConfig and from copying the fields; a failure inside
                // LoadVersionList is swallowed there and never reaches this handler.
                ShowErrorMsg("获取DIP配置失败: " + ex.Message);
                IsDipEnabled = false;
            }
        }

        private async Task LoadVersionList(string areaCode)
        {
            try
            {
                // On any exception VersionList keeps whatever value it had before, and no message
                // is shown.
                var versions = await DipGroupApi.GetVersions(areaCode);
                VersionList = versions;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Runs as async void, so whatever invokes the command does not wait for the save; obj is
        /// ignored.
        /// </summary>
        private async void OnSaveCommand(object obj)
        {
            // When Init found no config, CurrentConfig is null and AreaCode falls back to an empty
            // string.
            var config = new GyDictDipConfig
            {
                HospitalCode = His.Common.His.his.HospitalCode,
                AreaCode = CurrentConfig?.AreaCode ?? "",
                DipVersion = DipVersion,
                HospitalFactor = HospitalFactor,
                SettlementPoint = SettlementPoint,
                SeltPointLocalEmployee = SeltPointLocalEmployee,
                SeltPointLocalResident = SeltPointLocalResident,
                SeltPointRemoteEmployee = SeltPointRemoteEmployee,
                SeltPointRemoteResident = SeltPointRemoteResident,
                SeltPointProvEmployee = SeltPointProvEmployee,
                SeltPointProvResident = SeltPointProvResident,
                Remark = Remark
            };

            try
            {
                await DipGroupApi.SaveConfig(config);
                // The static config is replaced only after SaveConfig completes without throwing,
                // so a failed save leaves the earlier DIP_CONFIG in place.
                PatientDipGroupFgmVM.DIP_CONFIG = config;
                ShowSuccessMsg("保存成功");
            }
            catch (Exception ex)
            {
                ShowErrorMsg("保存DIP配置失败: " + ex.Message);
            }
        }
    }
}
