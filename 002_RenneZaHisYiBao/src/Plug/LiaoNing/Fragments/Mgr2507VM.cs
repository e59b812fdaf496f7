/*
 * Backs a paged list screen of ZyPatientYwshba filing records for the LiaoNing plug. Search and
 * page changes go through LoadData, which queries by hospital code, date range and Key and then
 * refreshes RecList and the paging totals. Add and edit open an EditHuaXinYWSHBeiAnFgm dialog,
 * convert its data with DbDataConvert.ParseCamelCase, and insert or update the row; delete removes
 * the row by Id. The filing command sends the selected record's fields through Call2507 and stores
 * the returned string as 医保编码 with 备案标志 "1". Each successful write reloads the current page.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using RenneZa.Api.V2.His.Api;
using RenneZa.Api.V2.His.Api.Auto;
using RenneZa.Common.Command;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.His.Common;
using RenneZa.His.Models.Db;
using RenneZa.His.YiBao.Model;
using RenneZa.His.YiBao.Service;
using Renneza.Service.Client.Data;

namespace RenneZa.His.YiBao.Plug.LiaoNing.Fragments
{
    /// <summary>
    /// Paging state (PageIndex, PageSize, PageTotal) and the GetValue/SetValue property store come
    /// from ListViewModel&lt;object&gt;; commands here read and update them.
    /// </summary>
    public class Mgr2507VM : ListViewModel<object>
    {
        HuaXinMgrPanelVM _MgrPanelVm;
        public HuaXinMgrPanelVM MgrPanelVm
        {
            get
            {
                return _MgrPanelVm;
            }

            set
            {
                _MgrPanelVm = value;
            }
        }

        /// <summary>
        /// The default range runs from midnight one month before today up to the current moment. At
        /// 10:30 today, Begin is 00:00 on the same day of the previous month and End is today at
        /// 10:30.
        /// </summary>
        public Mgr2507VM()
        {
            Begin = DateTime.Now.Date.AddMonths(-1);
            End = DateTime.Now;
            SearchCommand = new ActionCommand(OnSearchCommand);
            AddCommand = new ActionCommand(OnAddCommand);
            EditCommand = new ActionCommand(OnEditCommand);
            DeleteCommand = new ActionCommand(OnDeleteCommand);
            CommandPage = new ActionCommand(OnCommandPage);
            ReadCardCommand = new ActionCommand(OnReadCardCommand);
            BeiAnCommandName = "生成备案";
            BeiAnCommand = new ActionCommand(OnBeiAnCommand);
        }
        public DateTime? Begin { get => (DateTime?)GetValue(); set => SetValue(value); }
        public DateTime? End { get => (DateTime?)GetValue(); set => SetValue(value); }
        public string Key { get => GetString(); set => SetValue(value); }

        public System.Windows.Input.ICommand SearchCommand { get => (ICommand)GetValue(); set => SetValue(value); }
        public System.Windows.Input.ICommand AddCommand { get => (ICommand)GetValue(); set => SetValue(value); }
        public System.Windows.Input.ICommand EditCommand { get => (ICommand)GetValue(); set => SetValue(value); }
        public System.Windows.Input.ICommand DeleteCommand { get => (ICommand)GetValue(); set => SetValue(value); }
        public System.Windows.Input.ICommand CommandPage { get => (ICommand)GetValue(); set => SetValue(value); }
        public System.Windows.Input.ICommand ReadCardCommand { get => (ICommand)GetValue(); set => SetValue(value); }
        public List<dynamic> RecList { get => (List<dynamic>)GetValue(); set => SetValue(value); }
        public dynamic SelectedRec
        {
            get => GetValue();
            // The caption is recomputed on every selection, so it tracks whichever row is current.
            set {
                SetValue(value, nameof(SelectedRec));
                // The null-conditional makes a cleared selection show "生成备案".
                // string.Equals(object) is true only for the string "1", so a numeric flag value
                // also yields "生成备案".
                BeiAnCommandName = "1".Equals(value?.备案标志) ? "取消备案" : "生成备案";
            }
        }
        public string BeiAnCommandName { get => GetString(); set => SetValue(value); }
        public ICommand BeiAnCommand { get => (ICommand)GetValue(); set => SetValue(value); }

        /// <summary>
        /// Any parameter that is not an int, including null, loads index 0, the same index a search
        /// uses.
        /// </summary>
        private void OnCommandPage(object parameter)
        {
            if (parameter is int p)
            {
                LoadData(p);
            }
            else
            {
                LoadData(0);
            }
        }

        /// <summary>
        /// Two confirmations guard a delete: a general one, and a second one only when the row's
        /// flag is already "1".
        /// </summary>
        private async void OnDeleteCommand(object obj)
        {
            if (SelectedRec == null)
            {
                ShowErrorMsg("请选中您要操作的行");
                return;
            }
            if (WdWinUtils.AskYesNo("确定作废选中的备案?", "提示") != System.Windows.MessageBoxResult.Yes)
            {
                return;
            }
            if ("1".Equals(SelectedRec?.备案标志) && WdWinUtils.AskYesNo("该记录已经生成备案，确定继续作废?", "提示") != System.Windows.MessageBoxResult.Yes)
            {
                return;
            }
            try
            {
                await ZyPatientYwshbaApi.Delete(SelectedRec.Id);
                WdWinUtils.Alert("备案已经作废");
                // LoadData is async void and is not awaited, so the success alert can appear
                // before the list refreshes. Query errors are reported inside LoadData.
                LoadData(PageIndex);
            }
            catch (Exception ex)
            {
                ShowErrorMsg("作废备案出现异常" + ex.Message);
            }
        }

        /// <summary>
        /// The dialog is prefilled from SelectedRec. The filed-flag check runs only after the
        /// dialog is accepted, so edits to a filed row are discarded with an error.
        /// </summary>
        private async void OnEditCommand(object obj)
        {
            if (SelectedRec == null)
            {
                ShowErrorMsg("请选中您要操作的行");
                return;
            }
            try
            {
                EditHuaXinYWSHBeiAnFgm fgm = new EditHuaXinYWSHBeiAnFgm();
                fgm.Model.SetData(SelectedRec);
                FragmentDialogWindow fw = new FragmentDialogWindow(fgm);
                if (fw.ShowDialog() != true)
                {
                    return;
                }
                if ("1".Equals(SelectedRec?.备案标志))
                {
                    ShowErrorMsg("该就诊编号已经生成备案！");
                    return;
                }
                var fmodel = fgm.Model.GetData();
                // Id and 个人备案序号 are copied back from the selected row because the dialog data does
                // not carry them, and Update needs Id to target the same row. 医保编码 is cleared and
                // the flag reset to "0", so an edited row returns to the not-filed state.
                fmodel.Id = SelectedRec.Id;
                fmodel.个人备案序号 = SelectedRec.个人备案序号;
                fmodel.医院编码 = Common.His.his.HospitalCode;
                fmodel.医保编码 = "";
                fmodel.录入时间 = DateTime.Now;
                fmodel.备案标志 = "0";
                try
                {
                    var zypatientYwshba = DbDataConvert.ParseCamelCase<ZyPatientYwshba>(fmodel);
                    await ZyPatientYwshbaApi.Update(zypatientYwshba);
                    LoadData(PageIndex);
                }
                catch (Exception ex)
                {
                    ShowErrorMsg("新增备案出现异常" + ex.Message);
                }
            }
            catch (Exception ex)
            {
                ShowErrorMsg("新增备案出现异常" + ex.Message);
            }
        }

        /// <summary>
        /// Reads the current card holder through YBService before showing the dialog. A card-read
        /// failure is caught by the outer handler and no dialog opens. Fields with no card source
        /// start empty or null.
        /// </summary>
        private async void OnAddCommand(object obj)
        {
            try
            {
                var patient = YBService.New(HuaXinYbPlug.ID).GetPatient();
                EditHuaXinYWSHBeiAnFgm fgm = new EditHuaXinYWSHBeiAnFgm();
                fgm.Model.DCLA_SOUC = "";
                fgm.Model.INSUTYPE = patient.InsureType;
                fgm.Model.PersonNo = patient.Id;
                fgm.Model.PSN_INSU_RLTS_ID = "";
                fgm.Model.PSN_CERT_TYPE = patient.IDType;
                fgm.Model.CERTNO = patient.IDNo;
                fgm.Model.PSN_NAME = patient.Name;
                fgm.Model.GEND = patient.Sex;
                fgm.Model.NATY = patient.EthnicGroupCode;
                fgm.Model.BRDY = patient.BirthDay;
                fgm.Model.Telephone = "";
                fgm.Model.ADDR = "";
                fgm.Model.INSU_ADMDVS = patient.CenterCode;
                fgm.Model.EmployeeNumber = "";
                fgm.Model.EMP_NAME = "";
                fgm.Model.MDTRTAREA_ADMDVS = HuaXinYbPlug.AreaCode;
                fgm.Model.FIXMEDINS_CODE = Common.His.his.PointOrgCode;
                fgm.Model.FIXMEDINS_NAME = Common.His.his.PointOrgName;
                fgm.Model.HOSP_LV = Common.His.his.YBLevel;
                fgm.Model.ADM_TIME = null;
                fgm.Model.TRUM_TIME = null;
                fgm.Model.TRUM_SITE = "";
                fgm.Model.TRUM_REA = "";
                fgm.Model.CHK_PAY_FLAG = "";
                fgm.Model.AGNTER_NAME = "";
                fgm.Model.AGNTER_CERT_TYPE = "";
                fgm.Model.AGNTER_CERTNO = "";
                fgm.Model.AGNTER_TEL = "";
                fgm.Model.AGNTER_ADDR = "";
                fgm.Model.AGNTER_RLTS = "";
                fgm.Model.BEGNDATE = null;
                fgm.Model.ENDDATE = null;
                fgm.Model.MEMO = "";
                FragmentDialogWindow fw = new FragmentDialogWindow(fgm);
                if (fw.ShowDialog() != true)
                {
                    return;
                }

                var fmodel = fgm.Model.GetData();
                // Two separate Snowflake calls give the filing sequence number and the row Id
                // different values.
                fmodel.个人备案序号 = SnowflakeTool.NextId().ToString();
                fmodel.Id = SnowflakeTool.NextId().ToString();
                fmodel.医院编码 = Common.His.his.HospitalCode;
                fmodel.医保编码 = "";
                fmodel.录入时间 = DateTime.Now;
                fmodel.备案标志 = "0";
                try
                {
                    var zypatientYwshba = DbDataConvert.ParseCamelCase<ZyPatientYwshba>(fmodel);
                    await ZyPatientYwshbaApi.Insert(zypatientYwshba);
                    LoadData(PageIndex);
                }
                catch (Exception ex)
                {
                    ShowErrorMsg("新增备案出现异常" + ex.Message);
                }
            }
            catch (Exception ex)
            {
                ShowErrorMsg("新增备案出现异常" + ex.Message);
            }
        }

        private void OnSearchCommand(object obj)
        {
            LoadData(0);
        }

        /// <summary>
        /// Fills Key with the card holder's Id but does not search. The user still runs the search
        /// to filter by it.
        /// </summary>
        private void OnReadCardCommand(object obj)
        {
            try
            {
                var patient = YBService.New(HuaXinYbPlug.ID).GetPatient();
                Key = patient.Id;
            }
            catch (Exception ex)
            {
                ShowErrorMsg("读卡出现异常" + ex.Message);
            }
        }

        //加载病人
        private async void LoadData(int index)
        {
            try
            {
                var retData = await ZyPatientYwshbaApi.ListByPage(new Dictionary<string, object>()
                {
                    {"HospitalCode",  Common.His.his.HospitalCode},
                    {"BeginDate", Begin},
                    {"EndDate", End},
                    {"Key", Key},
                }, PageSize, index);
                PageIndex = index;
                PageTotal = retData.Total;
                RecList = retData.DataList;
            }
            catch (Exception ex)
            {
                ShowErrorMsg("查找异常" + ex.Message);
            }
        }
        //生成备案
        private async void OnBeiAnCommand(object obj)
        {
            if (SelectedRec == null)
            {
                ShowErrorMsg("请选中您要操作的行");
                return;
            }
            try
            {
                // Assigning the dynamic record to IDictionary throws if the row is not a
                // dictionary; that exception is reported by the catch below.
                IDictionary<string, object> rec = SelectedRec;
                var data = new Dictionary<string, object>();
                // The record is read with the 33 upper-case keys listed and sent with lower-case
                // keys. For example, rec["PSN_NO"] becomes data["psn_no"]. These keys must match
                // the row's field names exactly.
                foreach (string field in "DCLA_SOUC,INSUTYPE,PSN_NO,PSN_INSU_RLTS_ID,PSN_CERT_TYPE,CERTNO,PSN_NAME,GEND,NATY,BRDY,TEL,ADDR,INSU_ADMDVS,EMP_NO,EMP_NAME,MDTRTAREA_ADMDVS,FIXMEDINS_CODE,FIXMEDINS_NAME,HOSP_LV,ADM_TIME,TRUM_TIME,TRUM_SITE,TRUM_REA,CHK_PAY_FLAG,AGNTER_NAME,AGNTER_CERT_TYPE,AGNTER_CERTNO,AGNTER_TEL,AGNTER_ADDR,AGNTER_RLTS,BEGNDATE,ENDDATE,MEMO".Split(','))
                {
                    data[field.ToLower()] = rec[field];
                }
                // The active interface is cast to HuaXinYbPlug. If another plug is active, the
                // cast throws and no local update is made.
                var retString = ((HuaXinYbPlug)YBService.New(HuaXinYbPlug.ID).Interface).Call2507(new Call2507Args()
                {
                    Data = data
                });
                // Only these six keys are set, with the returned string as 医保编码 and the current
                // user as 录入人. The update goes through ZyPatientYwshbaAutoApi, not the
                // ZyPatientYwshbaApi used by add and edit.
                var fmodel = new Dictionary<string, object>();
                fmodel["Id"] = SelectedRec.Id;
                fmodel["医院编码"] = SelectedRec.医院编码;
                fmodel["录入时间"] = DateTime.Now;
                fmodel["录入人"] = Common.His.his.UserId;
                fmodel["备案标志"] = "1";
                fmodel["医保编码"] = retString;
                var zypatientYwshba = DbDataConvert.ParseCamelCase<ZyPatientYwshba>(fmodel);
                await ZyPatientYwshbaAutoApi.Update(zypatientYwshba);
                LoadData(PageIndex);
            }
            catch (Exception ex)
            {
                ShowErrorMsg("生成备案出现异常" + ex.Message);
            }
        }
    }
}
