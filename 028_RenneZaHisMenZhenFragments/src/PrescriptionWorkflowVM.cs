/*
 * Holds the bindable state of a prescription workflow screen: patient identity and chronic-disease
 * fields, prescription type, outpatient type, ordering-doctor choices and medical-insurance type.
 * Each property is read and written through the base view model's GetString, GetBool, GetInt,
 * GetValue and SetValue helpers rather than a backing field. Dictionary and list properties hold
 * selectable options, while separate string properties hold the chosen value and display name.
 * Assigning BingRenTypeItem stores the item and then runs AfterYbTypeChanged, so insurance-type
 * changes drive follow-up work. CurrFgm links this view model back to its fragment.
 */
using System;
using System.Collections.Generic;
using RenneZa.Common.Fragments;
using RenneZa.Common;
using RenneZa.Api.V2;
using RenneZa.His.Common.HisCache;
using RenneZa.Calling.Core;
using RenneZa.His.Common;
using RenneZa.DocView.Fragments;
using RenneZa.ThirdParty.Api;
using RenneZa.His.Models;
using RenneZa.His.YiBao.Service;
using RenneZa.His.YiBao.Model;
using RenneZa.Emr.View;
using Newtonsoft.Json;
using System.Linq.Expressions;

namespace RenneZa.His.MenZhen.Fragments
{
    public partial class PrescriptionWorkflowVM : ListViewModel<object>
    {
        /// <summary>
        /// 当前窗口
        /// </summary>
        public PrescriptionWorkflowFgm CurrFgm;

        #region 字段
        /// <summary>
        /// 上传并同步数据
        /// </summary>
        private string uploadChk;
        /// <summary>
        /// 门诊处方_医疗机构签署
        /// </summary>
        private string rxFixmedinsSign;
        /// <summary>
        /// 门诊处方_费用结算上传
        /// </summary>
        private string rxFileUpld;
        /// <summary>
        /// 回退
        /// </summary>
        private string rxUndo;
        /// <summary>
        /// 门特费用结算前检查
        /// </summary>
        private string rxChkInfoQuery;
        /// <summary>
        /// 门诊收费结算信息查询(医保数据)
        /// </summary>
        private string rxSetlInfoQuery;
        #endregion

        /// <summary>
        /// 患者慢病名称
        /// </summary>
        public string ChronicDiseaseName
        {
            // The value lives in the base view model's store instead of a field, so reads and
            // writes both go through the base helpers and share one slot.
            get { return GetString(); }
            set { SetValue(value); }
        }
        /// <summary>
        /// 患者慢病CODE
        /// </summary>
        public string ChronicDiseaseCode
        {
            get { return GetString(); }
            set { SetValue(value); }
        }
        /// <summary>
        /// 是否允许选择开单医师
        /// </summary>
        public bool IsAllowedChooseDoctor
        {
            get { return GetBool(); }
            set { SetValue(value); }
        }
        /// <summary>
        /// Being static readonly, this name is shared by every instance and can't be reassigned
        /// after the type is initialised.
        /// </summary>
        private static readonly string _reptName = "电子处方模板";
        /// <summary>
        /// 挂号身份证号码
        /// </summary>
        public string ShenFenZhengCode
        {
            get { return GetString(); }
            set { SetValue(value); }
        }
        /// <summary>
        /// 名字输入框聚焦
        /// </summary>
        public bool NameFocus
        {
            get { return GetBool(); }
            set { SetValue(value); }
        }
        /// <summary>
        /// 患者姓名
        /// </summary>
        public string PatientName
        {
            get { return GetString(); }
            set { SetValue(value); }
        }
        /// <summary>
        /// 处方单类型
        /// </summary>
        public Dictionary<object, object> RxTypeDict
        {
            // The cast fails with InvalidCastException if the stored value is some other type,
            // while a null stored value passes through as null.
            get { return (Dictionary<object, object>)GetValue(); }
            set { SetValue(value); }
        }
        /// <summary>
        /// 处方单类型值
        /// </summary>
        public string RxTypeValue
        {
            get { return GetString(); }
            set { SetValue(value); }
        }
        /// <summary>
        /// 处方单类型名称
        /// </summary>
        public string RxTypeName
        {
            get { return GetString(); }
            set { SetValue(value); }
        }
        /// <summary>
        /// 处方单类型聚焦
        /// </summary>
        public bool RxTypeFocus
        {
            get { return GetBool(); }
            set { SetValue(value); }
        }


        /// <summary>
        /// 病人医保类型 20201023 增加
        /// </summary>
        public Dictionary<object, object> BingRenType
        {
            get { return (Dictionary<object, object>)GetValue(); }
            set { SetValue(value); }
        }
        /// <summary>
        /// Declared dynamic, so members used on the selected item are bound at runtime, and a
        /// missing member fails only when it is reached.
        /// </summary>
        public dynamic BingRenTypeItem
        {
            get { return GetValue(); }
            set
            {
                // The item is stored before the handler runs, so AfterYbTypeChanged sees the new
                // selection when it reads this property.
                SetValue(value, nameof(BingRenTypeItem));
                // This call is unconditional, so it runs on every assignment, whatever SetValue
                // does with an unchanged value.
                AfterYbTypeChanged();
            }
        }
        public int BingRenTypeIndex
        {
            get { return GetInt(); }
            set { SetValue(value); }
        }
        /// <summary>
        /// Starts as an empty list rather than null, so enumerating it before departments are
        /// loaded yields nothing instead of throwing.
        /// </summary>
        List<CachedDepartment> _allDeptList = new List<CachedDepartment>();
        /// <summary>
        /// new DateTime() equals DateTime.MinValue, which is earlier than any real time until an
        /// expiry is assigned.
        /// </summary>
        DateTime tokenExpiresTime = new DateTime();
        /// <summary>
        /// These settings are static, so a value assigned through one view model instance is seen
        /// by all instances.
        /// </summary>
        static string appId = "";
        static string appSecret = "";
        static string privateKey = "";   //商户私钥
        static string publicKey = "";  //平台公钥
        static string epc_url = "";
        static string API_KEY = "";
        /// <summary>
        /// Neither field is initialised here, so both stay null until assigned elsewhere in the
        /// class.
        /// </summary>
        YBService ybService;
        YBPatient ybPatientInfo;
        private string strSql;
        /// <summary>
        /// 调用医保药品对照接口时发送给医保的参数
        /// </summary>
        public string ReqYiBaoYaoPinParam
        {
            get { return GetString(); }
            set { SetValue(value); }
        }
        /// <summary>
        /// 医保接口调用失败后的备注信息
        /// </summary>
        public string Remark
        {
            get { return GetString(); }
            set { SetValue(value); }
        }
        /// <summary>
        /// 门诊类型
        /// </summary>
        public Dictionary<object, object> MenZhenTypeDatas
        {
            get { return (Dictionary<object, object>)GetValue(); }
            set { SetValue(value); }
        }
        /// <summary>
        /// 门诊类型值
        /// </summary>
        public string MenZhenValue
        {
            // The value and MenZhenName are stored separately, and these accessors do nothing to
            // keep the pair in step.
            get { return GetString(); }               
            set { SetValue(value); }
        }
        /// <summary>
        /// 门诊类型名称
        /// </summary>
        public string MenZhenName
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 开单医师类型
        /// </summary>
        public List<object> KaiDanDoctorDatas
        {
            // The cast fails if anything other than a List<object> is stored, while null passes
            // through unchanged.
            get { return (List<object>)GetValue(); }
            set { SetValue(value); }
        }
        /// <summary>
        /// 开单医师类型值
        /// </summary>
        public string KaiDanDoctorValue
        {
            // KaiDanDoctorValue, KaiDanDoctorText and KaiDanDoctorYbCode are independent slots, so
            // a doctor change must set all three to stay consistent.
            get { return GetString(); }
            set { SetValue(value); }
}
        /// <summary>
/// 开单医师聚焦
/// </summary>
public bool OpenDoctFocus
        {
            get { return GetBool(); }
            set { SetValue(value); }
        }
        /// <summary>
        /// 开单医生名称
        /// </summary>
        public string KaiDanDoctorText
        {
            get { return GetString(); }
            set { SetValue(value); }
        }
        /// <summary>
        /// 开单医生医保编码
        /// </summary>
        public string KaiDanDoctorYbCode
        {
            get { return GetString(); }
            set { SetValue(value); }
        }
    }
}
