/*
 * Lists locally stored settlement-application records page by page, edits them, and moves selected
 * rows through a series of numbered platform calls (3601–3604) on the GzOrgYbPlug plug. Rows enter
 * or change through OnEditCommand with UPLOAD_STATUS "0"; OnSaveYbCommand sends a "0" row via
 * Call3602 and marks it "1". Call3601 then fetches the platform record for a "1" row into Rec3601,
 * which OnEditYbCommand (Call3603) and OnSearchApplyCommand (Call3604) read. Every handler that
 * changes data finishes by calling LoadData. LoadData is async void and is not awaited, so the
 * list refresh finishes after the handler returns.
 */
using Microsoft.Win32;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using Renneza.Service.Client.Data;
using RenneZa.Api.V2.His.Api;
using RenneZa.Api.V2.His.Api.Auto;
using RenneZa.Common;
using RenneZa.Common.Command;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.His.Common;
using RenneZa.His.Models.Db;
using RenneZa.His.YiBao.Service;

namespace RenneZa.His.YiBao.Plug.GuiZhou.GzOrg.Fragments
{
    /// <summary>
    /// Rows are dynamic objects whose upper-case property names (ID, UPLOAD_STATUS, PSN_NO…) mirror
    /// the ZyPatientFzff columns.
    /// </summary>
    public class Mgr360XVM : ListViewModel<Object>
    {
        
        
        public GzOrgMgrPanelVM MgrPanelVm { get; set; }


        /// <summary>
        /// Begin, End, Key and UploadStatus are the filters LoadData sends with each page request.
        /// </summary>
        public DateTime? Begin { get => (DateTime?)GetValue(); set => SetValue(value); }

        public DateTime? End { get => (DateTime?)GetValue(); set => SetValue(value); }

        public String Key { get=> GetString(); set => SetValue(value); }

        /// <summary>
        /// Each command below except DeleteCommand is bound to a handler in the constructor.
        /// </summary>
        public ICommand SearchCommand { get => (ICommand)GetValue(); set => SetValue( value); }
        public ICommand SaveYbCommand { get => (ICommand)GetValue(); set => SetValue(value); }
        public ICommand SearchYbCommand { get => (ICommand)GetValue(); set => SetValue(value); }
        public ICommand EditYbCommand { get => (ICommand)GetValue(); set => SetValue(value); }
        public ICommand SearchApplyCommand { get => (ICommand)GetValue(); set => SetValue(value); }
        public ICommand EditCommand { get => (ICommand)GetValue(); set => SetValue(value); }
        public ICommand DeleteCommand { get => (ICommand)GetValue(); set => SetValue(value); }
        public ICommand CommandPage { get => (ICommand)GetValue(); set => SetValue(value); }
        public List<Object> RecList { get => (List<Object>)GetValue(); set => SetValue( value); }
        /// <summary>
        /// The property name is passed to SetValue explicitly.
        /// </summary>
        public Object SelectedRec { get => GetValue(); set => SetValue(value as dynamic, "SelectedRec"); }
        public Dictionary<String, string> UploadStatusMap { get => (Dictionary<String, string>)GetValue(); set => SetValue(value); }

        public String UploadStatus { get => GetString(); set => SetValue(value); }

        public Mgr360XVM()
        {
            // Default range runs from midnight one month back to now; on 15 March at 10:00 it
            // gives 15 February 00:00 to 15 March 10:00.
            this.Begin = DateTime.Now.Date.AddMonths(-1);
            this.End = DateTime.Now;
            SearchCommand = new ActionCommand(OnSearchCommand);
            SaveYbCommand = new ActionCommand(OnSaveYbCommand);
            SearchYbCommand = new ActionCommand(OnSearchYbCommand);
            EditYbCommand = new ActionCommand(OnEditYbCommand);
            SearchApplyCommand = new ActionCommand(OnSearchApplyCommand);
            EditCommand = new ActionCommand(OnEditCommand);
            CommandPage = new ActionCommand(OnCommandPage);

            // Keys match the UPLOAD_STATUS codes used by the handlers: "0" waiting to upload, "1"
            // uploaded, "2" upload failed.
            UploadStatusMap = new   Dictionary<String, string>
            {
                {"", "全部"},
                {"0", "等待上传"},
                {"1", "上传成功"},
                {"2", "上传失败"},
            };

        }


        /// <summary>
        /// One-item list wrapping Rec3601 so the platform result can be bound as a grid, or empty
        /// when no record came back.
        /// </summary>
        public List<JObject> Rec3601List { get => (List<JObject>)GetValue(); set => SetValue(value); }
        /// <summary>
        /// Plain auto-property with no change notification; set by OnSearchYbCommand and read by
        /// the edit and apply handlers.
        /// </summary>
        public JObject Rec3601 { get; set; }

        /// <summary>
        /// Both arrays are filled from the Call3604 reply in OnSearchApplyCommand.
        /// </summary>
        public JArray appy_chk_opnn_evt_list { get => (JArray)GetValue(); set => SetValue(value); }
        public JArray preSetl_invy_evt_list { get => (JArray)GetValue(); set => SetValue(value); }



        private async void OnSaveYbCommand(Object obj)
        {

            // Only rows still waiting to upload ("0") may be sent; the null check short-circuits
            // before the dynamic member access.
            if (SelectedRec == null || !"0".Equals((SelectedRec as dynamic).UPLOAD_STATUS))
            {
                ShowErrorMsg("请选择录入请求登记表行", IconType.Error);
                return;
            }
            else
            {
                try
                {
                    // The row must be usable as a string-keyed dictionary; if the conversion
                    // fails, the catch below shows the error.
                    IDictionary<String, Object> rec = SelectedRec as dynamic;

                    Dictionary<String, Object> dic = new Dictionary<string, object>();

                    // Outgoing keys are lower case while the row keys are upper case, so
                    // "crte_optins_no" reads rec["CRTE_OPTINS_NO"]; a row without one of these
                    // eight keys throws and nothing is sent.
                    foreach (var key in "vali_flag,user_id,crte_user_id,crte_optins_no,fixmedins_code,insuplc_admdvs,crte_time,data_from".Split(','))
                    {
                        dic[key] = rec[key.ToUpper()];
                    }

                    (YBService.New(GzOrgYbPlug.ID).Interface as GzOrgYbPlug).Call3602(dic);

                    // Only the columns that change are set; the local row is updated after
                    // Call3602 returns, so a failed call leaves the status at "0".
                    Dictionary<String, Object> data = new Dictionary<string, object>();
                    data["ID"] = (SelectedRec as dynamic).ID;
                    data["HOSP_CODE"] = (SelectedRec as dynamic).HOSP_CODE;
                    data["CRTE_TIME"] = DateTime.Now;
                    data["USER_ID"] = RenneZa.His.Common.His.his.UserId;
                    data["UPLOAD_STATUS"] = "1";
                    // A fresh Snowflake id records this upload, and status "1" makes the row
                    // eligible for the platform query.
                    data["UPLOAD_ID"] = SnowflakeTool.NextId().ToString();

                    await ZyPatientFzffAutoApi.Update(DbDataConvert.ParseCamelCase<ZyPatientFzff>(data, '_'));

                    LoadData(PageIndex);
                }
                catch (Exception ex)
                {
                    ShowErrorMsg("平台读取数据失败," + ex.Message, IconType.Error);
                }
            }
        }

        private void OnSearchYbCommand(Object obj)
        {
            Rec3601 = null;
            // The null-conditional makes an empty selection compare "1" with null, which fails and
            // shows the message.
            if (!"1".Equals((SelectedRec as dynamic)?.UPLOAD_STATUS))
            {
                ShowErrorMsg("请选择录入请求登记表行", IconType.Error);
                return;
            }
            else
            {

                try {



                    // The row's PSN_NO and INSUPLC_ADMDVS travel under these key names; the other
                    // filters are sent empty.
                    var dic = new Dictionary<String, object> {
               
                        { "COLUMN", ""},
                        {"INVY_RGTR_MXX_COST",(SelectedRec as dynamic).PSN_NO },
                        {"INVY_RGTR_MXX_PAY",(SelectedRec as dynamic).INSUPLC_ADMDVS },
                        {"VALI_FLAG","" },
                        {"KEYWORD","" }
                    };

                    Rec3601 = (YBService.New(GzOrgYbPlug.ID).Interface as GzOrgYbPlug).Call3601(dic);
                    // A null reply yields an empty list rather than null, so the bound grid is
                    // cleared.
                    Rec3601List = Rec3601 != null ? new List<JObject> { Rec3601 } : new List<JObject>(); ;
                }
                catch (Exception ex)
                {
                    ShowErrorMsg("平台读取数据失败," + ex.Message, IconType.Error);
                }
            }
        }

        private async void OnEditYbCommand(Object obj)
        {
            // The query first resets Rec3601 to null, so an ineligible row or a failed call leaves
            // it null and the check below stops here, after the query's own error message.
            OnSearchYbCommand(null);

            if (Rec3601 == null)
            {
                ShowErrorMsg("请选择平台数据行", IconType.Error);
                return;
            }
            else
            {
                EditGzOrgFZFFFgm d = new EditGzOrgFZFFFgm();
                d.Model.SetData(SelectedRec as dynamic);
                // The platform's list id is carried into the dialog because Call3603 needs it.
                d.Model.APPY_CHK_SETL_LIST_ID = Rec3601.Value<String>("APPY_CHK_SETL_LIST_ID");
                d.Model.IsEdit = true;
                // ShowDialog returns bool?; only an explicit OK (true) continues, while cancel or
                // close returns false.
                if (new FragmentDialogWindow(d, null).ShowDialog() == true)
                {

                    // Only the id, list id, validity flag, user and time are written back, so
                    // other columns of the row are not set here.
                    dynamic previousData = new System.Dynamic.ExpandoObject();
                    previousData.ID = (SelectedRec as dynamic).ID;
                    previousData.APPY_CHK_SETL_LIST_ID = d.Model.APPY_CHK_SETL_LIST_ID;
                    previousData.VALI_FLAG = d.Model.VALI_FLAG;
                    previousData.USER_ID = RenneZa.His.Common.His.his.UserId.ToString();
                    previousData.CRTE_TIME = DateTime.Now;
                 


                    // Call3603 runs before the local update, so a platform failure skips the
                    // database write and the refresh.
                    try {
                        (YBService.New(GzOrgYbPlug.ID).Interface as GzOrgYbPlug).Call3603(new Dictionary<String, object>
                        {
                            { "APPY_CHK_SETL_LIST_ID", d.Model.APPY_CHK_SETL_LIST_ID },

                            {"VALI_FLAG", d.Model.VALI_FLAG },
                        });

                        await ZyPatientFzffApi.Update(DbDataConvert.ParseCamelCase<ZyPatientFzff>(previousData));
                       
                        
                        LoadData(PageIndex);

                    }
                    catch(Exception ex)
                    {
                        ShowErrorMsg("结算申请上传失败," + ex.Message, IconType.Error);
                    }
                 
                 
                }
            }
        }

        private void OnSearchApplyCommand(Object obj)
        {
            // Reloads the first page but does not query the platform, so the check below uses
            // whatever Rec3601 an earlier SearchYb or EditYb left.
            OnSearchCommand(null);

            if (Rec3601 == null)
            {
                ShowErrorMsg("请选择平台数据行", IconType.Error);
                return;
            }
            else
            {
                try
                {
                   

                   
                    
                  
                        var d = YBService.New(GzOrgYbPlug.ID).Interface as GzOrgYbPlug;

                        //预结算明细
                        var ycrt = d.Call3604(new Dictionary<String, object> {
               
                        { "APPY_CHK_SETL_LIST_ID", Rec3601.Value<String>("APPY_CHK_SETL_LIST_ID") },
                        {"INVY_RGTR_MXX_COST","" },
                        {"INVY_RGTR_MXX_PAY","" }
                    });


                        // Value<JArray> yields null when the reply lacks a key; a null reply
                        // throws and lands in the catch.
                        this.preSetl_invy_evt_list = ycrt.Value<JArray>("preSetl_invy_evt_list");
                        this.appy_chk_opnn_evt_list = ycrt.Value<JArray>("appy_chk_opnn_evt_list");
                   
                    LoadData(PageIndex);
                }
                catch (Exception ex)
                {
                    ShowErrorMsg("结算申请上传失败," + ex.Message, IconType.Error);
                }
            }

        }


        private void OnCommandPage(Object parameter)
        {
            // A page number must arrive as a boxed int; anything else, including null, loads the
            // first page.
            if (parameter is int num)
            {
                LoadData(num);
            }
            else
            {
                LoadData(0);
            }
        }
        private async void OnEditCommand(Object obj)
        {
            // Editing is allowed for a new row (status null or empty) or one still waiting ("0");
            // a row at "1" or "2" is refused.
            if (this.SelectedRec == null || (!string.IsNullOrEmpty(((dynamic)this.SelectedRec).UPLOAD_STATUS) && !"0".Equals(((dynamic)this.SelectedRec).UPLOAD_STATUS)))
            {
                ShowErrorMsg("已校验的记录不允许修改", IconType.Error);
                return;
            }

            EditGzOrgFZFFFgm d = new EditGzOrgFZFFFgm();

            //先初始化数据
            d.Model.SetData(this.SelectedRec as dynamic);
            // The designated-institution code and name always come from the current session,
            // overwriting whatever the row held.
            d.Model.FIXMEDINS_CODE = RenneZa.His.Common.His.his.PointOrgCode;
            d.Model.FIXMEDINS_NAME = RenneZa.His.Common.His.his.PointOrgName;
            if (new FragmentDialogWindow(d, null).ShowDialog() == true)
            {

                var data = d.Model.GetData();

                // An empty ID marks a row not yet stored, which gets a new Snowflake id and is
                // inserted instead of updated.
                var isNew = string.IsNullOrEmpty(((dynamic)this.SelectedRec).ID);

                data.PATIENT_ID = ((dynamic)this.SelectedRec).PATIENT_ID;
                data.ID = isNew ? RenneZa.Common.Util.SnowflakeTool.NextId().ToString() : ((dynamic)this.SelectedRec).ID;
                data.HOSP_CODE = RenneZa.His.Common.His.his.HospitalCode;
                // Clearing UPLOAD_ID and resetting status to "0" returns an edited row to the
                // waiting state, so it must be sent through Call3602 again.
                data.UPLOAD_ID = "";
                data.CRTE_TIME = DateTime.Now;
                data.UPLOAD_STATUS = "0";

                try
                {
                    var model = DbDataConvert.ParseCamelCase<ZyPatientFzff>(data);

                    if (isNew)
                        await ZyPatientFzffApi.Insert(model);
                    else
                        await ZyPatientFzffApi.Update(model);

                    LoadData(PageIndex);
                }
                catch (Exception ex)
                {
                    ShowErrorMsg("结算申请上传失败," + ex.Message, IconType.Error);
                }
            }

        }




        private void OnSearchCommand(object obj)
        {
            LoadData(0);
        }

        /// <summary>
        /// Fetches one page of rows for the hospital using the current filters; index is the page
        /// to load.
        /// </summary>
        private async void LoadData(int index)
        {
            try
            {
                var data = await ZyPatientFzffApi.ListByPage(new Dictionary<string, object>
                {
                   
                    {"HOSP_ID",RenneZa.His.Common.His.his.HospitalCode },
                    {"BEGIN_TIME", Begin},
                    {"END_TIME", End},
                    {"KEY", Key},
                    {"UPLOAD_STATUS", UploadStatus},
                   
                }, PageSize, index);
                // Paging state is changed only after the request succeeds, so a failure keeps the
                // previous page and list on screen.
                PageIndex = index;
                PageTotal = data.Total;
                RecList = data.DataList;
               

            }
            catch (Exception ex)
            {
                ShowErrorMsg("读取数据失败," + ex.Message, IconType.Error);
            }
        }
    }
}
