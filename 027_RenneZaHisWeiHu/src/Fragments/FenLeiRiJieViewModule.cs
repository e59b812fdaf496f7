/*
 * Drives a two-mode daily settlement screen: LsjzChecked picks between settling the current user's
 * open fee window and browsing past settlement records. In the open-window mode, CommandQuery asks
 * the server for the last settlement time. It clamps and validates the end time, loads DailyCost
 * rows into FeiYongDatas, and leaves UpOptime, endOptime and RjlxTagIndex for CommandJiaoZhang to
 * submit. In the record mode, CommandQuery fills CzyFeiYongDatas; selecting a row recomputes the
 * audit buttons through CheckShenHeQuanXian, and the audit, revoke, DaHui and print commands act
 * on that row. InitData must run first, because it sets OPAll and isAudit2 and fills CzyDatas,
 * which every operator-name lookup reads.
 */
using Microsoft.CSharp.RuntimeBinder;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Dynamic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

using RenneZa.His.Common;
using RenneZa.His.Common.Helper;
using RenneZa.His.Common.HisCache;
using RenneZa.His.Models.Db;
using RenneZa.His.WeiHu.Dialogs;
using RenneZa.His.WeiHu.Model;

using RenneZa.Common;
using RenneZa.Common.Command;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;

using Renneza.Service.Client;

namespace RenneZa.His.WeiHu.Fragments
{
  using His = RenneZa.His.Common.His;

  public class FenLeiRiJieViewModule : ListViewModel<ExpandoObject>
  {
    /// <summary>
    /// Chooses which field the audit and revoke commands check: CheckStatus when true, Status when
    /// false. It is set by InitData and by CheckShenHeQuanXian, and only when the user holds right
    /// SYS_Right_5000000005.
    /// </summary>
    private bool isAudit2;
    /// <summary>
    /// Copy of RjlxValue taken only when CommandQuery reaches its end without an early return.
    /// CommandJiaoZhang sends this copy, so the submitted type matches the query that loaded
    /// FeiYongDatas even if the selector changes afterwards.
    /// </summary>
    private int RjlxTagIndex;

    /// <summary>
    /// End of the open settlement window, truncated to whole minutes by CommandQuery.
    /// LoadPayTypeDatas and CommandJiaoZhang read it, so they see the values of the most recent
    /// query.
    /// </summary>
    private DateTime endOptime { get; set; }

    /// <summary>
    /// Start of the open settlement window, read from the server's "resultWrap" value in
    /// CommandQuery and raised to a fixed floor date when it is earlier.
    /// </summary>
    private DateTime UpOptime { get; set; }

    /// <summary>
    /// True when the user holds right SYS_Right_5000000005. In record mode it lets Czy_Value filter
    /// by any operator; otherwise CommandQuery and CommandHuiZong use the logged-in user's id.
    /// </summary>
    public bool OPAll { get; set; }

    /// <summary>
    /// Host that CommonHandlePrint pushes its confirmation dialog onto; it must be assigned before
    /// that method runs.
    /// </summary>
    public Fragment Fragment { get; set; }

    /// <summary>
    /// 操作员
    /// </summary>
    public object Czy_Param
    {
      get { return GetValue<object>(); }
      set { SetValue(value); }
    }

    public object Czy_Text
    {
      get { return GetValue<object>(); }
      set { SetValue(value); }
    }

    public string Czy_Value
    {
      // In record mode, a null or empty value means no operator filter: CommandQuery sends an
      // empty czyid and CommandHuiZong falls back to the loaded record list.
      get { return GetString(); }
      set { SetValue(value); }
    }

    public bool CzyEnable
    {
      get { return GetBool(false); }
      set { SetValue(value); }
    }

    public DateTime? StartDateValue
    {
      get { return GetValue<DateTime?>(); }
      set { SetValue(value); }
    }

    public DateTime? EndDateValue
    {
      get { return GetValue<DateTime?>(); }
      set { SetValue(value); }
    }

    public Dictionary<object, object> CzyDatas
    {
      get { return GetValue<Dictionary<object, object>>(); }
      set { SetValue(value); }
    }

    public Dictionary<object, object> BrlxDatas
    {
      get { return GetValue<Dictionary<object, object>>(); }
      set { SetValue(value); }
    }

    public Dictionary<object, object> RjlxDatas
    {
      get { return GetValue<Dictionary<object, object>>(() => new Dictionary<object, object> { { "0", "未知" }, { "0.0", "门诊" }, { "1.0", "住院" } }); }
      set { SetValue(value); }
    }

    public Dictionary<object, object> ColRjlxDatas
    {
      get { return GetValue<Dictionary<object, object>>(() => new Dictionary<object, object> { { "0", "未知" }, { "-1", "全部" }, { "0.0", "门诊" }, { "1.0", "住院" } }); }
      set { SetValue(value); }
    }

    public int RjlxValue
    {
      // Sent as medicalType by every cost request and by the skip posts that CommandQuery and
      // pdFareInfo make. CommandJiaoZhang also uses it to pick the report (2 and 3 map to their
      // own reports).
      get { return GetInt(1); }
      set { SetValue(value); }
    }

    public bool LsjzChecked
    {
      get { return GetBool(); }
      // Switches the screen mode at once: ShowRelate resets the visibility, buttons and dates
      // every time this flag is set.
      set { SetValue(value); ShowRelate(); }
    }

    public bool JzrqChecked
    {
      get { return GetBool(); }
      // Ties the end picker to this flag. ShowRelate's open-window branch sets the flag to false,
      // so entering that mode locks the end picker again.
      set { SetValue(value); EndDateTimePickerEnable = value; }
    }

    /// <summary>
    /// 截止时间是否可选
    /// </summary>
    public bool EndDateTimePickerEnable
    {
      get { return GetBool(); }
      set { SetValue(value); }
    }

    public ObservableCollection<DailyCost> FeiYongDatas
    {
      get { return GetValue<ObservableCollection<DailyCost>>(); }
      set { SetValue(value); }
    }

    public DailyCost FeiYongSelItem
    {
      get { return GetValue<DailyCost>(); }
      // Loading payment combinations needs the UpOptime and endOptime from the last query;
      // clearing the selection (null) skips the load.
      set { SetValue(value); if (value != null) { LoadPayTypeDatas(); } }
    }

    public ObservableCollection<GyDayKnotRec> CzyFeiYongDatas
    {
      get { return GetValue<ObservableCollection<GyDayKnotRec>>(); }
      set { SetValue(value); }
    }

    public GyDayKnotRec CzyFeiYongSelItem
    {
      get { return GetValue<GyDayKnotRec>(); }
      // Each non-null selection reruns the permission check, so the audit, revoke and DaHui
      // buttons follow the selected row.
      set { SetValue(value); if (value != null) { CheckShenHeQuanXian(); } }
    }

    /// <summary>
    /// 攒批支付方式
    /// </summary>
    public ObservableCollection<dynamic> PayTypeDatas
    {
      get { return GetValue<ObservableCollection<dynamic>>(); }
      set { SetValue(value); }
    }

    /// <summary>
    /// 攒批支付方式结果
    /// </summary>
    public ExpandoObject PayTypeSelItem
    {
      get { return GetValue<ExpandoObject>(); }
      set { SetValue(value); }
    }

    public Dictionary<object, object> StatusDatas
    {
      get { return GetValue<Dictionary<object, object>>(() => new Dictionary<object, object> { { "", HisConstant.QUANBU }, { "0", HisConstant.WEIHEZHUN }, { "1", HisConstant.YIHEZHUN } }); }
      set { SetValue(value); }
    }

    public Dictionary<object, object> CheckStatusDatas
    {
      get
      {
        return GetValue<Dictionary<object, object>>(() => new Dictionary<object, object>
        {
          { "", HisConstant.QUANBU },
          { "0", "未审核" },
          { "1", "二级已通过" },
        });
      }
      set { SetValue(value); }
    }

    public Dictionary<object, object> RjztDatas
    {
      get { return GetValue(() => new Dictionary<object, object> { { "合计 ", "合计 " }, { "-1", "全部" }, { "0", "未审核" }, { "1", "已审核" } }); }
      set { SetValue(value); }
    }

    /// <summary>
    /// 审核按钮是否可点击
    /// </summary>
    public bool BtnShenHeEnable
    {
      get { return GetBool(); }
      set { SetValue(value); }
    }

    /// <summary>
    /// 撤销审核
    /// </summary>
    public bool BtnCheXiaoShenHeEnable
    {
      get { return GetBool(); }
      set { SetValue(value); }
    }

    /// <summary>
    /// 类别-日结类型
    /// </summary>
    public bool ColLeiBieVisible
    {
      get { return GetBool(); }
      set { SetValue(value); }
    }

    /// <summary>
    /// 状态-审核
    /// </summary>
    public bool ColShenHeRelateVisible
    {
      get { return GetBool(); }
      set { SetValue(value); }
    }

    public bool ColShenHe2RelateVisible
    {
      get { return GetBool(true); }
      set { SetValue(value); }
    }

    /// <summary>
    /// 日结状态-已审核
    /// </summary>
    public int RjztIndex
    {
      // CommandQuery maps this index to a status: 1 gives 0, 2 gives 1, and any other index gives
      // -1.
      get { return GetInt(); }
      set { SetValue(value); }
    }

    /// <summary>
    /// 汇总-审核
    /// </summary>
    public string BtnShenHeText
    {
      get { return GetString() ?? "审核"; }
      set { SetValue(value); }
    }

    public string FeiYongHuiZongText
    {
      // With no value stored, the interpolation of literal zeros yields "明细共 0 周期共0.00金额 0.00".
      get { return GetString() ?? $"明细共 {0} 周期共{0:0.00}金额 {0:0.00}"; }
      set { SetValue(value); }
    }

    public bool CongLabelVisible
    {
      get { return GetBool(); }
      set { SetValue(value); }
    }

    public string DaoLabelText
    {
      get { return GetString(); }
      set { SetValue(value); }
    }

    /// <summary>
    /// "按人日结" 复选框
    /// </summary>
    public bool JzrqCheckBoxVisible
    {
      get { return GetBool(true); }
      set { SetValue(value); }
    }

    public bool StartDateTimePickerEnable
    {
      get { return GetBool(); }
      set { SetValue(value); }
    }

    /// <summary>
    /// 费用GroupBox
    /// </summary>
    public bool FeiYongGroupVisible
    {
      get { return GetBool(true); }
      set { SetValue(value); }
    }

    /// <summary>
    /// 结账人GroupBox
    /// </summary>
    public bool CzyFeiYongGroupVisible
    {
      get { return GetBool(); }
      set { SetValue(value); }
    }

    /// <summary>
    /// 查询，查询（费用为空时）状态
    /// </summary>
    public string BtnQueryText
    {
      get { return GetString() ?? "查询"; }
      set { SetValue(value); }
    }

    public bool BtnJiaoZhangEnable
    {
      get { return GetBool(true); }
      set { SetValue(value); }
    }

    public bool BtnHuiZongEnable
    {
      get { return GetBool(true); }
      set { SetValue(value); }
    }

    public bool BtnHuiZongVisible
    {
      get { return GetBool(); }
      set { SetValue(value); }
    }

    public bool BtnDaHuiEnable
    {
      get { return GetBool(true); }
      set { SetValue(value); }
    }

    public bool RjztVisible
    {
      get { return GetBool(true); }
      set { SetValue(value); }
    }

    #region old logic

    /// <summary>
    /// 支付方式
    /// </summary>
    public Dictionary<object, object> PayTypeDict
    {
      get { return GetValue<Dictionary<object, object>>(); }
      set { SetValue(value); }
    }

    #endregion old logic

    /// <summary>
    /// 检查审核权限
    /// </summary>
    private void CheckShenHeQuanXian()
    {
      // Works only on the selected record; with no selection the button states are left unchanged.
      GyDayKnotRec tempData = CzyFeiYongSelItem;
      if (tempData == null)
      {
        return;
      }

      // Resets the level flag and both audit buttons first, so nothing carries over from the
      // previously selected row when a branch below does not set them.
      this.isAudit2 = false;
      this.BtnShenHeEnable = false;
      this.BtnCheXiaoShenHeEnable = false;

      string czyId = tempData.OperatorCode;
      string checkManId = tempData.CheckManId;
      string skOperatorId = tempData.SkOperatorId;

      // Users with this right may act on any operator's records; the second right below then
      // chooses between second-level and first-level audit.
      if (His.HaveRight(HisSysRight.SYS_Right_5000000005))
      {
        this.isAudit2 = His.HaveRight(HisSysRight.SYS_Right_5000000006);

        if (this.isAudit2)
        {
          this.BtnShenHeText = "二级审核";
          this.ColShenHeRelateVisible = true;
          this.ColShenHe2RelateVisible = false;
          // Second-level audit is allowed only while CheckManId is blank. Revoking is allowed only
          // when the current user id, as a string, equals CheckManId.
          this.BtnShenHeEnable = string.IsNullOrWhiteSpace(checkManId);
          this.BtnCheXiaoShenHeEnable = His.his.UserId.ToString().Equals(checkManId);
        }
        else
        {
          // First-level audit uses SkOperatorId in the same way: audit while it is blank, revoke
          // only by the user it names.
          this.BtnShenHeEnable = string.IsNullOrWhiteSpace(skOperatorId);
          this.BtnCheXiaoShenHeEnable = His.his.UserId.ToString().Equals(skOperatorId);
        }

        this.OPAll = true;
        this.Czy_Param = His.his.HospitalCode;
        this.CzyEnable = true;
        // DaHui is enabled when either audit id is filled in; with both blank it stays disabled.
        this.BtnDaHuiEnable = !(string.IsNullOrWhiteSpace(skOperatorId) && string.IsNullOrWhiteSpace(checkManId));
      }
      else
      {
        this.Czy_Text = His.his.UserName;
        this.Czy_Value = His.his.UserId.ToString();
        this.CzyEnable = His.IsHospitalAdmin;
        // Without the right, users can audit only records whose OperatorCode is their own id and
        // that SkOperatorId has not marked yet. They can revoke only when SkOperatorId is their
        // own id.
        this.BtnShenHeEnable = (His.his.UserId.ToString().Equals(czyId)) && string.IsNullOrWhiteSpace(skOperatorId);
        this.BtnCheXiaoShenHeEnable = (His.his.UserId.ToString().Equals(czyId)) && (!string.IsNullOrWhiteSpace(skOperatorId)) && (His.his.UserId.ToString().Equals(skOperatorId));
        this.BtnDaHuiEnable = (His.his.UserId.ToString().Equals(czyId));
      }
    }

    #region new logic

    /// <summary>
    /// 初始化表单
    /// </summary>
    public async void InitData()
    {
      // Builds the operator id-to-name map from the local cache. The audit, revoke and DaHui
      // confirmations and the print code use it to turn OperatorCode into a display name.
      Dictionary<object, object> czyDatas = HisLocalCacheUtil.LoadTableData(HisLocalCacheUtil.Hospital_User, null, "")?
        .ToDictionary(t => t.KEY, t => t.NAME);

      this.CzyDatas = czyDatas;

      var brlxDatas = HisLocalCacheUtil.HospitalYiBaoDatas()?.ToDictionary(t => t.KEY, t => t.NAME);

      this.BrlxDatas = brlxDatas;

      // The method is async void, so callers cannot await it. Everything after this await,
      // including OPAll and isAudit2, is set only once the pay type list returns.
      List<BasePayType> basePayTypes = await RenneZa.Api.V2.His.Api.BasePayTypeApi.List(His.his.HospitalCode, SysConstant.MZ);

      // PayCode becomes the key, so ToDictionary throws if the list holds a duplicate code.
      PayTypeDict = basePayTypes.ToDictionary(t => (object)t.PayCode, t => (object)t.PayName);

      this.EndDateTimePickerEnable = false;

      // Applies the same right test as CheckShenHeQuanXian, so the screen starts in the right
      // operator scope before any row is selected.
      if (His.HaveRight(HisSysRight.SYS_Right_5000000005))
      {
        this.isAudit2 = His.HaveRight(HisSysRight.SYS_Right_5000000006);
        this.OPAll = true;
        this.Czy_Param = His.his.HospitalCode;
        this.CzyEnable = true;
      }
      else
      {
        this.Czy_Text = His.his.UserName;
        this.Czy_Value = His.his.UserId.ToString();
        this.CzyEnable = His.IsHospitalAdmin;
      }

      // Runs after OPAll is set, because the record-mode branch copies OPAll into CzyEnable.
      ShowRelate();

      this.ColLeiBieVisible = true;
    }

    private void ShowRelate()
    {
      // Record mode: shows the record group, enables both date pickers and the summary and DaHui
      // buttons, and presets the range to the previous and current calendar months.
      if (LsjzChecked)
      {
        this.RjztVisible = true;
        this.CongLabelVisible = true;
        // In record mode the operator selector is editable only for users who hold the right.
        this.CzyEnable = this.OPAll;
        this.DaoLabelText = "至";
        this.StartDateTimePickerEnable = true;

        this.JzrqCheckBoxVisible = false;

        this.FeiYongGroupVisible = false;
        this.CzyFeiYongGroupVisible = true;

        this.EndDateTimePickerEnable = true;

        this.BtnJiaoZhangEnable = false;
        this.BtnHuiZongEnable = true;
        this.BtnDaHuiEnable = true;
        this.BtnQueryText = "查询";

        // Start is day 1 of the month before the current one; a current date anywhere in month M
        // gives day 1 of month M-1 at midnight.
        this.StartDateValue = new ObjectConverter($"{HisUtils.GetDate().AddMonths(-1):yyyy-MM-01}").ToDateTime();
        // End is the last day of the current month at midnight: day 1 of this month, plus one
        // month, minus one day.
        this.EndDateValue = new ObjectConverter($"{HisUtils.GetDate():yyyy-MM-01}").ToDateTime().AddMonths(1).AddDays(-1);

        this.EndDateTimePickerEnable = true;
      }
      else
      {
        this.RjztVisible = false;
        this.CongLabelVisible = false;
        this.CzyEnable = false;
        // In open-window mode the operator is forced to the logged-in user, because settlement
        // requests send His.his.UserId.
        this.Czy_Text = His.his.UserName;
        this.Czy_Value = His.his.UserId.ToString();
        this.DaoLabelText = "截至日期：";
        this.StartDateTimePickerEnable = false;
        this.JzrqCheckBoxVisible = true;
        // Clearing this also disables the end picker through its setter, so the end time comes
        // from the server until the user ticks the box.
        this.JzrqChecked = false;
        this.FeiYongGroupVisible = true;
        this.CzyFeiYongGroupVisible = false;
        this.BtnJiaoZhangEnable = false;
        this.BtnHuiZongEnable = false;
        this.BtnDaHuiEnable = false;
        this.BtnQueryText = "重置";

        this.EndDateTimePickerEnable = false;
      }
    }

    /// <summary>
    /// Returns a Task so that CommandQuery and pdFareInfo can await it and then read FeiYongDatas.
    /// When the service returns null, the previous FeiYongDatas stays in place; exceptions are
    /// caught and written to Message.
    /// </summary>
    private async Task LoadFeiYongDataList(int kind, DateTime startDate, DateTime endDate)
    {
      try
      {
        List<DailyCost> objs = await
          Renneza.Service.Client.ServiceRequestV2
          .Get("/gy/daily/cost/list")
          .Arg("medicalType", kind)
          .Arg("czyid", His.his.UserId)
          .Arg("czyidJG", His.his.HospitalCode + His.his.UserAccount)
          .Arg("optimeStart", startDate.ToString(DateTimeUtil.DateFormatLong))
          .Arg("optimeEnd", endDate.ToString(DateTimeUtil.DateFormatLong))
          .Arg("SYS_P_CODE", His.his.HospitalCode)
          .RequestList<DailyCost>("其它科");

        if (objs == null)
        {
          ShowErrorMsg("获取数据失败", IconType.Error);
          return;
        }

        this.FeiYongDatas = new ObservableCollection<DailyCost>(objs);
      }
      catch (Exception e)
      {
        this.Message = "处理异常：" + e.Message;
        this.MessageLevel = IconType.Success;
      }
    }

    /// <summary>
    /// Called without an await by CommandQuery. It disables the audit, revoke and DaHui buttons
    /// until a row is selected again, and it shows and hides the loading indicator itself.
    /// </summary>
    private async void LoadCzyRelateDataList(int status, int kind, DateTime startDate,
      DateTime endDate, string v_op)
    {
      Loading?.Show();
      this.BtnShenHeEnable = false;
      this.BtnCheXiaoShenHeEnable = false;
      this.BtnDaHuiEnable = false;

      try
      {
        List<GyDayKnotRec> objs = await
          Renneza.Service.Client.ServiceRequestV2
          .Get("/gy/day/knot/rec/list")
          .Arg("status", status)
          .Arg("medicalType", kind)
          .Arg("czyid", v_op)
          .Arg("optimeStart", startDate.ToString(DateTimeUtil.DateFormatLong))
          .Arg("optimeEnd", endDate.ToString(DateTimeUtil.DateFormatLong))
          .Arg("SYS_P_CODE", His.his.HospitalCode)
          .RequestList<GyDayKnotRec>("其它科");

        if (objs == null)
        {
          ShowErrorMsg("获取数据失败", IconType.Error);
          return;
        }

        this.CzyFeiYongDatas = new ObservableCollection<GyDayKnotRec>(objs);

        // Summary line: the row count, then the sums of TotalFare and YjFare, each converted to
        // decimal and shown with two decimals. For two rows with TotalFare 10 and 2.5 and YjFare 8
        // and 2, it reads "明细共 2 周期共12.50金额 10.00".
        this.FeiYongHuiZongText = $"明细共 {this.CzyFeiYongDatas.Count} 周期共{this.CzyFeiYongDatas.ToList().Sum(item => new ObjectConverter(item.TotalFare).ToDecimal()):0.00}金额 {this.CzyFeiYongDatas.ToList().Sum(item => new ObjectConverter(item.YjFare).ToDecimal()):0.00}";
      }
      catch (Exception e)
      {
        this.Message = "处理异常：" + e.Message;
        this.MessageLevel = IconType.Success;
      }
      finally
      {
        Loading?.Hide();
      }
    }

    /// <summary>
    /// Asks which report to print through a ConfigTypeFragment. On submit, ResultVal 1 prints the
    /// GyDayKnotRecZongHui report; any other value prints GyDayKnotRec with the same parameters.
    /// </summary>
    private void CommonHandlePrint(Dictionary<string, object> dr)
    {
      var configTypeFragment = new ConfigTypeFragment(2);

      configTypeFragment.Model.Title = "确认打印";
      configTypeFragment.ActionSubmited = async (vm) =>
      {
        var tempVm = vm as ConfigTypeViewModel;

        await ReportHelper.PrintAsync(
            HisModule.HisReport(this.ModuleId, tempVm.ResultVal == 1 ? "GyDayKnotRecZongHui" : HisSysReport.GyDayKnotRec),
            dr, false);
      };

      // The dialog is pushed onto the Fragment host, so the report prints only after the user
      // submits the dialog.
      this.Fragment.FragmentStackPush(new FragmentHolder(configTypeFragment), -1);
    }

    /// <summary>
    /// 选中表格的某一行
    /// </summary>
    public async void CzyCellDoubleClick()
    {
      // Reprints the selected settlement record. Its stored window, UpopTime to CreateTime,
      // supplies the report parameters.
      if (CzyFeiYongSelItem == null)
      {
        ShowErrorMsg("请先选中一行", IconType.Error);
        return;
      }

      GyDayKnotRec tempData = CzyFeiYongSelItem;
      Dictionary<string, object> dr = new Dictionary<string, object>();

      // Both times go through ObjectConverter from their string form. A null time passes null to
      // the converter.
      dr["DateTimeStart"] = "缴账起始时间:  " + new ObjectConverter(tempData.UpopTime?.ToString()).ToDateTime().ToString("yyyy-MM-dd HH:mm") + "至" + new ObjectConverter(tempData.CreateTime?.ToString()).ToDateTime().ToString("yyyy-MM-dd HH:mm");
      dr["StartDate"] = new ObjectConverter(tempData.UpopTime?.ToString()).ToDateTime();
      dr["EndDate"] = new ObjectConverter(tempData.CreateTime?.ToString()).ToDateTime();

      dr["date_start"] = new ObjectConverter(tempData.CreateTime?.ToString()).ToDateTime();
      dr["date_end"] = new ObjectConverter(tempData.UpopTime?.ToString()).ToDateTime();

      // A SYS_P_CODE of "-1" together with the record's SerialNo as HisNo identifies the saved
      // settlement to the report.
      dr["SYS_P_CODE"] = "-1";
      dr["HisNo"] = tempData.SerialNo;
      dr["SYS_P_ID"] = HisModule.HisParam(this.ModuleId, HisSysParam.SYS_PA_100088);
      dr["czyid"] = tempData.OperatorCode?.ToString() ?? "";

      // DayKind is read with .Value, so a record with a null DayKind throws
      // InvalidOperationException here.
      int dayKind = tempData.DayKind.Value;
      string czyName = this.CzyDatas.ToList().Find(item => String.Equals((item.Key?.ToString() ?? ""), tempData.OperatorCode)).Value?.ToString();

      // WhetherImp is "1" when invoicing is enabled and an empty string otherwise, matching the
      // flag that the save request sends as 1 or 0.
      if (His.his.IsInvoiceEnable)
      {
        dr["WhetherImp"] = "1";
      }
      else
      {
        dr["WhetherImp"] = "";
      }

      string reportCode = "";

      // Day kind 2 and day kind 3 each pick their own report; any other value falls back to
      // GyDayKnotRec.
      if (dayKind == 2)
      {
        reportCode = HisSysReport.GyDayKnotRecZYB;
      }
      else if (dayKind == 3)
      {
        reportCode = HisSysReport.GyDayKnotRecJZB;
      }
      else
      {
        reportCode = HisSysReport.GyDayKnotRec;
      }

      await ReportHelper.PrintAsync(
          HisModule.HisReport(this.ModuleId, reportCode),
          dr, true);
    }

    /// <summary>
    /// 从网络获取攒批支付方式
    /// </summary>
    private async void LoadPayTypeDatas()
    {
      try
      {
        if (FeiYongSelItem == null)
        {
          return;
        }

        int medicalType = RjlxValue;

        List<dynamic> objs = await
          Renneza.Service.Client.ServiceRequestV2
          .Get("/gy/daily/cost/list/payment/combinations")//合并支付方式列表
          .Arg("medicalType", medicalType)
          .Arg("czyid", His.his.UserId)
          .Arg("czyidJG", His.his.HospitalCode + His.his.UserAccount)
          .Arg("optimeStart", UpOptime.ToString(DateTimeUtil.DateFormatLong))
          .Arg("optimeEnd", endOptime.ToString(DateTimeUtil.DateFormatLong))
          .Arg("medicalTypeCode", FeiYongSelItem.medicalTypeCode)
          .Arg("SYS_P_CODE", His.his.HospitalCode)
          .RequestList<dynamic>("其它科");

        if (objs == null)
        {
          ShowErrorMsg("获取数据失败", IconType.Error);
          return;
        }

        this.PayTypeDatas = new ObservableCollection<dynamic>(objs);
      }
      catch (Exception e)
      {
        this.Message = "处理异常：" + e.Message;
        this.MessageLevel = IconType.Success;
      }
    }

    #endregion new logic

    #region commands

    /// <summary>
    /// 查询
    /// </summary>
    public ICommand CommandQuery => new ActionCommand(async (obj) =>
    {
      // Record mode hands off to LoadCzyRelateDataList and returns; the code below handles only
      // the open-window mode.
      if (LsjzChecked)
      {
        int status = -1;

        if (RjztIndex == 1)
        {
          status = 0;
        }
        else if (RjztIndex == 2)
        {
          status = 1;
        }

        string czyid = "";

        // With the right, the selected operator filters the list and an empty choice sends "".
        // Without it, the list is limited to the current user.
        if (OPAll)
        {
          if (Czy_Value == null || Czy_Value.Equals(""))
          {
            czyid = "";
          }
          else
          {
            czyid = Czy_Value;
          }
        }
        else
        {
          czyid = His.his.UserId.ToString() ?? "";
        }

        // StartDateValue and EndDateValue are read with .Value, so an empty picker throws before
        // the request is made.
        LoadCzyRelateDataList(status, RjlxValue, StartDateValue.Value, EndDateValue.Value, czyid);
        return;
      }

      Loading?.Show();

      try
      {
        // An empty endTime asks the server for the end of the user's last settlement, which
        // becomes the start of the new window.
        Renneza.Service.Client.ResponseEntityV2 res = await
       Renneza.Service.Client.ServiceRequestV2
       .Get("/gy/daily/cost/day/knot/time")
       .Arg("medicalType", RjlxValue)
       .Arg("czyid", His.his.UserId)
       .Arg("czyidJG", His.his.HospitalCode + His.his.UserAccount)
       .Arg("endTime", "")
       .Arg("SYS_P_CODE", His.his.HospitalCode)
       .RequestAsync();

        if (!res.Status)
        {
          ShowErrorMsg("获取时间失败", IconType.Error);
          return;
        }

        BtnJiaoZhangEnable = false;
        // Both values come from the server. PlatformDate is written to the shared His.his and used
        // below as the reference clock instead of the local time.
        this.UpOptime = res.One<DateTime>("resultWrap", true);
        His.his.PlatformDate = res.One<DateTime>("sysdate", true);
        DateTime realTime = His.his.PlatformDate;

        if (this.UpOptime < DateTime.Parse("2023-01-01"))
        {
          this.UpOptime = DateTime.Parse("2023-01-01");
        }

        // The shown start sits 1.5 seconds after the last settlement so that it does not overlap
        // the previous window.
        this.StartDateValue = this.UpOptime.AddSeconds(1.5);

        // Unless the user set the end time, or when it lies past the server time, the end becomes
        // one minute before server time, truncated to the minute. A server time of 10:37:45 gives
        // 10:36:00.
        if ((!this.JzrqChecked) || this.EndDateValue.Value > realTime)
        {
          this.EndDateValue = DateTime.Parse(realTime.AddMinutes(-1).ToString("yyyy-MM-dd HH:mm:00"));
        }

        var endAfterNow = this.EndDateValue.Value - realTime;

        if (endAfterNow.TotalMinutes > 1)
        {
          ShowErrorMsg("截至时间不能大于系统时间前1分钟");
          return;
        }

        // A window whose start and end fall in different calendar months goes through pdFareInfo
        // and the month checks; a window inside one month goes straight to setting endOptime.
        var upTime = this.UpOptime.AddSeconds(1);

        if (upTime.Year != EndDateValue.Value.Year || upTime.Month != EndDateValue.Value.Month)
        {
          // pdFareInfo may show a dialog, post a skip or rerun this command; a false result ends
          // this run.
          if (!await pdFareInfo(upTime, EndDateValue.Value))
          {
            return;
          }

          // Day 1 of the server's current month at midnight. An end after it means the window
          // reaches into the current month, which is refused.
          DateTime upTimeyue = DateTime.Parse(realTime.ToString("yyyy-MM-01"));

          if (this.EndDateValue.Value > upTimeyue)
          {
            ShowErrorMsg("缴账区间不允许跨月");

            // Asks the server again, this time with endTime set to the window start. The end is
            // then set to day 1 of the month before the returned time, so a resultWrap in month M
            // gives day 1 of M-1 at 00:00.
            res = await
              Renneza.Service.Client.ServiceRequestV2
              .Get("/gy/daily/cost/day/knot/time")
              .Arg("medicalType", RjlxValue)
              .Arg("czyid", His.his.UserId)
              .Arg("czyidJG", His.his.HospitalCode + His.his.UserAccount)
              .Arg("endTime", upTime.ToString("yyyy-MM-dd HH:mm:ss"))
              .Arg("SYS_P_CODE", His.his.HospitalCode)
              .RequestAsync();

            string tempTime = res.One<string>("resultWrap", true);
            this.EndDateValue = new ObjectConverter(DateTime.Parse(tempTime).AddMonths(-1).ToString("yyyy-MM-01")).ToDateTime();

            return;
          }
          else
          {
            // Drops the seconds so that endOptime falls on a whole minute.
            this.endOptime = DateTime.Parse(this.EndDateValue.Value.ToString("yyyy-MM-dd HH:mm:00"));
          }
        }
        else
        {
          this.endOptime = DateTime.Parse(this.EndDateValue.Value.ToString("yyyy-MM-dd HH:mm:00"));
        }

        // Compared against the local clock, not the server time. An end more than two minutes
        // ahead is pulled back to server time truncated to the minute, and the picker shows the
        // same value.
        var Timepd = this.endOptime - DateTime.Now;

        if (Timepd.TotalMinutes > 2)
        {
          this.endOptime = DateTime.Parse(realTime.ToString("yyyy-MM-dd HH:mm:00"));
          this.EndDateValue = this.endOptime;
        }

        // The window must have a positive length before any costs are loaded.
        if (this.UpOptime >= this.endOptime)
        {
          ShowErrorMsg("上缴时间不能大于等于截至时间");
          return;
        }

        if (this.endOptime.Month == this.endOptime.AddSeconds(1).Month)
        {
          // The window must span more than 6 minutes. With UpOptime 08:00:00 and endOptime
          // 08:06:00, TotalMinutes is 6 and the query stops.
          var Time = this.endOptime - this.UpOptime;

          if (Time.TotalMinutes <= 6)
          {
            ShowErrorMsg("截至日期按日结确认时，缴账时间段不能小于1分钟");
            return;
          }
        }

        // Enabled before loading, so CommandJiaoZhang becomes available even when the load below
        // returns no rows.
        this.BtnJiaoZhangEnable = true;

        int rjlxTagIndex = RjlxValue;

        // The load starts 12 hours before UpOptime while ending at endOptime; CommandJiaoZhang
        // later submits UpOptime, not this earlier time, as optimeStart.
        await LoadFeiYongDataList(rjlxTagIndex, UpOptime.AddHours(-12), endOptime);

        // When FeiYongDatas is null, the lifted comparison null <= 0 is false, so this branch runs
        // only for an existing empty list.
        if (this.FeiYongDatas?.Count <= 0)
        {
          if (endOptime <= UpOptime)
          {
            ShowErrorMsg("请选择正确的截止时间");
            return;
          }
          else if (endOptime.Month != this.endOptime.AddSeconds(1).Month)
          {
            ShowErrorMsg("截止日期按日结确认时，缴账时间段不允许跨月");

            // Posts a skip for the empty window and clears JzrqChecked, so the next query again
            // takes its end time from the server.
            res = await
                  Renneza.Service.Client.ServiceRequestV2
                  .Post("/gy/daily/cost/day/knot/skip")
                  .Json()
                  .Add("medicalType", RjlxValue)
                  .Add("SYS_USER_ID", His.his.UserId)
                  .Add("SYS_USER_ACCOUNT", His.his.HospitalCode + His.his.UserAccount)
                  .Add("optimeStart", this.UpOptime.ToString(DateTimeUtil.DateFormatLong))
                  .Add("optimeEnd", this.endOptime.ToString(DateTimeUtil.DateFormatLong))
                  .Add("SYS_P_CODE", His.his.HospitalCode)
                  .RequestAsync();

            if (this.JzrqChecked)
            {
              this.JzrqChecked = false;
            }

            if (res.Status)
            {
              ShowErrorMsg("处理成功");
            }
          }
        }

        // Reached only when every check above passed, so CommandJiaoZhang submits the type of the
        // last complete query.
        this.RjlxTagIndex = rjlxTagIndex;
      }
      catch (Exception ex)
      {
        ShowErrorMsg(ex);
      }
      finally
      {
        Loading?.Hide();
      }
    }, 500);

    //撤消审核
    public ICommand CommandCheXiaoShenHe => new ActionCommand(async (obj) =>
   {
     // Revoking works on the selected record only. Its checks depend on the level chosen by
     // CheckShenHeQuanXian.
     if (CzyFeiYongSelItem == null)
     {
       ShowErrorMsg("请先选中一行", IconType.Error);
       return;
     }

     GyDayKnotRec tempData = CzyFeiYongSelItem;

     // At first level it stops when Status is 0 or when HzId holds a non-zero value. At second
     // level it stops when CheckStatus is 0.
     if (!isAudit2)
     {
       if (tempData.Status == 0)
       {
         ShowErrorMsg("已经审核!", IconType.Error);
         return;
       }

       if ((tempData.HzId != null) && (tempData.HzId != 0))
       {
         ShowErrorMsg("已经进行汇总,不能进行审核操作", IconType.Error);
         return;
       }
     }
     else if (tempData.CheckStatus == 0)
     {
       ShowErrorMsg("已经审核!", IconType.Error);
       return;
     }

     // When no CzyDatas key matches OperatorCode, Find returns a default pair whose Value is null,
     // so the prompt shows no name.
     string name = CzyDatas.ToList().Find(item => String.Equals((item.Key?.ToString() ?? ""), tempData.OperatorCode)).Value?.ToString();

     // When AlertConfirm returns true, the command ends without calling the service.
     if (WdWinUtils.AlertConfirm("确认  取消  " + name + "  的费用吗？", HisConstant.QUEDING))
     {
       return;
     }

     try
     {
       // The response is not inspected; the query runs again to reload the list and reset the
       // buttons.
       Renneza.Service.Client.ResponseEntityV2 res = await
       Renneza.Service.Client.ServiceRequestV2
       .Post("/gy/day/knot/rec/cher")
       .Json()
       .Add("id", tempData.SerialNo.ToString())
       .Add("SYS_P_CODE", His.his.HospitalCode)
       .RequestAsync();

       CommandQuery.Execute(null);
     }
     catch (Exception ex)
     {
       ShowErrorMsg(ex);
     }
   }, 500);

    /// <summary>
    /// 缴账
    /// </summary>
    public ICommand CommandJiaoZhang => new ActionCommand(async (obj) =>
    {
      // Relies on the UpOptime and endOptime left by the last open-window CommandQuery; an empty
      // or reversed window is refused.
      if (this.UpOptime >= this.endOptime)
      {
        ShowErrorMsg("上缴时间不能大于等于截至时间");
        return;
      }

      // An empty list (but not a null one) becomes a skip post for the window; the save request
      // below is not sent.
      if (this.FeiYongDatas?.Count == 0)
      {
        if (WdWinUtils.AlertConfirm($"{UpOptime}至{endOptime}无缴账费用,确认跳过吗？", HisConstant.QUEDING))
        {
          return;
        }

        await
            Renneza.Service.Client.ServiceRequestV2
            .Post("/gy/daily/cost/day/knot/skip")
            .Json()
            .Add("medicalType", RjlxTagIndex)
            .Add("SYS_USER_ID", His.his.UserId)
            .Add("SYS_USER_ACCOUNT", His.his.HospitalCode + His.his.UserAccount)
            .Add("optimeStart", this.UpOptime.ToString(DateTimeUtil.DateFormatLong))
            .Add("optimeEnd", this.endOptime.ToString(DateTimeUtil.DateFormatLong))
            .Add("SYS_P_CODE", His.his.HospitalCode)
            .RequestAsync();

        return;
      }

      try
      {
        // Sends the loaded cost rows with the window, RjlxTagIndex as the type, the SYS_PA_100091
        // module parameter as share, and 1 or 0 for invoicing.
        var res = await
            Renneza.Service.Client.ServiceRequestV2
            .Post("/gy/daily/cost/saveCombinations")
            .Json()
            .Add("cost", FeiYongDatas, true)
            .Add("medicalType", RjlxTagIndex)
            .Add("optimeStart", this.UpOptime.ToString(DateTimeUtil.DateFormatLong))
            .Add("optimeEnd", this.endOptime.ToString(DateTimeUtil.DateFormatLong))
            .Add("czyid", His.his.UserId)
            .Add("czyidJG", His.his.HospitalCode + His.his.UserAccount)
            .Add("share", HisModule.HisParam(ModuleId, HisSysParam.SYS_PA_100091))//合并支付
            .Add("WhetherImp", His.his.IsInvoiceEnable ? 1 : 0)//开发票
            .Add("SYS_P_CODE", His.his.HospitalCode)
            .RequestAsync();

        if (!res.Status)
        {
          ShowErrorMsg(res.Message, IconType.Error);
          return;
        }

        // The print runs when AlertConfirm returns false. HisNo is the long parsed from the
        // response's "其它科" value, with 0 when parsing fails.
        if (!WdWinUtils.AlertConfirm("缴账成功,是否打印日结费用?", HisConstant.QUEDING))
        {
          Dictionary<string, object> dr = new Dictionary<string, object>();
          dr["DateTimeStart"] = $"缴账起始时间:  {UpOptime:yyyy-MM-dd HH:mm}至{endOptime:yyyy-MM-dd HH:mm}";
          dr["StartDate"] = this.UpOptime;
          dr["EndDate"] = this.endOptime;
          dr["SYS_P_CODE"] = "-1";
          dr["HisNo"] = NumberUtil.ToLong(res.One<string>("其它科", true), 0);
          dr["SYS_P_ID"] = HisModule.HisParam(ModuleId, HisSysParam.SYS_PA_100088);
          dr["czyid"] = His.his.UserId;

          int rjlx = RjlxValue;

          string reportCode;

          // The report is chosen from the current RjlxValue: 2 and 3 pick their own reports, and
          // other values pick GyDayKnotRec.
          if (rjlx == 2)
          {
            reportCode = HisSysReport.GyDayKnotRecZYB;
          }
          else if (rjlx == 3)
          {
            reportCode = HisSysReport.GyDayKnotRecJZB;
          }
          else
          {
            reportCode = HisSysReport.GyDayKnotRec;
          }

          await ReportHelper.PrintAsync(HisModule.HisReport(ModuleId, reportCode), dr, true);
        }

        // After the save, the button is disabled and the list emptied, so a new CommandQuery is
        // needed before the next submission.
        this.BtnJiaoZhangEnable = false;

        if (this.FeiYongDatas != null)
        {
          this.FeiYongDatas.Clear();
        }
      }
      catch (Exception ex)
      {
        ShowErrorMsg(ex);
      }
    }, 500);

    /// <summary>
    /// 汇总
    /// </summary>
    public ICommand CommandHuiZong => new ActionCommand(async (obj) =>
    {
      // Prints a summary over the picker range. StartDateValue and EndDateValue must both hold
      // values, or the .Value reads throw.
      Dictionary<string, object> dr = new Dictionary<string, object>();
      dr["DateTimeStart"] = "汇总时间:  " + StartDateValue.Value.ToString("yyyy-MM-dd HH:mm") + "至" + EndDateValue.Value.ToString("yyyy-MM-dd HH:mm");
      dr["StartDate"] = StartDateValue.Value;
      dr["EndDate"] = EndDateValue.Value;

      string czyList = "";

      if (OPAll)
      {
        if (CzyFeiYongDatas != null)
        {
          DateTime startTime;
          DateTime endTime;

          // Each loaded record adds "OperatorCode,start,end;" and the trailing ";" is cut off
          // afterwards, so two records A and B give "A,s1,e1;B,s2,e2". A time that fails to parse
          // prints as DateTime.MinValue.
          foreach (GyDayKnotRec item in CzyFeiYongDatas)
          {
            DateTime.TryParse(item.UpopTime.ToString() ?? "", out startTime);
            DateTime.TryParse(item.CreateTime.ToString() ?? "", out endTime);
            czyList = czyList + item.OperatorCode + "," + startTime.ToString(HisUtils.DateFomatLong) + "," + endTime.ToString(HisUtils.DateFomatLong) + ";";
          }

          if (!string.IsNullOrEmpty(czyList))
          {
            czyList = czyList.Substring(0, czyList.Length - 1);
          }
        }

        // A chosen operator takes precedence and goes into SYS_P_CODE. Otherwise the record list
        // goes into czyid with SYS_P_CODE "-1".
        if (Czy_Value != null && !Czy_Value.Equals(""))
        {
          dr["SYS_P_CODE"] = Czy_Value.ToString();
        }
        else if (!string.IsNullOrEmpty(czyList))
        {
          dr["SYS_P_CODE"] = "-1";
          dr["czyid"] = czyList;
        }
        else
        {
          dr["SYS_P_CODE"] = "-1";
        }
      }
      else
      {
        // Users without the right are limited to their own id.
        dr["SYS_P_CODE"] = His.his.UserId;
      }

      dr["HisNo"] = 0;

      await ReportHelper.PrintAsync(
                  HisModule.HisReport(ModuleId, HisSysReport.GyDayKnotRecZongHui),
                  dr, false);
    }, 500);

    /// <summary>
    /// Checks a window that crosses a month boundary and returns true when CommandQuery may
    /// continue. The cost load runs first, so FeiYongDatas is replaced whatever the result.
    /// </summary>
    private async Task<bool> pdFareInfo(DateTime stDate, DateTime etDate)
    {
      int rjlxTagIndex = RjlxValue;

      await LoadFeiYongDataList(rjlxTagIndex, stDate, etDate);

      int count = FeiYongDatas == null ? 0 : FeiYongDatas.Count;

      // Windows whose shown start lies before a fixed cut-off date are let through without the
      // month checks.
      if (this.StartDateValue.Value < DateTime.Parse("2023-07-01"))
      {
        return true;
      }

      if (count > 0)
      {
        WdWinUtils.Alert("日结起止时间:\n" + stDate.ToString("yyyy-MM-dd HH:mm") + "至" + etDate.ToString("yyyy-MM-dd HH:mm") + "\n不能跨月、跨年缴账，请重新选择缴账时间段!", HisConstant.QUEDING);
        // Moves the end to the last day of stDate's month: stDate plus 2 seconds, plus one month,
        // day 1, minus one day. An stDate in month M gives the last day of M at 00:00.
        this.EndDateValue = DateTime.Parse(stDate.AddSeconds(2).AddMonths(1).ToString("yyyy-MM-01")).AddDays(-1);

        // Setting the flag keeps the new end time: CommandQuery keeps a user-set end when it does
        // not pass server time.
        this.JzrqChecked = true;

        // Starts a fresh query with the corrected end; that query is not awaited, and this one
        // stops by returning false.
        this.CommandQuery.Execute(null);

        return false;
      }
      else
      {
        var Time = etDate - stDate;

        // With no costs and a span of at least one day, a skip over the whole span is offered;
        // when AlertConfirm returns true, nothing is posted.
        if (Time.Days >= 1)
        {
          if (WdWinUtils.AlertConfirm("上缴时间和截至时间不允许相差1天，确认跳转?", HisConstant.QUEDING))
          {
            return false;
          }

          // The skip response is not inspected before the success message is shown, and the caller
          // still stops.
          var res = await
             Renneza.Service.Client.ServiceRequestV2
             .Post("/gy/daily/cost/day/knot/skip")
             .Json()
             .Add("medicalType", rjlxTagIndex)
             .Add("SYS_USER_ID", His.his.UserId)
             .Add("SYS_USER_ACCOUNT", His.his.HospitalCode + His.his.UserAccount)
             .Add("optimeStart", stDate.ToString(DateTimeUtil.DateFormatLong))
             .Add("optimeEnd", etDate.ToString(DateTimeUtil.DateFormatLong))
             .Add("SYS_P_CODE", His.his.HospitalCode)
             .RequestAsync();

          ShowInfoMsg("处理成功");

          return false;
        }
        else
        {
          return true;
        }
      }
    }

    // 审核
    public ICommand CommandShenHe => new ActionCommand(async (obj) =>
    {
      try
      {
        if (CzyFeiYongSelItem == null)
        {
          ShowErrorMsg("请先选中一行", IconType.Error);
          return;
        }

        var tempData = CzyFeiYongSelItem;

        // First level refuses a record whose Status is already 1; second level refuses one whose
        // CheckStatus is already 1.
        if (!isAudit2)
        {
          if (tempData.Status == 1)
          {
            ShowErrorMsg("已审核,不能重复审核", IconType.Error);
            return;
          }
        }
        else if (tempData.CheckStatus == 1)
        {
          ShowErrorMsg("已二级审核,不能重复审核", IconType.Error);
          return;
        }

        var name = CzyDatas.ToList().Find(item => String.Equals((item.Key?.ToString() ?? ""), tempData.OperatorCode)).Value?.ToString();

        if (WdWinUtils.AlertConfirm("确认审核 " + name + "  的费用吗？", HisConstant.QUEDING))
        {
          return;
        }

        // Records the current user's id and name with the audit; the reply is not checked before
        // the list reloads.
        var res = await
        Renneza.Service.Client.ServiceRequestV2
        .Post("/gy/day/knot/rec/shenhe")
        .Json()
        .Add("id", tempData.SerialNo.ToString())
        .Add("SYS_USER_ID", His.his.UserId)
        .Add("SYS_USER_NAME", His.his.UserName)
        .Add("SYS_P_CODE", His.his.HospitalCode)
        .RequestAsync();

        CommandQuery.Execute(null);
      }
      catch (Exception ex)
      {
        ShowErrorMsg(ex);
      }
    }, 500);

    #endregion commands

    #region czy_right

    /// <summary>
    /// 大汇
    /// </summary>
    public ICommand CommandDaHui => new ActionCommand(async (obj) =>
    {
      try
      {
        if (CzyFeiYongSelItem == null)
        {
          ShowErrorMsg("请先选中一行", IconType.Error);
          return;
        }

        GyDayKnotRec dayKnotRec = CzyFeiYongSelItem;

        // Refused once Status is 1. The other fields of the request come from the selected record
        // itself, not from the current user.
        if (dayKnotRec.Status == 1)
        {
          ShowErrorMsg("已审核,不可缴账", IconType.Error);
          return;
        }

        string name = CzyDatas.ToList().Find(item => String.Equals((item.Key?.ToString() ?? ""), dayKnotRec.OperatorCode)).Value?.ToString();

        if (WdWinUtils.AlertConfirm($"确认  缴账  {name}  的费用吗？", HisConstant.QUEDING))
        {
          return;
        }

        // The window comes from the record's UpopTime and CreateTime and the type from DayKind; a
        // null time sends a null value.
        var res = await
            Renneza.Service.Client.ServiceRequestV2
            .Post("/aaa/Print/print")
            .Json()
            .Add("id", dayKnotRec.SerialNo.ToString(), false)
            .Add("SYS_USER_ID", dayKnotRec.OperatorCode, false)
            .Add("SYS_USER_ACCOUNT", dayKnotRec.OpCode, false)
            .Add("medicalType", dayKnotRec.DayKind, false)
            .Add("optimeStart", dayKnotRec.UpopTime?.ToString(DateTimeUtil.DateFormatLong), false)
            .Add("optimeEnd", dayKnotRec.CreateTime?.ToString(DateTimeUtil.DateFormatLong), false)
            .Add("WhetherImp", His.his.IsInvoiceEnable ? 1 : 0, false)
            .Add("SYS_P_CODE", His.his.HospitalCode, false)
            .RequestAsync();

        CommandQuery.Execute(null);
      }
      catch (Exception ex)
      {
        ShowErrorMsg(ex);
      }
    }, 500);

    #endregion czy_right
  }
}
