/*
 * Helpers for the case-home upload view model: one copies a named field of the Patient record to
 * the clipboard, one reports a failed save and reloads the current page, and one moves settlement
 * cost values into the payment map under new keys.
 */
using System;
using System.Collections.Generic;
using RenneZa.Common;
using RenneZa.Common.Fragments;
using RenneZa.His.Models;
using System.Windows.Controls;
using System.Windows;
using RenneZa.Common.Constant;
using log4net;
using RenneZa.His.Common;
using RenneZa.Emr.Models;
using RenneZa.His.Common.HisCache;
using RenneZa.His.YiBao.Model;
using RenneZa.His.YiBao.Fragments;
using RenneZa.His.YiBao.Service;

namespace RenneZa.His.YiBao.Plug.GuiZhou.Fragments.Case
{
  public partial class UploadCaseHomeToYBMgrFgmVM : ListViewModel<object>
  {
      private void CopyPatientField(object dynamicClass)
      {
          if (dynamicClass == null || Patient == null)
              return;
          try
          {
              // Patient is read as a dictionary so the field can be looked up by the text of
              // dynamicClass; a failed cast or any other exception in this block is caught and
              // ignored.
              var dict = (IDictionary<string, object>) Patient;
              if (!dict.ContainsKey(dynamicClass.ToString())) return;
              var obj = dict[dynamicClass.ToString()]?.ToString();
              if(string.IsNullOrEmpty(obj))return;
              Clipboard.SetText(obj);
              ShowSuccessMsg("复制成功！" + obj);
          }
          catch (Exception)
          {
          }
      }

      private void ShowLoadFailure()
      {
          ShowErrorMsg("保存？？", IconType.Info);
          // Reloads the page at PageIndex so the list stays on the current page.
          LoadData(PageIndex);
      }

      /// <summary>
      /// State of one outpatient settlement upload, handed by ref to CopyYbCostToPayMap: the
      /// settlement's cost properties read from the centre, and the payment map built from them.
      /// </summary>
      private struct YbPayContext
      {
          public Dictionary<string, string> ybCostProperties;
          public Dictionary<string, string> ybPayMap;
      }

      /// <summary>
      /// Copies only when code exists with a non-empty value, so an earlier ybPayMap[name] entry is
      /// kept otherwise; both dictionaries must be non-null.
      /// </summary>
      private static void CopyYbCostToPayMap(string code, string name, ref YbPayContext vm)
      {
          if (vm.ybCostProperties.ContainsKey(code) && !string.IsNullOrEmpty(vm.ybCostProperties[code]))
              vm.ybPayMap[name] = vm.ybCostProperties[code];
      }
  }
}
