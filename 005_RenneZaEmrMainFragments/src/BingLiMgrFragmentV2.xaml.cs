using System;
using System.ComponentModel;
using System.Windows;
using RenneZa.Common.Fragments;
using RenneZa.Emr.Main.Fragments.BingLi;
using RenneZa.Emr.Main.Fragments.HuanZhe;
using RenneZa.His.Common;
using RenneZa.His.Common.Util;
using RenneZa.Emr.Main.Controls;
using Fragment = RenneZa.Common.Fragments.Fragment;
using RenneZa.Common.Constant;
using System.Windows.Controls;
using HC.View;
using Xceed.Wpf.AvalonDock.Layout;
using System.Collections.Generic;

namespace RenneZa.Emr.Main.Fragments {
  public partial class BingLiMgrFragmentV2 : TabControlFragmentV2 {
    public static readonly int MODULE_ID = 901000;//fragment的模块ID
    public BingLiMgrFragmentV2() {
      InitializeComponent();
      DockingManager.PreviewMouseLeftButtonDown += (sender, args) => { };
      this.GotFocus += (s, e) => {
        if (TabControl.SelectedContent == null) {
          CaseDocFinder.Instance.SetDoc(null);
          return;
        }
        EditPatientBLDocFgm doc = TabControl.SelectedContent.Content as EditPatientBLDocFgm;
        if (doc == null) {
          CaseDocFinder.Instance.SetDoc(null);
          return;
        }
        if (doc.Model.EmrVM.EmrView.ReadOnly) {
          CaseDocFinder.Instance.SetDoc(null);
          return;
        }
        CaseDocFinder.Instance.SetDoc(doc.Model);
      };
      this.LostFocus += (s, e) => {
        CaseDocFinder.Instance.SetDoc(null);
      };
      Model.ModuleId = MODULE_ID;
      TabControl = this.DocumentPanel;
      HuanZheMgrView.ParentFragment = this;
      Model.HuanZheMgrVM = HuanZheMgrView.Model;
      HuanZheMgrView.Model.IsShowSetting = true;
      Model.Fragment = this;
      //监控设置更改
      string mode = HisConfiguration.GetConfig(CaseOpenModeSettingFgmVM.CASE_OPEN_MODE, CaseOpenModeSettingFgmVM.DEFAULT_CASE_OPEN_MODE);
      HisConfiguration.OnHisConfigurationChanged += args => {
        if (args.Mode == HisConfigurationChangedMode.Set) {
          // A set counts an item that appears in more than one collection only once.
          var openedItems = new HashSet<object>();
          foreach (LayoutContent item in TabControl.Children) {
            openedItems.Add(item);
          }
          foreach (var item in FloatingItems) {
            openedItems.Add(item);
          }
          foreach (var item in WindowItems) {
            openedItems.Add(item);
          }
          // The user is asked only when something is open. Declining keeps the current mode.
          if (openedItems.Count > 0) {
            //提示是否关闭所有已打开的病历
            if (WdWinUtils.AskYesNo("切换浮动模式需要关闭所有病历，是否关闭", "确认") != MessageBoxResult.Yes) {
              return;
            }
          }
          // Only layout documents and windows are closed. Anything else, or a refused close,
          // leaves count short.
          int count = 0;
          foreach (var item in openedItems) {
            if (item is CaseLayoutDocument layoutDocument) {
              if (CloseItem(layoutDocument.Tag)) {
                count++;
              }
            } else if (item is Window wdWindow) {
              if (CloseItem(wdWindow.Tag)) {
                count++;
              }
            }
          }
          // If any case stays open, the mode is not switched, so open cases never run under a
          // different mode.
          if (openedItems.Count != count) {
            WdWinUtils.Alert("关闭病历异常，请手动检查", "提示");
            return;
          }
          // A null value makes both flags false, which means the tabbed mode.
          mode = args.NewValue?.ToString();
          IsAutoFloat = CaseOpenModeSettingFgmVM.FLOAT.Equals(mode);
          IsUseWindow = CaseOpenModeSettingFgmVM.USE_WINDOW.Equals(mode);
          //提醒需要重新打开
          Model.ShowErrorMsg("配置已经更改！病历以新设置再次打开后生效", IconType.Info);
        }
      };
      IsAutoFloat = CaseOpenModeSettingFgmVM.FLOAT.Equals(mode);
      IsUseWindow = CaseOpenModeSettingFgmVM.USE_WINDOW.Equals(mode);
    }

    protected override void OnFragmentLoaded(object sender, RoutedEventArgs e) {
      base.OnFragmentLoaded(sender, e);
      Model.Init();
    }
  }
}
