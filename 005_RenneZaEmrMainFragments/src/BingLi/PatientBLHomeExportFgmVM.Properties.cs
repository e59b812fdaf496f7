#pragma warning disable 1591

namespace RenneZa.Emr.Main.Fragments.BingLi
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Printing;
    using System.Runtime.CompilerServices;
    using System.Text;
    using System.Threading.Tasks;
    using System.Windows;
    using System.Windows.Input;

    using RenneZa.Common;
    using RenneZa.Common.Converter;
    using RenneZa.Common.Fragments;
    using RenneZa.Emr.Models;
    using RenneZa.His.Common;
    using RenneZa.His.Common.HisCache;
    using RenneZa.His.Models.Db;
    using RenneZa.ThirdParty.Interface;
    using RenneZa.ThirdParty.Interface.WnDip;

    /// <summary>
    /// 医生病历管理
    /// </summary>
    public partial class PatientBLHomeExportFgmVM : ListViewModel<object>
    {
        /// <summary>
        /// CSV格式
        /// </summary>
        public string CsvStyle
        {
            get
            {
                // The key is written as a verbatim literal, but it still names the same slot as
                // the @"CsvStyle" key used in the setter.
                return this.GetString(@"CsvStyle");
            }
            set
            {
                this.SetValue(value, @"CsvStyle");
                // The version name is stored before the column set is picked. Each test calls
                // Equals on the literal, so a null or unlisted name matches nothing and leaves
                // _headers unchanged, without an exception. For example, after the N0.4.2 name,
                // setting an unlisted name still exports with _N042Fields.
                if (@"N0.4.1-数据集版本".Equals(value))
                    this._headers = _N041Fields;
                else if (@"N0.4.2-数据集版本".Equals(value))
                    this._headers = _N042Fields;
                else if (@"N0.4.3-数据集版本".Equals(value))
                    this._headers = _N043Fields;
                else if (@"珠海医保版本HQMS".Equals(value))
                    this._headers = _HQMSFields;
                // These three checks are separate ifs placed after the else-if chain. Every
                // version name is distinct, so at most one assignment runs for any value, and the
                // order of the checks does not change the result.
                if(@"珠海医保版本GZN0.4.1-数据集版本".Equals(value))
                {
                    _headers = _GZ_N041Fields;
                }
                if(@"珠海医保版本GZN0.4.2-数据集版本".Equals(value))
                {
                    _headers = _GZ_N042Fields;
                }
                if(@"珠海医保版本GZN0.4.3-数据集版本".Equals(value))
                {
                    _headers = _GZ_N043Fields;
                }
            }

        } // end property

        /// <summary>
        /// 导出列
        /// </summary>
        private string[] _headers;
        /// <summary>
        /// 出院护士转换
        /// </summary>
        public KeyValueConverter NurseConverter { get; set; }

        /// <summary>
        /// 是否需要质控检查
        /// </summary>
        public bool IsCheckRule
        {
            // The getter and the setter must use the same key string. If a key is renamed on only
            // one side, the property writes one slot and reads another.
            get { return this.GetBool("IsCheckRule"); }
            set { this.SetValue(value, "IsCheckRule"); }
        }

        /// <summary>
        /// 是否包含未完成病历
        /// </summary>
        public bool IsNotFinish
        {
            get { return this.GetBool("IsNotFinish"); }
            set { this.SetValue(value, "IsNotFinish"); }
        }
        /// <summary>
        /// DIP上传
        /// </summary>
        public ICommand DipUploadCommand
        {
            // Casting null to ICommand gives null, so this returns null until a command has been
            // assigned. If a value of another type is stored under this key, the cast throws
            // InvalidCastException.
            get { return (ICommand)this.GetValue("DipUploadCommand"); }
            set { this.SetValue(value, "DipUploadCommand"); }
        }

        /// <summary>
        /// DIP删除
        /// </summary>
        public ICommand DipDeleteCommand
        {
            get { return (ICommand)this.GetValue("DipDeleteCommand"); }
            set { this.SetValue(value, "DipDeleteCommand"); }
        }

        /// <summary>
        /// dip状态查询
        /// </summary>
        public ICommand DipUploadQueryCommand
        {
            get { return (ICommand)GetValue("DipUploadQueryCommand"); }
            set { SetValue(value, "DipUploadQueryCommand"); }
        }

        /// <summary>
        /// DIP导出
        /// </summary>
        public ICommand DipExportCommand
        {
            get { return (ICommand)this.GetValue("DipExportCommand"); }
            set { this.SetValue(value, "DipExportCommand"); }
        }
        public Dictionary<object, object> UserMap
        {
            // This returns null until a map has been assigned. If another dictionary type is
            // stored under this key, the cast throws InvalidCastException.
            get { return (Dictionary<object, object>)this.GetValue("UserMap"); }
            set { this.SetValue(value, "UserMap"); }
        }
        /// <summary>
        /// 医院的DIP配置
        /// </summary>
        public GyHospitalDipInfo HospitalDipInfo { get; set; }
        /// <summary>
        /// DIP上传状态
        /// </summary>
        public Dictionary<object, object> DipUploadStatusMap
        {
            get { return (Dictionary<object, object>)this.GetValue("DipUploadStatusMap"); }
            set { this.SetValue(value, "DipUploadStatusMap"); }
        }
        /// <summary>
        /// 当前状态
        /// </summary>
        public string DipUploadStatus
        {
            get { return this.GetString("DipUploadStatus"); }
            set { this.SetValue(value, "DipUploadStatus"); }
        }
        /// <summary>
        /// DIP状态
        /// </summary>
        public Dictionary<object, object> DipStatusMap
        {
            get { return (Dictionary<object, object>)this.GetValue("DipStatusMap"); }
            set { this.SetValue(value, "DipStatusMap"); }
        }
        public Dictionary<object, object> YbStatusMap
        {
            get { return (Dictionary<object, object>)this.GetValue("YbStatusMap"); }
            set { this.SetValue(value, "YbStatusMap"); }
        }
        /// <summary>
        /// 当前dip状态
        /// </summary>
        public string DipStatus
        {
            get { return this.GetString("DipStatus"); }
            set { this.SetValue(value, "DipStatus"); }
        }
        /// <summary>
        /// DRG状态
        /// </summary>
        public string DrgStatus
        {
            get { return this.GetString("DrgStatus"); }
            set { this.SetValue(value, "DrgStatus"); }
        }
        /// <summary>
        /// DIP检查规则
        /// </summary>
        public Newtonsoft.Json.Linq.JArray DipRules
        {
            get { return (Newtonsoft.Json.Linq.JArray)this.GetValue("DipRules"); }
            // This returns null until rules are assigned. If a JObject or any other token type is
            // stored under this key, the cast to JArray throws.
            set { this.SetValue(value, "DipRules"); }
        }
        /// <summary>
        /// 地址匹配
        /// </summary>
        public bool IsMatchAddress
        {
            get { return this.GetBool("IsMatchAddress"); }
            set { this.SetValue(value, "IsMatchAddress"); }
        }
        /// <summary>
        /// 类型-入院或出院
        /// </summary>
        public string DateType
        {
            get { return this.GetString("DateType"); }
            set { this.SetValue(value, "DateType"); }
        }

        /// <summary>
        /// 全选
        /// </summary>
        public ICommand SellectAllCommand
        {
            get { return (ICommand)this.GetValue("SellectAllCommand"); }
            set { this.SetValue(value, "SellectAllCommand"); }
        }
        /// <summary>
        /// 清空搜索条件
        /// </summary>
        public ICommand CleanCommand
        {
            get { return (ICommand)this.GetValue("CleanCommand"); }
            set { this.SetValue(value, "CleanCommand"); }
        }
        /// <summary>
        /// 医保类型
        /// </summary>
        public Dictionary<string, string> PatientCostTypeList
        {
            get { return (Dictionary<string, string>)this.GetValue("PatientCostTypeList"); }
            set { this.SetValue(value, "PatientCostTypeList"); }
        }
        /// <summary>
        /// 医保类型
        /// </summary>
        public string PatientCostType
        {
            get { return this.GetString("PatientCostType"); }
            set { this.SetValue(value, "PatientCostType"); }
        }
        /// <summary>
        /// 人员编码
        /// </summary>
        public string PKey
        {
            get { return this.GetString("PKey"); }
            set { this.SetValue(value, "PKey"); }
        }

        /// <summary>
        /// 忽略质控错误
        /// </summary>
        public bool IsIgnoreCheckError
        {
            get { return this.GetBool("IsIgnoreCheckError"); }
            set { this.SetValue(value, "IsIgnoreCheckError"); }
        }

        /// <summary>
        /// DRG上传
        /// </summary>
        public ICommand DRGUploadCommand
        {
            get { return (ICommand)this.GetValue("DRGUploadCommand"); }
            set { this.SetValue(value, "DRGUploadCommand"); }
        }

        /// <summary>
        /// DRG删除
        /// </summary>
        public ICommand DRGDeleteCommand
        {
            get { return (ICommand)this.GetValue("DRGDeleteCommand"); }
            set { this.SetValue(value, "DRGDeleteCommand"); }
        }

        /// <summary>
        /// DIP管理
        /// </summary>
        public ICommand DipManageCommand
        {
            get { return (ICommand)this.GetValue("DipManageCommand"); }
            set { this.SetValue(value, "DipManageCommand"); }
        }
        /// <summary>
        /// 是否显示DIP重新管理
        /// </summary>
        public bool IsShowDipManage
        {
            get { return this.GetBool("IsShowDipManage"); }
            set { this.SetValue(value, "IsShowDipManage"); }
        }
        /// <summary>
        /// 是否显示DIP
        /// </summary>
        public bool IsShowDip
        {
            get { return this.GetBool("IsShowDip"); }
            set { this.SetValue(value, "IsShowDip"); }
        }
        /// <summary>
        /// 是否显示DRG
        /// </summary>
        public bool IsShowDrg
        {
            get { return this.GetBool("IsShowDrg"); }
            set { this.SetValue(value, "IsShowDrg"); }
        }
        /// <summary>
        /// 是否显示医保
        /// </summary>
        public bool IsShowYb
        {
            get { return this.GetBool("IsShowYb"); }
            set { this.SetValue(value, "IsShowYb"); }
        }
        /// <summary>
        /// 上传状态
        /// </summary>
        public string YbStatus
        {
            get { return this.GetString("YbStatus"); }
            set { this.SetValue(value, "YbStatus"); }
        }
        /// <summary>
        /// 医保上传
        /// </summary>
        public ICommand YbUploadCommand
        {
            get { return (ICommand)this.GetValue("YbUploadCommand"); }
            set { this.SetValue(value, "YbUploadCommand"); }
        }
        /// <summary>
        /// 入院病情状态
        /// </summary>
        public Dictionary<string, string> RuYuanBingQingMap
        {
            get { return (Dictionary<string, string>)this.GetValue("RuYuanBingQingMap"); }
            set { this.SetValue(value, "RuYuanBingQingMap"); }
        }
        /// <summary>
        /// 复制DIP API地址
        /// </summary>
        public ICommand CopyDipApiAddressCommand
        {
            get { return (ICommand)this.GetValue("CopyDipApiAddressCommand"); }
            set { this.SetValue(value, "CopyDipApiAddressCommand"); }
        } // end property
        /// <summary>
        /// 是否显示复制DIP API地址
        /// </summary>
        public bool IsShowCopyDipApiAddress
        {
            get { return this.GetBool("IsShowCopyDipApiAddress"); }
            set { this.SetValue(value, "IsShowCopyDipApiAddress"); }
        } // end property

        /// <summary>
        /// 字段值为空的时候设置默认值
        /// </summary>
        public bool IsSetNotNullFieldToDefault
        {
            get { return GetBool("IsSetNotNullFieldToDefault"); }
            set { SetValue(value, "IsSetNotNullFieldToDefault"); }
        }
        /// <summary>
        /// 是否显示广西DIP
        /// </summary>
        public bool IsShowGxDip
        {
            get { return this.GetBool("IsShowGxDip"); }
            set { this.SetValue(value, "IsShowGxDip"); }
        }

        /// <summary>
        /// 广西DIP管理
        /// </summary>
        public ICommand GxDipMgrCommand
        {
            get { return (ICommand)this.GetValue("GxDipMgrCommand"); }
            set { this.SetValue(value, "GxDipMgrCommand"); }
        }

        public WnDipApi WnDipApi
        {
            // This is null until Init has run, so DIP queries made earlier have no API instance to
            // use.
            get { return (WnDipApi)this.GetValue("WnDipApi"); }
            set { this.SetValue(value, "WnDipApi"); }
        }
        public int BatchDays
        {
            get { return GetInt("BatchDays"); }
            set { SetValue(value, "BatchDays"); }
        } // end property

#if false // written against a local insurer configuration the program lacks (HisLocalConfig.WNMedicalInsuranceConfig) and another knowledge-service client (WnDipApi(ip, port)); the page starts with the program's LoadDataAsync (PatientBLHomeExportFgmVM.LoadDataAsync.cs), which also creates the program's WnDipApi
        /// <summary>
        /// 初始化数据
        /// </summary>
        public async void Init()
        {
            // If WNMedicalInsuranceConfig is null, reading DipApiQueryIp on the next line throws
            // NullReferenceException.
            var model = HisLocalConfig.WNMedicalInsuranceConfig;
            // Each call replaces WnDipApi with a new instance built from the current IP and port.
            // A later change to the config affects queries only after Init runs again.
            WnDipApi = new WnDipApi(model.DipApiQueryIp, model.DipApiQueryPort);
        }
#endif
        /// <summary>
        /// 医生缓存
        /// </summary>
        public static List<CachedDoctor> HospDoctorList { get; set; }

        /// <summary>
        /// 加载数据
        /// </summary>
        private void LoadData(int index = 1)
        {
            // The page's load (OnLoading, .29) runs the not-finished view or the page query.
            OnLoading(index);
        }

        /// <summary>
        /// 已出院未完成
        /// </summary>
        /// <returns></returns>
        private async Task LoadNotFinished()
        {
        }
        
    } // end class

    #pragma warning restore 1591
} // end namespace
