/*
 * Handles the charging step that follows an outpatient registration. ToSettlementView checks the
 * incoming parameters, loads the registration and the billed settlement, and then splits by
 * patient kind: self-pay goes to ZiFeiSettlementSucc, while insurance patients pass a card read,
 * status checks, a duplicate-settlement check and a balance check before ShowShoufeiFrg runs.
 * ShowShoufeiFrg builds the charge-window dictionary through GetShoufeiParams and keeps it in
 * this.param. It then either opens the charge window or prints, with LoadYzDatasPrint fetching the
 * prescription rows for printing. GetShoufeiParams also changes the settlement and the shared
 * RegisterFareDetailList rows in place.
 */
using RenneZa.His.Common;
using RenneZa.His.Models.Db;
using RenneZa.His.Models.Model;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using RenneZa.His.Common.HisCache;
using Newtonsoft.Json;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.His.Common.Util;
using RenneZa.His.Models.Model;
using RenneZa.His.YiBao.Model;
using RenneZa.Common.Util;
using System.Windows;
using Newtonsoft.Json.Linq;
using System.Windows.Threading;
using System.Net.Http;
using RenneZa.Calling.Core;
using System.Windows.Controls;

namespace RenneZa.His.MenZhen.Fragments
{
    public partial class MenZhenGuaHaoViewModel : ListViewModel<object>
    {
        /// <summary>
        /// Builds the parameters first on every path. For insurance patients, a PrintGhdInterfaceId
        /// equal to ConstUtil.ONE means the advice rows are loaded for printing and then the charge
        /// window opens; any other value prints prescription text and closes the window. Being
        /// async void, callers cannot await it, and an exception thrown after an await is not
        /// returned to them.
        /// </summary>
        private async void ShowShoufeiFrg(bool isYBPatient, decimal amount, MzSettlement settlement, MzRegisterInfo resultRegModel)
        {
            try
            {
                var param = GetShoufeiParams(isYBPatient, amount, settlement, resultRegModel);
                // Keeps the latest dictionary on the instance; the delegates below capture the
                // same local dictionary.
                this.param = param;
                if (isYBPatient)
                {
                    if (DEFAULT.PrintGhdInterfaceId == ConstUtil.ONE)
                    {
                        // Awaited before the window opens, so print data for this flow number is
                        // loaded before the charge window gets its parameters.
                        await LoadYzDatasPrint(settlement.FlowNo);
                        WdFolatWindow.OnceExcute(delegate
                        {
                            this.WindowAction(WindowEvent.ShowShouFei, param);
                        }, "ShowShoufei");
                    }
                    else
                    {
                        // This branch never raises ShowShouFei. The charge window is skipped and
                        // the current window is closed once printing finishes.
                        await PrescriptionPrintForText(settlement.FlowNo, 3, PrescriptionPrintForTextAction.None);
                        this.window.Close();
                    }

                    //前置机不可用的情况下，需要医保客户端打印电子凭证
                    if (!FrontConditionCanUse())
                    {
                        // Runs after either branch, so on the text-print branch it is called after
                        // this.window.Close().
                        Order(resultRegModel.IdentifyCode, settlement.FlowNo);
                    }
                }
                else
                {
                    // Self-pay patients go straight to the charge window, with no print loading
                    // and no front-machine check.
                    WdFolatWindow.OnceExcute(delegate
                    {
                        this.WindowAction(WindowEvent.ShowShouFei, param);
                    }, "ShowShoufei");


                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Flattens the registration, the logged-in operator from his, the settlement and the fee
        /// rows into one string-keyed dictionary for the charge window. Keys that are unused here
        /// are still set, to empty strings, zeros or TipString.TipText. Besides returning the
        /// dictionary, it sets two fields on settlement and blanks several attributes on every
        /// RegisterFareDetailList row.
        /// </summary>
        private Dictionary<string, object> GetShoufeiParams(bool isYBPatient, decimal amount, MzSettlement settlement, MzRegisterInfo resultRegModel)
        {
            var param = new Dictionary<string, object>();
            param["Name"] = resultRegModel.Name; //病人姓名
            param["Phone"] = resultRegModel.Phone; //病人电话
            param["IdentifyCode"] = resultRegModel.IdentifyCode; //病人身份证
            param["Sex"] = resultRegModel.Sex;//病人性别
            param["Age"] = resultRegModel.Age;//年龄
            param["BirthDate"] = resultRegModel.BirthDate; //病人出生日期
            param["NationCode"] = ""; //病人国籍
            param["NationName"] = ""; //病人名族
            param["Address"] = resultRegModel.Address; //病人家庭住址
            param["RegisterId"] = resultRegModel.RegisterId;
            param["Mzhm"] = resultRegModel.MzHm;
            // Both totals get the same amount with two decimals, e.g. 12.5m becomes "12.50", using
            // the current culture's decimal separator.
            param["CostSum"] = amount.ToString("F2");                                  //总金额
            param["SelfCoverAmounts"] = amount.ToString("F2");                         //自费总金额 
            param["RegisterKind"] = SelBrlxValue;//病人类型
            // RegisterKindName comes from the selected patient type, while RegisterKind is set
            // again further down.
            param["RegisterKindName"] = Brlx[SelBrlxValue];//病人类型
            param["PoolArea"] = 0; //统筹区
            param["HospiCode"] = RenneZa.His.Common.His.his.HospitalCode; //医院代码
            param["ClinicId"] = 1;//费组ID
            // Plain concatenation with no separator, e.g. "H01" and "admin" give "H01admin".
            param["AdmDivCode"] = RenneZa.His.Common.His.his.HospitalCode + RenneZa.His.Common.His.his.UserAccount; //医院代码+医院账户
            param["CttDoctor"] = RenneZa.His.Common.His.his.UserName;
            param["AntAmo"] = 0;                            //抗生素药品总价
            param["ItemCode"] = "";                         //项目内码
            param["RuleControlResult"] = "";                //审核控制结果
            param["RuleControlHint"] = "";                  //审核控制提示
            param["RuleControlId"] = "";                    //审核控制 类型ID
            param["SequenceNo"] = "";                       //就诊编号 
            param["StaffID"] = RenneZa.His.Common.His.his.UserId;      //开方医生ID
            param["StaffName"] = RenneZa.His.Common.His.his.UserName;  //开方医生姓名
            param["DeptID"] = RenneZa.His.Common.His.his.DepartmentId;         //科室ID
            param["DeptName"] = RenneZa.His.Common.His.his.DepartmentName;     //科室名称
            param["Doctor"] = resultRegModel.DoctorId;      //咨询医生ID
            param["RegDate"] = DateTimeUtil.GetDateTime(DateTime.Now);//挂号日期
            param["RegDeptId"] = resultRegModel.DeptId;//诊室ID
            param["RegDeptName"] = "";     //诊室名称
            // Overwrites the RegisterKind set from SelBrlxValue above, so the dictionary ends up
            // with the registration's RegKind.
            param["RegisterKind"] = resultRegModel.RegKind;//挂号类型ID 
            param["RegisterStatus"] = resultRegModel.RegStatus;//-1:未诊,4:退号,5:已挂号,6:已诊,7:未诊已退号,8:已诊已退号
            param["TbModifyOldRecipe"] = "";//医保原始数据
            // One zero feeds both DiscountSum and settlement.DiscountReduction, so the dictionary
            // and the settlement show the same discount.
            decimal decimalResult = 0;
            param["DiscountSum"] = decimalResult;
            param["HospiName"] = TipString.TipText;
            param["InRegDate"] = "";    //挂号记录开始时间
            param["InRegOperDate"] = TipString.TipText; //操作员操作时间
            param["OperId1"] = TipString.TipText;        //挂号记录操作员id
            param["RegOperId"] = TipString.TipText;    //操作员id
            param["YsOperOrderDate"] = TipString.TipText;//开方时间
            param["YsOperId"] = "";     //开方医生id
            // Holds the number of fee detail rows as an int.
            param["RegDocName"] = RegisterFareDetailList.Count;
            settlement.DiscountReduction = decimalResult;
            settlement.IsFaDrug = 0;
            // Stored after the two settlement assignments above, so the object placed here already
            // carries them.
            param["PrintMzSetParams"] = settlement;
            // ToList iterates a snapshot, but the rows are the same objects, so the blanked
            // attributes are visible wherever RegisterFareDetailList is used afterwards.
            RegisterFareDetailList.ToList().ForEach(x =>
            {
                SetValueByAttrName(x, "YsOperDate", "");
                SetValueByAttrName(x, "YfOperDate", "");
                SetValueByAttrName(x, "ZfOperDate", "");
                SetValueByAttrName(x, "TyOperDate", "");
                SetValueByAttrName(x, "ItemPrice", "");
                SetValueByAttrName(x, "SpecialName", "");
                SetValueByAttrName(x, "SpecialName2", "");
                SetValueByAttrName(x, "Specification", "");
                SetValueByAttrName(x, "ItemEffect", "");
                SetValueByAttrName(x, "DiseCode", "");
                SetValueByAttrName(x, "DosageUnit", "");
            });

            var mzList = new List<MzSettCostViewModel>();
            // Rows are read dynamically, so a row lacking one of these members fails at run time
            // with a binder exception rather than at compile time. Money must be convertible to
            // decimal.
            foreach (dynamic item in RegisterFareDetailList)
            {
                // Sign is always 1, so every row enters the charge list as a positive amount.
                MzSettCostViewModel mzSettCostViewModel = new MzSettCostViewModel
                {
                    ItemName = item.ItemName,
                    Money = (decimal)item.Money,
                    CostCategoryType = item.CostCategoryType,
                    FinanceCode = item.FinanceCode,
                    Unit = item.Unit,
                    YbCode = item.YbCode,
                    Sign = 1
                };
                mzList.Add(mzSettCostViewModel);
            }
            param["MzSetCostViewModel"] = mzList;
            // Set explicitly to null so the key is present in the dictionary.
            param["SYS_ADMIN_PROPERTY"] = null;
            return param;
        }



        //执行结算页面
        /// <summary>
        /// 执行 医保、自费结算 
        /// </summary>
        /// <param name="param">结算页面需要的参数</param>
        private async void ToSettlementView(Dictionary<string, object> param)
        {
            // Checks run in a fixed order and the first failure shows a warning and returns. A
            // missing key or a null value makes ToString throw, because only empty or whitespace
            // strings are caught by the checks.
            try
            {
                var patientId = param["PatientId"].ToString();
                if (string.IsNullOrWhiteSpace(patientId))
                {
                    WDMessageBox.Show("病人信息为空，不允许结算", "警告", DialogIcon.Warning);
                    return;
                }

                var kindCode = param["RegisterKind"].ToString();
                if (string.IsNullOrWhiteSpace(kindCode))
                {
                    WDMessageBox.Show("病人类型为空，不允许结算", "警告", DialogIcon.Warning);
                    return;
                }

                var flowNo = param["FlowNo"].ToString();
                if (string.IsNullOrWhiteSpace(flowNo))
                {
                    WDMessageBox.Show("未选定流水号，不允许查看明细", "警告", DialogIcon.Warning);
                    return;
                }

                // The registration supplies RegKind for the insurance decision and IdentifyCode
                // and RegisterId for the insurance requests.
                MzRegisterInfo regModel = await HisRequestUtil.RequestWithBizTrace<MzRegisterInfo>(InvokeContext.me(), new HisRequestParams(FortuneUrl.MenZhen_Jz_GetOneRegInfo, param), "查询当前病人信息");

                //判断是否是医保挂号
                bool isYBPatient = DataDictIsYBReg(regModel.RegKind);
                //无论什么挂号，只要flag=0就走退号流程，flag=-1，就走直接退号.
                MzSettlementParams mzSettlementParams = new MzSettlementParams(FortuneUrl.Sheb_GuaHao_QuerySettInfo, param);
                // Queries the billed settlement with the same parameters; a null reply means there
                // is nothing to settle.
                MzSettlement zfSett = await HisRequestUtil.RequestWithBizTrace<MzSettlement>(InvokeContext.me(), mzSettlementParams, "获取记账数据");
                if (zfSett == null)
                {
                    WDMessageBox.Show($"该病人没有要结算的数据", "警告");
                    return;
                }
                // The self-funded amount falls back to 0 through ValueOrDefault when it has no
                // value.
                var amount = zfSett.CostAmountSelfFunded.ValueOrDefault(0);

                // A zero or negative amount blocks only self-pay. An insurance patient with amount
                // 0 still goes on to the card read.
                if (amount <= 0 && !isYBPatient)
                {
                    WDMessageBox.Show($"当前病人的个人自费金额为{amount}数值异常，不允许结算", "警告", DialogIcon.Warning);
                    return;
                }
                //如果是自费，处理流程
                if (!isYBPatient)
                {
                    // The self-pay path gets only the original parameters; amount, zfSett and
                    // regModel are not passed on.
                    ZiFeiSettlementSucc(param);
                    return;
                }

                //处理医保流程
                await YiBaoUtil.USReadCard(async (readResult) =>
                {
                    YBMenZhenPatient yBMenZhenPatient = this.GetYBMenZhenPatient(readResult);

                    #region 判断登记是否成功，不成功 务必退号
                    YiBaoQuery yiBaoQuery = new YiBaoQuery()
                    {
                        YiBaoDjId = yBMenZhenPatient.YiBaoDjId,
                        YiBaoNo = yBMenZhenPatient.YBJieSuanId,
                        OutpatientNo = flowNo,
                        RegId = regModel.RegisterId,
                        Id = patientId,
                        CzyId = RenneZa.His.Common.His.his.UserId,
                        CzyName = RenneZa.His.Common.His.his.UserName,
                        DisOrReg = "1",
                    };
                    //查询当前挂号医保结冱算记录的status
                    TuiHaoResult result = await HisRequestUtil.RequestWithBizTrace<TuiHaoResult>(InvokeContext.me(), new HisRequestParams(FortuneUrl.Sheb_GuaHao_YiBaoStatus, yiBaoQuery), "获取医保结算记录状态,用于退号限制");

                    // A null status reply lets the flow continue; only a non-null reply whose
                    // status differs from YBPayOk stops it.
                    if (result != null && result.YibaoPayStatus != YBPayStatus.YBPayOk.ValueInt())
                    {
                        WDMessageBox.Show($"该病人挂号医保没有处理完成不能结算，目前状态为:{result.YibaoPayStatus}", "警告", DialogIcon.Warning);
                        return;
                    }


                    #endregion
                    //获取医保结算，用于检查是否是医保已经结算过，一个病人一次挂号只允许结算一次
                    YbMzJiesuans ybMzJiesuan = await HisRequestUtil.RequestWithBizTrace<YbMzJiesuans>(InvokeContext.me(),
                        new YbMzJiesuansParams(FortuneUrl.Sheb_YB_YbzfGetByFlowNo, new
                        {
                            FlowNo = flowNo,
                            YibaoyType = 0
                        }), "检查当前挂号医保是否结算过");

                    // Any status above 0 counts as already settled; a null record or a status of 0
                    // or less continues.
                    if (ybMzJiesuan != null && ybMzJiesuan.YibaoPayStatus > 0)
                    {
                        WDMessageBox.Show($"该病人已经做过医保结算，不允许重复结算，{ybMzJiesuan.YibaoPayStatusName}", "警告", DialogIcon.Warning);
                        return;
                    }

                    // When the card read gave no registration id, it is looked up by flow number
                    // and ID card number. A null reply leaves it null, and it is still sent as v1
                    // below.
                    if (yBMenZhenPatient.YiBaoDjId.ValueOrDefault("") == "")
                    {
                        YiBaoDyParams dyParams = new YiBaoDyParams
                        {
                            MzNo = flowNo,
                            IdCardNo = regModel.IdentifyCode,
                        };

                        var res = await HisRequestUtil.RequestWithBizTrace<YBMenZhenPatient>(this, new HisRequestParams(FortuneUrl.YibaoXiaozhen_Gethzdjh, dyParams), "查询医保信息");
                        yBMenZhenPatient.YiBaoDjId = res?.YiBaoDjId;
                    }

                    //检查医保余额是否够 
                    APIRequestParams newParams = new APIRequestParams(FortuneUrl.YibaoApi_Sink_Checkyeds);
                    // The values are passed under the positional keys v1 to v5, with djOrRegid
                    // marking v1 as a registration id.
                    newParams.SetParam("")
                    .SetParam("djOrRegid", RegIdOrDjid.Djid.ValueInt())
                    .SetParam("FlowNo", flowNo)
                    .SetParam("v1", yBMenZhenPatient.YiBaoDjId)
                    .SetParam("v2", yBMenZhenPatient.YiBaoCardNo)
                    .SetParam("v3", YbPubParams.YbBzz.DjlxMzhj)
                    .SetParam("v4", RenneZa.His.Common.His.his.UserId)
                    .SetParam("v5", RenneZa.His.Common.His.his.UserName);

                    // Default parameters are applied after the specific ones and before the
                    // request is sent.
                    SetDefaultParameter(this, newParams);
                    var dict = await HisRequestUtil.RequestWithBizTrace<Dictionary<string, object>>(InvokeContext.me(), newParams, "检查医保余额是否够");

                    // A null reply is reported as insufficient balance.
                    if (dict == null)
                    {
                        WDMessageBox.Show($"病人医保余额不足", "警告");
                        return;
                    }

                    // The dictionary indexer throws if the TipPatTreat key is absent. An empty
                    // flag stops the flow and shows it together with the serialized TipPatientWarn
                    // entry.
                    var id = dict[TipString.TipPatTreat].GetStr("");
                    if (id == "" || id == "")
                    {
                        WDMessageBox.Show($"医保检查falg值为：{id}-提示:{JsonConvert.SerializeObject(dict[TipString.TipPatientWarn])}", "警告");
                        return;
                    }

                    // Not awaited, since ShowShoufeiFrg is async void; the callback finishes while
                    // printing or window opening may still be running.
                    this.ShowShoufeiFrg(true, amount, zfSett, regModel);
                });
            }
            catch (Exception ex)
            {
                throw;
            }
        }

        /// <summary>
        /// Maps six entries of the card-read dictionary by TipString keys. A missing key throws
        /// KeyNotFoundException and a null value throws on ToString. AreaType is the only field
        /// converted to a number, through NumberUtil.ToInt.
        /// </summary>
        private YBMenZhenPatient GetYBMenZhenPatient(Dictionary<String, Object> data)
        {
            //身份证类型卡号
            return new YBMenZhenPatient
            {
                YiBaoDjId = data[TipString.TipPati].ToString(),// 登记号ID
                YBPayType = data[TipString.TipPati2].ToString(),//市民卡/医保卡类型参保类别（1001市民卡，1101安卡医保卡） //市民卡ID
                InsureType = data[TipString.TipPati3].ToString(),  //社保卡号
                YBJieSuanId = data[TipString.TipPati4].ToString(),// 结算ID
                GeRenCode = data[TipString.TipPati5].ToString(),  //个人编码 
                AreaType = NumberUtil.ToInt(data[TipString.TipPati6].ToString(), 0)                              //统筹区类型
            };
        }

        /// <summary>
        /// 加载数据用于打印
        /// </summary>
        /// <param name="flowNo"></param>
        /// <returns></returns>
        private async Task LoadYzDatasPrint(string flowNo)
        {
            // Builds one query: rows matching this outpatient number, with five extra B-table
            // columns added to the query fields. It asks for page 1 of size 1000 and hands the
            // page to MedicalAdvicePrintExcelForText for printing.
            try
            {
                QueryWrapper wrapper = new QueryWrapper();
                wrapper.AddCondition(OutpatientPrescriptionParam.OUTPATIENT_NO, flowNo, TipString.TipLltaysf, typeof(String));
                var fields = wrapper.GetFields();
                // The extra fields are keyed by TipString constants and map to columns of the
                // table aliased B.
                fields[TipString.TipWlp] = "B.Pickings";//医嘱费用表
                fields[TipString.TipWlpOne] = "B.IsCharge";//医嘱费用表 
                fields[TipString.TipWlpTwo] = "B.AmountPerTime";//每次用量
                fields[TipString.TipWlpThree] = "B.UseTime";//使用周期
                fields[TipString.TipWlpFour] = "B.Unit ";//使用单位
                var sortExp = wrapper.GetSortName();
                HisRequestParams newParams = new HisRequestParams(FortuneUrl.MenZhen_Jz_GetMedicalAdvice, null);
                // Only the first 1000 rows are requested, so any rows beyond that are not printed.
                newParams.SetParam(OffsetLimit.PAGE_SIZE, 1000);
                newParams.SetParam(OffsetLimit.PAGE_NUM, 1);


                newParams.SetParam(Order.SORT, sortExp);
                // TOTAL_COUNT is sent as -1 together with the paging values.
                newParams.SetParam(BaseQueryConstant.TOTAL_COUNT, -1);

                newParams.SetQueryFields(fields);
                Page page = await HisRequestUtil.DoPageRequest(this, newParams);


                MedicalAdvicePrintExcelForText(page);
            }
            catch (Exception ex)
            {
                throw;
            }
        }
    }
}
