using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using RenneZa.Common;
using RenneZa.His.Common;
using RenneZa.His.Models.Model;
using RenneZa.Controls.ViewModel;
using RenneZa.His.Common.HisCache;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.ThirdParty.Interface.JWSys;
namespace RenneZa.His.ZhuYuan.Fragments
{
    /// <summary>
    /// 住院病人费用
    /// </summary>
    public partial class ZhuYuanCostMgrFragmentVM : ModalViewModel
    {
        public async void InitData()
        {
            try
            {
                WaitMessage = "系统缓存正在初始化...";
                // The menus and filter lists below read the local cache, so they are only built
                // after it has loaded.
                await HisLocalCacheUtil.WaitCacheLoaded();

                _PatientCostMenu = new List<WDMenuItemViewModel>
                {
                    new WDMenuItemViewModel
                    {
                        Header="单病种管理",
                        Children = {
                            new WDMenuItemViewModel
                            {
                                Header="检验",
                                Command = OperateCommand,
                                CommandParameter = "inspect"
                            },
                            new WDMenuItemViewModel
                            {
                                Header="检查",
                                Command = OperateCommand,
                                CommandParameter = "jianchatotal"
                            },
                            new WDMenuItemViewModel
                            {
                                Header="手术",
                                Command = OperateCommand,
                                CommandParameter = "shoushutotal"
                            }
                        }
                    },
                    new WDMenuItemViewModel
                    {
                        Header="病案首页",
                        Children = {
                            new WDMenuItemViewModel
                            {
                                Header="检查",
                                Command = OperateCommand,
                                CommandParameter = "chakantotal"
                            },
                            new WDMenuItemViewModel
                            {
                                Header="手术",
                                Command = OperateCommand,
                                CommandParameter = "shoushutotal"
                            }
                        }
                    },
                    new WDMenuItemViewModel
                    {
                        Header="医保相关",
                        Children = {
                            new WDMenuItemViewModel
                            {
                                Header="检查",
                                Command = OperateCommand,
                                CommandParameter = "chakantotal"
                            },
                            new WDMenuItemViewModel
                            {
                                Header="手术",
                                Command = OperateCommand,
                                CommandParameter = "shoushutotal"
                            }
                        }
                    },
                    new WDMenuItemViewModel
                    {
                        Header="医议医嘱",
                        Children = {
                            new WDMenuItemViewModel
                            {
                                Header="检查",
                                Command = OperateCommand,
                                CommandParameter = "chakantotal"
                            },
                            new WDMenuItemViewModel
                            {
                                Header="手术",
                                Command = OperateCommand,
                                CommandParameter = "shoushutotal"
                            }
                        }
                    },
                    new WDMenuItemViewModel
                    {
                        Header="医学影像",
                        Children = {
                            new WDMenuItemViewModel
                            {
                                Header="检查",
                                Command = OperateCommand,
                                CommandParameter = "chakantotal"
                            },
                            new WDMenuItemViewModel
                            {
                                Header="手术",
                                Command = OperateCommand,
                                CommandParameter = "shoushutotal"
                            }
                        }
                    }
                };
                string canYu = HisModule.HisParam(ModuleId, HisSysParam.SYS_PA_100362, "2", false); //经委报表参与人
                IsShowJWReport = false;
                // Only the first ';'-separated segment of the parameter is checked, and only "0"
                // turns the report on. The plug-in is initialised before its menu entry is added,
                // so the command never runs against an uninitialised plug-in.
                if (!string.IsNullOrWhiteSpace(canYu) && canYu.Split(';')[0].Equals("0"))
                {
                    JWSysPlug.Init();
                    IsShowJWReport = true;
                    _PatientCostMenu.Add(new WDMenuItemViewModel
                    {
                        Header = "经委报表",
                        Command = JWReportCommand
                    });
                }
                // These are added after the optional report entry, so the separator, "全选" and "清空"
                // always stay at the end of the menu.
                _PatientCostMenu.Add(new WDMenuItemViewModel { IsSeparator = true });
                _PatientCostMenu.Add(new WDMenuItemViewModel
                {
                    Header = "全选",
                    Command = SelectAllCommand
                });
                _PatientCostMenu.Add(new WDMenuItemViewModel
                {
                    Header = "清空",
                    Command = CleanCommand
                });

                PatientCostMenu = _PatientCostMenu;

                ZhenLiaoParams = RenneZa.His.Common.His.his.HospitalCode + "|";

                var patientCostType = HisLocalCacheUtil.HospitalYiBaoDatas();
                dynamic allConst = new ExpandoObject();
                allConst.Id = -1;
                allConst.Name = "全部";
                // The "全部" entry with Id -1 goes first, so it heads the list and matches the
                // default below. ToDictionary throws if the cache already holds Id -1 or a
                // duplicate Id, which lands in the catch and aborts the rest of initialisation.
                patientCostType.Insert(0, allConst);
                PatientCostTypeList = patientCostType.ToDictionary(c => (int)c.Id, c => (string)c.Name);
                PatientCostType = -1; //默认显示全部


                var deptDatas = HisLocalCacheUtil.DeptDatasByAttr("医技科");
                // ToDictionary throws on a duplicate department code.
                KeShiMap = deptDatas.ToDictionary(c => (string)c.Code, c => (string)c.Name);


                Domain.PatientCostTypeMapInit();
                Domain.SexMapInit();
                await Domain.KeShiMapInit();
                await Domain.UserMapInit();
                Domain.DoctorNurseMapInit();
                Domain.RuYuanStatusMapInit();
                Domain.ChuYuanStatusMapInit();
                await Domain.DoctorMapInit();
                await Domain.PayTypeMapInit();

                // The keys are copied first, so SetItem gets its own list. Invoke blocks until
                // SetItem has finished on the UI thread.
                var ids = new List<int>(PatientCostTypeList.Keys);
                Application.Current.Dispatcher.Invoke(() => { SetItem(ids); });

                //医师通
                IsShowYiShiTong = "0".Equals(HisModule.HisParam(ModuleId, HisSysParam.SYS_PA_100204, "2", false));
                //医保支付方式
                PayTypeMap = new Dictionary<string, string>() { { "", "全部" } };
                foreach (var kv in Domain.PayTypeMap)
                {
                    // The "全部" entry keyed "" is written first, so a source key that stringifies
                    // to "" overwrites it. A null value stays null rather than becoming text.
                    PayTypeMap[kv.Key.ToString()] = kv.Value?.ToString();
                }
                PayType = "";
                //险种类型
                InsuTypeMap = new Dictionary<string, string>() {
                    {"","全部"},
                    {"ti1","城镇职工基本医疗保险"},
                    {"ti2","城镇居民基本医疗保险"},
                    {"ti3","新型农村合作医疗"},
                    {"ti4","职工生育保险"},
                    {"ty1","商业/商保"},
                };
                InsuType = "";
                //地区类型
                AreaTypeMap = new Dictionary<string, string>() {
                { "","全部"},
                { "2","省内异地"},
                { "0","市内"},
                { "6","跨省异地"},
                { "7","其他(不包括跨省非目录)"}
                };
                AreaType = "";

                JieSuanAudit2ndEnable = "0".Equals(HisModule.HisParam(ModuleId, HisSysParam.SYS_PA_100312, "2", false));
                // Second-level settlement audit needs both the parameter set to "0" and the user
                // right. Without the right, it is enabled but not usable.
                CanJieSuanAudit2ndEnable = JieSuanAudit2ndEnable && RenneZa.His.Common.His.HaveRight(HisSysRight.SYS_Right_5000000022);
            }
            catch (Exception ex)
            {
                ShowErrorMsg("界面初始化失败!" + ex.Message, IconType.Error);
            }
            finally
            {
                // This runs on success and on failure, so the wait overlay is always dismissed.
                WaitMessage = null;
            }
        }

#if false // another version's per-patient preview, called by nothing (CostDomain.CurrentTitle/Costs, PatientCostModel.FeeChaYi/FeeTotalY/FeeTotalN/IsReQuery/Taxis/PreviewLoading/PatientCostPreview, ZhuYuanCostPlugController, MessageDisplay)
        /// <summary>
        /// 分类查询
        /// </summary>
        public async void Preview(PatientCostModel cost, bool preview)
        {
            WaitMessage = "查询中,请稍后!";
            try
            {
                // Without a current record, placeholders are shown and the cost is never added to
                // Costs or previewed.
                if (Domain.CurrentTitle == null)
                {
                    cost.FeeChaYi = "-";
                    cost.FeeTotalY = "-";
                    cost.FeeTotalN = "-";
                    MessageDisplay.ShowMessage($"病人[{Model.PatientName}]病历不存在,可选相关操作：操作补录/删除入院登记。", this);
                    return;
                }
                // Costs is changed on the UI thread, before the background work starts.
                Application.Current.Dispatcher.Invoke(() => { Domain.Costs.Add(cost); });

                await Task.Factory.StartNew(() =>
                {
                    if (cost != null)
                    {
                        cost.IsReQuery = false;
                        // A value of -1 means "all" and skips this filter. Any positive value that
                        // differs from the cost's own type, or that equals 4, marks the cost as
                        // not handled and skips the preview.
                        if (PatientCostType > 0)
                        {
                            if (PatientCostType != cost.PatientCostType || PatientCostType == 4)
                            {
                                cost.Taxis = $"{Name}尚未完成相关操作(非当前分类)!";
                                return;
                            }
                        }
                        // The last patient is recorded only while a preview for this view model
                        // exists.
                        if (ZhuYuanCostPlugController.Instance.ExistPreview(this))
                        {
                            ZhuYuanCostPlugController.Instance.LastIdNo = cost.IdNo;
                            ZhuYuanCostPlugController.Instance.LastVisitId = cost.VisitId;
                        }
                        cost.ZhuYuanCostMgrFragmentVM = this;
                        // A preview failure is stored on the cost itself. It stops that cost's
                        // loading state instead of surfacing through the outer await.
                        try
                        {
                            cost.PatientCostPreview(this, Domain.CurrentTitle.StartDate, Domain.CurrentTitle.EndDate, preview);
                        }
                        catch (Exception ex)
                        {
                            cost.PreviewLoading = false;
                            cost.Taxis = ex.Message;
                        }
                    }
                });
            }
            finally
            {
                // This clears only after the background task has finished, or after the early
                // return.
                WaitMessage = null;
            }
        }
#endif
    }
}
