using System;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using RenneZa.Common;
using RenneZa.Common.Fragments;
using RenneZa.Common.Model.View;
using RenneZa.Emr.Main.Commons;
using RenneZa.His.Common;
using RenneZa.His.Models;
using RenneZa.His.Models.Db;
using RenneZa.His.Models.Model;
using RenneZa.His.Models.View;
using RenneZa.His.YiBao.Service;
using RenneZa.His.ZhuYuan.Fragments.Cost;
using RenneZa.His.ZhuYuan.Fragments.Fare;
using RenneZa.Lis.Agreement;


namespace RenneZa.His.ZhuYuan.Fragments.Cost
{
 public partial class PatientCostQueryFgmVM : ModalViewModel
 {
#pragma warning disable CS1591
  [MethodImpl(MethodImplOptions.NoInlining)]
  private void OnFareBackCommand(object obj)
  {
   // Both rights are required. Missing either one stops the refund before the dialog is built.
   if (RenneZa.His.Common.His.HaveRight(HisSysRight.SYS_Right_5000000010) == false ||
    RenneZa.His.Common.His.HaveRight(HisSysRight.SYS_Right_5000000011) == false)
   {
    WdWinUtils.Alert("没有权限进行退费操作", "提示");
    return;
   }
   // The dialog gets a snapshot of the current patient fields. Money.Value requires
   // PatientInfo.Money to hold a value.
   YiZhuFareBackFragment dialog = new YiZhuFareBackFragment(new ZhuYuanRegisterInfo()
   {
    RegisterId = this.ZhuYuanNo,
    Name = this.PatientInfo.Name,
    SexName = this.Domain.SexMap[this.PatientInfo.Sex]?.ToString(),
    BedNo = this.PatientInfo.BedNo,
    LeftMoeny = this.PatientInfo.Balance.ToString(),
    Money = this.PatientInfo.Money.Value,
   });
   dialog.Model.Title = "退费";
   this.Fragment.ParentFragment.FragmentStackPush(new FragmentHolder(dialog, false)); 
  }

#if false // repeat: PrintChuFang of another version (YiZhuUtils, CloudSyncUtils); the copy built is .13's
  [MethodImpl(MethodImplOptions.NoInlining)]
  private async void PrintChuFang(IDictionary<string, object> printParams,
   bool useA5, bool isPreview)
  {
   // Null parameters mean there is nothing to mark, so no status update runs.
   if (printParams == null) return;
   string date = (string)printParams.ItemEx("BeginTime", "");
   // The status update runs off the UI thread. A missing "BeginTime" key yields the empty string
   // default.
   await Task.Run(() => YiZhuUtils.UpdateFeeItemPrintStatus(this.ZhuYuanNo, null, CloudSyncUtils.BeginTime, date, "处方"));
  }

#endif
#if false // another version's summary and charge-slip prints: they only mark the sheets printed, through YiZhuUtils.UpdateBlanceHasPrint/UpdateFeeItemPrintStatus, CloudSyncUtils.BeginTime, ReportCenter report ids, MedicalType codes, Domain.ReportMap and IDictionary.ItemEx, which no part has; their menu keys in .13 stand under #if false with them
  [MethodImpl(MethodImplOptions.NoInlining)]
  private async void PrintHuiZong(Dictionary<string, object> printParams,
   bool byType, bool isPreview)
  {
   if (printParams == null) return;
   string date = (string)printParams.ItemEx("BeginTime", "");
   string date2 = (string)printParams.ItemEx("EndTime", "");
   string reportId = ReportCenter.hisChargeListR;
   string printName = ReportCenter.hisChargeListP;
   if (byType == true)
   {
    // "_sequence_" gives the detail report its grouping order. The else branch removes it so a
    // reused dictionary does not carry it into the list report.
    printParams["_sequence_"] =
     new List<string>()
     {
      "西药",
      "成药",
      "中药",
      "材料",
      "检查",
      "化验",
      "放射",
      "治疗",
      "手术",
      "护理",
      "治疗",
      "血费",
      "西药",
      "床位",
      "诊金",
      "其他",
     }; 
    reportId = ReportCenter.hisZhuYuanCostDetailR;
    printName = ReportCenter.hisZhuYuanCostDetailP;
   }
   else
   {
    printParams.Remove("_sequence_");
    reportId = ReportCenter.hisZhuYuanCostListR;
    printName = ReportCenter.hisZhuYuanCostListP;
   }
   // Both sheet labels are marked in one background task, whichever report was chosen.
   await Task.Run(() =>
   {
    YiZhuUtils.UpdateBlanceHasPrint(this.ZhuYuanNo, CloudSyncUtils.BeginTime, date, "清单", this.ZhuYuanNo);
    YiZhuUtils.UpdateBlanceHasPrint(this.ZhuYuanNo, CloudSyncUtils.BeginTime, date, "明细", this.ZhuYuanNo);
   });
  }

  [MethodImpl(MethodImplOptions.NoInlining)]
  private async void PrintJiFeiDan(Dictionary<string, object> printParams,
   bool isPreview)
  {
   if (printParams == null) return;
   string reportId = ReportCenter.hisCostJiFeiDanR;
   // These four medical types share one report. Because of the else-if, the empty-parameter report
   // applies only to other types.
   if (this.PatientInfo.MedicalTypeId == MedicalType.MEDICAL_CODE_ZFFC_1 ||
    this.PatientInfo.MedicalTypeId == MedicalType.MEDICAL_CODE_ZFFC_2 ||
    this.PatientInfo.MedicalTypeId == MedicalType.MEDICAL_CODE_ZFFC_3 ||
    this.PatientInfo.MedicalTypeId == MedicalType.MEDICAL_CODE_ZFFC_4)
   {
    reportId = ReportCenter.hisCostJiFeiDanPSPFCR;
   }
   else if (printParams.Count == 0)
   {
    reportId = ReportCenter.hisCostJiFeiDanPSP2R;
   }

   // If ReportMap has no definition for the chosen report, nothing is marked printed.
   if (this.Domain.ReportMap.ContainsKey(reportId) == false)
   {
    return;
   }
   string date = (string)printParams.ItemEx("BeginTime", "");
   await Task.Run(() => YiZhuUtils.UpdateFeeItemPrintStatus(this.ZhuYuanNo, null, CloudSyncUtils.BeginTime, date, "记费单"));
  }

#endif
  [MethodImpl(MethodImplOptions.NoInlining)]
  private Dictionary<string, object> BuildPatientPrintParams(PatientCostModel dr)
  {
   // Age is cut after its first unit, years checked before months: "3岁2月" becomes "3岁" and "5月10天"
   // becomes "5月".
   var ageString = this.PatientInfo.Age;
   if (string.IsNullOrEmpty(ageString) == false)
   {
    if (ageString.IndexOf("岁") > -1)
    {
     ageString = ageString.Substring(0, ageString.IndexOf("岁") + 1);
    }
    else if (ageString.IndexOf("月") > -1)
    {
     ageString = ageString.Substring(0, ageString.IndexOf("月") + 1);
    }
   }

   var dict = new Dictionary<string, object>();
   // Begin and End are added only when set, so the report sees absent keys rather than nulls.
   string begin = this.Begin.HasValue ? this.Begin.Value.ToString("yyyy-MM-dd HH:mm:ss") : null;
   string end = this.End.HasValue ? this.End.Value.ToString("yyyy-MM-dd HH:mm:ss") : null;
   if (begin != null)
   {
    dict.Add("beginTime", begin);
   }
   if (end != null)
   {
    dict.Add("endTime", end);
   }
   dict.Add("registerDate",
    dr.EnterTime?.ToString("yyyy-MM-dd HH:mm:ss.fff"));
   // EnterTime must have a value here, or .Value throws InvalidOperationException.
   DateTime begin2 = dr.EnterTime.Value;
   DateTime end2;
   // For a patient not yet discharged, the stay ends now when End is not set, otherwise at End.
   // leaveDate stays empty.
   if (!dr.LeaveTime.HasValue)
   {
    if (begin != null)
    {
     if (end == null)
     {
      end2 = DateTime.Parse(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"));
     }
     else
     {
      end2 = DateTime.Parse(DateTime.Parse(end).ToString("yyyy-MM-dd HH:mm:ss.fff"));
     }
    }
    else
    {
     end2 = end == null ? DateTime.Now : DateTime.Parse(DateTime.Parse(end).ToString("yyyy-MM-dd HH:mm:ss.fff"));
    }
    dict.Add("leaveDate", "");
   }
   else
   {
    end2 =
     DateTime.Parse(Convert.ToDateTime(dr.LeaveTime).ToString("yyyy-MM-dd HH:mm:ss.fff"));
    dict.Add("leaveDate",
     Convert.ToDateTime(dr.LeaveTime).ToString("yyyy-MM-dd HH:mm:ss.fff"));
   }
   // Stay days count from admission to the end time chosen above.
   dict.Add("inhos",
    EmrCommon.BuildRuYuanDays(begin2, end2));
   dict.Add("patientName", dr.Name.ToString());
   dict.Add("sex", this.Domain.SexMap[dr.Sex]);
   // Once a leave department exists it replaces the admission department. Diagnosis below follows
   // the same rule.
   if (string.IsNullOrEmpty(dr.LeaveDeptId))
   {
    dict.Add("deptName", dr.EnterDeptName);
   }
   else
   {
    dict.Add("deptName", dr.LeaveDeptName);
   }
   dict.Add("medicalNo", dr.YiLiaoIdNo);
   dict.Add("medicalName", dr.MedicalTypeName);
   dict.Add("wardVoucher", dr.BedNo);
   dict.Add("cashVoucher", dr.ZyCode);
   dict.Add("zibaoType", dr.MedicalTypeName);
   dict.Add("age", ageString);
   dict.Add("address", dr.Address);
   if (string.IsNullOrEmpty(dr.LeaveDiagName))
   {
    dict.Add("diagnosis", dr.EnterDiagName);
   }
   else
   {
    dict.Add("diagnosis", dr.LeaveDiagName);
   }
   dict.Add("userName", RenneZa.His.Common.His.his.UserName);
   // Indexer assignment replaces an existing key, where Add would throw.
   dict["idNo"] = dr.IdNo;
   dict["deposit"] = dr.Deposit;
   dict.Add("enterTime", dr.EnterTime);
   dict.Add("chuYuanTime", "");
   dict.Add("cost", PatientInfo.Money);
   dict["cardNo"] = dr.ZyCode;
   return dict;
  }

  [MethodImpl(MethodImplOptions.NoInlining)]
  private async void TracingCodeLostFocus(object obj)
  {
   // The selected charge's tracing codes are loaded by .12's LoadYfTracingCodeData.
   await this.LoadYfTracingCodeData();
  }

#if false // another version: LoadTracingDetail reads a visit track kept in the patient's user data (FindUserData, VisitTrack, TracingService, WdHelper), and BindAgent is the admission page's insurance-card binding (MedicalCard, YiBaoInterfaceC, NewCardC, PatientExt, Emzh controls this page does not have); the page loads tracing codes with .12's LoadYfTracingCodeData and binds agents with .8's ShowBindAgent
  [MethodImpl(MethodImplOptions.NoInlining)]
  private async void LoadTracingDetail()
  {
   var tracingCode = this.PatientInfo?.FindUserData(VisitTrack.SourceName)?.SourceId;
   // Without a tracing code there is nothing to load.
   if (string.IsNullOrEmpty(tracingCode)) return;
   var result = await Task.Run(() => TracingService.LoadTracingDetail(tracingCode));
   if (result.IsOk == false)
   {
    WdWinUtils.Alert(result.Msg, "错误");
    return;
   }

   // The stored track is replaced with the freshly loaded one.
   this.PatientInfo?.FindOrCreateUserData(VisitTrack.SourceName)
    .Reset(result.VisitTrack);
   WdWinUtils.Alert(WdHelper.BuildJson(result.VisitTrack, ""));
  }

  [MethodImpl(MethodImplOptions.NoInlining)]
  private async void BindAgent(object obj)
  {
   WdWinUtils.Alert(WdHelper.BuildJson(PatientInfo, ""));
   // Each missing patient, card control or selection ends the binding silently.
   if (this.PatientInfo == null) return;
   var mainC = this.Fragment?.MedicalCard;
   if (mainC == null) return;
   if (mainC.IsSelected == false) return;
   if (mainC.SelectedItems.Count == 0) return;
   var priceLevel = mainC.SelectedItems[0] as PriceLevelModel;
   if (priceLevel == null) return;
   switch (priceLevel.Id)
   {
    case MedicalType.MEDICAL_CODE_YBYW:
    {
     if (this.Fragment.YiBaoInterfaceC.YBSelectedItem == null) return;
     var item = (this.Fragment.YiBaoInterfaceC.YBSelectedItem as YBLibraryResult).RawItem as YBInterface;
     // Registration runs only while no PatientYiBao is held. A failed RegisterAsync leaves it
     // null, so the next attempt registers again.
     if (this.Fragment.PatientYiBao == null)
     {
      PatientExt ext = new PatientExt()
      {
       PatientEntity = PatientInfo,
       YiBaoOption = new ZhuYuanRegisterYiBaoOption()
       {
        CardNo = this.Fragment.NewCardC.CardNo,
        YBType = this.Fragment.NewYBTypeC.SelectedItem as YBType,
        InterfaceId = item.Id,
        CertInfo = this.Fragment.CertInfoTb.Text,
       },
       EventHandler = this.OnYiBaoCallback,
       Page = this.Fragment.MedicalCard,
      };
      var authRet = await ext.RegisterAsync();
      if (authRet == false) return;
      this.Fragment.PatientYiBao = ext;
     }

     // Insurance info is fetched for a new registration and an existing one alike.
     await this.Fragment.RetrievePatientYiBaoInfoAsync();
    }
     break;
    case MedicalType.MEDICAL_CODE_EMZH:
    {
     Emzh_bean emzh;
     try
     {
      emzh = this.Fragment.Emzh.GetEmzhInfo(true);
      // The device is read again only to show its error message.
      if (emzh == null)
      {
       Emzh_bean emzh2 = EmzhDeviceService.ReadIdentity();
       WdWinUtils.Alert(emzh2.ErrorMsg, "提示");
       return;
      }
     }
     catch (Exception e)
     {
      WdWinUtils.Alert(e, "错误");
      return;
     }
     // 获取医保信息
     Fragment.BindEmzhPatientYiBao(emzh.Name, emzh.IdCardNo,
      emzh.CardSerialNo);
    }
     break;
   }
  }
#endif
#pragma warning restore CS1591

#pragma warning disable CS1591
  [MethodImpl(MethodImplOptions.NoInlining)]
  private void OnYiBaoCallback(YBCallbackObject o)
  {
   var option = o.Source as YBCommandParameter;
   if (option != null)
   {
    // Start and stop events only toggle the loading overlay and return before any result checks.
    if (o.Event == YBCallbackEvent.BeginCommand)
    {
     this.Fragment?.Loading?.Show(string.Format("正在查询{0}", option.Option));
     return;
    }
    else if (o.Event == YBCallbackEvent.EndCommand)
    {
     this.Fragment?.Loading?.Hide();
     return;
    }

    // Cancellation is checked before IsOk so a user cancel is not reported as a failure.
    if (o.Exception?.IsCancel ?? false)
    {
     /*用户取消*/
     return;
    }

    if (o.IsOk == false)
    {
     WdWinUtils.Alert(o.Exception.Message, "提示");
     return;
    }

#if false // another version's command AUTH_UPLOAD, which the program's YBCommand does not have: every success is reported
    if (option.Option == YBCommand.AUTH_UPLOAD)
    {
     /*保存页面说明情况后，在设置状态*/
    }
    else
#endif
    {
     WdWinUtils.Alert(string.Format("{0}成功", option.Option),
      "提示");
    }
   }
  }

#pragma warning restore CS1591
 }
} // namespace RenneZa.His.ZhuYuan.Fragments.Cost
