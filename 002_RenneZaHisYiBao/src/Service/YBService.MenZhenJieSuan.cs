/*
 * Runs the outpatient and inpatient medical-insurance transactions, each through this.Interface
 * and most after stamping the current HIS time under OptDate with the chained two-argument Input
 * call. Context is the shared state: it caches the insurer patient, holds registration inputs and
 * outputs, and keeps the last underlying exception. Outpatient calls ask the user before retrying,
 * with up to three attempts. Inpatient registration and its undo retry without asking, after short
 * delays. Each pairs the insurer call with a record saved through YbCoreApi, and undoes the
 * insurer registration when that record cannot be saved. Failures mostly surface as YBException
 * carrying Context.
 */
using RenneZa.His.Common;
using RenneZa.His.Models.Db;
using RenneZa.His.YiBao.Exceptions;
using RenneZa.His.YiBao.Model;
using RenneZa.His.YiBao.Util;
using log4net;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using RenneZa.Api.V2.His.Api;
using Newtonsoft.Json;
using RenneZa.Controls;
using System.Windows;
using RenneZa.Emr.Models;
using System.Data;
using DataTable = System.Data.DataTable;

namespace RenneZa.His.YiBao.Service
{
    /// <summary>
    /// 医保入口服务
    /// </summary>
    public partial class YBService
    {
        #region 门诊相关接口

        /// <summary>
        /// 门诊结算
        /// </summary>
        public YBMenZhenJieSuan MenZhenJieSuan(YBMenZhenPatient patient, List<YBMenZhenChuFang> chuFangList, bool isYuJieSuan,
            bool isNeedCheckData = true)
        {
            // Both inputs are required: a null patient or a null prescription list fails at once
            // with a YBException, before any insurer call is made.
            if (patient == null)
                throw new YBException("yb_InputMenZhenPatientIsNull", Context);
            if (chuFangList == null)
                throw new YBException("yb_ChuFangListIsNull", Context);
            try
            {
                // Retry counter for the prompted loops below. After a failure the user is asked
                // whether to retry, and i counts down 2, 1, 0. So a call runs at most three times,
                // and a third failure, or any answer other than Yes, throws.
                int i = 2;
                YBMenZhenUploadCostReturn UploadReturn = null;
                // Prescriptions are uploaded only when data checking is on. Otherwise UploadReturn
                // stays null and settlement goes ahead on the ids already on the patient.
                if (isNeedCheckData)
                {
                    do
                    {
                        try
                        {
                            UploadReturn =
                                   this.Interface.MenZhenUploadChuFang(patient, chuFangList);
                            break;
                        }
                        catch (Exception exce)
                        {
                            // With i at 0 no prompt is shown and the error is final. The original
                            // exception is stored on Context before it is wrapped.
                            if (i == 0 || WdWinUtils.AskYesNo(string.Format("yb_ErrorAreYouSureRetry", i,
                                    exce.Message), "yb_InterfaceTitle") != MessageBoxResult.Yes)
                            {
                                this.Context.Exception = exce;
                                throw new YBException("yb_InterfaceErrorFatal" + exce.Message, this.Context);
                            }
                        }
                    } while (i-- > 0);
                }
                // The counter is reset so settlement gets its own three attempts, however many the
                // upload used.
                i = 2;
                YBMenZhenJieSuan jieSuanResult = null;
                do
                {
                    try
                    {
                        YBPatient ybPatient = null;
                        if (isNeedCheckData)
                        {
                            // The insurer patient cached on Context is reused only while it
                            // matches the outpatient by name and by ID number, with the ID
                            // compared case-insensitively. Otherwise it is read again through
                            // GetPatient. Example: a cached IDNo ending in x matches a
                            // ZhenJianHaoMa ending in X.
                            ybPatient = this.Context.GetData<YBPatient>(YBDataProperty.Patient);
                            if (ybPatient == null || !string.Equals(ybPatient.Name, patient.Name) ||
                                !string.Equals(ybPatient.IDNo?.ToUpper(), patient.ZhenJianHaoMa?.ToUpper()))
                            {
                                ybPatient = this.GetPatient(patient.Name, patient.ZhenJianHaoMa);
                            }
                            if (!string.Equals(ybPatient.Name, patient.Name))
                            {
                                // Forcing i to 0 makes the catch below throw without offering a
                                // retry, so a name mismatch ends settlement at once.
                                i = 0;
                                throw new YBException(
                                    "yb_PatientNameError" + patient.Name + "yb_ButYBReturnIs" +
                                    ybPatient.Name + "yb_PatientNameMismatch",
                                    this.Context);
                            }
                            // Ids from the prescription upload take precedence. Without an upload,
                            // the personal code and insure type come from the insurer patient, and
                            // YiBaoDjId keeps its old value until settlement sets it below.
                            if (UploadReturn != null)
                            {
                                patient.GeRenCode = UploadReturn.Id;
                                patient.YiBaoDjId = UploadReturn.YiBaoId;
                                patient.YBPayType = UploadReturn.YBPayType;
                                patient.InsureType = UploadReturn.InsureType;
                            }
                            else
                            {
                                patient.GeRenCode = ybPatient.Id;
                                patient.InsureType = ybPatient.InsureType;
                            }
                            patient.SourceData = ybPatient.SourceData;
                        }

                        // With checking off, patient reaches the interface unchanged and ybPatient
                        // stays null. That is why the copying just below is guarded by the same
                        // flag.
                        jieSuanResult = this.Interface.MenZhenJieSuan(patient, isYuJieSuan, chuFangList);

                        if (isNeedCheckData)
                        {
                            jieSuanResult.CardCode = ybPatient.CardCode;
                            jieSuanResult.CenterCode = ybPatient.CenterCode;
                            jieSuanResult.MenZhenNo = patient.MenZhenNo;
                            patient.AreaType = ybPatient.AreaType;
                        }

                        // The settlement and registration ids from the result are written back
                        // onto the caller's patient object, so they are available after return.
                        patient.YBJieSuanId = jieSuanResult.YBJieSuanId;
                        patient.YiBaoDjId = jieSuanResult.YiBaoDengJiId;

                        break;
                    }
                    catch (Exception exce)
                    {
                        if (i == 0 || WdWinUtils.AskYesNo(string.Format("yb_ErrorAreYouSureRetry", i,
                                exce.Message), "yb_InterfaceTitle") != MessageBoxResult.Yes)
                        {
                            this.Context.Exception = exce;
                            throw new YBException("yb_JieSuanErrorFatal" + exce.Message, this.Context);
                        }
                    }
                } while (i-- > 0);

                return jieSuanResult;
            }
            catch (YBException ybexc)
            {
                // Errors already wrapped as YBException pass through. Anything else escaping the
                // loops, such as a failure while reading patient data, is wrapped with the current
                // Context.
                throw ybexc;
            }
            catch (Exception exc)
            {
                throw new YBException(exc.Message, this.Context);
            }
        }

        /// <summary>
        /// 门诊结算退费
        /// </summary>
        public List<YbMzJsxx01> MenZhenJieSuanRefund(YBMenZhenPatient patient)
        {
            // Same prompted retry as settlement: up to three attempts, with the last failure or a
            // refusal throwing.
            int i = 2;
            var result = new List<YbMzJsxx01>();
            do
            {
                try
                {
                    // OptDate receives the current HIS time as HH:mm:ss before the call. The empty
                    // list above is replaced by the interface result, and the loop either breaks
                    // on success or throws.
                    result = Input(InputProperty.OptDate, HisUtils.GetDate().ToString("HH:mm:ss")).Interface.MenZhenJieSuanRefund(patient);
                    break;
                }
                catch (Exception exce)
                {
                    if (i == 0 || WdWinUtils.AskYesNo(string.Format("yb_ErrorAreYouSureRetry", i,
                            exce.Message), "yb_InterfaceTitle") != MessageBoxResult.Yes)
                    {
                        this.Context.Exception = exce;
                        throw new YBException("yb_JieSuanRefundErrorFatal" + exce.Message, this.Context);
                    }
                }
            } while (i-- > 0);

            return result;
        }

        /// <summary>
        /// Cancels an outpatient settlement at the insurer, with the same OptDate stamping and
        /// prompted retry of up to three attempts. It returns nothing, so success is simply the
        /// absence of an exception.
        /// </summary>
        public void MenZhenJieSuanUndo(YBMenZhenPatient patient)
        {
            int i = 2;
            do
            {
                try
                {
                    Input(InputProperty.OptDate, HisUtils.GetDate().ToString("HH:mm:ss")).Interface.MenZhenJieSuanUndo(patient);
                    break;
                }
                catch (Exception exce)
                {
                    if (i == 0 || WdWinUtils.AskYesNo(string.Format("yb_ErrorAreYouSureRetry", i,
                            exce.Message), "yb_InterfaceTitle") != MessageBoxResult.Yes)
                    {
                        this.Context.Exception = exce;
                        throw new YBException("yb_JieSuanUndoErrorFatal" + exce.Message, this.Context);
                    }
                }
            } while (i-- > 0);
        }

        /// <summary>
        /// 打印结算单
        /// </summary>
        public void PrintJieSuanDan(YBMenZhenPatient patient)
        {
            try
            {
                // Printing is tried once with no retry, and failures other than YBException are
                // wrapped with Context.
                Input(InputProperty.OptDate, HisUtils.GetDate().ToString("HH:mm:ss")).Interface.PrintJieSuanDan(patient);
            }
            catch (YBException)
            {
                throw;
            }
            catch (Exception exc)
            {
                throw new YBException(exc.Message, this.Context);
            }
        }


        /// <summary>
        /// Sends confirmation of a finished settlement to the insurer after stamping OptDate.
        /// </summary>
        public void MenZhenJieSuanConfirm(YBMenZhenPatient ybPatient, YBMenZhenJieSuan jieSuanInfo)
        {
            try
            {
                Input(InputProperty.OptDate, HisUtils.GetDate().ToString("HH:mm:ss"))
                    .Interface.MenZhenJieSuanConfirm(ybPatient, jieSuanInfo);
            }
            catch (Exception exc)
            {
                // Any failure is only logged, never rethrown, so the caller cannot tell that
                // confirmation failed. The log text asks the operator to check HIS to avoid
                // settling the patient twice.
                YBService.log.Error($"回滚HIS系统出现异常：【{exc.Message}】，请确认HIS状态，避免患者重复结算。");
            }
        }
        #endregion

        #region 住院相关接口

        /// <summary>
        /// 住院登记
        /// </summary>
        public void ZhuYuanDengJi(YBZhuYuanPatient patient )
        {

            // A null patient reuses the outpatient null-patient message key. An empty inpatient
            // number is rejected next because the output group is looked up by it and the HIS
            // record is filed under it.
            if (patient == null)
            {
                throw new YBException("yb_InputMenZhenPatientIsNull", Context);
            }

            if (string.IsNullOrEmpty(patient.ZhuYuanNo))
            {
                throw new YBException("住院号为空", Context);
            }

            try
            {
                List<YBOutputPropertyGroup> outputGroupList = null;
          
                // Insurer registration retries with a user prompt, at most three attempts, as in
                // outpatient settlement.
                int i = 2;
                do
                {
                    try
                    {
                        DebugUtil.RandomException();
                        outputGroupList = Input(InputProperty.OptDate, HisUtils.GetDate().ToString("HH:mm:ss")).Interface.ZhuYuanDengJi(patient);
                        break;
                    }
                    catch (Exception exce)
                    {
                        if (i == 0 || WdWinUtils.AskYesNo(string.Format("yb_ErrorAreYouSureRetry", i,
                                exce.Message), "yb_InterfaceTitle") != MessageBoxResult.Yes)
                        {
                            this.Context.Exception = exce;
                            throw new YBException("yb_ZhuYuanDengJiFatalErro" + exce.Message, this.Context);
                        }
                    }
                } while (i-- > 0);

                // The insurer's group for this inpatient number is used if present; otherwise a
                // new group named 住院 with that number is created (no list counts as an empty one).
                YBOutputPropertyGroup patientGroup = outputGroupList?.Find(x => x.Id == patient.ZhuYuanNo);
                if(patientGroup == null)
                {
                    patientGroup = new YBOutputPropertyGroup()
                    {
                        Id = patient.ZhuYuanNo,
                        Name = "住院",
                    };

                    (outputGroupList ??= new List<YBOutputPropertyGroup>()).Add(patientGroup);
                }

                // The insurer patient is read from Context, so it must already be loaded there.
                // Its own property group, matched by the patient Id, supplies the properties
                // merged into the registration group.
                YBPatient ybPatient = this.Context.GetData<YBPatient>(YBDataProperty.Patient);

                YBPatientGroup patientProperties = ybPatient.Groups.Find(x => x.Id == ybPatient.Id);

                patientGroup.Add(patientProperties.Properties);

                // Properties are reduced to one per Code, keeping the first one listed. For
                // example, codes A, B, A leave only the first A and then B.
                patientGroup.Properties = patientGroup.Properties.GroupBy(y => y.Code).Select(z => z.FirstOrDefault()).ToList();

                // The request saved to HIS bundles several things: registration inputs and outputs
                // as JSON strings, insurer ids from Context outputs, patient, card and disease
                // data, and the hospital and operator from the HIS session.
                var inputGroups = this.Context.GetData<List<YBInputPropertyGroup>>(YBDataProperty.YBInputParameters);

                var registerCostRequest = new Dictionary<string, object>();
                registerCostRequest["Input"] = JsonConvert.SerializeObject(inputGroups);
                registerCostRequest["Output"] = JsonConvert.SerializeObject(outputGroupList);
                registerCostRequest["DataCenterCode"] =
                    Context.GetOutput(OutputProperty.DataCenterCode);
                registerCostRequest["YiBaoId"] = Context.GetOutput(OutputProperty.YiBaoId);
                registerCostRequest["YiBaoPatientId"] = ybPatient.Id;
                registerCostRequest["CardCode"] = ybPatient.CardCode;
                registerCostRequest["ZhuYuanNo"] = patient.ZhuYuanNo;
                // Self-pay cost is sent empty at registration.
                registerCostRequest["YbSelfPayCost"] = "";
                registerCostRequest["PatientCostType"] = YBId;
                registerCostRequest["YiLiaoType"] = this.Input(InputProperty.YiLiaoType);
                registerCostRequest["YiBaoInsureType"] = ybPatient.InsureType;
                registerCostRequest["HospitalCode"] = RenneZa.His.Common.His.his.HospitalCode;
                registerCostRequest["CreateUser"] = RenneZa.His.Common.His.his.UserId;
                registerCostRequest["CreateUserName"] = RenneZa.His.Common.His.his.UserName;
                // CreateTime uses the local machine clock, while OptDate elsewhere in this code
                // comes from HisUtils.GetDate.
                registerCostRequest["CreateTime"] = DateTime.Now;

                registerCostRequest["BaoXiaoMenKan"] = ybPatient.PoorObject;
                registerCostRequest["InputPatientInfo"] = JsonConvert.SerializeObject(ybPatient);

                registerCostRequest["BingZhongCode"] = ybPatient.BingZhongCode;

                registerCostRequest["BingZhong"] = ybPatient.BingZhong;
                registerCostRequest["BingZhongType"] = ybPatient.BingZhongType;

                //insertRegisterCostMessage
                i = 2;
                // Saving to HIS is retried without prompting, up to three attempts 100 ms apart.
                // Success returns from the method, so the code after this loop runs only when
                // every attempt failed.
                do
                {
                    try
                    {
                        DebugUtil.RandomException();
                        RenneZa.Api.V2.His.Api.YbCoreApi.Register(registerCostRequest);
                        return;
                    }
                    catch (Exception exce)
                    {
                        log.Error(string.Format("住院登记保存费用消息失败：{0}，费用:{1}，重试次数:{2}", exce.Message,
                            JsonConvert.SerializeObject(registerCostRequest), i));
                        Task.Delay(100).Wait();
                    }
                } while (i-- > 0);

                // Compensating step: the insurer registration just made is undone using the
                // YiBaoId and DataCenterCode from Context outputs. This keeps the insurer from
                // holding a registration that HIS has no record of.
                i = 2;
                YBException error = null;
                do
                {
                    try
                    {
                        DebugUtil.RandomException();
                        Input(InputProperty.YiBaoId, Context.GetOutput(OutputProperty.YiBaoId))
                              .Input(InputProperty.DataCenterCode, Context.GetOutput(OutputProperty.DataCenterCode))
                              .Input(InputProperty.OptDate, HisUtils.GetDate().ToString("HH:mm:ss")).Interface.ZhuYuanDengJiUndo(patient);
                        log.Error(string.Format("住院登记保存住院登记消息失败，回滚住院登记失败：医保离线交易流水号：{0}", Context.GetOutput(OutputProperty.YiBaoId)));
                        // A successful rollback still ends in a YBException, thrown after the
                        // loop, because the registration as a whole failed.
                        error = new YBException("yb_ZhuYuanDengJiFatal", Context);
                        break;
                    }
                    catch (Exception exce)
                    {
                        log.Error(string.Format("住院登记保存费用消息失败，回滚住院登记失败：{0}，医保离线收付交易流水号：{1}，重试次数:{2}", exce.Message,
                            Context.GetOutput(OutputProperty.YiBaoId), i));
                        // After the third failed rollback, the full Context inputs, outputs and
                        // data are logged before throwing, since the insurer registration was not
                        // undone.
                        if(i==0)
                        {
                            log.Error("住院登记保存住院登记消息失败，回滚住院登记失败："+exce.Message
                            +",输入:"+JsonConvert.SerializeObject(Context.Input)
                            +",输出:"+ JsonConvert.SerializeObject(Context.Output)
                            +",数据:"+ JsonConvert.SerializeObject(Context.Data),exce);

                            throw new YBException("yb_ZhuYuanDengJiFatal", Context);
                            
                        }
                        Task.Delay(100).Wait();
                    }
                } while (i-- > 0);
                if (error != null)
                    throw error;

            }
            catch (YBException)
            {
                throw;
            }
            catch (Exception exc)
            {
                throw new YBException(exc.Message, this.Context);
            }
        }

        /// <summary>
        /// 住院登记撤销
        /// </summary>
        public void ZhuYuanDengJiUndo(YBZhuYuanPatient patient)
        {

            // Undo requires a YiBaoId already on the inputs. Without it the method throws before
            // contacting the insurer.
            if (Input(InputProperty.YiBaoId) == null)
            {
                throw new YBException("yb_CallUndoBefore", Context);
            }


            // This id is used only in the retry log messages.
            string yibaoId = this.Input(InputProperty.YiBaoId).ToString();
            try
            {
                // Insurer undo retries without prompting, three attempts 100 ms apart, and the
                // last failure logs the full Context and throws. So the HIS record below is
                // touched only after the insurer side has been undone.
                int i = 2;
                do
                {
                    try
                    {
                        DebugUtil.RandomException();
                        Input(InputProperty.OptDate, HisUtils.GetDate().ToString("HH:mm:ss")).Interface.ZhuYuanDengJiUndo(patient);
                        break;
                    }
                    catch (Exception exce)
                    {
                        log.Error(string.Format("住院登记保存费用消息失败，回滚住院登记失败：{0}，医保离线收付交易流水号：{1}，重试次数:{2}", exce.Message, yibaoId, i));
                        if (i == 0)
                        {
                            string exMsg = "住院登记保存住院登记消息失败，回滚住院登记失败：" + exce.Message
                            + ",输入:" + JsonConvert.SerializeObject(Context.Input)
                            + ",输出:" + JsonConvert.SerializeObject(Context.Output)
                            + ",数据:" + JsonConvert.SerializeObject(Context.Data);

                            log.Error(exMsg, exce);
                            throw new YBException("yb_UndoRegFatal" + exMsg, Context);
                        }
                        Task.Delay(100).Wait();
                    }
                } while (i-- > 0);

                i = 2;
                // The HIS undo request takes its ids from the patient object, not from Context.
                var undoRegisterCostRequest = new Dictionary<string, object>();
                undoRegisterCostRequest["ZhuYuanNo"] = patient.ZhuYuanNo;
                undoRegisterCostRequest["YiBaoId"] = patient.YiBaoId;
                undoRegisterCostRequest["PatientCostType"] = patient.PatientCostType;
                undoRegisterCostRequest["HospitalCode"] = RenneZa.His.Common.His.his.HospitalCode;
                undoRegisterCostRequest["YiBaoPatientId"] = patient.YiBaoPatientId;
                do
                {
                    try
                    {
                        DebugUtil.RandomException();
                        RenneZa.Api.V2.His.Api.YbCoreApi.UndoRegister(undoRegisterCostRequest);
                        break;
                    }
                    catch (Exception exce)
                    {
                        log.Error(string.Format("保存住院登记撤销消息失败：{0}，费用:{1}，重试次数:{2}", exce.Message,
                            JsonConvert.SerializeObject(undoRegisterCostRequest), i));
                        // Here the delay comes before the final check, so even the last failure
                        // waits 100 ms before throwing. Context.Exception keeps the original
                        // error.
                        Task.Delay(100).Wait();
                        if (i == 0)
                        {
                            this.Context.Exception = exce;
                            throw new YBException("保存住院登记撤销消息失败：" + exce.Message, this.Context);
                        }
                    }
                } while (i-- > 0);

            }
            catch (YBException)
            {
                throw;
            }
            catch (Exception exc)
            {
                throw new YBException(exc.Message, this.Context);
            }

        }

        /// <summary>
        /// 上传住院费用明细
        /// </summary>
        public System.Collections.Generic.List<YBZhuYuanCostDetailItem> UploadCostDetail(YBZhuYuanPatient patient,bool isReUpload)
        {
            try
            {

                // A re-upload first deletes the inpatient cost detail already at the insurer,
                // stamping the current time under input key (InputProperty)1003.
                if (isReUpload)
                {
                    int tmpYbTotalStatus = 1003;
                    Input((InputProperty)tmpYbTotalStatus, HisUtils.GetDate().ToString("HH:mm:ss")).Interface.DeleteZhuYuanCostDetail(patient);
                }

                // Costs are listed from HIS by hospital, inpatient number and cost type, and the
                // cost type must parse as a long. isReUpload is passed on to the listing.
                var costList = RenneZa.Api.V2.His.Api.PatientCostApi.ListPatientAllYbCost(RenneZa.His.Common.His.his.HospitalCode,
                    patient.ZhuYuanNo, long.Parse(patient.PatientCostType), isReUpload);
                // An empty list is an error on re-upload, because the existing detail was just
                // deleted. On a normal upload it means nothing is pending, and null is returned.
                if (isReUpload && costList.Count == 0)
                {
                    throw new YBException("yb_NoCostData", Context);
                }
                int lengthAll = costList.Count;
                if (lengthAll < 1)
                    return null;

                // One timestamp, an HHmmss number taken from the local clock, is shared by every
                // page's status update. Example: 14:05:09 becomes 140509.
                long optTime = long.Parse(DateTime.Now.ToString("HHmmss"));

                var uploadFields = "住院号_ZhuYuanNo,住院次数_ZhuYuanNum,医保类别_YiBaoLeiBie,医保病人ID_YiBaoBingRenID,医保险种标识_YiBaoXianZhongBiaoShi,医保住院状态_YiBaoZhuYuanStatus,医保交易流水号_YiBaoJiaoYiLiuShuiHao,医保个人编码_YiBaoGeRenBianMa,医院编码_YiYuanBianMa,费用ID_FeiYongId,医嘱ID_YiZhuId,医保目录序号_YiBaoMuLuXuHao,医保业务项目编码_YiBaoYeWuXiangMuBianMa,医保药品目录序号_YiBaoYaoPinMuLuXuHao,医保药品业务编码_YiBaoYaoPinYeWuBianMa,医保项目明细ID_YiBaoXiangMuMingXiId,医保处方明细ID_YiBaoChuFangMingXiId,医保业务类型_YiBaoYeWuLeiXing,全费业务项目编码_QuanFeiYeWuXiangMuBianMa,费用项目类型编码_FeiYongXiangMuLeiXingBianMa,HIS项目编码_HISXiangMuBianMa,HIS项目名称_HISXiangMuMingCheng,价格_JiaGe,数量_ShuLiang,单价_DanJia,单位_DanWei,医保目录编码_YiBaoMuLuBianMa,商品名_ShangPinMing,医保医师等级开单权限_YiBaoYiShiDengJiKaiDanQuanXian,转出科室指征说明_ZhuanChuKeSuoZhengShuoMing,科室ID_KeShiId,科室编码_KeShiBianMa,HIS科室编码_HISKeShiBianMa,HIS科室名称_HISKeShiMingCheng,合价_HeJia,一次使用次数_YiCiShiYongCiShu,药物用法_YaoWuYongFa,复方标志_FuFangBiaoZhi,关联项目编码_GuanLianXiangMuBianMa".Split(',');
                // The batch size comes from the interface and is capped at the number of costs.
                int count = this.Interface.GetUploadCostDetailNumber();
                if (lengthAll < count)
                {
                    count = lengthAll;
                }
                // pages holds the index of the last page, and the loop runs from 0 through it.
                // Example: 250 costs in batches of 100 give 250 % 100 = 50, so pages = 2 and the
                // pages hold 100, 100 and 50. 200 costs give pages = 1, two full pages. 30 costs
                // make count 30 and one page.
                int pages = 0;
                if (lengthAll % count == 0)
                {
                    pages = (lengthAll / count) - 1;
                }
                else
                {
                    pages = lengthAll / count;
                }

                List<YBZhuYuanCostDetailItem> detailList__All = new List<YBZhuYuanCostDetailItem>();

                for (int index = 0; index <= pages; index++)
                {
                    int startIndex, thisSize;
                    // A page that fits fully takes count items. The final partial page takes
                    // whatever remains after its start index.
                    if ((index + 1) * count <= lengthAll)
                    {
                        startIndex = index * count;
                        thisSize = count;
                    }
                    else
                    {
                        startIndex = index * count;
                        thisSize = lengthAll - startIndex;
                    }

                    var detalRequests = costList.GetRange(startIndex, thisSize);
                    if (detalRequests.Count < 1)
                        continue;

                    List<YBZhuYuanCostDetailItem> detailList = new List<YBZhuYuanCostDetailItem>();
                    StringBuilder sbIds = new StringBuilder();
                    // Each row is mapped by CostDetailBatch.MapCostDetail onto the item fields the
                    // plug-ins read, with every raw column kept on the item as well.
                    detalRequests.ForEach(new CostDetailBatch { detailList = detailList, sbIds = sbIds }.MapCostDetail);

                    // Each page is uploaded and then marked in HIS before the next page starts. A
                    // failure on a later page therefore leaves earlier pages uploaded and marked.
                    int tmpYbTotalStatus = 1003;
                    var uploadCostResult = Input((InputProperty)tmpYbTotalStatus, HisUtils.GetDate().ToString("HH:mm:ss"))
                                            .Interface.UploadCostDetail(patient, detailList);
                    var items = new Dictionary<string, string>();
                    var ybCostList = new List<Dictionary<string, object>>();
                    // Result rows become HIS updates only when none carries code 999999. Otherwise
                    // both collections stay empty, and the status update below still runs with
                    // nothing to mark.
                    if(uploadCostResult.FindAll(x=>x.Code == "999999")?.Count == 0)
                    {
                        uploadCostResult.ForEach(obj =>
                        {
                            var item = new Dictionary<string, object>();
                            item["PatientCostId"] = obj.YBCostId;
                            item["YbSelfPayCost"] = obj.ZiFu07;
                            ybCostList.Add(item);
                            // A YBCostId returned twice throws here, because a dictionary key may
                            // occur only once.
                            items.Add(obj.YBCostId, "001");
                        });
                    }

                    // Status updates get up to five attempts, 300 ms apart, but only when the
                    // innermost exception is a socket error; each such failure alerts the user
                    // with the remaining count. Any other error rethrows the original outer
                    // exception at once.
                    int mm = 5;
                    Exception ExceHis = null;
                    while (mm > 0)
                    {
                        try
                        {
                            RenneZa.Api.V2.His.Api.PatientCostApi.UpdateUploadStatus(RenneZa.His.Common.His.his.HospitalCode,
                                patient.ZhuYuanNo, optTime, items, ybCostList);
                            ExceHis = null;
                            break;
                        }
                        catch (Exception exc)
                        {
                            ExceHis = exc;
                            while (ExceHis.InnerException != null)
                                ExceHis = ExceHis.InnerException;

                            if (ExceHis is System.Net.Sockets.SocketException)
                            {
                                WdWinUtils.Alert("yb_AccessFailed" + mm.ToString(), "yb_OtherInterfaceTitle");
                                mm--;
                                Task.Delay(300).Wait();
                            }
                            else
                                throw;
                        }
                    }

                    // After five socket failures the innermost socket exception is thrown, and the
                    // outer catch wraps it.
                    if (ExceHis != null)
                        throw ExceHis;

                    // Only pages whose status update succeeded are added, so a normal return holds
                    // the mapped items of every page.
                    detailList__All.AddRange(detailList);
                }

                return detailList__All;
            }
            catch (YBException)
            {
                throw;
            }
            catch (Exception exc)
            {
                // The underlying error is stored on Context before wrapping, as the interface-call
                // loops do.
                this.Context.Exception = exc;
                throw new YBException(exc.Message, this.Context);
            }

        }
            #endregion
        }
}
