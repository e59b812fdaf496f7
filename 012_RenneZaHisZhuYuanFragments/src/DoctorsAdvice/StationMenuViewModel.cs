/*
 * Holds the state and commands behind the inpatient station menu, which doctors and nurses use to
 * work on a patient's orders. The constructor binds each menu command to a handler method. It also
 * reads the clinical-path switch once and creates the GxDip interface object. Most properties keep
 * their values in the base class store through GetValue and SetValue, while a few use private
 * fields. StationType is accepted once: it sets the doctor flag and hides role-specific buttons,
 * then reports a zero-based tab index through OnTabControlChange. Assigning PatientInfo stores the
 * patient and then runs OnSelectedPatient.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using RenneZa.Common;
using RenneZa.Common.Command;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.His.Models;
using RenneZa.His.Models.View;
using RenneZa.Lis.Udp;
using Renneza.Service.Client;
using Renneza.Service.Client.Data;
using RenneZa.ThirdParty.Interface.GxDip;
using RenneZa.ThirdParty.Interface.WnDip;
using RenneZa.His.YiJi.Fragments;
using RenneZa.ThirdParty.Interface;
using RenneZa.Emr.Main;
using RenneZa.Emr.Models;
using System.Windows.Controls;

namespace RenneZa.His.ZhuYuan.Fragments.DoctorsAdvice
{
    /// <summary>
    /// 医生工作站视图模型
    /// </summary>
    public partial class StationMenuViewModel : ListViewModel<ExpandoObject>
    {
        #region 声明

        /// <summary>
        /// 成功执行
        /// </summary>
        public ICommand CommandSuccessExecute
        {
            // No backing field is used: the base class store holds the command, and the cast fails
            // if anything other than an ICommand was stored.
            get => (ICommand)this.GetValue(); 
            set => this.SetValue(value); 
        }


        /// <summary>
        /// 患者住院基本数据
        /// </summary>
        public ZhuYuanRegisterInfo PatientInfo
        {
            get => (ZhuYuanRegisterInfo) this.GetValue();
            set
            {
                // The patient is stored before OnSelectedPatient runs, so if that handler reads
                // PatientInfo it already sees the new patient and not the old one.
                this.SetValue(value);

                OnSelectedPatient(value);
            }
        }

        #endregion

        /// <summary>
        /// 构造函数
        /// </summary>
        public StationMenuViewModel()
        {
            //下医嘱
            CommandAddYz = new ActionCommand(AddPatientYz);
            //修改医嘱
            CommandEditYz = new ActionCommand(AddPatientYz);
            //门诊转住院
            CommandMzToZy = new ActionCommand(MenZhenToZhuYuanYj);
            //调整医嘱
            CommandReadjustYz = new ActionCommand(o => CheckYzStatusHandler(0));
            //复制医嘱
            CommandCopyYz = new ActionCommand(CopyPatientYz);
            //组合医嘱
            CommandYzModel = new ActionCommand(CreateYzModel);
            //医生操作医嘱
            CommandDoctorOptYz = new ActionCommand(MenuClickEventHandler);
            //护士修改医嘱
            CommandNurseEditYz = new ActionCommand(NurseEditYz);
            //护士操作医嘱（作废、停止、校对、取消、发送、撤销停止）
            CommandNurseOptYz = new ActionCommand(YiZhuOptMenuEvent);
            //医嘱打印
            CommandPrintYz = new ActionCommand(PrintYiZhu);
            //医嘱执行
            CommandExecuteYz = new ActionCommand(OpenExecuteMenu);
            //医嘱帐单打印
            CommandBillPrint = new ActionCommand(OpenBillMenu);

            // Each remaining command is bound to its handler here. None is bound to
            // CommandRefreshYz in this constructor, so that command stays whatever the store
            // returns until something assigns it.
            CommandValuation = new ActionCommand(NurseValuation);
            //医嘱批示
            CommandYzPiShi = new ActionCommand(YzPiShi);
            //医嘱执行（批量）
            CommandYzBatchExecute = new ActionCommand(YzBatchExecute);
            CommandBatchBodyHeat = new ActionCommand(BatchBodyHeat);
            CommandNursing = new ActionCommand(NursingRecords);
            CommandBatchAddFare = new ActionCommand(BatchAddFare);
            CommandBatchDayFare = new ActionCommand(BatchDayFare);
            CommandApplyYj = new ActionCommand(ApplyYiJi);
            CommandPatientFare = new ActionCommand(PatientFare);
            CommandToSuperHospital = new ActionCommand(ToSuperHospital);
            // This is evaluated only once, when the view model is built: it compares the value
            // DictTools returns for key 0 with SysConstant.IsOpenCisPath. If the setting changes
            // later, an existing instance does not see it.
            IsOpenClinicalPath = DictTools.GetIsAbleToString(0).Equals(SysConstant.IsOpenCisPath);
            CommandDeptConsult = new ActionCommand(DeptConsult);
            CommandBackDrug = new ActionCommand(BackDrug);
            CommandOpenPatientCaseDoc = new ActionCommand(OpenPatientCaseDoc);
            CommandPatientSurgery = new ActionCommand(PatientSurgeryApply);
            //远程会诊列表（029 RemoteConsultationFragment）
            CommandRemoteConsultationList = new ActionCommand(OpenRemoteConsultation);
            //健康档案（030 PersonInformationFragment）
            CommandPersonInformation = new ActionCommand(o => PatientInfoService());
            //GxDip社保初始化
            this.GxDipApi = new GxDipApi();
        }

        /// <summary>
        ///  住院医嘱视图数据
        /// </summary>
        public List<PatientYiZhuRec> YiZhuDatas
        { get; set; }

        /// <summary>
        ///  筛选医嘱类型
        /// </summary>
        public int YzDatasFilterType { get; set; }

        /// <summary>
        ///  选中的医嘱
        /// </summary>
        public PatientYiZhuRec YiZhuRowData
        { get; set; }

        /// <summary>
        /// 已加载医嘱服务端Sql
        /// </summary>
        public ServiceSql LoadedAdvicesSvrSql
        { get; set; }

        /// <summary>
        /// 打印、复制、停止（而后在删除、作废、退回菜单），调整医嘱
        /// </summary>
        internal Fragment Fragment { get; set; }

        /// <summary>
        /// Zero means no station type has been accepted yet, and the StationType setter relies on
        /// that.
        /// </summary>
        private int stationType;
        /// <summary>
        /// 工作站类型
        /// </summary>
        public int StationType
        {
            get => stationType;
            set
            {
                // Only the first assignment made while the field is 0 takes effect, and later ones
                // are ignored. For example, with 3 the setter sets IsDoctor, hides the consult and
                // case-document buttons, keeps IsShowSurgeryApply, clears IsShowSurgeryApply0 and
                // reports tab 2. With 2 it hides IsShowSurgeryApply and reports tab 1. Assigning 0
                // still runs the body: it hides IsShowSurgeryApply and reports -1, but it leaves
                // the field at 0, so a later value is still accepted.
                if (stationType == 0)
                {
                    stationType = value;

                    if (stationType == 1
                        || stationType == 3)
                    {
                        IsDoctor = true;
                    }

                    if (stationType == 3
                        || stationType == 4)
                    {

                        //隐藏申请会诊、病历首页、诊断证明文档按钮
                        IsShowDeptConsult = false;
                        IsShowPatientCaseDoc = false;
                    }


                    // Types other than 1 and 3 lose the surgery-apply button. Type 3 keeps it but
                    // loses the second variant, while type 1 keeps both.
                    if (stationType != 1
                        && stationType != 3)
                    {

                        IsShowSurgeryApply = false;
                    }

                    else if (stationType == 3)
                    {
                        IsShowSurgeryApply0 = false;
                    }

                    // The tab index is the station type minus one. Because the setter runs only
                    // once, a handler attached to OnTabControlChange after this point never
                    // receives the index.
                    OnTabControlChange?.Invoke(stationType - 1);
                }
            }
        }


        /// <summary>
        /// 是否显示申请会诊按钮
        /// </summary>
        public bool IsShowDeptConsult
        {

            // This passes true as the fallback, so the button counts as visible until StationType
            // or other code sets it to false.
            get => GetBool(true);
            set => this.SetValue(value);
        }


        /// <summary>
        /// 是否显示病历首页、诊断证明按钮
        /// </summary>
        public bool IsShowPatientCaseDoc
        {

            // Like IsShowDeptConsult, this defaults to visible, and only station types 3 and 4
            // hide it.
            get => GetBool(true);
            set => this.SetValue(value);
        }


        /// <summary>
        /// 是否显示手术申请按钮
        /// </summary>
        public bool IsShowSurgeryApply
        {

            // Defaults to visible, and the StationType setter clears it for every type except 1
            // and 3.
            get => GetBool(true);
            set => this.SetValue(value);
        }


        /// <summary>
        /// 是否显示手术申请按钮0
        /// </summary>
        public bool IsShowSurgeryApply0
        {
            // Defaults to visible, and the StationType setter clears it only for type 3.
            get => GetBool(true);
            set => this.SetValue(value);
        }


        /// <summary>
        /// 是否具有医生身份
        /// </summary>
        public bool IsDoctor
        {
            // No fallback is passed, unlike the IsShow flags. The StationType setter only ever
            // sets this to true, for types 1 and 3.
            get => GetBool();
            set => this.SetValue(value);
        }

        /// <summary>
        /// 是否启用临床路径
        /// </summary>
        public bool IsOpenClinicalPath
        {
            get => GetBool();
            set => this.SetValue(value);
        }

        /// <summary>
        /// 是否启用转科
        /// </summary>
        public bool IsReferral
        {
            get => GetBool();
            set => this.SetValue(value);
        }


        /// <summary>
        /// 是否启用帐单打印菜单
        /// </summary>
        public bool IsOpenBillMenu
        {
            get => GetBool();
            set => this.SetValue(value);
        }

        /// <summary>
        /// A plain field outside the base store. The internal setter keeps code outside this
        /// assembly from changing it.
        /// </summary>
        private int filterIndex;
        /// <summary>
        /// 护士回车筛选类型，
        /// </summary>
        public int FilterIndex
        {
            get => filterIndex;
            internal set => filterIndex=value;
        }

        /// <summary>
        /// 病人列表
        /// </summary>
        public List<ZhuYuanRegisterInfo> PatientList
        { get; set; }

        /// <summary>
        /// 打开医嘱执行菜单
        /// </summary>
        public bool IsBatchExecute
        {
            get => GetBool();
            set => this.SetValue(value);
        }

        /// <summary>
        /// 是否允许批量录入追加费用
        /// </summary>
        public bool IsBatchAddFare
        {
            get => GetBool();
            set => this.SetValue(value);
        }

        /// <summary>
        /// 是否显示 门诊转入院下医嘱 按钮
        /// </summary>
        public bool IsMzToZy
        {
            get => GetBool();
            set => this.SetValue(value);
        }

        /// <summary>
        /// 显示退药按钮
        /// </summary>
        public bool IsZyBackDrug
        {
            get => GetBool();
            set => this.SetValue(value);
        }

        /// <summary>
        /// This and the two fields that follow are plain fields read and written directly, not
        /// through GetValue and SetValue like the display flags.
        /// </summary>
        private bool isMzToZyOpenYz;
        /// <summary>
        /// 是否开立住院限开医嘱
        /// </summary>
        public bool IsMzToZyOpenYz
        {
            get => isMzToZyOpenYz;
            set => isMzToZyOpenYz = value;
        }

        private bool isMzToZyOpenFreeYz = false;
        /// <summary>
        /// 是否开立限开免费医嘱
        /// </summary>
        public bool IsMzToZyOpenFreeYz
        {
            get => isMzToZyOpenFreeYz;
            set => isMzToZyOpenFreeYz = value;
        }

        /// <summary>
        /// Stored as an int, so the standard price is kept only in whole units of whatever the
        /// caller supplies.
        /// </summary>
        private int mzToZyPriceTang;
        /// <summary>
        /// 限开医嘱对应标准价格
        /// </summary>
        public int MzToZyPriceTang
        {
            get => mzToZyPriceTang;
            set => mzToZyPriceTang = value;
        }

        /// <summary>
        /// DIP接口
        /// </summary>
        public WnDipApi WnDipApi
        {
            // Unlike GxDipApi, this is not created by the constructor, so it holds only what
            // callers assign.
            get => (WnDipApi)GetValue();
            set => SetValue(value);
        }

        /// <summary>
        /// 广西DIP接口
        /// </summary>
        public GxDipApi GxDipApi
        {
            // The constructor assigns a new GxDipApi here, so each view model has its own instance
            // from the start.
            get => (GxDipApi)GetValue();
            set => SetValue(value);
        }

        private string pa100010Value;
        /// <summary>
        /// 病种付费病种编码
        /// </summary>
        public string PA100010Value
        {
            // A plain field, changed only through this property and not kept in the base store.
            get => pa100010Value;
            set => pa100010Value = value;
        }


        /// <summary>
        /// 转科等操作时需要确认签署的协议编号
        /// </summary>
        public string SignContractHeader
        {
            // Read with GetString from the same base store that the flag properties use.
            get => GetString();
            set => this.SetValue(value);
        }

        /// <summary>
        /// Tab控制器状态改变回调
        /// </summary>
        public Action<int> OnTabControlChange;

        /// <summary>
        /// 下医嘱
        /// </summary>
        public ICommand CommandAddYz
        {
            // The constructor binds this to AddPatientYz. Replacing it through the setter changes
            // what the bound menu item runs.
            get => (ICommand)this.GetValue();
            set => this.SetValue(value);
        }

        /// <summary>
        /// 修改医嘱
        /// </summary>
        public ICommand CommandEditYz
        {
            get => (ICommand)this.GetValue();
            set => this.SetValue(value);
        }

        /// <summary>
        /// 门诊转住院
        /// </summary>
        public ICommand CommandMzToZy
        {
            get => (ICommand)this.GetValue();
            set => this.SetValue(value);
        }

        /// <summary>
        /// 调整医嘱
        /// </summary>
        public ICommand CommandReadjustYz
        {
            get => (ICommand)this.GetValue();
            set => this.SetValue(value);
        }

        /// <summary>
        /// 复制医嘱
        /// </summary>
        public ICommand CommandCopyYz
        {
            get => (ICommand)this.GetValue();
            set => this.SetValue(value);
        }

        /// <summary>
        /// 组合医嘱
        /// </summary>
        public ICommand CommandYzModel
        {
            get => (ICommand)this.GetValue();
            set => this.SetValue(value);
        }

        /// <summary>
        /// 医生操作医嘱
        /// </summary>
        public ICommand CommandDoctorOptYz
        {
            get => (ICommand)this.GetValue();
            set => this.SetValue(value);
        }

        /// <summary>
        /// 护士修改医嘱
        /// </summary>
        public ICommand CommandNurseEditYz
        {
            get => (ICommand)this.GetValue();
            set => this.SetValue(value);
        }

        /// <summary>
        /// 护士操作医嘱
        /// </summary>
        public ICommand CommandNurseOptYz
        {
            get => (ICommand)this.GetValue();
            set => this.SetValue(value);
        }

        /// <summary>
        /// 刷新
        /// </summary>
        public ICommand CommandRefreshYz
        {
            get => (ICommand)this.GetValue();
            set => this.SetValue(value);
        }

        /// <summary>
        /// 医嘱打印
        /// </summary>
        public ICommand CommandPrintYz
        {
            get => (ICommand)this.GetValue();
            set => this.SetValue(value);
        }

        /// <summary>
        /// 医嘱执行
        /// </summary>
        public ICommand CommandExecuteYz
        {
            get => (ICommand)this.GetValue();
            set => this.SetValue(value);
        }

        /// <summary>
        /// 医嘱帐单打印
        /// </summary>
        public ICommand CommandBillPrint
        {
            get => (ICommand)this.GetValue();
            set => this.SetValue(value);
        }


        #region 常量

        /// <summary>
        /// This is a static readonly message, so every instance shares the same prompt text for
        /// handlers that find no row selected.
        /// </summary>
        private static readonly string NoSelectRowDataMsg = "请选择数据!";
        #endregion
    }
}
