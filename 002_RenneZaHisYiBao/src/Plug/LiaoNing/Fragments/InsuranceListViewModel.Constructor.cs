using System;
using System.Threading.Tasks;
using System.Collections.Generic;
using RenneZa.Common.Fragments;
using System.Windows.Input;
using RenneZa.Common.Command;
using RenneZa.His.Common;
using System.Windows.Forms;
using System.Linq;

namespace RenneZa.His.YiBao.Plug.LiaoNing.Fragments {
    /// <summary>
    /// Screen model for the insurance upload log. Every property is stored through
    /// GetValue/SetValue under its own name, so the getter and setter keys must stay identical.
    /// </summary>
    public partial class InsuranceListViewModel : ListViewModel<object> {


        DateTime? PAN_DIAN_DATE;
        public HuaXinMgrPanelVM MgrPanelVm {get;set;}
        public InsuranceListViewModel() {

            // The default start date comes from YbUtil. A non-empty system parameter that parses
            // as a date replaces it, and an unparsable one is ignored.
            this.PAN_DIAN_DATE = YbFactory.Instance.YbUtil.GetPandianDate();

            var p265 = HisModule.HisParam(-1, HisSysParam.SUPER_SYS_PA_1, "", false);
            DateTime d;
            if (!String.IsNullOrEmpty(p265) && DateTime.TryParse(p265, out d)) {
                this.PAN_DIAN_DATE = d;
            }


            Begin = PAN_DIAN_DATE;
            // The empty-string key stands for "all". UploadStatus starts on it, so the first query
            // does not filter by upload state.
            this.UploadStatusMap = new Dictionary<object, object> { { "", "全部" }, { 0, "未上传" }, { 1, "已上传" } };
            this.UploadStatus="";
            this.PageSize=200;
        }

        public DateTime? Begin {
            get {
                return (DateTime?)GetValue("Begin");
            }
            set {
                SetValue(value, "Begin");
            }
        }

        public DateTime? End {
            get {
                return (DateTime?)GetValue("End");
            }
            set {
                SetValue(value, "End");
            }
        }

        public String Key {
            get {
                return GetString("Key");
            }
            set {
                SetValue(value, "Key");
            }
        }

        public Dictionary<object, object> UploadStatusMap {
            get {
                return (Dictionary<object, object>)GetValue("UploadStatusMap");
            }
            set {
                SetValue(value, "UploadStatusMap");
            }
        }

        public String UploadStatus {
            get {
                return GetString("UploadStatus");
            }
            set {
                SetValue(value, "UploadStatus");
            }
        }


        public List<object> RecList {
            get {
                return (List<object>)GetValue("RecList");
            }
            set {
                SetValue(value, "RecList");
            }
        }


        public dynamic SelectedRec {
            get {
                return GetValue("SelectedRec");
            }
            set {
                SetValue(value, "SelectedRec");
            }
        }



        /// <summary>
        /// Each read of this property builds a new ActionCommand. Searching always starts from page
        /// index 0.
        /// </summary>
        public ICommand SearchCommand {
            get {
                return new ActionCommand(async (param) => {
                    await this.Query(0);
                }, 500);
            }
        }


        /// <summary>
        /// Uploads the listed records (the tab's own ExeUpload).
        /// </summary>
        public ICommand UploadCommand {
            get {
                return new ActionCommand(param => ExeUpload(), 500);
            }
        }

#if false // the 3501 tab of another version: a module framework the program does not have (HisModule.Error/Alert/HttpPost/HisYb.Execute on the insurer's tables, CommonUtil, YbFactory, Mgr3501Com/Win3502); the tab's own loader (Query), upload (ExeUpload) and tracing-code import (ImportDatas) are built
        public ICommand UploadCommand {
            get {
                return new ActionCommand(async (param) => {
                    var param2 = (string)param;
                    if (CommonUtil.IsEmpty(param2)) {
                        HisModule.Error("请选择上传参数");
                        return;
                    }
                    if (this.MgrPanelVm.RyXX == null) {
                        HisModule.Error("请先获取病人信息");
                        return;
                    }

                    // Only "1", "2" and "3" are accepted. Any other value leaves name empty and is
                    // rejected before a request is sent.
                    string name = "";
                    if (param2=="1") {
                        name = "XjcfmxInput";
                    } else if(param2 == "2") {
                        name = "XjyzmxInput";
                    } else if (param2 == "3")
                    {
                        name = "XjglzyjlsclInput";
                    }

                    if (CommonUtil.IsEmpty(name))
                    {
                        HisModule.Error("未知参数");
                        return;
                    }

                    var ys = HisModule.HisYs.Get("CODE");
                    var ks = HisModule.HisKs.Get("CODE");
                    var date = YbFactory.Instance.YbUtil.GetDate();
                    var param227 = HisModule.HisParam(-1, HisSysParam.SUPER_SYS_CS_46, "costTplSn", false);


                    // A null Begin or End is sent as null. Otherwise the range covers whole days,
                    // from 00:00:00 of Begin to 23:59:59 of End.
                    var dp = new Dictionary<string, object> {
                        {"startTime",this.Begin?.ToString("yyyy-MM-dd 00:00:00")},
                        {"endTime",this.End?.ToString("yyyy-MM-dd 23:59:59")},
                        {"type","himedic" },
                        {"hospCode",MgrPanelVm.HospCode},
                        {"uploadUser",ys},
                        {"uploadTime",date},
                        {"insuDepCode",ks},
                        {"rgtNo",MgrPanelVm.RyXX.ryxx_bah},
                        {"costTpl",param227}
                    };
                    string jsons = CommonUtil.Json(dp);
                    // The JSON goes in the query string and the POST body is empty. The cancel
                    // request does the opposite.
                    string nav = $"{this.MgrPanelVm.Nav("Yb/Nav:AddHanding")}&reqType=upload&type={param2}&param={jsons}";

                    string res = RenneZa.His.Common.HisModule.HttpPost(nav, "");
                    // An empty or blank reply ends the command silently, without a message or a
                    // refresh.
                    if (String.IsNullOrWhiteSpace(res)) {
                        return;
                    }
                   
                    var xx = RenneZa.Api.V2.Util.Json.DeserializeObject<Dictionary<string, object>>(res);
                    if (!CommonUtil.AsBool(xx["Success"])) {
                        HisModule.Alert(xx["Msg"]);
                        // The list is reloaded on failure as well as on success, so it always
                        // shows the server's current log.
                        await this.FindRecs();
                        return;
                    }

                    HisModule.Alert("上传成功!");
                    await this.FindRecs();

                }, 500);
            }
        }

  


        public ICommand CommandPage {
            get {
                return new ActionCommand(async (param) => {
                    // The detail model is created before validation. Nothing is shown unless a
                    // type is chosen and patient info has been loaded.
                    var vm = new Mgr3502VM();

                    var param2 = (string)param;
                    if (CommonUtil.IsEmpty(param2)) {
                        HisModule.Error("请选择上传参数");
                        return;
                    }
                    if (this.MgrPanelVm.RyXX == null) {
                        HisModule.Error("请先获取病人信息");
                        return;
                    }

                    var page = new Mgr3501Com().GetPage();
                    vm.Init(page, param2, this.MgrPanelVm.RyXX);
                    var win = new Win3502(this.MgrPanelVm, vm);
                    win.Owner = HisModule.MainWin;
                    win.ShowDialog();

                    // The dialog is modal, so the refresh runs only after it closes, whatever was
                    // done inside it.
                    await this.FindRecs();
                }, 500);
            }
        }


        public ICommand CancelCommand {
            get {
                return new ActionCommand(async (param) => {
                    var rec = this.SelectedRec;
                    if (rec == null) {
                        HisModule.Error("请选择上传数据");
                        return;
                    }
                    // A record without filenetcode cannot be revoked, so the request is refused
                    // before it is sent.
                    string Ybsbh = rec["filenetcode"];
                    string ClinicNo = rec["clinic_no"];
                    if (CommonUtil.IsEmpty(Ybsbh)) {
                        HisModule.Error("参数为空");
                        return;
                    }

                    string param227 = HisModule.HisParam(-1, HisSysParam.SUPER_SYS_CS_46, "costTplSn", false);
                    var ys = HisModule.HisYs.Get("CODE");
                    var dp = new Dictionary<string,object> {
                        { "fileNetCode",Ybsbh},
                        {"operator",ys },
                        { "costTpl",param227},
                        {"createCompetence",Work.MgrLogin.LoginParam.userJob },
                        {"uploadTime",rec[StringTable.StringLookup.Lookup(2852)] },
                        {"midiId",rec[StringTable.StringLookup.Lookup(2948)] },
                        {"remark",rec[StringTable.StringLookup.Lookup(231802)] },
                    };

                    string jsons = CommonUtil.Json(dp);
                    string nav = $"{this.MgrPanelVm.Nav("Yb/Nav:AddHandingReStore")}";

                    // Unlike the upload request, the parameters travel as the POST body.
                    string res = RenneZa.His.Common.HisModule.HttpPost(nav, jsons);
                    if (String.IsNullOrWhiteSpace(res)) {
                        return;
                    }
                    var xx = RenneZa.Api.V2.Util.Json.DeserializeObject<Dictionary<string, object>>(res);
                    if (!CommonUtil.AsBool(xx["Success"])) {
                        HisModule.Alert(xx["Msg"]);
                        await this.FindRecs();
                        return;
                    }

                    HisModule.Alert("上传撤销成功!");
                    await this.FindRecs();
                }, 500);
            }
        }






        private async Task LoadData(int index) {
            // An empty date is refilled with a default, but the search still stops, so the user
            // has to run it again.
            if (CommonUtil.IsEmpty(this.Begin)) {
                this.Begin = PAN_DIAN_DATE;
                HisModule.Error("请输入开始时间");
                return;
            }

            if (CommonUtil.IsEmpty(this.End)) {
                this.End = DateTime.Now;
                HisModule.Error("请输入结束时间");
                return;
            }

            // Only spans longer than 31 days are refused. For example, Begin on day 1 and End on
            // day 32 gives exactly 31 days and is accepted.
            if ((((TimeSpan)(Convert.ToDateTime(End) - Convert.ToDateTime(Begin))).TotalDays) > 31)
            {
                HisModule.Error("时间范围不能大于31天");
                return;
            }


            string key = this.Key;            
            // A search is refused without a name or clinic number in Key.
            if (String.IsNullOrWhiteSpace(key)) {
                HisModule.Error("请输入姓名或门诊号");
                return;
            }

            DateTime startDate = Convert.ToDateTime(Begin);
            // The upper bound is the day after End at 000000 and is compared with a strict "<", so
            // all of End's own day falls inside. For example, End on day D gives a bound of D+1 at
            // 000000.
            DateTime endDate = ((DateTime)End).AddDays(1);

            // The dates are compared as fixed-width yyyyMMddhh24miss strings, so string order
            // matches time order.
            string sql = $"select ryxx_bah,ryxx_grbh from Pub_Ybbjcs where to_char(ryxx_gjsj,'yyyyMMddhh24miss')>@startDate and to_char(ryxx_gjsj,'yyyyMMddhh24miss')<@endDate";

            var pagezz = HisModule.HisYb.Execute(sql, new Dictionary<string, object>
                { { "startDate", startDate.ToString("yyyyMMdd")+ "000000" }, { "endDate", endDate.ToString("yyyyMMdd") + "000000" } });
            if (pagezz.Error()) {
                return;
            }
            if (pagezz.Datas.Count == 0) {
                HisModule.Alert("查询结果为空");
                return;
            }


            string bah = MgrPanelVm.RyXX.ryxx_bah;
            string code = MgrPanelVm.RyXX.ryxx_grbh;
            var list = pagezz.Datas.ToList(c => CommonUtil.AsString(c["ryxx_bah"]) + CommonUtil.AsString(c["ryxx_grbh"]));

            sql = $"select pzxh from Pub_Ybklgl where ybklgl_lxbz=0 and ybklgl_lxdm ='2' and ybklgl_ybbah=@ybbah and ybklgl_ybgrbh=@code {HisModule.GetAccessLimit("ybklgl_jgbm")}";
            var pagel = HisModule.HisYb.Execute(sql, new Dictionary<string, object> { { "ybbah", bah }, { "code", code } });
            if (pagel.Error()) {
                return;
            }
            if (pagel.Datas.Count == 0) {
                HisModule.Alert("查询结果为空");
                return;
            }

            // Only the first matching row's pzxh is used when several rows match.
            int pzxh = CommonUtil.AsInt(pagel.Datas[0]["pzxh"]);


            var dp2 = new Dictionary<string, object> {
                {StringTable.StringLookup.Lookup(231812),this.Begin?.ToString("yyyy-MM-dd 00:00:00")},
                {StringTable.StringLookup.Lookup(231842),this.End?.ToString("yyyy-MM-dd 23:59:59")},
                {StringTable.StringLookup.Lookup(231878),MgrPanelVm.HospCode },
                {StringTable.StringLookup.Lookup(231916),pzxh },
                {StringTable.StringLookup.Lookup(1608) ,this.UploadStatus}
            };

            var jsons = CommonUtil.Json(dp2);
            var nav = $"{this.MgrPanelVm.Nav("Yb/Nav:QueryUploadLog")}&index={index}&exactMatch=true";
            var res = HisModule.HttpPost(nav, jsons);
            // Only a null reply stops here. Unlike the commands, an empty string is passed on to
            // the parser.
            if (res == null) {
                return;
            }



            var xx = RenneZa.Api.V2.Util.Json.DeserializeObject<Dictionary<string, Object>>(res);
            if (!CommonUtil.AsBool(xx[StringTable.StringLookup.Lookup(213260)])) {
                HisModule.Alert(xx[StringTable.StringLookup.Lookup(204200)]);
                return;
            }

            dynamic datas = xx[StringTable.StringLookup.Lookup(201390)];
            if (CommonUtil.IsEmpty(datas)) {
                return;
            }

            dynamic datasList = datas[StringTable.StringLookup.Lookup(228984)];
            if (CommonUtil.IsEmpty(datasList) || datasList.Count < 1) {
                return;
            }


            var oo = datasList.Select(StringTable.StringLookup.Lookup(338454)+ bah + StringTable.StringLookup.Lookup(338470) + code + StringTable.StringLookup.Lookup(338520));
            if (CommonUtil.IsEmpty(oo)) {
               
                return;
            }

            // The tracing lookup is awaited before RecList is assigned, so fields it writes are
            // already present when the list is bound.
            foreach (var r in oo) {
                await this.LoadTracingCode(r);
            }
            this.Set("UploadStatusMap", MgrPanelVm.UploadStatus);
            this.RecList = this.Set(StringTable.StringLookup.Lookup(231930), oo);

            // After each load the first row is selected, so CancelCommand has a target without a
            // click. If the result is empty, this is null.
            SelectedRec = oo.FirstOrDefault();
        }




        /// <summary>
        /// Writes the extra detail and a timestamp back onto the given record. On an empty id, a
        /// null reply or a failed reply, the record is left unchanged.
        /// </summary>
        private async Task LoadTracingCode(dynamic rec)
        {
            string id = CommonUtil.AsString(rec);
            if (CommonUtil.IsEmpty(id))
            {
                HisModule.Error("Id为空");
                return;
            }

            var jsons = HisModule.HttpPost($"{this.MgrPanelVm.Nav(StringTable.StringLookup.Lookup(338558))}&id=" + id, StringTable.StringLookup.Lookup(338622));
            if (jsons == null)
            {
                return;
            }

            var xx = RenneZa.Api.V2.Util.Json.DeserializeObject<Dictionary<string, Object>>(jsons);
            if (!CommonUtil.AsBool(xx[StringTable.StringLookup.Lookup(213260)]))
            {
                return;
            }

            object datas = xx[StringTable.StringLookup.Lookup(231234)];
            // With no detail returned, only the timestamp is set. This still marks the record as
            // checked.
            if (CommonUtil.IsEmpty(datas))
            {
                rec[StringTable.StringLookup.Lookup(231344)] = DateTime.Now;
                return;
            }


            rec[StringTable.StringLookup.Lookup(231412)] = datas;
            rec[StringTable.StringLookup.Lookup(231344)] = DateTime.Now;
        }
#endif
    }
}
