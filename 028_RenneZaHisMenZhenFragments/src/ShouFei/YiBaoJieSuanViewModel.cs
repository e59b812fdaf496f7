/*
 * Runs the outpatient medical-insurance settlement dialog. Init checks the incoming param
 * dictionary and loads diagnosis rows. It can run an insurance pre-settlement that fills the
 * amounts, then loads pay types and picks an invoice number. The bound amount properties recompute
 * the payable and change values whenever the discount or the cash received is edited.
 * OnCommandSettlement validates, writes fields into the shared param dictionary and may run a
 * smart audit. MzSettlement then settles with the insurer, takes the patient's payment, posts
 * everything to the HIS service and confirms with the insurer only when that post succeeds. param,
 * the prescription lists and the insurance objects are shared from Init through settlement, and
 * isSettFlag blocks a second settlement and closing while one runs.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Dynamic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using Newtonsoft.Json;
using RenneZa.Api.V2.His.Api;
using RenneZa.His.Common;
using RenneZa.His.Common.Util;
using RenneZa.His.Models.Db;
using RenneZa.His.Models.Model;
using RenneZa.His.MenZhen.Util;
using RenneZa.His.YiBao.Exceptions;
using RenneZa.His.YiBao.Model;
using RenneZa.His.YiBao.Service;
using RenneZa.ThirdParty.Interface.SmartAudit;
using RenneZa.ThirdParty.Interface.Pay;
using RenneZa.Common.Command;
using RenneZa.Common.Extension;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using Renneza.Service.Client;
using RenneZa.ThirdParty.Interface.ElectronicInvoice;

namespace RenneZa.His.MenZhen.Fragments.ShouFei
{
    using His = RenneZa.His.Common.His;

    /// <summary>
    /// Bound values live in the inherited key/value store read by GetString, GetDecimal and the
    /// other getters and written by SetValue. Loading, Messager and ModuleId are not declared here
    /// and come from the inherited view model.
    /// </summary>
    public class YiBaoJieSuanViewModel : ListViewModel<object>
    {
        /// <summary>
        /// Must be set before Init or settlement runs: error paths and the success path call
        /// Fragment.Close, MzSettlement passes it to the pay service, and its
        /// ActionFragmentSuccClosed callback receives param.
        /// </summary>
        public YiBaoJieSuanFragment Fragment;
        /// <summary>
        /// Kept by reference from Init and changed in place by settlement, so the caller's
        /// dictionary carries every field written here when it comes back through
        /// ActionFragmentSuccClosed.
        /// </summary>
        private Dictionary<string, object> param;
        /// <summary>
        /// Prescription headers; each one's cost lines in chuFangFareList are found by matching
        /// PrescriptionCode to Code.
        /// </summary>
        private List<MzPrescription> chuFangList;
        private List<MzSettCostViewModel> chuFangFareList;
        /// <summary>
        /// Raw diagnosis rows from the service, as returned. Settlement sends them to the server
        /// and derives the other-diagnosis strings from them.
        /// </summary>
        private List<Object> diagListInit;
        /// <summary>
        /// Rows rebuilt as ExpandoObjects with insurance field names, attached to
        /// YBMenZhenPatient.DiagList.
        /// </summary>
        private List<object> diagList;
        // 医保相关
        public YBService ybService;
        /// <summary>
        /// Built during pre-settlement, or in MzSettlement when there is none, and passed again to
        /// MenZhenJieSuanConfirm after a successful post.
        /// </summary>
        private YBMenZhenPatient ybMzPatient;
        /// <summary>
        /// Can be preset from outside or handed in as param["YbPatientInfo"]; otherwise the
        /// pre-settlement queries it. It stays null when no pre-settlement runs and nobody sets it.
        /// </summary>
        public YBPatient ybPatientInfo;
        /// <summary>
        /// When true, the diagnosis row is built from param fields, and both the diagnosis-update
        /// post and the smart audit are skipped.
        /// </summary>
        public bool isMzBelvoVan = false;
        /// <summary>
        /// True while a settlement is running. OnCommandSettlement and OnCommandClose read it to
        /// refuse a second click or a close.
        /// </summary>
        private bool isSettFlag = false;

        #region 属性绑定

        /// <summary>
        /// 患者姓名
        /// </summary>
        public String SickName
        {
            get { return GetString("SickName"); }
            set { SetValue(value, "SickName"); }
        }

        /// <summary>
        /// 性别
        /// </summary>
        public String Sex
        {
            get { return GetString("Sex"); }
            set { SetValue(value, "Sex"); }
        }

        /// <summary>
        /// 发票号
        /// </summary>
        public String FPHM
        {
            get { return GetString("FPHM"); }
            set { SetValue(value, "FPHM"); }
        }

        /// <summary>
        /// 总费用
        /// </summary>
        public Decimal ZongFeiYong
        {
            get { return GetDecimal("ZongFeiYong"); }
            set { SetValue(value, "ZongFeiYong"); }
        }

        /// <summary>
        /// 报销金额
        /// </summary>
        public Decimal BaoXiaoJinE
        {
            get { return GetDecimal("BaoXiaoJinE"); }
            set { SetValue(value, "BaoXiaoJinE"); }
        }

        /// <summary>
        /// 应收金额
        /// </summary>
        public Decimal YingShouJinE
        {
            get { return GetDecimal("YingShouJinE"); }
            set { SetValue(value, "YingShouJinE"); }
        }

        /// <summary>
        /// 优惠减免
        /// </summary>
        public String YouHuiJianMian
        {
            get { return GetString("YouHuiJianMian"); }
            set
            {
                // The steps run in this order because setting ShouKuanXianJin fires its own
                // setter, which computes TuiKuan against the old XianJinZhiFu. XianJinZhiFu is
                // updated afterwards and TuiKuan is then recomputed. Example: YingShouJinE 100.00
                // and discount "0.3" give ShiShouJinE 99.70, cash received "99.70", cash payable
                // 99.70 and change 0.
                SetValue(value, "YouHuiJianMian");
                // The discount is taken from YingShouJinE, the amount left after reimbursement,
                // not from ZongFeiYong.
                ShiShouJinE = YingShouJinE - NumberUtil.ToDecimal(value);
                ShouKuanXianJin = ShiShouJinE.ToString();

                XianJinZhiFu = ShiShouJinE;
                TuiKuan = NumberUtil.ToDecimal(ShouKuanXianJin) - XianJinZhiFu;
            }
        }

        /// <summary>
        /// 实收金额
        /// </summary>
        public Decimal ShiShouJinE
        {
            get { return GetDecimal("ShiShouJinE"); }
            set { SetValue(value, "ShiShouJinE"); }
        }

        /// <summary>
        /// 现金支付（患者实际付款）
        /// </summary>
        public Decimal XianJinZhiFu
        {
            get { return GetDecimal("XianJinZhiFu"); }
            set { SetValue(value, "XianJinZhiFu"); }
        }

        /// <summary>
        /// 收款现金
        /// </summary>
        public String ShouKuanXianJin
        {
            get { return GetString("ShouKuanXianJin"); }
            set
            {
                SetValue(value, "ShouKuanXianJin");
                // Change is cash received minus cash payable. Example: received "100" and payable
                // 99.70 give TuiKuan 0.30. A negative result is rejected later by
                // ValidateSettlement.
                TuiKuan = TuiKuan = NumberUtil.ToDecimal(value) - XianJinZhiFu;
            }
        }

        /// <summary>
        /// 退款
        /// </summary>
        public Decimal TuiKuan
        {
            get { return GetDecimal("TuiKuan"); }
            set { SetValue(value, "TuiKuan"); }
        }

        /// <summary>
        /// 支付方式字典
        /// </summary>
        public Dictionary<object, object> PayTypeDict
        {
            // Keys are PayCode and values are PayName, built in Init. The settlement looks up the
            // selected SelValuePayType here.
            get { return (Dictionary<object, object>)GetValue("PayTypeDict"); }
            set { SetValue(value, "PayTypeDict"); }
        }

        /// <summary>
        /// 选中支付方式索引
        /// </summary>
        public int SelIndexPayType
        {
            get { return GetInt("SelIndexPayType"); }
            set { SetValue(value, "SelIndexPayType"); }
        }

        /// <summary>
        /// 选中支付方式
        /// </summary>
        public String SelValuePayType
        {
            get { return GetString("SelValuePayType"); }
            // Each new selection reruns ValuePayChange, which may rewrite YouHuiJianMian and,
            // through its setter, every payable and change amount.
            set { SetValue(value, "SelValuePayType"); ValuePayChange(value); }
        }

        /// <summary>
        /// 门诊号码
        /// </summary>
        public String MZHM
        {
            get { return GetString("MZHM"); }
            set { SetValue(value, "MZHM"); }
        }

        /// <summary>
        /// 个人结算属性
        /// </summary>
        public List<YBProperty> JieSuanProperties
        {
            get { return (List<YBProperty>)GetValue("JieSuanProperties"); }
            set { SetValue(value, "JieSuanProperties"); }
        }

        /// <summary>
        /// 结算费用明细
        /// </summary>
        public ObservableCollection<ExpandoObject> JieSuanCostDetailList
        {
            get { return (ObservableCollection<ExpandoObject>)GetValue("JieSuanCostDetailList"); }
            set { SetValue(value, "JieSuanCostDetailList"); }
        }

        public bool IsEnabledFPHM
        {
            get { return GetBool("IsEnabledFPHM"); }
            set { SetValue(value, "IsEnabledFPHM"); }
        }

        /// <summary>
        /// 是否线下发票模式
        /// </summary>
        public bool IsOnlineInvoice
        {
            get { return GetBool("IsOnlineInvoice"); }
            set
            {
                // The choice is stored in configuration only when the electronic-invoice parameter
                // does not force "线下". Init's own assignment also goes through this setter, so it
                // writes the configuration as well.
                SetValue(value, "IsOnlineInvoice");

                if (!string.Equals(HisUtils.GetElectronicInvoiceParam(), "线下"))
                {
                    HisConfiguration.SetConfig(HisModule.MenZhen_ShouFei_YSMZ_IsOnlineInvoice, IsOnlineInvoice
                        ? "线上"
                        : "线下");
                }
            }
        }

        /// <summary>
        /// 是否显示发票模式选择框
        /// </summary>
        public bool IsShowInvoiceMode
        {
            get { return GetBool("IsShowInvoiceMode"); }
            set { SetValue(value, "IsShowInvoiceMode"); }
        }

        /// <summary>
        /// 结算命令
        /// </summary>
        public ActionCommand CommandSettlement
        {
            get { return (ActionCommand)GetValue("CommandSettlement"); }
            set { SetValue(value, "CommandSettlement"); }
        }

        /// <summary>
        /// 关闭命令
        /// </summary>
        public ActionCommand CommandClose
        {
            get { return (ActionCommand)GetValue("CommandClose"); }
            set { SetValue(value, "CommandClose"); }
        }

        #endregion

        public async void Init(Dictionary<string, object> param, List<MzPrescription> chuFangList,
            List<MzSettCostViewModel> chuFangFareList)
        {
            try
            {
                // Every exit, including the early return and every catch, reaches the finally that
                // hides the loading indicator.
                Loading?.Show();

                // A diagnosis code is required. A missing key makes the indexer throw
                // KeyNotFoundException, which the general catch turns into an alert and closes the
                // dialog.
                if (string.IsNullOrWhiteSpace(param["zhenDuanCode"]?.ToString() ?? ""))
                {
                    throw new Exception("门诊挂号信息有误,封装门诊信息出错，请重试");
                }

                // Stored for the settlement step, which reads and writes these same objects.
                this.param = param;
                this.chuFangList = chuFangList;
                this.chuFangFareList = chuFangFareList;

                // Falls back to 0 when the value cannot be converted; YBService.New receives it.
                int insuranceTypeNo = NumberUtil.ToInt(param["insuranceTypeNo"], 0);

                // Diagnoses must be loaded before the pre-settlement, because GetYBMenZhenPatient
                // copies diagList into the insurance patient.
                await LoadMzDiagRec(param);

                if (ybService == null)
                {
                    ybService = YBService.New(insuranceTypeNo, true);
                }

                // With pre-settlement, YbYuJieSuan overwrites zongFeiYong, baoXiaoJinE and
                // yingShouJinE in param with the insurer's figures. Without it nothing is
                // reimbursed and the payable amount equals the total.
                if (ybService.MenZhenIsHaveYuJieSuan())
                {
                    YbYuJieSuan(param, chuFangList, chuFangFareList);
                }
                else
                {
                    param["baoXiaoJinE"] = 0; //医保报销金额
                    param["yingShouJinE"] = param["zongFeiYong"];
                }

                // The on-screen amounts are seeded from param. ShouKuanXianJin is set last, so its
                // setter computes TuiKuan against the XianJinZhiFu just set, which gives a change
                // of 0. The discount is not set here.
                ZongFeiYong = NumberUtil.ToDecimal(param["zongFeiYong"]);
                BaoXiaoJinE = NumberUtil.ToDecimal(param["baoXiaoJinE"]);
                YingShouJinE = NumberUtil.ToDecimal(param["yingShouJinE"]);
                ShiShouJinE = NumberUtil.ToDecimal(param["yingShouJinE"]);
                XianJinZhiFu = NumberUtil.ToDecimal(param["yingShouJinE"]);
                ShouKuanXianJin = NumberUtil.ToDecimal(param["yingShouJinE"]).ToString();

                SickName = param["name"].ToString();
                Sex = HisUtils.GetSexName(param["sex"].ToString());

                // ToDictionary throws ArgumentException on a duplicate PayCode. That lands in the
                // parameter-error catch and closes the dialog. Index 0 selects the first listed
                // pay type.
                var list = await BasePayTypeApi.List(RenneZa.His.Common.His.his.HospitalCode, SysConstant.MZ);
                PayTypeDict = list.ToDictionary(p => (object)p.PayCode, p => (object)p.PayName);
                SelIndexPayType = 0;

                MZHM = param["mzhm"].ToString();
                IsEnabledFPHM = true;

                // There are three cases. A forced "线下" parameter hides the mode selector. If there
                // is no stored user choice, the mode follows the parameter. Otherwise the stored
                // choice is used.
                IsShowInvoiceMode = true;
                if (string.Equals(HisUtils.GetElectronicInvoiceParam(), "线下")) //强制线下
                {
                    IsShowInvoiceMode = false;
                }
                else if (string.IsNullOrWhiteSpace(HisConfiguration.GetConfig(HisModule.MenZhen_ShouFei_YSMZ_IsOnlineInvoice, string.Empty)))
                {
                    IsOnlineInvoice = string.Equals(HisUtils.GetElectronicInvoiceParam(), "线上");
                }
                else
                {
                    IsOnlineInvoice = string.Equals(HisConfiguration.GetConfig(HisModule.MenZhen_ShouFei_YSMZ_IsOnlineInvoice, string.Empty), "线上");
                }
                
                // In online mode with invoice-number use enabled, the number comes from the
                // invoice service and the field is locked. Otherwise it is fetched with GetFPcode
                // and stays editable.
                if (string.Equals(HisUtils.GetElectronicInvoiceParam(), "线上") &&
                    InvoiceService.New().IsUseInvoiceNo())
                {
                    FPHM = InvoiceService.New().GetElectronicInvoiceNo(SysConstant.MZ);
                    IsEnabledFPHM = false;
                }
                else
                {
                    string invoiceNo =
                        await CommUtil.GetFPcode(Convert.ToInt16(SysConstant.MZ));
                    FPHM = invoiceNo;
                }

                // When an invoice number is required but empty, IsUseFaPiao raises its alert here.
                // The dialog stays open either way.
                if (!IsUseFaPiao())
                {
                    return;
                }
            }
            catch (ArgumentException ex)
            {
                WdWinUtils.Alert("发生参数错误,详细参数:\r\n" + ex.Message, "查询出错");
                Fragment.Close();
            }
            catch (YBException ex)
            {
                WdWinUtils.Alert("初始化费用结算信息失败：\r\n" + ex.Message, "查询出错");
                Fragment.Close();
            }
            catch (Exception ex)
            {
                // Errors whose message contains this cache text are only shown through Messager
                // and leave the dialog open. Every other error alerts and closes.
                if (ex.Message.Contains("未获取到缓存信息"))
                {
                    Messager?.Error(ex.Message);
                }
                else
                {
                    WdWinUtils.Alert(ex.Message, "查询出错");
                    Fragment.Close();
                }
            }
            finally
            {
                Loading?.Hide();
            }
        }

        /// <summary>
        /// 获取初诊诊断记录
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        private async Task LoadMzDiagRec(Dictionary<string, object> param)
        {
            // Reset on every call so a repeated Init does not pile up rows.
            diagList = new List<object>();

            // Fetches the diagnosis rows for this outpatient number and hospital.
            diagListInit =
                await Renneza.Service.Client.ServiceRequestV2.Get(ServiceApi.HIS_SERVICE_V2_BILL_MZ_DIAG_LIST_FEE)
                    .Arg(BillFeeModule.MENZHENNO_FIELD, param["menZhenNo"])
                    .Arg(SysConstant.HOSPITAL_CODE, RenneZa.His.Common.His.his.HospitalCode)
                    .RequestList<object>(ServiceApi.SERVICE_TYPE_V2_HIS);

            if (!isMzBelvoVan)
            {
                // Builds one row per service record. Each record must expose DiagTypeCode,
                // DiagTypeName, Code, Name, MedTypeCode, DiseaseZz and SicknessQxCode. DiseaseZz
                // fills both DiseaseZzCode and DiseaseZzName.
                diagListInit?.ForEach((dynamic d) =>
                {
                    dynamic newRow = new ExpandoObject();
                    newRow.DiagType = d.DiagTypeCode.ToString();
                    newRow.DiagName = d.DiagTypeName.ToString();
                    newRow.DiseaseCode = d.Code.ToString();
                    newRow.DiseaseName = d.Name.ToString();
                    newRow.MedType = d.MedTypeCode.ToString();
                    newRow.DiseaseZzCode = d.DiseaseZz.ToString();
                    newRow.DiseaseZzName = d.DiseaseZz.ToString();
                    newRow.SicknessQx = d.SicknessQxCode.ToString();

                    diagList.Add(newRow);
                });
            }
            else
            {
                // Builds a single row from param instead, so param must hold zhenDuanCode,
                // zhenDuanName, medType, diseaseZzCode, diseaseZzName and sicknessQx.
                dynamic newRow = new ExpandoObject();
                newRow.DiagType = "1";
                // First() throws InvalidOperationException when DiagTypeDict is empty.
                newRow.DiagName = CommDataCache.DiagTypeDict.First().Key;
                newRow.DiseaseCode = param["zhenDuanCode"].ToString();
                newRow.DiseaseName = param["zhenDuanName"].ToString();
                newRow.MedType = param["medType"].ToString();
                newRow.DiseaseZzCode = param["diseaseZzCode"].ToString();
                newRow.DiseaseZzName = param["diseaseZzName"].ToString();
                newRow.SicknessQx = param["sicknessQx"].ToString();
                diagList.Add(newRow);
            }
        }

        /// <summary>
        /// 获取其它诊断ICD
        /// </summary>
        /// <param name="ICDList"></param>
        /// <param name="qtDiagCode"></param>
        /// <param name="qtDiagName"></param>
        private void GetQtDiag(dynamic ICDList, out string qtDiagCode, out string qtDiagName)
        {
            // Both outputs start empty, so a null list or a single-row list yields "" for both.
            qtDiagCode = "";
            qtDiagName = "";
            if (ICDList != null && ICDList.Count > 1)
            {
                // Index 0 is skipped, and the remaining codes and names are joined with commas.
                // Example: codes A, B, C give qtDiagCode "B,C", and names are joined the same way.
                for (int i = 1; i < ICDList.Count; i++)
                {
                    // A comma goes in only once something has been appended, so the first joined
                    // item has none in front of it.
                    if (!string.IsNullOrWhiteSpace(qtDiagCode) || !string.IsNullOrWhiteSpace(qtDiagName))
                    {
                        qtDiagCode = qtDiagCode + ",";
                        qtDiagName = qtDiagName + ",";
                    }
                    qtDiagName += ICDList[i].Name;
                    qtDiagCode += ICDList[i].Code;
                }
            }
        }

        /// <summary>
        /// 医保预结算
        /// </summary>
        /// <param name="paramDict"></param>
        /// <param name="hisChuFangList"></param>
        /// <param name="hisChuFangFareList"></param>
        /// <returns></returns>
        private void YbYuJieSuan(Dictionary<string, object> paramDict, List<MzPrescription> hisChuFangList,
            List<MzSettCostViewModel> hisChuFangFareList)
        {
            try
            {
                //复制姓名到剪贴板
                try
                {
                    // Copies personCode to the clipboard. Clipboard errors are swallowed so they
                    // cannot stop the pre-settlement.
                    System.Windows.Clipboard.SetDataObject(paramDict["personCode"].ToString());
                }
                catch (Exception)
                {
                }

                // A patient handed in through param takes priority. The insurer is queried only
                // when none is available.
                if (paramDict.ContainsKey("YbPatientInfo"))
                {
                    ybPatientInfo = (YBPatient) paramDict["YbPatientInfo"];
                }
                if (ybPatientInfo == null)
                {
                    ybPatientInfo = ybService.Input(InputProperty.获取医保门诊信息, "1").GetPatient();
                }

                if (ybPatientInfo == null)
                {
                    throw new Exception("医保未查询到该患者,请返回重试");
                }
                // The names are compared exactly. A mismatch throws ArgumentException, which Init
                // reports as a parameter error.
                if (!string.Equals(ybPatientInfo.Name, paramDict["name"]?.ToString()))
                {
                    throw new ArgumentException($"医保患者姓名:{ybPatientInfo.Name}与系统患者姓名:{paramDict["name"]}不符");
                }

                ybMzPatient = GetYBMenZhenPatient(paramDict, ybPatientInfo);
                List<YBMenZhenChuFang> ybMzCfList = GetChuFangList(hisChuFangList, hisChuFangFareList);

                // This is the same settlement call MzSettlement makes, except this one passes true
                // as the third argument.
                YBMenZhenJieSuan ybJieSuan = ybService.MenZhenJieSuan(ybMzPatient, ybMzCfList, true, true);
                //差异价格为2分内通过
                if (Math.Abs(NumberUtil.ToDecimal(paramDict["zongFeiYong"]) - ybJieSuan.Cost) > decimal.Parse("0.02")
                    && !WdWinUtils.WinConfirm($"诊疗总费用有误。重新计算的总费用为：{ybJieSuan.Cost}当前诊疗总费用为：{paramDict["zongFeiYong"]} 是否继续？", "选择"))
                {
                    throw new Exception($"诊疗总费用为：{ybJieSuan.Cost}与当前诊疗总费用不一致，诊疗总费用为：{paramDict["zongFeiYong"]}");
                }

                // The insurer's total, reimbursed amount and patient cash replace the HIS figures,
                // and Init then displays them.
                paramDict["zongFeiYong"] = ybJieSuan.Cost;
                paramDict["baoXiaoJinE"] = ybJieSuan.YBTotalPay;
                paramDict["yingShouJinE"] = ybJieSuan.GeRenCash;

                //重新赋值结算项目
                if (ybJieSuan.CostDetailList != null && ybJieSuan.CostDetailList.Count > 0)
                {
                    // The cost details are kept as JSON so MzSettlement can restore them if the
                    // final settlement returns none.
                    paramDict["CostDetailList"] = JsonConvert.SerializeObject(ybJieSuan.CostDetailList);
                }
                // Flattens the nested property groups into one list for display.
                List<YBProperty> YBPropertyList = new List<YBProperty>();
                ybJieSuan.Properties.ForEach(c =>
                {
                    c.Properties.ForEach(t => YBPropertyList.Add(t));
                });

                JieSuanProperties = ybService.BuildShowProperties(YBPropertyList, false);
                // Fills the detail grid from the insurer's lines, joined to the HIS lines.
                SetJieSuanCostDetailList(ybJieSuan.CostDetailList, hisChuFangFareList);
            }
            catch (YBException ex)
            {
                // Both handlers rethrow, so Init's handlers decide how the error is shown.
                throw ex;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 获取医保门诊人员对象
        /// </summary>
        /// <param name="paramDict"></param>
        /// <param name="ybPatient"></param>
        /// <returns></returns>
        private YBMenZhenPatient GetYBMenZhenPatient(Dictionary<string, object> paramDict, YBPatient ybPatient)
        {
            // menZhenNo, zhenDuanCode, ybPayType, zhenDuanName, name and mzhm are required keys.
            // The chronic-disease keys default to "" and gesoVal defaults to "1" when absent.
            YBMenZhenPatient yBMenZhenPatient = new YBMenZhenPatient
            {
                YBPatientInfo = ybPatient,
                MenZhenNo = paramDict["menZhenNo"].ToString(), // 门诊号
                ZhenDuanCode = paramDict["zhenDuanCode"].ToString(), // 诊断代码
                YBPayType = paramDict["ybPayType"].ToString(), // 医保支付类型
                ZhenDuanName = paramDict["zhenDuanName"].ToString(), // 诊断名称,
                Name = paramDict["name"].ToString(),
                ZhenJianHaoMa = paramDict["mzhm"].ToString(), //修改为门诊号码
                ChronicDiseaseCode = paramDict.ContainsKey("chronicDiseaseCode")
                    ? paramDict["chronicDiseaseCode"]?.ToString() ?? ""
                    : "", //慢性病种
                ChronicDiseaseName = paramDict.ContainsKey("chronicDiseaseName")
                    ? paramDict["chronicDiseaseName"]?.ToString() ?? ""
                    : "", //慢性病种
                GesoVal = paramDict.ContainsKey("gesoVal") ? paramDict["gesoVal"]?.ToString() ?? "" : "1", //高风险妊娠值
            };
            // ybPatient is null when MzSettlement builds the patient without a pre-settlement, so
            // the center code, source data and area type are left unset.
            if (ybPatient != null)
            {
                yBMenZhenPatient.YBCenterCode = ybPatient.CenterCode;
                yBMenZhenPatient.SourceData = ybPatient.SourceData;
                yBMenZhenPatient.YBPatientInfo = ybPatient;
                yBMenZhenPatient.AreaType = ybPatient.AreaType;
                // A chronic disease reported by the insurer overrides the param values and is
                // written back into param for the settlement that follows.
                if (!string.IsNullOrWhiteSpace(ybPatient.ChronicDiseaseCode))
                {
                    yBMenZhenPatient.ChronicDiseaseCode = ybPatient.ChronicDiseaseCode;
                    yBMenZhenPatient.ChronicDiseaseName = ybPatient.ChronicDiseaseName;
                    paramDict["chronicDiseaseCode"] = ybPatient.ChronicDiseaseCode;
                    paramDict["chronicDiseaseName"] = ybPatient.ChronicDiseaseName;
                }
            }

            //初诊诊断
            if (diagList != null)
            {
                // diagList is null only if LoadMzDiagRec has not run.
                yBMenZhenPatient.DiagList = diagList;
            }

            return yBMenZhenPatient;
        }

        /// <summary>
        /// 构建医保处方实体
        /// </summary>
        /// <param name="hisChuFangList"></param>
        /// <param name="hisChuFangFareList"></param>
        /// <returns></returns>
        private List<YBMenZhenChuFang> GetChuFangList(List<MzPrescription> hisChuFangList,
            List<MzSettCostViewModel> hisChuFangFareList)
        {
            // Produces one insurance prescription per HIS prescription, in list order.
            List<YBMenZhenChuFang> ybMzCfList = new List<YBMenZhenChuFang>();

            foreach (MzPrescription hisChuFang in hisChuFangList)
            {
                // The doctor's insurance code is looked up from SendDoctorId. ShouFeiDate is the
                // current time, so pre-settlement and final settlement carry different timestamps.
                YBMenZhenChuFang ybMzChuFang = new YBMenZhenChuFang
                {
                    ChuFangNo = hisChuFang.Code, // 处方单号
                    KaiDanDate = DateTimeUtil.GetDateTime(hisChuFang.RecDate),
                    KaiDanDeptId = hisChuFang.SendDeptId ?? "", // 科室id
                    KaiDanDeptName = hisChuFang.SendDeptName, // 科室名称
                    KaiDanDoctorId = hisChuFang.SendDoctorId ?? "", // 医生id
                    KaiDanDoctorName = hisChuFang.SendDoctorName, // 医生名称
                    KaiDanDoctorYBCode = HisUtils.FindJobNumberById(hisChuFang.SendDoctorId), // 医保医生编码
                    JieDanDeptId = hisChuFang.ReceiveDeptId ?? "", // 接单科室ID
                    JieDanDeptName = "", // 接单科室名称
                    JieDanDoctorId = hisChuFang.ReceiveDoctorId ?? "", // 接单医师ID
                    JieDanDoctorName = hisChuFang.ReceiveDoctorName, // 接单医师名称
                    ShouFeiDate = DateTime.Now, // 收费日期
                    Remarks = "", // 备注
                    TotalAmount = NumberUtil.ToDecimal(hisChuFang.TotalFee) // 总金额
                };

                ybMzChuFang.ChuFangItemDetails = new List<YBMenZhenChuFangDetails>();
                // Lines are matched by exact string equality of PrescriptionCode and the
                // prescription Code.
                var ybMzCfDetailList = hisChuFangFareList.Where(t => string.Equals(t.PrescriptionCode, hisChuFang.Code));
                if (ybMzCfDetailList == null)
                {
                    throw new Exception("未检索到处方单号为" + hisChuFang.Code + "项目数据，退出结算");
                }
                foreach (var hisChuFangDetail in ybMzCfDetailList)
                {
                    YBMenZhenChuFangDetails ybMzCfDetails = new YBMenZhenChuFangDetails()
                    {
                        // 明细
                        ItemSerialNumber = hisChuFangDetail.ItemSerialNumber, // 项目序号
                        HisItemCode = hisChuFangDetail.ItemCode, //诊疗项目编码
                        HisItemName = hisChuFangDetail.ItemName, //诊疗项目名称
                        YBItemCode = hisChuFangDetail.YbCode, //医保项目编码
                        YBItemName = hisChuFangDetail.YbFareName, //医保项目名称
                        YBType = hisChuFangDetail.YbType, //药品【活化】分类
                        UnitPrice = NumberUtil.ToDecimal(hisChuFangDetail.ExecUnitPrice), //单价
                        Quantity = NumberUtil.ToDecimal(hisChuFangDetail.Quantity), //数量
                        TotalAmount = NumberUtil.ToDecimal(hisChuFangDetail.Money), //总金额
                        BaoZhuang = hisChuFangDetail.Unit, //包装
                        GuiGe = hisChuFangDetail.Specs, //规格
                        JiXing = hisChuFangDetail.JiXing, //剂型
                        YongFa = hisChuFangDetail.DrugWayName,
                        YongLiang = hisChuFangDetail.Dosage, // 剂量
                        PinCi = hisChuFangDetail.FrequencyName, // 频次
                        Company = hisChuFangDetail.Manufacturer ?? "",
                        CountryYBCode = hisChuFangDetail.CountryYbCode ?? "",
                        HilistType = GetHilistTypeByCategoryType(hisChuFangDetail.CostCategoryType),
                        SelfFunded = hisChuFangDetail.SelfFunded.GetValueOrDefault(),
                        FinanceCode = hisChuFangDetail.FinanceCode,
                        ParamArr = new[]
                        {
                            hisChuFangDetail.P0,
                            hisChuFangDetail.P1,
                            hisChuFangDetail.P2,
                            hisChuFangDetail.P3,
                            hisChuFangDetail.P4,
                            hisChuFangDetail.P5,
                            hisChuFangDetail.P6,
                            hisChuFangDetail.P7,
                            hisChuFangDetail.P8,
                            hisChuFangDetail.P9
                        }, //预留字段
                        WaiJianFlag = hisChuFangDetail.EtipFlag, //外检区分
                        WaiJianHospCode = hisChuFangDetail.EtipHospCode //外检协议机构编码
                    };

                    ybMzChuFang.ChuFangItemDetails.Add(ybMzCfDetails);
                }

                ybMzCfList.Add(ybMzChuFang);
            }

            return ybMzCfList;
        }

        /// <summary>
        /// 获取医保分类类型
        /// </summary>
        /// <param name="categoryType"></param>
        /// <returns></returns>
        private string GetHilistTypeByCategoryType(string categoryType)
        {
            // The drug categories are a comma-separated constant and need an exact element match.
            // The second test searches for categoryType as a substring of the
            // HISLIST_CATEGORY_CANCAI string. Anything else falls back to HILIST_TYPE_YILIAO.
            if ((SysConstant.HISLIST_CATEGORY_YAOPIN.Split(','))
                .Contains(categoryType))
            {
                return SysConstant.HILIST_TYPE_YAOPIN;
            }
            else if (SysConstant.HISLIST_CATEGORY_CANCAI.Contains(categoryType))
            {
                return SysConstant.HILIST_TYPE_CAOYAO;
            }
            return SysConstant.HILIST_TYPE_YILIAO;
        }

        /// <summary>
        /// 医保返回费用明细结果处理
        /// </summary>
        /// <param name="CostDetailList"></param>
        private void SetJieSuanCostDetailList(List<YBMenZhenUploadCostDetailReturn> CostDetailList,
            List<MzSettCostViewModel> hisChuFangFareList)
        {
            try
            {
                // A new collection replaces the old one, so the grid shows only the latest result.
                // A null list leaves the grid empty.
                JieSuanCostDetailList = new ObservableCollection<ExpandoObject>();
                for (int i = 0; i < (CostDetailList?.Count ?? 0); i++)
                {
                    // Each insurer line is joined to its HIS line by ItemSerialNumber to pick up
                    // the HIS code, name and specs.
                    var item = hisChuFangFareList.Find(
                        t => t.ItemSerialNumber.Equals(CostDetailList[i].ItemSerialNumber));

                    // The keys are the column names the grid binds to.
                    IDictionary<string, object> newRow = new ExpandoObject();
                    newRow.Add("liuShuiHao", CostDetailList[i].ItemSerialNumber);
                    newRow.Add("hisCode", item.ItemCode);
                    newRow.Add("hisName", item.ItemName);
                    newRow.Add("guiGe", item.Specs);
                    newRow.Add("danJia", CostDetailList[i].Pric);
                    newRow.Add("shuLiang", CostDetailList[i].Quantity);
                    newRow.Add("zongJinE", CostDetailList[i].Total_Amount);
                    newRow.Add("xiane", CostDetailList[i].Pric_Uplmt_Amt);
                    // The proportion is multiplied by 100 and given a percent sign; for example,
                    // 0.2 is shown as 20 percent.
                    newRow.Add("ziFeiBiLi", CostDetailList[i].Selfpay_Prop * 100 + "%");
                    newRow.Add("ziFeiJinE", CostDetailList[i].Fulamt_Ownpay_Amt);
                    newRow.Add("chaoxianE", CostDetailList[i].Overlmt_Amt);
                    newRow.Add("fudanJinE", CostDetailList[i].Preselfpay_Amt);
                    newRow.Add("chengbaoJinE", CostDetailList[i].Inscp_Scp_Amt);
                    newRow.Add("leiBie", CostDetailList[i].Chrgitm_Lv);
                    newRow.Add("leiXing", CostDetailList[i].Med_Chrgitm_Type);
                    newRow.Add("zifeiType", CostDetailList[i].Bas_Medn_Flag);
                    JieSuanCostDetailList.Add((ExpandoObject)newRow);
                }
            }
            catch (Exception e)
            {
                // Rethrows with the original stack so YbYuJieSuan receives the same exception.
                throw;
            }
        }

        /// <summary>
        /// 判断是否使用发票号
        /// </summary>
        /// <returns></returns>
        private bool IsUseFaPiao()
        {
            //系统参数配置 发票号为必填项
            if (string.Equals(HisModule.HisParam(ModuleId, HisSysParam.SYS_PA_100080, "", false), "0") &&
                string.IsNullOrWhiteSpace(FPHM))
            {
                WdWinUtils.Alert("发票号为空", "查询出错");
                return false;
            }

            return true;
        }

        /// <summary>
        /// 验证结算信息
        /// </summary>
        /// <returns></returns>
        private bool ValidateSettlement()
        {
            // The checks run in order and the first failure shows its message and stops the
            // settlement.
            if (NumberUtil.ToDecimal(ShouKuanXianJin) < 0)
            {
                ShowInfoMsg("收款数小于0");
                return false;
            }

            if (TuiKuan < 0)
            {
                ShowInfoMsg("退款小于0");
                return false;
            }

            // The invoice number may have at most 12 characters after trimming.
            if (FPHM.Trim().Length > 12)
            {
                ShowInfoMsg("发票号长度超过限额");
                return false;
            }

            // Example: a total of 100, a discount of 0.3 and ShiShouJinE 99.70 sum to exactly 100,
            // which passes. Anything above the total is rejected.
            if (ZongFeiYong < NumberUtil.ToDecimal(YouHuiJianMian) + NumberUtil.ToDecimal(ShiShouJinE))
            {
                ShowInfoMsg("优惠减免+实收金额总和不能大于总费用");
                return false;
            }

            return true;
        }

        #region 验证发票号

        /// <summary>
        /// 验证发票号
        /// </summary>
        /// <returns></returns>
        private async Task<string> ValidateFphm()
        {
            // Returns the text that checkMZFP writes into message. For an empty FPHM it alerts and
            // returns "".
            string message = "";

            if (string.IsNullOrWhiteSpace(FPHM))
            {
                WdWinUtils.Alert("检测到票据号为空", "查询出错");
                return message;
            }

            //检测门诊使用的发票号是否重复
            if (!CommUtil.checkMZFP(Convert.ToInt16(SysConstant.MZ), FPHM, ref message))
            {
                Loading?.Show("发票号码被占用，正在重新生成发票号");
                string invoiceNo = await CommUtil.GetFPcode(Convert.ToInt16(SysConstant.MZ));
                FPHM = invoiceNo;
                return message;
            }

            // The checked number is recorded under both keys.
            param["faPiaoHao"] = FPHM;
            param["juCanHao"] = FPHM;
            return message;
        }

        #endregion

        /// <summary>
        /// 结算
        /// </summary>
        /// <param name="obj"></param>
        internal async void OnCommandSettlement(object obj)
        {
            // Records whether this call set isSettFlag, so finally clears the flag only for the
            // call that owns it. A rejected second click leaves the running call's flag alone.
            bool started = false;
            try
            {
                // Runs before the re-entry guard. For hospitals whose code starts with this
                // constant, a positive cash amount needs confirmation. decimal.Parse throws
                // FormatException on non-numeric input, which ends in the general alert.
                if (RenneZa.His.Common.His.his.HospitalCode.StartsWith(SysConstant.HOSPITAL_CODE_renmetor) && !string.IsNullOrWhiteSpace(ShouKuanXianJin) && decimal.Parse(ShouKuanXianJin) > 0)
                {
                    if (WdWinUtils.AskYesNo($"医院要求预约挂号必须收费,请选择\"是\"后继续操作余额(大于0元)为:{ShouKuanXianJin}元,若误收费请联系财务退款!", "温馨提示") != MessageBoxResult.Yes)
                    {
                        return;
                    }
                }

                // Re-entry guard against a second click while settling. Every return after the
                // flag is set still goes through finally, which clears the flag.
                if (isSettFlag)
                {
                    Loading?.Show("正在结算中...");
                    return;
                }

                isSettFlag = started = true;

                Loading?.Show("正在验证数据...");

                // The invoice check, the inherited validation and ValidateSettlement must all pass
                // before anything is posted.
                if (!IsUseFaPiao())
                {
                    return;
                }

                if (!this.ValidateWithMessage()) return;
                if (!ValidateSettlement()) return;
                
                if (!isMzBelvoVan)
                {
                    // Posts the diagnosis update with param's HUANGJIAODAIS value.
                    await Renneza.Service.Client.ServiceRequestV2.Post(ServiceApi.HIS_SERVICE_V2_BILL_UPDATE_MZSETTDIAG)
                        .Json().Add(BillFeeModule.HUANGJIAODAIS_FIELD, param[BillFeeModule.HUANGJIAODAIS_FIELD], false)
                        .RequestAsync("", true, 1);
                }

                // Resets the settlement fields before the insurer call. MzSettlement later
                // overwrites ZIFEIJINE, GUJIEMONEY, PERSONALMONEY and QITAMONEY with the insurer's
                // split.
                param[BillFeeModule.YOUHUIJINE_FIELD] = YouHuiJianMian;
                param["jiJuanLeiBie"] = 1;
                param["putaoDate"] = 0;
                param[BillFeeModule.ZIFEIJINE_FIELD] = ShiShouJinE;
                param["settType"] = SelValuePayType;
                // The indexer throws KeyNotFoundException when SelValuePayType is not a PayCode in
                // PayTypeDict.
                param["payType"] = PayTypeDict[SelValuePayType];
                param["payStatus"] = 0; //1为已支付
                // Stores the pinyin code of the patient name in lower case.
                param["sickName"] = RenneZa.Common.Util.PyWbCode.getPyCode(param["name"].ToString()).ToLower();
                param["cashPay"] = 0;
                param[BillFeeModule.GUJIEMONEY_FIELD] = 0;
                param["guaZhangJinE"] = 0;
                param["chaoCredit"] = 0;
                param[BillFeeModule.PERSONALMONEY_FIELD] = 0;
                param["baoXiaoJinE"] = 0;
                param[BillFeeModule.QITAMONEY_FIELD] = 0;
                param["chaoBiAuthCode"] = "";

                string validateFphm = "";
                // Invoice checking runs only when the parameter is "0". Settlement goes on only if
                // the returned text is non-blank, and that text becomes MzSettlement's invoice
                // sequence.
                if (string.Equals(HisModule.HisParam(ModuleId, HisSysParam.SYS_PA_100080, "", false), "0"))
                {
                    validateFphm = await ValidateFphm();
                    if (string.IsNullOrWhiteSpace(validateFphm))
                    {
                        return;
                    }
                }

                // MzSettlement later overwrites invoiceNo with invoiceSeq.
                param["invoiceNo"] = FPHM;

                try
                {
                    // 智能审核
                    if (!isMzBelvoVan && SmartAuditService.IsUse())
                    {
                        Loading.Show("正在进行智能审核.....");
                        if (!await SmartAuditService.New().MzJieSuan(param,
                            chuFangList.Select(t => t.Code).ToList()))
                        {
                            return;
                        }
                    }
                }
                catch
                {
                    // ignored
                }

                Loading?.Show("正在处理结算");

                await MzSettlement(validateFphm);
            }
            catch (YBException e)
            {
                WdWinUtils.Alert("结算失败:\r\n" + e.Message, "查询出错");
            }
            catch (Exception e)
            {
                WdWinUtils.Alert("结算出现错误:\r\n" + e.Message, "查询出错");
            }
            finally
            {
                // Clears the flag on every exit of the call that set it.
                if (started) isSettFlag = false;
                Loading?.Hide();
            }
        }

        /// <summary>
        /// 门诊结算
        /// </summary>
        /// <param name="invoiceSeq"></param>
        /// <returns></returns>
        private async Task MzSettlement(string invoiceSeq)
        {
            YBMenZhenJieSuan ybMzJieSuan = null;
            try
            {
                // The service is created in Init, so it is null only when Init did not get that
                // far.
                if (ybService == null)
                {
                    throw new ArgumentNullException("医保结算对象为null");
                }
                Loading?.Show("正在医保结算");

                // Without a pre-settlement the patient is built now, with no insurer patient, from
                // param and diagList alone.
                if (!ybService.MenZhenIsHaveYuJieSuan())
                {
                    ybMzPatient = GetYBMenZhenPatient(param, null);
                }

                // The prescriptions are rebuilt from the stored fields. The local variable hides
                // the chuFangList field.
                var chuFangList = GetChuFangList(this.chuFangList, chuFangFareList);
                // The final settlement call, with false as the third argument where the
                // pre-settlement passes true.
                ybMzJieSuan = ybService.MenZhenJieSuan(ybMzPatient, chuFangList, false, true);

                //差异价格为2分内通过
                if (Math.Abs(NumberUtil.ToDecimal(param["zongFeiYong"]) - ybMzJieSuan.Cost) > decimal.Parse("0.02")
                    && !WdWinUtils.WinConfirm(
                        $"诊疗总费用有误。重新计算的总费用为：{ybMzJieSuan.Cost}当前诊疗总费用为：{param["zongFeiYong"]} 是否继续？",
                        "选择"))
                {
                    throw new Exception($"诊疗总费用为：{ybMzJieSuan.Cost}与当前诊疗总费用不一致，诊疗总费用为：{param["zongFeiYong"]}");
                }

                // Copies the insurer's identifiers and cost split into param for the caller and
                // the server.
                param["zongFeiYong"] = ybMzJieSuan.Cost;
                param["JsonYBResult"] = JsonConvert.SerializeObject(ybMzJieSuan);
                param["shiFuFeiYong"] = param["zongFeiYong"];
                param["ybCard"] = ybMzJieSuan.CardCode;
                param["ybDengJiNo"] = ybMzJieSuan.YiBaoDengJiId; // 医保登记号
                param["ybCenterNo"] = ybMzJieSuan.CenterCode; // 医保中心号
                param["ybjiesuanid"] = ybMzJieSuan.YBJieSuanId;
                param["ybInsuranceType"] = ybMzJieSuan.InsureType;
                param["registerType"] = ybMzJieSuan.YBPayType;
                param["personCode"] = ybMzJieSuan.GeRenCode;
                param[BillFeeModule.TOTALMONEY_FIELD] = ybMzJieSuan.YBTotalPay;
                param[BillFeeModule.GUJIEMONEY_FIELD] = ybMzJieSuan.YBTongChouCost;
                param[BillFeeModule.QITAMONEY_FIELD] = ybMzJieSuan.YBOtherCost;
                param[BillFeeModule.PERSONALMONEY_FIELD] = ybMzJieSuan.YBGeRenCost;
                param[BillFeeModule.YOUHUIJINE_FIELD] = NumberUtil.ToDecimal(YouHuiJianMian); //减免金额
                // The patient's share is the total minus reimbursement minus discount. Example:
                // 100 - 60 - 0.3 = 39.70, which is the amount charged through PayService below. It
                // replaces the ShiShouJinE written earlier.
                param[BillFeeModule.ZIFEIJINE_FIELD] =
                    NumberUtil.ToDecimal(param["zongFeiYong"]) - ybMzJieSuan.YBTotalPay -
                    NumberUtil.ToDecimal(YouHuiJianMian);
                param["settStaff"] = RenneZa.His.Common.His.his.UserId;
                // Sends "0" when the invoice-required parameter is "0", and "1" otherwise.
                param["isCash"] = string.Equals(HisModule.HisParam(ModuleId, HisSysParam.SYS_PA_100080, "", false),
                    "0")
                    ? "0"
                    : "1";
                param["invoiceNo"] = invoiceSeq;
                // Overwrites the faPiaoHao that ValidateFphm stored.
                param["faPiaoHao"] = 0;
                param["userName"] = RenneZa.His.Common.His.his.UserName;

                //个人支付
                var payRet = await PayService.New(NumberUtil.ToInt(SelValuePayType, 0)).Pay(Fragment, param["menZhenNo"].ToString(), param["name"].ToString(), "门诊缴费", NumberUtil.ToDecimal(param[BillFeeModule.ZIFEIJINE_FIELD]));
                if (!payRet.PaySuccess)
                {
                    throw new Exception("门诊支付失败");
                }

                param["payOrderNo"] = payRet.OrderNo;

                //赋值结算信息
                var settMent = param["settMent"] as MzSettlement;
                settMent.InvoiceNo = FPHM;
                settMent.PayOrderNo = payRet.OrderNo;
                settMent.IsSettlement = 1;
                settMent.PayType = NumberUtil.ToInt(SelValuePayType, 0);

                settMent.PersonCode = ybMzJieSuan.GeRenCode;
                settMent.YbCard = ybMzJieSuan.CardCode;
                settMent.YbRegisterCode = ybMzJieSuan.YiBaoDengJiId;
                settMent.YbCenterNo = ybMzJieSuan.CenterCode;
                settMent.YbSettleCode = ybMzJieSuan.YBJieSuanId;
                settMent.YbInsuranceType = ybMzJieSuan.InsureType;
                settMent.RegisterType = ybMzJieSuan.YBPayType;
                settMent.TotalMoney = ybMzJieSuan.Cost;
                settMent.DiscountReduction = NumberUtil.ToDecimal(YouHuiJianMian);
                settMent.GuaZhangMoney = 0;
                // Uses the same formula as ZIFEIJINE, so the record and param agree on the
                // patient's share.
                settMent.ShiShouMoney = NumberUtil.ToDecimal(param["zongFeiYong"]) - ybMzJieSuan.YBTotalPay - NumberUtil.ToDecimal(YouHuiJianMian);
                settMent.CheckPay = 0;
                settMent.YbReimburse = ybMzJieSuan.YBTotalPay;
                settMent.YbLargeOverall = 0;
                settMent.YbBasicOverall = ybMzJieSuan.YBTongChouCost;
                settMent.YbAccountPay = ybMzJieSuan.YBGeRenCost;
                settMent.YbOtherReimburse = ybMzJieSuan.YBOtherCost;
                settMent.YbGongWuYuanFitZhu = 0;

                // Sent exactly as supplied; the value is null if the key holds another type.
                var chuFangSetts =
                    param["chuFangSetts"] as List<MzSettCostViewModel>;

                // Turns the insurer's patient and settlement data into the server's block formats.
                // ybPatientInfo is null here unless the pre-settlement ran or a caller set it.
                var joYbCmzdjb02 = CommUtil.GetYbTyGrxx01(ybPatientInfo);
                var joYbCmzdjb03 = CommUtil.GetYbTyGrxx02(ybPatientInfo);
                var joMzJs01 = ybMzJieSuan.Jsxx01List;
                var joMzJs02 = CommUtil.GetYbJsxx02(ybMzJieSuan);

                // Falls back to the pre-settlement's detail lines when the final result has none,
                // before GetYbCostDetail reads them.
                if (param.ContainsKey("CostDetailList"))
                {
                    if (ybMzJieSuan.CostDetailList == null ||
                        ybMzJieSuan.CostDetailList.Count == 0)
                    {
                        ybMzJieSuan.CostDetailList =
                            JsonConvert.DeserializeObject<List<YBMenZhenUploadCostDetailReturn>>(
                                param["CostDetailList"].ToString());
                    }
                }

                var joMzXmmx = CommUtil.GetYbCostDetail(ybMzJieSuan);

                // Defaults to "" and is replaced by the area type of the converted patient block
                // when that block exists.
                param["areaType"] = "";
                if (joYbCmzdjb02 != null)
                {
                    param["areaType"] = joYbCmzdjb02.AreaType?.ToString() ?? "";
                }

                // The other diagnoses come from the service rows in diagListInit, even when
                // diagList was built from param.
                GetQtDiag(diagListInit, out string qtDiagCode, out string qtDiagName);
                settMent.OtherDiseaseCode = qtDiagCode ?? "";
                settMent.OtherDiseaseName = qtDiagName ?? "";

                #region 表明细部分

                //调用HIS诊疗项目费用结算接口
                Loading?.Show("正在生成数据");
                // One post carries the settlement record, the prescriptions, every insurance block
                // and the relevant system parameters.
                var response = await Renneza.Service.Client.ServiceRequestV2.Post(ServiceApi.HIS_SERVICE_V2_BILL_YSHISGENERATE_MZSETT)
                    .Json().Add(BillFeeModule.YONGYUANMEN_FIELD, settMent, true)
                    .Add(BillFeeModule.CHUFANGSETT_FIELD, chuFangSetts, true)
                    .Add(BillFeeModule.YBCMZDJB02_FIELD, joYbCmzdjb02, false)
                    .Add(BillFeeModule.YBCMZDJB03_FIELD, joYbCmzdjb03, false)
                    .Add(BillFeeModule.YBCMZJS01_FIELD, joMzJs01, false)
                    .Add(BillFeeModule.YBCMZJS02_FIELD, joMzJs02, false)
                    .Add(BillFeeModule.YBCMZXMMX_FIELD, joMzXmmx, false)
                    .Add(BillFeeModule.HUANGJIAODAIS_FIELD, param[BillFeeModule.HUANGJIAODAIS_FIELD], false)
                    .Add(BillFeeModule.ISSMARTYUSHEN_FIELD, HisModule.HisParam(ModuleId, HisSysParam.SYS_PA_100079, "0"),
                        false)
                    .Add(BillFeeModule.MZ_FANGKAI_FIELD, HisModule.HisParam(ModuleId, HisSysParam.SYS_PA_100040, ""), false)
                    .Add(BillFeeModule.IsMzUseCfJe, SysConstant.IsUseDictBelvoVan, false)
                    .Add(BillFeeModule.ISINVOICE_FIELD, HisModule.HisParam(ModuleId, HisSysParam.SYS_PA_100080, "0"), false)
                    .Add(BillFeeModule.INVOICENO_FIELD, invoiceSeq, false)
                    .Add(BillFeeModule.SETTSTAFF_FIELD, RenneZa.His.Common.His.his.UserId, false)
                    .Add(BillFeeModule.KAIDAN_NAME_FIELD, RenneZa.His.Common.His.his.UserName, false)
                    .Add(BillFeeModule.DIAG_LIST_FILED, diagListInit, false) //本次就诊初诊信息数组
                    .Add(SysConstant.HOSPITAL_CODE, RenneZa.His.Common.His.his.HospitalCode, false) //医院编码
                    .RequestAsync("", true, 1);
                // The insurer settlement is confirmed only after the server accepts the post. The
                // invoice sequence is read back, and FPHM is kept globally as the current
                // outpatient invoice code.
                if (response.Status)
                {
                    ybService.MenZhenJieSuanConfirm(ybMzPatient, ybMzJieSuan);
                    param["invoiceSeq"] = response.One<string>(BillFeeModule.INVOICESEQ_FIELD, true);
                    RenneZa.His.Common.His.his.MZInvoiceCode = FPHM;
                }
                else
                {
                    // The server's message is thrown and reaches OnCommandSettlement's general
                    // alert.
                    throw new Exception(response.Message);
                }

                #endregion
            }
            catch (Exception e)
            {
                throw e;
            }

            // Reached only on success. The caller receives the filled param before the dialog
            // closes.
            Fragment.ActionFragmentSuccClosed?.Invoke(param);
            Fragment.Close();
        }

        /// <summary>
        /// 付款方式修改
        /// </summary>
        /// <param name="value"></param>
        private void ValuePayChange(string value)
        {
            // Does nothing unless the SYS_PA_100352 setting is on.
            if (!HisModule.HaveHisParam(ModuleId, HisSysParam.SYS_PA_100352,
                "是", "否", false))
            {
                return;
            }

            // Rounds ShiShouJinE to one decimal, half away from zero, and makes the remainder the
            // discount. Example: 99.76 rounds to 99.8, the discount becomes "-0.04" and
            // ShiShouJinE becomes 99.80; 99.73 gives a discount of "0.03" and 99.70.
            if (string.Equals("否", value))
            {
                decimal qujian = ShiShouJinE;
                decimal qianShu = Math.Round(qujian, 1, MidpointRounding.AwayFromZero);
                decimal wanShu = qujian - qianShu;
                this.YouHuiJianMian = wanShu.ToString();
            }
            else
            {
                // A zero discount puts ShiShouJinE back to YingShouJinE through the YouHuiJianMian
                // setter.
                this.YouHuiJianMian = "0";
            }
        }

        /// <summary>
        /// 关闭
        /// </summary>
        /// <param name="obj"></param>
        internal void OnCommandClose(object obj)
        {
            try
            {
                // Closing is refused while a settlement runs, so the dialog cannot disappear
                // before the server call finishes.
                if (isSettFlag)
                {
                    Loading?.Show("正在结算中请勿关闭...");
                    return;
                }

                Loading?.Show("正在关闭中...");
                Fragment.Close();
            }
            catch (Exception e)
            {
                WdWinUtils.Alert(e.Message, "查询出错");
            }
            finally
            {
                Loading?.Hide();
            }
        }
    }
}
