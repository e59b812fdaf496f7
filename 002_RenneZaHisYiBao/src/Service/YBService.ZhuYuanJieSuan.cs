/*
 * Routes inpatient settlement, discharge, receipt printing, catalogue mapping, mobile payment and
 * medication queries to the insurance-specific Interface object. Most methods first store the
 * current time, formatted with YBContact.DATETIME_FORMAT, under InputProperty.OptDate in the
 * shared Context.Input dictionary through the chainable Input method, then call the matching
 * Interface method, which reads its inputs from that same Context. Errors are normalized: a
 * YBException passes through unchanged, and any other exception is wrapped in a new YBException
 * built from its message and the Context; ZhuYuanJieSuanConfirm instead logs and swallows
 * failures. ChuYuanUndo returns at once unless IsChuYuan is true, and ZhuYuanJieSuan sets that
 * flag after it calls Interface.ChuYuan.
 */
using System;
using System.Collections.Generic;
using RenneZa.His.YiBao.Exceptions;
using RenneZa.His.YiBao.Interface;
using RenneZa.His.YiBao.Model;
using System.Runtime.CompilerServices;
using log4net;
using RenneZa.His.Common;
using RenneZa.Api.V2.His;
using RenneZa.His.Models.Db;
using RenneZa.Api.V2.Emr;
using RenneZa.Api.V2;
using RenneZa.Api.V2.His.Api;
using System.IO;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.SS.Util;

namespace RenneZa.His.YiBao.Service
{
    public partial class YBService
    {
        /// <summary>
        ///  住院结算
        /// </summary>
        /// <param name="patient">住院病人</param>
        /// <param name="isYuJieSuan">true: 预结算， false：正式结算</param>
        /// <param name="jieSuanDate">结算日期，默认当天</param>
        /// <returns>YBZhuYuanJieSuan</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public YBZhuYuanJieSuan ZhuYuanJieSuan(YBZhuYuanPatient patient, bool isYuJieSuan, DateTime? jieSuanDate = null)
        {
            try
            {
                // The result of the CheckYuJieSuanCanChuYuan flag check for this patient decides
                // whether discharge is registered before settling.
                bool isChuYuan = NewStatic(YBId).CheckFlag(YBFlagCheck.CheckYuJieSuanCanChuYuan, patient);
                // Discharge is registered only when the flag matches the kind of call. Flag true
                // with a pre-settlement, or flag false with a final settlement, both discharge
                // first. Flag true with a final settlement, or flag false with a pre-settlement,
                // goes straight to settlement.
                if ((isChuYuan && isYuJieSuan) || (!isChuYuan && !isYuJieSuan))
                {
                    // The discharge call gets the current time as OptDate; the settlement call
                    // below overwrites that key with the settlement date.
                    Input(InputProperty.OptDate, (HisUtils.GetDate().ToString(YBContact.DATETIME_FORMAT))).
                        Interface.ChuYuan(patient);
                    // Marks the discharge so that a later ChuYuanUndo on this instance actually
                    // calls Interface.ChuYuanUndo instead of returning early.
                    this.IsChuYuan = true;
                }

                // 默认当天
                jieSuanDate = jieSuanDate ?? HisUtils.GetDate();

                // jieSuanDate is non-null after the previous line, so OptDate always receives a
                // formatted string. IsUseGeRen is copied from Context.Output into Context.Input;
                // if no output under that key exists, Output returns null and null is stored.
                return Input(InputProperty.OptDate, jieSuanDate?.ToString(YBContact.DATETIME_FORMAT)).
                    Input(InputProperty.IsUseGeRen, this.Output<bool?>(OutputProperty.IsUseGeRen)).
                    Interface.ChuYuanJieSuan(patient, isYuJieSuan);
            }
            catch (YBException)
            {
                // A bare throw keeps the original YBException and its stack trace intact for the
                // caller.
                throw;
            }
            catch (Exception e)
            {
                // Only the message of the original exception is carried into the YBException,
                // together with the current Context.
                throw new YBException(e.Message, Context);
            }
        }

        /// <summary>
        ///  住院结算确认
        /// </summary>
        /// <param name="ybPatient">住院病人</param>
        /// <param name="jieSuanInfo">结算信息</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ZhuYuanJieSuanConfirm(YBZhuYuanPatient ybPatient, YBZhuYuanJieSuan jieSuanInfo)
        {
            try
            {
                // Confirmation uses the current time as OptDate, not the settlement date used by
                // ZhuYuanJieSuan.
                Input(InputProperty.OptDate, (HisUtils.GetDate().ToString(YBContact.DATETIME_FORMAT))).
                    Interface.ZhuYuanJieSuanConfirm(ybPatient, jieSuanInfo);
            }
            catch (Exception e)
            {
                // Every exception, including YBException, is logged and not rethrown, so the
                // caller cannot tell from this method whether confirmation succeeded.
                log.Error($"ZhuYuanJieSuanConfirm error: {e.Message}，JieSuanInfo will be cleared");
            }
        }

        /// <summary>
        ///  住院结算撤销
        /// </summary>
        /// <param name="patient">住院病人</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ZhuYuanJieSuanUndo(YBZhuYuanPatient patient)
        {
            try
            {
                // Reverses the settlement through the interface; discharge is reversed separately
                // by ChuYuanUndo.
                Input(InputProperty.OptDate, HisUtils.GetDate().ToString(YBContact.DATETIME_FORMAT)).
                    Interface.ZhuYuanJieSuanUndo(patient);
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
        ///  住院结算退款
        /// </summary>
        /// <param name="patient">住院病人</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ZhuYuanJieSuanRefund(YBZhuYuanPatient patient)
        {
            try
            {
                // Refund takes only the patient; any amounts are left for the interface to
                // determine.
                Input(InputProperty.OptDate, HisUtils.GetDate().ToString(YBContact.DATETIME_FORMAT)).
                    Interface.ZhuYuanJieSuanRefund(patient);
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
        /// 出院撤销
        /// </summary>
        /// <param name="patient">住院病人</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ChuYuanUndo(YBZhuYuanPatient patient)
        {
            // Without a recorded discharge there is nothing to reverse, so the call is a no-op and
            // no interface call is made.
            if (!this.IsChuYuan) return;

            try
            {
                Input(InputProperty.OptDate, HisUtils.GetDate().ToString(YBContact.DATETIME_FORMAT)).
                    Interface.ChuYuanUndo(patient);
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
        ///  打印住院结算收据
        /// </summary>
        /// <param name="patient">住院病人</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void PrintZhuYuanJieSuan(YBZhuYuanPatient patient)
        {
            try
            {
                // Prints the settlement receipt with the current time as OptDate.
                Input(InputProperty.OptDate, HisUtils.GetDate().ToString(YBContact.DATETIME_FORMAT)).
                    Interface.PrintZhuYuanJieSuanDan(patient);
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
        ///  打印住院费用
        /// </summary>
        /// <param name="patient">住院病人</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void PrintZhuYuanCostDetail(YBZhuYuanPatient patient)
        {
            try
            {
                // Prints the cost details with the current time as OptDate.
                Input(InputProperty.OptDate, HisUtils.GetDate().ToString(YBContact.DATETIME_FORMAT)).
                    Interface.PrintZhuYuanCostDetail(patient);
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
        /// 当前用户是否能编辑住院病人信息
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool CanEditZhuYuanPatientInfo()
        {
            try
            {
                // Unlike the settlement methods, no OptDate is set before asking the interface.
                return Interface.CanEditZhuYuanPatientInfo();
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
        /// Passes the patient straight to the interface without setting OptDate; errors are
        /// normalized like the other methods.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void EditZhuYuanPatientInfo(YBZhuYuanPatient patient)
        {
            try
            {
                Interface.EditZhuYuanPatientInfo(patient);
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
        /// 下载目录
        /// </summary>
        /// <param name="type">药品，诊疗，医疗服务设施等</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string DownloadMuLu(string type = null)
        {
            try
            {
                // A null type is forwarded unchanged, leaving the interface to decide what a null
                // catalogue type means.
                return Input(InputProperty.OptDate, HisUtils.GetDate().ToString(YBContact.DATETIME_FORMAT)).
                    Interface.DownloadMuLu(type);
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
        /// 上传并维护医保药品目录对照
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<YBXiangMuMapping> UploadMuLuMapping(List<YBXiangMuMapping> list)
        {
            try
            {
                // The interface returns a list of mappings of its own; this method returns that
                // result unchanged.
                return Input(InputProperty.OptDate, HisUtils.GetDate().ToString(YBContact.DATETIME_FORMAT)).
                    Interface.UploadMuLuMapping(list);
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
        /// Queries the upload state of the given mappings with the current time as OptDate and
        /// returns the interface's list unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<YBXiangMuMapping> QueryUploadMuLuMapping(List<YBXiangMuMapping> list)
        {
            try
            {
                return Input(InputProperty.OptDate, HisUtils.GetDate().ToString(YBContact.DATETIME_FORMAT)).
                Interface.QueryUploadMuLuMapping(list);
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
        /// 停用审批下载医保药品目录对照
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<YBXiangMuMapping> DeleteAuditMuLuMapping(List<YBXiangMuMapping> list)
        {
            try
            {
                // Sets OptDate, forwards the mappings to Interface.DeleteAuditMuLuMapping and
                // returns its list.
                return Input(InputProperty.OptDate, HisUtils.GetDate().ToString(YBContact.DATETIME_FORMAT)).
                    Interface.DeleteAuditMuLuMapping(list);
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
        /// 停用申请医保药品目录对照
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<YBXiangMuMapping> DeleteApplyMuLuMapping(List<YBXiangMuMapping> list)
        {
            try
            {
                // Sets OptDate, forwards the mappings to Interface.DeleteApplyMuLuMapping and
                // returns its list.
                return Input(InputProperty.OptDate, HisUtils.GetDate().ToString(YBContact.DATETIME_FORMAT)).
                    Interface.DeleteApplyMuLuMapping(list);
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
        /// 构建医保显示属性项
        /// </summary>
        /// <param name="isCreateOnNotExists">当存为nul的时候，是否创建</param>
        /// <returns>医保显示属性项</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<YBProperty> BuildShowProperties(List<YBProperty> list, bool isCreateOnNotExists = false)
        {
            // This call has no try/catch, so any exception from the interface reaches the caller
            // unwrapped.
            return this.Interface.BuildShowProperties(list, isCreateOnNotExists);
        }

        /// <summary>
        ///  医保属性对象输出为显示字符
        /// </summary>
        /// <param name="type">0: 按条件语句用, 10：页面呈现用</param>
        /// <returns>医保属性对象检索字符</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string ShowPropertiesString(int ybId, List<object> list, string type = "10")
        {
            // Static method: it builds a fresh interface with a new, empty YBContext instead of
            // using an instance's Context, so nothing stored through Input is visible here.
            var instance = YBInterfaceFactory.Create(ybId, new YBContext());
            // The factory yields null for an insurance ID with no interface, and that case is
            // reported as ArgumentException, not YBException.
            if (instance == null)
            {
                throw new ArgumentException($@"未定义医保ID为{ybId}的接口");
            }

            return instance.ShowPropertiesString(list, type);
        }


        /// <summary>
        /// Keys are the enum member names, so OutputProperty values map directly onto the string
        /// keys of Context.Output.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private T Output<T>(OutputProperty key)
        {
            if (Context.Output.ContainsKey(key.ToString()))
            {
                // The cast throws InvalidCastException if the stored value has a different type
                // than T.
                return (T)Context.Output[key.ToString()];

            }
            // A missing key yields default(T), for example null for bool? or false for bool.
            return default(T);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public YBService Input(string key, object value)
        {
            // Assigning through the indexer overwrites any earlier value for the key, and
            // returning this allows chaining straight into the Interface call.
            Context.Input[key] = value;
            return this;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public YBService Input(InputProperty key, object value)
        {
            // The enum name is the key, so Input(InputProperty.OptDate, v) and Input("OptDate", v)
            // write the same entry.
            Context.Input[key.ToString()] = value;
            return this;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public object Input(InputProperty key)
        {
            // Returns null both when the key is absent and when null was stored, so the two cases
            // cannot be told apart.
            if (Context.Input.ContainsKey(key.ToString()))
            {
                return Context.Input[key.ToString()];
            }
            return null;
        }

        /// <summary>
        /// 移动支付结算
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public YBMpJieSuan MobilePay(string hospCode, string patientCode, bool isMz)
        {
            // IsMenZhen selects between the outpatient branch and the inpatient branch below; only
            // the matching patient object is created.
            YBMobilePayment data = new YBMobilePayment();
            data.IsMenZhen = isMz;
            try
            {
                string ybId = "";
                if (isMz)
                {
                    data.MzPatient = new YBMpMzPatient();
                    data.MzPatient.Info = new YBMenZhenPatient();
                    data.MzPatient.ChuFangList = new List<YBMenZhenChuFang>();
                    data.MzPatient.DiagList = new List<YBDiagnosis>();
                    // ybId is read from the newly created patient info and used for the
                    // existing-payment lookup.
                    ybId = data.MzPatient.Info.YiBaoDjId;
                }
                else
                {
                    data.ZyPatient = new YBMpZyPatient();
                    data.ZyPatient.Info = new YBZhuYuanPatient();
                    data.ZyPatient.ChuFangList = new List<YBMenZhenChuFang>();
                    data.ZyPatient.DiagList = new List<YBDiagnosis>();
                    // DiagList is assigned twice; the second assignment replaces the first list
                    // with another new empty list.
                    data.ZyPatient.DiagList = new List<YBDiagnosis>();
                    ybId = data.ZyPatient.Info.YiBaoId;
                }
                // Looks up an existing mobile payment by hospital code, patient code and ybId
                // before a new one is started.
                YbMobilePayment record = YbMobilePaymentApi.FindYbMobilePaymentSync(hospCode, patientCode, ybId);
                // A record with any status other than "20" blocks a new payment. With no record,
                // or with status "20", the payment goes ahead.
                if (record != null && !"20".Equals(record.Status))
                {
                    // The plain Exception thrown here is converted to a YBException by the catch
                    // below, with the payment ID in its message.
                    throw new Exception($"已存在结算记录，支付ID：{record.Id}");
                }


                // Returns the interface's settlement result for the assembled YBMobilePayment.
                return Interface.MobilePay(data);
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
        /// 移动支付结算退款
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void MobilePayRefund(string hospCode, string patientCode, bool isMz)
        {
            YBMpRefundInfo data = new YBMpRefundInfo();
            data.IsMenZhen = isMz;
            try
            {
                string ybId = "";
                string jieSuanId = "";
                if (isMz)
                {
                    data.MzPatient = new YBMenZhenPatient();
                    ybId = data.MzPatient.YiBaoDjId;
                    jieSuanId = data.MzPatient.YBJieSuanId;
                }
                else
                {
                    data.ZyPatient = new YBZhuYuanPatient();
                    ybId = data.ZyPatient.YiBaoId;
                    jieSuanId = data.ZyPatient.YBJieSuanId;
                }
                // ListSync may return null, in which case the null-conditional makes record null.
                // Otherwise the first record whose YbJiesuanId equals jieSuanId is used.
                YbMobilePayment record = YbMobilePaymentApi.ListSync(hospCode, patientCode, ybId)?.Find(m => jieSuanId.Equals(m.YbJiesuanId));
                if (record == null)
                {
                    // No matching payment record is reported as an error, which the catch turns
                    // into a YBException.
                    throw new Exception("未查到医保移动支付记录信息");
                }

                // The refund request carries the full payment record as well as its individual
                // fields.
                data.PayRec = record;
                data.PayOrdId = record.PayOrdId;
                // A null FeeSumamt stays null, so the total refund amount is left unset rather
                // than becoming an empty string.
                data.TotlRefdAmt = record.FeeSumamt == null ? null : record.FeeSumamt.Value.ToString();
                // The personal-account, fund and cash refund amounts are copied from the payment
                // record as strings by ToString.
                data.PsnAcctRefdAmt = record.PsnAcctPay.ToString();
                data.FundRefdAmt = record.FundPay.ToString();
                data.CashRefdAmt = record.OwnPayAmt.ToString();
                // ExtData is always sent as an empty string.
                data.ExtData = "";

                // MobilePayRefund returns nothing; failures surface only as exceptions, normalized
                // by the catches below.
                this.Interface.MobilePayRefund(data);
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

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void InitBuss(int areaType, object patient)
        {
            try
            {
                // areaType and patient are forwarded unchanged without setting OptDate.
                Interface.InitBuss(areaType, patient);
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
        /// 特定药品使用情况查询
        /// </summary>
        /// <param name="dictParm">查询条件字典</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<YbHistoryMedication> HistoryMedicationQuery(IDictionary<string, object> dictParm)
        {
            try
            {
                // The query dictionary is handed to the interface unchanged, and its result list
                // is returned as is.
                return Interface.HistoryMedicationQuery(dictParm);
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
    }
}
