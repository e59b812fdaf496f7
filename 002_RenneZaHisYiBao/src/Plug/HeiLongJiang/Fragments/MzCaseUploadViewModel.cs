/*
 * Backs a page that lists outpatient insurance case records and uploads the selected record's case
 * data through the insurance plug. Search, paging and the refresh after an upload all go through
 * LoadData, which sends the date range, Key and UploadStatus filters with the hospital code and
 * fills RecList with one page. An upload fetches case info, diagnoses and prescription lines for
 * SelectedRec, then builds the payload sections with BuildData from the three field-name sets. It
 * hands the payload to saveYjbCasInfo, writes an upload record through UpdateMzUploadCaseInfo and
 * reloads the current page.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using RenneZa.Common.Command;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.His.Common;
using RenneZa.His.YiBao.Api;
using RenneZa.His.YiBao.Service;
using Renneza.Service.Client.Data;

namespace RenneZa.His.YiBao.Plug.HeiLongJiang.Fragments
{
   public class MzCaseUploadViewModel: ListViewModel<object>
   {
      /// <summary>
      /// Names of the fields copied into the rgstinfo, caseINFO and INHOSP_NOS_TB sections;
      /// "aae013" is in all three sets.
      /// </summary>
      private readonly HashSet<string> rgstinfo_fields;
      private readonly HashSet<string> caseinfo_fields;
      private readonly HashSet<string> rxinfo_fields;

      public RaldaVioMgrPanelVM MgrPanelVm { get; set; }
      public DateTime? Begin
      {
         get => (DateTime?)GetValue(nameof(Begin));
         set => SetValue(value, nameof(Begin));
      }
      public DateTime? End { get => (DateTime?)GetValue(nameof(End)); set => SetValue(value, nameof(End)); }

      public string Key { get => GetString(nameof(Key)); set => SetValue(value, nameof(Key)); }
      public Dictionary<string, string> UploadStatusMap
      {
         get => (Dictionary<string, string>)GetValue(nameof(UploadStatusMap));
         set => SetValue(value, nameof(UploadStatusMap));
      }
      public string UploadStatus { get => GetString(nameof(UploadStatus)); set => SetValue(value, nameof(UploadStatus)); }

      public ICommand SearchCommand { get => (ICommand)GetValue(nameof(SearchCommand)); set => SetValue(value, nameof(SearchCommand)); }
      public ICommand UploadCommand { get => (ICommand)GetValue(nameof(UploadCommand)); set => SetValue(value, nameof(UploadCommand)); }
      public ICommand CommandPage { get => (ICommand)GetValue(nameof(CommandPage)); set => SetValue(value, nameof(CommandPage)); }

      public List<object> RecList { get => (List<object>)GetValue(nameof(RecList)); set => SetValue(value, nameof(RecList)); }
      /// <summary>
      /// Read dynamically in OnUploadCommand for upload_id, id, cid, patient_mz_id and insutype,
      /// and also passed to BuildData, so at runtime it must convert to IDictionary&lt;string,
      /// object&gt; or the dynamic call throws.
      /// </summary>
      public dynamic SelectedRec { get => GetValue(nameof(SelectedRec)); set => SetValue(value, nameof(SelectedRec)); }


      public MzCaseUploadViewModel()
      {
         this.rgstinfo_fields = new HashSet<string>()
         {

             "aac003","aaz307",
             "aac004",
             "AGE",
             "aac044",
             "SEX",
             "BIRTH",
             "aae006",
             "aaz216",
             "aac028",
             "ZHAO_SHI_HEZUO_DW",
             "BGLDRZJ",
"aae013",
         };
         this.caseinfo_fields = new HashSet<string>() {
             "BEEN",
             "CURRENT_DIANZIBINGLI_TYPE",
             "aop003",
             "VISIT_TEL",
             "biz_ts_type",
             "PID",
             "POOL_ID",
             "svn_no",
             "aac043",
             "aak034",
             "HOSPITALCODE",
             "VISIT_NO",
             "INFE",
             "FeeTime",
             "aae013"

         };
         this.rxinfo_fields = new HashSet<string>() {
                "DOCUMENT_ID","CasePageId","AAE440","DawnTime","ME_PHYID","forbidlevel","appr_no","aae021","doseofonce","pcddbl","aae521","CENTUARYSOCIALCODE","dru_fomid","yl_fomname","ItemCode","aae020","memo","CFH",
"CFLX","otc_rmk","GZZTMC","dosunt","dosunt_name","iptotpcost","medc_unit","spec","TempJiLiangXiShu","aka003","aaz289","YPPCZL","ckv1",
"aae013",

         };
         this.SearchCommand = new ActionCommand(OnSearchCommand, 500);
         this.UploadCommand = new ActionCommand(OnUploadCommand, 2000);
         this.CommandPage = new ActionCommand(OnCommandPage, 500);

         // Default range runs from midnight a month back to now; opened at 10:00 on 15 March, it
         // gives 15 February 00:00 to 15 March 10:00.
         this.Begin = DateTime.Now.Date.AddMonths(-1);
         this.End = DateTime.Now;

         // The empty key means no status filter; the chosen key is sent as patient_state.
         this.UploadStatusMap = new Dictionary<string, string>()
         {
            {"","(全部)"},
            { "0","未上传"},
            { "1", "已上传" },
         };
      }
      /// <summary>
      /// The pager passes the target page as an int; any other parameter falls back to page 0.
      /// </summary>
      private void OnCommandPage(object parameter)
      {
         if (parameter is int index)
            this.LoadData(index);
         else
            this.LoadData(0);
      }
      private async void OnUploadCommand(object obj)
      {
         if (SelectedRec == null) { this.ShowErrorMsg("请选择上传病例", IconType.Error); return; }

         // A non-empty upload_id marks a record already uploaded, so only those ask for
         // confirmation; other records upload without a prompt.
         if (!string.IsNullOrEmpty(SelectedRec.upload_id)
             && WdWinUtils.AskYesNo("确定要上传电子病历吗？", "提示") != MessageBoxResult.Yes)
            return;

         try
         {
            // Each lookup uses a different key from the row: case info by id, diagnoses by cid,
            // prescriptions by patient_mz_id. Missing case info or prescriptions stop the upload,
            // but no diagnoses only leaves diseINFO empty.
            var caseInfo = await HisYiBaoApi.FindMzCaseInfo(SelectedRec.id.ToString());
            if (caseInfo == null)
            {
               this.ShowErrorMsg("未找到医保病历信息。", IconType.Error);
               return;
            }

            List<dynamic> chufaList = await HisYiBaoApi.FindMzDiagList(SelectedRec.cid.ToString());
            List<dynamic> chufayzList = await HisYiBaoApi.FindMzRxInfo(SelectedRec.patient_mz_id.ToString());
            if (chufayzList == null || chufayzList.Count == 0)
            {
               this.ShowErrorMsg("没有处方明细，不能上传。", IconType.Error);
               return;
            }

            var rgstinfo = new Dictionary<string, object>();
            // Registration fields come from the list row itself, case fields from the fetched case
            // info.
            BuildData(this.rgstinfo_fields, SelectedRec, rgstinfo, "1");

            var caseinfo = new Dictionary<string, object>();
            BuildData(this.caseinfo_fields, caseInfo, caseinfo, "1");

            var diseInfoDicts = new List<Dictionary<string, object>>();
            var i = 0;
            // The lambda captures i, so only the first diagnosis gets ZDXH "1" and every later one
            // "0"; with three diagnoses the values are "1", "0", "0".
            chufaList?.ForEach(diag =>
            {

               var rxinfo = new Dictionary<string, object>();

               rxinfo["ZDLX"] = "0";
               rxinfo["ZDXH"] = i == 0 ? "1" : "0";
               rxinfo["JBZDDM"] = diag.code + "";
               rxinfo["JBZDMC"] = diag.name + "";
               rxinfo["cfbxh"] = "";
               rxinfo["xh"] = "";
               rxinfo["ypsyks"] = "";
               rxinfo["bd_fromname"] = "";
               rxinfo["aae013"] = "1";

               i++;
               diseInfoDicts.Add(rxinfo);

            });
            var rxInfoDicts = new List<Dictionary<string, object>>();
            chufayzList?.ForEach(rx =>
            {

               var rxinfo = new Dictionary<string, object>();

               BuildData(rxinfo_fields, rx, rxinfo, "1");

               rxInfoDicts.Add(rxinfo);
            });

            // These section keys are sent exactly as written, mixed case included.
            var input = new Dictionary<string, object>
            {
               { "rgstinfo", rgstinfo },
               { "caseINFO", caseinfo },
               { "diseINFO", diseInfoDicts },
               { "INHOSP_NOS_TB", rxInfoDicts },
            };

            // If the plug call throws, the catch shows the message and UpdateMzUploadCaseInfo is
            // never reached, so no upload record is written.
            var ybPlug = (RaldaVioYbPlug)YBService.New(RaldaVioYbPlug.ID, true).Interface;
            ybPlug.saveYjbCasInfo(input, SelectedRec.insutype.ToString());

            // Each upload writes a row with a fresh Snowflake id.
            var dictupdate = new Dictionary<string, object>
            {
               { "hospital_code", RenneZa.His.Common.His.his.HospitalCode },
               { "patient_mz_id", SelectedRec.patient_mz_id.ToString() },
               { "uid", RenneZa.His.Common.His.his.UserId + "" },
               { "id", SnowflakeTool.NextId()+"" },
               { "cfbxh", "1" },
            };
            // The finally block calls Hide on every path, including the early returns before Show
            // was called.
            Loading?.Show("上传完病历后才更新");
            await HisYiBaoApi.UpdateMzUploadCaseInfo(dictupdate);
            // Reloads the page the user is on, so upload_id now shows on the record.
            this.LoadData(this.PageIndex);
         }
         catch (Exception ex)
         {
            this.ShowErrorMsg("Upload时发生错误：" + ex.Message, IconType.Error);
         }
         finally
         {
            Loading?.Hide();
         }
      }


      /// <summary>
      /// For each field, copies the exact key, or the key in upper case stored under the field's
      /// own name. If neither exists, it writes "0" whenever autoValue is any non-null string,
      /// never autoValue itself. With source {"AAC003":"x"} and autoValue "1", "aac003" gets "x"
      /// and "AGE" gets "0". With autoValue null, missing fields are left out, and matches
      /// overwrite entries already in data.
      /// </summary>
      private void BuildData(HashSet<string> fields, IDictionary<string, object> sourceData, Dictionary<string, object> data, string autoValue = null)
      {
         foreach (var i in fields)
         {
            if (sourceData.ContainsKey(i))
            {
               data[i] = sourceData[i];
            }
            else if (sourceData.ContainsKey(i.ToUpper()))
            {
               data[i] = sourceData[i.ToUpper()];
            }
            else if (autoValue is string)
            {
               data[i] = "0";
            }
         }
      }
      private void OnSearchCommand(object obj)
      {
         this.LoadData(0);
      }

      /// <summary>
      /// A null Begin or End sends a null bound, and yb_type is fixed at "2". PageIndex, PageTotal
      /// and RecList change only after the fetch succeeds, so a failed load keeps the previous
      /// page. Being async void, it must catch its own exceptions.
      /// </summary>
      async void LoadData(int index)
      {
         try
         {
            var para = new Dictionary<string, object>
            {
               { "BEGIN_BJZT", Begin?.ToString(DateTimeUtil.DateFormatStart) },
               { "END_BJZT", End?.ToString(DateTimeUtil.DateFormatEnd) },
               { "yb_type", "2" },
               { "patient_state", UploadStatus },
               { "key", Key },
            };

            para.Add("hospital_code", RenneZa.His.Common.His.his.HospitalCode);

            Paged<object> rec = await HisYiBaoApi.ListPatientMzYbCase(para, this.PageSize, index);
            this.PageIndex = index;
            this.PageTotal = rec.Total;
            this.RecList = rec.DataList;
         }
         catch (Exception ex)
         {
            this.ShowErrorMsg("加载数据时发生错误：" + ex.Message, IconType.Error);
         }
      }
   }
}
