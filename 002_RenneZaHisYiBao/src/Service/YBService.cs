/*
 * Builds and drives a medical-insurance service that wraps a plug-in found by insurance ID and
 * routes patient lookup, validation, registration and outpatient charging through that plug-in.
 * New asks the factory for the plug-in, sets up the shared YBContext, initializes the plug-in and
 * fills in user inputs. Instance methods then write their results into that context through
 * SetData, so the plug-in is told of each change. Static members build the insurance menus and run
 * the self-pay/insurance switch commands, and each command reports back through the caller's
 * callback. The static constructor loads the ID-to-name map in the background, so menus stay empty
 * until it is ready.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using RenneZa.His.YiBao.Model;
using RenneZa.His.YiBao.Interface;
using RenneZa.His.Common;
using RenneZa.His.Models.Db;
using RenneZa.Common.Command;
using RenneZa.Controls.ViewModel;
using System.Windows.Input;
using RenneZa.His.YiBao.Exceptions;
using RenneZa.Common.Fragments;
using RenneZa.His.YiBao.Fragments;
using System.Windows;
using RenneZa.Api.V2.His.Api;
using RenneZa.His.YiBao.Util;
using log4net;
using System.Collections.ObjectModel;
using RenneZa.His.YiBao.Api;
using RenneZa.Api.V2.Emr.Api;

namespace RenneZa.His.YiBao.Service
{
    /// <summary>
    /// 医保服务类
    /// </summary>
    public partial class YBService
    {
        /// <summary>
        /// Writes to the logger named "YbLog".
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger("YbLog");

        /// <summary>
        /// 医保ID  -- _his_yb_ty_djxx.id
        /// </summary>
        public int YBId { get; private set; }

        /// <summary>
        /// 医保接口对象
        /// </summary>
        public IYBInterface Interface { get; private set; }

        /// <summary>
        /// 医保上下文
        /// </summary>
        public YBContext Context { get; private set; }

        /// <summary>
        /// 医保类别显示名称: 医保ID ->显示名称
        /// </summary>
        public static Dictionary<int, string> YBTypeMap;

        /// <summary>
        /// 医保菜单命令
        /// </summary>
        private static ICommand YiBaoCommand { get; set; }

        /// <summary>
        /// 住院登记 医疗类别
        /// </summary>
        public static List<BaseDjlx> _RuYuanTypeList { get; set; }

        /// <summary>
        /// 是否有出院数据，双击住院操作菜单
        /// </summary>
        private bool IsChuYuan { get; set; }

        /// <summary>
        /// Private, so the only way to get an instance is through New, which also fills YBId,
        /// Interface and Context.
        /// </summary>
        private YBService()
        {
        }

        #region 实例方法
        /// <summary>
        /// 实例化医保服务类
        /// </summary>
        /// <param name="ybId">医保类型ID</param>
        /// <param name="initPlug">初始化医保插件</param>
        /// <returns></returns>
        public static YBService New(int ybId, bool initPlug = true)
        {
            // Passes a null context, so New makes a fresh YBContext for this service.
            return New(ybId, null, initPlug);
        }

        /// <summary>
        /// 实例化医保服务类
        /// </summary>
        /// <param name="ybId">医保ID -- _his_yb_ty_djxx.id</param>
        /// <param name="context">医保上下文</param>
        /// <param name="initPlug">初始化医保插件Init上下文对象</param>
        /// <returns></returns>
        public static YBService New(int ybId, YBContext context, bool initPlug = true)
        {
            // The factory gets the caller's context as given, which may be null; the service
            // itself switches to a new context further down when it is null.
            YBService ybService = new YBService();
            var iYBInterface = YBInterfaceFactory.Create(ybId, context);
            if (iYBInterface == null)
            {
                // Fails before any context is created or the plug-in is initialized.
                throw new ArgumentException($"未找到对应医保插件,请检查医疗类型YBTypeId=[{ybId}]设置是否正确;");
            }

            // Sets the hospital code before Init so the plug-in can read it during initialization.
            context = context ?? new YBContext();
            context.SetInput(InputProperty.ChosCode, Common.His.his.HospitalCode);           //配置院区

            //初始化医保插件
            if (initPlug && !iYBInterface.Init(context)) { throw new YBException(context.Exception.Message, context); }

            //固定输入参数
            ybService.YBId = ybId;
            // Stored only after Init succeeds or is skipped, so a failed Init leaves no half-built
            // service behind.
            ybService.Interface = iYBInterface;
            ybService.Context = context;
            // Links back from the context so code holding only the context can reach this service.
            ybService.Context.Service = ybService;

            // Set after the context is attached, because Input works on this service's context;
            // the calls chain because each Input call returns an object that also has Input.
            ybService.Input(InputProperty.UserId, Common.His.his.UserId).Input(InputProperty.UserName, Common.His.his.UserName);

            return ybService;
        }
        #endregion 实例方法

        #region 静态Static

        /// <summary>
        /// 静态实例化医保服务类
        /// </summary>
        /// <param name="ybId">医保类型ID</param>
        /// <returns></returns>
        public static IYBStaticInterface NewStatic(int ybId)
        {
            // The factory may return null, and the callers in this file check for that before
            // using the result.
            return YBInterfaceFactory.CreateStatic(ybId);
        }

        /// <summary>
        /// 创建医保UI上下文信息
        /// </summary>
        /// <param name="ids">医保ID集合</param>
        /// <returns></returns>
        public static YBContextPanel CreateYbContextPanel(List<int> ids, object data = null)
        {
            // Adds one panel per ID; an ID with no static plug-in, or whose plug-in builds no
            // panel, is skipped, so an empty list still returns an empty fragment.
            YBContextFgm ybContextFgm = new YBContextFgm();
            foreach (var id in ids)
            {
                IYBStaticInterface iYBStaticInterface = NewStatic(id);
                var panel = iYBStaticInterface?.BuildContextPanel(data);
                if (panel is not null)
                    ybContextFgm.AddPanel(panel);
            }

            return ybContextFgm;
        }

        #endregion 静态Static


        #region 状态处理
        /// <summary>
        /// 初始化静态数据
        /// </summary>
        static YBService()
        {
            // Every menu item this class builds shares this one command object and tells it what
            // to do through its CommandParameter.
            YiBaoCommand = new ActionCommand(InputCommand, 500, null);
            // The map loads in the background, so menus built before it finishes come back empty.
            Task.Run(() => SetYBTypeMapAsync());
        }
        #endregion 状态处理


        #region 医保菜单和命令

        /// <summary>
        /// 构造医保菜单
        /// </summary>
        /// <param name="ybId">医保类型ID</param>
        /// <param name="data">医保数据Data</param>
        /// <param name="callback">回调医保执行完成之后处理事件 Action callback(YBCallbackObject obj)</param>
        /// <param name="vm">医保业务数据集合</param>
        /// <returns>无数据返回new List() 不为null</returns>
        public static List<WDMenuItemViewModel> CreateMenu(int ybId, object data, Action<YBCallbackObject> callback, YBContextVM vm)
        {
            // Returns an empty list, not null, while the type map is still loading or failed to
            // load.
            if (YBTypeMap == null)
            {
                return new List<WDMenuItemViewModel>();
            }


            List<WDMenuItemViewModel> items = new List<WDMenuItemViewModel>();
            // Self-pay patients get the convert-to-insurance menu; a patient registered under a
            // known insurance ID gets that insurance's enabled commands instead.
            var queryId = ybId;

            // 自费转医保  常规菜单
            if (YBCommUtil.IsZiFei(queryId))
            {
                // One parent per known insurance type, each with a single 自费转医保 child carrying
                // that type's key. With 3 map entries this gives 3 parents, and the separator
                // below makes 4 items.
                var keys = YBTypeMap.Keys;
                foreach (var key in keys)
                {
                    items.Add(new WDMenuItemViewModel
                    {
                        Header = YBTypeMap[key],
                        Children = new ObservableCollection<WDMenuItemViewModel>
                        {
                            new WDMenuItemViewModel {
                                Header = YBCommand.自费转医保.ToString(),
                                Command = YiBaoCommand,
                                CommandParameter=new YBCommandParameter {
                                    YBId = key,
                                    Data = data,
                                    Option = YBCommand.自费转医保,
                                    Callback = callback,
                                    YbContextVM=vm,
                                }
                            }
                        }
                    }
                    );
                }
            }
            else if (YBTypeMap.ContainsKey(ybId))//医保登记后，静态动态菜单
            {
                // Only the static interface is needed here, so building the menu does not
                // initialize a plug-in.
                IYBStaticInterface iYBStaticInterface = NewStatic(queryId);

                if (iYBStaticInterface != null)
                {
                    WDMenuItemViewModel parent = new WDMenuItemViewModel();
                    parent.Header = YBTypeMap[ybId];

                    // Walks every YBCommand name and keeps each command the plug-in enables for
                    // this data; 自费转医保 is skipped because it belongs only to the self-pay branch.
                    var keys = System.Enum.GetNames(typeof(YBCommand));

                    foreach (var key in keys)
                    {
                        YBCommand cmd = (YBCommand)Enum.Parse(typeof(YBCommand), key);

                        if (cmd == YBCommand.自费转医保) { continue; }
                        var flag = iYBStaticInterface.StaticCheckCommandEnable(cmd, data);
                        if (flag)
                        {
                            parent.Children.Add(new WDMenuItemViewModel
                            {
                                Header = cmd.ToString(),
                                Command = YiBaoCommand,
                                CommandParameter = new YBCommandParameter
                                {
                                    YBId = ybId,
                                    Data = data,
                                    Option = cmd,
                                    Callback = callback,
                                    YbContextVM = vm,
                                }
                            });
                        }
                    }

                    // A parent with no enabled commands is left out, so this branch adds either
                    // one item or none.
                    if (parent.Children.Count > 0)
                    {
                        items.Add(parent);
                    }
                }
            }

            if (items.Count > 0)
            {
                // The trailing separator is added only when there are menu items, keeping the host
                // menu free of a lone divider.
                items.Add(new WDMenuItemViewModel { IsSeparator = true });
            }

            return items;
        }

        /// <summary>
        /// 医保转自费
        /// 获取住院患者信息，医保登记后的医疗类型下，才能转自费，出院登记解算没撤销不能转自费
        /// </summary>
        /// <param name="parameter">医保命令参数</param>
        private static void YiBaoEnforceToZiFei(YBCommandParameter parameter)
        {
            // Any other data type does nothing, and then the callback is not invoked.
            if (parameter.Data is YBZhuYuanPatient ybZhuYuanPatient)
            {
                // Leaving here, or when the user declines below, returns without calling the
                // callback.
                if (!Common.His.IsWeiHuOrg)
                {
                    Common.WdWinUtils.Alert("非维护机构，用于维护处理!", "提示");
                    return;
                }

                var result = Common.WdWinUtils.AskYesNo("是否将该患者设置为自费状态?", "此操作仅用于HIS数据-修复,提示"); //结算
                if (result != MessageBoxResult.Yes) { return; }

                //维护数据参数
                Dictionary<string, object> dic = new Dictionary<string, object>
                {
                    ["ZhuYuanHao"] = ybZhuYuanPatient.ZhuYuanNo,         //住院号               ZhuYuanNo
                    ["YiBaoId"] = ybZhuYuanPatient.YiBaoId,              //医保类型ID值             
                    ["HISPatientCostType"] = ybZhuYuanPatient.PatientCostType,      //HIS PatientCostType 住院  
                    ["ChosCode"] = Common.His.his.HospitalCode,//机构号
                    ["yb_patient_id"] = ybZhuYuanPatient.YiBaoPatientId  //医疗保险登录账号
                };

                //回调上下文设置
                var obj = new YBCallbackObject { Source = parameter };

                // From here on the callback is always invoked in finally, whether the API call
                // succeeds or fails.
                try
                {
                    if (!ybZhuYuanPatient.IsJieSuaned)  //打开维护机构，启用维护数据修改医保类别： 未出院 且未办 结  
                    {
                        HisYiBaoApi.EnforceToZiFei(Common.His.his.HospitalCode, ybZhuYuanPatient.ZhuYuanNo);
                    }
                    else //维护数据修改医保类别： 出院状态
                    {
                        HisYiBaoApi.EnforceToZiFei(Common.His.his.HospitalCode, ybZhuYuanPatient.ZhuYuanNo);
                    }
                }
                catch (Exception ex)
                {
                    // Besides setting IsOk, the error is shown to the user and wrapped in a
                    // YBException whose context carries the original exception.
                    Common.WdWinUtils.Alert("医保转自费维护数据失败，"+ ex.Message, "提示");
                    obj.IsOk = false;
                    obj.Exception = new YBException(ex.Message, new YBContext { Exception = ex });
                }
                finally
                {
                    parameter.Callback?.Invoke(obj);
                }
            }
        }

        /// <summary>
        /// 自费变医保,只有住院身份的病人可以变医保
        /// </summary>
        private static void ZiFeiToYiBao(YBCommandParameter parameter)
        {
            // One callback object serves every exit path; the finally block hands it to the caller
            // whether the switch succeeds, fails or is cancelled.
            var obj = new YBCallbackObject { Source = parameter };
            YBService ybService = null;

            try
            {
                var ybZhuYuanPatient = parameter.Data as YBZhuYuanPatient;
                if (ybZhuYuanPatient != null)
                {
                    // Name and ID number are checked first because GetPatient below matches on
                    // both.
                    if (string.IsNullOrEmpty(ybZhuYuanPatient.PatientName))
                    {
                        throw new YBException("患者姓名为空", new YBContext());
                    }

                    if (string.IsNullOrEmpty(ybZhuYuanPatient.IDNumber))
                    {
                        throw new YBException("患者身份证号为空", new YBContext());
                    }

                    //初始化诊断信息, 患者ID,诊断
                    if (string.IsNullOrEmpty(ybZhuYuanPatient.RuYuanZhenDuanList))
                    {
                        // Fills the admission diagnoses only when none are present: PatientId is
                        // parsed as a long (a non-numeric ID throws and lands in the general
                        // catch), records with DataType 1 are kept, and the list is stored as
                        // JSON.
                        var diags = PatientDiagnosisRecApi.ListSync(long.Parse(ybZhuYuanPatient.PatientId), true).Where(item => item.DataType == 1);
                        ybZhuYuanPatient.RuYuanZhenDuanList = JsonConvert.SerializeObject(diags);
                    }

                    // The service is created before the dialog so that a cancel can report its
                    // context.
                    ybService = New(parameter.YBId, parameter.YbContextVM?.NewContext());
                    var fgm = new ZiFeiToYiBaoFgm();
                    // Offers only medical-type entries whose remark equals the given text or whose
                    // convid is "1".
                    fgm.Model.RuYuanTypeList = _RuYuanTypeList.FindAll(p => { return p.member == BaseDjlxDefine.YiLiaoLeiXing && (p.remark == "1060015-医疗保险" || p.convid == "1"); });
                    fgm.Model.PatientName = ybZhuYuanPatient.PatientName;
                    fgm.Model.ZhuYuanNo = ybZhuYuanPatient.ZhuYuanNo;
                    fgm.Model.ZyCode = ybZhuYuanPatient.ZyCode;
                    fgm.Model.PatientIDNo = ybZhuYuanPatient.IDNumber;
                    var win = new FragmentDialogWindow(fgm);
                    if (win.ShowDialog() == true)
                    {
                        // Order matters: GetPatient stores the matched insurance patient in the
                        // context, Validate then loads input parameters, and only after that is
                        // registration run with the medical type chosen in the dialog.
                        ybService.Input(InputProperty.IsShowInfo, true).GetPatient(ybZhuYuanPatient.PatientName, ybZhuYuanPatient.IDNumber);
                        ybService.Validate(YBValidateType.ZhuYuanPatientInfo, ybZhuYuanPatient);
                        ybService.Input(InputProperty.YiLiaoType, fgm.Model.RuYuanType).ZhuYuanDengJi(ybZhuYuanPatient);
                    }
                    else
                    {
                        // IsCancel lets the callback tell a user cancel apart from a real failure.
                        throw new YBException("========UI取消执行========", ybService.Context) { IsCancel = true };
                    }
                }
                else
                {
                    // Reached when Data is null or not a YBZhuYuanPatient.
                    throw new YBException("传入的患者信息错误", new YBContext());
                }
            }
            catch (YBException ex)
            {
                obj.IsOk = false;
                obj.Exception = ex;
            }
            catch (Exception ex)
            {
                obj.IsOk = false;
                // The exception is stored on the service context when one exists; otherwise a new
                // context carries it.
                if (ybService != null)
                {
                    ybService.Context.Exception = ex;
                }
                obj.Exception = new YBException(ex.Message, ybService?.Context ?? new YBContext { Exception = ex });
            }
            finally
            {
                parameter.Callback?.Invoke(obj);
            }
        }

        #endregion 医保菜单和命令


        #region 医保操作
        /// <summary>
        /// 获取病人信息
        /// </summary>
        /// <param name="patientName">病人姓名</param>
        /// <param name="patientIDNo">病人身份证号</param>
        /// <returns>病人信息</returns>
        public YBPatient GetPatient(string patientName = null, string patientIDNo = null)
        {
            try
            {
                // An empty or null list from the plug-in is turned into a YBException straight
                // away.
                var ybPatients = Interface.GetPatients();
                if (ybPatients == null || ybPatients.Count == 0)
                {
                    throw new YBException("未检测到医保患者", Context);
                }

                //患者数据
                this.SetData(YBDataProperty.Patients, ybPatients);

                YBPatient ybPatient = null;

                //患者符合条件处理
                if (!string.IsNullOrEmpty(patientIDNo) && !string.IsNullOrEmpty(patientName))
                {
                    // Name and ID must both be given for this check; a patient that does not match
                    // both is treated as not found.
                    ybPatient = ybPatients.Find(p => p.IDNo == patientIDNo && p.Name == patientName);
                    if (ybPatient == null)
                    {
                        throw new YBException($"未检测到医保患者,请检查医保端是否存在:姓名[{patientName}],身份证号[{patientIDNo}]", Context);
                    }
                }

                //该患者信息UI选择
                if (ybPatients.Count > 1)
                {
                    var fgm = new YBPatientListFgm();

                    fgm.Model.DataList = ybPatients;

                    var dialog = new FragmentDialogWindow(fgm);
                    if (dialog.ShowDialog() == true)
                    {
                        ybPatient = fgm.Model.SelectedDataItem;
                    }
                    else
                    {
                        // Closing the dialog without confirming is reported as a cancel, not as a
                        // failure.
                        throw new YBException("========UI取消执行========", Context) { IsCancel = true };
                    }
                }
                else
                {
                    ybPatient = ybPatients[0];
                }

                this.SetData(YBDataProperty.Patient, ybPatient);

                // IsShowInfo is only read here; only a stored true shows the info dialog.
                if (object.Equals(this.Input(InputProperty.IsShowInfo), true))
                {
                    // Shows the properties of the group whose Id equals the patient's Id,
                    // formatted by the plug-in.
                    var groupProperties = ybPatient.Groups.Find(g => g.Id == ybPatient.Id).Properties;
                    var showProperties = this.Interface.BuildShowProperties(groupProperties, false);
                    var fgm = new YBInfoShowFgm();
                    fgm.Model.ShowProperties = showProperties;
                    var dialog = new FragmentDialogWindow(fgm);
                    dialog.ShowDialog();
                }

                return ybPatient;
            }
            catch (YBException)
            {
                // YBExceptions pass through unchanged; any other exception is wrapped with this
                // service's context, so callers only need to catch YBException.
                throw;
            }
            catch (Exception e)
            {
                throw new YBException(e.Message, Context);
            }
        }

        /// <summary>
        /// 获取病人信息(通过医保卡)
        /// </summary>
        /// <returns>病人信息</returns>
        public List<YBPatient> GetPatientByEc()
        {
            try
            {
                // Passes the plug-in result through without storing it in the context.
                return this.Interface.GetPatientByEc();
            }
            catch (YBException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw new YBException(e.Message, Context);
            }
        }

        /// <summary>
        /// 设置上下文数据
        /// </summary>
        /// <param name="key">上下数据Key</param>
        /// <param name="data">数据</param>
        private void SetData(YBDataProperty key, Object data)
        {
            // The context is updated first so the plug-in hook sees the new value if it reads the
            // context.
            Context.SetData(key, data);
            this.Interface.OnSetContextData(key, data);
        }

        /// <summary>
        /// 验证数据
        /// </summary>
        /// <param name="type">验证类型</param>
        /// <param name="patient">病人信息</param>
        /// <returns>验证是否成功</returns>
        public bool Validate(YBValidateType type, YBZhuYuanPatient patient)
        {
            // A plug-in rejection throws; the method returns true or throws, never false.
            bool flag = this.Interface.Validate(type, patient);
            if (!flag)
            {
                throw new YBException("医保数据校验失败", Context);
            }

            // Loads this insurance type's input-parameter settings and groups them by GroupId
            // before handing them to the plug-in.
            var configList0 = YbCoreApi.ListYBInputConfigSync(this.YBId, (int)YBStaticData.ConfTypeCode.输入配置参数);

            var map = new Dictionary<String, YBInputPropertyConfGroup>();

            if (configList0 is not null)
                configList0.ForEach(item =>
                {
                    // One group per GroupId, holding its fields in row order.
                    if (!map.TryGetValue(item.GroupId ?? "", out YBInputPropertyConfGroup group))
                    {
                        // A null GroupId or GroupName becomes an empty string, so rows without a
                        // group share one group whose Id is "".
                        group = new YBInputPropertyConfGroup
                        {
                            Id = item.GroupId ?? "",
                            Name = item.GroupName ?? ""
                        };
                        map[group.Id] = group;
                    }

                    // Nullable settings fall back to 0 or false, and a Show value of exactly 1
                    // makes the field visible.
                    group.Properties.Add(new YBInputPropertyConf
                    {
                        Code = item.Code,
                        Name = item.Name,
                        Value = (item.Code == "Password") ? "auto" : item.DefaltValue, //操作员密码不要自动填充
                        GroupId = item.GroupId,
                        GroupName = item.GroupName,
                        IsShow = item.Show == 1,
                        DefaultValue = item.DefaltValue,
                        ShowName = item.ShowName,
                        DataType = item.DataType,
                        Order = item.OrdId ?? 0,
                        IsRequired = item.IsRequired ?? false,
                        JiuZhenType = item.Mzorzy ?? 0,
                        MinValue = item.MinValue ?? 0,
                        MaxValue = item.MaxValue ?? 0,
                        Config = item.ConfigValue
                    });
                });
            // Whatever the plug-in builds from these groups is stored as YBInputParameters in the
            // context.
            var configList = new List<YBInputPropertyConfGroup>(map.Values);
            List<YBInputPropertyGroup> propertyGroups = this.Interface.InputParameters(configList);
            this.SetData(YBDataProperty.YBInputParameters, propertyGroups);
            return true;
        }

        /// <summary>
        /// 检查是否有门诊预结算业务处理
        /// </summary>
        /// <returns>获取是否有门诊预结算业务处理</returns>
        public bool MenZhenIsHaveYuJieSuan()
        {
            // Passes the plug-in's answer through unchanged.
            return this.Interface.MenZhenIsHaveYuJieSuan();
        }

        /// <summary>
        /// 门诊登记
        /// </summary>
        /// <param name="patient">门诊病人信息</param>
        /// <returns>门诊结算信息</returns>
        public YBMenZhenJieSuan MenZhenDengJi(YBMenZhenPatient patient)
        {
            if (patient == null)
            {
                throw new YBException("医保门诊收费,传入患者信息为空,请检查参考", Context);
            }

            try
            {
                // Allows at most three plug-in calls. The first failure asks to retry with 2 left;
                // choosing Yes loops, and the while drops the count to 1. A second failure asks
                // with 1 left, and Yes drops it to 0. A third failure throws without asking, and
                // answering No at any prompt throws at once.
                int retryCount = 2;
                YBMenZhenJieSuan jeisuan = null;
                do
                {
                    try
                    {
                        jeisuan = this.Interface.MenZhenDengJi(patient);
                        break;

                    }
                    catch (Exception ex)
                    {
                        // Before throwing, the failure is stored on the context so callers can
                        // read it there.
                        if ((retryCount > 0 && Common.WdWinUtils.AskYesNo($"医保门诊收费失败,建议点击[是], 尝试重新[{ retryCount }]次? 或者点击点击[否] 终止收费。\r\n失败原因:{  ex.Message }", "提示") != MessageBoxResult.Yes) || retryCount == 0)
                        {
                            Context.Exception = ex;
                            throw new YBException($"医保门诊收费操作失败，{ex.Message}", Context);
                        }
                    }
                } while (retryCount-- > 0);
                // On success the break skips the loop test, so no more calls are made.
                return jeisuan;
            }
            catch (YBException e)
            {
                throw e;
            }
            catch (Exception e)
            {
                throw new YBException(e.Message, Context);
            }
        }
        #endregion 医保操作
    }
}
