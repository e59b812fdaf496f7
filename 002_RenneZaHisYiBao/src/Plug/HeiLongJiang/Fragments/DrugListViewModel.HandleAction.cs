  /*
   * Turns commands from the view into actions. "query" reloads data through Query3511Data. Any
   * other command needs a selected ward record: the code builds a parameter dictionary from that
   * record and the current Patient, then passes it with the record's Id to the plug's
   * OutputSummary. "begin" first lets the user pick a date range in a modal dialog, and cancelling
   * sends nothing.
   */
  using System;
  using System.Collections.Generic;
  using RenneZa.Api.V2;
  using RenneZa.His.Common;
  using RenneZa.His.YiBao.Plug.HeiLongJiang.Fragments;
  using RenneZa.His.YiBao.Service;
namespace RenneZa.His.YiBao.Plug.HeiLongJiang.Fragments
{
  public partial class DrugListViewModel:RenneZa.Common.Fragments.ListViewModel<Object>
  {
    /// <summary>
    /// obj is compared against command strings: "query" refreshes, "begin" asks for a date range,
    /// and any other value sends using the selected record's own date.
    /// </summary>
    void HandleAction(object obj)
    {
      if("query".Equals(obj))
      {
        Query3511Data();
        return;
      }
      //检测选中项
      if(SelectedRec==null)
      {
        // The message asks the user to select a ward on the right; no request is built without
        // SelectedRec.
        ShowErrorMsg("请选中右侧病区",RenneZa.Common.Constant.IconType.Warning);
        return;
      }
      try
      {
        #region 
        //病区名称
        string unitName=SelectedRec.Name;

        // Dates are formatted as yyyy-MM-dd; a null Begin yields null strings instead of throwing.
        string begin=SelectedRec.Begin?.ToString("yyyy-MM-dd"),end=SelectedRec.Begin?.ToString("yyyy-MM-dd");
        if("begin".Equals(obj))
        {
          //输入时间范围
          InputTimeRangeFgm fgm=new InputTimeRangeFgm();
          fgm.Model.Begin=SelectedRec.Begin;
          fgm.Model.End=SelectedRec.Begin;
          var win=new RenneZa.Common.Fragments.FragmentDialogWindow(fgm);
          // ShowDialog returns bool?, so only true continues; false or null returns early.
          if(win.ShowDialog()!=true)
          {
            return;
          }
          begin=fgm.Model.Begin?.ToString("yyyy-MM-dd");
          end=fgm.Model.End?.ToString("yyyy-MM-dd");
        }
        else if("query".Equals(obj))
        {
          unitName=SelectedRec.Name;
        }
        
        //参数
        var param = new Dictionary<string, object>();
        param["userno"] = RenneZa.His.Common.His.his.PointOrgCode;
        param["userguid"] = SelectedRec.Hiscode;
        param["deptname"] = unitName;
        param["beginTime"] = begin;
        param["endTime"] = end;
        // Keys assigned "" are still sent, as empty strings, rather than left out.
        param["aac006"] = "";
        param["aaa027"] = SelectedRec.Hosipitalcode;
        param["aad059"] = "";
        param["aac001"] = "";
        param["aac058"] = "";
        param["aac066"] = "";
        param["kh"] = "";
        param["aac049"] = "";
        param["age"] = "";
        param["ext01"] = "";
        param["ext02"] = "";
        param["ext03"] = "";
        param["ext04"] = "";
        param["ext05"] = "";
        param["ext06"] = "";
        // Patient supplies the hospitalguid and, through RegNo, the applyno values.
        var tmp = Patient;

        param["hospitalguid"] = tmp.PointOrgCode;
        param["ad11z00"] = "";
        param["bae468"] = "";
        param["bka100"] = "";
        param["bka108"] = "";
        param["bka104"] = "";
        param["i32831"] = "";
        param["bab211"] = "";
        param["cardno"] = SelectedRec.CardNo;
        param["cpcheck"] = "";
        param["cpnull"] = "";
        param["qbjhdsqyfl"] = "";
        param["cbdndjz"] = "";
        param["cbdandshbhgx"] = "";
        param["ybqyqyfl"] = "";
        param["ybqynjz"] = "";
        param["ybqryshbjggx"] = "";
        param["yyzhbyjgdjz"] = "";
        param["yyzhbysjgdjz"] = "";
        param["ext07"] = "";
        param["ext08"] = SelectedRec.Code;
        param["applyno"] = tmp.RegNo;
        // The cast throws InvalidCastException if the service's Interface is not a RaldaVioYbPlug.
        var plug = (RaldaVioYbPlug)YBService.New(RaldaVioYbPlug.ID, true).Interface;
        plug.OutputSummary(param, SelectedRec.Id);

        #endregion
      }
      catch(Exception)
      {
        throw;
      }
    }
  }
}
