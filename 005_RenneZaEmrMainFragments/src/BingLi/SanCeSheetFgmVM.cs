/*
 * View-model state for a modal fragment that records a patient's test entries during one hospital
 * stay. It holds the stay's admission and leave dates, the test date and time being edited, the
 * list of saved tests, a search range, paging text and print options. Most properties are stored
 * through the base class's GetValue/SetValue, and a few use plain private fields instead. The
 * setters for TestDate, SearchBegin and SearchEnd compare against PatientInDate and DateTime.Now,
 * so PatientInDate should be assigned before them. Setting TestDate or SelectedTest triggers a
 * reload through InitDate or SetTestInfo.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows.Input;
using RenneZa.Common.Command;
using RenneZa.Common.Fragments;
using RenneZa.Emr.Models.Db;
using RenneZa.Emr.Models.Model;
using RenneZa.His.Common;
using System.Collections.Generic;
using System.Windows;
using System.Printing;
using System.Windows.Controls;
using RenneZa.Api.V2;
using RenneZa.Emr.Models;
using Newtonsoft.Json;
using RenneZa.His.Common.Helper;
using RenneZa.Common.Config;
using Renneza.Service.Client;
using RenneZa.His.Models;

namespace RenneZa.Emr.Main.Fragments.BingLi
{
  public partial class SanCeSheetFgmVM : ModalViewModel
  {

    /// <summary>
    /// Builds the empty collections and the report helper, then binds each command to a handler
    /// method of this partial class.
    /// </summary>
    public SanCeSheetFgmVM() : base()
    {
      // This assignment goes through the TestDate setter. A null value fails both lifted
      // comparisons, so null is stored and InitDate is not called.
      this.TestDate = null;
      // Fills the weight list with five fixed strings that ToFastString resolves from numeric
      // keys.
      this.WeightList = new ObservableCollection<string> {
        44592.ToFastString(),
        88920.ToFastString(),
        88928.ToFastString(),
        88936.ToFastString(),
        88944.ToFastString(),
      };
      this.DateList = new ObservableCollection<object>();
      this.Report = ReportHelper.New();
      // A single resolved string is split on commas, so each comma-separated piece becomes one
      // entry in FieldList.
      this.FieldList = new List<string>(88952.ToFastString().Split(','));
      // SaveCommand and DeleteCommand ignore their command parameter. SelectBigCommand,
      // SearchCommand, PageCommand and FieldSettingsCommand pass it through to their handlers.
      this.SaveCommand = new ActionCommand(_ => this.SaveTest(), 500L, null);
      this.DeleteCommand = new ActionCommand(_ => this.BtnDel(), 500L, null);
      this.SelectBigCommand = new ActionCommand(this.OnSelectBigCommand, 500L, null);
      this.SearchCommand = new ActionCommand(OnSearchCommand, 500L, null);
      this.PageCommand = new ActionCommand(OnPageCommand, 500L, null);
      this.FieldSettingsCommand = new ActionCommand(OnFieldSettingsCommand, 500L, null);
      this.SaveFieldsCommand = new ActionCommand(_ => UpdatePageSize(), 500L, null);
      this.PrintAllCommand = new ActionCommand(_ => BtnPrintAll_OnClick(), 500L, null);
    }

    #region Fields

    /// <summary>
    /// PatientId, PatientInDate and PatientLeaveDate use plain fields, so assigning them raises no
    /// base-class change notification.
    /// </summary>
    private long _patientId;

    public long PatientId
    {
      get { return _patientId; }
      set
      {
        _patientId = value;
      }
    }

    private DateTime _patientInDate;

    public DateTime PatientInDate
    {
      get { return _patientInDate; }
      set
      {
        _patientInDate = value;
      }
    }

    private DateTime? _patientLeaveDate;

    public DateTime? PatientLeaveDate
    {
      get { return _patientLeaveDate; }
      set
      {
        _patientLeaveDate = value;
      }
    }

    public string PatientInfoString
    {
      get { return GetString(); }
      set { SetValue(value); }
    }

    /// <summary>
    /// 开始时间
    /// </summary>
    public DateTime? StartDate
    {
      get { return (DateTime?)GetValue(); }
      set { SetValue(value); }
    }

    /// <summary>
    /// 结束时间
    /// </summary>
    public DateTime? EndDate
    {
      get { return (DateTime?)GetValue(); }
      set { SetValue(value); }
    }

    /// <summary>
    /// 第几次体温测量
    /// </summary>
    public ObservableCollection<DictTemperatureTestTime> TestTimeList
    {
      get { return (ObservableCollection<DictTemperatureTestTime>)GetValue(); }
      set { SetValue(value); }
    }

    /// <summary>
    /// 当前选中的次数
    /// </summary>
    public long? TestTime
    {
      get { return (long?)GetValue(); }
      set { SetValue(value); }
    }

    /// <summary>
    /// 小儿体重
    /// </summary>
    public ObservableCollection<string> WeightList
    {
      get { return (ObservableCollection<string>)GetValue(); }
      set { SetValue(value); }
    }

    public ObservableCollection<Object> DateList
    {
      get { return (ObservableCollection<Object>)GetValue(); }
      set { SetValue(value); }
    }

    /// <summary>
    /// An empty or null string is stored but leaves TestDate as it was. Any other text goes to
    /// DateTime.Parse, which throws if the text is not a date.
    /// </summary>
    public string SelectedDate
    {
      get { return GetString(); }
      set
      {
        SetValue(value);
        if (!string.IsNullOrEmpty(value))
        {
          TestDate = DateTime.Parse(value);
        }
      }
    }

    public DateTime? TestDate
    {
      get { return (DateTime?)GetValue(); }
      set
      {
        // The clamp only applies when the module's system parameter is anything other than "0".
        // When active, a future date becomes now, and a date before admission becomes
        // PatientInDate, for example two days before admission becomes the admission time.
        if (!"0".Equals(HisModule.HisParam(SanCeSheetFgm.MODULE_ID, HisSysParam.SYS_PA_100121, "", false)))
        {
          if (value > System.DateTime.Now)
          {
            value = System.DateTime.Now;
          }
          else if (value < PatientInDate)
          {
            value = PatientInDate;
          } 
        }
        // A clamped date is stored as clamped, so the data loaded below and the date saved agree.
        SetValue(value);
        if (value.HasValue)
        {
          // InitDate reads the current TestTime, so a test time chosen after the date takes effect
          // only on the next date change.
          InitDate(TestTime, value.Value);
        }
      }
    }

    public ObservableCollection<PatientBtModel> TestList
    {
      get { return (ObservableCollection<PatientBtModel>)GetValue(); }
      set { SetValue(value); }
    }

    /// <summary>
    /// Selecting a row in TestList also passes the row to SetTestInfo, which presumably fills the
    /// TestInfo editing fields.
    /// </summary>
    public PatientBtModel SelectedTest
    {
      get { return (PatientBtModel)GetValue(); }
      set
      {
        SetValue(value);
        SetTestInfo(value);
      }
    }

    public PatientBtModel TestInfo
    {
      get { return (PatientBtModel)GetValue(); }
      set { SetValue(value); }
    }

    public ICommand SaveCommand
    {
      get { return (ICommand)GetValue(); }
      set { SetValue(value); }
    }

    public ICommand DeleteCommand
    {
      get { return (ICommand)GetValue(); }
      set { SetValue(value); }
    }

    /// <summary>
    /// 显示大窗体命令
    /// </summary>
    public ICommand SelectBigCommand
    {
      get { return (ICommand)GetValue(); }
      set { SetValue(value); }
    }

    /// <summary>
    /// 查询命令
    /// </summary>
    public ICommand SearchCommand
    {
      get { return (ICommand)GetValue(); }
      set { SetValue(value); }
    }

    /// <summary>
    /// 分页命令
    /// </summary>
    public ICommand PageCommand
    {
      get { return (ICommand)GetValue(); }
      set { SetValue(value); }
    }

    /// <summary>
    /// Report is created once in the constructor and kept in a plain field without change
    /// notification.
    /// </summary>
    private ReportHelper _report;

    public ReportHelper Report
    {
      get { return _report; }
      set
      {
        _report = value;
      }
    }

    /// <summary>
    /// 查询开始时间
    /// </summary>
    public DateTime? SearchBegin
    {
      get { return (DateTime?)GetValue(); }
      set
      {
        // The checks are exclusive and only the first match applies. A value before admission is
        // raised to PatientInDate without being compared to SearchEnd. A value later than
        // SearchEnd is lowered to SearchEnd.
        if (value.Value < this.PatientInDate)
        {
          value = this.PatientInDate;
        }
        else if (value.Value > System.DateTime.Now)
        {
          value = System.DateTime.Now;
        }
        else if (this.SearchEnd.HasValue)
        {
          if (value.Value > SearchEnd.Value)
          {
            value = SearchEnd;
          }
        }
        SetValue(value);
      }
    }

    /// <summary>
    /// 查询结束时间
    /// </summary>
    public DateTime? SearchEnd
    {
      get { return (DateTime?)GetValue(); }
      set
      {
        // This mirrors SearchBegin. A value earlier than SearchBegin is raised to SearchBegin, but
        // only when it is neither before admission nor after now.
        if (value.Value < this.PatientInDate)
        {
          value = this.PatientInDate;
        }
        else if (value.Value > System.DateTime.Now)
        {
          value = System.DateTime.Now;
        }
        else if (this.SearchBegin.HasValue)
        {
          if (value.Value < SearchBegin.Value)
          {
            value = SearchBegin;
          }
        }
        SetValue(value);
      }
    }

    /// <summary>
    /// PageInfo, CurPageInfo, PageIndex and PageTotal are display state for paging, which the
    /// PageCommand handler presumably updates.
    /// </summary>
    public string PageInfo
    {
      get { return GetString(); }
      set { SetValue(value); }
    }

    /// <summary>
    /// 当前页显示信息
    /// </summary>
    public string CurPageInfo
    {
      get { return GetString(); }
      set { SetValue(value); }
    }

    /// <summary>
    /// 当前页码
    /// </summary>
    public int PageIndex
    {
      get { return GetInt(); }
      set { SetValue(value); }
    }

    /// <summary>
    /// 页码总数
    /// </summary>
    public int PageTotal
    {
      get { return GetInt(); }
      set { SetValue(value); }
    }

    public bool IsInited
    {
      get { return GetBool(); }
      set { SetValue(value); }
    }

    /// <summary>
    /// 打印方式
    /// </summary>
    public string BPPrintMode
    {
      get { return _bPPrintMode; }
      set
      {
        _bPPrintMode = value;
      }
    }

    /// <summary>
    /// 打印出量表
    /// </summary>
    public bool IsOut
    {
      get { return _isOut; }
      set
      {
        _isOut = value;
      }
    }

    /// <summary>
    /// Each assignment, even one that repeats the current value, also calls ResetPaperSize with the
    /// new flag.
    /// </summary>
    public bool IsPaper1A4
    {
      get { return GetBool(); }
      set
      {
        SetValue(value);
        ResetPaperSize(value);
      }
    }

    /// <summary>
    /// These backing fields (_begin through _patient) are declared here and are read or written
    /// only outside this part of the class.
    /// </summary>
    private DateTime _begin;

    private DateTime _end;

    private string _bPPrintMode;

    private bool _isOut;

    private List<object> _list;

    private bool _isLoaded;

    private bool _isChanged;

    private PatientModel _patient;

    #endregion
  }
}
