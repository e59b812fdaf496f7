/*
 * Loads the common settings page's values from HisConfiguration into its Model when the fragment
 * is built, and writes them back when it closes. Each read supplies a default used when the key is
 * unset. On close it also saves printer, card reader, home display and preset treatment type
 * values that this constructor does not read, so those depend on Model.InitData or bindings to
 * fill them.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using RenneZa.Common;
using RenneZa.Common.Constant;
using RenneZa.Common.Extension;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.His.Common.Util;
using RenneZa.His.Models.Db;
using RenneZa.His.Models.View;

namespace RenneZa.Admin.Fragments.Setting
{
    /// <summary>
    /// SettingsCommonFragment.xaml 的交互逻辑
    /// </summary>
    public  partial class SettingsCommonFragment:Fragment
    {
        public SettingsCommonFragment()
        {
            
            InitializeComponent();

            // Defaults to 60 when no lock time has been configured.
            Model.LockTime = HisConfiguration.GetIntConfig("启动后自动锁屏的时间", 60);

            Model.IsAutoCloseMenu = HisConfiguration.GetBoolConfig("菜单栏自动收起", false);
            Model.IsUseSpaceSearch = HisConfiguration.GetBoolConfig("输入空格进行模糊查询", false);
            Model.IsReportPageSettingEnable = HisConfiguration.GetBoolConfig("zy_print_isrep", false);
            Model.LocalIpAddress = HisConfiguration.GetConfig(CacheConstant.LocalIpAddress,"");
            Model.DeptValue = HisConfiguration.GetConfig(CacheConstant.LoginDefaultDept, "");
            Model.ZyStationDefault = HisConfiguration.GetConfig(CacheConstant.ZyStationDefaultIndex, "");
            // Runs after the configured values are assigned, so InitData sees them already set.
            Model.InitData();
        }
        public override void OnClosed(EventArgs e)
        {
            // The base close logic runs first, then every setting is persisted.
            base.OnClosed(e);
            //保存当前锁屏设置
            int lockTime = Model.LockTime;
            // Values above 600 are capped when saved, so 900 is stored as 600. Lower values,
            // including zero or negatives, are kept as they are.
            HisConfiguration.SetConfig("启动后自动锁屏的时间", lockTime > 600 ? 600 : lockTime);
            HisConfiguration.SetConfig("首页显示方式", Model.TopShowType);
            HisConfiguration.SetConfig("菜单栏自动收起", Model.IsAutoCloseMenu);
            HisConfiguration.SetConfig("输入空格进行模糊查询", Model.IsUseSpaceSearch);
            HisConfiguration.SetConfig("预置的诊疗类型", Model.SelMzYzLxValue);
            HisConfiguration.SetConfig("门诊发票打印机", Model.MzfpPrinter);
            HisConfiguration.SetConfig("住院医疗发票打印机", Model.YjjPrinter);
            HisConfiguration.SetConfig("住院发票打印机", Model.ZyfpPrinter);
            HisConfiguration.SetConfig("zy_print_isrep", Model.IsReportPageSettingEnable);
            HisConfiguration.SetConfig(CacheConstant.LocalIpAddress,Model.LocalIpAddress);
            HisConfiguration.SetConfig("gy_login_CardReader", Model.SelCardReaderValue);
            HisConfiguration.SetConfig(CacheConstant.LoginDefaultDept, Model.DeptValue);
            HisConfiguration.SetConfig(CacheConstant.ZyStationDefaultIndex, Model.ZyStationDefault);//住院病区医师工作站默认站点
        }
    }
}
