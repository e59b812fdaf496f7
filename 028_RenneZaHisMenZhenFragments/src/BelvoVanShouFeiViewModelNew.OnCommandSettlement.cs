using Renneza.Service.Client;
using RenneZa.His.Common;
using RenneZa.His.Common.HisCache;
using RenneZa.His.Common.Util;
using RenneZa.His.Models.Db;
using RenneZa.His.Models.Model;
using RenneZa.His.MenZhen.Fragments.ShouFei;
using RenneZa.His.MenZhen.Models;
using RenneZa.His.MenZhen.Util;
using RenneZa.His.YiBao.Model;
using RenneZa.His.YiBao.Service;
using RenneZa.His.YiBao.Util;
using ApiV2 = RenneZa.Api.V2;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Dynamic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Newtonsoft.Json;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;

namespace RenneZa.His.MenZhen.Fragments
{
    public partial class BelvoVanShouFeiViewModelNew : ListViewModel<ExpandoObject>
    {
        private void FilterOpenDatas()
        {
            // Any failure is swallowed, and finally hides the loading indicator either way.
            try
            {
                Loading?.Show();
                // With no visit types loaded, OpenYiZhuViewDatas keeps its previous list.
                if (JiuZhenTypeDatas.Count > 0)
                {
                    string patientAge = BingRenAge;
                    // The sex is null when none is selected, and the cache lookup then gets a null
                    // sex.
                    string patientSex = XingBieItem?.Value;

                    OpenYiZhuViewDatas = HisLocalCacheUtil.YiZhuDatasForPatient(HisLocalCacheUtil.Mz_Flag, patientAge, patientSex);
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                Loading?.Hide();
            }
        }

        private bool ValidateInput(string input, out string errorMessage)
        {
            errorMessage = "";

            // input must not be null, since Length is read first.
            if (input.Length != 7)
            {
                errorMessage = "输入必须为7位数字";
                return false;
            }
            if (!input.All(char.IsDigit))
            {
                errorMessage = "输入必须全部为数字";
                return false;
            }
            // 将字符串转换为整数进行范围检查
            if (int.TryParse(input, out int numberValue))
            {
                if (numberValue < 1 || numberValue > 9999999)
                {
                    errorMessage = "数字必须在1到9999999之间";
                    return false;
                }
            }
            else
            {
                errorMessage = "数字转换失败";
                return false;
            }
            if (input.All(c => c == '0'))
            {
                errorMessage = "输入不能全为0";
                return false;
            }

            return true;
        }

        async internal void GetLastRegisterInfo()
        {
            // This is async void, so an exception escaping here would reach the dispatcher
            // unhandled. It is shown as a warning instead.
            try
            {
                FindRegInfo(ShenFenZhengCode);
            }
            catch (global::System.Exception ex)
            {
                Messager.Warning(ex.Message);
            }
            finally
            {
            }
        }

        /// <summary>
        /// Fetches the next invoice number into InvoiceNumberInfo (getFPcode).
        /// </summary>
        async internal void GetInvoiceNumber()
        {
            try
            {
                getFPcode(null);
            }
            catch (global::System.Exception ex)
            {
                Messager.Warning(ex.Message);
            }
            finally
            {
            }
        }

        private void AfterYbTypeChanged()
        {
            // BingRenTypeItem must be set, because reading Value on null throws outside the try.
            var 病人类型 = BingRenTypeItem;
            string brlx = 病人类型.Value;
            //病人类型只设置门诊的可选项
            var filter = new Dictionary<string, dynamic>() {
                { "Brlx",brlx },
                { "Category",SysConstant.MZ }
                };
            try
            {
                var result = HisLocalCacheUtil.LoadTableData(CacheConstant.O_MEDICAL_TYPE, filter, CacheConstant.O_MEDICAL_TYPE);
                // ToDictionary throws on a duplicate "value". The empty catch then leaves
                // MenZhenTypeDatas unchanged and skips ClearDataAction, but the insurance download
                // below still runs.
                MenZhenTypeDatas = result.ToDictionary(e => Renneza.Service.Client.Data.DataUtil.GetItemValue(e, "value"), e => e);
                ClearDataAction?.Invoke();
            }
            catch
            {

            }

            // The fee download runs only for insurance patient types and never while isHistoryData
            // is set.
            if (YBCommUtil.IsYbPatient(NumberUtil.ToInt(brlx)) && !isHistoryData)
            {
                //医保病人款项费用信息下载
                OnCommandExtract(null);
            }
        }

#if false // another version's settlement, written against a settlement framework no part has (see README "Left out"); the save command runs BelvoVanBaoCun
        /// <summary>
        /// This checks the grid, diagnosis and prescription hash, then settles through the
        /// insurance API or hands off to the self-pay view.
        /// </summary>
        internal async void OnCommandSettlement(object obj)
        {
            if (YaoPinDgDatas == null)
            {
                Messager.Remind("药品定岗不能为空");
                return;
            }
            var tempPrescription = new List<dynamic>();
            YaoPinDgDatas.ForEach(c =>
            {
                tempPrescription.Add(c);
            });

            //暂时选中第1行并提示
            if (StaticPrescriptionGrid.ItemsSource != null)
            {
                // With nothing selected, the first row is selected so that SelectedItem is not
                // null below.
                if (StaticPrescriptionGrid.SelectedIndex < 0)
                    StaticPrescriptionGrid.SelectedIndex = 0;
                // A selected row missing from the drug list is put first in the local copy. When
                // the package spec is below the ordered amount in prescription units, the user is
                // told the item will be split.
                var res_1 = tempPrescription.FirstOrDefault(x => x.yizhuId == (StaticPrescriptionGrid.SelectedItem as dynamic).yizhuId);
                if (res_1 == null)
                {
                    var selectItem = (StaticPrescriptionGrid.SelectedItem as dynamic);
                    if (selectItem.ypgg.longData < selectItem.useNumber.longData && selectItem.specificationsUnit.value == SysConstant.YAOPIN_CF_JLDW)
                    {
                        Messager.Remind(string.Format("【{0}】处方单位超过了药品包装规格，系统将自动拆零！", selectItem.item_Name.Value));
                    }
                    tempPrescription.Insert(0, selectItem);
                }
                else StaticPrescriptionGrid.SelectedIndex = 0;
            }

            if (ybPatientInfo == null)
            {
                MessageBox.Show("没有病人信息");
                return;
            }

            // The dialog is created before any early return inside the try. The outer finally
            // closes it on every path, including the diagnosis and empty-detail returns.
            var dialog = new Loading(YbWidgetDialog.Instance(), "正在结算，请稍后...");
            try
            {
                // Sorting by item code, then specification, fixes which detail comes first in
                // recipeRequestBody, and the Mode check below depends on that.
                YaoPinDgDatas = new ObservableCollection<ExpandoObject>(YaoPinDgDatas.OrderBy(x => ((dynamic)x).item_Code).ThenBy(x => ((dynamic)x).yaoPin_GuiGe));
                if (YaoPinDgDatas == null)
                {
                    Messager.Remind("处方明细不能为空");
                    return;
                }
                dialog.Show();
                // The invoice number is read before the settlement call may replace it, so HispNo
                // below carries the number shown at the start.
                var fp_no = btFp_No.Text;
                /*检测诊断*/
                if (!StaticBoardinfo.ZDinfo.Any(c => (c.IsCheck = c.icdJb == 0) == true))
                {
                    MessageBox.Show("请录入诊断!");
                    return;
                }

                var his = (RenneZa.His.Common.His)RenneZa.His.Common.His.his;
                // String concatenation binds tighter than ??, so a null card code adds nothing and
                // the file time alone feeds the hash.
                string cf_Code = $"{his.HospitalCode}-" + ((DateTime.Now.ToFileTime().ToString() + ybPatientInfo?.CardCode ?? "").GetMd5HashCode(8));

                ///先保存数据/////
                var 病人类型 = BingRenTypeItem as dynamic;
                string brlx = 病人类型.Value;
                MzRegisterInfo registerInfo = GetMzRegisterInfo(brlx.ToInt());

                var recipeRequestBody = ModelUtil.ConvertRecipeRequestBody(YaoPinDgDatas, cf_Code, ZhenDuanCode, TextZhenDuan, YiBaoJieSuan.DataContext as YbSuanBoard, GetIntegerAge(BingRenAge));
                //项目费用
                CostRequestBody costRequestBody = ModelUtil.ConvertCostRequestBody(YaoPinDgDatas, cf_Code);

                var preDetail = recipeRequestBody.details.First();
                var preJieSuan = recipeRequestBody.InvoiceDetail;
                // The hash uses the first detail after the sort above, so this.Mode must have been
                // built from doctId, deptCode and name of that same first detail. A change in
                // doctor, department or first item throws here, and the outer catch shows the
                // message.
                string mode = $"{his.HospitalCode}-" + (preDetail.doctId + preDetail.deptCode + preDetail.name).GetMd5HashCode();
                if (mode != this.Mode)
                {
                    throw new BusinessException("?该处方信息已经变更，请重新 -可以收费前获取项目费用和处方！");
                }



                // Patients with CbFlag "3" get only a printed cost sheet, with the whole total as
                // self-pay and a zero insurance amount, and settlement stops here. Past this block
                // isLocal is always false.
                var isLocal = ybPatientInfo.CbFlag == "3"; //是异地病人
                if (isLocal)
                {
                    PrintSettCostService std = new PrintSettCostService();
                    var printInfo = new PrintSettCostViewModel
                    {
                        Ghlx = 2,
                        IsYb = false,
                        Title = "处方信息",
                        PatientInfo = GetMzPatient().ToDictionary(),
                        SettIndex = 1,
                        SettIndexTotal = 1,
                        SettCostList = OnSettCostListChange(),
                        Doctor = LoginMrg.getUser().userName,
                        YbPatientInfo = ybPatientInfo,
                        SelfAmount = preJieSuan.total,
                        SelfBalanceAmount = preJieSuan.total,
                        SelfPrepayAmount = preJieSuan.total,
                        IcdCode = ZhenDuanCode,
                        IcdName = TextZhenDuan,
                        Sid = "第一联",
                        YbAmount = 0
                    };
                    await std.PrintWithWordss(printInfo);
                    msgShowFlagP = false;
                    return;
                }

                // There is one empty charge entry per cost detail, so the two counts match.
                IEnumerable<YBChargeInfo> YBChargeInfos = costRequestBody.details.Select(p => new YBChargeInfo { }).ToList();
                registerInfo.InvoiceNo = btFp_No.Text;

                var es = await TryExecuteAsync(() => started(recipeRequestBody, registerInfo, YBChargeInfos, isLocal));
                if (es.Success == false)
                {
                    Messager.Warning(es.Message);
                    return;
                }
                var chuFangResult = es.DynamicResult;

                if (chuFangResult.ybresult.Success == true)
                {
                    // The invoice box takes the returned number only when ybresult succeeded.
                    btFp_No.Text = chuFangResult.ybresult.UpdateFpNo;
                }
                else
                {
                    Messager.Warning(es.Message);
                    return;
                }
                if (dialog != null)
                {
                    dialog.text.Text = "正在取医保结算结果,请稍等！";
                }
                try
                {
                    var chuFangInfo = chuFangResult.ybresult.MedInsuResult;

                    var param = new Dictionary<string, dynamic>
                    {
                        { "MedicalTypeCode",brlx.ToString() },
                        { "PatName",BingRenName },
                        { "PatIdCard",ShenFenZhengCode },
                        { "PatIdCardType","1" },
                        { "PatAge",string.IsNullOrWhiteSpace(BingRenAge) ? "1" : BingRenAge },
                        { "PatientGender",XingBieItem == null ? SysConstant.GENDER_UNKNOWN : (XingBieItem as dynamic).Value },
                        { "PatCode",CardNoText.Text },
                        { "ContactTel",string.IsNullOrWhiteSpace(Lxdh) ? SysConstant.PatientTelDefault : Lxdh},
                        { "SaleNo",cf_Code},//处方流水号

                        { "BillInfo",chuFangInfo },//返回数据结果集合
                        { "HispNo",fp_no},//发票号
                        { "YbSuanBoard",(YiBaoJieSuan.DataContext as YbSuanBoard)},//结算预览数据
                        { "ZhenDuanCode",ZhenDuanCode},//诊断代码
                        { "ZhenDuanName",TextZhenDuan},//诊断名称
                        { "recipeRequestBody",recipeRequestBody },
                        { JsConstantUtil.DataSouce,chuFangResult.datasource},
                    };

                    // Self-pay patients skip SettlementMz and go straight to the self-pay view
                    // with the pre-settlement result.
                    if (!YBCommUtil.IsYbPatient(brlx.ToInt()))
                    {
                        SetFromSource(registerInfo, param);
                        ToSettlementView(param, chuFangInfo);
                        Messager.Hide();
                    }
                    else
                    {
                        //返回数据结果集合分析
                        MedInsuResult数据 MedInsuResult = new MedInsuResult数据(chuFangInfo);

                        long userId = his.UserId;
                        string doctorName = his.UserName;


                        var 科室名称 = his.KeShiDatas.FirstOrDefault(e => e.GetValue("value") == KaiDanKeShiCode).GetValue("text");

                        // The client is disposed when this block ends, so mzPresApi is used only
                        // inside it, including by the awaited settlement.
                        using (var mz = HisGlobal.MzApiClient)
                        {
                            var mzPresApi = mz.MzPresAPI;

                            {
                                // Fourteen digits from the local clock fit in a long. Two
                                // prescriptions made in the same second get the same number.
                                long yzNo = long.Parse(DateTime.Now.ToString("yyyyMMddHHmmss"));
                                string regNo = "";
                                var prescriptions = new List<MzPrescription>();
                                prescriptions.Add(new MzPrescription
                                {
                                    RecipeNo = yzNo,
                                    Status = 1, //原始下达
                                    Type = Convert.ToInt32(病人类型.Value), //病人类型就写病人类型
                                    OprType = 1,
                                    OprName = doctorName,
                                    OprDate = DateTime.Now,
                                    OprId = userId,
                                    DoctorName = doctorName,
                                    DoctorId = userId,
                                    DeptId = Convert.ToInt64(KaiDanKeShiCode),
                                    DeptName = 科室名称,
                                    IcdCode = ZhenDuanCode,
                                    IcdName = TextZhenDuan,
                                    VisitDate = SysCache.Get().NowServerDateTime,
                                    TotAmt = Convert.ToDecimal(tbJie.Text),
                                    Amt = Convert.ToDecimal(tbJie.Text),

                                    RegNo = regNo,
                                    Name = BingRenName,
                                    Sex = (XingBieItem as dynamic)?.Value,
                                });

                                var localFees = GetLocalFees(prescriptions);
                                Loading?.Hide();
                            }

                            var jsRes = await TryExecuteAsync(async () =>
                            {
                                if (LoadingText != null)
                                    LoadingText.Text = "正在结算，请稍后...";
                                ApiV2.ResponseResult<SettMzResponseData> result;
                                if (YBCommUtil.IsYbPatient(brlx.ToInt()))
                                {
                                    string yBPayType = "1";
                                    // brlx 2, 3 and 5 keep their own value, and any other value,
                                    // e.g. 4, pays as "1".
                                    switch (brlx.ToInt())
                                    {
                                        case 2:
                                            yBPayType = "2";
                                            break;
                                        case 3:
                                            yBPayType = "3";
                                            break;
                                        case 5:
                                            yBPayType = "5";
                                            break;
                                        default:
                                            break;
                                    }
                                    registerInfo.YbCard = ybPatientInfo.PersonCode;
                                    registerInfo.setPayInfo("", yBPayType, ybPatientInfo.InsuCode, ybPatientInfo.FeeRatio.ToString());
                                    param.Add("registerInfo", registerInfo);
                                    YBCommUtil.SetYbParam(param, yBPayType);
                                }

                                result = await mzPresApi.SettlementMz(param);

                                return result;
                            });

                            LoadingText.Text = LoadingTextInitStr;
                            if (jsRes.Success == false)
                            {
                                Messager.Warning(jsRes.Message);
                                return;
                            }

                            if (YBCommUtil.IsYbPatient(brlx.ToInt()))
                            {
                                if (jsRes.Result.ybDetails != null)
                                {
                                    param[Constant.OtherSettCostList] = JsonUtil.ParseJSONArray(jsRes.Result.ybDetails).ToList();
                                }
                                param[Constant.YbAmount] = Convert.ToDouble(jsRes.Result.ybPaysum).ToMoneyStr();
                                param[Constant.ZFAmount] = Convert.ToDouble(jsRes.Result.personPaysum).ToMoneyStr();

                                param.Add(YbConstant.FormType, YBFormType.处方);
                                param.Add(YbConstant.LoadInfo, MedInsuResult);
                                param[Constant.YbJieSuanId] = MedInsuResult.data1.medinsu_setl_id;
                            }

                            // These fields come from the settlement response and must be set
                            // before SetFromSource, so the settlement view gets the register and
                            // balance numbers from the server.
                            registerInfo.OprId = jsRes.Result.operatorId.ToInt();
                            registerInfo.OprName = jsRes.Result.operatorName;
                            registerInfo.RegNo = jsRes.Result.registerNo;
                            registerInfo.BalanceNo = jsRes.Result.balanceNo;

                            SetFromSource(registerInfo, param);
                            ToSettlementView(param, chuFangInfo);
                        }
                    }
                }
                catch (Exception ex)
                {
                    Messager.Warning("医保处理异常: " + ex.Message);
                }
                finally
                {
                    if (dialog != null)
                    {
                        // The dialog is closed here and again in the outer finally. Its text is
                        // reset for the next time it is shown.
                        dialog.Close();
                        dialog.text.Text = "正在委托医保处理,请稍等！";
                    }
                }
            }
            catch (Exception e)
            {
                Messager.Warning("程序运行异常: " + e.Message);
            }
            finally
            {
                dialog.Close();
            }
        }
#endif

        private MzRegisterInfo GetMzRegisterInfo(int brlx)
        {
            var registerInfo = new MzRegisterInfo
            {
                Name = BingRenName,
                PyCode = PyWbCode.getPyCode(BingRenName).ToLower(),
                WbCode = PyWbCode.getWbCode(BingRenName).ToLower(),
                PersonCode = ybPatientInfo?.Id,
                Sex = XingBieItem?.Value,
                Age = BingRenAge,
                AgeUnit = "1",
                BirthDate = DateTimeUtil.GetDateTime(PatientBirthday, DateTimeUtil.DateFormatShort),
                Address = "",

                MedicalTypeCode = brlx,
                YbCard = ybPatientInfo?.CardCode,
                HospitalCode = Common.His.his.HospitalCode,
                IdentifyType = 1, //身份证件
                IdentifyCode = ShenFenZhengCode,
                OperatorId = Common.His.his.UserId,
                OperatorName = Common.His.his.UserName,

                IcdCode = ZhenDuanCode, //已录入诊断信息

                IcdName = TextZhenDuan,
                DoctorId = NumberUtil.ToLong(KaiDanDoctorValue),
                DoctorName = KaiDanDoctorText,
                DeptId = NumberUtil.ToLong(KaiDanKeShiCode), //开单科室
                DeptName = KaiDanKeShiName,
                RegKind = MenZhenValue,//医保-门诊-急诊
                RegType = 1, //挂号类型，此版本默认：初诊
                RegStatus = NumberUtil.ToInt(JiuZhenState),
                CardId = "",
                LinkMan = "",
                Phone = Lxdh,
                IsRevisit = false,
                RegSource = 4,


            };

            // For self-pay patients with an editable medical code, the card field takes the typed
            // code.
            if (!YBCommUtil.IsYbPatient(brlx)
                && IsEditYLZH)
            {
                registerInfo.YbCard = YiLiaoCode;
                // The last registration's card replaces the typed code only when both the ID
                // number and the name match.
                if (LastMzRegisterInfo != null
                    && LastMzRegisterInfo.IdentifyCode == ShenFenZhengCode
                    && LastMzRegisterInfo.Name == BingRenName)
                {
                    registerInfo.YbCard = LastMzRegisterInfo.YbCard;
                }
            }
            return registerInfo;
        }

        public List<MzSettCostViewModel> GetSettCostList()
        {
            var settCostList = new List<MzSettCostViewModel>();

            long index = 0;
            long yzNo = long.Parse(DateTime.Now.ToString("yyyyMMddHHmmss"));
            // A null grid yields an empty list.
            YaoPinDgDatas?.ToList<dynamic>().ForEach((o) =>
            {
                // index starts at 0 and rises by one per row, and all rows share yzNo.
                settCostList.Add(((ExpandoObject)o).ToMzSettCost(yzNo, index++));
            });
            return settCostList;
        }

        private void ToSettlementView(Dictionary<string, dynamic> param, dynamic chuFangInfo)
        {
            param[Constant.FormState] = "1";
            // BingRenTypeItem.Value must parse as an int, because int.Parse throws outside the
            // try.
            if (YBCommUtil.IsYbPatient(int.Parse(BingRenTypeItem.Value)))
            {
                try
                {
                    // The walk-in pricing hands over its one prescription, which the insured settlement
                    // posts as huanJiaoDais.
                    var prescriptions = new List<MzPrescription>();
                    prescriptions.Add(chuFangInfo);
                    param[BillFeeModule.HUANGJIAODAIS_FIELD] = prescriptions;
                    // as gives null if the entry is not a List<MzSettCostViewModel>. A missing key
                    // throws, and the catch shows it as a warning.
                    var settCostList = param[Constant.SettCostList] as List<MzSettCostViewModel>;
                    var yBJieSuanView = new ShouFei.YiBaoJieSuanFragment(param, prescriptions, settCostList);

                    yBJieSuanView.SetYBService(ybService, ybPatientInfo, true);
                    // Both views print the receipt through the same handler once settlement
                    // succeeds.
                    yBJieSuanView.ActionFragmentSuccClosed += ZiFeiSettlementSucc;
                    Fragment.FragmentStackPush(new FragmentHolder(yBJieSuanView, false), -1);
                }
                catch (Exception ex)
                {
                    Messager?.Warning(ex.Message);
                }
            }
            else
            {
                ShouFei.ZiFeiFragment ziFeiFragment = new ShouFei.ZiFeiFragment(param);

                ziFeiFragment.ActionFragmentSuccClosed += ZiFeiSettlementSucc;
                Fragment.FragmentStackPush(new FragmentHolder(ziFeiFragment, false), -1);
            }
        }



        private async void ZiFeiSettlementSucc(Dictionary<string, dynamic> param)
        {
            JieSuanResultDoneFun(param);
        }

        /// <summary>
        /// All five keys must be present and non-null. A missing key throws KeyNotFoundException,
        /// and a null value fails on ToString.
        /// </summary>
        private YBMenZhenPatient GetYBMenZhenPatient(Dictionary<string, dynamic> param)
        {
            return new YBMenZhenPatient()
            {
                YiBaoDjId = param[KeyConst.KEY_YIBAO_DJID].ToString(),
                YBPayType = param[KeyConst.KEY_YB_PAYTYPE].ToString(),
                InsureType = param[KeyConst.KEY_INSURE_TYPE].ToString(),
                YBJieSuanId = param[KeyConst.KEY_YIBAO_JSID].ToString(),
                GeRenCode = param[KeyConst.KEY_YB_GRBH].ToString()
            };
        }
    }
}
