/*
 * View model for a paged list of filing records stored as ZyPatientYwshba rows, with commands to
 * search, read a card, add, edit, delete and file a record. The constructor wires every command,
 * and each action that changes data ends by calling LoadData, which queries
 * ZyPatientYwshbaApi.ListByPage and refreshes PageIndex, PageTotal and RecList. Add and edit open
 * an EditGzOrgYWSHBeiAnFgm dialog, stamp key fields onto its data and save the row with ACTIVE
 * "0". The filing command sends the selected row's fields through Call2507 and then marks the row
 * ACTIVE "1" with the returned string as YREG_NO.
 */
using log4net;
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using RenneZa.Api.V2.His.Api;
using RenneZa.Api.V2.His.Api.Auto;
using RenneZa.Common;
using RenneZa.Common.Command;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.His.Common;
using RenneZa.His.Models.Db;
using RenneZa.His.YiBao.Service;
using Renneza.Service.Client.Data;

namespace RenneZa.His.YiBao.Plug.GuiZhou.GzOrg.Fragments
{
    public class BeiAnListViewModel : ListViewModel<dynamic>
    {
        private GzOrgMgrPanelVM mgrPanelVm;

        public GzOrgMgrPanelVM MgrPanelVm { get => mgrPanelVm; set => mgrPanelVm = value; }
        /// <summary>
        /// Begin and End bound the ADMTIME range sent to the list query; the constructor gives them
        /// defaults.
        /// </summary>
        public DateTime? Begin { get => (DateTime?)this.GetValue(); set => this.SetValue(value); }
        public DateTime? End { get => (DateTime?)this.GetValue(); set => this.SetValue(value); }
        /// <summary>
        /// Free-text filter passed to the list query; OnReadCardCommand also fills it with the
        /// patient Id from the card.
        /// </summary>
        public string Key { get => this.GetString(); set => this.SetValue(value); }


        public System.Windows.Input.ICommand SearchCommand { get=> (System.Windows.Input.ICommand)this.GetValue(); set=>this.SetValue(value); }
        public System.Windows.Input.ICommand AddCommand { get => (System.Windows.Input.ICommand)this.GetValue(); set => this.SetValue(value); }
        public System.Windows.Input.ICommand EditCommand { get => (System.Windows.Input.ICommand)this.GetValue(); set => this.SetValue(value); }
        public System.Windows.Input.ICommand DeleteCommand { get => (System.Windows.Input.ICommand)this.GetValue(); set => this.SetValue(value); }

        /// <summary>
        /// Paging command: an int parameter is taken as the page index to load, and any other
        /// parameter loads page 0.
        /// </summary>
        public System.Windows.Input.ICommand CommandPage { get => (System.Windows.Input.ICommand)this.GetValue(); set => this.SetValue(value); }

        public System.Windows.Input.ICommand ReadCardCommand { get => (System.Windows.Input.ICommand)this.GetValue(); set => this.SetValue(value); }
        public List<dynamic> RecList { get => (List<dynamic>)this.GetValue(); set => this.SetValue(value); }
        /// <summary>
        /// Rows are dynamic objects, so ACTIVE and YID are resolved at run time; ACTIVE "1" marks a
        /// record that has already been filed.
        /// </summary>
        public dynamic SelectedRec
        {
            get => this.GetValue("SelectedRec");
            set
            {
                this.SetValue(value, "SelectedRec");
                // Updates the filing button label from the row's ACTIVE value: "1" gives "备案撤销",
                // and anything else, including a null selection, gives "备案".
                this.BeiAnCommandName = "1".Equals(value?.ACTIVE) ? "备案撤销" : "备案";
            }
        }

        public string BeiAnCommandName { get =>  this.GetString(); set => this.SetValue(value); }
        public System.Windows.Input.ICommand BeiAnCommand { get => (System.Windows.Input.ICommand)this.GetValue(); set => this.SetValue(value); }
        

        public BeiAnListViewModel()
        {
            // Begin is midnight one calendar month before today, while End keeps the current time
            // of day, so today's later entries fall outside the range until End changes.
            this.Begin = DateTime.Now.Date.AddMonths(-1);
            this.End = DateTime.Now;


            this.SearchCommand = new ActionCommand(this.OnSearchCommand,500);
            this.AddCommand = new ActionCommand(this.OnAddCommand, 500);
            this.EditCommand = new ActionCommand(this.OnEditCommand, 500);
            this.DeleteCommand = new ActionCommand(this.OnDeleteCommand, 500);
            this.CommandPage = new ActionCommand(this.OnCommandPage, 500);
            this.ReadCardCommand = new ActionCommand(this.OnReadCardCommand, 500);
            // Label shown before any row is selected; the SelectedRec setter replaces it
            // afterwards.
            this.BeiAnCommandName = "备案";
            this.BeiAnCommand = new ActionCommand(this.OnBeiAnCommand, 500);
        }
        private void OnCommandPage(object parameter)
        {
            if (parameter is int r)
            {
                LoadData(r);
            }
            else
            {
                LoadData(0);
            }
        }

        private async void OnDeleteCommand(object obj)
        {
            // Delete needs a selected row, then one confirmation, and a second one when the row is
            // already filed.
            if (this.SelectedRec == null)
            {
                this.ShowErrorMsg("请选择要操作的记录", RenneZa.Common.Constant.IconType.Warning);
                return;
            }
            if (!WdWinUtils.AskYesNo("确认要删除该备案记录?", "警告：此操作无法撤回，除非你明确知道该操作的意义。").Equals(System.Windows.MessageBoxResult.Yes))
            {
               return; 
            }
            if ("1".Equals(this.SelectedRec?.ACTIVE) && !WdWinUtils.AskYesNo("再次确认要删除该备案记录?", "警告：此操作无法撤回，除非你明确知道该操作的意义。").Equals(System.Windows.MessageBoxResult.Yes))
            {
                return;
            }
            try
            {
                var yid = this.SelectedRec.YID;
                // Deletes by YID only; if Delete throws, the success alert and reload are skipped
                // and the message is shown instead.
                await ZyPatientYwshbaApi.Delete(yid);
                WdWinUtils.Alert("删除成功！", "提示");
                // Reloads the page that was showing, so the list stays on the same page after the
                // row disappears.
                this.LoadData(this.PageIndex);
            }
            catch (Exception ex)
            {
                this.ShowErrorMsg("删除备案记录时错误：" + ex.Message, RenneZa.Common.Constant.IconType.Warning);
            }
        }


        private async void OnEditCommand(object obj)
        {
            if (this.SelectedRec == null)
            {
                this.ShowErrorMsg("请选择要操作的记录", RenneZa.Common.Constant.IconType.Warning);
                return;
            }
            try
            {
                var edtFgm = new EditGzOrgYWSHBeiAnFgm();
                // The dialog starts from a copy of the selected row's values.
                edtFgm.Model.SetData(this.SelectedRec);
                FragmentDialogWindow win = new FragmentDialogWindow(edtFgm, null);
                var result = win.ShowDialog();
                if (result != true)
                {
                    return;
                }
                // The filed check runs only after the dialog is accepted, so a filed row can be
                // opened and changed in the dialog, but those changes are dropped here.
                if ("1".Equals(this.SelectedRec?.ACTIVE))
                {
                    this.ShowErrorMsg("该记录已备案，不能修改", RenneZa.Common.Constant.IconType.Warning);
                    return;
                }
                // YID and ID come from the selected row and DEINID from the hospital code, so the
                // dialog cannot change the row's identity; YREG_NO is cleared and ACTIVE reset to
                // "0", leaving the saved row unfiled.
                dynamic dic = edtFgm.Model.GetData();
                dic.YID = this.SelectedRec.YID;
                dic.ID = this.SelectedRec.ID;
                dic.DEINID = RenneZa.His.Common.His.his.HospitalCode;
                dic.YREG_NO = "";
                dic.UPDATTIME = DateTime.Now;
                dic.ACTIVE = "0";
                try
                {
                    // Converts the dynamic dialog data into a ZyPatientYwshba bean before sending
                    // it to the update API.
                    var bean = DbDataConvert.ParseCamelCase<ZyPatientYwshba>(dic);
                    await ZyPatientYwshbaApi.Update(bean);
                    this.LoadData(this.PageIndex);
                }
                catch (Exception ex)
                {
                    this.ShowErrorMsg("更新病案备案记录时错误：" + ex.Message, RenneZa.Common.Constant.IconType.Warning);
                }
            }
            catch (Exception ex)
            {
                this.ShowErrorMsg("编辑病案备案记录时错误：" + ex.Message, RenneZa.Common.Constant.IconType.Warning);
            }
        }

        private async void OnAddCommand(object obj)
        {
            try
            {
                // Reads the patient from the current insurance card; if that fails, the outer
                // catch reports it and no dialog opens.
                var patient = YBService.New(GzOrgYbPlug.ID, true).GetPatient();
                EditGzOrgYWSHBeiAnFgm edtFgm = new EditGzOrgYWSHBeiAnFgm();
                var  model = edtFgm.Model;
                // Fields known from the card or from this hospital are filled in and the rest are
                // cleared, so the dialog never shows values left over from an earlier record.
                model.DCLA_SOUC = "";
                model.INSUTYPE = patient.InsureType;
                model.PSN_NO = patient.Id;
                model.PSN_INSU_RLTS_ID = "";
                model.PSN_CERT_TYPE = patient.IDType;
                model.CERTNO = patient.IDNo;
                model.PSN_NAME = patient.Name;
                model.GEND = patient.Sex;
                model.NATY = patient.EthnicGroupCode;
                model.BRDY = patient.BirthDay;
                model.TEL = "";
                model.ADDR = "";
                model.INSU_ADMDVS = patient.CenterCode;
                model.EMP_NO = "";
                model.EMP_NAME = "";
                // The treatment area and institution fields come from the plug's area code and the
                // hospital settings, not from the card.
                model.MDTRTAREA_ADMDVS = GzOrgYbPlug.AreaCode;
                model.FIXMEDINS_CODE = RenneZa.His.Common.His.his.PointOrgCode;
                model.FIXMEDINS_NAME = RenneZa.His.Common.His.his.PointOrgName;
                model.HOSP_LV = RenneZa.His.Common.His.his.YBLevel;
                model.ADM_TIME = null;
                model.TRUM_TIME = null;
                model.TRUM_SITE = "";
                model.TRUM_REA = "";
                model.CHK_PAY_FLAG = "";
                model.AGNTER_NAME = "";
                model.AGNTER_CERT_TYPE = "";
                model.AGNTER_CERTNO = "";
                model.AGNTER_TEL = "";
                model.AGNTER_ADDR = "";
                model.AGNTER_RLTS = "";
                model.BEGNDATE = null;
                model.ENDDATE = null;
                model.MEMO = "";

                var win = new FragmentDialogWindow(edtFgm, null);
                var result = win.ShowDialog();
                if (result != true)
                {
                    return;
                }
                dynamic dic = edtFgm.Model.GetData();
                // ID and YID each get their own Snowflake id, so a new row never shares either key
                // with an existing one.
                dic.ID = SnowflakeTool.NextId().ToString();
                dic.YID = SnowflakeTool.NextId().ToString();
                dic.DEINID = RenneZa.His.Common.His.his.HospitalCode;
                dic.YREG_NO = "";
                dic.UPDATTIME = DateTime.Now;
                // New rows always start unfiled; only OnBeiAnCommand sets ACTIVE to "1".
                dic.ACTIVE = "0";
                try
                {
                    var bean = DbDataConvert.ParseCamelCase<ZyPatientYwshba>(dic);
                    await ZyPatientYwshbaApi.Insert(bean);
                    this.LoadData(this.PageIndex);
                }
                catch (Exception ex)
                {
                    this.ShowErrorMsg("更新病案备案记录时错误：" + ex.Message, RenneZa.Common.Constant.IconType.Warning);
                }
            }
            catch (Exception ex)
            {
                this.ShowErrorMsg("执行添加病案备案记录时错误：" + ex.Message, RenneZa.Common.Constant.IconType.Warning);
            }
        }

        private void OnSearchCommand(object obj)
        {
            // A new search always starts from the first page.
            this.LoadData(0);
        }

        private void OnReadCardCommand(object obj)
        {
            try
            {
                // Only fills Key; the list is not reloaded until the search command runs.
                var patient = YBService.New(GzOrgYbPlug.ID, true).GetPatient();
                this.Key = patient.Id;
            }
            catch (Exception ex)
            {
                this.ShowErrorMsg("读卡时错误：" + ex.Message, RenneZa.Common.Constant.IconType.Warning);
            }
        }

        /// <summary>
        /// 加载数据
        /// </summary>
        /// <param name="index"></param>
        private async void LoadData(int index)
        {
            try
            {
                // Builds an ADMTIME range condition and, when Key is set, a match on yid
                // (substring), PSNNO or PSNNAME.
                var conds = Renneza.Service.Client.Data.ServiceSql.New();
                conds.Add("ADMTIME between ? and ?", Begin, End);
                if (!string.IsNullOrEmpty(Key))
                {
                    conds.Add("(yid like ? or PSNNO=? or PSNNAME=?)", "%" + Key + "%", Key, Key);
                }
                // The hospital code, Begin, End and Key go to ListByPage as a named dictionary,
                // along with PageSize and the requested page index.
                var paged = await ZyPatientYwshbaApi.ListByPage(new Dictionary<string, object>
                {
                    { nameof(ZyPatientYwshba.DEINID), RenneZa.His.Common.His.his.HospitalCode},
                    { nameof(Begin), Begin},
                    { nameof(End), End},
                    { nameof(Key), Key},
                },this.PageSize, index);
                // Paging state changes only after the query succeeds, so a failed load keeps the
                // previous page, total and rows.
                this.PageIndex = index;
                this.PageTotal = paged.Total;
                this.RecList = paged.DataList;
            }
            catch (Exception ex)
            {
                // LoadData is async void and callers do not await it; its errors surface only
                // through this message.
                this.ShowErrorMsg("探测数据时错误：" + ex.Message, RenneZa.Common.Constant.IconType.Warning);
            }
        }

        private async void OnBeiAnCommand(object obj)
        {
            if (this.SelectedRec == null)
            {
                this.ShowErrorMsg("请选择要操作的记录", RenneZa.Common.Constant.IconType.Warning);
                return;
            }
            try
            {
                // Treats the dynamic row as a dictionary so fields can be read by name; every
                // field listed below must be present in the row, otherwise the lookup throws and
                // the catch below reports it.
                IDictionary<string, object> rec = this.SelectedRec;
                var params2507 = new Dictionary<string, object>();
                // The 33 fields are the ones OnAddCommand fills in the dialog; each is copied
                // under its lowercased name, so "PSN_NO" is sent as "psn_no".
                foreach (string field in "DCLA_SOUC,INSUTYPE,PSN_NO,PSN_INSU_RLTS_ID,PSN_CERT_TYPE,CERTNO,PSN_NAME,GEND,NATY,BRDY,TEL,ADDR,INSU_ADMDVS,EMP_NO,EMP_NAME,MDTRTAREA_ADMDVS,FIXMEDINS_CODE,FIXMEDINS_NAME,HOSP_LV,ADM_TIME,TRUM_TIME,TRUM_SITE,TRUM_REA,CHK_PAY_FLAG,AGNTER_NAME,AGNTER_CERT_TYPE,AGNTER_CERTNO,AGNTER_TEL,AGNTER_ADDR,AGNTER_RLTS,BEGNDATE,ENDDATE,MEMO".Split(','))
                {
                    params2507[field.ToLower()] = rec[field];
                }

                // Call2507 goes through the plug's interface cast to GzOrgYbPlug; if it throws,
                // the row is left unchanged.
                var resStr = ((GzOrgYbPlug)YBService.New(GzOrgYbPlug.ID, true).Interface).Call2507(new Call2507Args { Data = params2507 });

                // Only the key, operator, time, ACTIVE and YREG_NO fields are written back, using
                // the string returned by Call2507 as the registration number.
                var dic = new Dictionary<string, object>();
                dic["YID"] = this.SelectedRec.YID;
                dic["DEINID"] = this.SelectedRec.DEINID;
                dic["UPDATTIME"] = DateTime.Now;
                dic["OPERID"] = RenneZa.His.Common.His.his.UserId;
                dic["ACTIVE"] = "1";
                dic["YREG_NO"] = resStr;

                // Saves through ZyPatientYwshbaAutoApi, passing '_' as a separator to
                // ParseCamelCase, unlike the edit path, which uses ZyPatientYwshbaApi.
                await ZyPatientYwshbaAutoApi.Update(DbDataConvert.ParseCamelCase<ZyPatientYwshba>(dic, '_'));
                this.LoadData(this.PageIndex);
            }
            catch (Exception ex)
            {
                this.ShowErrorMsg("备案时错误：" + ex.Message, RenneZa.Common.Constant.IconType.Warning);
            }
        }
    }
}
