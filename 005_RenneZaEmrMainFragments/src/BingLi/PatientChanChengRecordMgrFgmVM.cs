/*
 * Backs a patient record screen: it loads one stored record per patient, keeps two editable item
 * lists (ChanChengList and CheckList) beside the record's other fields in DataInfo, and saves
 * everything back as one encoded JSON document. Init must run first; it sets the patient, the sex
 * lookup and the template, then starts LoadData, which splits the stored JSON into DataInfo and
 * the two lists. Selecting an item copies it into ChanChengInfo or CheckInfo for editing, and the
 * item save commands write that copy back into its list by Id. SaveCommand merges both lists into
 * DataInfo, sends the record and reloads it, and switching to tab 1 fills the print preview from
 * the same in-memory data.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Dynamic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows;
using System.Windows.Input;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RenneZa.Api.V2.Emr.Api;
using RenneZa.Common.Command;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.Emr.Models.Db;
using RenneZa.Emr.Models.Model;
using RenneZa.His.Common;
using RenneZa.His.Common.HisCache;
using RenneZa.His.Common.Helper;

namespace RenneZa.Emr.Main.Fragments.BingLi
{
    using His = RenneZa.His.Common.His;

    /// <summary>
    /// 病案记录vm
    /// </summary>
    public class PatientChanChengRecordMgrFgmVM : HuLiBaseFragment
    {
        #region static datas

        /// <summary>
        /// Template for a new record, with two item lists holding one empty entry each plus
        /// unsigned sign fields. NewRecord parses it afresh on each call, so every record gets its
        /// own objects, and ShowInfo then overwrites any of these keys that the stored data
        /// carries.
        /// </summary>
        private static readonly string _EMPTY_DATA = @"{""SiHuaWuAnItemList"":[{}],""CheckMediSignDate"":null,""CheckMediSignDocterName"":"""",""CheckMediSignDocterCode"":"""",""CheckIsMediSign"":false,""CheckAssignItemList"":[{}]}";

        #endregion

        #region Vars

        /// <summary>
        /// 模板ID
        /// </summary>
        private string templateId;

        /// <summary>
        /// 报表Helper
        /// </summary>
        private ReportHelper reportHelper;

        PatientChanChengRecordMgrFgm fgm;

        #endregion

        #region Props

        /// <summary>
        /// 数据
        /// </summary>
        public dynamic DataInfo 
        { 
            // Holds the ExpandoObject built by NewRecord or ShowInfo; it is null while ShowInfo
            // rebuilds it.
            get { return GetValue("DataInfo"); }
            set { SetValue(value, "DataInfo"); }
        }

        public string TemplateId 
        {
            get => templateId;
            set => templateId = value;
        }

        /// <summary>
        /// 性别
        /// </summary>
        public Dictionary<dynamic, dynamic> SexMap 
        {
            // Maps sex code to name; PreviewPrinter uses it both for the JSON sex field and for
            // the xingbie parameter.
            get { return (Dictionary<dynamic, dynamic>)GetValue("SexMap"); }
            set { SetValue(value, "SexMap"); }
        }

        public List<dynamic> ChanChengList
        {
            get { return (List<dynamic>)GetValue("ChanChengList"); }
            set { SetValue(value, "ChanChengList"); }
        }

        public dynamic SelectedChanCheng 
        { 
            get { return GetValue("SelectedChanCheng"); }
            set 
            {
                SetValue(value, "SelectedChanCheng");
                if(value == null)
                {
                    ChanChengInfo = NewChanChengObject();
                }
                else
                {
                    // The JSON round trip gives a detached copy, so edits in ChanChengInfo don't
                    // reach the list entry until OnSaveChanChengCommand writes them back. Clearing
                    // the selection gives a blank item instead.
                    ChanChengInfo = JsonConvert.DeserializeObject<ExpandoObject>(JsonConvert.SerializeObject(value));
                }
            }
        }

        public List<dynamic> CheckList
        {
            get { return (List<dynamic>)GetValue("CheckList"); }
            set { SetValue(value, "CheckList"); }
        }

        public dynamic SelectedCheck 
        { 
            get { return GetValue("SelectedCheck"); }
            set 
            {
                SetValue(value, "SelectedCheck");
                if (value == null)
                {
                    CheckInfo = NewCheckInfo();
                }
                else
                {
                    // Same detached copy as for ChanChengInfo; assigning CheckInfo also recomputes
                    // IsCheckEdit from the copy's signer name.
                    CheckInfo = JsonConvert.DeserializeObject<ExpandoObject>(JsonConvert.SerializeObject(value));
                }
                
            }
        }

        /// <summary>
        /// 新增报告
        /// </summary>
        public ICommand AddChanChengCommand 
        { 
            get { return (ICommand)GetValue("AddChanChengCommand"); }
            set { SetValue(value, "AddChanChengCommand"); }
        }

        /// <summary>
        /// 删除
        /// </summary>
        public ICommand DeleteChanChengCommand 
        { 
            get { return (ICommand)GetValue("DeleteChanChengCommand"); }
            set { SetValue(value, "DeleteChanChengCommand"); }
        }

        /// <summary>
        /// 保存护理记录信息
        /// </summary>
        public ICommand SaveChanChengCommand 
        { 
            get { return (ICommand)GetValue("SaveChanChengCommand"); }
            set { SetValue(value, "SaveChanChengCommand"); }
        }

        /// <summary>
        /// 新增报告
        /// </summary>
        public ICommand AddCheckCommand
        {
            get { return (ICommand)GetValue("AddCheckCommand"); }
            set { SetValue(value, "AddCheckCommand"); }
        }

        /// <summary>
        /// 删除
        /// </summary>
        public ICommand DeleteCheckCommand
        {
            get { return (ICommand)GetValue("DeleteCheckCommand"); }
            set { SetValue(value, "DeleteCheckCommand"); }
        }

        /// <summary>
        /// 签名
        /// </summary>
        public ICommand SignCheckCommand
        {
            get { return (ICommand)GetValue("SignCheckCommand"); }
            set { SetValue(value, "SignCheckCommand"); }
        }

        /// <summary>
        /// 保存护理记录信息
        /// </summary>
        public ICommand SaveCheckCommand
        {
            get { return (ICommand)GetValue("SaveCheckCommand"); }
            set { SetValue(value, "SaveCheckCommand"); }
        }

        /// <summary>
        /// 保存护理记录信息
        /// </summary>
        public ICommand SaveCommand
        {
            get { return (ICommand)GetValue("SaveCommand"); }
            set { SetValue(value, "SaveCommand"); }
        }

        /// <summary>
        /// 选中的报告
        /// </summary>
        public dynamic CheckInfo
        {
            get { return GetValue("CheckInfo"); }
            set 
            { 
                SetValue(value, "CheckInfo");
                // Editing is allowed only while the item has no signer name: a null CheckInfo, a
                // null name or an empty name give true, and any signer name gives false.
                IsCheckEdit = string.IsNullOrEmpty(value?.SignUserName);
            }
        }

        public dynamic ChanChengInfo
        {
            get { return GetValue("ChanChengInfo"); }
            set { SetValue(value, "ChanChengInfo"); }
        }

        public bool IsCheckEdit
        {
            get { return GetBool("IsCheckEdit"); }
            set { SetValue(value, "IsCheckEdit"); }
        }

        /// <summary>
        /// Tab 选中索引
        /// </summary>
        public int TabSelectedIndex
        {
            get { return GetInt("TabSelectedIndex"); }
            set 
            { 
                SetValue(value, "TabSelectedIndex");
                // Index 1 is the preview tab. Each switch to it rebuilds the report from the
                // current in-memory data, so unsaved edits show in the preview.
                if (value == 1)
                {
                    PreviewPrinter();
                }
            }
        }

        /// <summary>
        /// 报表Helper
        /// </summary>
        public ReportHelper Report { get => reportHelper; set => reportHelper = value; }

        public PatientChanChengRecordMgrFgm Fragment { get => fgm; set => fgm = value; }

        #endregion

        /// <summary>
        /// 病人记录信息初始化
        /// </summary>
        public PatientChanChengRecordMgrFgmVM()
        {
            Report = ReportHelper.New();
            AddChanChengCommand = new ActionCommand(OnAddChanChengCommand, 500);//新增
            DeleteChanChengCommand = new ActionCommand(OnDeleteChanChengCommand, 500);//删除
            SaveChanChengCommand = new ActionCommand(OnSaveChanChengCommand, 500);//保存
            AddCheckCommand = new ActionCommand(OnAddCheckCommand, 500);//新增
            DeleteCheckCommand = new ActionCommand(OnDeleteCheckCommand, 500);//删除
            SignCheckCommand = new ActionCommand(OnSignCheckCommand, 500);
            SaveCheckCommand = new ActionCommand(OnSaveCheckCommand, 500);//保存
            SaveCommand = new ActionCommand(OnSaveCommand, 500);//保存
        }
        /// <summary>
        /// 病人记录信息初始化
        /// </summary>
        /// <param name="patient"></param>
        public void Init(PatientModel patient)
        {
            TemplateId = HisModule.HisReport(ModuleId, "BingAnBiaoZi");
            // A null patient stops Init with an exception before any lookup or load starts.
            PatientInfo = patient ?? throw new Exception("病人信息为空");
            PatientId = patient.Id;
            // Codes become keys and names become values; ToDictionary throws if the dictionary
            // holds two entries with the same Id.
            SexMap = HisLocalCacheUtil.LoadBaseDict("cd_sex").ToDictionary(k => (dynamic)k.Id, v => (dynamic)v.Name);

            // LoadData is async void and is not awaited, so Init returns before the record arrives
            // and ShowInfo fills DataInfo and the lists later.
            LoadData();
        }

        /// <summary>
        /// 加载数据
        /// </summary>
        private async void LoadData()
        {
            try
            {
                // Any failure of the lookup or of ShowInfo lands in the catch and is shown as a
                // message, since an async void method has no caller to pass it to.
                var info = await ChanChengRecApi.FindChanChengInfo(His.his.HospitalCode, PatientId);
                ShowInfo(info);
            }
            catch (Exception ex)
            {
                ShowErrorMsg($"查询诊疗记录信息异常：{ex.Message}", IconType.Error);
            }
            
        }

        private void ShowInfo(ChanChengRec rec)
        {
            if(rec == null)
            {
                // No stored record: a fresh one with a null Id, so a later save creates it.
                DataInfo = NewRecord();
                ChanChengList = new List<dynamic>();
                CheckList = new List<dynamic>();
                return;
            }
            if (string.IsNullOrEmpty(rec.RecData))
            {
                // The row exists but has no content: the fresh record keeps the row's Id, so
                // saving updates that row.
                DataInfo = NewRecord();
                DataInfo.Id = rec.Id;
                ChanChengList = new List<dynamic>();
                CheckList = new List<dynamic>();
                return;
            }

            DataInfo = null;
            // Nested objects and arrays in the decoded data remain Json.NET tokens; only the two
            // item lists are turned into ExpandoObjects below.
            Dictionary<string, dynamic> data = JsonConvert.DeserializeObject<Dictionary<string, dynamic>>(rec.GetData());
            var info = (IDictionary<string, dynamic>)NewRecord();
            // Example: stored keys ChanChengList and sex put ChanChengList into its own property
            // and sex into info, while CheckList keeps its present value because its key is absent
            // or not an array.
            foreach(var item in data)
            {
                if("ChanChengList".Equals(item.Key))
                {
                    var joList = (item.Value as Newtonsoft.Json.Linq.JArray);
                    if (joList != null)
                    {
                        var list = new List<dynamic>();
                        foreach(var jo in joList)
                        {
                            var cc = jo.ToObject<ExpandoObject>();
                            list.Add(cc);
                        }
                        ChanChengList = list;
                    }
                }
                else if("CheckList".Equals(item.Key))
                {
                    var joList = (item.Value as Newtonsoft.Json.Linq.JArray);
                    if(joList != null)
                    {
                        var list = new List<dynamic>();
                        foreach(var jo in joList)
                        {
                            var cc = jo.ToObject<ExpandoObject>();
                            list.Add(cc);
                        }
                        CheckList = list;
                    }
                }
                else
                {
                    // Other keys overwrite the template defaults, and template keys missing from
                    // the stored data keep their defaults.
                    info[item.Key] = data[item.Key];
                }
            }
            // The row's Id wins over any Id inside the JSON.
            info["Id"] = rec.Id;
            // Assigned only after filling, so DataInfo receives the complete object in one step.
            DataInfo = info;
        }

        /// <summary>
        /// 初始化文书
        /// </summary>
        private dynamic NewRecord()
        {
            dynamic info = JsonConvert.DeserializeObject<ExpandoObject>(_EMPTY_DATA);
            ((INotifyPropertyChanged)info).PropertyChanged += OnDataInfoPropertyChanged;
            info.Id = null;
            info.ChanChengList = new List<dynamic>();
            info.CheckList = new List<dynamic>();
            return info;
        }

        /// <summary>
        /// 数据更新属性check 
        /// </summary>
        /// <param name="sender">触发改变</param>
        /// <param name="e">事件</param>
        private void OnDataInfoPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (DataInfo == null)
            {
                return;
            }
        }

        /// <summary>
        /// 保存病历记录
        /// </summary>
        private void SaveRecordInfo(ChanChengRec info)
        {
            // Fills the row that OnSaveCommand sends; the caller sets Id afterwards.
            info.HospCode = His.his.HospitalCode;
            info.PatientId = PatientId.ToString();
            info.UserId = His.his.UserId.ToString();
            info.UpdateDate = DateTime.Now;
            // While editing, the lists live in their own properties; they are copied back into
            // DataInfo only here and in PreviewPrinter, so the JSON carries them.
            DataInfo.CheckList = CheckList;
            DataInfo.ChanChengList = ChanChengList;
            string json = JsonConvert.SerializeObject(DataInfo);
            // Stored as Base64 of the UTF-8 JSON; for example the JSON {} becomes e30=.
            info.RecData = Convert.ToBase64String(Encoding.UTF8.GetBytes(json));
        }

        /// <summary>
        /// 预览打印
        /// </summary>
        public void PreviewPrinter()
        {
            DataInfo.CheckList = CheckList;
            DataInfo.ChanChengList = ChanChengList;
            // The round trip gives a JObject copy, so the sex code can be swapped for its name
            // without touching DataInfo.
            JObject body = JsonConvert.DeserializeObject<JObject>(JsonConvert.SerializeObject(DataInfo));
            var sex = body.Value<string>("sex");
            // A missing or empty sex value prints as an empty string; otherwise the code is looked
            // up in SexMap.
            body["sex"] = JToken.FromObject(!string.IsNullOrEmpty(sex) ? SexMap[sex] : "");

            var r = Report;
            r.TemplateId = TemplateId;
            // The template is reloaded on every call before the parameters are set, so a changed
            // TemplateId takes effect.
            r.LoadTemplate();
            // The whole record, lists included, goes to the report as one JSON string parameter.
            r.SetReportParam("param", body.ToString());
            r.SetReportParam("yiyuan", His.his.HospitalName);
            r.SetReportParam("binganhao", PatientInfo.ZyCode);
            r.SetReportParam("xingming", PatientInfo.Name);
            r.SetReportParam("bingqingzhuangtai", PatientInfo.BedCode);
            r.SetReportParam("koubingshi", PatientInfo.DeptName);
            r.SetReportParam("xingbie", SexMap?[PatientInfo.Sex]);
            r.SetReportParam("nianling", PatientInfo.Age.ToString());
            r.SetReportParam("ruyuanriqi", PatientInfo.RuYuanDate);

            // The report gets its data through parameters, and FillData receives an empty table.
            r.FillData(new System.Data.DataTable());
        }

        private dynamic NewChanChengObject()
        {
            // Blank item for ChanChengList. Id 0 marks it as not yet stored, which
            // OnSaveChanChengCommand checks to choose between adding and updating.
            return JsonConvert.DeserializeObject<ExpandoObject>(@"{""Id"":0,""YuanChanqi"":false,""WouSheshu"":null,""TinghuanTime"":null,""RuyuanTime"":null,""ChushengZhongliang"":null,""ChushengShichang"":null,""YuanChanqiR"":false,""ChushengZhongliangR"":null,""ChushengShichangR"":null,""WouSheshuTime"":null,""PuZhanfuFangfa"":""row5"",""FangbenFangfa"":""row8"",""RuWuFangshiGongfu"":null,""ChanhouZhuyao"":false,""JinJuShaoJing"":false,""JinJuShaoJingJunzhi"":false,""JinJuShaoJingBangjian"":false,""YinDaoChanMianfu"":false,""YinDaoChanBandao"":false,""XiaShenFangshi"":null,""XinSheChan"":false,""CeJiaoChan"":false,""QianPuChan"":false,""QiTaFanShi"":false,""TingFangShi"":null,""FenQianFangShi"":null,""PuShiWouZuoFuShu"":null,""ChanhouChujiaoZhuliang"":"""",""ChanBuXueliang"":"""",""ChanhouChujiaoYuanyin"":""26""}");
        }

        #region Commands

        /// <summary>
        /// 新增胎儿信息
        /// </summary>
        /// <param name="obj"></param>
        private void OnAddChanChengCommand(object obj)
        {
            // Only a blank editing object is made; nothing enters ChanChengList until it is saved.
            ChanChengInfo = NewChanChengObject();
        }

        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="obj"></param>
        private void OnDeleteChanChengCommand(object obj)
        {
            if (SelectedChanCheng != null)
            {
                if (WdWinUtils.AskYesNo("是否确认删除该数据", "询问") == MessageBoxResult.Yes)
                {
                    // Remove finds the entry by reference; SelectedChanCheng is the list item
                    // itself, not the ChanChengInfo copy.
                    ChanChengList.Remove(SelectedChanCheng);
                    // A new List instance is assigned so the property holds a different reference
                    // and bound views pick up the removal.
                    ChanChengList = new List<dynamic>(ChanChengList);
                }
            }
        }

        /// <summary>
        /// 保存胎儿信息
        /// </summary>
        /// <param name="obj">参数</param>
        private void OnSaveChanChengCommand(object obj)
        {
            if (ChanChengInfo == null)
            {
                ShowErrorMsg("数据为空", IconType.Error);
                return;
            }
            ChanChengInfo.UpdateUserId =  His.his.UserId;

            // Json.NET parses the template's 0 as a number, so a new item compares equal to 0
            // here.
            if(ChanChengInfo.Id == 0)
            {
                // The new Id is one more than the last entry's Id, not the largest: Ids 1, 2, 5
                // give 6, and an empty list gives 1.
                ChanChengInfo.Id = ChanChengList.Count == 0 ? 1 : ChanChengList[ChanChengList.Count - 1].Id + 1;
                // The editing object itself is added, so further edits to ChanChengInfo before
                // another selection change also alter this entry.
                ChanChengList.Add(ChanChengInfo);
            }
            else
            {
                // If no entry has this Id, nothing is written back.
                var old = ChanChengList.Find(cc => cc.Id == ChanChengInfo.Id);
                if(old != null)
                {
                    // Every field edited in ChanChengInfo is copied onto the stored entry. A copy
                    // is walked, because a newly added entry is ChanChengInfo itself.
                    foreach (var kv in ((IDictionary<string, object>)ChanChengInfo).ToList())
                    {
                        ((IDictionary<string, object>)old)[kv.Key] = kv.Value;
                    }
                }
            }

            // New instance again so bindings see the added or updated entry.
            ChanChengList = new List<dynamic>(ChanChengList);
        }
        #endregion

        #region Commands

        /// <summary>
        /// 新增报告
        /// </summary>
        /// <param name="obj"></param>
        private void OnAddCheckCommand(object obj)
        {
            // Blank unsigned item; the CheckInfo setter then sets IsCheckEdit to true.
            CheckInfo = NewCheckInfo();
        }

        /// <summary>
        /// 初始化文书
        /// </summary>
        private dynamic NewCheckInfo()
        {
            // Id 0 marks a new item for OnSaveCheckCommand, and an empty SignUserName means
            // unsigned.
            var info = JsonConvert.DeserializeObject<ExpandoObject>(@"{""Id"":0,""SignUserName"":"""",""ItemId"":null,""ItemDep"":"""",""ItemTime"":""""}");
            return info;
        }

        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="obj"></param>
        private void OnDeleteCheckCommand(object obj)
        {
            // Only unsigned items can be deleted; a signed one must first be unsigned through
            // SignCheckCommand.
            if (SelectedCheck == null || !string.IsNullOrEmpty(SelectedCheck.SignUserName))
            {
                ShowErrorMsg("请选择未签名的记录", IconType.Error);
                return;
            }
            if (WdWinUtils.AskYesNo("是否确认删除该数据", "询问") != MessageBoxResult.Yes)
            {
                return;
            }
            // Removal is by reference to the selected list entry, followed by a new list instance
            // for the bindings.
            CheckList.Remove(SelectedCheck);
            CheckList = new List<dynamic>(CheckList);
        }

        /// <summary>
        /// 签名
        /// </summary>
        /// <param name="obj">参数</param>
        private void OnSignCheckCommand(object obj)
        {
            if (SelectedCheck == null)
            {
                ShowErrorMsg("请选择记录", IconType.Error);
                return;
            }
            SelectedCheck.UpdateUserId = His.his.UserId;
            // Toggles the signature: an unsigned item gets the current user's name and a signed
            // one is cleared. The change is made on the list entry itself, not on the CheckInfo
            // copy.
            SelectedCheck.SignUserName = string.IsNullOrEmpty(SelectedCheck.SignUserName) ? His.his.UserName : "";
            SelectedCheck.UpdateDate = DateTime.Now;
            // Reassigning runs the setter again, which rebuilds CheckInfo from the changed entry
            // and recomputes IsCheckEdit.
            SelectedCheck = SelectedCheck;//触发刷新
            ShowErrorMsg("签名成功", IconType.Success);
        }


        /// <summary>
        /// 保存报告信息
        /// </summary>
        /// <param name="obj">参数</param>
        private void OnSaveCheckCommand(object obj)
        {
            if (CheckInfo == null)
            {
                ShowErrorMsg("数据为空", IconType.Error);
                return;
            }
            // Kept so the selection can be restored after the list is replaced.
            var check = CheckInfo;
            CheckInfo.UpdateUserId = His.his.UserId;
            CheckInfo.UpdateDate = DateTime.Now;

            if (CheckInfo.Id == 0)
            {
                // Same Id rule as for ChanChengList: the last entry's Id plus one, or 1 for an
                // empty list.
                CheckInfo.Id = CheckList.Count == 0 ? 1 : CheckList[CheckList.Count - 1].Id + 1;
                CheckList.Add(CheckInfo);
            }
            else
            {
                int index = CheckList.FindIndex(cc => cc.Id == CheckInfo.Id);
                if(index > -1)
                {
                    // The found entry is replaced by the CheckInfo object at the same position, so
                    // the order is kept.
                    CheckList.RemoveAt(index);
                    CheckList.Insert(index, CheckInfo);
                }
            }

            CheckList = new List<dynamic>(CheckList);
            // Selecting the saved object runs the SelectedCheck setter, which gives CheckInfo a
            // fresh copy, so later edits stay off the list until the next save.
            SelectedCheck = check;
        }
        #endregion

        #region Commands

        /// <summary>
        /// 保存护理记录信息
        /// </summary>
        /// <param name="obj">参数</param>
        private async void OnSaveCommand(object obj)
        {
            if (DataInfo == null)
            {
                ShowErrorMsg("病历数据为空", IconType.Error);
                return;
            }
            var data = new ChanChengRec();
            SaveRecordInfo(data);
            // Set after SaveRecordInfo; a null Id here is the fresh-record case from ShowInfo.
            data.Id = DataInfo.Id;
            try
            {
                await ChanChengRecApi.Save(data);
                ShowErrorMsg("保存成功", IconType.Success);
                // Reloading replaces DataInfo and both lists with the stored version; LoadData is
                // not awaited and reports its own errors.
                LoadData();
            }
            catch (Exception ex)
            {
                // On failure the edits stay in memory, so the user can retry the save.
                ShowErrorMsg($"保存失败：{ex.Message}", IconType.Error);
            }
        }
        #endregion
    }
}
