/*
 * Prepares the application-form screen by loading reference data, wiring child view models
 * together and applying system parameters to shared static settings. InitBasisData is async void,
 * so callers cannot await it; it catches its own errors and shows them in an alert. Loading runs
 * in order: sex and group lists, equipment groups, callback and command bindings, then parameter
 * reads. After that it polls every second until the child models report they are initialized, and
 * then picks the default equipment. Only when the trace parameter is valid does it build the extra
 * department and sample lookup maps.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Dynamic;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Renneza.Service.Client;
using RenneZa.Common.Command;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.His.Common;
using RenneZa.His.Common.HisCache;
using RenneZa.Lis.Agreement;
using RenneZa.Lis.Models;
using RenneZa.Lis.Models.Db;
using RenneZa.Lis.Utils;
using RenneZa.Lis.Valid;

namespace RenneZa.Lis.Business.ViewModel
{
    /// <summary>
    /// 申请单
    /// </summary>
    partial class ApplyModel : ListViewModel<ExpandoObject>
    {

        /// <summary>
        /// 初始化申请基础数据
        /// </summary>
        /// <param name="fragment"></param>
        public async void InitBasisData(Fragment fragment)
        {
            // Any exception in this block skips every step after it, including later bindings, the
            // waits and the default equipment.
            try
            {
                // Shown before the first await and hidden in finally, so the indicator closes
                // whether setup finishes or fails.
                Loading?.Show();
                IsAddApply = false;
                Fragment = fragment;
                //初始化性别
                var sexDatas = await LisApiUtils.SexDatas();
                // Keys and values are boxed to object; a null result leaves SexDatas null, and a
                // duplicate key throws and ends in the alert.
                SexDatas = sexDatas?.ToDictionary(d => (object)d.Key, d => (object)d.Value);

                //选中患者
                ResponseEntityV2 res = await LisApiUtils.GroupDatas(StateType.Use, "", 200);
                //初始化数据 
                HospitalApplyGroups = new ObservableCollection<TestGroup>(res.List<TestGroup>("list")); //医院套餐 含有设备属性
                //初始化设备组
                res = await LisApiUtils.EquipmentGroupDatas();
                // A state below 1 is treated as failure, so the callback and command bindings
                // below are never made.
                if (res.One<int>("state") < 1)
                {
                    throw new Exception("查询设备组失败");
                }

                HospitalEquipGroups = res.List<DbEquipTestGroup>("list");

                // The same list instance is given to ApplyBillModel, so both models see items
                // added to it; assigning a new list on one side would break that sharing.
                HospitalGroupDatas = new List<object>();
                //传给套餐组件
                ApplyBillModel.HospitalGroupDatas = HospitalGroupDatas;
                InitSearchBoxApplyGroupDatas();
                // These bindings are made only after the group and equipment data loads succeed,
                // so child models raise no callbacks into this model before then.
                ApplyBillModel.GroupAddedAction = GroupAddedYbIdAction;   //绑定单号添加套餐到列表
                ApplyGroupModel.GroupAddedAction = GroupAddedAction;      //绑定普通列表添加套餐
                ApplyBillModel.GroupDeleteAction = DeleteGroupAction;     //删除套餐
                ApplyBillModel.EquipmentSelectedAction = EquipmentSelectedAction; //选择设备

                // PatientModel is linked to ApplyBillModel, so the patient it tracks is the one
                // shown on the application form.
                PatientModel.OnPatientRowChangedAction = OnPatientChangedAsync;        //绑定列表选中行改变方法
                PatientModel.BillModel = ApplyBillModel;                               //当前病人即申请单表单上的病人
                PatientModel.OnEquipSelectedChangedAction = OnEquipSelectedChanged;    //医院设备变更

                ApplyProjectModel.OnTordaVioatasChangeAction = ProjectChangeAction;   //项目列表变化 刷新价格
                ApplyProjectModel.OnGroupAddOrDelAction = GroupAddOrDel;               //套餐 移除
                NeedApplyModel.OnRowAddApplyAction = AddApplyActionTask;               //要申请-添加申请
                NeedApplyModel.OnRowReAddApplyAction = ReAddApplyAction;               //要申请-重新申请

                // Every command is created here, so if an earlier step fails, the commands stay
                // unset and their buttons do nothing.
                CommandNewApply = new ActionCommand(NewApply, 500);                          //新建
                CommandQrCodeRegister = new ActionCommand(QrCodeRegisterApply, 500);       //发二维码
                CommandScanCode = new ActionCommand(BatchScanCode, 500);                   //扫条码
                CommandCancleApply = new ActionCommand(CancleApply, 500);                    //取消
                CommandSaveApply = new ActionCommand(SaveApply, 500);                        //保存
                CommandDeleteApply = new ActionCommand(DeleteApply, 500);                    //删除
                CommandDayApplyDatas = new ActionCommand(LoadDayApplyDatas, 500);            //加载当日申请
                CommandChangeApplyState = new ActionCommand(ChangeApplyStateCommand, 500); //改变申请单状态
                CommandPrintApplyNo = new ActionCommand(PrintApplyNo, 500); //打印申请单号
                CommandPrintReport = new ActionCommand(PrintReport, 500); //打印报告
                CommandAuthPrint = new ActionCommand(AuthAndPrint, 500); //检验单鉴权打印报告
                CommandJqJyHr = new ActionCommand(OnCommandJqJyHr, 500);
                CommandOneKeyMatch = new ActionCommand(OneKeyMatch, 500);

                string reqfileUrl = "";
                //系统参数设置
                List<DictSysParam> dicts =
                    await LisApiUtils.HospitalParamDatas(RenneZa.His.Common.His.his.HospitalCode); //查询本院所有系统参数字典表数据
                SysParams = dicts;
                // Equals on the literal returns false when the parameter or its value is missing,
                // so both date-editing flags default to off.
                PatientModel.IsCanUpdateDate =
                    "是".Equals(dicts?.FirstOrDefault(d => d.Code.Equals("IsCanUpdateDate"))?.Value); //是否可以修改初始化时间？
                PatientModel.IsCanUpdateCyDate =
                    "是".Equals(dicts?.FirstOrDefault(d => d.Code.Equals("IsCanUpdateCyDate"))?.Value); //是否可以修改采样时间

                // A missing CRMRequestUrl resets it to an empty string, while the three CRM
                // settings below keep their previous values when the parameter is blank.
                LisConstant.CRMRequestUrl = dicts?.FirstOrDefault(d => d.Code.Equals("CRMRequestUrl"))?.Value ?? "";
                string patientInfo = dicts?.FirstOrDefault(d => d.Code.Equals("CRM_PATIENT_INFO"))?.Value ?? "";
                if (!string.IsNullOrWhiteSpace(patientInfo))
                    LisConstant.CRM_PATIENT_INFO = patientInfo;
                string crmReceived = dicts?.FirstOrDefault(d => d.Code.Equals("CRM_INFO_RECEIVED"))?.Value ?? "";
                if (!string.IsNullOrWhiteSpace(crmReceived))
                    LisConstant.CRM_INFO_RECEIVED = crmReceived;
                string crmQueryAuth = dicts?.FirstOrDefault(d => d.Code.Equals("CRM_INFO_AUTH"))?.Value ?? "";
                if (!string.IsNullOrWhiteSpace(crmQueryAuth))
                    LisConstant.CRM_INFO_AUTH = crmQueryAuth;
                //文件链接
                if (!RenneZa.His.Common.His.IsWeiHuOrg)
                {
                    DictSysParam linkUrl = dicts?.FirstOrDefault(d => d.Code.Equals("FileRequestUrl")); //文件链接字典
                    if (linkUrl != null && linkUrl.Value != null)
                    {
                        // The value is trimmed, so surrounding spaces in the parameter never reach
                        // the file URL.
                        reqfileUrl = linkUrl.Value.Trim();
                    }
                }
                FileConstant.FILE_REQUEST_URL = reqfileUrl;

                IsYjHr = false; //当前是否启动信息回溯
                var qrcodePrint = dicts?.FirstOrDefault(d => "QrcodePrint".Equals(d.Code)); //条码是否需要打印？
                // A missing QrcodePrint parameter hides the one-key match option.
                IsShowOneKeyMatch = "是".Equals(qrcodePrint?.Value); //是否显示一键匹配设备

                #region 信息回溯

                DictSysParam yjhs = dicts?.FirstOrDefault(d => d.Code.Equals("InfoTrace_info")); //系统参数回溯
                if (yjhs != null && yjhs.Value != null)
                {
                    // The decrypted text must split into exactly six '|'-separated fields with "是"
                    // first; for example "是|a|b|c|d|e" sets the five access settings to a to e in
                    // order, and any other shape leaves tracing off.
                    string[] values = DeEncryption.DecodeDES(yjhs.Value, "CHANGEME").Split('|');
                    if ("是".Equals(values[0]) && values.Count() == 6)
                    {
                        IsYjHr = true; //是否启动回溯
                        LisConstant.ACCESS_NAME = values[1];
                        LisConstant.ACCESS_CODE = values[2];
                        LisConstant.ACCESS_AES_KEY = values[3];
                        LisConstant.ACCESS_AUTH = values[4];
                        LisConstant.ACCESS_URL = values[5];
                    }
                }

                #endregion

                #region 文件打印

                DictSysParam FileRequestPwd = dicts?.FirstOrDefault(d => d.Code.Equals("ResultPrintUrlPwd")); //文件密码
                // A missing password parameter stops initialization here, before the waits and the
                // default equipment step.
                if (FileRequestPwd == null || FileRequestPwd.Value == null)
                {
                    throw new Exception($"系统参数【{LisConstant.FILE_REQUEST_PWD}】，未配置,请与管理员联系！");
                }

                LisConstant.FILE_DOWNLOAD_PWD = FileRequestPwd.Value.Trim(); //加解密密码

                #endregion

                // No timeout applies: if any of the three flags is never set, this loop keeps
                // running and the loading indicator stays visible.
                while (false == ApplyBillModel.HaveInited || !ApplyGroupModel.HaveInited || !NeedApplyModel.IsInited
                ) //等待申请套餐初始化完成-- 使用变量 标记初始化完成状态
                {
                    await Task.Delay(1000);
                }

                // The loop ends as soon as PatientModel reports it is initialized or FirstEquipID
                // becomes non-blank, whichever comes first.
                while (false == PatientModel.HaveInited && string
                           .IsNullOrWhiteSpace(PatientModel
                               .FirstEquipID)
                ) //等待添加默认第一个设备组（初始化前 病人未添加），或者添加默认设备包
                {
                    await Task.Delay(1000);
                }

                // FirstEquipID can still be blank here when the wait ended because HaveInited
                // became true.
                PatientModel.HospitalEquipId = PatientModel.FirstEquipID;

                if (IsYjHr)
                {
                    // These maps are filled only while tracing is on; otherwise they keep whatever
                    // values they held before.
                    HosTestTypes =
                        await LisApiUtils.TestTypdDatas(StateType.Use,
                            false); //查询医院样本类型
                    List<object> departments =
                        HisLocalCacheUtil.LoadTableData(HisLocalCacheUtil.Department);
                    // Each department row is converted to JSON; its "Value" is the key for both
                    // maps, so a duplicate Value throws and the error ends in the alert.
                    DeptMap = departments?.ToDictionary(o => (object)o.ToJObject()["Value"]?.ToString(), o => (object)o.ToJObject()["Name"]?.ToString());
                    DeptPtMap = departments?.ToDictionary(o => (object)o.ToJObject()["Value"]?.ToString(), o => (object)o.ToJObject()["PtName"]?.ToString());
                    List<ExemplarInfo> datas = await LisApiUtils.BiaoBenTypdDatas(StateType.Use);
                    // Both sample maps are keyed by SchemaKey: one gives the name, the other gives
                    // the conversion value.
                    BiaoBenTypeMap = datas?.ToDictionary(ei => (object)ei.SchemaKey, ei => (object)ei.Name);
                    BiaoBenTranMap = datas?.ToDictionary(ei => (object)ei.SchemaKey, (ei) => (object)ei.SchemConvert);
                }

                reqfileUrl = null;
            }
            catch (Exception e)
            {
                // Errors from any step, including the equipment-group and password checks, are
                // shown under this title instead of crashing the screen.
                WdWinUtils.Alert(e.Message, "页面初始化错误提示");
            }
            finally
            {
                Loading?.Hide();
            }
        }

        /// <summary>
        /// Passes two empty strings to PatientModel.LoadPatintApplyDatas; because this method is
        /// async void, the command cannot await it and exceptions from that load are not caught
        /// here.
        /// </summary>
        public async void LoadDayApplyDatas(object obj)
        {
            await PatientModel.LoadPatintApplyDatas("", "");
        }

    }
}
