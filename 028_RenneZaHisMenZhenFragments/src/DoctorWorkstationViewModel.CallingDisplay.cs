/*
 * Drives the clinic's calling (queue) display screens and a health-code lookup for the selected
 * visit. CallingDisplaySetting opens a settings page, and when it closes with a refresh request it
 * calls InitCallingDisplay and then RefeshCallingDisplay. InitCallingDisplay reads a local text
 * file whose first line holds pipe-separated flags and whose other lines are JSON display
 * definitions, then builds CallingManage into CallingDisplayMng. RefeshCallingDisplay then counts
 * today's department patients and pushes a summary message through that manager. Most settings are
 * kept in the base class's store, keyed by the property's name.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using RenneZa.Admin.Fragments.Setting;
using RenneZa.Calling.Core.Display;
using RenneZa.Calling.Core.Manage;
using RenneZa.Calling.Core.Model;
using RenneZa.Common;
using RenneZa.Common.Fragments;
using RenneZa.DocView.Fragments;
using RenneZa.His.Common;
using RenneZa.His.Models;
using RenneZa.ThirdParty.Interface.YST;

namespace RenneZa.His.MenZhen.Fragments
{
  public partial class DoctorWorkstationViewModel : ListViewModel<object>
  {
    /// <summary>
    /// Sends the selected visit's IdentifyCode to AreaCommanUtil.HealthInfo. An error result is
    /// shown as an alert; otherwise a HealthInfoFragment built from that result is pushed onto the
    /// fragment stack.
    /// </summary>
    internal void QueryHealthInfo(object obj)
    {
      // dynamic lets IdentifyCode be read at runtime from whatever item type is selected.
      dynamic jiuZhenItem = SelectedJiuZhenItem;
      // The check must come before any member access, since reading IdentifyCode through a null
      // dynamic throws at runtime.
      if (SelectedJiuZhenItem == null)
      {
        Messager.Warning("请先选择一名就诊患者");
        return;
      }
      // When IdentifyCode is null, the null-conditional operator passes null rather than throwing.
      var verify = AreaCommanUtil.HealthInfo(jiuZhenItem.IdentifyCode?.ToString());
      if (verify.IsError)
      {
        WdWinUtils.Alert("二维码解析错误：" + verify.Message);
        return;
      }
      HealthInfoFragment healthInfo = new HealthInfoFragment(verify);
      Fragment.FragmentStackPush(new FragmentHolder(healthInfo, false));
    }

    /// <summary>
    /// Reads and writes the field asy directly, with no change notification, unlike the
    /// store-backed properties below.
    /// </summary>
    internal EditPatientDocFgm MzDocView
    {
      get { return asy; }
      set { asy = value; }
    }

    internal async Task MzReloadMzCase(object patient)
    {
      await ReloadMzCase(patient);
    }

    /// <summary>
    /// The getter and setter use the same key string, so renaming one without the other splits the
    /// value.
    /// </summary>
    public DateTime CallTimeStart
    {
      get
      {
        return this.GetDateTime("CallTimeStart");
      }
      set
      {
        this.SetValue(value, "CallTimeStart");
      }
    }

    public ICommand CommandCallingDisplaySetting
    {
      get { return (ICommand)this.GetValue("CommandCallingDisplaySetting"); }
      set { this.SetValue(value, "CommandCallingDisplaySetting"); }
    }


    public ICommand CommandCallingPatient
    {
      get { return (ICommand)this.GetValue("CommandCallingPatient"); }
      set { this.SetValue(value, "CommandCallingPatient"); }
    }


    public ICommand CommandSkippingPatient
    {
      get { return (ICommand)this.GetValue("CommandSkippingPatient"); }
      set { this.SetValue(value, "CommandSkippingPatient"); }
    }


    /// <summary>
    /// Set from the file's first field and then replaced by the result of SetDisplays.
    /// RefeshCallingDisplay does nothing while this is false.
    /// </summary>
    public bool IsUseCalling
    {
      get { return this.GetBool("IsUseCalling"); }
      set { this.SetValue(value, "IsUseCalling"); }
    }

    public bool IsFilterDept
    {
      get { return this.GetBool("IsFilterDept"); }
      set { this.SetValue(value, "IsFilterDept"); }
    }

    /// <summary>
    /// Rebuilt on each load from the non-blank deptId values, in file order; repeated ids are kept.
    /// </summary>
    public ObservableCollection<string> FilterDepts
    {
      get { return (ObservableCollection<string>)this.GetValue("FilterDepts"); }
      set { this.SetValue(value, "FilterDepts"); }
    }

    public bool IsUseCallAndJZ
    {
      get { return this.GetBool("IsUseCallAndJZ"); }
      set { this.SetValue(value, "IsUseCallAndJZ"); }
    }

    /// <summary>
    /// Falls back to 120 when the first line has no second field; non-numeric text makes int.Parse
    /// throw.
    /// </summary>
    public int RefreshTickSeconds
    {
      get { return this.GetInt("RefreshTickSeconds"); }
      set { this.SetValue(value, "RefreshTickSeconds"); }
    }

    /// <summary>
    /// On a true isRefresh, settings are reloaded synchronously before the refresh thread starts,
    /// because the refresh reads IsUseCalling and CallingDisplayMng.
    /// </summary>
    internal void CallingDisplaySetting(object obj)
    {
      var page = new CallingDisplaySettingFragment();
      page.CloseAction = (isRefresh) =>
      {
        if (isRefresh)
        {
          InitCallingDisplay();
          new Thread(() => { RefeshCallingDisplay(); }).Start();
        }
      };
      Fragment.FragmentStackPush(new FragmentHolder(page, false));
    }

    /// <summary>
    /// When the file is absent, every property keeps its previous value.
    /// </summary>
    private void InitCallingDisplay()
    {
      var path = @"Data\屏显设置.txt";
      if (File.Exists(path))
      {
        FilterDepts = new ObservableCollection<string>();
        var lines = File.ReadAllLines(path);
        var displays = new List<CallingDisplay>();
        if (lines.Length > 0)
        {
          for (int i = 0; i < lines.Length; i++)
          {
            // For example, "true|60|false" gives IsUseCalling true, a 60-second refresh and no
            // department filter; a bare "true" gives 120 and false. Parse errors are not caught
            // here.
            if (i == 0)
            {
              var fisrLine = lines[i].Split('|');
              //是否启用叫号屏
              if (!bool.Parse(fisrLine[0]))
              {
                // A false first field stops reading, so no display lines load, displays stays
                // empty and CallingDisplayMng ends up null; IsUseCalling is cleared on this
                // path.
                IsUseCalling = false;
                break;
              }
              IsUseCalling = bool.Parse(fisrLine[0]);
              //刷新时间 间隔时间 默认120秒
              if (fisrLine.Length > 1)
              {
                RefreshTickSeconds = int.Parse(fisrLine[1]);
              }
              else
              {
                RefreshTickSeconds = 120;
              }

              //科室 启用
              if (fisrLine.Length > 2)
              {
                IsFilterDept = bool.Parse(fisrLine[2]);
              }
              else
              {
                IsFilterDept = false;
              }
            }
            else
            {
              // Each line is parsed twice: once into CallingDisplay, once as a raw JObject to read
              // the "deptId" key (the department id the queue filter compares). Lines giving null or
              // an empty display are skipped.
              var display = JsonConvert.DeserializeObject<CallingDisplay>(lines[i]);
              var jobj = JsonConvert.DeserializeObject<JObject>(lines[i]);
              if (display != null && display.IsNotEmpty())
              {
                displays.Add(display);
                var deptId = jobj["deptId"]?.ToString();
                if (!string.IsNullOrWhiteSpace(deptId))
                {
                  FilterDepts.Add(deptId);
                }
              }
            }
          }
        }

        // Assigned even when the list is empty.
        CallingDisplays = displays;
        CallingManage callingDisplayMng = null;
        // The manager is built only when at least one display loaded; with none, CallingDisplayMng
        // becomes null.
        if (displays.Count > 0)
        {
          string error = "叫号屏服务初始化失败，叫号功能将不可用";
          callingDisplayMng = new CallingManage();
          try
          {
            var callingDisplayMngResult = callingDisplayMng.SetDisplays(displays);
            IsUseCalling = callingDisplayMngResult;
            if (!callingDisplayMngResult)
            {
              WdMessageBox.Alert(error, "提示");
            }
          }
          catch (Exception)
          {
            WdMessageBox.Alert(error, "提示");
          }
        }
        CallingDisplayMng = callingDisplayMng;
      }
    }

    /// <summary>
    /// Returns at once; the query and send run on the thread pool, and that task is not awaited, so
    /// its exceptions do not reach the caller.
    /// </summary>
    private void RefeshCallingDisplay(bool isCall = false)
    {
      if (!IsUseCalling)
      {
        return;
      }
      Task.Run(async () =>
      {
        var dt = DateTime.Now;
        // These two strings bound InpDate to the current calendar day, from 00:00:00 to 23:59:59.
        var curdatetime = dt.ToString("yyyy-MM-dd 23:59:59");
        var curdatetime2 = dt.ToString("yyyy-MM-dd 00:00:00");
        var query2 = $"select M.* from msPatient M where isDeleted=0 and CallingState=1 and BillToDept = '{mDept.Code}'  and M.InpDate BETWEEN '{curdatetime2}' AND '{curdatetime}' ";
        // Called patients (CallingState 1) are fetched first and uncalled ones (0) are appended,
        // and either query may yield null.
        var list = (await DbMysql.ExecuteQueryAsync<MsPatient>(query2))?.ToList();
        var query = $"select M.* from msPatient M where isDeleted=0 and BillToDept = '{mDept.Code}' and CallingState=0 and  M.InpDate BETWEEN '{curdatetime2}' AND '{curdatetime}' ";
        var uncalledPatients = await DbMysql.ExecuteQueryAsync<MsPatient>(query);
        if (uncalledPatients != null)
        {
          if (list != null)
          {
            list.AddRange(uncalledPatients);
          }
          else
          {
            list = uncalledPatients;
          }
        }
        if (list != null)
        {
          // Keeps only patients whose InTime date is today or earlier.
          list = list.Where(a => a.InTime.Date <= dt.Date).ToList();
        }

        if (list != null && list.Any())
        {
          var huhao = 0;
          // The count compares each patient's BillToDept with Query_DeptCode parsed as an int,
          // which throws if it is not numeric. For example, 5 patients with 3 matching produce
          // "…就诊患者：3人" with Number 3.
          int detpId = int.Parse(Query_DeptCode);
          foreach (var item in list.OfType<MsPatient>())
          {
            if (detpId == item.BillToDept)
            {
              huhao = huhao + 1;
            }
          }
          CallingSendMsg callingSendMsg = new CallingSendMsg
          {
            DoctorName = mDoc.Name,
            Msg = mDept.Name + "就诊患者：" + huhao + "人",
            Position = "",
            LineTypeName = "信息",
            Number = huhao
          };
          callingSendMsg.CallingTime = dt;
          callingSendMsg.CallingType = 0;
          await CallingDisplayMng.ConnectedInformation(callingSendMsg);
        }
        else
        {
          // When nothing matched the queries, a zero-count message is still sent, so the screen
          // always receives an update.
          CallingSendMsg callingSendMsg = new CallingSendMsg
          {
            DoctorName = mDoc.Name,
            Msg = mDept.Name + "就诊患者：0人",
            Position = "",
            LineTypeName = "信息",
            Number = 0
          };
          callingSendMsg.CallingTime = dt;
          callingSendMsg.CallingType = 0;
          await CallingDisplayMng.ConnectedInformation(callingSendMsg);
        }
      });
    }
  }
}
