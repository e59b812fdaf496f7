/*
 * Runs outpatient card reading and settlement through a native library by sending fixed-width text
 * packets and reading fixed-width replies. Init keeps the context and reads the hospital code from
 * the configured parameters, and the request builders use that code. GetPatients sends a
 * verify-card packet and cuts the returned buffer into one YBPatient. In pre-settlement mode,
 * MenZhenJieSuan first re-reads the card and then sends one detail packet for each prescription
 * line, turning each reply into cost figures. In both modes it ends with one settlement packet
 * built by BuildPreSettlementRequestData. The append helpers fill each field to its width, and
 * each whole request is padded or cut to the length its packet type needs.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using StringTable;
using RenneZa.Common.Util;
using RenneZa.His.Models;
using RenneZa.His.Models.Db;
using RenneZa.His.YiBao.Exceptions;
using RenneZa.His.YiBao.Interface;
using RenneZa.His.YiBao.Model;
using RenneZa.His.YiBao.Util;

namespace RenneZa.His.YiBao.Plug.LiaoNing
{
    /// <summary>
    /// 锦州医保对接类
    /// </summary>
    public class JinZhouLiXiuYbPlug : YBBase
    {
        /// <summary>
        /// 该医保接口ID
        /// </summary>
        public static readonly int ID = 2101;

        #region 常量定义

        /// <summary>
        /// 验证卡交易类型
        /// </summary>
        public const uint MSG_TYPE_VERIFY_CARD = 1001;

        /// <summary>
        /// 结算交易类型
        /// </summary>
        public const uint MSG_TYPE_SETTLEMENT = 1002;

        /// <summary>
        /// 明细数据交易类型
        /// </summary>
        public const uint MSG_TYPE_DETAIL_DATA = 1003;

        /// <summary>
        /// 医院挂号交易类型
        /// </summary>
        public const uint MSG_TYPE_HOSPITAL_REG = 1004;

        /// <summary>
        /// 预结算交易类型
        /// </summary>
        public const uint MSG_TYPE_PRE_SETTLEMENT = 1006;

        /// <summary>
        /// 验证卡包类型
        /// </summary>
        public const uint PACKAGE_TYPE_VERIFY = 101;

        /// <summary>
        /// 结算包类型
        /// </summary>
        public const uint PACKAGE_TYPE_SETTLEMENT = 12;

        /// <summary>
        /// 明细包类型
        /// </summary>
        public const uint PACKAGE_TYPE_DETAIL = 7;

        /// <summary>
        /// 医院挂号包类型
        /// </summary>
        public const uint PACKAGE_TYPE_HOSPITAL = 9;

        /// <summary>
        /// 验证卡结果最小长度
        /// 我们定义的verify结构体内容
        /// 参考：结算交易发送和接收通知报文体定义-增强版.pdf 第2.1.12
        /// </summary>
        public const int MIN_LENGTH_VERIFY = 94;

        /// <summary>
        /// 结算返回TransInf最小长度
        /// </summary>
        public const int MIN_LENGTH_SETTLEMENT = 475;

        /// <summary>
        /// 明细结果最小长度
        /// </summary>
        public const int MIN_LENGTH_DETAIL = 236;

        /// <summary>
        /// 医院挂号结果最小长度
        /// </summary>
        public const int MIN_LENGTH_HOSPITAL = 206;

        /// <summary>
        /// 调用序号类型
        /// </summary>
        private static readonly string CONTEXT_CALL_INDEX = "_tjzl_he_bei_ybplug_call_index";

        #endregion

        #region 字段定义

        /// <summary>
        /// Set by Init and passed to every YBException thrown here, so errors carry the session
        /// context; it stays null until Init has run.
        /// </summary>
        private YBContext context;

        /// <summary>
        /// 医院注册编码
        /// </summary>
        private string YB_HOSPITAL_CODE = "";

        #endregion

        #region DLL引用

        /// <summary>
        /// The same StringBuilder carries the request in and the reply out. msgType and packageType
        /// choose the transaction. Callers pass the builder's Capacity as the package length and
        /// treat any nonzero return as failure.
        /// </summary>
        [DllImport("OltpTransJz08.dll", CallingConvention = CallingConvention.StdCall)]
        private static extern long JzTransData(uint msgType, uint packageType, uint packageLength, StringBuilder str, string com);

        #endregion

        #region 继承基类方法

        /// <summary>
        /// [居住证] 出院登记
        /// </summary>
        /// <param name="patient"></param>
        public override void ChuYuan(YBZhuYuanPatient patient)
        {
            // Inpatient operations are not handled by this plug, so each of them throws
            // NotSupportedException to the caller.
            throw new NotSupportedException();
        }

        /// <summary>
        /// [居住证] 出院结算
        /// </summary>
        /// <param name="patient"></param>
        /// <param name="isYuJieSuan"></param>
        /// <returns></returns>
        public override YBZhuYuanJieSuan ChuYuanJieSuan(YBZhuYuanPatient patient, bool isYuJieSuan)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// [居住证] 撤销出院结算
        /// </summary>
        /// <param name="patient"></param>
        public override void ChuYuanUndo(YBZhuYuanPatient patient)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// [居住证] 删除申请目录对照关系
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        public override List<YBXiangMuMapping> DeleteApplyMuLuMapping(List<YBXiangMuMapping> list)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// [居住证] 删除审核目录对照关系
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        public override List<YBXiangMuMapping> DeleteAuditMuLuMapping(List<YBXiangMuMapping> list)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// [居住证] 删除住院费用明细
        /// </summary>
        /// <param name="patient"></param>
        public override void DeleteZhuYuanCostDetail(YBZhuYuanPatient patient)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// [居住证] 下载目录（药品、诊疗项目、服务设施、医用耗材）
        /// </summary>
        /// <param name="type"></param>
        /// <returns>Json， Msg</returns>
        public override string DownloadMuLu(string type)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// 获取上下文
        /// </summary>
        /// <returns></returns>
        public override YBContext GetContext()
        {
            // The context is kept in a field by Init, but it is not handed out through this
            // override, which throws.
            throw new NotSupportedException();
        }

        /// <summary>
        /// 获取当前病人
        /// </summary>
        /// <returns></returns>
        public override List<YBPatient> GetPatients()
        {
            // 构建验证结构体，长度为94字节
            StringBuilder str_verify = new StringBuilder();
            // Builds a buffer of 1 + 93 = 94 spaces, matching MIN_LENGTH_VERIFY, so the library
            // has room to write the card record over it.
            str_verify.Append(' ');//初始无含义
            str_verify.Append(' ',93);

            // 调用JzTransData
            long ret = JzTransData(
                MSG_TYPE_VERIFY_CARD,
                PACKAGE_TYPE_VERIFY,
                (uint)str_verify.Capacity,
                str_verify,
                StringLookup.Lookup(216370));

            // A nonzero return from the library stops the read, and the return code is formatted
            // into the exception text.
            if (ret != 0)
            {
                throw new YBException(string.Format(StringLookup.Lookup(216382), ret), context);
            }

            // 验证返回结构体大小
            string result = str_verify.ToString();
            // Guards the Substring calls below. The last slice read ends at offset 91, so any
            // reply of at least 94 characters covers every field.
            if (result.Length < MIN_LENGTH_VERIFY)
            {
                throw new YBException(StringLookup.Lookup(216414), context);
            }

            // 验证返回结果
            List<YBPatient> patients = new List<YBPatient>();
            // The reply is one fixed-width record: id at 0–7, name at 8–15, ID number at 16–33,
            // card number at 34–40, then shorter code and amount fields up to offset 91. Each
            // slice is trimmed except InsureType.
            YBPatient p = new YBPatient();
            // 个人编号8位个人编号
            p.Id = result.Substring(0, 8).Trim();
            // 参与对象姓名8
            p.Name = result.Substring(8, 8).Trim();
            // 参与对象证件号码18
            p.IDNo = result.Substring(16, 18).Trim();
            // 社会保障卡卡号7
            p.CardCode = result.Substring(34, 7).Trim();
            // 信息取得方式校验结果4
            p.RCArray[0] = result.Substring(41, 4).Trim();
            // 就医类型1
            p.InsureType = result.Substring(45, 1);
            // 帐户余额10位（2位小数）
            p.Balance = result.Substring(46, 10).Trim();
            // 金额类信息（单位：元）
            p.RNArray[0] = NumberUtil.ToDecimal(result.Substring(56, 10).Trim(), 0);
            // The three 10-character amount fields at offsets 56, 66 and 76 are converted in order
            // into RNArray slots 0, 1 and 2.
            p.RNArray[1] = NumberUtil.ToDecimal(result.Substring(66, 10).Trim(), 0);
            p.RNArray[2] = NumberUtil.ToDecimal(result.Substring(76, 10).Trim(), 0);
            // 医疗类别1
            p.RCArray[1] = result.Substring(86, 1).Trim();
            // 户籍类型1
            p.RCArray[2] = result.Substring(87, 1).Trim();
            // 是否享受两诊保险待遇标志1
            p.RCArray[3] = result.Substring(88, 1).Trim();
            // 参保类型1
            p.RCArray[4] = result.Substring(89, 1).Trim();
            // 是否退役军人1
            p.RCArray[5] = result.Substring(90, 1).Trim();
            // 是否门诊慢特病患者1
            p.RCArray[6] = result.Substring(91, 1).Trim();

            // If no exception is thrown, the list holds exactly one patient, built from the single
            // card record.
            patients.Add(p);

            return patients;
        }

        /// <summary>
        /// 获取医保类型
        /// </summary>
        /// <returns></returns>
        public override int Id()
        {
            // Returns the static ID 2101 that identifies this plug.
            return ID;
        }

        /// <summary>
        /// 初始化方法，在第一次调用医保方法前调用该方法
        /// </summary>
        /// <param name="context">上下文</param>
        /// <returns>该方法如果返回false，则认为医保工具没有正常初始化，接下来不再调用其他医保接口方法</returns>
        public override bool Init(YBContext context)
        {
            // The context is stored before the parameters are read, so a failure below can still
            // be recorded on it.
            this.context = context;

            // 设置交易流水号
            context[CONTEXT_CALL_INDEX] = 0;

            // Any failure while reading the parameters, such as a missing entry, is caught here
            // and turned into a false return.
            try
            {
                // 读医保配置参数
                string[] paramInfo = YBCommUtil.GetYbParam(ID);


                // The first configured parameter becomes the hospital code that fills the
                // 4-character field of every request. An empty or null array throws here and lands
                // in the catch.
                YB_HOSPITAL_CODE = paramInfo[0];
            }
            catch (Exception e)
            {
                // The exception is stored on the context for the caller. Returning false tells the
                // caller not to make further calls into this plug.
                context.Exception = e;
                return false;
            }

            return true;
        }

        /// <summary>
        /// [居住证] 门诊预结算/正式结算
        /// </summary>
        /// <param name="patient">病人</param>
        /// <param name="isYuJieSuan">是否预结算</param>
        /// <param name="chuFangList">处方明细</param>
        /// <returns></returns>
        public override YBMenZhenJieSuan MenZhenJieSuan(YBMenZhenPatient patient, bool isYuJieSuan, List<YBMenZhenChuFang> chuFangList)
        {
            // 预结算，先上传明细
            List<YBMenZhenUploadCostDetailReturn> uploadCostDetailReturnList = new List<YBMenZhenUploadCostDetailReturn>();
            // 构建请求字符串
            StringBuilder sb = new StringBuilder();

            // The card re-read and the per-line detail upload happen in pre-settlement mode.
            // Formal settlement goes straight to the settlement packet below.
            if (isYuJieSuan)
            {
                // Verifies the card again before any detail is sent. If the read fails, it throws
                // and stops the whole settlement.
                YBPatient pat = GetPatients()[0];

                // 下医嘱[大项目]
                foreach (var pres in chuFangList)
                {
                    if (pres.ChuFangItemDetails == null || pres.ChuFangItemDetails.Count == 0)
                    {
                        // An empty prescription stops the loop. Lines from prescriptions earlier
                        // in the list have already been sent by then.
                        throw new YBException("处方[" + pres.ChuFangNo + "]的处方明细为空！", context);
                    }

                    // 处方检查
                    foreach (var presDetail in pres.ChuFangItemDetails)
                    {
                        // Each detail line gets its own 236-character request buffer, and the
                        // library writes its reply into that same buffer.
                        sb = new StringBuilder(BuildMedicalDetailRequestData(patient, pres, presDetail));

                        // （5）明细数据交易
                        long ret = JzTransData(MSG_TYPE_DETAIL_DATA, PACKAGE_TYPE_DETAIL,
                            (uint)sb.Capacity, sb, StringLookup.Lookup(216370));
                        if (ret != 0)
                        {
                            // The library return code is turned into readable text by
                            // GetErrorMessage and appended to the looked-up prefix.
                            throw new YBException(StringLookup.Lookup(216440) + GetErrorMessage(ret), context);
                        }

                        // 验证明细交易结果结构体大小
                        if (sb.Length < MIN_LENGTH_DETAIL)
                        {
                            // The last field read from the reply ends at offset 233 (218 + 16), so
                            // a reply shorter than 236 characters would make the slices below
                            // fail.
                            throw new YBException(string.Format(StringLookup.Lookup(216478), sb.Length), context);
                        }

                        //从交易结果中提取结果数据
                        string r = sb.ToString();

                        // The reply is cut at fixed offsets and widths. The variables keep these
                        // names, and the values taken at offsets 120, 130 and 113 are the ones
                        // converted into numbers below.
                        string Pers_Insu_Code = r.Substring(0, 4).Trim();                   //医院编号
                        string Per_Code = r.Substring(4, 8).Trim();                         //个人编号
                        string Medfee_Sumfee = r.Substring(12, 10).Trim();                  //明细代码
                        string Med_Chrgitm_Type = r.Substring(22, 4).Trim();                //费用发生日期
                        string Fixmedins_Bilg_Dept_Code = r.Substring(26, 10).Trim();       //定点医药机构结算科室代码
                        string Fixmedins_Bilg_Dept_Name = r.Substring(36, 10).Trim();       //定点医药机构结算科室名称
                        string Bilg_Dept_Codg = r.Substring(46, 10).Trim();                 //结算医师代码
                        string Bilg_Dept_Name = r.Substring(56, 1).Trim();                  //结算医师姓名
                        string Med_List_Codg = r.Substring(57, 16).Trim();                  //医疗服务项目代码
                        string Medins_List_Codg = r.Substring(73, 20).Trim();               //医药机构目录编号
                        string Medins_List_Name = r.Substring(93, 20).Trim();               //医药机构目录名称
                        string Fee_Ocur_Time = r.Substring(113, 6).Trim();                  //自付比例
                        string Cnt = r.Substring(119, 1).Trim();                            //医药统筹区
                        string Pric = r.Substring(120, 10).Trim();                          //数量
                        string Total_Amount = r.Substring(130, 10).Trim();                  //单价
                        string Selfpay_Prop = r.Substring(140, 4).Trim();                   //元  发生金额
                        string Med_Type = r.Substring(144, 20).Trim();                      //医药机构目录类别
                        string Fixmedins_Code = r.Substring(164, 8).Trim();                 //定点医药机构编号
                        string Fixmedins_Name = r.Substring(172, 16).Trim();                //定点医药机构名称--指将明细录入系统生成全自动明细时生成的明细编码，要求是唯一的
                        string Medcasno = r.Substring(188, 30).Trim();                      //住院号
                        string Fee_Scp = r.Substring(218, 16).Trim();                       //费用范围

                        // 处理预结算返回量
                        YBMenZhenUploadCostDetailReturn detail = new YBMenZhenUploadCostDetailReturn();
                        // 设置明细ID
                        detail.ItemSerialNumber = presDetail.ItemSerialNumber;
                        // The field at offset 120 becomes the quantity, with a default of 1, and
                        // the field at 130 becomes the unit price, with a default of 0. For
                        // example, "2" and "15.50" give a total of 31.00.
                        decimal Total_Amount_NUM = ParseDecimal(Pric, 1);//数量
                        decimal Pric_NUM = ParseDecimal(Total_Amount, 0);//单价
                        // The 6-character field at offset 113 becomes the self-pay ratio. A blank
                        // or unparsable value gives 0, which means no self-pay.
                        decimal Selfpay_Prop_NUM = ParseDecimal(Fee_Ocur_Time, 0);//自付比例
                        // 总金额
                        detail.Total_Amount = Total_Amount_NUM * Pric_NUM;
                        // 数量
                        detail.Quantity = Total_Amount_NUM;
                        // 单价
                        detail.Pric = Pric_NUM;
                        //自付比例
                        detail.Selfpay_Prop = Selfpay_Prop_NUM;
                        // 计算全自付金额
                        detail.Fulamt_Ownpay_Amt = CalculateFullSelfPayAmount(detail.Total_Amount, Selfpay_Prop_NUM);
                        //超限价金额
                        detail.Overlmt_Amt = CalculateOverLimitAmount(detail.Total_Amount, detail.Pric_Uplmt_Amt);
                        // 先行自付金额
                        detail.Preselfpay_Amt = CalculatePreSelfPayAmount(detail.Total_Amount, Selfpay_Prop_NUM);
                        // 计算符合政策范围金额
                        // 计算公式：总金额 - 全自付金额 - 超限价金额 - 先行自付金额
                        detail.Inscp_Scp_Amt = CalculatePolicyScopeAmount(detail);
                        //备注明细
                        detail.Memo = GenerateResultMemo(
                            Medins_List_Name,
                            Total_Amount_NUM,
                            Pric_NUM,
                            detail.Total_Amount,
                            Fee_Scp);
                        // 添加到返回列表
                        uploadCostDetailReturnList.Add(detail);
                    }
                }
            }
            #region 装载结算信息123

            //构造交易字符串
            sb = new StringBuilder(BuildPreSettlementRequestData(patient, chuFangList));

            // Pre-settlement sends message type 1006 and formal settlement sends 1002. Both use
            // package type 12 and the same request layout.
            long settleRet = JzTransData(isYuJieSuan ? MSG_TYPE_PRE_SETTLEMENT : MSG_TYPE_SETTLEMENT,
                   PACKAGE_TYPE_SETTLEMENT,
                   (uint)sb.Capacity,
                   sb,
                   StringLookup.Lookup(216370));

            if (settleRet != 0)
            {
                // A failed settlement call throws with the decoded return code, and no result is
                // built.
                throw new YBException(StringLookup.Lookup(216530) + GetErrorMessage(settleRet), context);
            }
            #endregion
            return null;
        }

        /// <summary>
        /// 构建结算请求字符串
        /// 根据医保接口文档构建结算交易请求数据
        /// 格式：医院编号(4位)+个人编号(8位)+医药统筹区(10位)+险种类型(4位)+交易流水号(16位)... 共475位
        /// </summary>
        /// <param name="patient">病人信息</param>
        /// <param name="chuFangList">处方列表</param>
        /// <returns>构建好的请求字符串</returns>
        private string BuildPreSettlementRequestData(YBMenZhenPatient patient, List<YBMenZhenChuFang> chuFangList)
        {
            // Builds one settlement line: a leading space, then the fixed header fields, the fee
            // amounts, the coded patient and diagnosis fields, and finally a pad or cut to 475
            // characters.
            StringBuilder request = new StringBuilder();

            // 1. 构建固定长度字段（按照医保文档格式）
            //交易连接符
            request.Append(' ');
            // 医院编号(4位) - 固定位数
            AppendField(request, YB_HOSPITAL_CODE, 4);
            // 社会保障卡号(8位) - 固定位数
            AppendField(request, patient.GeRenCode, 8);
            // 医药统筹区(10位) - 固定位数
            AppendField(request, "", 10);
            //险种类型（003）居民医保（司法）
            AppendField(request, StringLookup.Lookup(804), 4);
            //交易流水号(16位) - 固定位数
            AppendField(request, DateTime.Now.ToString(StringLookup.Lookup(124606)), 16);
            //住院号(10位) - 固定位数  必填项
            AppendField(request, "", 10);
            // 3. 添加费用明细（10位数字段）

            //本次挂号医疗费用总额(10位带两位小数)
            List<YBMenZhenChuFangDetails> ChuFangItemDetails = new List<YBMenZhenChuFangDetails>();
            // Flattens the detail lines of every prescription into one list. In formal settlement
            // the details are not checked first, so a null detail list reaches AddRange and throws
            // ArgumentNullException.
            foreach (var pres in chuFangList)
            {
                ChuFangItemDetails.AddRange(pres.ChuFangItemDetails);
            }

            // The five sums split the details by FinanceCode. B7 takes two codes, C7, D7 and E7
            // take one code each, and F7 takes every code not in those five. Each detail is
            // therefore counted in exactly one sum.
            decimal B7_Medfee_Sumfee = ChuFangItemDetails.Where(t => t.FinanceCode == StringLookup.Lookup(216818) ||
            t.FinanceCode == StringLookup.Lookup(216806)).Sum(t => t.TotalAmount);
            //西药费(10位带两位小数)
            decimal C7_Medfee_Sumfee = ChuFangItemDetails.Where(t => t.FinanceCode == StringLookup.Lookup(125652)).Sum(t => t.TotalAmount);
            //中草药费(10位带两位小数)
            decimal D7_Medfee_Sumfee = ChuFangItemDetails.Where(t => t.FinanceCode == StringLookup.Lookup(125596)).Sum(t => t.TotalAmount);
            //检查费(10位带两位小数)
            decimal E7_Medfee_Sumfee = ChuFangItemDetails.Where(t => t.FinanceCode == StringLookup.Lookup(804)).Sum(t => t.TotalAmount);
            //治疗费(10位带两位小数)
            decimal F7_Medfee_Sumfee = ChuFangItemDetails.Where(t => t.FinanceCode != StringLookup.Lookup(804) &&
            t.FinanceCode != StringLookup.Lookup(125596) &&
            t.FinanceCode != StringLookup.Lookup(125652) &&
            t.FinanceCode != StringLookup.Lookup(216818) &&
            t.FinanceCode != StringLookup.Lookup(216806)).Sum(t => t.TotalAmount);

            // 预结算入参decimal（10位长度）
            AppendDecimalField(request, B7_Medfee_Sumfee, 10);        //本次挂号医疗费用总额(10位,保留2位小数)
            // These fee fields are filled from the computed sums, and each one is right-aligned in
            // 10 characters by AppendDecimalField.
            AppendDecimalField(request, C7_Medfee_Sumfee, 10);        //西药费(10位,保留2位小数)
            AppendDecimalField(request, D7_Medfee_Sumfee, 10);          //中草药费(10位,保留2位小数)
            AppendDecimalField(request, E7_Medfee_Sumfee, 10);        //检查费(10位,保留2位小数)
            AppendDecimalField(request, F7_Medfee_Sumfee, 10);    //治疗费(10位,保留2位小数)
            // The remaining fee slots in this run are sent as zero, so each one appears as nine
            // spaces followed by "0".
            AppendDecimalField(request, 0, 10);                   //抢救费(10位,保留2位小数)
            AppendDecimalField(request, 0, 10);   //手术费(10位,保留2位小数)
            AppendDecimalField(request, 0, 10);  //护理费(10位,保留2位小数)
            AppendDecimalField(request, 0, 10);  //化验费(10位,保留2位小数)
            AppendDecimalField(request, 0, 10);
            AppendDecimalField(request, 0, 10);
            AppendDecimalField(request, 0, 10);

            // Sent as zero, which keeps the field layout in place.
            decimal Valu1 = 0;
            AppendDecimalField(request, Valu1, 10);   //中草药名称(10位)
            decimal Valu_Per1 = 0;
            AppendDecimalField(request, Valu_Per1, 10);    //中草药(10位)

            // Twenty more 10-character fields are sent as zero, keeping every later field at its
            // expected offset.
            AppendDecimalField(request, 0, 10);           //单验证卡号(10位,保留2位小数)
            AppendDecimalField(request, 0, 10);           //单验证套餐编码(10位,保留2位小数)
            AppendDecimalField(request, 0, 10);           //自定义费用字段1(10位,保留2位小数)
            AppendDecimalField(request, 0, 10);           //自定义费用字段2(10位,保留2位小数)
            AppendDecimalField(request, 0, 10);           //自定义费用字段3(10位,保留2位小数)
            AppendDecimalField(request, 0, 10);           //自定义费用字段4(10位,保留2位小数)
            AppendDecimalField(request, 0, 10);           //自定义费用字段5(10位,保留2位小数)
            AppendDecimalField(request, 0, 10);           //自定义费用字段6(10位,保留2位小数)
            AppendDecimalField(request, 0, 10);
            AppendDecimalField(request, 0, 10);
            AppendDecimalField(request, 0, 10);
            AppendDecimalField(request, 0, 10);
            AppendDecimalField(request, 0, 10);
            AppendDecimalField(request, 0, 10);
            AppendDecimalField(request, 0, 10);
            AppendDecimalField(request, 0, 10);
            AppendDecimalField(request, 0, 10);
            AppendDecimalField(request, 0, 10);

            // The prescription-number slot is sent blank as six spaces.
            AppendField(request, "", 6);         //处方号(6位格式) - 固定位数
            //个人费用支付方式
            request.Append(patient.YBPayType);
            //女方妇检或病残儿童医疗补助费用标识  门诊费用标记
            request.Append('0');
            //生育险待遇享受标识
            request.Append('0');
            //险种类型
            request.Append(patient.InsureType);
            //主诊病种
            AppendField(request, patient.ZhenDuanCode ?? "", 16);
            //诊断医师编码
            AppendField(request, patient.DoctorYBCode ?? "", 6);
            //诊断医师类别               暂无字段
            AppendField(request, "0", 6);
            //诊断医师姓名
            AppendField(request, patient.ZhenDuanName, 30);
            //（1.公费医疗；2.劳保医疗；3.兼职；4.退休）
            request.Append(' ');
            //出生日期
            string ChuShengRiQi = DateTime.Now.ToString(StringLookup.Lookup(216580)) ?? "";
            // The value is today's date formatted with the looked-up pattern, fitted into 8
            // characters.
            AppendField(request, ChuShengRiQi, 8);
            // A blank 16-character field followed by a zero amount closes the record before the
            // length adjustment.
            AppendField(request, "", 16);                    //医保分割单据交易号(16位)
            AppendDecimalField(request, 0, 10);           //医疗机构医疗总费用(10位)
            // 4. 保证总长度为475位
            if (request.Length < MIN_LENGTH_SETTLEMENT)
            {
                // 如果长度不足，在末尾填充空格
                request.Append(' ', MIN_LENGTH_SETTLEMENT - request.Length);
            }
            else if (request.Length > MIN_LENGTH_SETTLEMENT)
            {
                // 如果长度过长，截断到MIN_LENGTH_SETTLEMENT
                request.Length = MIN_LENGTH_SETTLEMENT;
            }

            // After the pad or cut, the result is exactly 475 characters. YBPayType and InsureType
            // are appended without width control, so their lengths shift every later field, and
            // anything past 475 is dropped.
            return request.ToString();
        }

        /// <summary>
        /// 生成结果备注
        /// </summary>
        /// <param name="itemName">项目名称</param>
        /// <param name="quantity">数量</param>
        /// <param name="unitPrice">单价</param>
        /// <param name="totalAmount">总金额</param>
        /// <param name="transmitTime">报销比例和审核结果</param>
        /// <returns>结果备注字符串</returns>
        private static string GenerateResultMemo(string itemName, decimal quantity,
            decimal unitPrice, decimal totalAmount, string transmitTime)
        {
            // Decimals are formatted with their default ToString, so they keep their scale, for
            // example 15.50 rather than 15.5.
            return $"项目名称：{itemName}, 数量：{quantity}, 单价：{unitPrice}, 总价:{totalAmount}, 上传时间：{transmitTime}";
        }

        /// <summary>
        /// 计算符合政策范围金额
        /// </summary>
        private static decimal CalculatePolicyScopeAmount(YBMenZhenUploadCostDetailReturn detail)
        {
            // 计算公式：总金额 - 全自付金额 - 超限价金额 - 先行自付金额
            return detail.Total_Amount -
                   detail.Fulamt_Ownpay_Amt -
                   detail.Overlmt_Amt -
                   detail.Preselfpay_Amt;
        }

        /// <summary>
        /// 计算先行自付金额
        /// </summary>
        private static decimal CalculatePreSelfPayAmount(decimal totalAmount, decimal selfPayRatio)
        {
            // 先行自付金额 = 总金额 × 自付比例（100%自付已计入全自付金额）
            if (selfPayRatio >= 0.999m)
            {
                // A ratio of 0.999 or more is treated as full self-pay and counted by
                // CalculateFullSelfPayAmount, so it returns 0 here to keep the amount from being
                // counted twice.
                return 0;
            }

            // Example: a total of 100 with a ratio of 0.2 gives 20 here and 0 full self-pay. With
            // no over-limit amount, CalculatePolicyScopeAmount then yields 100 − 0 − 0 − 20 = 80.
            return totalAmount * (selfPayRatio);
        }

        /// <summary>
        /// 计算超限价金额
        /// </summary>
        private static decimal CalculateOverLimitAmount(decimal totalAmount, decimal priceUpperLimit)
        {
            // Only the part of the total above the upper limit counts, and at or below the limit
            // the result is 0. A limit of 0 or less means no limit is set and also gives 0.
            // Example: a total of 120 against a limit of 100 gives 20.
            if (priceUpperLimit > 0 && totalAmount > priceUpperLimit)
            {
                return totalAmount - priceUpperLimit;
            }

            return 0;
        }

        /// <summary>
        /// 计算全自付金额
        /// </summary>
        private static decimal CalculateFullSelfPayAmount(decimal totalAmount, decimal selfPayRatio)
        {
            // This uses the same 0.999 threshold as CalculatePreSelfPayAmount, so for any ratio at
            // most one of the two returns a nonzero share.
            if (selfPayRatio >= 0.999m) // 100%自付
            {
                return totalAmount;
            }

            // 部分自付的情况
            return 0;
        }

        /// <summary>
        /// 解析decimal值（带默认值）
        /// </summary>
        /// <param name="value">字符串值</param>
        /// <param name="defaultValue">默认值</param>
        /// <returns>解析后的decimal值</returns>
        private static decimal ParseDecimal(string value, decimal defaultValue)
        {
            // Null, empty or whitespace input returns the caller's default without attempting to
            // parse.
            if (string.IsNullOrWhiteSpace(value))
                return defaultValue;

            // 移除两端空格
            value = value.Trim();

            // NumberStyles.Any with the invariant culture accepts signs, a dot decimal separator
            // and comma group separators. For example, "1,234.50" parses as 1234.50, and "12,5"
            // parses as 125.
            if (decimal.TryParse(value, System.Globalization.NumberStyles.Any,
                System.Globalization.CultureInfo.InvariantCulture, out decimal result))
            {
                return result;
            }

            return defaultValue;
        }

        /// <summary>
        /// Builds one detail-line request. The fixed fields add up to 235 characters, and the
        /// length check below brings the request to the required 236.
        /// </summary>
        private string BuildMedicalDetailRequestData(YBMenZhenPatient patient, YBMenZhenChuFang prescription, YBMenZhenChuFangDetails prescriptionDetail)
        {
            StringBuilder request = new StringBuilder();

            // 1.构建固定长度字段
            // 交易连接符
            request.Append(' ');
            // 医院编号(需要根据实际配置传递)
            AppendField(request, YB_HOSPITAL_CODE, 4);
            // 社会保障卡号(8位)
            AppendField(request, patient.GeRenCode, 8);
            // 医药统筹区(10位)
            AppendField(request, "", 10);
            // 险种类型: 110-城镇职工(3位)-007. 003-居民医保(司法)
            AppendField(request, StringLookup.Lookup(804), 4);
            // 处方编号(10位)
            AppendField(request, prescription.ChuFangNo, 10);
            // The item serial number is put into 10 characters. A longer value keeps its first 10
            // characters, and a shorter one is padded on the left with spaces.
            AppendField(request, prescriptionDetail.ItemSerialNumber, 10);
            // 预留字段, 21-计划生育手术医疗费用(3位)
            AppendField(request, StringLookup.Lookup(216654), 10);
            // 个人费用支付方式。1 自费 2 城镇医保 3 新农合...
            AppendField(request, patient.YBPayType, 1);
            // 费用发生日期(16位,ymd)
            AppendFieldRightPad(request, prescription.KaiDanDate?.ToString(StringLookup.Lookup(124606)), 16);
            // 检查项目代码
            AppendField(request, prescriptionDetail.HisItemCode, 20);
            // 医药服务机构目录名称
            AppendField(request, prescriptionDetail.HisItemName, 20);
            // 医疗服务机构类别代码
            AppendField(request, StringLookup.Lookup(798), 6);
            // 医疗服务项目类别1:药品2:检查项目 3:治疗项目 4:其他项目 5:输液费用 6:护理项目
            AppendField(request, GetMedicalCategory(prescriptionDetail.FinanceCode), 1);
            // 数量(10位)
            AppendDecimalField(request, prescriptionDetail.Quantity, 10);
            // 单价(10位)
            AppendDecimalField(request, prescriptionDetail.UnitPrice, 10);
            // 医药服务机构料点
            AppendField(request, "", 4);
            // 规格/剂型
            AppendField(request, prescriptionDetail.JiXing, 20);
            // 处方医师,开单医生
            AppendField(request, prescription.KaiDanDoctorYBCode, 8);
            //定点医药机构编号
            AppendField(request, StringLookup.Lookup(216678), 16);
            //定点医药机构名称
            AppendField(request, StringLookup.Lookup(216690), 30);
            //医药类型，不处理
            AppendField(request, "", 16);

            // With the fixed field widths above, the request is 235 characters long, so this adds
            // one trailing space to reach MIN_LENGTH_DETAIL.
            if (request.Length < MIN_LENGTH_DETAIL)
            {
                request.Append(' ', MIN_LENGTH_DETAIL - request.Length);
            }
            else if (request.Length > MIN_LENGTH_DETAIL)
            {
                request.Length = MIN_LENGTH_DETAIL;
            }

            return request.ToString();
        }

        /// <summary>
        /// HIS项目类型转医保费用类型
        /// </summary>
        /// <param name="hisCategoryCode">HIS项目类型编码</param>
        /// <returns>医保费用类型编码</returns>
        public static string GetMedicalCategory(string hisCategoryCode)
        {
            // The looked-up default is returned for blank codes and for codes that have no entry
            // in the mapping.
            string defaultValue = StringLookup.Lookup(216706);
            if (string.IsNullOrWhiteSpace(hisCategoryCode))
            {
                return defaultValue;
            }

            // The code is trimmed and then looked up without regard to case, through the
            // dictionary's comparer. On a miss, TryGetValue leaves the out value null, so the
            // default is used.
            HisToMedicalMapping.TryGetValue(hisCategoryCode.Trim(), out string medicalCategoryValue);

            return medicalCategoryValue ?? defaultValue;
        }

        /// <summary>
        /// HIS项目类型到医保费用类型的映射字典
        /// 参考自《医疗费用类别代码说明》
        /// </summary>
        private static readonly Dictionary<string, string> HisToMedicalMapping =
            new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            // 基本诊疗费 (在 HIS 系统中：挂号费属于基本诊疗费。)
            {StringLookup.Lookup(804), StringLookup.Lookup(216806)},// 挂号费 → 基本诊疗费
            {StringLookup.Lookup(125596), StringLookup.Lookup(216812)},// 中草药 → 中药
            {StringLookup.Lookup(125652), StringLookup.Lookup(216818)},// 西药 → 西药
            {StringLookup.Lookup(125668), StringLookup.Lookup(216806)},// 成药 → 基本诊疗费中
            {StringLookup.Lookup(216818), StringLookup.Lookup(216824)},// 血液及血液制品 → 针剂
            {StringLookup.Lookup(216812), StringLookup.Lookup(216830)},// 中草药制剂 → 中成药
            {StringLookup.Lookup(216806), StringLookup.Lookup(216824)},// 中药类 → 针剂
            {StringLookup.Lookup(216836), StringLookup.Lookup(216836)},// 检查费 → 检查检验费
            {StringLookup.Lookup(216842), StringLookup.Lookup(216706)},// 检查费类 → 其他费用
            {StringLookup.Lookup(216848), StringLookup.Lookup(216854)},// 检验费 → 其他费用
            {StringLookup.Lookup(216860), StringLookup.Lookup(216860)},// 治疗费 → 治疗费
            {StringLookup.Lookup(216866), StringLookup.Lookup(216866)},// 治疗费类 → 手术费
            {StringLookup.Lookup(216824), StringLookup.Lookup(216706)},// 针剂 → 其他费用
            {StringLookup.Lookup(216872), StringLookup.Lookup(164816)},// 手术费 → 手术费
            {StringLookup.Lookup(216830), StringLookup.Lookup(216706)},// 中成药 → 其他费用
            {StringLookup.Lookup(216854), StringLookup.Lookup(216836)},// 检验检查费 → 检查检验费
            {StringLookup.Lookup(216706), StringLookup.Lookup(216706)},// 其他费用 → 其他费用
            {StringLookup.Lookup(216878), StringLookup.Lookup(216866)},// 手术费类 → 手术费
            {StringLookup.Lookup(216884), StringLookup.Lookup(216836)},// 化验费 → 检查检验费
            {StringLookup.Lookup(216890), StringLookup.Lookup(216836)},// 检验费类 → 检查检验费
            {StringLookup.Lookup(216896), StringLookup.Lookup(216836)},// 检查费 → 检查检验费
            {StringLookup.Lookup(216902), StringLookup.Lookup(216706)} // 检查检验费 → 其他费用
        };

        /// <summary>
        /// 追加固定格式字段
        /// </summary>
        private static void AppendField(StringBuilder sb, string value, int length)
        {
            // A null or empty value becomes an all-space field of the requested width.
            if (string.IsNullOrEmpty(value))
            {
                value = "";
            }

            // An over-long value keeps its leading characters, for example "ABCDEF" at width 4
            // becomes "ABCD".
            if (value.Length > length)
            {
                value = value.Substring(0, length);
            }
            else if (value.Length < length)
            {
                // A short value is right-aligned, for example "AB" at width 4 becomes "  AB".
                value = value.PadLeft(length, ' ');
            }

            sb.Append(value);
        }

        /// <summary>
        /// 追加固定格式字段
        /// </summary>
        private static void AppendFieldRightPad(StringBuilder sb, string value, int length)
        {
            // Like AppendField, but short values are left-aligned, as the date field needs.
            if (string.IsNullOrEmpty(value))
            {
                value = "";
            }

            if (value.Length > length)
            {
                value = value.Substring(0, length);
            }
            else if (value.Length < length)
            {
                // For example, a 14-character timestamp at width 16 gets two trailing spaces.
                value = value.PadRight(length, ' ');
            }

            sb.Append(value);
        }

        /// <summary>
        /// 追加数字字段（左侧补空格）
        /// </summary>
        private static void AppendDecimalField(StringBuilder sb, decimal value, int length)
        {
            // The value is formatted with the current culture and keeps its scale, so 12.50m gives
            // "12.50", which is padded to "     12.50".
            string formattedValue = value.ToString();
            // 左侧补空
            formattedValue = formattedValue.PadLeft(length, ' ');

            // 确保不超过指定长度（从右侧截取）
            if (formattedValue.Length > length)
            {
                // A value wider than the field keeps its rightmost characters, for example
                // "12345678901.25" at width 10 becomes "5678901.25".
                formattedValue = formattedValue.Substring(formattedValue.Length - length, length);
            }

            sb.Append(formattedValue);
        }

        /// <summary>
        /// Library return codes 0 to 5 map to fixed texts. Any other code gets a prefix followed by
        /// the number, so -1 gives the prefix plus "-1".
        /// </summary>
        private static string GetErrorMessage(long errorCode)
        {
            switch (errorCode)
            {
                case 0: return StringLookup.Lookup(216712);
                case 1: return StringLookup.Lookup(216720);
                case 2: return StringLookup.Lookup(216732);
                case 3: return StringLookup.Lookup(216748);
                case 4: return StringLookup.Lookup(216764);
                case 5: return StringLookup.Lookup(216778);
                default: return StringLookup.Lookup(216790) + errorCode.ToString();
            }
        }

        /// <summary>
        /// [居住证] 门诊结算确认
        /// </summary>
        /// <param name="patient"></param>
        /// <param name="jieSuanInfo"></param>
        public override void MenZhenJieSuanConfirm(YBMenZhenPatient patient, YBMenZhenJieSuan jieSuanInfo)
        {
            // Outpatient confirmation, refund and undo are not handled by this plug. Each one
            // throws NotSupportedException.
            throw new NotSupportedException();
        }

        /// <summary>
        /// [居住证] 门诊退费
        /// </summary>
        /// <param name="patient"></param>
        public override List<YbMzJsxx01> MenZhenJieSuanRefund(YBMenZhenPatient patient)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// [居住证] 门诊结算撤销
        /// </summary>
        /// <param name="patient"></param>
        public override void MenZhenJieSuanUndo(YBMenZhenPatient patient)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// [居住证] 门诊处方上传
        /// </summary>
        /// <param name="patient"></param>
        /// <param name="list"></param>
        public override YBMenZhenUploadCostReturn MenZhenUploadChuFang(YBMenZhenPatient patient, List<YBMenZhenChuFang> list)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// 系统在下发配置数据时会调该方法
        /// </summary>
        /// <param name="key">数据键值</param>
        /// <param name="data">数据</param>
        public override void OnSetContextData(YBDataProperty key, object data)
        {
            // Configuration data pushed down by the system is not accepted, and any call here
            // throws.
            throw new NotSupportedException();
        }

        /// <summary>
        /// [居住证] 打印结算单
        /// </summary>
        /// <param name="patient"></param>
        public override void PrintJieSuanDan(YBMenZhenPatient patient)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// [居住证] 打印住院结算单
        /// </summary>
        /// <param name="patient"></param>
        public override void PrintZhuYuanJieSuanDan(YBZhuYuanPatient patient)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// [居住证] 查询审核目录对照关系
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        public override List<YBXiangMuMapping> QueryUploadMuLuMapping(List<YBXiangMuMapping> list)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// [居住证] 住院费用明细上传
        /// </summary>
        /// <param name="patient"></param>
        /// <param name="detailList"></param>
        /// <returns></returns>
        public override List<YBUploadedCostDetailItem> UploadCostDetail(YBZhuYuanPatient patient, List<YBZhuYuanCostDetailItem> detailList)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// [居住证] 上传目录对照关系
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        public override List<YBXiangMuMapping> UploadMuLuMapping(List<YBXiangMuMapping> list)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// [居住 证] 住院登记
        /// </summary>
        /// <param name="patient"></param>
        /// <returns></returns>
        public override List<YBOutputPropertyGroup> ZhuYuanDengJi(YBZhuYuanPatient patient)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// [居住证] 撤销住院登记
        /// </summary>
        /// <param name="patient"></param>
        public override void ZhuYuanDengJiUndo(YBZhuYuanPatient patient)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// [居住证] 住院结算确认
        /// </summary>
        /// <param name="patient"></param>
        /// <param name="jieSuanInfo"></param>
        public override void ZhuYuanJieSuanConfirm(YBZhuYuanPatient patient, YBZhuYuanJieSuan jieSuanInfo)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// [居住证] 住院结算撤销
        /// </summary>
        /// <param name="patient"></param>
        public override void ZhuYuanJieSuanUndo(YBZhuYuanPatient patient)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
