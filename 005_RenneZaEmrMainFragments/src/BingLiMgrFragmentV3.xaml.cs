/*
 * Manages case-record tabs in which editable case documents share one DocView instead of each tab
 * holding its own view. AddItem and ShowItem rebind DocView.DataContext to the selected document's
 * view model from DocVmMap, hiding the previous document and restoring the new one. Other
 * fragments go through the base tab handling with the DocView row collapsed. CloseItem and
 * OnClosing first switch to a document's tab so that DocView runs the closing check for that
 * document.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using RenneZa.Common.Fragments;
using RenneZa.Emr.Main.Fragments.BingLi;
using RenneZa.Emr.Main.Fragments.HuanZhe;
using RenneZa.His.Common.Util;
using RenneZa.Emr.Main.Controls;
using Fragment = RenneZa.Common.Fragments.Fragment;
using RenneZa.Common.Constant;
using System.Windows.Controls;
using HC.View;

namespace RenneZa.Emr.Main.Fragments {
  public partial class BingLiMgrFragmentV3 : TabControlFragment {
    public static readonly int MODULE_ID = 901000;//fragment的模块ID

    /// <summary>
    /// Maps each document tab's tag to its view model; tags absent here belong to ordinary tabs
    /// handled by the base class.
    /// </summary>
    private Dictionary<Object, EditPatientBLDocFgmVM> DocVmMap = new Dictionary<object, EditPatientBLDocFgmVM>();
    /// <summary>
    /// Tag of the document currently bound to DocView, or null when none is bound, as right after a
    /// close.
    /// </summary>
    private Object CurDocTag = null;

    public BingLiMgrFragmentV3() {
      InitializeComponent();
      this.GotFocus += (s, e) => {
        if (TabControl.SelectedItem == null) {
          CaseDocFinder.Instance.SetDoc(null);
          return;
        }
        SelfCloseTabItem item = TabControl.SelectedItem as SelfCloseTabItem;
        if (item == null) {
          CaseDocFinder.Instance.SetDoc(null);
          return;
        }
        EditPatientBLDocFgm doc = item.Content as EditPatientBLDocFgm;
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
      base.TabControl = TabControl;
      HuanZheMgrView.ParentFragment = this;
      Model.HuanZheMgrVM = HuanZheMgrView.Model;
      HuanZheMgrView.Model.IsShowSetting = true;
      Model.Fragment = this;
      Model.Fragment.DocView = DocView;

      //切换Tab时隐藏上一个打印病历并显示选中项
      TabControl.SelectionChanged += (s, e) => {
        // When a print document's tab is left, it is collapsed; ShowItem then restores the newly
        // selected tab.
        if (TabControl.SelectedItem == null) return;
        if (e.RemovedItems.Count > 0) {
          SelfCloseTabItem oldTabItem = e.RemovedItems[0] as SelfCloseTabItem;
          //上一个Tab是打印病历
          if (oldTabItem?.Content is PrintPatientBLDocFgm doc) {
            doc.Visibility = Visibility.Collapsed;
          }
        }

        SelfCloseTabItem item = TabControl.SelectedItem as SelfCloseTabItem;
        if (item != null) {
          ShowItem(item.Tag);
        }
      };
    }


    protected override void OnFragmentLoaded(object sender, RoutedEventArgs e) {
      base.OnFragmentLoaded(sender, e);
      Model.Init();
    }

    public override bool HasItem(object tag) {
      foreach (TabItem item in TabControl.Items) {
        if (Object.Equals(tag, item.Tag)) return true;
      }
      return false;
    }

    public override void AddItem(string title, object vm, object tag, object fragment) {
      // Non-document fragments take the base path with the DocView row collapsed.
      if (!(fragment is EditPatientBLDocFgm doc)) {
        HiddenDocView();
        base.AddItem(title, vm, tag, fragment);
        return;
      }
      ShowDovView();
      // Dictionary.Add throws if the tag is already mapped, so each document tag can be added only
      // once.
      DocVmMap.Add(tag, doc.Model);
      // Hide the outgoing case before DocView is rebound to the new one.
      if (CurDocTag != null)
        DocVmMap[CurDocTag].BLDocViewModel.HiddenDoc();
      CurDocTag = tag;
      DocView.DataContext = doc.Model;
      DocView.Visibility = Visibility.Visible;
      // The tab carries only title, view model and tag; its document is shown through DocView, and
      // self-closing calls back into CloseItem via FgmV3.
      SelfCloseTabItemV3 item = new SelfCloseTabItemV3() {
        Title = title,
        DataContext = vm,
        Tag = tag,
        FgmV3 = this,
      };
      TabControl.Items.Add(item);
      TabControl.SelectedItem = item;
      doc.Visibility = Visibility.Visible;
      doc.Model.BLDocViewModel.IsEnable = true;
    }

    /// <summary>
    /// For tags outside DocVmMap, only PrintPatientBLDocFgm content is made visible before the base
    /// selection.
    /// </summary>
    public override void ShowItem(object item) {
      if (!DocVmMap.ContainsKey(item)) {
        HiddenDocView();
        PrintPatientBLDocFgm doc = GetItemByTag(item) as PrintPatientBLDocFgm;
        if (doc != null) {
          doc.Visibility = Visibility.Visible;
        }
        base.ShowItem(item);
        return;
      }
      ShowDovView();
      // Reselecting the bound document does nothing. This also ends the re-entry when setting
      // SelectedItem below raises SelectionChanged and calls ShowItem again, because CurDocTag
      // already equals the tag.
      if (item == CurDocTag) return;
      foreach (TabItem temp in TabControl.Items) {
        if (Object.Equals(item, temp.Tag)) {
          if (CurDocTag != null)
            DocVmMap[CurDocTag].BLDocViewModel.HiddenDoc();
          CurDocTag = item;
          EditPatientBLDocFgmVM docVm = DocVmMap[item];
          DocView.DataContext = docVm;
          docVm.BLDocViewModel.ReShowDoc();
          TabControl.SelectedItem = temp;
          DocView.Visibility = Visibility.Visible;
          break;
        }
      }
    }

    public override object GetItemByTag(object tag) {
      if (!DocVmMap.ContainsKey(tag)) {
        return base.GetItemByTag(tag);
      }
      // Only the bound document has a view, namely DocView; other document tags return null.
      if (CurDocTag == tag) return DocView;
      return null;
    }

    public override bool CloseItem(object tag) {
      if (!DocVmMap.ContainsKey(tag)) {
        return base.CloseItem(tag);
      }
      foreach (TabItem item in TabControl.Items) {
        if (Object.Equals(tag, item.Tag)) {
          // Switching first makes DocView show this document, so the closing check runs against
          // it; a cancel leaves the tab open and returns false.
          ShowItem(tag);
          CancelEventArgs closeEvent = new CancelEventArgs();
          DocView.OnClosing(closeEvent);
          if (closeEvent.Cancel) return false;
          TabControl.Items.Remove(item);
          // CurDocTag is cleared afterwards so that the next ShowItem rebinds DocView instead of
          // returning early.
          DocVmMap[tag].BLDocViewModel = null;
          DocVmMap.Remove(tag);
          CurDocTag = null;
          break;
        }
      }
      if (TabControl.Items.Count == 0) {
        DocView.Visibility = Visibility.Collapsed;
      }
      return true;
    }

    public override void OnClosing(CancelEventArgs e) {
      foreach (TabItem item in TabControl.Items) {
        // Ordinary tabs forward the event to their Fragment content, and the first cancel stops
        // the loop.
        if (!DocVmMap.ContainsKey(item.Tag)) {
          Fragment fgm = item.Content as Fragment;
          if (fgm == null) continue;
          fgm.OnClosing(e);
          if (e.Cancel) {
            return;
          } else {
            continue;
          }
        }
        // Each document is bound in turn so that DocView checks it; a cancel leaves that tab
        // showing.
        ShowItem(item.Tag);
        DocView.OnClosing(e);
        if (e.Cancel) return;
      }
      GC.Collect();
    }

    private void HiddenDocView() {
      // Collapses the DocView row. ShowDovView gives that row the remaining space again and sizes
      // row0 to its content.
      row0.Height = new GridLength(1, GridUnitType.Star);
      row1.Height = new GridLength(0);
    }

    private void ShowDovView() {
      row0.Height = GridLength.Auto;
      row1.Height = new GridLength(1, GridUnitType.Star);
    }
  }

  /// <summary>
  /// A tab item whose self-close goes through the owning fragment's CloseItem, so document cleanup
  /// and closing checks run.
  /// </summary>
  public class SelfCloseTabItemV3 : SelfCloseTabItem {
    BingLiMgrFragmentV3 fgmV3;
    public BingLiMgrFragmentV3 FgmV3 {
      get { return fgmV3; }
      set {
        fgmV3 = value;
      }
    }

    protected override void OnSelfClose() {
      fgmV3.CloseItem(Tag);
    }
  }
}
