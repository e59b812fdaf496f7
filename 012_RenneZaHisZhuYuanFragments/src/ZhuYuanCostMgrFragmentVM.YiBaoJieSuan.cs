using System;
using System.CodeDom;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using Prism.Commands;
using RenneZa.Common;
using RenneZa.Common.Fragments;
using RenneZa.Controls.ViewModel;
using RenneZa.His.Common;
using RenneZa.His.Dip;
using RenneZa.His.Models.Db;
using RenneZa.His.Models.Model;
using RenneZa.His.YiBao;
using RenneZa.His.YiBao.Fragments;
using RenneZa.His.YiBao.Model;
using RenneZa.His.YiBao.Service;
using RenneZa.His.YiBao.Util;
using RenneZa.His.YiJi;
using RenneZa.His.ZhuYuan.Fragments.Fare;
using RenneZa.ThirdParty.Interface.YST;
using RenneZa.Lis.Udp;
using RenneZa.His.ZhuYuan.Fragments.Cost;
using RenneZa.Emr.Main;

namespace RenneZa.His.ZhuYuan.Fragments
{
    public partial class ZhuYuanCostMgrFragmentVM : ModalViewModel
    {
        void OnOperateCommand(object obj)
        {

            // Every action needs a selected patient; an unknown command string does nothing.
            if (Cost == null)
            {
                Messager.Warning(Error.MSG_SELECT_PATIENT);
                return;
            }

            switch (obj as string)
            {
                case "fp_jiesuan_print":
                    PatientCostManageJieSuanFaPiaoPrintClickExecuteIng(Cost, false);
                    break;
                case "fp_jiesuan_print_preview":
                    PatientCostManageJieSuanFaPiaoPrintClickExecuteIng(Cost, true);
                    break;
                case "fp_dayin":
                    // The "A" variants pass type "A"; the self-pay variants use the default "0".
                    PrintCostTypeFaPiao(Cost, false, "A");
                    break;
                case "fp_dayin_preview":
                    PrintCostTypeFaPiao(Cost, true, "A");
                    break;
                case "fp_dayin_zifei":
                    PrintCostTypeFaPiao(Cost, false, "0");
                    break;
                case "fp_dayin_zifei_preview":
                    PrintCostTypeFaPiao(Cost, true, "0");
                    break;
                case "FP_SUBMIT_ELECTRONIC":
                    Kapiao(Cost);
                    break;
                case "FP_KaiFa_ELECTRONIC":
                    invoicePrint(Cost, false);
                    break;
                case "FP_KaiFa_ELECTRONIC_Preview":
                    invoicePrint(Cost, true);
                    break;
                case "fp_jiao_na_tui_kuan":
                    ContextAuditClickExecuteIng(Cost, false);
                    break;
                case "fp_dayin_jiao_na_tui_kuan":
                    ContextAuditClickExecuteIng(Cost, true);
                    break;
            }
        }

#if false // another version's print and invoice handlers (Fragment.ProcessLongMessagerAsync, PrintJiaoNaOrTuiKuan/PrintYST/PrintJieSuan/PrintCostType, Models.v3, WdBizDb, FaPiaoService, YBComService, IMessager.Ok): OnOperateCommand calls the program's: .9's ContextAuditClickExecuteIng (deposit/refund slip) and PatientCostManageJieSuanFaPiaoPrintClickExecuteIng (settlement invoice), .7's invoicePrint (electronic invoice print), .13's Kapiao (electronic invoice issue), .5's PrintCostTypeFaPiao (cost-type invoice)
        async void JiaoNaOrTuiKuanPrint(PatientCostModel cost, bool preview)
        {
            string data = await Fragment.ProcessLongMessagerAsync(async () =>
            {
                return await Task.Run(() => PrintJiaoNaOrTuiKuan(Domain, cost, preview));
            }, "正在打印！");

            // "Error:" is 6 characters; only results with that prefix are reported, with the
            // prefix removed.
            if (!data.StartsWith("Error:")) return;
            data = data.Substring(6);
            Messager.Error("打印失败：" + data);
        }

        async void ElectronicInvoicePrint(PatientCostModel cost, bool isPreview)
        {
            string data = null;
            PrintFinishRequest request = null;
            RenneZa.His.Models.v3.DzFpDetailModel detailModel = null;
            #region 创建参数
            request = new RenneZa.His.Models.v3.PrintFinishRequest
            {
                costCode = cost.CostCode,
                departLoginCode = "",
                operatorId = Domain.Operator.UserId,
                operatorName = Domain.Operator.Name,
                patientCode = cost.PatientCode,
                printType = cost.IsPatientPrinted == 0 ? "1" : "0",
                regId = cost.RegisterId,
                regType = "3"
            };
            // The detail model exists only with electronic invoice lists enabled; otherwise null
            // is passed to PrintYST.
            if (RenneZa.His.Common.WdBizDb.IfDzFpQdEnable())
            {
                detailModel = new RenneZa.His.Models.v3.DzFpDetailModel
                {
                    businessType = "3",
                    operatorId = Domain.Operator.UserId,
                    operatorName = Domain.Operator.Name,
                    patientName = cost.PatientName,
                    price = cost.SumMoney,
                    regId = cost.RegisterId
                };
            }

            #endregion

            data = await Fragment.ProcessLongMessagerAsync(async () =>
            {
                return await Task.Run(() => PrintYST(Domain, cost, request, detailModel, isPreview: isPreview));
            }, "正在打印！");

            if (data.StartsWith("Error:"))
            {
                data = data.Substring(6);
                Messager.Error("打印失败：" + data);
            }
        }

        async void SubmitElectronicInvoice(PatientCostModel cost)
        {
            try
            {
                RenneZa.His.Models.v3.DzFpSubmitDataRequest request = await Fragment.ProcessLongMessagerAsync(async () =>
                {
                    return await Task.Run(() =>
                    {
                        var oper = Domain.RetrieveOperator();
                        DzFpSubmitDataRequest submitRequest = null;
                        // When electronic invoice lists are enabled with a HIS URL configured, or
                        // TDXY invoicing is enabled with its API configured, the request is built
                        // here and FaPiaoService.ValidateSubmit is skipped. Amount is PreSum, not
                        // SumMoney.
                        if (((RenneZa.His.Common.WdBizDb.IfDzFpQdEnable() && !string.IsNullOrEmpty(RenneZa.His.Common.WdBaseConfigInfo.BasCharge[BaseConfigKeyJu.CK_DZFP_QD_WRYY2HIS_URL].ConfigValue)) ||
                            (WdBizDb.IfTdxyFpEnable() && !string.IsNullOrEmpty(WdBizDb.BaseFunnel[BaseConfigKeyJu.CK_TDXY_WRYY_HIS_API].ConfigValue))))
                        {
                            submitRequest = new DzFpSubmitDataRequest();
                            submitRequest.businessOperateType = "0";
                            submitRequest.businessType = "3";
                            submitRequest.businessId = cost.CostCode + "";
                            submitRequest.operateType = Domain.RetrieveOperator().UserId;
                            submitRequest.RelationId = cost.RegisterId;
                            submitRequest.Amount = cost.PreSum;
                            return submitRequest;
                        }
                        bool flag = FaPiaoService.ValidateSubmit(cost, oper, out submitRequest);
                        if (!flag)
                        {
                            return null;
                        }
                        return submitRequest;
                    });
                }, "正在校验发票检校, 请稍等...");
                // A null request means validation failed; nothing is submitted and no message is
                // shown here.
                if (request != null)
                {
                    string data = await Fragment.ProcessLongMessagerAsync(async () =>
                    {
                        return await Task.Run(() => YBComService.SubmitFaPiaoInfo(Domain, request));
                    }, "正在提交发票信息！");
                    // The check ignores case. The full returned text, prefix included, goes into
                    // the error message.
                    if (data.ToLower().StartsWith("error:"))
                    {
                        Messager.Error("提交发票信息失败：" + data);
                        return;
                    }
                    Messager.Ok("提交发票信息成功！");
                }
            }
            catch (Exception ex)
            {
                Messager.Error("提交发票信息失败：" + ex.Message);
            }
        }

        async void JieSuanFaPiaoPrint(PatientCostModel cost, bool isPreview)
        {
            string data = await Fragment.ProcessLongMessagerAsync(async () =>
            {
                return await Task.Run(() => PrintJieSuan(Domain, cost, isPreview));
            }, "正在打印！");

            if (!data.StartsWith("Error:")) return;
            data = data.Substring(6);
            Messager.Error("打印失败：" + data);
        }

        async void CostTypeFaPiaoPrint(PatientCostModel cost, bool isPreview, string type = "0")
        {
            string data = await Fragment.ProcessLongMessagerAsync(async () =>
            {
                return await Task.Run(() => PrintCostType(Domain, cost, isPreview, type));
            }, "正在打印！");

            if (!data.StartsWith("Error:")) return;
            data = data.Substring(6);
            Messager.Error("打印失败：" + data);
        }

#endif
        void OnOpenMenuCommand(object obj)
        {
            OnOpenYBMenu();
        }

#if false // another version of the patient edit (Domain.BizBo.RetrieveZyInPatient, CostQingDanWindow, YBDomainImpl, Fragment.ProcessLongMessagerAsync): the program's edit of the admission record is the ward page's RuChuZhuanKeMgrFragmentVM.EditPatientInfo, which Support/ZhuYuanCostMgrFragmentVM.Edit.cs's OnEditPatientCommand opens as the charger
        async void OnEditPatientCommand(object obj)
        {
            await Fragment.ProcessLongMessagerAsync(async () =>
            {
                await Task.Run(() =>
                    {
                        // int.Parse throws on an empty or non-numeric RegisterId.
                        int regId = int.Parse((Cost as PatientCostModel).RegisterId);
                        var res = Domain.BizBo.RetrieveZyInPatient(regId);
                        if (res != null)
                        {
                            if (res.ZyPatient != null)
                            {
                                //band病区
                                if (!string.IsNullOrEmpty(res.ZyPatient.BingQuCode))
                                {
                                    string deptName = "";
                                    // FirstOrDefault leaves the name null when no code matches;
                                    // the same applies to department and bed below.
                                    deptName = (from d in Domain.BizBo.RetrieveDepts()
                                                where d.DeptCode == res.ZyPatient.BingQuCode
                                                select d.Name).FirstOrDefault();
                                    res.BingQuName = deptName;
                                }

                                //bind病室
                                if (!string.IsNullOrEmpty(res.ZyPatient.DeptId))
                                {
                                    var kss = Domain.RetrieveKeShi();
                                    if (kss != null)
                                    {
                                        string deptName = kss.Where(c => c.DeptCode == res.ZyPatient.DeptId).Select(m => m.Name).FirstOrDefault();
                                        res.DeptName = deptName;
                                    }
                                }

                                //bind床号
                                if (!string.IsNullOrEmpty(res.ZyPatient.BedId))
                                {
                                    // Beds are looked up within the patient's department.
                                    var beds = Domain.ServiceZy.RetrieveBeds(res.ZyPatient.DeptId);
                                    if (beds != null)
                                    {
                                        string deptName = beds.Where(c => c.Code == res.ZyPatient.BedId).Select(m => m.Name).FirstOrDefault();
                                        res.BedNo = deptName;

                                    }

                                }
                            }
                            Application.Current.Dispatcher.Invoke(() =>
                            {
                            CostQingDanWindow cqdw = new CostQingDanWindow();
                            cqdw.Domain = Domain;
                            cqdw.YbDomain = new YBDomainImpl(Domain.DataContext);
                            cqdw.Model.Init(Domain.Vendor.Load(res));
                            var window = Fragment;
                            window.ShowDialogByOwner(cqdw, "");
                            });
                        }
                    });
            }, "正在打开病人登记信息!");
        }

#endif
        void OnUploadCost2YBCommand(object obj)
        {
            // Only selected rows whose cost type is an insurance type are taken: their costs go to that insurer.
            var ybCosts = CostList?.FindAll(cost => cost.IsSelected && YBCommUtil.IsYbPatient(cost.MedicalTypeCode.GetValueOrDefault()));
            if (ybCosts == null || ybCosts.Count == 0)
            {
                WdWinUtils.Alert("没有选中任何病人", "提示");
                return;
            }
            List<object> objs = new List<object>();
            ybCosts.ForEach(p =>
            {
                objs.Add(UploadCostToYiBaoRows.Row(BuildYBPatient(p)));
            });
            var fgm = new UploadCostToYiBaoFgm();
            fgm.Model.Domain = Domain;
            fgm.Model.Patients = objs;
            fgm.Model.Init(PatientCostTypeList);
            Fragment.FragmentStackPush(new FragmentHolder(fgm));
        }

        private void ImportFareCompare(object obj)
        {
            if (CostList?.Count == 0)
            {
                WdWinUtils.Alert("没有病人数据", "提示");
                return;
            }

            // Insured patients are refused unless the filter shows discharged patients.
            if (PatientFilterType != PatientFilterType.出院病人 && YBCommUtil.IsYbPatient(PatientCostType))
            {
                WdWinUtils.Alert("医保病人不给与计算费比对!", "提示");
                return;
            }

            // The comparison needs the whole list, so every filter field must be empty.
            if (!string.IsNullOrEmpty(OperatorId) || !string.IsNullOrEmpty(ZhuYuanKeShiId)
                || !string.IsNullOrEmpty(ZhuYuanDoctorId) || !string.IsNullOrEmpty(MenZhenDoctorId)
                || !string.IsNullOrEmpty(ZhenLiaoId) || !string.IsNullOrEmpty(ZhenDuan)
                || !string.IsNullOrEmpty(CostColorValue) || !string.IsNullOrEmpty(Key))
            {
                WdWinUtils.Alert("该功能不支持带条件筛选，请清空所有条件!", "提示");
                return;
            }

            PatientFareCompareFragment fgm = new PatientFareCompareFragment(new List<object>(CostList.Select(x => (object)x)), true);
            Fragment.ParentFragment.FragmentStackPush(new FragmentHolder(fgm));
        }

        private void UploadAreaCommanRecord(object obj)
        {
            AreaCommanUtil.UploadZyToService(Cost.ZyCode, isShowResult: true);
        }

#if false // another version of the health-code check (SiCommUtil.QueryCode, IMessager.OkOrError): the command runs .7's GzHealthCodeAsync
        private async void GzHealthCodeVerify(object obj)
        {
            var pc = Cost as PatientCostModel;
            if (pc != null)
            {
                var qc = await SiCommUtil.QueryCode(45845, pc.ZyCode);
                Messager.OkOrError(qc);
            }
        }
#endif

#if false // repeat: the settlement invoice print of another version (domain.BizBo, WdBizDb, YBComService, FPArgs, JieSuanDetailModel, PrintFinishRequest); the copy built is .9's, on the program's invoice dialog and ZhuYuanPrintUtil.PrintFaPiao
        /// <summary>
        /// Returns the print result. Failures come back prefixed with "Error:" for the instance
        /// wrapper to strip.
        /// </summary>
        public static async Task<string> JieSuanFaPiaoPrint(CostDomain domain, PatientCostModel cost, bool isPreview)
        {
            ZyRegisterInfo info = domain.BizBo.RetrieveZyIn(int.Parse(cost.RegisterId));
            var oper = domain.RetrieveOperator();
            JieSuanDetailModel detailModel;
            // The insurance invoice detail is used when foolRun is true, or when the patient is
            // insured with a medical type other than -1, and only if invoice submission is not
            // switched off. Otherwise a local model is built from the next invoice number.
            if ((foolRun(domain, oper, info) || (YBCommUtil.IsYbPatient(cost.PatientCostType) && cost.MedicalTypeCode != -1)) && !WdBizDb.IfFaPiaoNotSubmit())
            {
                if (cost.MedicalTypeCode == -1)
                {
                    // Mode 1 is reachable only through foolRun, because an insured patient with
                    // type -1 fails the outer test.
                    detailModel = YBComService.QueryFPMx(1, domain, cost, oper, info);
                }
                else
                {
                    detailModel = YBComService.QueryFPMx(2, domain, cost, oper, info);
                }
                // When the query returns null, the detail is read with ReadFPMx instead, so
                // detailModel is never left null on this path.
                if (detailModel == null)
                {
                    detailModel = YBComService.ReadFPMx(domain, cost, oper, info);
                }
            }
            else
            {
                FPArgs fp = domain.RetrieveNext0001FP(true);
                detailModel = new JieSuanDetailModel(oper, fp.fp, fp.fpGroup, info, cost.RegisterId, cost.SumMoney, cost.ZhuYuanBilling.BillingCode, info.ZyCode, cost.ZhuYuanBilling.BalanceNo);
            }
            detailModel.CostTypeList = domain.DictCache.RetrieveCostType().Where(p => p.TypeCode != 1).Select(p => p.TypeCode.ToString()).ToList();
            detailModel.DateTime = DateTime.Now;
            detailModel.Cost = cost;
            if (YBCommUtil.IsYbPatient(cost.PatientCostType))
            {
                detailModel.IsYb = true;
                detailModel.YbRegisterCode = info.YbRegisterCode;
                // 特殊化处理
                if (cost.QingDanList.Count > 0 && cost.YBYLJZKZE.GetValueOrDefault() > 0
                    && WdBizDb.IfEnableFunnel(BaseConfigKeyJu.CK_JIESUAN_YBJZ_MAPPING3, "1") && cost.PreSum.GetValueOrDefault() < 0)
                {
                    detailModel.JieSuanList.Add(new JieSuanXiangModel(new PatientPayModel(new ZyPayModel
                    {
                        PayModeCode = "300",
                        PayModeName = "个人账户支付",
                        YbDelta = (double)(cost.YBYLJZKZE.GetValueOrDefault() < (-cost.PreSum.GetValueOrDefault()) ? cost.YBYLJZKZE.GetValueOrDefault() : -cost.PreSum)
                    })));
                }
            }
            else if (YBCommUtil.IsFaPiaoUpdateEnabled())
            {
                detailModel.IsYb = false;
                detailModel.YbRegisterCode = "";
            }
            detailModel.InsureArgs = domain.GetInsureArgsByZyState((YuYueModel)info);
            string data = "";
            PrintFinishRequest request = null;
            RenneZa.His.Models.v3.DzFpDetailModel detailModel2 = null;
            if (!isPreview)
            {
                #region 创建参数
                request = new RenneZa.His.Models.v3.PrintFinishRequest
                {
                    costCode = cost.CostCode,
                    departLoginCode = "",
                    operatorId = domain.Operator.UserId,
                    operatorName = domain.Operator.Name,
                    patientCode = cost.PatientCode,
                    printType = cost.IsPatientPrinted == 0 ? "1" : "0",
                    regId = cost.RegisterId,
                    regType = "3"
                };
                if (RenneZa.His.Common.WdBizDb.IfDzFpQdEnable())
                {
                    detailModel2 = new RenneZa.His.Models.v3.DzFpDetailModel
                    {
                        businessType = "3",
                        operatorId = domain.Operator.UserId,
                        operatorName = domain.Operator.Name,
                        patientName = cost.PatientName,
                        price = cost.SumMoney,
                        regId = cost.RegisterId
                    };
                }

                #endregion
                detailModel.RetrieveDic();
                data = PrintHelper.PrintJieSuanZhuYuan(detailModel);
                // Both "Error:" and "Message:" results count as failure. They are wrapped in
                // another "Error:", so the caller strips only the outer prefix and the text shown
                // still starts with the inner one.
                if (data.StartsWith("Error:") || data.StartsWith("Message:")) return "Error:" + data;
                try
                {
                    // The printed time is stored only after the paper has printed. If storing it
                    // throws, the pre-deduct confirmation and UpdateFP below are skipped and the
                    // error is returned.
                    await ((RenneZa.His.Models.Bll.IZhuYuanBiz)domain.BizBo).UpdatePayPrintedTime(cost.Id.Value, detailModel.ForwardPrintDt);
                }
                catch (Exception exception)
                {
                    return "Error:" + exception.Message;
                }
                // Skipped when no YST API is available for this domain.
                domain.retrieveYstYFApi()?.ConfirmPreDeductPayInfo(cost, false);
                if (YBCommUtil.IsFaPiaoEnabled())
                    await domain.BizUtil.UpdateFP(cost.Id.Value, detailModel, 2);
            }
            else
            {
                // Preview calls neither RetrieveDic nor any update, so nothing is recorded.
                detailModel.IfPreview = true;
                data = PrintHelper.PrintJieSuanZhuYuan(detailModel);
            }
            return data;
        }
#endif

#if false // another version's cost-type invoice print, settlement undo, settlement and insurance settlement (domain.BizBo, RetrieveOperator, RetrieveNext0001FP/0003FP, YBComService, FPArgs, PrintHelper, WdBizDb, FaPiaoService, YBZhuYuanJieSuanModel, Fragment.ProcessLongMessager, Domain.YbDomain, NucleinConfig, CheckCardUtil): the program's are Support/ZhuYuanCostMgrFragmentVM.CostTypeFaPiao.cs's CostTypeFaPiaoPrint, .10's RefundSettlement, .9's AuditClickExecute and YiBaoJieSuan in ZhuYuanCostMgrFragment.xaml.cs (the insurance settlement through YBService and YiBaoJieSuanFgm)
        public static async Task<string> CostTypeFaPiaoPrint(CostDomain domain, object cost, bool isPreview, string type = "0")
        {
            ZyRegisterInfo zyReq = null;
            PatientCostModel model = null;
            // Accepts either a PatientCostModel or a ZyRegisterInfo. With the latter, model stays
            // null and the registration is used as passed.
            if (cost is PatientCostModel)
            {
                model = cost as PatientCostModel;
                zyReq = domain.BizBo.RetrieveZyIn(int.Parse(model.RegisterId));
            }
            else
            {
                zyReq = cost as ZyRegisterInfo;
            }
            CostTypeDetailModel detailModel;
            var oper = domain.RetrieveOperator();
            // The insurance detail is used when foolRun is true, or when a registration record was
            // passed directly and its record type is insured.
            if (foolRun(domain, oper, zyReq) || (model == null && YBCommUtil.IsYbPatient(zyReq.YbRecordType)))
            {
                detailModel = YBComService.QueryFPMx_ZY(domain, model, oper, zyReq);
            }
            else
            {
                // The invoice number lookup is keyed by the model id, or by null when there is no
                // model or id.
                FPArgs nextFp = domain.RetrieveNext0001FP((model == null || model.Id == null) ? null : model.Id.ToString());
                detailModel = new CostTypeYuYueDetailModel(oper, nextFp.fp, nextFp.fpGroup, zyReq, null);
            }
            detailModel.CostTypeList = domain.DictCache.RetrieveCostType().Where(p => p.TypeCode != 1).Select(p => p.TypeCode.ToString()).ToList();
            detailModel.ForwardPrintDt = DateTime.Now;
            detailModel.YbRegisterCode = zyReq.YbRegisterCode;

            if (!isPreview)
            {
                detailModel.RetrieveDic();
                string msg = PrintHelper.PrintCostTypeZhuYuan(detailModel, type, false);
                // Both "Error:" and "Message:" results are wrapped in "Error:", the same as the
                // settlement print.
                if (msg.StartsWith("Error:") || msg.StartsWith("Message:")) return "Error:" + msg;
                // Flag 1 marks a cost-type invoice, keyed by the registration id.
                if (YBCommUtil.IsFaPiaoEnabled() || foolRun(domain, oper, zyReq))
                    await domain.BizUtil.UpdateFP(zyReq.Id.Value, detailModel, 1);
            }
            else
            {
                detailModel.IfPreview = true;
                // The preview result is ignored, so a preview always reports success to the
                // caller.
                PrintHelper.PrintCostTypeZhuYuan(detailModel, type, true);
            }
            return "";
        }

        private void JieSuanRefund()
        {
            if (Cost == null)
            {
                Messager.Warning("请先选中一个病人!");
                return;
            }
            PatientCostModel model = Cost;

            // Refund needs a settled patient.
            if (((RenneZa.His.Models.Db.ZyRegisterInfo)model).IsSettlement.GetValueOrDefault() == 0)
            {
                Messager.Warning("该病人未结算!");
                return;
            }

            // Any settlement record with a positive refunded amount blocks the refund, so a
            // patient can be refunded only once.
            var jsjl = Domain.BizBo.RetrieveSettlementJiLu(int.Parse(model.RegisterId));
            if(jsjl!=null && jsjl.Count!=0)
            {
                foreach(var item in jsjl){
                    if(item.RefundedMoney>0)
                    {
                        Messager.Warning("该病人已经执行过退费,不可以退费!");
                        return;
                    }
                }
            }
            Domain.BizBo.RetrieveZyIn(int.Parse(Cost.RegisterId));
            JieSuanTuiFeiFragment fgm = new JieSuanTuiFeiFragment(Cost);
            Fragment.ParentFragment.FragmentStackPush(new FragmentHolder(fgm));
        }

        async void JieSuan(bool isOnlyYuJieSuan = false)
        {
            if (Cost == null)
            {
                Messager.Warning("请先选中一个病人!");
                return;
            }
            PatientCostModel model = Cost;

            // A settled patient cannot be settled again; a discharged one cannot be pre-settled.
            if (((RenneZa.His.Models.Db.ZyRegisterInfo)model).IsSettlement.GetValueOrDefault() == 1)
            {
                Messager.Warning("该病人已经结算过,不可再次结算!");
                return;
            }

            //已出院病人不支持此操作
            if (model.LeaveTime.HasValue)
            {
                Messager.Warning("该病人已办理出院，不支持预结算操作！");
                return;
            }

            var oper = Domain.RetrieveOperator();
            // Insured patients go to insurance settlement before the medical-type and department
            // permission checks below, so those checks apply only to self-paying patients.
            if (YBCommUtil.IsYbPatient(model.PatientCostType))
            {
                YiBaoJieSuan(model, false, isOnlyYuJieSuan);
                return;
            }

            try
            {
                long count = await Fragment.ProcessLongMessagerAsync(async () =>
                {
                    return (await RetrieveAsync()).Count;
                });

                PatientCostModel model2 = Fragment.ProcessLongMessager(() =>
                {
                    return Domain.BizBo.RetrieveZyIn(int.Parse(model.RegisterId));
                }); ;

                if (oper.MedicalTypeRight != null)
                {
                    MedicalType mTypeInfo = Domain.RetrieveMedicalTypeInfo((int)model2.MedicalTypeCode);
                    // A null MedicalTypeRight means no restriction by medical type.
                    if (mTypeInfo != null && oper.MedicalTypeRight.IndexOf(mTypeInfo.Upid) == -1)
                    {
                        Messager.Warning("你没有该病人医疗类型的操作权限！");
                        return;
                    }
                }

                if (isOnlyYuJieSuan)
                {
                    // A null AllowJieSuanKeShi means any department may pre-settle.
                    if (Domain.AllowJieSuanKeShi != null)
                    {
                        if (Domain.AllowJieSuanKeShi.IndexOf(oper.Dept) == -1)
                        {
                            Messager.Warning("你没有结算当前病人的权限!");
                            return;
                        }
                    }
                    double medicalCost = await WdWinUtils.ProcessFragmentLongMessager(Fragment, async delegate
                    {
                        return await Task.Run(() => Domain.QueryCostTypeFee((int)model2.MedicalCharge, model2));
                    }, "正在查询该病人的医疗费总和!");
                    int isAllPay = await WdWinUtils.ProcessFragmentLongMessager(Fragment, () => Domain.BizBo.RetrieveIsAllPayByRegisterId(int.Parse(model.RegisterId)));
                    //医疗费 > 总预交金 && 医疗费 > 总划价 提示不能进行预结算
                    //不存在未缴费病人列表，医疗费 > 总划价，提示不能进行预结算
                    if (medicalCost > model.BakSaveSum && medicalCost > model.BillFeeSum && isAllPay != 0) 
                    {
                        string msg = string.Format("医疗费({0})超过总预交金额({1})与总划价({2})\n且病人不存在未缴费列表,无法进行预结算!", medicalCost, model.BakSaveSum, model.BillFeeSum);
                        Messager.Warning(msg);
                        return;
                    }
                    int medicalType = (int)model.MedicalTypeCode;
                    // With this setting on, a self-paying patient whose medical-fee cost is above
                    // 0 cannot pre-settle.
                    if (WdBizDb.IfZhuYuanYuJieSuanToCost())
                    {
                        if (medicalType == (int)EnumYiYangLeiXingInt.自费 && medicalCost > 0)
                        {
                            string msg = "(" + model.PatientName + ")该病人自费类型, 不存在费用项目(费用科目)为该医疗费用, 不允许进行预结算!";
                            Messager.Warning(msg);
                            return;
                        }
                    }
                    // A zero medical cost of one of these four types asks first. Only isAllPay 1
                    // with a No answer cancels; any other non-zero isAllPay continues whatever the
                    // answer.
                    if ((medicalCost == 0 && isAllPay != 0) && ((medicalType == (int)EnumYiYangLeiXingInt.自费 || medicalType == (int)EnumYiYangLeiXingInt.市民保险
                        || medicalType == (int)EnumYiYangLeiXingInt.市居民保险 || medicalType == (int)EnumYiYangLeiXingInt.新农合)))
                    {
                        string msg = "该病人医疗费为0或者未产生, 确认是否进行预结算?";
                        MessageBoxResult r = Messager.Ask(msg, "提示");
                        if (isAllPay == 1 && r == MessageBoxResult.No)
                        {
                            return;
                        }
                    }
                    //计算出来的医疗总和和医院系统的不一致。例如0.08（计算出来的）、0.07999999（医院系统的）
                    else if (!(Math.Abs(medicalCost - model.MedicalBillSum) < 0.01))
                    {
                        Messager.Warning(string.Format("医疗费({0})和总预交金额({1})与总划价({2})计算不一致.不能预结算!", medicalCost, model.BakSaveSum, model.BillFeeSum));
                        return;
                    }
                }
                string data2 = null;
                // When detail rows exist and the user declines to recompute, the existing details
                // are settled directly. With no rows, or on Yes, the settlement detail screen
                // opens instead.
                if (count > 0 && Fragment.AskWinMessager("明细表有数据，是否重算明细信息?", "提示", MessageBoxButton.YesNo) == MessageBoxResult.No)
                {
                    data2 = Domain.BizBo.RetrievyZyBuJi((int)model2.MedicalTypeCode, model2);
                    List<ZhuYuanBilling> billings = (await Domain.BizBo.RetrieveZhuYuanBillingAsync(int.Parse(model.RegisterId)));
                    // No billing rows means a pre-settlement, which runs step 1 then step 2 in
                    // order. Existing billing rows mean a non-final settlement.
                    if (billings.Count == 0)//预结算
                    {
                        await Domain.BizBo.YuSettleStep1(model2, data2 != null, null).ConfigureAwait(continueOnCapturedContext: false);
                        await Domain.BizBo.YuSettleStep2(model2).ConfigureAwait(continueOnCapturedContext: false);
                        Messager.Ok("预结算成功!");
                    }
                    else//结算
                    {
                        await Domain.BizBo.SettleCost(Domain.RetrieveOperator(), model2, isFinal: false, null);
                        Messager.Ok("结算成功!");
                    }

                    // This is not awaited, so the list refreshes in the background after the
                    // success message.
                    RetrieveAsync();
                }
                else
                {
                    try
                    {
                        SettlementXiangFragment fgm = new SettlementXiangFragment(Cost);
                        Fragment.ParentFragment.FragmentStackPush(new FragmentHolder(fgm));
                    }
                    catch (Exception ex)
                    {
                        Fragment.HideLongMessager();
                        Messager.Error(ex.Message);
                    }
                }
            }
            catch (Exception ex)
            {
                Messager.Error(ex.Message);
            }
        }

        async void YiBaoJieSuan(PatientCostModel cost, bool isAudit, bool isOnlyYuJieSuan)
        {
            if (cost == null)
            {
                Messager.Warning(Error.MSG_SELECT_PATIENT);
                return;
            }

            int ybDoctorRight = 1;
            // The loop runs exactly once, so this is a null check on YbDoctor.
            for (int i = 0; i < 1; i++)
            {
                if (Domain.Operator.YbDoctor == null)
                {
                    ybDoctorRight = 0;
                    break;
                }
            }

            if (ybDoctorRight == 0)
            {
                Messager.Warning("你不是医保操作员登记的医生不能修改、预结算该病人!");
                return;
            }

            var oper = Domain.RetrieveOperator();
            #region 结算校验
            //自定义检验：福清市医保住院预结算限制
            if (RenneZa.His.Common.WdBizDb.QingDanFaPiaoMappingEnable())
            {
                if ((RenneZa.His.Models.Db.ZyRegisterInfo)cost == null)
                    throw new Exception("没有病人登记信息!");
                if (isOnlyYuJieSuan && IfYbSumBigger((RenneZa.His.Models.Db.ZyRegisterInfo)cost)) return;
            }
            //住院发票校验
            FaPiaoService.ValidateBalance(cost, oper);
            #endregion
            // An insured invoice number is required, and "0000000" from the non-insured series
            // means those numbers are used up.
            if (string.IsNullOrEmpty(Domain.RetrieveNext0003FP()))
            {
                Messager.Warning("你没有领取住院医保发票给你安排!");
                return;
            }
            else if (Domain.RetrieveNext0001FP() == "0000000")
            {
                Messager.Warning("你领取的非医保发票号码已用完，请通知领取新发票!");
                return;
            }
            PatientCostModel model2 = Fragment.ProcessLongMessager(() =>
            {
                // Both the Cost property and the local record are replaced by a fresh read.
                // PrepareZhuYuanBilling takes it by ref, so the returned object may differ from
                // the one read.
                ZyRegisterInfo _Cost = (Cost = Domain.BizBo.RetrieveZyIn(int.Parse(cost.RegisterId)));
                Domain.BizBo.PrepareZhuYuanBilling(ref _Cost);
                return _Cost;
            }); ;

            long count = await Fragment.ProcessLongMessagerAsync(async () =>
            {
                return (await RetrieveAsync()).Count;
            });

            YBZhuYuanJieSuanModel data = new YBZhuYuanJieSuanModel();
            data.patientCostModel = cost;
            #region 调用核酸
            string hasNuclein = string.Empty;
            bool jiaNaNuclein = false;
            try
            {
                // 此处也是同步医保，只是**处于监听状态
                var cm = Fragment.ProcessLongMessager(() =>
                {
                    if (SiCommUtil.IfJiaNaNuclein())
                    {
                        hasNuclein = Domain.DataContext.GetAppSetting("NDYYZD_HAS_NUCLEIN");
                        if (hasNuclein != null && NucleinUtil.CheckYiLiaoId(cost.MedicalCardNum))
                        {
                            jiaNaNuclein = true;
                        }
                    }
                    var auditZy = SiCommUtil.CheckAuditZy();
                    // data.patientCostModel is the same object as cost. This overwrites the
                    // caller's Id and RegisterId with the audited record's id before the insurance
                    // call.
                    data.patientCostModel.Id = auditZy.Id;
                    data.patientCostModel.RegisterId = auditZy.Id.Value.ToString();
                    data.Operator.UserName = oper.Name;
                    // The operator's invoice number is set only when one is available.
                    if (!string.IsNullOrEmpty(Domain.RetrieveNext0003FP()))
                    {
                        data.Operator.FaPiaoNo = Domain.RetrieveNext0003FP();
                    }
                    return auditZy;
                });

                // 调用医保
                var zyInPatient = cm as ZyRegisterInfo;
                await Fragment.ProcessLongMessagerAsync(async () =>
                {
                    string outValue;
                    var dic = new Dictionary<string, string>();
                    {
                        // With file sync on, the input and output of the insurance call are
                        // written to files around it.
                        if (YBCommUtil.IsJieSuanDirSyncFiles())
                        {
                            new WorkFileUtil().writeContentData(JsonUtil.ToJson(new { inin = zyInPatient.Id.GetValueOrDefault() }),
                                "入参", "yb");
                        }
                        Domain.YbDomain.YbJieSuan_JieSuanZd(cost, zyInPatient, isOnlyYuJieSuan, (com) => Fragment.ProcessMsg(com), out outValue, dic);
                        if (YBCommUtil.IsJieSuanDirSyncFiles())
                        {
                            new WorkFileUtil().writeContentData(outValue, "出参", "yb");
                        }
                    }
                    // The print count is raised in the database first and then locally. A failure
                    // is reported but does not stop the steps after it.
                    if (data.billprintType == 0)
                    {
                        try
                        {
                            await ((RenneZa.His.Models.Bll.IZhuYuanBiz)Domain.BizBo)
                        .UpdateBillPrintTimes(((RenneZa.His.Models.Db.ZyRegisterInfo)cost).Id.Value,
                          data.BillingDateTime,
                          ((RenneZa.His.Models.Db.ZyRegisterInfo)cost).BillPrintTimes.GetValueOrDefault() + 1
                         );
                            cost.BillPrintTimes = ((RenneZa.His.Models.Db.ZyRegisterInfo)cost).BillPrintTimes.GetValueOrDefault() + 1;
                        }
                        catch (Exception ex)
                        {
                            Messager.Error(ex.Message);
                        }
                    }

                    if (YBCommUtil.IsSettle("Yb_Zhu_Yuan_Yu_Ji_Suan_File"))
                    {
                        if (SiCommUtil.IfNuclein() && YBCommUtil.IsYbPatient(zyInPatient.YbRecordType))
                        {
                            if (data.patientCostModel != null)
                            {
                                NucleinConfig.GetNucleinManager()?.QueryReport(zyInPatient.PersonName, zyInPatient.IdNo,
                                    zyInPatient.YbRecordType.ToString(), data.patientCostModel.RegisterId);
                            }
                            else
                            {
                                NucleinConfig.GetNucleinManager()?.QueryReport(zyInPatient.PersonName, zyInPatient.IdNo,
                                    zyInPatient.YbRecordType.ToString(), zyInPatient.ZhuYuanNo);
                            }

                        }
                    }
                    #region 加纳核酸检验
                    if (jiaNaNuclein)
                    {
                        dic.Clear();
                        var ifYw = WdBasicKvInfo.IfYuWu() ? "0" : "1";
                        // With "1" configured, the registration or settlement record is cancelled
                        // again, depending on IfYuWu. Other values cancel the business
                        // confirmation, and only when a command id is configured.
                        if ("1".Equals(hasNuclein))// 只采集取消医保登记的备案号码的病人
                        {
                            if ("0".Equals(ifYw))
                            {
                                CheckCardUtil.ReCancelYbRegisterOrSettlement(cost.PatientCostType, 0, dic);
                            }
                            else
                            {
                                CheckCardUtil.ReCancelYbSettlement(cost.PatientCostType, 0, dic);
                            }
                        }
                        else
                        {
                            var code = Domain.DataContext.GetAppSetting("YB_ZHUYUAN_JIESUAN_COMMAND_ID");
                            if (!string.IsNullOrEmpty(code))
                            {
                                CheckCardUtil.ReCancelCostBusinessConfirm(code, 0, 0, 0, cost.RegisterId, cost.PatientCostType, 0, dic);
                            }
                        }
                    }

                    #endregion
                }, "正在处理医保字段数据...");
            }
            catch (Exception ex)
            {
                Fragment.HideLongMessager();
                Messager.Error(ex.Message);
            }
            #endregion
        }

#endif
#if false // repeat: TuiHao of another version (costInfo.Fragment.ProcessLongMessagerAsync); the copy built is .13's, which the ward admission page calls
        public async static Task TuiHao(PatientCostModel costInfo, bool alert = true)
        {
            // Clears the selection first; OnTuiHaoCommand sets it to 1 just before calling here.
            costInfo.SelectState = 0;
            await costInfo.Fragment.ProcessLongMessagerAsync(async () =>
            {
                int zyRegisterId = int.Parse(costInfo.RegisterId);
                RenneZa.His.Models.Db.ZyRegisterInfo _cost = costInfo.Domain.BizBo.RetrieveZyIn(zyRegisterId);
                costInfo.YbRegisterCode = _cost.YbRegisterCode;//医保挂号号
                costInfo.rdClass = _cost.RdClass;
                costInfo.RegisterCode = _cost.RegisterId;
                costInfo.FareClassCode = _cost.BusinessClass;//经费性质
                System.Nullable<long> costId = costInfo.CostCode;
                int disCount = await costInfo.Domain.BizBo.CostCompareDetailHandle((int)costId);//比较informix和oracle的detail项目票数不一致，并处理
                var costQingDanLists = await costInfo.Domain.BizBo.RetrieveZhuYuanQingDanAsync(zyRegisterId);
                costInfo.QingDanList = costQingDanLists;
                var oper = costInfo.Domain.RetrieveOperator();

                if (YBCommUtil.IsYbPatient(costInfo.PatientCostType) && costInfo.MedicalTypeCode != -1)
                {
                    RenneZa.His.Models.Db.FeeInfo feeInfo = costInfo.Domain.BizBo.RetrieveYbfee(zyRegisterId, 5);
                    if (feeInfo != null) { costInfo.YBYLJZKZE = feeInfo.Sumitem7; }
                    if (((RenneZa.His.Common.WdBizDb.IfHaveYbZy()) && costInfo.Domain.RetrievePatientIsYb(_cost, costInfo)) || RenneZa.His.Common.WdBizDb.QingDanFaPiaoMappingEnable() || costInfo.IfTgFaPiao())
                    {
                        long faPiaoCount = costInfo.YbDomain.RetrieveYbFpPrintTimes(costInfo);//获取医保库住院发票已打印次数
                        // Any earlier insurance invoice print blocks the cancellation. CanUndo is
                        // cleared even when alert is false.
                        if (faPiaoCount > 0)
                        {
                            costInfo.CanUndo = false;
                            if (alert)
                                costInfo.Messager.Warning("该病人医保发票已打印，不能退号!");
                            costInfo.Fragment.HideLongMessager();
                            return;
                        }

                        // Insurance-side cancellation runs only for registration staff with the
                        // setting enabled. Its failure stops the process before the local
                        // registration is deleted.
                        if (costInfo.YbDomain.RetrieveYbRegisterCount(costInfo) > 0)
                        {
                            if ((oper.IsGh()) && RenneZa.His.Common.WdBizDb.IfYBGhTh())
                            {
                                var result = await costInfo.YbDomain.TuiHao(costInfo, oper);
                                if (!result.bizResult)
                                {
                                    costInfo.Messager.Warning("发起医保退号处理失败！原因" + result.message);
                                    return;
                                }
                            }

                        }
                    }

                    var result1 = costInfo.Domain.BizBo.RetrieveNotInZyRegisterForTuiHao(long.Parse(costInfo.RegisterId));
                    bool flag = false;
                    if (costInfo.IsEmer == "是")
                    {
                        flag = true;
                    }

                    // The insurance registration code comes from the not-in-register record, or is
                    // empty when there is none.
                    await costInfo.Domain.BizBo.DeleteZyRegisterInfoTrash(long.Parse(costInfo.RegisterId), result1 != null ? result1.YbRegisterCode : string.Empty,
                        flag, oper, costInfo.PatientCostType, parames: null);
                    // The special-insurance refund call runs after deletion, and only when PreSum
                    // is positive.
                    if (costInfo.QingDanList.Count > 0 && costInfo.YBYLJZKZE.GetValueOrDefault() > 0)
                    {
                        //清单费用大于0
                        //门特患者已缴费
                        if (WdBizDb.IfEnableFunnel(BaseConfigKeyJu.CK_MATE_ENABLE, "1") && costInfo.Domain.BizBo.IfYBMate(costInfo.YbRegisterCode))
                        {
                            if (costInfo.PreSum > 0)
                            {
                                costInfo.YbDomain.CallMtTuiFei(costInfo);
                            }
                        }
                    }
                }
                else
                {
                    #region 门诊外伤退号
                    bool flag = false;
                    if (costInfo.IsEmer == "是")
                    {
                        flag = true;
                    }
                    // A self-paying or other non-insured patient is blocked only when invoices
                    // were printed, the medical type is not -1 and one of the invoice modes is on.
                    if ((costInfo.MedicalTypeCode != -1) && (YBCommUtil.IsFaPiaoEnabled() || WdBizDb.QingDanFaPiaoMappingEnable2() || costInfo.IfTgFaPiao()))
                    {
                        long faPiaoCount = costInfo.Domain.BizBo.RetrieveCostFaPiaoById(costInfo.RegisterId);
                        if (faPiaoCount > 0)
                        {
                            costInfo.CanUndo = false;
                            if (alert)
                                costInfo.Messager.Warning("该病人发票已打印，不能退号!");
                            costInfo.Fragment.HideLongMessager();
                            return;
                        }
                    }
                    #endregion
                }
                if (!sync_yljddh_zy_regNo(zyRegisterId, costInfo, _cost))
                {
                    return;
                }
            }, "正在退号...");
        }
#endif

#if false // another version of the undo-registration command (IfYbSumBigger, Domain.RetrieveOperator/DataContext, MenuTree, SelectState): the command runs .13's TuiHao()
        async void OnTuiHaoCommand(object obj)
        {
            if (IfYbSumBigger(Cost as ZyRegisterInfo))
            {
                return;
            }
            var oper = Domain.RetrieveOperator();
            int permission = 1;
            // QC operators, or an admin menu containing that entry, skip the menu permission
            // lookup.
            if (!oper.IfQc && !Domain.DataContext.RetrieveSysAdminMenu().Contains("至指定科室"))
            {
                MenuTree menu = Domain.DataContext.RetrieveMenu("注销退号");
                // A missing menu entry, or one without an href, means no permission.
                if (menu == null || menu.NodeHref == null)//没有权限
                    permission = 0;
            }
            if (permission == 0)
            {
                Messager.Warning("你没有退号操作权限！");
                return;
            }

            if (Cost == null)
            {
                Messager.Warning("请先选择一个病人!");
                return;
            }
            var model = Cost as PatientCostModel;
            model.SelectState = 1;
            await TuiHao(model);
        }

#endif
        void OnOpenYBMenu()
        {
            if (Cost == null)
            {
                return;
            }
            ZyRegisterInfo reg = Cost;
            List<WDMenuItemViewModel> menu;
            // A settled self-paying patient gets only the fixed menu items.
            if (reg.IsSettlement.GetValueOrDefault() == 1 && YBCommUtil.IsZiFei(reg.MedicalTypeCode.GetValueOrDefault()))
            {
                menu = new List<WDMenuItemViewModel>();
            }
            else
            {
                menu = YBService.CreateMenu(reg.MedicalTypeCode.GetValueOrDefault(), BuildYBPatient(Cost), new Action<YBCallbackObject>(OnYbCallback), YBPanelVM);
            }
            // The fixed items always follow the insurance items.
            menu.AddRange(_PatientCostMenu);
            PatientCostMenu = menu;
        }

        YBZhuYuanPatient BuildYBPatient(PatientCostModel cost)
        {
            return BuildYBPatient(Domain, cost);
        }

        public static YBZhuYuanPatient BuildYBPatient(CostDomain domain, PatientCostModel cost)
        {
            ZyRegisterInfo reg = cost;
            YBZhuYuanPatient patient = new YBZhuYuanPatient
            {
                PatientName = reg.Name,
                IDNumber = reg.IdNo,
                ZhuYuanNo = reg.RegisterId,
                ZyCode = reg.ZyCode,
                RuYuanDateTime = reg.EnterTime,
                RuYuanZhenDuan = reg.EnterDiagName,
                RuYuanZhenDuanCode = reg.EnterDiagCode,
                BedNo = reg.BedNo,
                RuYuanKeShi = reg.EnterDeptId,
                RuYuanKeShiName = !string.IsNullOrEmpty(reg.EnterDeptId) && domain.KeShiMap.ContainsKey(reg.EnterDeptId) ? domain.KeShiMap[reg.EnterDeptId].ToString() : "",
                PatientCostType = reg.MedicalTypeCode?.ToString(),
                YiBaoPatientId = reg.PersonCode,
                YiBaoId = reg.YbRegisterCode,
                YiLiaoType = reg.YbRecordType,
                IsJieSuaned = reg.IsSettlement.GetValueOrDefault() == 1,
                JieSuanId = cost.SettlementId,
                YBJieSuanId = reg.YbSettlementNo,
                PatientId = cost.Id.ToString(),
                ZhuYuanDoctorId = reg.ZyDoctorId,
                ZhuYuanDoctor = !string.IsNullOrEmpty(reg.ZyDoctorId) && domain.DoctorMapLong.ContainsKey(reg.ZyDoctorId) ? domain.DoctorMapLong[reg.ZyDoctorId].ToString() : "",
                ChuYuanZhenDuan = reg.LeaveDiagName,
                ChuYuanZhenDuanCode = reg.LeaveDiagCode,
                ZhuYuanSurgery = reg.SurgeryName,
                ZhuYuanSurgeryId = reg.SurgeryCode,
                BingQing = reg.BingQing,
                BingZhongCode = reg.BingZhongCode,
                BingZhongName = reg.BingZhongName,
                ShengYuNo = reg.ShengYuNo,
                ShengYuType = reg.ShengYuType,
                ShengYuSurgeryType = reg.ShengYuSurgeryType,
                IsWanYu = reg.IsWanYu.GetValueOrDefault(),
                ShengYuWeeks = reg.ShengYuWeeks.GetValueOrDefault(),
                ShengYuCount = reg.ShengYuCount.GetValueOrDefault(),
                ShengYuBabies = reg.ShengYuBabies.GetValueOrDefault(),
                IsShengYuZaoChan = reg.IsShengYuZaoChan.GetValueOrDefault(),
                BingZhongType = reg.BingZhongType,
                RuYuanZhenDuanList = reg.RuYuanZhengDuan,
                ChuYuanDate = reg.LeaveTime ?? DateTime.Now,
                AreaType = string.IsNullOrEmpty(cost.AreaType) ? 0 : int.Parse(cost.AreaType),
                InsuplcAdmdvs = cost.InsuplcAdmdvs,
                ParticipantTelecom = reg.Telephone
            };
            // Falls back to DoctorMap when DoctorMapLong had no name; the name stays empty if
            // neither map has the id.
            if (string.IsNullOrEmpty(patient.ZhuYuanDoctor) && !string.IsNullOrEmpty(reg.ZyDoctorId))
            {
                patient.ZhuYuanDoctorId = reg.ZyDoctorId;
                patient.ZhuYuanDoctor = domain.DoctorMap.ContainsKey(reg.ZyDoctorId) ? domain.DoctorMap[reg.ZyDoctorId].ToString() : "";
            }
            return patient;
        }
    }
}
