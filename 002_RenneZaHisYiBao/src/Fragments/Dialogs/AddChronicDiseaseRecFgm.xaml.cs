/*
 * Dialog that registers a patient's outpatient chronic-disease record with the insurance service
 * and keeps a local copy of it. The caller sets YLLB to an integer string and then calls InitData,
 * which loads the two lookup dictionaries and the institution fields. The read-card command fills
 * the patient identity fields from the service. Validate checks the required fields, and Save then
 * sends the parameter dictionary through the service interface and stores a record built from the
 * same properties, with the returned result code. Every property is kept in the base model's value
 * store through GetValue/SetValue, keyed by its own name.
 */
using RenneZa.Common.Command;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.His.Common;
using RenneZa.His.Models.Db;
using RenneZa.His.YiBao.Service;
using System;
using System.Collections.Generic;
using System.Windows.Input;
using RenneZa.Api.V2.His.Api.Auto;
namespace RenneZa.His.YiBao.Fragments.Dialogs
{
    /// <summary>
    /// AddChronicDiseaseRecFgm.xaml 的交互逻辑
    /// </summary>
    public partial class AddChronicDiseaseRecFgm
    {
        public AddChronicDiseaseRecFgmVM ViewModel { get => Model; }
        public AddChronicDiseaseRecFgm()
        {
            InitializeComponent();
        }
    }

    public class AddChronicDiseaseRecFgmVM : ModalViewModel
    {
        /// <summary>
        /// Must hold an integer string before InitData, Save or the read-card command run, because
        /// each passes it to int.Parse and the empty default throws FormatException. It is also
        /// sent as YLTYPE and stored as YlType.
        /// </summary>
        public string YLLB = "";
        public AddChronicDiseaseRecFgmVM()
        {
            CommandReadCard = new ActionCommand(OnCommandReadCard);
        }

        public ICommand CommandReadCard { get => (ICommand)GetValue("CommandReadCard"); set => SetValue(value, "CommandReadCard"); }

        /// <summary>
        /// 个人编号
        /// </summary>
        public string PSN_NO { get => GetString("PSN_NO"); set => SetValue(value, "PSN_NO"); }
        public Dictionary<string, string> InsuTypeMap { get => (Dictionary<string, string>)GetValue("InsuTypeMap"); set => SetValue(value, "InsuTypeMap"); }
        /// <summary>
        /// 险种类型
        /// </summary>
        public string INSUTYPE { get => GetString("INSUTYPE"); set => SetValue(value, "INSUTYPE"); }
        /// <summary>
        /// 姓名
        /// </summary>
        public string NAME { get => GetString("NAME"); set => SetValue(value, "NAME"); }


        public Dictionary<string, string> DiseasesMap { get => (Dictionary<string, string>)GetValue("DiseasesMap"); set => SetValue(value, "DiseasesMap"); }

        public dynamic SelDiseases
        {
            get => GetValue("SelDiseases");
            set => SetValue(value, "SelDiseases");
        }
        /// <summary>
        /// 门诊特殊病种代码
        /// </summary>
        public string OPSP_DISE_CODE { get => GetString("OPSP_DISE_CODE"); set => SetValue(value, "OPSP_DISE_CODE"); }
        /// <summary>
        /// 门诊特殊病种名称
        /// </summary>
        public string OPSP_DISE_NAME { get => GetString("OPSP_DISE_NAME"); set => SetValue(value, "OPSP_DISE_NAME"); }
        /// <summary>
        /// 联系地址
        /// </summary>
        public string ADDR { get => GetString("ADDR"); set => SetValue(value, "ADDR"); }
        /// <summary>
        /// 联系电话
        /// </summary>
        public string TEL { get => GetString("TEL"); set => SetValue(value, "TEL"); }
        /// <summary>
        /// 开始日期
        /// </summary>
        public DateTime BEGNDATE { get => GetDateTime("BEGNDATE"); set => SetValue(value, "BEGNDATE"); }
        /// <summary>
        /// 终止日期
        /// </summary>
        public DateTime? ENDDATE { get => (DateTime?)GetValue("ENDDATE"); set => SetValue(value, "ENDDATE"); }
        /// <summary>
        /// 医疗机构编号
        /// </summary>
        public string IDE_FIXMEDINS_NO { get => GetString("IDE_FIXMEDINS_NO"); set => SetValue(value, "IDE_FIXMEDINS_NO"); }
        /// <summary>
        /// 医疗机构名称
        /// </summary>
        public string IDE_FIXMEDINS_NAME { get => GetString("IDE_FIXMEDINS_NAME"); set => SetValue(value, "IDE_FIXMEDINS_NAME"); }
        /// <summary>
        /// 参保地医保机构编号
        /// </summary>
        public string INSU_OPTINS { get => GetString("INSU_OPTINS"); set => SetValue(value, "INSU_OPTINS"); }
        /// <summary>
        /// Stops at the first missing required field and records a single error, keyed key1 to
        /// key3, with the field name as its message, so the service is never called without these
        /// values. The base validation runs only after Save succeeds, so by then the remote
        /// registration and the local insert have already taken place.
        /// </summary>
        public override bool Validate()
        {
            ClearError();
            if (string.IsNullOrWhiteSpace(PSN_NO))
            {
                AddError("key1", "PSN_NO");
                return false;
            }
            if (string.IsNullOrWhiteSpace(INSUTYPE))
            {
                AddError("key2", "INSUTYPE");
                return false;
            }
            if (string.IsNullOrWhiteSpace(OPSP_DISE_CODE))
            {
                AddError("key3", "OPSP_DISE_CODE");
                return false;
            }
            _ = BEGNDATE;
            if (!Save())
            {
                return false;
            }
            return base.Validate();
        }
        public void InitData()
        {
            BEGNDATE = DateTimeUtil.DateTimeToStart();
            ENDDATE = DateTimeUtil.DateTimeToStart();
            // Each map comes from a new static service for the current YLLB and is looked up by
            // dictionary code.
            InsuTypeMap = YBService.NewStatic(int.Parse(YLLB)).GetDictByCode("KC17");
            DiseasesMap = YBService.NewStatic(int.Parse(YLLB)).GetDictByCode("KC16");
            // The institution fields are copied from the global session object, and BuilderParam
            // and BuildInfo use them as they stand at save time.
            IDE_FIXMEDINS_NO = RenneZa.His.Common.His.his.PointOrgCode;
            IDE_FIXMEDINS_NAME = RenneZa.His.Common.His.his.PointOrgName;
        }
        /// <summary>
        /// Any exception is shown in an alert and turned into false, which makes Validate fail.
        /// That covers parsing YLLB, the service call, reading RESCODE and the insert. The local
        /// insert runs only after the service call returns, so a failed call stores nothing.
        /// </summary>
        private bool Save()
        {
            try
            {
                var param = BuilderParam();
                var dic = YBService.New(int.Parse(YLLB)).Interface.ChronicDiseaseRec(param);
                // The record is built after the call so that its ResultCode comes from the
                // response, replacing the empty value BuildInfo sets.
                var ybCDR = BuildInfo();
                ybCDR.ResultCode = dic["RESCODE"]?.ToString();
                RenneZa.Api.V2.His.Api.Auto.YbChronicDiseaseRecordAutoApi.Insert(ybCDR);
                return true;
            }
            catch (Exception ex)
            {
                WdWinUtils.Alert(ex.Message);
                return false;
            }
        }
        /// <summary>
        /// Mirrors BuilderParam field for field. HospIdeDate takes its own DateTime.Now, so it can
        /// differ slightly from the HOSP_IDE_DATE that was sent.
        /// </summary>
        private YbChronicDiseaseRecord BuildInfo()
        {
            var info = new YbChronicDiseaseRecord();
            info.PsnNo = PSN_NO;
            info.InsuType = INSUTYPE;
            info.OpspDiseCode = OPSP_DISE_CODE;
            info.OpspDiseName = OPSP_DISE_NAME;
            info.Tel = TEL;
            info.Addr = ADDR;
            info.InsuOptins = INSU_OPTINS;
            info.IdeFixmedinsNo = IDE_FIXMEDINS_NO;
            info.IdeFixmedinsName = IDE_FIXMEDINS_NAME;
            info.HospIdeDate = DateTime.Now;
            info.DiagnosisDrCodg = RenneZa.His.Common.His.his.UserYbCode;
            info.DiagnosisDrName = RenneZa.His.Common.His.his.UserName;
            info.BegnDate = BEGNDATE;
            info.EndDate = ENDDATE;
            info.HospitalCode = RenneZa.His.Common.His.his.HospitalCode;
            info.ResultCode = "";
            info.YlType = YLLB;
            info.Name = NAME;
            return info;
        }
        /// <summary>
        /// Keys match the property names except DEFAULTCODE, which carries HospitalCode, and
        /// YLTYPE, which carries YLLB. ENDDATE may be null.
        /// </summary>
        private Dictionary<string, object> BuilderParam()
        {
            return new Dictionary<string, object>
            {
                {"PSN_NO",PSN_NO},//个人编号
                {"INSUTYPE",INSUTYPE},//险种类型
                {"OPSP_DISE_CODE",OPSP_DISE_CODE},//门诊特殊病种代码
                {"OPSP_DISE_NAME",OPSP_DISE_NAME},//门诊特殊病种名称
                {"TEL",TEL},//联系电话
                {"ADDR",ADDR},//联系地址
                {"INSU_OPTINS",INSU_OPTINS},//参保地医保机构编号
                {"IDE_FIXMEDINS_NO",IDE_FIXMEDINS_NO},//医疗机构编号
                {"IDE_FIXMEDINS_NAME",IDE_FIXMEDINS_NAME},//医疗机构名称
                {"HOSP_IDE_DATE",DateTime.Now},//建档日期
                {"DIAGNOSIS_DR_CODG",RenneZa.His.Common.His.his.UserYbCode},//建档医师代码
                {"DIAGNOSIS_DR_NAME",RenneZa.His.Common.His.his.UserName},//建档医师姓名
                {"BEGNDATE",BEGNDATE},//开始日期
                {"ENDDATE",ENDDATE},//终止日期
                {"DEFAULTCODE",RenneZa.His.Common.His.his.HospitalCode},//机构信息
                {"RESULTDATA",""},
                {"YLTYPE",YLLB},//就诊类别
                {"NAME",NAME},//姓名
            };
        }

        /// <summary>
        /// Fills only the identity and insurance fields from the patient the service returns and
        /// leaves the disease, contact and date fields untouched. A non-numeric YLLB throws here
        /// and is not caught.
        /// </summary>
        internal void OnCommandReadCard(object obj)
        {
            var p = YBService.New(int.Parse(YLLB)).GetPatient();
            PSN_NO = p.Id;
            NAME = p.Name;
            INSUTYPE = p.InsureType;
            INSU_OPTINS = p.CenterCode;
        }
    }
}
