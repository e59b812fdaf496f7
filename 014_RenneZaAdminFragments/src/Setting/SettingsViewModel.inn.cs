/*
 * Holds the settings view model, whose single flag decides whether the about page is shown, based
 * on the current hospital code.
 */
using System;
using RenneZa.Common;
using RenneZa.Common.Constant;
using RenneZa.Common.Extension;
using RenneZa.Common.Model.View;
using RenneZa.His.Common;
using RenneZa.His.Common.Util;
using RenneZa.His.Models.View;

namespace RenneZa.Admin.Fragments.Setting
{
    public  class SettingsViewModel: ViewModelModule
    {
        public SettingsViewModel():base()
        {
            // Any hospital code starting with "1432" hides the about page. Every other code shows
            // it.
            IsShowAbout = !RenneZa.His.Common.His.his.HospitalCode.StartsWith("1432");
        }
        /// <summary>
        /// 是否显示关于页
        /// </summary>
        public bool IsShowAbout
        {
            get { return GetBool("IsShowAbout"); }
            set { SetValue(value, "IsShowAbout"); }
        }
    }
}
