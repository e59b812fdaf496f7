/*
 * Runs outpatient medical-insurance work for a self-service machine by sending JSON requests to
 * one native entry point and reading back JSON text. Every request goes through
 * SelfMachineDllCall, which adds the static endpoint and organisation codes, calls the native
 * function, strips zero bytes from the reply and logs the exchange under plugin id 5202. Machine
 * and organisation settings are static and shared by all instances, so they must be set before any
 * call. Init stores the context, which the settlement methods later read for operator details and
 * for errors. MenZhenJieSuan turns the settlement reply into a result object.
 */
using log4net;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RenneZa.His.YiBao.Plug.GuiZhou.GzOrg;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security;
using System.Text;
using System.Windows;
using RenneZa.Common.Util;
using RenneZa.His.Common;
using RenneZa.His.Models.Db;
using RenneZa.His.YiBao.Exceptions;
using RenneZa.His.YiBao.Interface;
using RenneZa.His.YiBao.Model;
using RenneZa.His.YiBao.Util;


namespace RenneZa.His.YiBao.Plug.GuiZhou;

/// <summary>
/// Only the context from Init is per-instance state; the endpoint, organisation codes and machine
/// identity are static, so every instance in the process shares them.
/// </summary>
public sealed class GzWelriRenYbPlugForSelfHelp : YBBase
{
    /// <summary>
    /// The caller allocates the output buffer and the native side fills it. The returned value is
    /// a status code, not memory, so there is nothing to free after a call.
    /// </summary>
    [DllImport("YhSelfsermachine.dll", EntryPoint = "Yh_selfmachineapp", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
    private static extern int YhSelfMachineAppExt(byte[] inData, byte[] outData);
    /// <summary>
    /// Holds the endpoint with "/call_app" already appended and is written only by the RequestUrl
    /// setter. It stays null until that setter runs, and SelfMachineDllCall sends whatever value it
    /// holds.
    /// </summary>
    private static string Url;

    /// <summary>
    /// Assigned in Init and read by GetContext, MenZhenJieSuan and MenZhenJieSuanUndo through
    /// GetInput and YBException, so those methods need Init to have run first.
    /// </summary>
    private YBContext context;

    /// <summary>
    /// The getter returns the suffixed value, so setting "X" reads back as "X/call_app". Assigning
    /// that result back appends the suffix a second time.
    /// </summary>
    public static string RequestUrl
    {
        get { return Url; }

        set { Url = $"{value}/call_app"; }
    }

    private static string countryOrgCode;

    public static string CountryOrgCode
    {
        get { return countryOrgCode; }

        set { countryOrgCode = value; }
    }

    /// <summary>
    /// Must hold at least four characters. SelfMachineDllCall keeps only the first four and appends
    /// "01", so a value of "520102" is sent as "520101".
    /// </summary>
    private static string pointAreaOrgCode;

    public static string PointAreaOrgCode
    {
        get { return pointAreaOrgCode; }

        set { pointAreaOrgCode = value; }
    }

    private static string machineId;

    public static string MachineId
    {
        get { return machineId; }

        set { machineId = value; }
    }

    private static string machineManufacturer;

    public static string MachineManufacturer
    {
        get { return machineManufacturer; }

        set { machineManufacturer = value; }
    }

    /// <summary>
    /// Registers the log4net logger "hcyb_log" under 5202, the same number Id returns. This happens
    /// before any instance logs through YBLogger.Log(Id(), ...).
    /// </summary>
    static GzWelriRenYbPlugForSelfHelp()
    {
        YBLogger.RegisterLog(5202, LogManager.GetLogger("hcyb_log"));
    }

    /// <summary>
    /// Sends the same binding request as Init, but returns the raw reply text whatever the status
    /// is, and leaves the context unset.
    /// </summary>
    public string MachineRegister()
    {
        dynamic data = new System.Dynamic.ExpandoObject();
        data.funName = "ZDSBBind";
        data.machineManufacturer = MachineManufacturer;
        data.machineId = MachineId;
        SelfMachineDllCall(data, out string resultData);
        return resultData;
    }

    /// <summary>
    /// 动态调用dll转json
    /// </summary>
    private bool SelfMachineDllCall(dynamic json, out string resultData, int dataLength = 2000)
    {
        // These three keys are written on every call, so any value a caller already put under
        // requestUrl, countryOrgCode or pointOrgCode is replaced.
        json.requestUrl = Url;
        json.countryOrgCode = CountryOrgCode;
        json.pointOrgCode = PointAreaOrgCode.Substring(0, 4) + "01";
        // An ExpandoObject serialises as a flat JSON object whose keys are the members assigned to
        // it.
        string requestJson = JsonConvert.SerializeObject(json);
        // dataLength sets the size of the reply buffer, which the native side fills. The default
        // is 2000 bytes, and the settlement calls pass 3000.
        byte[] data = new byte[dataLength];
        // The request is sent as UTF-8 bytes with a terminating NUL appended.
        dynamic retCode = YhSelfMachineAppExt(Encoding.UTF8.GetBytes(requestJson + "\0"), data);
        
        //去除结果中所有的\0
        List<byte> newDatas = [];
        // Removes every zero byte, both the unused tail of the buffer and any zero inside the
        // reply. UTF-8 multi-byte sequences contain no zero bytes, so characters are not split by
        // this step.
        foreach (var item in data)
        {
            if (item != 0)
            {
                newDatas.Add(item);
            }
        }
        resultData = Encoding.UTF8.GetString(newDatas.ToArray());
        // Success means the returned status code is positive.
        bool success = (int)retCode > 0;
        // Logs every call, whether it succeeded or failed, with its funName, request and reply.
        YBLogger.Log(Id(), json.funName, requestJson, resultData);
        // resultData is filled even on failure, which lets callers such as MenZhenJieSuan use it
        // as the exception message.
        return success;
    }

    public override bool Init(YBContext context)
    {
        // The context is stored before the native call, so it is kept even when binding fails and
        // Init returns false.
        this.context = context;
        dynamic json = new System.Dynamic.ExpandoObject();
        json.funName = "ZDSBBind";
        json.machineManufacturer = MachineManufacturer;
        json.machineId = MachineId;
        // The binding reply text is discarded; Init reports only whether the native status was
        // positive.
        return SelfMachineDllCall(json, out string _);
    }

    public override List<YBPatient> GetPatientByEc()
    {
        const string FunName = "QueryThirdPartyUserInfoEc";
        var list = new List<YBPatient>();
        dynamic json = new System.Dynamic.ExpandoObject();
        json.funName = FunName;
        // Returns an empty list when the call fails or when userInfo is empty, and at most one
        // patient otherwise.
        if (SelfMachineDllCall(json, out string resultData))
        {
            // The reply must be a JSON object, and its userInfo value is itself a JSON string,
            // which is why a second deserialisation follows.
            string userInfo = ((JObject)JsonConvert.DeserializeObject(resultData)).Value<string>("userInfo");
            if (!string.IsNullOrEmpty(userInfo))
            {
                var jObject = (JObject)JsonConvert.DeserializeObject(userInfo);

                YBPatient person = new() { Name = jObject.Value<string>("bicycleSignInName") };
                // IDNo, Sex and BirthDay are set only when the identity number passes the check;
                // otherwise the patient carries only a Name.
                var check = HisUtils.CheckIdentityCardNumber(jObject.Value<string>("bicycleSignInIdCredNo"));
                if (check.IsSuccess)
                {
                    person.IDNo = jObject.Value<string>("bicycleSignInIdCredNo");
                    person.Sex = check.SexCode;
                    // The birth date from the identity check is parsed with the short date format.
                    person.BirthDay = DateTimeUtil.ConvertToDateTime(check.BirthDate, DateTimeUtil.DateFormatShort);
                }

                list.Add(person);
            }
        }

        return list;
    }

    public override int Id()
    {
        return 5202;
    }

    public string SICertification(string type)
    {
        StringBuilder retStr = new StringBuilder(500);
        // Reads the card first, with a 500-character buffer for the raw card output. That output
        // is logged next to the card object and then sent as funParam.
        var card = GzOrgReadCard.ReadCard("", "", false, 3, type, retStr);
        YBLogger.Log(Id(), "SiReader_DK", retStr.ToString(), card.ToString());

        const string FunName = "QueryThirdPartyUserInfoEc";
        dynamic json = new System.Dynamic.ExpandoObject();
        json.funName = FunName;
        json.funParam = retStr.ToString();
        // The area code is shortened the same way as PointAreaOrgCode: its first four characters
        // plus "01".
        json.countryOrgCode = card.AreaCode.Substring(0, 4) + "01";
        // The terminal number comes from the card rather than from the static MachineId.
        json.machineId = card.TerminalNumber;
        json.center = Common.His.his.YBCenterCode;
        json.termial = Common.His.his.PointOrgCode;
        // The native status is ignored, so the caller receives the reply text whether or not the
        // call succeeded.
        SelfMachineDllCall(json, out string resultData);
        return resultData;
    }

    /// <summary>
    /// 得到His上下文对象。
    /// </summary>
    public override YBContext GetContext()
    {
        // Returns the context passed to Init, or null if Init has not run.
        return context;
    }

    public override List<YBPatient> GetPatients()
    {
        throw new NotImplementedException();
    }

    public override List<YBOutputPropertyGroup> ZhuYuanDengJi(YBZhuYuanPatient patient)
    {
        throw new NotImplementedException();
    }

    public override void ZhuYuanDengJiUndo(YBZhuYuanPatient patient)
    {
        throw new NotImplementedException();
    }

    public override void OnSetContextData(YBDataProperty key, object data)
    {
        throw new NotImplementedException();
    }

    public override void DeleteZhuYuanCostDetail(YBZhuYuanPatient patient)
    {
        throw new NotImplementedException();
    }

    public override List<YBUploadedCostDetailItem> UploadCostDetail(YBZhuYuanPatient patient, List<YBZhuYuanCostDetailItem> detailList)
    {
        throw new NotImplementedException();
    }

    public override void ChuYuan(YBZhuYuanPatient patient)
    {
        throw new NotImplementedException();
    }

    public override YBZhuYuanJieSuan ChuYuanJieSuan(YBZhuYuanPatient patient, bool isYuJieSuan)
    {
        throw new NotImplementedException();
    }

    public override void ZhuYuanJieSuanConfirm(YBZhuYuanPatient patient, YBZhuYuanJieSuan jieSuanInfo)
    {
        throw new NotImplementedException();
    }

    public override void ZhuYuanJieSuanUndo(YBZhuYuanPatient patient)
    {
        throw new NotImplementedException();
    }

    public override void ChuYuanUndo(YBZhuYuanPatient patient)
    {
        throw new NotImplementedException();
    }

    public override string DownloadMuLu(string type)
    {
        throw new NotImplementedException();
    }

    public override List<YBXiangMuMapping> UploadMuLuMapping(List<YBXiangMuMapping> list)
    {
        throw new NotImplementedException();
    }

    public override List<YBXiangMuMapping> QueryUploadMuLuMapping(List<YBXiangMuMapping> list)
    {
        throw new NotImplementedException();
    }

    public override List<YBXiangMuMapping> DeleteAuditMuLuMapping(List<YBXiangMuMapping> list)
    {
        throw new NotImplementedException();
    }

    public override List<YBXiangMuMapping> DeleteApplyMuLuMapping(List<YBXiangMuMapping> list)
    {
        throw new NotImplementedException();
    }

    public override YBMenZhenUploadCostReturn MenZhenUploadChuFang(YBMenZhenPatient patient, List<YBMenZhenChuFang> list)
    {
        throw new NotImplementedException();
    }

    /// <summary>
    /// 用于计算医保支付金额
    /// </summary>
    /// <param name="money">单个金额</param>
    /// <param name="count">数量</param>
    /// <returns></returns>
    private static string YbMoney(decimal money, decimal count)
    {
        // Multiplies count by 100 and asks for 0 decimals, so the amount comes out in hundredths:
        // money 12.34 with count 1 gives 1234. The int cast then produces the integer string.
        return ((int)NumberUtil.GetTotalAmount(money, count * 100, 0)).ToString() ?? "";
    }

    public override YBMenZhenJieSuan MenZhenJieSuan(YBMenZhenPatient patient, bool isYuJieSuan, List<YBMenZhenChuFang> chuFangList)
    {
        // In pre-settlement mode this builds a text block of the cost details and sends it with
        // the total. Otherwise it sends only the stored trade number. Both paths use a 3000-byte
        // buffer and parse the same reply fields.
        const string FunName = "Settlement";
        dynamic json = new System.Dynamic.ExpandoObject();
        if (isYuJieSuan)
        {
            StringBuilder str = new StringBuilder(500);
            str.AppendLine("-------------- 费用明细 费用类型:3314--------------");

            str.Append("就诊诊断: ").Append(patient.ZhenDuanName).Append(" (").AppendLine();

            // Overwrites any TotalAmount the caller set with the sum of the prescription totals.
            // That sum appears in the text header and, through YbMoney, in Param.
            patient.TotalAmount = default;
            foreach (var chuFang in chuFangList)
            {
                patient.TotalAmount += chuFang.TotalAmount;
            }

            str.Append("就诊诊断金额: ").Append(patient.TotalAmount).Append("]").AppendLine();
            str.Append("统筹类型: ").Append(patient.YBPayType).Append("]").AppendLine();
            str.Append("收费员编码: ").Append("无").Append("]").AppendLine();
            str.Append("收费员姓名: ").Append("无").Append("]").AppendLine();
            str.Append("经办人编号: ").Append(context.GetInput(InputProperty.UserId)).Append("]").AppendLine();
            str.Append("经办人姓名: ").Append(context.GetInput(InputProperty.UserName)).Append("]").AppendLine();
            str.Append("医院诊断疾病编号: ").Append(patient.ZhenDuanCode).Append("]").AppendLine();
            str.AppendLine("-------------- 费用明细--------------");


            // Validation runs while the text is being built. The first prescription with no items,
            // or the first item lacking a local or national insurance code, throws YBException
            // before any native call is made.
            foreach (var chuFang in chuFangList)
            {
                if (chuFang.ChuFangItemDetails == null || chuFang.ChuFangItemDetails.Count == 0)
                {
                    throw new YBException("处方号为【" + chuFang.ChuFangNo + "】中未包含项目!", context);
                }

                foreach (var ybChuFangDetail in chuFang.ChuFangItemDetails)
                {
                    //过滤自费与医保一体化项目
                    if (string.IsNullOrWhiteSpace(ybChuFangDetail.YBItemCode))
                    {
                        throw new YBException("项目【" + ybChuFangDetail.HisItemName + "】没有对应的医保码", context);
                    }
                    if (string.IsNullOrWhiteSpace(ybChuFangDetail.CountryYBCode))
                    {
                        throw new YBException($"项目【{ybChuFangDetail.HisItemName}】没有对应的国家医保码", context);
                    }

                    str.AppendLine("------------------------");
                    str.Append("序号: ").Append(ybChuFangDetail.ItemSerialNumber).Append("]").AppendLine();
                    str.Append("HIS项目编码: ").Append(ybChuFangDetail.HisItemCode).Append("]").AppendLine();
                    str.Append("HIS项目名称: ").Append(ybChuFangDetail.HisItemName).Append("]").AppendLine();
                    str.Append("项目编码: ").Append(ybChuFangDetail.YBItemCode).Append("]").AppendLine();
                    // Only the insurance item name is XML-escaped; every other field is appended
                    // as it is.
                    str.Append("项目名称: ").Append(SecurityElement.Escape(ybChuFangDetail.YBItemName)).Append("]").AppendLine();
                    str.Append("数量: ").Append(ybChuFangDetail.Quantity).Append("]").AppendLine();
                    str.Append("单价: ").Append(ybChuFangDetail.UnitPrice).Append("]").AppendLine();
                    // The fee is computed from unit price and quantity with two decimals, not
                    // taken from a stored amount.
                    str.Append("费用金额: ").Append(NumberUtil.GetTotalAmount(ybChuFangDetail.UnitPrice, ybChuFangDetail.Quantity, 2)).Append("]").AppendLine();
                    str.Append("开单科室编码: ").Append(chuFang.KaiDanDeptId).Append("]").AppendLine();
                    str.Append("开单科室名称: ").Append(chuFang.KaiDanDeptName).Append("]").AppendLine();
                    str.Append("开单医师身份证: ").Append(chuFang.KaiDanDoctorIdNo).Append("]").AppendLine();
                    str.Append("开单人医保编号: ").Append(chuFang.KaiDanDoctorYBCode).Append("]").AppendLine();
                    str.Append("开单医师姓名: ").Append(chuFang.KaiDanDoctorName).Append("]").AppendLine();
                    str.Append("结单科室编码: ").Append(chuFang.JieDanDeptId).Append("]").AppendLine();
                    str.Append("结单科室名称: ").Append(chuFang.JieDanDeptName).Append("]").AppendLine();
                    str.Append("结单医师身份证: ").Append(chuFang.JieDanDoctorIdNo).Append("]").AppendLine();
                    str.Append("结单医师姓名: ").Append(chuFang.JieDanDoctorName).Append("]").AppendLine();
                    // KaiDanDate must have a value; reading .Value on a null date throws
                    // InvalidOperationException.
                    str.Append("开单日期: ").Append(chuFang.KaiDanDate.Value.ToString(DateTimeUtil.DateFormatLong)).Append("]").AppendLine();
                    str.Append("经办人: ").Append(context.GetInput(InputProperty.UserName)).Append("]").AppendLine();
                    str.Append("经办日期: ").Append(DateTime.Now.ToString(DateTimeUtil.DateFormatLong)).Append("]").AppendLine();
                    str.Append("项目备注: ").Append(chuFang.Remarks).Append("]").AppendLine();
                    str.Append("")
                        .Append("]")
                        .AppendLine();
                    str.Append("药品使用方式: ").Append(ybChuFangDetail.ZhongYaoUseMode)
                        .Append("]")
                        .AppendLine();
                    str.Append("").Append("]").AppendLine();
                    str.Append("单位: ").Append(ybChuFangDetail.GuiGe).Append("]").AppendLine();
                    str.Append("剂型: ").Append(ybChuFangDetail.JiXing).Append("]").AppendLine();
                    str.Append("")
                        .Append("]")
                        .AppendLine();
                    str.Append("备注2: ")
                        .Append("]")
                        .AppendLine();
                    str.Append("医院制剂许可证号: ").Append(ybChuFangDetail.ShenPiFalg).Append("]").AppendLine();
                    // ParamArr needs at least one element. A blank first entry is written as "0".
                    str.Append("自定义数组第1位: ")
                        .Append(string.IsNullOrWhiteSpace(ybChuFangDetail.ParamArr[0]) ? "0" : ybChuFangDetail.ParamArr[0])
                        .Append("]")
                        .AppendLine();

                    str.Append("国家医保代码: ").Append(ybChuFangDetail.CountryYBCode).Append("]").AppendLine();
                    str.Append("国家医保名称: ").Append(ybChuFangDetail.CountryYBName).Append("]").AppendLine();

                    str.AppendLine("------------------------");
                }
            }

            str.AppendLine("-------------- 费用明细 费用类型:3314--------------");
            str.AppendLine("1,1,1,1,1,1,1,1,1,1,1,1,1,1,1,1,1,1,");
            json.funName = FunName;
            json.Param = YbMoney(patient.TotalAmount, 1);
            // A fresh snowflake id is generated for every request.
            json.JSValue = RenneZa.Common.Util.SnowflakeTool.NextId().ToString(); //雪花算法的值
            json.Table = "明细数据3312";
            json.Text = "但是我不明白为什么";
            json.ZhenJianHao = patient.ZhenJianHaoMa;
            json.PsnName = patient.Name;
            json.arraysimple = string.Format("无法预约", patient.Name, patient.TotalAmount);
            json.Remark = "";
            var v = str.ToString();
            json.jsondata = v;
        }
        else
        {
            // Sends the stored TradeNo under SETlDaore. MenZhenJieSuanUndo sends the same key, and
            // this method reads it back from the reply into RCArray[8].
            json.SETlDaore = patient.TradeNo;
            json.funName = "0";
        }

        string resultData;
        if (!SelfMachineDllCall(json, out resultData, 3000))
        {
            throw new YBException(resultData, context);
        }
        // The reply must be a JSON object. Missing keys read as null, and those nulls are passed
        // to NumberUtil.ToDecimal.
        JObject jo = JsonConvert.DeserializeObject<Newtonsoft.Json.Linq.JObject>(resultData);
        YBMenZhenJieSuan jieSuan = new YBMenZhenJieSuan();
        jieSuan.YiBaoDengJiId = jo.Value<string>("PACOAcctuniqueno"); //（个人账户唯一号）
        jieSuan.GeRenCode = jo.Value<string>("PACOCardno");                //（个人编号）
        jieSuan.IDNo = jo.Value<string>("PIDCredNo");                 //（人员证件号）
        jieSuan.Name = jo.Value<string>("PACOPsnNama");               //（人员姓名）
        jieSuan.XianZhong = "";                //险种
        jieSuan.CenterCode = jo.Value<string>("PACOAOIDNo");                       //（统筹区代码）
        jieSuan.SetlTime = jo.Value<string>("SetlTime");                     //结算时间
        // Writes the registration id and centre code back onto the patient for later calls.
        patient.YiBaoDjId = jieSuan.YiBaoDengJiId;
        patient.YBCenterCode = jieSuan.CenterCode;
        //取得大字段
        jieSuan.Properties = new List<YBJieSuanPropertyGroup>();

        var jieSuanPropertyGroup = new YBJieSuanPropertyGroup();
        jieSuanPropertyGroup.Id = jo.Value<string>("SETLUniqueno");     // (结算记录号);

        jieSuanPropertyGroup.Name = "结算信息";
        // Every top-level reply property becomes an entry in this one group, so the group mirrors
        // the whole reply.
        foreach (var item in jo.Properties())
        {
            AddGroupProperty(jieSuanPropertyGroup, item.Name.ToString(), item.Value?.ToString());
        }

        jieSuan.Properties.Add(jieSuanPropertyGroup);

        // (结算记录号)
        jieSuan.YBJieSuanId = jo.Value<string>("SETLUniqueno");
        jieSuan.YBPayType = patient.YBPayType;            // (人员险种类型)
        jieSuan.InsureType = patient.InsureType;
        jieSuan.Cost = NumberUtil.ToDecimal(jo.Value<string>("SETLTotaFeeAmon"));            // (总费用)
        jieSuan.YBGeRenCost = NumberUtil.ToDecimal(jo.Value<string>("SETLOwnPayAmon"));            // (个人自付总额)
        jieSuan.GeRenCash = NumberUtil.ToDecimal(jo.Value<string>("SETLCaseAmon"));            // (个人现金支付)
        // For example, Cost 100 with cash 30 gives YBTotalPay 70.
        jieSuan.YBTotalPay = jieSuan.Cost - jieSuan.GeRenCash; // (医保支出)
        jieSuan.YBTongChouCost = NumberUtil.ToDecimal(jo.Value<string>("SETLAcctPayAmon"));            // 统筹支付
        jieSuan.YBBigCost = NumberUtil.ToDecimal(jo.Value<string>("SETLMidowPayAmon"));            // (大额救助支付)
        // Continuing the example, account pay 40 and own pay 20 give YBOtherCost 70 - 40 - 20 =
        // 10.
        jieSuan.YBOtherCost = jieSuan.YBTotalPay - jieSuan.YBTongChouCost - NumberUtil.ToDecimal(jo.Value<string>("SETLOwnPayAmon"));  // (其它支出)
        jieSuan.YBTongChouSecondCost = 0m; // (统筹二支付)
        jieSuan.GeRenBalance = NumberUtil.ToDecimal(jo.Value<string>("SETLPsnPayAmon"));           // (个人余额)
        jieSuan.HospitalPay = NumberUtil.ToDecimal(jo.Value<string>("SETLOthpayAmon"));          // (单位支出)
        // Adds eight reply amounts together. SevrOfuAmon1 to SevrOfuAmon5 are also copied one by
        // one into RNArray below.
        jieSuan.FundPaymentCost = NumberUtil.ToDecimal(jo.Value<string>("SETLAcctPayAmon")) +
                                  NumberUtil.ToDecimal(jo.Value<string>("SETLMidowPayAmon")) +
                                  NumberUtil.ToDecimal(jo.Value<string>("SevrOfuAmon1")) + // 一次缴存金额
                                  NumberUtil.ToDecimal(jo.Value<string>("SevrOfuAmon2")) + // 二次缴存金额
                                  NumberUtil.ToDecimal(jo.Value<string>("SevrOfuAmon3")) + // 三次缴存金额
                                  NumberUtil.ToDecimal(jo.Value<string>("SevrOfuAmon4")) + // 四次缴存金额
                                  NumberUtil.ToDecimal(jo.Value<string>("SevrOfuAmon5")) + // 五次缴存金额
                                  NumberUtil.ToDecimal(jo.Value<string>("SevrOfuAmon6")); // 六次缴存金额

        // Slot 5 takes SETLOthpayAmon, the same value as HospitalPay. Slot 6 is not assigned here.
        jieSuan.RNArray[0] = NumberUtil.ToDecimal(jo.Value<string>("SevrOfuAmon1"));
        jieSuan.RNArray[1] = NumberUtil.ToDecimal(jo.Value<string>("SevrOfuAmon2"));
        jieSuan.RNArray[2] = NumberUtil.ToDecimal(jo.Value<string>("SevrOfuAmon3"));
        jieSuan.RNArray[3] = NumberUtil.ToDecimal(jo.Value<string>("SevrOfuAmon4"));
        jieSuan.RNArray[4] = NumberUtil.ToDecimal(jo.Value<string>("SevrOfuAmon5"));
        jieSuan.RNArray[5] = NumberUtil.ToDecimal(jo.Value<string>("SETLOthpayAmon"));
        jieSuan.RNArray[7] = NumberUtil.ToDecimal(jo.Value<string>("SETLPyAddiAmon"));    // 补充医疗
        jieSuan.RNArray[8] = NumberUtil.ToDecimal(jo.Value<string>("SETLPstcAmon"));
        jieSuan.RNArray[9] = NumberUtil.ToDecimal(jo.Value<string>("SETLSurvivorAmon"));
        jieSuan.RNArray[10] = NumberUtil.ToDecimal(jo.Value<string>("SETLValdIJRYAmon"));
        jieSuan.RNArray[11] = NumberUtil.ToDecimal(jo.Value<string>("SETLISICvalamt"));
        jieSuan.RNArray[12] = NumberUtil.ToDecimal(jo.Value<string>("SETLMedDayAmon"));



        // Slots 0 to 4 take the five SevrOfuInfo texts, slot 5 is blank, and slot 8 keeps the
        // returned SETlDaore.
        jieSuan.RCArray[0] = jo.Value<string>("SevrOfuInfo1");
        jieSuan.RCArray[1] = jo.Value<string>("SevrOfuInfo2");
        jieSuan.RCArray[2] = jo.Value<string>("SevrOfuInfo3");
        jieSuan.RCArray[3] = jo.Value<string>("SevrOfuInfo4");
        jieSuan.RCArray[4] = jo.Value<string>("SevrOfuInfo5");
        jieSuan.RCArray[5] = "";
        jieSuan.RCArray[6] = jo.Value<string>("DjPrint2");     // 建档信息打印
        jieSuan.RCArray[7] = jo.Value<string>("JSPrint1");     // 结算信息打印
        jieSuan.RCArray[8] = jo.Value<string>("SETlDaore");
        var jsxx01 = new List<YbMzJsxx01>();
        // Builds one summary record from the plugin id, outpatient number, pay type and the
        // finished result.
        var mzJs01 = YBCommUtil.GetMzJs01(Id().ToString(), patient.MenZhenNo, patient.YBPayType, jieSuan);
        jsxx01.Add(mzJs01);
        jieSuan.Jsxx01List = jsxx01;
        return jieSuan;
    }

    private static void AddGroupProperty<T>(YBPropertyGroup<T> group, string code, string value)
        where T : YBProperty
    {
        // The raw code is used as the property name. It is also the display name unless
        // GzWelriRenYbPlug.ShowFieldMap maps it, and only mapped fields are marked visible.
        string name = code;
        string showName = code;
        bool showValue = false;
        if (GzWelriRenYbPlug.ShowFieldMap.ContainsKey(code))
        {
            showName = GzWelriRenYbPlug.ShowFieldMap[code];
            showValue = true;
        }

        string showValueText = value;
        // When FieldValueMap maps code to a table such as {"1": label}, a raw value of "1" is
        // shown as label. The raw value is still passed as the last argument.
        if (GzWelriRenYbPlug.FieldValueMap.ContainsKey(code) && GzWelriRenYbPlug.FieldValueMap[code].ContainsKey(value))
        {
            showValueText = GzWelriRenYbPlug.FieldValueMap[code][value];
        }

        group.Add(code, name, showValueText, showValue, showName, value);
    }

    public override void MenZhenJieSuanUndo(YBMenZhenPatient patient)
    {
        // Sends the stored TradeNo, the operator id and name from the context and a fresh
        // snowflake id. It throws YBException with the reply text on failure and returns nothing
        // on success.
        const string FunName = "CancelSettlement";
        dynamic json = new System.Dynamic.ExpandoObject();
        json.funName = FunName;
        json.ZhenJianHao = patient.ZhenJianHaoMa;
        json.PsnName = patient.Name;
        json.SETlDaore = patient.TradeNo;
        json.Text = "但是我不明白为什么";
        json.Remark = "";
        json.Param1 = context.GetInput(InputProperty.UserId);
        json.Param2 = context.GetInput(InputProperty.UserName);
        json.Note = "";
        json.SnowflakeId = RenneZa.Common.Util.SnowflakeTool.NextId().ToString(); //雪花算法的值
        if (!SelfMachineDllCall(json, out string resultData, 3000))
        {
            throw new YBException(resultData, context);
        }
    }

    public override List<YbMzJsxx01> MenZhenJieSuanRefund(YBMenZhenPatient patient)
    {
        throw new NotImplementedException();
    }

    public override void MenZhenJieSuanConfirm(YBMenZhenPatient patient, YBMenZhenJieSuan jieSuanInfo)
    {
        throw new NotImplementedException();
    }

    public override void PrintJieSuanDan(YBMenZhenPatient patient)
    {
        throw new NotImplementedException();
    }

    public override void PrintZhuYuanJieSuanDan(YBZhuYuanPatient patient)
    {
        throw new NotImplementedException();
    }
}
