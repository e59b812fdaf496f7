/*
 * Connects the HIS to a medical insurance service through the native ExeIFByteEncode function.
 * Each transaction builds a positional parameter string of <RC> elements with GetParam and sends
 * it through CallSvr, which logs it, appends an AdmdvsCtrl block when ParamB is "N", wraps the
 * reply in a <Data> root and turns an Error element into a returned YBException. Replies are read
 * from their Output element by element position, so the field order on both sides is fixed. Static
 * settings (ID, ParamA, ParamB) load once in the static constructor, while Init must run first to
 * store the shared context and set the static non-local flag. GetPatients reads a card through
 * CardReaderFgm and leaves card type, link number and card number in RCArray[0..2], which
 * registration and outpatient settlement later read back from the context patient; inpatient
 * pre-settlement stores its result in _zhuYuanJieSuan, which the formal settlement returns, so
 * those two must run in that order on the same instance.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Xml.Linq;
using RenneZa.His.YiBao.Plug.HeiLongJiang.Fragments;
using RenneZa.His.YiBao.Interface;
using RenneZa.His.YiBao.Exceptions;
using RenneZa.His.YiBao.Model;
using RenneZa.Api.V2.His.Api;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.His.Common;
using RenneZa.His.Models.Db;
using RenneZa.His.YiBao.Service;
using RenneZa.His.YiBao.Util;
using OutputProperty = RenneZa.His.YiBao.Model.OutputProperty;
using HIS = RenneZa.His.Common.His;

namespace RenneZa.His.YiBao.Plug.HeiLongJiang
{
    /// <summary>
    /// 金保工程医保接口
    /// </summary>
    public sealed partial class JinBaoGongChengYbPlug : YBBase
    {
        #region 插件配置
        /// <summary>
        /// 插件ID
        /// </summary>
        public static readonly int ID;

        /// <summary>
        /// Settlement mode read from the first stored plugin parameter, default "SSDY". "JJDY"
        /// turns on the insurer calls in ChuYuan and ChuYuanUndo. In GetPatients, "JJDY" and "HGDY"
        /// choose which outpatient label set names the card-read reply fields.
        /// </summary>
        private static String ParamA;

        /// <summary>
        /// Second stored plugin parameter, default "N". While it equals "N", CallSvr appends an
        /// AdmdvsCtrl block with Flag 1 to every request string before sending it.
        /// </summary>
        private static String ParamB;

        /// <summary>
        /// 上下文对象
        /// </summary>
        private YBContext context;

        /// <summary>
        /// 住院结算
        /// </summary>
        private YBZhuYuanJieSuan _zhuYuanJieSuan;

        /// <summary>
        /// 个账异地支付类型
        /// </summary>
        private static bool isNonlocal = false;

        /// <summary>
        /// 门诊 基础数据
        /// </summary>
        private string[] BaseMzPatientInfo;      //基础数据
        /// <summary>
        /// Outpatient label set used in GetPatients when mzOrZy is "Y" and ParamA is "JJDY". It has
        /// 20 labels, indexed by the same position as the reply elements they describe.
        /// </summary>
        private string[] JiXiMzPatientInfo;
        /// <summary>
        /// Outpatient label set with 21 labels, used as the primary label when ParamA is "HGDY". It
        /// is also passed as the secondary label in every other GetPatients branch except "JJDY".
        /// </summary>
        private string[] HeGangMzPatientInfo;

        /// <summary>
        /// 住院 基础数据
        /// </summary>
        private string[] BaseZyPatientInfo;
        #endregion
        #region 加载插件参数配置
        /// <summary>
        /// Native entry point loaded from JbYb/JbHis.dll. It takes a transaction code and the
        /// tagged parameter string as ANSI text and returns a pointer to an ANSI reply, which
        /// CallSvr reads with Marshal.PtrToStringAnsi.
        /// </summary>
        [DllImport("JbYb/JbHis.dll", CharSet = CharSet.Ansi)]
        public static extern IntPtr ExeIFByteEncode(string transactionCode, string param);

        /// <summary>
        /// Runs once per process before any member is used. It sets the defaults, registers this
        /// plugin's log4net logger under ID 2301 for YBLogger, and then overrides ParamA and ParamB
        /// from the stored plugin configuration.
        /// </summary>
        static JinBaoGongChengYbPlug()
        {
            ID = 2301;
            // These defaults stay in effect when no stored configuration exists for the plugin ID.
            ParamA = "SSDY";//是否诊间结算
            ParamB = "N";//是否异地就医切换

            //金保工程插件日志框架 按插件ID区分
            YBLogger.RegisterLog(JinBaoGongChengYbPlug.ID, log4net.LogManager.GetLogger("金保工程医保日志"));

            //加载插件配置
            String[] strParam = YBCommUtil.GetYbParam(ID);
            // With no stored parameters the defaults remain. Otherwise a blank entry falls back to
            // the same default: for example, stored values {"", "Y"} give ParamA "SSDY" and ParamB
            // "Y".
            if (strParam == null)
            {
                return;
            }
            //将配置依次赋值给静态变量
            ParamA = String.IsNullOrWhiteSpace(strParam[0]) ? "SSDY" : strParam[0];
            // Entries 0 and 1 are read directly, so the stored array must hold at least two
            // values.
            ParamB = String.IsNullOrWhiteSpace(strParam[1]) ? "N" : strParam[1];
        }
        #endregion
        #region 实现父类方法

        #region 基础方法
        public override int Id()
        {
            return ID;
        }

        /// <summary>
        /// Must be called before any transaction, because every CallSvr, input read and output
        /// write goes through the context stored here.
        /// </summary>
        public override bool Init(YBContext context)
        {
            this.context = context;
            // Any non-blank value of system parameter SYS_PA_100167 switches non-local settlement
            // on, and a blank or missing value leaves it off. The flag is static, so the latest
            // Init call decides it for every instance.
            isNonlocal = !String.IsNullOrWhiteSpace(HisModule.HisParam(YBBase.MODULE_ID, HisSysParam.SYS_PA_100167, "", false)) ? true : false;
            return true;
        }

        /// <summary>
        /// 出院
        /// </summary>
        /// <param name="patient"></param>
        public override void ChuYuan(YBZhuYuanPatient patient)
        {
            try
            {
                // The discharge confirmation goes to the insurer only when ParamA is "JJDY". In
                // every other mode only the local status below changes.
                if (String.Equals(ParamA, "JJDY"))
                {
                    string[] paramArr = { patient.YiBaoPatientId, patient.YiBaoId, patient.ZhuYuanDoctor, patient.ChuYuanZhenDuan };
                    string result = "";
                    YBException ex = null;
                    // CallSvr returns insurer errors instead of throwing them. Throwing the result
                    // here keeps the status below from being set after a failed call.
                    ex = CallSvr(context, "住院出院确认", "string.1265", GetParam(paramArr), ref result);
                    if (ex != null)
                        throw ex;
                }
                // The status is set only once the optional remote call has succeeded.
                context.YBStatus = YBStatus.ChuYuan;
            }
            catch (YBException)
            {
                // A YBException already carries the context and message, so it is rethrown
                // unchanged. Any other exception is wrapped with a failure prefix, so callers only
                // ever see YBException.
                throw;
            }
            catch (Exception e)
            {
                throw new YBException("金保工程黑龙江：住院出院失败," + e.Message, this.context);
            }
        }

        /// <summary>
        /// 出院撤销
        /// </summary>
        /// <param name="patient"></param>
        public override void ChuYuanUndo(YBZhuYuanPatient patient)
        {
            try
            {
                // Mirrors ChuYuan. Only in "JJDY" mode is the undo sent, with just the two
                // insurance identifiers; otherwise only the status changes.
                if (String.Equals(ParamA, "JJDY"))
                {
                    string[] paramArr = { patient.YiBaoPatientId, patient.YiBaoId };
                    string result = "";
                    YBException ex = null;
                    ex = CallSvr(context, "string.245546", "string.245572", GetParam(paramArr), ref result);
                    if (ex != null)
                        throw ex;
                }
                context.YBStatus = YBStatus.ChuYuanUndo;
            }
            catch (YBException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw new YBException("金保工程黑龙江：住院出院失败," + e.Message, this.context);
            }
        }

        /// <summary>
        /// 出院结算
        /// </summary>
        /// <param name="patient"></param>
        /// <param name="isYuJieSuan"></param>
        /// <returns></returns>
        public override YBZhuYuanJieSuan ChuYuanJieSuan(YBZhuYuanPatient patient, bool isYuJieSuan)
        {
            try
            {
                // A null patient raises a plain Exception, which the catch below wraps into a
                // YBException with the settlement-failure prefix.
                if (patient == null) throw new Exception("出院登记或获取住院病人信息信息失败");
                // Pre-settlement must run first on this same instance. ChuYuanYuJieSuan stores its
                // result in _zhuYuanJieSuan, and ChuYuanZhengShiJieSuan returns that stored object
                // instead of parsing its own reply.
                YBZhuYuanJieSuan info = isYuJieSuan ?
                    ChuYuanYuJieSuan(patient) :       //预结算
                    ChuYuanZhengShiJieSuan(patient); //正式结算 
                // Copies the personal-account choice made during pre-settlement from input to
                // output, so the caller sees the value the formal settlement sent.
                context.SetOutput(OutputProperty.IsUseGeRen, context.GetInput(InputProperty.IsUseGeRen));
                context.YBStatus = YBStatus.ChuYuanJieSuan;
                return info;
            }
            catch (YBException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw new YBException("金保工程黑龙江：医保出院结算失败," + e.Message, this.context);
            }
        }

        /// <summary>
        /// 出院结算——正式结算
        /// </summary>
        /// <param name="patient"></param>
        /// <exception cref="YBException"></exception>
        private YBZhuYuanJieSuan ChuYuanZhengShiJieSuan(YBZhuYuanPatient patient)
        {

            // The bool stored as input by ChuYuanYuJieSuan becomes "Y" or "N". The cast needs that
            // input to have been set as a bool beforehand.
            string IsUseGeRen = (bool)context.GetInput(InputProperty.IsUseGeRen) ? "Y" : "N";
            // Eleven positional fields. Their order is what the insurer reads, so inserting or
            // reordering an entry shifts every later field. The discharge time is sent as a
            // 14-digit year-to-second string.
            string[] paramArr = {
                patient.YiBaoNo,
                patient.YiBaoPatientId,
                patient.YiBaoId,
                "Y",//是否外伤
                "",
                patient.BedNo,
                patient.ZhuYuanDoctor,
                patient.ChuYuanDate.ToString("yyyyMMddHHmmss"),
                patient.ChuYuanZhenDuan,
                IsUseGeRen,
                GetJobNumber()
            };
            string result = "";
            YBException ex = null;
            string code = "string.1270";
            // Non-local mode, decided in Init, swaps only the transaction code; the parameter list
            // stays the same.
            if(isNonlocal)
            {
                code = "string.129411";//异地
            }
            ex = CallSvr(context, "住院医保结算", code, GetParam(paramArr), ref result);
            if (ex != null)
                throw ex;
            // Marks the stored pre-settlement result with "Y" or "N" in RCArray[1] to record
            // whether the non-local code was used. The formal call's reply is only checked for an
            // error and is otherwise not parsed.
            _zhuYuanJieSuan.RCArray[1] = isNonlocal?"Y":"N";
            return _zhuYuanJieSuan;
        }

        /// <summary>
        /// 出院结算——预结算
        /// </summary>
        /// <param name="patient"></param>
        /// <exception cref="YBException"></exception>
        private YBZhuYuanJieSuan ChuYuanYuJieSuan(YBZhuYuanPatient patient)
        {
            var IsUseGeRen = 0;
            // The Yes/No dialog chooses the payment route: Yes sets 1, meaning the personal
            // account is used. That choice is both stored as input for the formal settlement and
            // sent below as "1" or "0".
            if (WdWinUtils.WinConfirm("是否使用个账支付？是：共济支付  否：医保支付", "医保住院预结算"))
            {
                IsUseGeRen = 1;
            }

            context.SetInput(InputProperty.IsUseGeRen, IsUseGeRen == 1);
            // Seven positional fields, with a fixed "N" in sixth place and the discharge time last
            // in 14-digit form.
            string[] paramArr = { patient.YiBaoPatientId,
                    patient.YiBaoId,
                    GetJobNumber(),
                    patient.ChuYuanZhenDuan,
                    IsUseGeRen.ToString(),
                    "N",
                    patient.ChuYuanDate.ToString("yyyyMMddHHmmss")
                    };
            string result = "";

            YBException ex = null;
            ex = CallSvr(context, "住院医保预结算", "string.1268", GetParam(paramArr), ref result);
            if (ex != null)
                throw ex;

            // The reply is the <Data> wrapper built by CallSvr. The first child of its Output
            // element is the record whose children are read by position below.
            XElement xelm = XElement.Parse(result).Element("Output")?.Elements().FirstOrDefault();

            if (xelm == null)
                throw new YBException("出院医保预结算失败！Output错误", this.context);

            // The record must hold at least 17 child elements. Position 0 is the total cost, 7 the
            // personal-account payment, 8 the cash payment, and 16 a text field kept in
            // RCArray[0]; the rest fill the named amounts and RNArray[0..9].
            List<XElement> items = xelm.Elements().ToList();

            //医保返回结果 数值文档
            YBZhuYuanJieSuan zhuYuanJieSuan = new YBZhuYuanJieSuan();//住院结算对象
            zhuYuanJieSuan.YBPayType = patient.YiLiaoType;
            zhuYuanJieSuan.Cost = NumberUtil.ToDecimal(items[0].Value);
            zhuYuanJieSuan.RNArray[0] = NumberUtil.ToDecimal(items[1].Value);
            zhuYuanJieSuan.RNArray[1] = NumberUtil.ToDecimal(items[2].Value);
            zhuYuanJieSuan.RNArray[2] = NumberUtil.ToDecimal(items[3].Value);
            zhuYuanJieSuan.YBBigCost = NumberUtil.ToDecimal(items[4].Value);
            zhuYuanJieSuan.YBTongChouCost = NumberUtil.ToDecimal(items[5].Value);
            zhuYuanJieSuan.RNArray[3] = NumberUtil.ToDecimal(items[6].Value);
            zhuYuanJieSuan.YBGeRenCost = NumberUtil.ToDecimal(items[7].Value);
            zhuYuanJieSuan.GeRenCash = NumberUtil.ToDecimal(items[8].Value);
            zhuYuanJieSuan.RNArray[4] = NumberUtil.ToDecimal(items[9].Value);
            zhuYuanJieSuan.RNArray[5] = NumberUtil.ToDecimal(items[10].Value);
            zhuYuanJieSuan.RNArray[6] = NumberUtil.ToDecimal(items[11].Value);
            zhuYuanJieSuan.YBTongChouCost2nd = NumberUtil.ToDecimal(items[12].Value);
            zhuYuanJieSuan.RNArray[7] = NumberUtil.ToDecimal(items[13].Value);
            zhuYuanJieSuan.RNArray[8] = NumberUtil.ToDecimal(items[14].Value);
            zhuYuanJieSuan.RNArray[9] = NumberUtil.ToDecimal(items[15].Value);
            zhuYuanJieSuan.RCArray[0] =  items[16].Value;
            // The insurer's share is the total minus cash, and what remains after the pooled fund
            // and the personal account is the other-fund amount. Example: Cost 1000, GeRenCash
            // 200, YBTongChouCost 500 and YBGeRenCost 100 give YBTotalPay 800 and YBOtherCost 200.
            zhuYuanJieSuan.YBTotalPay = zhuYuanJieSuan.Cost - zhuYuanJieSuan.GeRenCash;
            zhuYuanJieSuan.YBOtherCost = zhuYuanJieSuan.YBTotalPay - zhuYuanJieSuan.YBTongChouCost - zhuYuanJieSuan.YBGeRenCost;

            // The settlement id is the insurance registration id, which the formal settlement and
            // undo calls also send.
            zhuYuanJieSuan.JieSuanId = patient.YiBaoId;

            //医保结算结果分组打印 极简格式打印
            zhuYuanJieSuan.Properties = new List<YBJieSuanPropertyGroup>();
            YBJieSuanPropertyGroup g1 = new YBJieSuanPropertyGroup();
            g1.Id = patient.YiBaoPatientId;
            g1.Name = "住院结算信息";
            // The 17 display labels pair one to one with reply positions 0 to 16. The loop runs to
            // items.Count, so the reply may not have more elements than there are labels.
            string[] itemName1 = { "总金额", "基本统筹", "住院统筹", "公务员补助", "大病保险支付", "基本统筹standby",
                            "大病保险支付","起付标准以下","超封顶线部分","起付标准","基本统筹个人支付","大病保险个人支付",
                            "补充医疗","统筹基金支付","个人账户支付","个人自费","医保支付" };
            for (int i = 0; i < items.Count; i++)
            {
                // Each element is shown with its index as key and its raw reply text as value, not
                // the parsed decimal.
                g1.Add(i.ToString(), itemName1[i], items[i].Value, true, null, null);
            }
            zhuYuanJieSuan.Properties.Add(g1);
            // Kept for ChuYuanZhengShiJieSuan, which returns this same object after the formal
            // call.
            this._zhuYuanJieSuan = zhuYuanJieSuan;//将结算返回结果放到成员变量中
            return zhuYuanJieSuan;
        }
        #endregion

        #region 住院登记 撤销登记
        /// <summary>
        /// 登记
        /// </summary>
        /// <param name="patient"></param>
        /// <returns></returns>
        public override List<YBOutputPropertyGroup> ZhuYuanDengJi(YBZhuYuanPatient patient)
        {
            try
            {
                // Registration depends on the patient stored in the context after card reading.
                // RCArray[1] is the card link number and RCArray[2] the card number, both set at
                // the end of the GetPatients read callback.
                var p = context.GetData<YBPatient>(YBDataProperty.Patient);
                if (p == null) throw new YBException("就诊登记失败，病人信息错误", this.context);
                string RC_Type = p.RCArray[1];
                string RC_No = p.RCArray[2];
                var YLTypeobj = context.GetInput(InputProperty.YiLiaoType);
                // The chosen medical type is copied onto the inpatient, so registration and later
                // edits send the same value. A missing input makes ToString throw, and the catch
                // below wraps that exception.
                patient.YiLiaoType = YLTypeobj.ToString();
                // Fourteen positional fields. The admission time uses DateTimeUtil's short format
                // and is null when no time is set; the fields end with two fixed flags, the
                // hospital name and a constant.
                string[] paramArr = {
                    RC_Type,
                    RC_No,
                    patient.YiLiaoType,
                    GetJobNumber(),
                    patient.RuYuanKeShiName,//入院科室代码
                    (patient.RuYuanDateTime?.ToString(DateTimeUtil.DateFormatShort)),//入院日期时间 转换一下
                    patient.ZhuYuanNo,//住院号
                    patient.ZhuYuanDoctor,//经治医生
                    patient.BedNo,//床位号
                    patient
                        .RuYuanZhenDuan,//入院诊断
                    "Y",
                    "N",
                     HIS.his.HospitalName,
                    "string.5145",
                };
                string result = "";
                YBException ex = null;
                ex = CallSvr(context, "住院医保登记", "string.1262", GetParam(paramArr), ref result);
                if (ex != null)
                    throw ex;

                // The first child of Output is the registration record; a reply without it fails
                // with an Output error.
                XElement item = XElement.Parse(result).Element("Output")?.Elements().FirstOrDefault();
                if (item == null)
                    throw new YBException("登记医保信息失败！ Output错误", this.context);

                // Reply position 0 is the personal code, which is also saved as the YiBaoId
                // output, and position 1 is the registration number. Both are listed for display.
                var list = item.Elements().ToList();
                YBOutputPropertyGroup group = new YBOutputPropertyGroup()
                {
                    Id = patient.ZhuYuanNo,
                    Name = "医保登记项目",
                };
                List<YBOutputPropertyGroup> result_list = new List<YBOutputPropertyGroup>();
                result_list.Add(group);
                group.Add("Y", "医保-个人编码", list[0].Value, true, null, null);
                group.Add("string.5145", "医保-医保登记号", list[1].Value, true, null, null);
                context.SetOutput(OutputProperty.YiBaoId, list[0].Value);
                return result_list;
            }
            catch (YBException)
            {
                throw;
            }
            catch (Exception e)
            {

                // The original exception is kept on the context before wrapping, so callers can
                // still inspect its type and stack.
                context.Exception = e;
                throw new YBException(e.Message, this.context);
            }
        }

        /// <summary>
        /// 运行插件登记撤销
        /// </summary>
        /// <param name="patient"></param>
        public override void ZhuYuanDengJiUndo(YBZhuYuanPatient patient)
        {
            try
            {
                // 证卡关联号 卡号
                string RC_Type = patient[VD_ID_NO].ToString();
                // Here the card link number and card number come from the inpatient's own indexed
                // fields, not from the context patient that registration used.
                string RC_No = patient[VD_CARDNO].ToString();

                // Cost details are deleted before the registration is undone.
                // DeleteZhuYuanCostDetail ignores the insurer's refusal for costs recorded after
                // discharge or already split by settlement, so the undo can still proceed in that
                // case.
                this.DeleteZhuYuanCostDetail(patient);
                string[] paramArr = { 
                    RC_Type,
                    RC_No,
                    GetJobNumber(),
                    patient.YiBaoId
                };
                string result = "";
                YBException ex = null;
                ex = CallSvr(context, "string.50921", "string.1264", GetParam(paramArr), ref result);
                if (ex != null)
                    throw ex;
            }
            catch (YBException)
            {
                throw;
            }
            catch (Exception e)
            {

                context.Exception = e;
                throw new YBException(e.Message, this.context);
            }
        }
        #endregion
        #region 住院病人登记信息修改
        /// <summary>
        /// 是否支持住院病人登记信息修改
        /// </summary>
        /// <returns></returns>
        public override bool CanEditZhuYuanPatientInfo()
        {
            // Returning true lets the host offer EditZhuYuanPatientInfo for inpatients of this
            // plugin.
            return true;
        }

        /// <summary>
        /// 住院病人登记信息修改
        /// </summary>
        /// <param name="patient"></param>
        public override void EditZhuYuanPatientInfo(YBZhuYuanPatient patient)
        {
            try
            {
                // Nine positional fields, similar to registration but led by the two insurance
                // ids, and the admission time uses the long date format.
                string[] paramArr = new string[]
                {
                    patient.YiBaoPatientId,
                    patient.YiBaoId,
                    patient.YiLiaoType,//医疗类别  string
                    patient.RuYuanDateTime?.ToString(DateTimeUtil.DateFormatLong),//入院日期时间 转换一下
                    patient.ZhuYuanNo,//住院号
                    patient.RuYuanKeShiName,//入院科室代码
                    patient.ZhuYuanDoctor,//经治医生
                    patient.BedNo,//床位号
                    patient.RuYuanZhenDuan
                };
                string result = "";
                YBException ex = null;
                ex = CallSvr(context, "string.57145", "ZYXQDR", GetParam(paramArr), ref result);
                if (ex != null)
                    throw ex;
            }
            catch (YBException)
            {
                throw;
            }
            catch (Exception e)
            {

                context.Exception = e;
                throw new YBException(e.Message, this.context);
            }
        }

        #endregion
        #region 住院结算确认 撤销
        /// <summary>
        /// 结算确认
        /// </summary>
        /// <param name="patient"></param>
        /// <param name="jieSuanInfo"></param>
        public override void ZhuYuanJieSuanConfirm(YBZhuYuanPatient patient, YBZhuYuanJieSuan jieSuanInfo)
        {
        }

        /// <summary>
        /// 结算撤销
        /// </summary>
        /// <param name="patient"></param>
        public override void ZhuYuanJieSuanUndo(YBZhuYuanPatient patient)
        {

            try
            {
                // The two insurance ids are sent to both the first flag query and the second one
                // further below.
                string[] param = { patient.YiBaoPatientId, patient.YiBaoId };
                string result = "";
                YBException ex = null;

                ex = CallSvr(context, "查询出院标志", "string.1269", GetParam(param), ref result);
                if (ex != null)
                    throw ex;
                XElement xelm = XElement.Parse(result).Element("Output")?.Elements().FirstOrDefault();
                if (xelm == null)
                    throw new YBException("查询住院病人标志失败！Output错误", this.context);
                List<XElement> items = xelm.Elements().ToList();
                // Only a first flag value of "N" triggers the cancel call; any other value goes
                // straight to the second query. The cancel sends six fields, ending with the job
                // number, the user name and a fixed "Y".
                if (items[0].Value.Equals("N"))
                {
                    string[] param1 = { patient.YiBaoPatientId, patient.YiBaoId, "string.42521", GetJobNumber(), HIS.his.UserName, "Y" };
                    ex = CallSvr(context, "string.129422", "string.1272", GetParam(param1), ref result);
                    if (ex != null)
                        throw ex;

                }
                // The second query reads the record again after the possible cancel. Its third
                // element (index 2) is sent to YbCoreApi as the visit code stored for this
                // admission.
                ex = CallSvr(context, "string.42512", "string.1269", GetParam(param), ref result);
                if (ex != null)
                    throw ex;

                XElement xelm1 = XElement.Parse(result).Element("Output")?.Elements().FirstOrDefault();
                if (xelm1 == null)
                    throw new YBException("查询住院病人标志失败！Output错误", this.context);
                List<XElement> items1 = xelm1.Elements().ToList();

                // 更新His外挂接口
                YbCoreApi.UpdateYiBaoJiuZhenCode(HIS.his.HospitalCode, patient.ZhuYuanNo, patient.YiBaoId, items1[2].Value);

            }
            catch (YBException)
            {
                throw;
            }
            catch (Exception e)
            {
                context.Exception = e;
                throw new YBException(e.Message, this.context);
            }
        }

        /// <summary>
        /// 结算退费，撤销结算后撤销出院
        /// </summary>
        /// <param name="patient"></param>
        public override void ZhuYuanJieSuanRefund(YBZhuYuanPatient patient)
        {
            try
            {
                // Follows the same query, conditional cancel, re-query and HIS update as
                // ZhuYuanJieSuanUndo, differing only in one constant of the cancel call, and then
                // undoes the discharge.
                string[] param = { patient.YiBaoPatientId, patient.YiBaoId };
                string result = "";
                YBException ex = null;

                ex = CallSvr(context, "查询出院标志", "string.1269", GetParam(param), ref result);
                if (ex != null)
                    throw ex;
                XElement xelm = XElement.Parse(result).Element("Output")?.Elements().FirstOrDefault();
                if (xelm == null)
                    throw new YBException("查询住院病人标志失败！Output错误", this.context);
                List<XElement> items = xelm.Elements().ToList();
                if (items[0].Value.Equals("N"))
                {
                    string[] param1 = { patient.YiBaoPatientId, patient.YiBaoId, "string.245410", GetJobNumber(), HIS.his.UserName, "Y" };
                    ex = CallSvr(context, "string.129422", "string.1272", GetParam(param1), ref result);
                    if (ex != null)
                        throw ex;
                }
                ex = CallSvr(context, "string.42512", "string.1269", GetParam(param), ref result);
                if (ex != null)
                    throw ex;

                XElement xelm1 = XElement.Parse(result).Element("Output")?.Elements().FirstOrDefault();
                if (xelm1 == null)
                    throw new YBException("查询住院病人标志失败！Output错误", this.context);
                List<XElement> items1 = xelm1.Elements().ToList();

                // 更新His外挂接口
                YbCoreApi.UpdateYiBaoJiuZhenCode(HIS.his.HospitalCode, patient.ZhuYuanNo, patient.YiBaoId, items1[2].Value);
                // The discharge is undone only after the cancel and the HIS update have succeeded.
                // ChuYuanUndo itself contacts the insurer only in "JJDY" mode.
                ChuYuanUndo(patient);
            }
            catch (YBException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw new YBException("金保工程黑龙江：住院出院失败," + e.Message, this.context);
            }
        }

        #endregion

        #region 门诊业务处理
        #region  门诊挂号 门诊撤销
        /// <summary>
        /// 获取病人实体类，如读卡
        /// </summary>
        /// <returns></returns>
        /// <exception cref="YBException"></exception>
        public override List<YBPatient> GetPatients()
        {
            // This patient is captured by the read-card delegate below, which fills it in place.
            // The method returns the same object once the dialog closes.
            YBPatient patient = new YBPatient();
            string mzOrZy;

            #region 缓存命中判断
            //缓存处理
            if (string.Equals(context.GetInput(InputProperty.Action)?.ToString() ?? "", VD_CMD_QUERY_PATIENTINFO))
            {
                // For the query-patient action, the data input must be a YBZhuYuanPatient. Its
                // stored fields are copied into a new YBPatient without reading any card,
                // including the three RCArray entries that later calls send.
                YBZhuYuanPatient zhuYuanPatient = (YBZhuYuanPatient)context.GetInput(InputProperty.Data);

                patient.WorkUnit = zhuYuanPatient[VD_DWBH].ToString();    // "单位编号";
                patient.Id = zhuYuanPatient[VD_BRID].ToString();
                patient.IDNo = zhuYuanPatient[VD_BRSFZH].ToString();// "身份证号";
                patient.Name = zhuYuanPatient[VD_BRXM].ToString();
                patient.Sex = zhuYuanPatient[VD_BRXB].ToString();
                patient.InsureType = zhuYuanPatient[VD_BRLX].ToString();
                patient.CardCode = zhuYuanPatient[VD_DJH].ToString();
                patient.Balance = zhuYuanPatient[VD_ZHYE].ToString();
                patient.RCArray[0] = zhuYuanPatient[VD_CARDTYPE].ToString();
                patient.RCArray[1] = zhuYuanPatient[VD_ID_NO].ToString();
                patient.RCArray[2] = zhuYuanPatient[VD_CARDNO].ToString();

                return new List<YBPatient> { patient };
            }
            #endregion

            //缓存未命中，执行读卡
            string path = System.AppDomain.CurrentDomain.BaseDirectory + "ReadCardPrompt.html";
            // Reading needs ReadCardPrompt.html in the application base directory. Without it the
            // method fails before any dialog is shown.
            if (!File.Exists(path))
            {
                throw new YBException("此提示(" + path + ")不存在！请配置", this.context);
            }

            var option = new CardReaderFgm(path);
            var window = new FragmentDialogWindow(option, null);
            // A null MzOrZy input defaults to "MZ". Only "Y" selects the first registration
            // transaction and the outpatient label sets; any other value uses the second
            // transaction and BaseZyPatientInfo.
            mzOrZy = context.GetInput(InputProperty.MzOrZy) == null ? "MZ" : context.GetInput(InputProperty.MzOrZy).ToString();

            //点击开始读卡后调用
            option.Model.OnReadCard = delegate (CardReaderFgmVM vm)
            {
                // Runs each time the operator starts a read in the dialog. It fills the captured
                // patient, its display group and RCArray from the insurer's reply.
                string result = "";
                string cardInfo = "";

                //按卡分类 拼接不同字符串
                if (String.Equals(vm.CardType, EN_CARD_ICBC))
                {
                    // For the EN_CARD_ICBC type the card number is sent untagged and followed by
                    // the tagged password. Every other type sends only the tagged view-model
                    // parameter.
                    cardInfo = vm.CardNo + GetParam(vm.Password);
                }
                else
                {
                    cardInfo = GetParam(vm.Param);
                }

                // The password is passed so that CallSvr masks its tagged form in the log.
                YBException ex =
                    String.Equals("Y", mzOrZy) ? CallSvr(context, "string.4685", "GRGH", cardInfo, ref result, vm.Password) :
                                                   CallSvr(context, "string.4621", "PTMZDJ", cardInfo, ref result, vm.Password);

                if (ex != null)
                    throw ex;

                XElement item = XElement.Parse(result).Element("Output")?.Elements().FirstOrDefault();
                if (item == null)
                    throw new YBException("门诊医保登记失败！Output错误", this.context);

                var items = item.Elements().ToList();
                // Reply positions used: 1 unit, 2 id, 3 ID number, 4 name, 5 sex, 6 birth date, 7
                // insurance type, 9 card code and 16 balance. The reply therefore needs at least
                // 17 elements.
                patient.WorkUnit = items[1].Value;
                patient.Id = items[2].Value;
                patient.IDNo = items[3].Value;
                patient.Name = items[4].Value;
                patient.Sex = items[5].Value;
                // The birth date comes from the reply when it is present. When the reply leaves it
                // blank, it is derived from the ID number; when both are blank, BirthDay stays
                // unset.
                if (String.IsNullOrWhiteSpace(items[6].Value) && !String.IsNullOrWhiteSpace(patient.IDNo))//如果出生年月日为空并且有了身份证号 那就填充
                {
                    var idInfo = HisUtils.CheckIdentityCardNumber(patient.IDNo);
                    patient.BirthDay = DateTimeUtil.DateTimeConvertFormat(DateTimeUtil.DateFormatShort, DateTime.Parse(idInfo.BirthDate));
                }
                else if (!String.IsNullOrWhiteSpace(items[6].Value))//如果医保给出了年月日
                {
                    patient.BirthDay = DateTimeUtil.DateTimeConvertFormat(DateTimeUtil.DateFormatShort, DateTime.Parse(items[6].Value));

                }
                patient.InsureType = items[7].Value;
                patient.CardCode = items[9].Value;
                patient.Balance = items[16].Value;


                YBPatientGroup group = new YBPatientGroup
                {
                    Name = "医保-",
                    Id = patient.Id
                };

                patient.Groups.Add(group);
                // Each reply element is labelled by its position. In "Y" mode, ParamA picks
                // JiXiMzPatientInfo ("JJDY"), HeGangMzPatientInfo ("HGDY") or BaseMzPatientInfo;
                // otherwise BaseZyPatientInfo is used, so the chosen array needs one label for
                // each element.
                for (int j = 0; j < items.Count; j++)
                {
                    if (String.Equals(mzOrZy, "Y"))
                    {
                        if (String.Equals(ParamA, "JJDY"))
                        {
                            group.Add(j.ToString(), JiXiMzPatientInfo[j], items[j].Value, true, JiXiMzPatientInfo[j], items[j].Value);
                        }
                        else if (String.Equals(ParamA, "HGDY"))
                        {
                            group.Add(j.ToString(), HeGangMzPatientInfo[j], items[j].Value, true, HeGangMzPatientInfo[j], items[j].Value);
                        }
                        else
                        {
                            group.Add(j.ToString(), BaseMzPatientInfo[j], items[j].Value, true, HeGangMzPatientInfo[j], items[j].Value);
                        }
                    }
                    else
                    {
                        group.Add(j.ToString(), BaseZyPatientInfo[j], items[j].Value, true, HeGangMzPatientInfo[j], items[j].Value);
                    }
                }

                // Entries with the visible flag false carry the card type, link number and card
                // number inside the patient group without displaying them.
                group.Add(VD_CARDTYPE, "实际读卡类型", vm.CardType, false, "实际读卡类型", null);

                string Id_No = "";
                string CardNo = "";
                // Link number and card number depend on the card type. SI and DC use the returned
                // card code and the password field, SS uses "IDNo,Name" with the e-voucher, and
                // EN_CARD_ICBC uses the password and the card number; any other type leaves both
                // empty.
                if (String.Equals(vm.CardType, "SI") || String.Equals(vm.CardType, "DC"))
                {
                    Id_No = patient.CardCode;
                    CardNo = vm.Password;
                }
                else if (String.Equals(vm.CardType, "SS"))
                {
                    Id_No = patient.IDNo + "," + patient.Name;
                    CardNo = vm.EVoucher;
                }
                else if (String.Equals(vm.CardType, EN_CARD_ICBC))
                {
                    Id_No = vm.Password;
                    CardNo = vm.CardNo;
                }

                group.Add(VD_ID_NO, "证卡关联号", Id_No, false, "证卡关联号", null);
                group.Add(VD_CARDNO, "卡号", CardNo, false, "卡识别号,IC卡传输加密随机数", null);

                // RCArray[0..2] are what registration, outpatient settlement and refund later read
                // as card type, link number and card number.
                patient.RCArray[0] = vm.CardType;
                patient.RCArray[1] = Id_No;
                patient.RCArray[2] = CardNo;
            };

            // Only an explicit false dialog result counts as cancelled. It becomes a YBException
            // with IsCancel true, which distinguishes it from insurer errors.
            if (window.ShowDialog() == false)
            {
                throw new YBException("医保门诊读卡失败", this.context) { IsCancel = true };
            }

            return new List<YBPatient> { patient };
        }
        #endregion

        #region 门诊结算 门诊撤销结算
        /// <summary>
        /// 门诊医保预结算是否有单独的接口
        /// </summary>
        /// <returns></returns>
        public override bool MenZhenIsHaveYuJieSuan()
        {
            // Reports that pre-settlement is a separate call, which matches the two branches of
            // MenZhenJieSuan below.
            return true;
        }

        /// <summary>
        /// 金保工程门诊医保结算
        /// </summary>
        /// <param name="patient"></param>
        /// <param name="isYuJieSuan"></param>
        /// <param name="chuFangList"></param>
        /// <returns></returns>
        public override YBMenZhenJieSuan MenZhenJieSuan(YBMenZhenPatient patient, bool isYuJieSuan, List<YBMenZhenChuFang> chuFangList)
        {
            // Pre-settlement sends the prescription details and sets patient.YiBaoDjId. The formal
            // settlement sends only that id with the card data, so pre-settlement must come first.
            return isYuJieSuan ?
                   MenZhenYuJieSuan(patient, chuFangList) :
                   MenZhenJieSuan(patient, chuFangList);
        }

        /// <summary>
        /// 门诊医保结算
        /// </summary>
        /// <param name="patient"></param>
        /// <param name="chuFangList"></param>
        /// <returns></returns>
        private YBMenZhenJieSuan MenZhenJieSuan(YBMenZhenPatient patient, List<YBMenZhenChuFang> chuFangList)
        {
            string RC_Type = "";
            string RC_No = "";

            // The card link number and card number come from the context patient stored after card
            // reading.
            var p = context.GetData<YBPatient>(YBDataProperty.Patient);
            if (p == null) throw new YBException("获取门诊病人信息失败，无法结算", context);
            RC_Type = p.RCArray[1];
            RC_No = p.RCArray[2];

            // Four fields: link number, card number, the patient id from the card read, and the
            // visit id written back by pre-settlement.
            string[] paramArr = {
                RC_Type,
                RC_No,
                p.Id,
                patient.YiBaoDjId,
            };

            string result = "";
            YBException ex = CallSvr(context, "门诊医保结算", "string.1269", GetParam(paramArr), ref result);
            if (ex != null)
                throw ex;

            XElement resultElement = XElement.Parse(result.ToString());
            // Takes the first Output element anywhere in the reply; a second Output is read
            // further below for the display rows.
            XElement outputElement = resultElement.Descendants("Output").ToList()[0];
            if (outputElement == null)
                throw new YBException("获取医保结算失败！Output错误", context);

            // Elements("Item").Elements() concatenates the children of every Item, so when there
            // are several Items the positions continue across them. At least 20 elements are read.
            List<XElement> items = outputElement.Elements("Item").Elements().ToList();

            YBMenZhenJieSuan zhuYuanJieSuan = new YBMenZhenJieSuan();//门诊结算对象
            zhuYuanJieSuan.YiBaoDengJiId = patient.YiBaoDjId;
            zhuYuanJieSuan.YBPayType = items[0].Value;
            zhuYuanJieSuan.RCArray[0] = items[1].Value;
            zhuYuanJieSuan.GeRenCode = items[2].Value;
            zhuYuanJieSuan.IDNo = items[3].Value;
            zhuYuanJieSuan.Name = items[4].Value;
            zhuYuanJieSuan.RCArray[1] = items[5].Value;
            zhuYuanJieSuan.RCArray[2] = items[6].Value;
            zhuYuanJieSuan.YBJieSuanId = items[7].Value;
            zhuYuanJieSuan.Cost = NumberUtil.ToDecimal(items[8].Value);
            zhuYuanJieSuan.GeRenCash = NumberUtil.ToDecimal(items[9].Value);
            zhuYuanJieSuan.YBGeRenCost = NumberUtil.ToDecimal(items[10].Value);
            zhuYuanJieSuan.YBTongChouCost = NumberUtil.ToDecimal(items[11].Value);
            zhuYuanJieSuan.YBBigCost = NumberUtil.ToDecimal(items[12].Value);
            zhuYuanJieSuan.RNArray[0] = NumberUtil.ToDecimal(items[13].Value);
            zhuYuanJieSuan.RNArray[1] = NumberUtil.ToDecimal(items[14].Value);
            zhuYuanJieSuan.GeRenBalance = NumberUtil.ToDecimal(items[15].Value);
            zhuYuanJieSuan.RCArray[3] = items[16].Value;
            zhuYuanJieSuan.RCArray[4] = items[17].Value;
            zhuYuanJieSuan.RNArray[2] = NumberUtil.ToDecimal(items[18].Value);
            zhuYuanJieSuan.RNArray[3] = NumberUtil.ToDecimal(items[19].Value);
            // Uses the same split as the inpatient case: the insurer's share is total minus cash,
            // and the other-fund amount is what remains after the pooled fund and the personal
            // account.
            zhuYuanJieSuan.YBTotalPay = zhuYuanJieSuan.Cost - zhuYuanJieSuan.GeRenCash;
            zhuYuanJieSuan.YBOtherCost = zhuYuanJieSuan.YBTotalPay - zhuYuanJieSuan.YBTongChouCost - zhuYuanJieSuan.YBGeRenCost;
            //医保结算结果分组打印
            zhuYuanJieSuan.Properties = new List<YBJieSuanPropertyGroup>();
            YBJieSuanPropertyGroup g1 = new YBJieSuanPropertyGroup();
            g1.Id = zhuYuanJieSuan.YBJieSuanId;
            g1.Name = "门诊结算返回信息";
            // The second Output holds the display rows. Each Item's first three children become
            // the key, label and value of one entry, so each Item needs at least three children.
            XElement resultOutput = resultElement.Descendants("Output").ToList()[1];
            if (resultOutput == null)
                throw new YBException(VD_GET_YIBAO_JIESUAN_INFO_ERROR, context);

            foreach (var item in resultOutput.Descendants("Item"))
            {
                List<XElement> xElements = item.Elements().ToList();
                g1.Add(xElements[0].Value, xElements[1].Value, xElements[2].Value, true, null, null);
            }
            zhuYuanJieSuan.Properties.Add(g1);

            return zhuYuanJieSuan;
        }

        /// <summary>
        /// 金保工程门诊医保预结算
        /// </summary>
        /// <param name="patient"></param>
        /// <param name="chuFangList"></param>
        /// <returns></returns>
        private YBMenZhenJieSuan MenZhenYuJieSuan(YBMenZhenPatient patient, List<YBMenZhenChuFang> chuFangList)
        {
            #region 对chuFangList做断言分级处理+Input表【病人类型】变量拼接
            string RC_Type = "";
            string RC_No = "";

            var p = context.GetData<YBPatient>(YBDataProperty.Patient);
            if (p == null) throw new YBException("获取门诊病人信息失败，无法结算", context);
            RC_Type = p.RCArray[1];
            RC_No = p.RCArray[2];

            // The doctor id, doctor name and department come only from the first prescription; an
            // empty list makes First() throw.
            string[] ddparamArr = {
                RC_Type,
                RC_No,
                chuFangList.First().KaiDanDoctorId,
                patient.YBPayType,
                GetJobNumber(),
                chuFangList.First().KaiDanDoctorName,
                chuFangList.First().KaiDanDeptName,
                patient.ZhenDuanName,
                "N"
            };

            // The request is the tagged header fields, followed by a <Body> that holds one <item>
            // per detail line across all prescriptions in list order.
            StringBuilder sbDetailParams = new StringBuilder();

            sbDetailParams.Append(GetParam(ddparamArr));

            sbDetailParams.Append("<Body>");
            foreach (YBMenZhenChuFang menZhenChuFang in chuFangList)
            {

                // Every prescription must have details, and every detail an insurance item code.
                // The first failure aborts the method before anything is sent.
                if (menZhenChuFang.ChuFangItemDetails == null || menZhenChuFang.ChuFangItemDetails.Count == 0)
                    throw new YBException("方号为" + menZhenChuFang.ChuFangNo + "的处方信息为空", context);

                foreach (YBMenZhenChuFangDetails detail in menZhenChuFang.ChuFangItemDetails)
                {
                    if (String.IsNullOrWhiteSpace(detail.YBItemCode))
                        throw new YBException("费用第类型为" + detail.HisItemName + "的费用节点的YBItemCode差存在问题", context);

                    sbDetailParams.Append("<item>");

                    // Each item carries twelve tagged fields in a fixed order: eight values, then
                    // four empty placeholders.
                    sbDetailParams.Append(GetParam(detail.YBType, "string.1266"));
                    sbDetailParams.Append(GetParam(detail.HisItemCode, "string.1266"));
                    sbDetailParams.Append(GetParam(detail.HisItemName, "string.1266"));
                    sbDetailParams.Append(GetParam(detail.YBItemCode, "string.1266"));
                    sbDetailParams.Append(GetParam(detail.YBItemName, "string.1266"));
                    sbDetailParams.Append(GetParam(detail.UnitPrice.ToString() ?? "", "string.1266"));
                    sbDetailParams.Append(GetParam(detail.Quantity.ToString() ?? "", "string.1266"));
                    sbDetailParams.Append(GetParam(detail.TotalAmount.ToString() ?? "", "string.1266"));
                    sbDetailParams.Append(GetParam("", "string.1266"));
                    sbDetailParams.Append(GetParam("", "string.1266"));
                    sbDetailParams.Append(GetParam("", "string.1266"));
                    sbDetailParams.Append(GetParam("", "string.1266"));
                    sbDetailParams.Append("</item>");
                }
            }

            sbDetailParams.Append("</Body>");


            string result = "";

            #endregion


            YBException ex = CallSvr(context, "预结算", "string.1268", sbDetailParams.ToString(), ref result);
            if (ex != null)
                throw ex;

            XElement resultElement = XElement.Parse(result);
            XElement outputElement = resultElement.Element("Output")?.Elements().FirstOrDefault();
            if (outputElement == null)
                throw new YBException("获取医保结算失败！Output错误", context);

            List<XElement> items = outputElement.Elements().ToList();
            // The visit id at position 0 is written back to the patient, and the formal
            // MenZhenJieSuan sends it as the registration id.
            patient.YiBaoDjId = items[0].Value;

            //医保返回结果 数值文档
            YBMenZhenJieSuan zhuYuanJieSuan = new YBMenZhenJieSuan();//门诊结算对象
            zhuYuanJieSuan.YiBaoDengJiId = items[0].Value;
            zhuYuanJieSuan.Cost = NumberUtil.ToDecimal(items[1].Value);
            zhuYuanJieSuan.RNArray[0] = NumberUtil.ToDecimal(items[2].Value);
            zhuYuanJieSuan.RNArray[1] = NumberUtil.ToDecimal(items[3].Value);
            zhuYuanJieSuan.YBBigCost = NumberUtil.ToDecimal(items[4].Value);
            zhuYuanJieSuan.YBTongChouCost = NumberUtil.ToDecimal(items[5].Value);
            zhuYuanJieSuan.RNArray[2] = NumberUtil.ToDecimal(items[6].Value);
            zhuYuanJieSuan.YBGeRenCost = NumberUtil.ToDecimal(items[7].Value);
            zhuYuanJieSuan.GeRenCash = NumberUtil.ToDecimal(items[8].Value);
            zhuYuanJieSuan.RNArray[3] = NumberUtil.ToDecimal(items[9].Value);
            zhuYuanJieSuan.GeRenBalance = NumberUtil.ToDecimal(items[10].Value);
            zhuYuanJieSuan.RNArray[4] = NumberUtil.ToDecimal(items[11].Value);
            zhuYuanJieSuan.RNArray[5] = NumberUtil.ToDecimal(items[12].Value);
            zhuYuanJieSuan.RNArray[6] = NumberUtil.ToDecimal(items[13].Value);
            zhuYuanJieSuan.RNArray[7] = NumberUtil.ToDecimal(items[14].Value);
            zhuYuanJieSuan.RNArray[8] = NumberUtil.ToDecimal(items[15].Value);
            // The totals are derived the same way as in the formal settlement, from the total
            // cost, the cash, the pooled-fund amount and the account amount read above.
            zhuYuanJieSuan.YBTotalPay = zhuYuanJieSuan.Cost - zhuYuanJieSuan.GeRenCash;
            zhuYuanJieSuan.YBOtherCost = zhuYuanJieSuan.YBTotalPay - zhuYuanJieSuan.YBTongChouCost - zhuYuanJieSuan.YBGeRenCost;

            //医保结算结果分组打印
            zhuYuanJieSuan.Properties = new List<YBJieSuanPropertyGroup>();
            YBJieSuanPropertyGroup g1 = new YBJieSuanPropertyGroup();
            g1.Id = items[0].Value;
            g1.Name = "基本信息";

            // The 16 labels pair one to one with reply positions 0 to 15, which the loop below
            // follows.
            string[] itemName1 = {"就诊ID","总费用","基本统筹","住院统筹",
                                       "起付标准以上自负",
                                       "基本统筹standby","低出住院费用",
                                       "起付标准以下","超封顶线部分",
                                       "单纯个人账户支付金额","医保基本统筹","公务员补助",
                                       "精确医保计算交易金额","医保支付金额",
                                       "现金支付金额","个人账户余额"};
            for (int i = 0; i < items.Count; i++)
            {
                g1.Add(i.ToString(), itemName1[i], items[i].Value, true, null, null);
            }
            zhuYuanJieSuan.Properties.Add(g1);

            return zhuYuanJieSuan;
        }

        /// <summary>
        /// 门诊撤销结算
        /// </summary>
        /// <param name="patient"></param>
        public override List<YbMzJsxx01> MenZhenJieSuanRefund(YBMenZhenPatient patient)
        {
            // Setting MzOrZy to "Y" and calling GetPatients opens the card-read dialog, unless the
            // action input asks for the cached query. The refund therefore uses freshly read card
            // data.
            context.SetInput(InputProperty.MzOrZy, "Y");
            var patients = GetPatients();//读取缓存病人信息
            if (patients == null || patients.Count == 0)
            {
                throw new YBException("请执行或重新执行医保读卡", context);
            }
            var p = patients[0];
            string RC_Type = p.RCArray[1];
            string RC_No = p.RCArray[2];


            string[] paramArr =
            {
                RC_Type,
                RC_No,
                patient.YBJieSuanId,
                GetJobNumber(),
                 HIS.his.UserId.ToString(),
                "N"
            };

            string result = "";

            YBException ex = CallSvr(context, "门诊医保结算撤销", "string.1271", GetParam(paramArr), ref result);
            if (ex != null) throw ex;
            // Returns null in every case; success is signalled only by not throwing.
            return null;
        }

        /// <summary>
        /// 门诊结算确认
        /// </summary>
        /// <param name="patient"></param>
        /// <param name="jieSuanInfo"></param>
        public override void MenZhenJieSuanConfirm(YBMenZhenPatient patient, YBMenZhenJieSuan jieSuanInfo)
        {

        }

        /// <summary>
        /// 门诊结算撤销
        /// </summary>
        /// <param name="patient"></param>
        public override void MenZhenJieSuanUndo(YBMenZhenPatient patient)
        {
            // Sends the same request as MenZhenJieSuanRefund, but takes the card data from the
            // context patient instead of reading the card again.
            var p = context.GetData<YBPatient>(YBDataProperty.Patient);
            if (p == null) throw new YBException("获取门诊病人信息失败，无法结算", context);
            string RC_Type = p.RCArray[1];
            string RC_No = p.RCArray[2];

            string[] paramArr =
            {
                RC_Type,
                RC_No,
                patient.YBJieSuanId,
                GetJobNumber(),
                 HIS.his.UserId.ToString(),
                "N"
            };

            string result = "";

            YBException ex = CallSvr(context, "门诊医保结算撤销", "string.1271", GetParam(paramArr), ref result);
            if (ex != null) throw ex;
        }
        #endregion

        #region 费用上传
        /// <summary>
        /// 上传处方并返回处方号；如果只是处方单产生，无法知道处方号，则不用接收返回
        /// </summary>
        /// <param name="patient"></param>
        /// <param name="list"></param>
        /// <exception cref="YBException"></exception>
        public override YBMenZhenUploadCostReturn MenZhenUploadChuFang(YBMenZhenPatient patient, List<YBMenZhenChuFang> list)
        {
            // Returns null without sending anything; outpatient details are sent with the
            // pre-settlement request instead.
            return null;
        }



        #endregion

        #region 住院费用明细撤销
        public override void DeleteZhuYuanCostDetail(YBZhuYuanPatient patient)
        {
            try
            {
                // Four fields: the two insurance ids, the HIS user id and the job number.
                string[] paramArr = {
                    patient.YiBaoPatientId,
                    patient.YiBaoId,
                     HIS.his.UserId.ToString(),
                    GetJobNumber()
                };
                string result = "";
                string code = "string.1273";
                YBException ex = CallSvr(context, "string.1521", code, GetParam(paramArr), ref result);
                // An error is ignored only when its message contains the insurer's refusal for
                // costs recorded after discharge or already split by settlement. Any other error
                // is thrown.
                if (ex != null && !ex.Message.Contains("该笔记录为病人出院后的费用或结算分解过的费用，不可删除！"))
                    throw ex;
            }
            catch (YBException)
            {
                throw;
            }
            catch (Exception e)
            {
                context.Exception = e;
                throw new YBException(e.Message, this.context);
            }
        }
        #endregion
        #endregion
        #endregion

        #region 费用上传接口

        /// <summary>
        /// 金保工程住院费用上传
        /// </summary>
        /// <param name="patient"></param>
        /// <param name="detailList"></param>
        /// <returns></returns>
        /// <exception cref="YBException"></exception>
        public override List<YBUploadedCostDetailItem> UploadCostDetail(YBZhuYuanPatient patient, List<YBZhuYuanCostDetailItem> detailList)
        {
            try
            {
                // A null or empty list is rejected before any call is made.
                if (detailList == null || detailList.Count == 0)
                {
                    throw new Exception("医保上传费用明细失败，没有费用明细");
                }

                //处方未收费单，一条处方有多个明细
                var findNoIpdNo = detailList.FindAll(d => String.IsNullOrEmpty(d["未收费处方号"].ToString()));
                if (findNoIpdNo.Count > 0)
                {
                    string msg = "提示信息：存在未收费的 处方号、药品名称、药品code：\n";
                    findNoIpdNo.ForEach(m => msg += string.Format("{0}-{1}-{2}",
                        m["费用编码"], m["药品名称"], m["药品编码"])
                        );
                    throw new Exception(msg);
                }

                // Header fields: the two insurance ids, the user id, the job number and a fixed
                // "Y".
                string[] paramArr0 = { patient.YiBaoPatientId, patient.YiBaoId, HIS.his.UserId.ToString(), GetJobNumber(), "Y" };

                //上传费用
                StringBuilder sbDetailParams = new StringBuilder(500);
                sbDetailParams.Append(GetParam(paramArr0));

                //分组上传
                var chuFangDetails = detailList.AsEnumerable().GroupBy(
                    a => new
                    {
                        prescriptionNo = a["未收费处方号"]
                    }).Select(m => new
                    {
                        prescriptionNo = m.Key.prescriptionNo
                    });

                if (chuFangDetails.ToList().Count == 0)
                    throw new Exception("给出的参数缺少处方号");

                sbDetailParams.Append("<Body>");
                chuFangDetails.ToList().ForEach(q =>
                {
                    //处方循环
                    var detailTimedao = q.prescriptionNo.ToString();
                    var detail = detailList.FindAll(d => d["未收费处方号"].Equals(detailTimedao));
                    // Every detail of a prescription gets the order time of its first detail, in
                    // 14-digit form, or the current time when that value cannot be parsed.
                    var detailTime = GetStrDateTime(detail[0]["开单时间"]);
                    foreach (YBZhuYuanCostDetailItem data in detail)
                    {
                        //获取HIS项目编码并记录原上传费用
                        sbDetailParams.Append("<item>");

                        // Each item carries sixteen tagged fields; the thirteenth and fourteenth
                        // carry an extra detail field and the shared order time.
                        sbDetailParams.Append(GetParam(data["费用类型"]?.ToString() ?? "", "string.1266"));
                        sbDetailParams.Append(GetParam(data["药品编码"]?.ToString() ?? "", "string.1266"));
                        sbDetailParams.Append(GetParam(data["药品名称"]?.ToString() ?? "", "string.1266"));
                        sbDetailParams.Append(GetParam(data["费用编码"]?.ToString() ?? "", "string.1266"));
                        sbDetailParams.Append(GetParam(data["费用名称"]?.ToString() ?? "", "string.1266"));
                        sbDetailParams.Append(GetParam(data["费用价格"]?.ToString() ?? "", "string.1266"));
                        sbDetailParams.Append(GetParam(data["项目数量"]?.ToString() ?? "", "string.1266"));
                        sbDetailParams.Append(GetParam(data["扣费金额"]?.ToString() ?? "", "string.1266"));
                        sbDetailParams.Append(GetParam("", "string.1266"));
                        sbDetailParams.Append(GetParam("", "string.1266"));
                        sbDetailParams.Append(GetParam("", "string.1266"));
                        sbDetailParams.Append(GetParam("", "string.1266"));
                        sbDetailParams.Append(GetParam(data["string.195962"]?.ToString() ?? "", "string.1266"));
                        sbDetailParams.Append(GetParam(detailTime, "string.1266"));
                        sbDetailParams.Append(GetParam("", "string.1266"));
                        sbDetailParams.Append(GetParam("", "string.1266"));

                        sbDetailParams.Append("</item>");
                        // The normalized order time is written back onto the detail, so the reply
                        // matching below compares the same time that was sent.
                        data["开单时间"] = detailTime;
                    }
                });

                sbDetailParams.Append("</Body>");

                string result = "";
                YBException ex2 = null;


                ex2 = CallSvr(context, "住院费用上传", "string.1275", sbDetailParams.ToString(), ref result);
                if (ex2 != null)
                    throw ex2;
                // Unlike the other parsers, this one takes the Output element itself and then
                // every descendant item element, at any depth below it.
                XElement xElements = XElement.Parse(result.ToString()).Element("Output");
                if (xElements == null)
                    throw new YBException("四川费用上传返回结果错误", this.context);

                //返回医保费用明细的数据
                List<YBUploadedCostDetailItem> listObj = new List<YBUploadedCostDetailItem>();

                // Each returned item is matched to a sent detail by HIS item code (reply index 8),
                // order time (index 2), quantity (index 11) and unit price (index 10). The first
                // match wins, so identical lines map to the same detail.
                foreach (XElement xElement in xElements.Descendants("item"))
                {
                    var etElement = xElement.Elements().ToList();
                    //获取原未上传的数据信息
                    YBZhuYuanCostDetailItem ybCostDetailItem = detailList.FirstOrDefault(t =>
                                                                            string.Equals(t.HisItemCode, etElement[8].Value)
                                                                         && DateTime.Compare(ParseOrderTime(etElement[2].Value),
                                                                                            ParseOrderTime(t["开单时间"].ToString())) == 0
                                                                         && NumberUtil.ToDecimal(t["药品数量"]) == NumberUtil.ToDecimal(etElement[11].Value)
                                                                         && NumberUtil.ToDecimal(t["药品单价"]) == NumberUtil.ToDecimal(etElement[10].Value));
                    // A returned item that matches no sent detail fails the whole method.
                    if (ybCostDetailItem == null)
                        throw new Exception("查找到费用在医保返回明细失败！");

                    //医保上传费用返回的 Value 值 符合老版本住院费用上传返回值类型
                    YBUploadedCostDetailItem item = new YBUploadedCostDetailItem();
                    // The result uses the older key names: serial number from index 0, dispensing
                    // numbers from indexes 12 and 14, and an empty charge type.
                    item["费用流水号"] = etElement[0].Value;
                    item["项目名称"] = ybCostDetailItem["费用类别"].ToString();
                    item["药剂号"] = etElement[12].Value ?? "";//药剂号
                    item["药剂序号"] = etElement[14].Value ?? "";//药剂序号
                    item["收费类型"] = "";//收费类型(专护、优质) ,默认写空
                    listObj.Add(item);
                }
                return listObj;
            }
            catch (YBException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw new YBException("医保住院费用上传失败：" + e.Message, this.context);
            }
        }
        #endregion
        #region 目录获取及下载

        /// <summary>
        /// 上传目录
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        public override List<YBXiangMuMapping> UploadMuLuMapping(List<YBXiangMuMapping> list)
        {
            try
            {
                //uploadList 已上传的列表
                //uploadBatchId 上传批次id
                string uploadBatchId = Guid.NewGuid().ToString();
                // All items in one call share a new GUID batch id. Only items that uploaded
                // successfully are returned, each marked with Status "Y".
                List<YBXiangMuMapping> uploadList = new List<YBXiangMuMapping>();
                list.ForEach(xmm =>
                {
                    //参数拼接
                    StringBuilder paramBuild = new StringBuilder();

                    // A YBClass of "DRUG" or "AUTO" keeps its value; anything else, including
                    // null, is sent as "HOSP".
                    string YbClass = "DRUG";
                    if (String.Equals(xmm.YBClass, "DRUG"))
                    {
                        YbClass = "DRUG";
                    }
                    else if (String.Equals(xmm.YBClass, "AUTO"))
                    {
                        YbClass = "AUTO";
                    }
                    else
                    {
                        YbClass = "HOSP";
                    }
                    paramBuild.Append(GetParam(YbClass));
                    paramBuild.Append(GetParam(xmm.Code));

                    //国家医保编码和名称
                    if (String.Equals("HOSP", YbClass) || String.Equals("AUTO", YbClass))
                    {
                        // HOSP and AUTO send the insurance name as the third field. DRUG sends the
                        // local name there, so for DRUG the local name appears twice in a row.
                        paramBuild.Append(GetParam(xmm.YBName));
                    }
                    else
                    {
                        paramBuild.Append(GetParam(xmm.Name));
                    }
                    paramBuild.Append(GetParam(xmm.Name));
                    paramBuild.Append(GetParam(xmm.YBSpec));
                    paramBuild.Append(GetParam(xmm.YBJxCode));
                    paramBuild.Append(GetParam(xmm.Price));
                    paramBuild.Append(GetParam(xmm.YBUnit));
                    paramBuild.Append(GetParam(xmm.YBProducer));
                    paramBuild.Append(GetParam(xmm.YBType));
                    paramBuild.Append(GetParam(xmm.YBCode));
                    // The last field is the current time in 14-digit form.
                    paramBuild.Append(GetParam(DateTime.Now.ToString("yyyyMMddHHmmss")));

                    //参数拼接完毕，进行黑龙江目录上传
                    string result = null;
                    YBException ex = CallSvr(context, "上传目录", "string.1150", paramBuild.ToString(), ref result);//上传目录
                    // A failed item is left out of the result and the loop moves on to the next
                    // one; the error is only logged by CallSvr.
                    if (ex == null)
                    {
                        xmm.Status = "Y";
                        xmm.UploadId = uploadBatchId;
                        uploadList.Add(xmm);//上传成功 则继续 失败则无视
                    }
                });
                return uploadList;
            }
            catch (YBException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw new YBException("医保上传目录失败：" + e.Message, this.context);
            }
        }

        /// <summary>
        /// 匹配目录是不是一致
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        /// <exception cref="YBException"></exception>
        public override List<YBXiangMuMapping> QueryUploadMuLuMapping(List<YBXiangMuMapping> list)
        {
            throw new YBException("未实现", this.context);
        }
        #endregion
        #region   门诊输出信息
        /// <summary>
        /// 门诊结算打印
        /// </summary>
        /// <param name="patient"></param>
        /// <exception cref="YBException"></exception>
        public override void PrintJieSuanDan(YBMenZhenPatient patient)
        {
            throw new YBException("该医保不支持门诊结算打印！", context);
        }


        /// <summary>
        /// 住院结算打印
        /// </summary>
        /// <param name="patient"></param>
        /// <exception cref="YBException"></exception>
        public override void PrintZhuYuanJieSuanDan(YBZhuYuanPatient patient)
        {
            throw new YBException("该医保不支持门诊结算打印！", context);
        }
        #endregion
        #region 获取目录并下载

        /// <summary>
        /// 下载目录
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public override string DownloadMuLu(string type)
        {
            string result = "";
            // Sends the fixed parameters "MD" and "NUL" and returns the whole <Data>-wrapped reply
            // for the caller to parse.
            YBException ex = CallSvr(context, "string.1258", "string.1261", GetParam(new string[] { "MD", "NUL" }), ref result);

            if (ex != null)
                throw ex;
            return result;
        }

        #endregion
        #region 共有实现
        /// <summary>
        /// 获取数据
        /// </summary>
        public override YBContext GetContext()
        {
            return this.context;
        }

        /// <summary>
        /// 设置上下文数据
        /// </summary>
        /// <param name="key"></param>
        /// <param name="data"></param>
        public override void OnSetContextData(YBDataProperty key, object data)
        {
            // Patient, patient list and input-parameter data are accepted without action. Any
            // other key throws ArgumentOutOfRangeException.
            switch (key)
            {
                case YBDataProperty.Patient:
                case YBDataProperty.Patients:
                case YBDataProperty.YBInputParameters:
                    return;
                default:
                    throw new ArgumentOutOfRangeException(nameof(key), key, null);
            }
        }

        #endregion

        #region 静态方法
        /// <summary>
        /// 插件调用接口
        /// </summary>
        /// <param name="context">上下文对象</param>
        /// <param name="strName">接口名</param>
        /// <param name="strCode">方法</param>
        /// <param name="strParam">参数</param>
        /// <param name="strResult">输入/出参数</param>
        /// <param name="password">卡密码：记录日志时以******代替</param>
        /// <returns></returns>
        public static YBException CallSvr(YBContext context, string strName, string strCode, string strParam, ref string strResult, string password = null)
        {

            // These builders collect the request and reply text, so the finally block writes one
            // log entry per call, whether it succeeded, returned an insurer error or threw.
            StringBuilder builderParam = new StringBuilder("");//入参记录构造器
            StringBuilder builderResult = new StringBuilder("");//返回记录构造器

            try
            {
                // The JbYb folder under the application base directory must exist, because the
                // native DLL is loaded from that relative path.
                if (!Directory.Exists(System.AppDomain.CurrentDomain.BaseDirectory + "JbYb"))
                {
                    throw new Exception("医保目录传输文件不存在");
                }

                // With ParamB "N", an AdmdvsCtrl block with Flag 1 and an empty AGENTYPE is
                // appended after the caller's parameters, and it appears in the log too.
                if (String.Equals(ParamB, "N"))
                {
                    strParam += "<AdmdvsCtrl>";
                    strParam += "<Flag>1</Flag>";
                    strParam += "<AGENTYPE></AGENTYPE>";
                    strParam += "</AdmdvsCtrl>";
                }

                builderParam.AppendLine("调用接口：");
                builderParam.AppendLine(strCode);
                builderParam.AppendLine("参数信息：");
                // When a password is given, the log shows <RC>******</RC> in place of
                // <RC>password</RC>, while the real string is still sent. A password that was not
                // sent in that exact tagged form stays visible in the log.
                builderParam.AppendLine(String.IsNullOrEmpty(password) ? strParam : strParam.Replace(GetParam(password), GetParam("******")));
                IntPtr ptr = ExeIFByteEncode(strCode, strParam);

                strResult = Marshal.PtrToStringAnsi(ptr);
                // Form feeds are stripped and the reply is wrapped in a <Data> root so it parses
                // as a single element. For example, "<Output>…</Output>" becomes "<Data
                // X-CA=\"false\" Code=\"0\"><Output>…</Output></Data>".
                strResult = strResult.Replace("\f", "");
                strResult = "<Data X-CA=\"false\" Code=\"0\">" + strResult + "</Data>";

                builderResult.AppendLine("返回信息：");
                builderResult.AppendLine(strResult.ToString());
                // A non-blank Error element means the insurer refused the call. It is returned,
                // not thrown, with IsCancel false, and each caller decides whether to throw it.
                var err = XElement.Parse(strResult)?.Element("Error")?.Value;
                if (!String.IsNullOrWhiteSpace(err))
                {
                    return new YBException("调用医保接口“" + strName + "”(code:" + strCode + ")异常:" + err + "", context) { IsCancel = false };
                }
                return null;
            }
            catch (Exception e)
            {
                // Local failures, such as a missing folder, a DLL that cannot load or a reply that
                // is not valid XML, are also returned as YBException and kept on
                // context.Exception.
                builderResult.AppendLine("调用医保接口出现异常！ ");
                builderResult.Append(e.Message);
                context.Exception = e;
                return new YBException(e.Message, context);
            }
            finally
            {
                // Each entry is logged under plugin ID 2301, with the interface name as its title.
                YBLogger.Log(ID, strName, builderParam.ToString(), builderResult.ToString());
            }
        }

        /// <summary>
        /// 获取参数
        /// </summary>
        /// <param name="objParams"></param>
        /// <returns></returns>
        public static string GetParam(string[] objParams)
        {
            // Wraps each value in <RC> tags and concatenates them, treating null as empty. For
            // example, {"A", null} gives "<RC>A</RC><RC></RC>".
            StringBuilder builder = new StringBuilder();
            foreach (var param in objParams)
            {
                builder.Append(GetParam(param ?? ""));
            }
            return builder.ToString();
        }

        ///<summary>
        /// 拼接医保所需要的参数格式：<RC>+参数值+</RC> （ RC可做修改）
        /// </summary>
        ///<param name="value">传入参数值</param>
        ///<returns></returns>
        public static string GetParam(string value)
        {
            return "<RC>" + value + "</RC>";
        }

        ///<summary>
        /// 拼接医保所需要的参数格式：<tag>+参数值+</tag> 参数反格式化
        /// </summary>
        ///<param name="value">传入参数值</param>
        ///<returns></returns>
        public static string GetParam(string value, string tag)
        {
            // Wraps the value in the given tag; for example, GetParam("5", "X") gives "<X>5</X>".
            return "<" + tag + ">" + value + "</" + tag + ">";
        }

        /// <summary>
        /// 获取格式化的时间格式
        /// </summary>
        ///<param name="value">传入参数</param>
        ///<returns></returns>
        static String GetStrDateTime(Object value)
        {
            var text = value?.ToString() ?? "";
            DateTime dateTime;
            // A null or unparseable value becomes the current time, so an order time is sent in
            // every case.
            if (DateTime.TryParse(text, out dateTime))
            {
                return dateTime.ToString("yyyyMMddHHmmss");
            }
            else
            {
                return DateTime.Now.ToString("yyyyMMddHHmmss");
            }
        }

        /// <summary>
        /// 解析开单时间，接受 yyyyMMddHHmmss 或常规时间格式
        /// </summary>
        private static DateTime ParseOrderTime(string s)
        {
            DateTime d;
            // Tries the 14-digit form produced by GetStrDateTime first, then falls back to
            // culture-dependent parsing. A string neither form accepts throws FormatException.
            if (DateTime.TryParseExact(s, "yyyyMMddHHmmss", CultureInfo.InvariantCulture, DateTimeStyles.None, out d))
            {
                return d;
            }
            return DateTime.Parse(s);
        }

        /// <summary>
        /// 获取工号（用户ID后四位）
        /// </summary>
        private String GetJobNumber()
        {
            // Uses the last four characters of the user id as the job number; for example, 100234
            // gives "0234". A user id shorter than four characters makes Substring throw.
            var userId = HIS.his.UserId.ToString();
            return userId.Substring(userId.Length - 4, 4);
        }

        #endregion

        #region 就诊记录登记撤销
        /// <summary>
        /// 就诊信息 是否允许编辑
        /// </summary>
        /// <returns></returns>
        public override bool StaticCheckCommandEnable(YBCommand command, object data)
        {
            // Commands are enabled only for inpatient data. Viewing uploaded costs is always
            // allowed; a settled patient gets only printing and discharge-diagnosis upload, and
            // others follow the base rule. Any other data disables every command.
            YBZhuYuanPatient p1 = data as YBZhuYuanPatient;
            if (p1 != null)
            { //住院
                if (command == YBCommand.已上传费用查看)
                {
                    return true;
                }

                if (p1.IsJieSuaned) //已结算停用 打印结算单
                {
                    if (command == YBCommand.打印结算单 || command == YBCommand.出院诊断上传) return true;
                    return false;
                }

                return base.StaticCheckCommandEnable(command, data);
            }

            return false;
        }
        #endregion

        #region 基本数据赋值部分 不用动
        public JinBaoGongChengYbPlug()
        {
            // Per-instance label sets that GetPatients indexes by reply position.
            // BaseMzPatientInfo has 20 labels; the other sets are filled below.
            BaseMzPatientInfo = new string[] {  "医疗科目",
                                                "社会保障号码",
                                                "个人编号",
                                                "出生年月日",
                                                "性别",
                                                "工作单位",
                                                "电话号码",
                                                "人员类别",
                                                "险种类型",
                                                "个人身份",
                                                "单位编号",
                                                "透析类型",
                                                "账户余额",
                                                "计划生育保险号",
                                                "公务员标志",
                                                "公费医疗证号",
                                                "曾享受医疗待遇情况",
                                                "御医标志",
                                                "顽固慢性病标志",
                                                "医疗系统标志"};

            // Has 20 labels and matches BaseMzPatientInfo up to position 17, differing only in its
            // last two labels.
            JiXiMzPatientInfo = new string[] {  "医疗科目",
                                                "社会保障号码",
                                                "个人编号",
                                                "出生年月日",
                                                "性别",
                                                "工作单位",
                                                "电话号码",
                                                "人员类别",
                                                "险种类型",
                                                "个人身份",
                                                "单位编号",
                                                "透析类型",
                                                "账户余额",
                                                "计划生育保险号",
                                                "公务员标志",
                                                "公费医疗证号",
                                                "曾享受医疗待遇情况",
                                                "御医标志",
                                                "手机号",
                                                "座机号"};

            // Has 21 labels: BaseMzPatientInfo's 20 plus one more at the end.
            HeGangMzPatientInfo = new string[] {  "医疗科目",
                                                  "社会保障号码",
                                                  "个人编号",
                                                  "出生年月日",
                                                  "性别",
                                                  "工作单位",
                                                  "电话号码",
                                                  "人员类别",
                                                  "险种类型",
                                                  "个人身份",
                                                  "单位编号",
                                                  "透析类型",
                                                  "账户余额",
                                                  "计划生育保险号",
                                                  "公务员标志",
                                                  "公费医疗证号",
                                                  "曾享受医疗待遇情况",
                                                  "御医标志",
                                                  "顽固慢性病标志",
                                                  "医疗系统标志",
                                                  "特慢病种"};

            // Has 19 labels, so in the non-"Y" branch of GetPatients a card-read reply can carry
            // at most 19 elements.
            BaseZyPatientInfo = new string[] {   "医疗科目",
                                                 "社会保障号码",
                                                 "个人编号",
                                                 "出生年月日",
                                                 "性别",
                                                 "工作单位",
                                                 "电话号码",
                                                 "人员类别",
                                                 "险种类型",
                                                 "个人身份",
                                                 "单位编号",
                                                 "单位名称",
                                                 "账户余额",
                                                 "计划生育保险号",
                                                 "公务员标志",
                                                 "公费医疗证号",
                                                 "曾享受医疗待遇情况",
                                                 "御医标志",
                                                 "医疗系统标志"};
        }
        #endregion
    }
}
