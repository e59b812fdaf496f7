/*
 * Loads inpatient dispensing orders, their drug lines and the drug tracing codes behind a
 * master-detail dispensing screen. OnGetStoreList fetches the order list and selects the first
 * order. OnPrescriptionChange loads that order's lines, optionally merging them.
 * OnPrescriptionDetailChange loads tracing codes for the selected line, and TracingRebinding loads
 * every code of the order and hands them to TracingBindingOrRepeat. The methods share state only
 * through the view model's selected-row and data properties, so each relies on the rows set by the
 * one before.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Dynamic;
using System.Linq;
using System.Threading.Tasks;
using Renneza.Service.Client;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.His.Common;
using RenneZa.His.Models.Model;
using RenneZa.His.Models.View;

namespace RenneZa.His.YaoFang.Fragments
{
public partial class ZhuYuanFaYaoViewModel : ListViewModel<ExpandoObject>
{
  internal async void OnGetStoreList(string patientCode, string patientId)
  {
    try
    {
      this.Loading?.Show(null);
      // The date span is checked before any request; a violation throws and is reported by the
      // catch block as an error alert.
      DateTimeUtil.CheckDateSpanLimit(this.BeginDate, this.EndDate, 2);
      DateTime from = DateTimeUtil.DateTimeToStart(new DateTime?(this.BeginDate));
      DateTime to = DateTimeUtil.DateTimeToEnd(new DateTime?(this.EndDate));
      long userId = 0;
      // operationId is the user id when the filter is 1 and the department id when it is 2, but
      // only if IsControlKuFang is on; otherwise it stays 0.
      int operationFilter = SysConstant.ControlKuFangType;
      if (SysConstant.IsControlKuFang && operationFilter == 1)
        userId = RenneZa.His.Common.His.his.UserId;
      else if (SysConstant.IsControlKuFang && operationFilter == 2)
        userId = RenneZa.His.Common.His.his.DepartmentIdInt;
      string commitUser = this.FaYaoRenYuanName;
      // isUnSubmit is "1" when FaYaoState is true. The dates are sent as timestamps of the start
      // of BeginDate's day and the end of EndDate's day.
      List<YaoFangPrescription> prescriptions = await ServiceRequestV2.Get("/prescription/queryMedicationPrescriptionList").Arg("patientCode", patientCode).Arg("patientId", patientId).Arg("isUnSubmit", this.FaYaoState ? "1" : "0").Arg("uku", YaoFangCode).Arg("deptId", KaiDanKeShiCode).Arg("beginTime", DateTimeUtil.DateTimeToLongTimeStamp(new DateTime?(from)).ToString()).Arg("endTime", DateTimeUtil.DateTimeToLongTimeStamp(new DateTime?(to)).ToString()).Arg("searchKey", SearchKey).Arg("operationFilter", operationFilter).Arg("operationId", userId).Arg("commitUser", "".Equals(commitUser) ? "" : commitUser).RequestList<YaoFangPrescription>();
      this.PrescriptionDatas = new ObservableCollection<YaoFangPrescription>((IEnumerable<YaoFangPrescription>) prescriptions);
      // An empty or null result selects a blank YaoFangPrescription rather than null.
      if (prescriptions?.Count > 0)
      {
        this.PrescriptionRow = prescriptions[0];
        // Setting GzHealthPatientCode here makes OnPrescriptionChange call OnCommandSubmit once
        // this order's lines load.
        if (!string.IsNullOrEmpty(patientCode))
          this.PrescriptionRow.GzHealthPatientCode = patientCode;
      }
      else
        this.PrescriptionRow = new YaoFangPrescription();
      WdWinUtils.Alert(this.Messager, $"获取发药单列表成功共\"{prescriptions?.Count ?? 0}\"条", IconType.Success, "药房发药");
    }
    catch (Exception ex)
    {
      WdWinUtils.Alert(this.Messager, ex.Message, IconType.Error, "药房发药");
    }
    finally
    {
      this.Loading?.Hide();
    }
  }

  internal async Task OnPrescriptionChange(object obj)
  {
    try
    {
      this.Loading?.Show(null);
      // Details and tracing codes are cleared first, so a failed load or an order without
      // PrescriptNo leaves nothing from the previous order on screen.
      this.PrescriptionDetailDatas = null;
      this.YfTracingCodeDatas = null;
      YaoFangPrescription prescriptionRow = this.PrescriptionRow;
      if (prescriptionRow != null && !string.IsNullOrEmpty(prescriptionRow.PrescriptNo))
      {
        List<ZyYaoFangPrescriptionDetail> source = await ServiceRequestV2.Get("/prescription/queryZyPrescriptionDetail").Arg("prescriptNo", prescriptionRow.PrescriptNo).RequestList<ZyYaoFangPrescriptionDetail>();
        // Each raw line goes through GetYbMatchItemByCode before any merging.
        foreach (ZyYaoFangPrescriptionDetail yaoFangPrescriptionDetail in source)
          HisUtils.GetYbMatchItemByCode(yaoFangPrescriptionDetail.ItemCode, (object) yaoFangPrescriptionDetail, RenneZa.His.Common.His.his.IsShowCountryInfo, RenneZa.His.Common.His.his.IsShowCountryInfo, 0);
        if (this.IsShowMerged)
        {
          // Lines that are equal on all seventeen key fields collapse into one new line whose
          // Amount is the sum. For example, two lines with the same drug, batch and time and
          // Amounts 2 and 3 become one line with Amount 5. Id is not in the key, so merged lines
          // keep only the key fields and Amount.
          List<ZyYaoFangPrescriptionDetail> list = source.GroupBy(m => new
          {
            m.PrescriptNo,
            m.ItemCode,
            m.ItemName,
            m.Unit,
            m.Dosage,
            m.DosageUnit,
            m.Frequency,
            m.Usage,
            m.Sample,
            m.SampleUnit,
            m.Supplier,
            m.DrugBatchNo,
            m.Executor,
            m.CreatedTime,
            m.Mo,
            m.SupplierInvoiceCost,
            m.MedicationGroupNo
          }).Select(group =>
          {
            ZyYaoFangPrescriptionDetail prescriptionDetail = new ZyYaoFangPrescriptionDetail()
            {
              PrescriptNo = group.Key.PrescriptNo,
              ItemCode = group.Key.ItemCode,
              ItemName = group.Key.ItemName,
              Unit = group.Key.Unit,
              Dosage = group.Key.Dosage,
              DosageUnit = group.Key.DosageUnit,
              Frequency = group.Key.Frequency,
              Usage = group.Key.Usage,
              Sample = group.Key.Sample,
              SampleUnit = group.Key.SampleUnit,
              Supplier = group.Key.Supplier,
              DrugBatchNo = group.Key.DrugBatchNo,
              Executor = group.Key.Executor,
              CreatedTime = group.Key.CreatedTime,
              Mo = group.Key.Mo,
              SupplierInvoiceCost = group.Key.SupplierInvoiceCost,
              MedicationGroupNo = group.Key.MedicationGroupNo,
              Amount = group.Sum(x => x.Amount)
            };
            return prescriptionDetail;
          }).ToList();
          this.PrescriptionDetailDatas = new List<ZyYaoFangPrescriptionDetail>(list);
        }
        else
          this.PrescriptionDetailDatas = source;
        // The selected detail row is the first raw line even in merged mode, so it keeps its own
        // Id for the tracing-code lookup.
        if (source?.Count > 0)
          this.PrescriptionDetailRow = source[0];
        // IsJmyp is computed from the raw lines, not the merged ones.
        this.IsJmyp = this.HaveDrugJs(source);
        // Orders carrying GzHealthPatientCode go on to the dispensing confirmation (OnCommandSubmit)
        // once their lines are loaded.
        if (!string.IsNullOrWhiteSpace(prescriptionRow.GzHealthPatientCode))
          this.OnCommandSubmit(null);
      }
    }
    catch (Exception ex)
    {
      WdWinUtils.Alert(this.Messager, ex.Message, IconType.Error, "药房发药");
    }
    finally
    {
      this.Loading?.Hide();
    }
  }

  internal async Task OnPrescriptionDetailChange(object obj)
  {
    // Any failure here leaves YfTracingCodeDatas null and shows no message.
    try
    {
      this.Loading?.Show(null);
      this.YfTracingCodeDatas = null;
      // Tracing codes are loaded only when FaYaoState is false and UseTracingCode is true.
      if (!(this.FaYaoState || !this.UseTracingCode))
      {
        YaoFangPrescription prescriptionRow = this.PrescriptionRow;
        if (prescriptionRow != null && !string.IsNullOrEmpty(prescriptionRow.PrescriptNo))
        {
          ZyYaoFangPrescriptionDetail detailRow = this.PrescriptionDetailRow;
          // This skips a detail row left over from a different order.
          if (detailRow != null && prescriptionRow.PrescriptNo.Equals(detailRow.PrescriptNo))
          {
            List<YfTracingCode> yfTracingCodeList = await ServiceRequestV2.Get("/prescription/queryYfTracingCodeByRowId").Arg("patientCode", prescriptionRow.PatientCode).Arg("prescriptNo", prescriptionRow.PrescriptNo).Arg("rowId", detailRow.Id).RequestList<YfTracingCode>();
            this.YfTracingCodeDatas = yfTracingCodeList;
          }
        }
      }
    }
    catch (Exception)
    {
    }
    finally
    {
      this.Loading?.Hide();
    }
  }

  /// <summary>
  /// Unlike the other loaders, this method shows no loading indicator.
  /// </summary>
  internal async void TracingRebinding(object obj)
  {
    YaoFangPrescription prescriptionRow = this.PrescriptionRow;
    if (prescriptionRow == null)
      return;
    List<ZyYaoFangPrescriptionDetail> detailDatas = this.PrescriptionDetailDatas;
    if (detailDatas == null || detailDatas.Count == 0)
    {
      WdWinUtils.Alert(this.Messager, "请先选择详情数据", IconType.Error, "药房发药");
      return;
    }
    // This rejects detail data that still belongs to a previously selected order.
    if (!prescriptionRow.PrescriptNo.Equals(detailDatas[0].PrescriptNo))
    {
      WdWinUtils.Alert(this.Messager, "请先选择详情数据", IconType.Error, "药房发药");
      return;
    }
    try
    {
      this.YfTracingCodeDatas = null;
      // An empty rowId asks for the codes of the whole order instead of a single line.
      List<YfTracingCode> yfTracingCodes = await ServiceRequestV2.Get("/prescription/queryYfTracingCodeByRowId").Arg("patientCode", prescriptionRow.PatientCode).Arg("prescriptNo", prescriptionRow.PrescriptNo).Arg("rowId", "").RequestList<YfTracingCode>();
      List<YfTracingCode> codeDatas = this.TracingBindingOrRepeat(prescriptionRow.PatientCode, prescriptionRow.Name, this.PrescriptionDetailDatas, yfTracingCodes);
      // When TracingBindingOrRepeat returns null, the list stays cleared.
      if (codeDatas != null)
        this.YfTracingCodeDatas = codeDatas;
    }
    catch (Exception ex)
    {
      WdWinUtils.Alert(this.Messager, ex.Message, IconType.Error, "药房发药");
    }
  }
}
}
