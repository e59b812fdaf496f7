/*
 * Sends and withdraws doctor's orders from the nurse proofreading list, either for the selected
 * row or for a batch, through ZyDoctorsAdvice service requests. The single-row path first looks up
 * a code for the order's YzQxdm. A TEMP code goes straight to SendObject2Application. Any other
 * code runs OnSendAsync and writes the returned group or order number back with UpdateZyYzExInfo.
 * The batch path sorts orders into withdraw, plain-send and signed-send groups, asks for
 * credentials, then issues one UpdateZyYzNursingList for withdrawals and one UpdateZyYzNursing per
 * order for sends, patching local rows after each reply; OnDataCallback reloads the list and
 * restores the selection after UpdateZyYz or UpdateZyYzNursing replies.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Dynamic;
using System.Linq;
using System.Threading.Tasks;
using RenneZa.Common.Fragments;
using RenneZa.His.Models.Db;
using RenneZa.His.Models.View;
using Renneza.Service.Client;
using RenneZa.His.Common.Enums;
using RenneZa.Common.Controls;

namespace RenneZa.His.ZhuYuan.Fragments.DoctorsAdvice
{
  public partial class NurseProofreadViewModel : ListViewModel<ExpandoObject>
  {
    public async void Send(object obj, bool isSend)
    {
      // Works on the current Selected row only; obj is passed on to OnSendAsync, which ignores it
      // and rereads Selected.
      var item = Selected?.DynamicToEntity<PatientYiZhuRec>();
      if (item == null)
        return;

      var response = await DataHandler.RequestAsync("GetZyYzqxdm", "ZyDoctorsAdvice",item.YzQxdm);

      if (response != null && response.DataCount > 0)
      {
        var data = response.GetDataTableAt(0);
        if (data != null && data.Rows.Count > 0)
        {
           // Column 1 of the first returned row holds the code compared below; any other value, or
           // an empty reply, falls through to the normal send.
           var dm = data.Rows[0].Ex(1).As<string>();
          if ("TEMP".Equals(dm)) // 医嘱为临停医嘱时，不走审批流程，直接发送
          {
             await SendObject2Application(item, isSend);
           return;
          }
        }
      }
      // The fields set on yz below are what UpdateZyYzExInfo sends.
      ZyYzRec yz = item as ZyYzRec;
      var sTask = OnSendAsync(obj, isSend);


     var result = await sTask;
      if (result.Count > 0)
      {
        // A non-empty string in the first slot is taken as a group number, with "9999" cleared to
        // null. Otherwise every non-blank string entry is written as YzNo, so with several entries
        // the last one wins, and the status becomes 1 for send or 0 for stop.
        var yzgroup = result[0] as string;
        if (!string.IsNullOrEmpty(yzgroup)) // 医嘱组
        {
          yz.YzGroupNo = yzgroup;
          if (yz.YzGroupNo == "9999")
          {
            yz.YzGroupNo = null;
          }
        }
        else
        {
          result.ForEach(k =>
          {
            var yzno = k as string;
            if (!string.IsNullOrWhiteSpace(yzno))
            {
              yz.YzNo = yzno;
              if (isSend)
                yz.YzStatus = 1; // 发送
              else
                yz.YzStatus = 0; // 停止
            }
          });
        }
      }

      // Runs even when the reply list was empty, in which case yz goes out with its fields
      // unchanged.
      var taskResult = Verify.AuthenticationSucceeded(await DataHandler.RequestAsync("UpdateZyYzExInfo",
       "ZyDoctorsAdvice", yz), dbname: "HIS");


    }

    public async Task<List<dynamic>> OnSendAsync(object obj, bool isSend)
    {
      var item = Selected?.DynamicToEntity<PatientYiZhuRec>();
      if (item == null)
        return new List<dynamic>();

      // Only statuses 0 and 1 can be sent; any other status returns an empty list.
      if (item.Status != 0 && item.Status != 1)//非审核状态的医嘱不支持发送
        return new List<dynamic>();

      List<dynamic> args = new List<dynamic>();
      args.Add(item);

      var response = await DataHandler.RequestAsync("UpdateZyYz", "ZyDoctorsAdvice", args);
      var result = Verify.AuthenticationSucceeded(response
        , dbname: "HIS"
        , kind: isSend ? "发送" : "撤销发送"
        , syncInfo: "3");

      if (result)
      {
       // After a verified reply every loaded record with the same YzNo is reset to Status 0.
       Items.OfType<PatientYiZhuRec>().Where(a => a.YzNo == item.YzNo).ToList().ForEach(k =>
       {
        k.Status = 0;
       });
      }

      HandleResponse(response);


      if (result) // 若成功则刷新当前选中项的列表显示
      {
       var t = Selected;
       // The grid's current row, not Selected, decides which entries get YzSt; both YzNo and
       // YzGroupNo must match, so the same order in another group is left alone.
       var itm = Binding.GView?.RowData as PatientYiZhuRec;
       var sel =  Items.OfType<PatientYiZhuRec>().Where(a => a.YzNo == itm?.YzNo&&a.YzGroupNo==itm?.YzGroupNo)
         .FirstOrDefault();
       if (sel != null)
       {
        OnDataUpdateStatus(a =>
        {
         if ((a as PatientYiZhuRec)?.YzNo == itm?.YzNo && (a as PatientYiZhuRec)?.YzGroupNo == itm?.YzGroupNo)
         {
          (a as PatientYiZhuRec)?.SetPropertyValue("YzSt",isSend);
         }
        });
        // Selected is an ExpandoObject, so its YzSt is set through the dictionary interface to
        // keep the bound row in step with the typed entries.
        if (Source != null && t != null)
        {
          var ll = (t as IDictionary<string, object>);
          ll["YzSt"] = isSend;
        }
       }

      }

      // Send reads the first entry of this list as a group number, or its entries as order
      // numbers.
      return response.Data?.Cast<dynamic>().ToList() ?? new List<dynamic>();
    }

    /// <summary>
    /// 批量发送护理项目
    /// 逻辑处理：1）单纯发送护理项目医嘱；
    /// 2）加急发送的医嘱要求签名（提示：有未签名医嘱，请先签名护理项目医嘱），签名后的立即发送；
    /// </summary>
    /// <param name="models"></param>
    public async void Send(IEnumerable<object> models, bool isSend)
    {
      List<PatientYiZhuRec> sendModels = new List<PatientYiZhuRec>(); // 未审核与已审核医嘱
      List<PatientYiZhuRec> cancelModels = new List<PatientYiZhuRec>(); // 取消发送
      List<PatientYiZhuRec> signedModels = new List<PatientYiZhuRec>(); // 已签名医嘱

      if (!models.Any())
        return;

      foreach (dynamic model in models)
      {
        var item = model as PatientYiZhuRec;
        if (model.YzSt == true && isSend) // 已发送
        {
          continue;
        }

        // When sending, status 0 non-urgent goes to sendModels, while status 1 non-urgent and
        // status 0 urgent go to signedModels; other combinations, such as status 1 urgent, are
        // dropped. When withdrawing, every record goes to cancelModels.
        if (item.Status == 0 && isSend && item.Jjbz == 0) // 非加急医嘱
          sendModels.Add(item);// 未审核
        else if (item.Status == 1 && isSend && item.Jjbz == 0) // 已签名但尚未发送
          signedModels.Add(item);// 已审核
        else if (item.Status == 0 && isSend && item.Jjbz == 1) // 加急
          signedModels.Add(item);// 加急需要直接发送
        else if (!isSend) // 取消发送
          cancelModels.Add(item);
      }

      if (cancelModels.Count > 0) // 取消发送
      {
        // 进行签名人权限验证
        var cancelView = await ShowAuthenticationAsync();
        // Dismissing the prompt ends the whole batch.
        if (cancelView == null)
          return;

        var employee = cancelView.Employee;
        if (employee != null)
        {
          OnBusyBegin();
          foreach (var i in cancelModels)
          {
            i.SetPropertyValue("JsName", employee.Ygmc);
          }
          // The argument is a List<PatientYiZhuRec>, so this calls the private list overload. It
          // returns the service's Tag_Sm or -1 when no row came back; 0 and -1 pass silently, and
          // any other value is shown.
          var result = (await OnSendAsync(cancelModels, isSend))[0];
          if (result != 0 && result != -1) // 若非-1且非0，则提示信息
          {
            MessageBoxs.Show($@"撤销发送批量签名时出现{result}","提示"
              ,MessageBoxs.MessageBoxButtonsV2.OK
              , MessageBoxs.MessageBoxStyle.WarningStyle);
          }
          OnBusyEnd();
        }
      }

      // Both lists are filled only while sending, so a withdrawal always returns here.
      if (signedModels.Count + sendModels.Count <= 0) // 若已发送则不签名处理
        return;

      var view = await ShowAuthenticationAsync("检测到本次操作有未发送的内容，需先确认签名方可发送，请确认用户身份！");

      if (view == null)
        return;

      var w = view as StandardPasswordView;

      var employeeS = w.Employee;
      if (employeeS != null)
      {
        OnBusyBegin();
        // Plain and signed orders are signed by the same employee, then sent one request at a
        // time.
        signedModels.AddRange(sendModels);
        foreach (var i in signedModels)
        {
          i.SetPropertyValue("JsName", employeeS.Ygmc);
          i.SetPropertyValue("spCode", employeeS.EmployeeBz);
        }

        foreach (var i in signedModels)
        {
          List<dynamic> lis = new List<dynamic>();
          lis.Add(employeeS.Ygdm);
          lis.Add(i.YzNo);
          // Always 1 here, since these lists are only filled while sending.
          lis.Add(isSend == true ? 1 : 0);
          lis.Add(i.FsYzgroupno);
   
          // Arguments are positional: employee code, order number, send flag, group number.
          var response = await DataHandler.RequestAsync("UpdateZyYzNursing", "ZyDoctorsAdvice", lis);
          // A DataTable in Tag is treated as failure: its message is shown and the loop stops.
          // Earlier orders stay sent and later ones are not sent.
          if (response.Tag is DataTable)
          {
            MessageBoxs.Show($@"{response.Message}", "提示", MessageBoxs.MessageBoxButtonsV2.OK, MessageBoxs.MessageBoxStyle.WarningStyle);
            OnBusyEnd(); return;
          }
          else
          {
            // The first data value is stored as both FsSj and JsSj.
            i.SetPropertyValue("FsSj", response.Data.ElementAt(0));
            i.SetPropertyValue("JsSj", response.Data.ElementAt(0));
            i.SetPropertyValue("YzStatus", 1);

            // "9999" is treated as no group; otherwise every table row sharing the group number is
            // marked status 1.
            if (!string.IsNullOrWhiteSpace(i.FsYzgroupno) && i.FsYzgroupno != "9999")
            {
              Source.Table.Select("FsYzgroupno = " + i.FsYzgroupno).ToList().ForEach(a => a.SetPropertyValue("YzStatus", 1));
            }

            HandleResponse(response);
          }
        }
        OnBusyEnd();
      }
    }

    private async Task<List<dynamic>> OnSendAsync(List<PatientYiZhuRec> models, bool isSend)
    {
      List<dynamic> ygList = new List<dynamic>();

      // The whole list and a 1/0 flag travel in one request.
      ygList.Add(models);
      ygList.Add(isSend == true ? 1 : 0);

        var response = await DataHandler.RequestAsync("UpdateZyYzNursingList", "ZyDoctorsAdvice", ygList);
        Verify.AuthenticationSucceeded(response, 1, isSend == false ? "撤销发送操作" : null, "HIS");
        HandleResponse(response);

      BindingList<PatientYiZhuRec> bindingList = Source as BindingList<PatientYiZhuRec>;
      models.ForEach(k =>
      {
        // CheckXMNo must be unique in Source, because SingleOrDefault throws on a second match.
        var item = bindingList.Where(a => a.CheckXMNo == k.CheckXMNo).SingleOrDefault();
        if (item != null)
          item.YzStatus = 0;
      });

      var rs = response.GetDataTableAt(0);
      if (rs != null && rs.Rows.Count > 0)
      {
        // Tag_Sm of the first row becomes the single result; with no table or no rows the result
        // is -1.
        var tag = rs.Rows[0].Ex("Tag_Sm").As<int>();
        return new List<dynamic>() { tag };
      }
      return new List<dynamic>() { -1 };
    }

    public void OnDataUpdateStatus(Action<object> action)
    {
      // Walks the view's source collection, so filtering or sorting in the view hides no entries
      // from the action.
      var collectionView = System.Windows.Data.CollectionViewSource.GetDefaultView(BindingItems);

      foreach (var entry in collectionView.SourceCollection)
        action?.Invoke(entry);
    }

    protected async override void OnDataCallback(object sender, DataHandleResult result)
    {
      base.OnDataCallback(sender, result);

      // A callback passed as Data receives the whole collection after UpdateZyYzNursing, and
      // otherwise only the grid's current row.
      if (result.Data is Action<object> g)
      {
        if (result.Handler.Action == "UpdateZyYzNursing")
          g(CollectionView.SourceCollection);
        else
          g(Binding.GView?.RowData);
      }

      // Reloading replaces the rows, so the selection is restored by YzNo; RestoreSelect acts only
      // when Data is a PatientYiZhuRec.
      if (result.Handler.Action == "UpdateZyYz" || result.Handler.Action == "UpdateZyYzNursing")
      {
        await LoadListDataAsync(); // 成功后回刷信息
        RestoreSelect(result.Data);
      }
    }

    private void RestoreSelect(dynamic item)
    {

      if (item is PatientYiZhuRec yiZhuRec)
      {
        if (CollectionView.View != null)
        {
          // Rows are ExpandoObjects, so each is converted to compare YzNo; the first match becomes
          // current, and with no match null is passed to MoveCurrentTo.
          var first = CollectionView.View.OfType<ExpandoObject>().FirstOrDefault(k => k.DynamicToEntity<PatientYiZhuRec>().YzNo == yiZhuRec.YzNo);
          CollectionView.MoveCurrentTo(first);
        }
      }
    }
  }
}
