/*
 * Backs a paged list of patient records kept through ZyPatientFzffApi and drives their exchange
 * with the insurance plug-in's 3601 to 3604 calls. Searches, paging and every successful write
 * funnel into LoadData, which queries by hospital code, date window, key and upload status and
 * puts the page into RecList. A record moves by its UPLOAD_FLAG: the edit dialog saves it locally
 * with "4", the 3602 upload then marks it "6", and only "6" records can be queried with 3601.
 * Editing the registration (3603) and the pre-settlement query (3604) both need Rec3601 to hold a
 * registration carrying its appy_chk_setl_list_id.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Windows.Input;
using RenneZa.Api.V2.His.Api;
using RenneZa.Api.V2.His.Api.Auto;
using RenneZa.Common;
using RenneZa.Common.Command;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.His.Common;
using RenneZa.His.Models.Db;
using RenneZa.His.YiBao;
using RenneZa.His.YiBao.Service;
using Renneza.Service.Client.Data;

namespace RenneZa.His.YiBao.Plug.LiaoNing.Fragments
{
    /// <summary>
    /// Rows are untyped; handlers read them dynamically through SelectedRec by uppercase column
    /// names such as UPLOAD_FLAG, FZFF_ID and PSN_NO.
    /// </summary>
    public class Mgr360ViewModel : RenneZa.Common.Fragments.ListViewModel<Object>
    {
        public HuaXinMgrPanelVM MgrPanelVm { get; set; }
        /// <summary>
        /// Bound properties below keep their values in the base store under their own names through
        /// GetValue and SetValue.
        /// </summary>
        public DateTime? Begin
        {
            get { return (DateTime?)GetValue("Begin"); }
            set { SetValue(value, "Begin"); }
        }
        public DateTime? End
        {
            get { return (DateTime?)GetValue("End"); }
            set { SetValue(value, "End"); }
        }
        public String Key
        {
            get { return GetString("Key"); }
            set { SetValue(value, "Key"); }
        }

        public ICommand SearchCommand
        {
            get { return (ICommand)GetValue("SearchCommand"); }
            set { SetValue(value, "SearchCommand"); }
        }

        public ICommand SaveYbCommand
        {
            get { return (ICommand)GetValue("SaveYbCommand"); }
            set { SetValue(value, "SaveYbCommand"); }
        }

        public ICommand SearchYbCommand
        {
            get { return (ICommand)GetValue("SearchYbCommand"); }
            set { SetValue(value, "SearchYbCommand"); }
        }

        public ICommand EditYbCommand
        {
            get { return (ICommand)GetValue("EditYbCommand"); }
            set { SetValue(value, "EditYbCommand"); }
        }

        public ICommand SearchApplyCommand
        {
            get { return (ICommand)GetValue("SearchApplyCommand"); }
            set { SetValue(value, "SearchApplyCommand"); }
        }

        public ICommand EditCommand
        {
            get { return (ICommand)GetValue("EditCommand"); }
            set { SetValue(value, "EditCommand"); }
        }
        public ICommand DeleteCommand
        {
            get { return (ICommand)GetValue("DeleteCommand"); }
            set { SetValue(value, "DeleteCommand"); }
        }
        public ICommand CommandPage
        {
            get { return (ICommand)GetValue("CommandPage"); }
            set { SetValue(value, "CommandPage"); }
        }
        public List<Object> RecList
        {
            get { return (List<Object>)GetValue("RecList"); }
            set { SetValue(value, "RecList"); }
        }

        public dynamic SelectedRec
        {
            get { return GetValue("SelectedRec"); }
            set
            {
                SetValue(value, "SelectedRec");
            }
        }

        /// <summary>
        /// Pairs each UPLOAD_FLAG code with its display label; the empty key is the not-uploaded
        /// state and also UploadStatus's initial value, so the first search sends an empty status
        /// filter.
        /// </summary>
        public Dictionary<string, string> UploadStatusMap
        {
            get { return  (Dictionary<String, String> )GetValue("UploadStatusMap"); }
            set { SetValue(value, "UploadStatusMap"); }
        }

        public String UploadStatus
        {
            get { return base.GetString("UploadStatus"); }
            set { SetValue(value, "UploadStatus"); }
        }

        public JArray Rec3601List
        {
            get { return (JArray)GetValue("Rec3601List"); }
            set { SetValue(value, "Rec3601List"); }
        }

        /// <summary>
        /// Plain auto-property, unlike its neighbours, so assigning it goes through no SetValue;
        /// the 3603 and 3604 steps read appy_chk_setl_list_id from it.
        /// </summary>
        public JObject Rec3601 { get; set; }

        public JArray appy_chk_opnn_evt_list
        {
            get { return (JArray)GetValue("appy_chk_opnn_evt_list"); }
            set { SetValue(value, "appy_chk_opnn_evt_list"); }
        }

        public JArray preSetl_invy_evt_list
        {
            get { return (JArray)GetValue("preSetl_invy_evt_list"); }
            set { SetValue(value, "preSetl_invy_evt_list"); }
        }
        /// <summary>
        /// Handed to the edit dialog so it can offer these codes with their labels.
        /// </summary>
        public Dictionary<object, object> EXIT_TYPEMap
        {
            get { return (Dictionary<object, object>)GetValue("EXIT_TYPEMap"); }
            set { SetValue(value, "EXIT_TYPEMap"); }
        }

        public Mgr360ViewModel()
        {
            // The default window runs from midnight a calendar month before today up to the moment
            // the view model is created.
            this.Begin = DateTime.Now.Date.AddMonths(-1);
            this.End = DateTime.Now;
           
            // Each command wraps a private handler; CommandPage expects a page number as its
            // parameter.
            this.SearchCommand = new ActionCommand(this.OnSearchCommand);
            this.SaveYbCommand = new ActionCommand(this.OnSaveYbCommand);
            this.SearchYbCommand = new ActionCommand(this.OnSearchYbCommand);
            this.EditYbCommand = new ActionCommand(this.OnEditYbCommand);
            this.SearchApplyCommand = new ActionCommand(this.OnSearchApplyCommand);
            this.EditCommand = new ActionCommand(this.OnEditCommand);
            this.CommandPage = new ActionCommand(this.OnCommandPage);
            this.UploadStatusMap = new Dictionary<String, String>() { { "", "未上传" }, { "4", "已上传" }, { "6", "取消" }, { "05", "失败" } };
            this.UploadStatus = "";
            this.EXIT_TYPEMap = new Dictionary<Object, Object>() { { "4", "入院" }, { "6", "出院" }, { "05", "撤销" } };
        }

        //保存医保医院端登记信息
        private async void OnSaveYbCommand(Object obj)
        {
            // Only a record at flag "4" may be uploaded; no selection or any other flag is
            // refused.
            if (SelectedRec == null || !"4".Equals(SelectedRec.UPLOAD_FLAG))
            {
                base.ShowErrorMsg("请先选择患者", RenneZa.Common.Constant.IconType.Error);
                return;
            }
            try
            {
                IDictionary<String, Object> row = SelectedRec;
                Dictionary<String, Object> param = new Dictionary<string, object>();
                // Fourteen 3602 fields are copied from the row, each read under its uppercase
                // column name, so "psn_no" comes from PSN_NO; a column missing from the row makes
                // the indexer throw, which the catch reports.
                foreach (String key in "admdvs,insutype,med_type,psn_no,mdtrt_cert_no,begntime,medfee_sumamt,fulamt_ownpay_amt,preselfpay_amt,belg_area,adm_no,ipt_med_type,dept_id,dept_name".Split(new char[] { ',' }))
                {
                    param[key] = row[key.ToUpper()];
                }
                ((HuaXinYbPlug)YBService.New(HuaXinYbPlug.ID, true).Interface).Call3602(param);

                // Reached only when Call3602 returned without throwing, so a failed upload leaves
                // the local record at "4"; on success it is marked "6" and given a fresh Snowflake
                // UPLOAD_NO.
                Dictionary<String, Object> velsaToFzff = new Dictionary<string, object>();
                velsaToFzff["FZFF_ID"] = SelectedRec.FZFF_ID;
                velsaToFzff["HOSP_CODE"] = SelectedRec.HOSP_CODE;
                velsaToFzff["OP_DATE"] = DateTime.Now;
                velsaToFzff["OP_ID"] = Common.His.his.UserId;
                velsaToFzff["UPLOAD_FLAG"] = "6";
                velsaToFzff["UPLOAD_NO"] = SnowflakeTool.NextId().ToString();

                await ZyPatientFzffAutoApi.Update(DbDataConvert.ParseCamelCase<ZyPatientFzff>(velsaToFzff, '_'));
                // Reloads the current page so the changed flag shows.
                LoadData(PageIndex);
            }
            catch (Exception e)
            {
                base.ShowErrorMsg("转存失败：" + e.Message, RenneZa.Common.Constant.IconType.Error);
            }
        }

        //查询医保院端登记
        private void OnSearchYbCommand(Object obj)
        {
            // The null-conditional makes a missing selection compare as null, so both no selection
            // and any flag other than "6" stop here.
            if (!"6".Equals(SelectedRec?.UPLOAD_FLAG))
            {
                base.ShowErrorMsg("请先选择患者", RenneZa.Common.Constant.IconType.Error);
                return;
            }
            try
            {
                var data = SelectedRec;
                // Looks up the registration by the row's PSN_NO and ADM_NO, leaving dbir_flag,
                // vali_flag and dept_id empty.
                var result = ((HuaXinYbPlug)YBService.New(HuaXinYbPlug.ID, true).Interface).Call3601(new Dictionary<string, object>()
                {
                    { "dbir_flag", "" },
                    { "psn_no", data.PSN_NO },
                    { "adm_no", data.ADM_NO },
                    { "vali_flag", "" },
                    {"dept_id", ""}
                });
                Rec3601List = result;
            }
            catch (Exception e)
            {
                base.ShowErrorMsg("查询失败：" + e.Message, RenneZa.Common.Constant.IconType.Error);
            }
        }

        //修改医保院端登记信息
        private async void OnEditYbCommand(Object obj)
        {
            // Refreshes the 3601 result first; that handler shows its own error when the selection
            // is not at "6", and the check below then decides on Rec3601.
            OnSearchYbCommand(null);
            if (Rec3601 == null)
            {
                base.ShowErrorMsg("请先在医保平台登记患者", RenneZa.Common.Constant.IconType.Error);
                return;
            }
            // The dialog is prefilled with the selected row and the registration's
            // appy_chk_setl_list_id and opened in edit mode.
            EditHuaXinFZFFFgm editFgm = new EditHuaXinFZFFFgm();
            editFgm.Model.SetData(SelectedRec);
            editFgm.Model.APPY_CHK_SETL_LIST_ID = Rec3601.Value<String>("appy_chk_setl_list_id");
            editFgm.Model.IsEdit = true;

            FragmentDialogWindow dialog = new FragmentDialogWindow(editFgm);
            if (dialog.ShowDialog() == true)
            {
                // The update record carries only the key, the two edited fields and the operator
                // stamp; OP_ID is stored as text here.
                dynamic rec = new System.Dynamic.ExpandoObject();
                rec.FZFF_ID = SelectedRec.FZFF_ID;
                rec.APPY_CHK_SETL_LIST_ID = editFgm.Model.APPY_CHK_SETL_LIST_ID;
                rec.VALI_FLAG = editFgm.Model.VALI_FLAG;
                rec.OP_ID = Common.His.his.UserId.ToString();
                rec.OP_DATE = DateTime.Now;

                // Call3603 runs first, so the local record is updated only after the platform call
                // returned without throwing.
                try
                {
                    ((HuaXinYbPlug)YBService.New(HuaXinYbPlug.ID, true).Interface).Call3603(new Dictionary<string, object>()
                    {
                        {"appy_chk_setl_list_id",editFgm.Model.APPY_CHK_SETL_LIST_ID},
                        {"vali_flag", editFgm.Model.VALI_FLAG}
                    });

                    await ZyPatientFzffApi.Update(DbDataConvert.ParseCamelCase<ZyPatientFzff>(rec));
                    LoadData(PageIndex);
                }
                catch (Exception e)
                {
                    base.ShowErrorMsg("修改失败：" + e.Message, RenneZa.Common.Constant.IconType.Error);
                }
            }
        }

        //查询医保预结算 3604
        private void OnSearchApplyCommand(Object obj)
        {
            // Reloads the list from page 0 before the check; LoadData is async void and not
            // awaited, so the 3604 call below does not wait for that reload.
            OnSearchCommand(null);
            if (Rec3601 == null)
            {
                base.ShowErrorMsg("请先在医保平台登记患者", RenneZa.Common.Constant.IconType.Error);
                return;
            }
            try
            {
                // Queries pre-settlement by the registration's appy_chk_setl_list_id alone, with
                // psn_no and adm_no left empty.
                var rec = ((HuaXinYbPlug)YBService.New(HuaXinYbPlug.ID, true).Interface).Call3604(new Dictionary<string, object>()
                {
                    {"appy_chk_setl_list_id",Rec3601.Value<String>("appy_chk_setl_list_id")},
                    {"psn_no","" },
                    {"adm_no", "" }
                });

                // Value<JArray> yields null when a key is absent from the response, so either list
                // can end up null.
                preSetl_invy_evt_list = rec.Value<JArray>("preSetl_invy_evt_list");
                appy_chk_opnn_evt_list = rec.Value<JArray>("appy_chk_opnn_evt_list");
                // A second reload, this time of the current page.
                LoadData(this.PageIndex);
            }
            catch (Exception e)
            {
                base.ShowErrorMsg("预结算失败："+ e.Message, RenneZa.Common.Constant.IconType.Error);
            }
        }

        private  void OnCommandPage(Object parameter)
        {
            // A boxed int is taken as the page index; any other parameter, null included, falls
            // back to page 0.
            if (parameter is int)
            {
                int index = (int)parameter;
                this.LoadData(index);
                return;
            }
            this.LoadData(0);
        }

        //编辑转存
        private async void OnEditCommand(Object obj)
        {
            // Accepts rows never saved (empty flag) or saved but not yet uploaded ("4"); no
            // selection or any other flag is refused.
            if (SelectedRec == null || (!String.IsNullOrEmpty(SelectedRec.UPLOAD_FLAG) && !"4".Equals(SelectedRec.UPLOAD_FLAG)))
            {
                base.ShowErrorMsg("请先选择患者", RenneZa.Common.Constant.IconType.Error);
                return;
            }

            // The dialog gets a title, the exit-type codes, the selected row and the institution
            // code and name from the session.
            EditHuaXinFZFFFgm editFgm = new EditHuaXinFZFFFgm();
            editFgm.Model.Title = "编辑转存";
            editFgm.Model.EXIT_TYPEMap = this.EXIT_TYPEMap;
            editFgm.Model.SetData(SelectedRec);
            editFgm.Model.FIXMEDINS_CODE = Common.His.his.PointOrgCode;
            editFgm.Model.FIXMEDINS_NAME = Common.His.his.PointOrgName;
            FragmentDialogWindow dialog = new FragmentDialogWindow(editFgm);
            if (dialog.ShowDialog() == true)
            {
                var data = editFgm.Model.GetData();
                // A row without FZFF_ID has no local record yet: it gets a new Snowflake id and is
                // inserted; otherwise the record under its existing id is updated.
                var isNew = String.IsNullOrEmpty(SelectedRec.FZFF_ID);
                // PAY_MCH_PAY is carried over from the selected row into the saved data.
                data.PAY_MCH_PAY = SelectedRec.PAY_MCH_PAY;
                data.FZFF_ID = isNew ? SnowflakeTool.NextId().ToString() : SelectedRec.FZFF_ID;
                data.HOSP_CODE = Common.His.his.HospitalCode;
                // Saving resets upload state: UPLOAD_NO is cleared and the flag set to "4", so the
                // row qualifies again for the 3602 upload.
                data.UPLOAD_NO = "";
                data.OP_DATE = DateTime.Now;
                data.UPLOAD_FLAG = "4";
                try
                {
                    var rec = DbDataConvert.ParseCamelCase<ZyPatientFzff>(data);
                    if (isNew)
                    {
                        await ZyPatientFzffApi.Insert(rec);
                    }
                    else
                    {
                        await ZyPatientFzffApi.Update(rec);
                    }
                    LoadData(PageIndex);
                }
                catch (Exception e)
                {
                    base.ShowErrorMsg("编辑失败：" + e.Message, RenneZa.Common.Constant.IconType.Error);
                }
            }
        }
        
        /// <summary>
        /// A new search always starts at page 0 with the current filters.
        /// </summary>
        private void OnSearchCommand(Object obj)
        {
            LoadData(0);
        }

        /// <summary>
        /// Runs as async void, so callers continue at once and failures surface only through the
        /// message below; PageIndex, PageTotal and RecList change only after the query succeeds, so
        /// a failed request for, say, page 2 leaves the previous page and index shown.
        /// </summary>
        private async void LoadData(int index)
        {
            try
            {
                // Filters by hospital code, the Begin to End window, the free-text Key and
                // UploadStatus; the page size comes from the base list model.
                var rec = await ZyPatientFzffApi.ListByPage(new Dictionary<string, Object>()
                {
                    { "ORG_CODE", Common.His.his.HospitalCode },
                    {"BEGIN", this.Begin},
                    {"END", this.End },
                    { "KEY", this.Key },
                    { "UPLOAD_STATUS", this.UploadStatus},
                }, this.PageSize, index);
                this.PageIndex = index;
                this.PageTotal = rec.Total;
                this.RecList = rec.DataList;
            }
            catch (Exception e)
            {
                ShowErrorMsg("加载数据失败：" + e.Message, RenneZa.Common.Constant.IconType.Error);
            }
        }
    }
}
