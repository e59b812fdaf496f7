/*
 * Defines the shared base class for medical-insurance plug-ins, implementing both IYBInterface and
 * IYBStaticInterface. The core inpatient, outpatient, catalogue-mapping and printing operations
 * are abstract, so every concrete plug-in must supply them. Every other member is virtual with a
 * fixed fallback: it throws NotImplementedException, returns null, false, true, an empty value or
 * the input unchanged, or does nothing. Callers therefore have to handle each kind of fallback.
 * Validate is the one member with real logic. It reads the patient that the context from
 * GetContext must already hold under YBDataProperty.Patient.
 */
using System;
using System.Collections.Generic;
using RenneZa.Common.Fragments;
using RenneZa.His.YiBao.Exceptions;
using RenneZa.His.YiBao.Fragments;
using RenneZa.His.YiBao.Model;
using RenneZa.His.YiBao.Service;

namespace RenneZa.His.YiBao.Interface
{
    public abstract class YBBase : IYBInterface, IYBStaticInterface
    {
        /// <summary>
        /// Static and not readonly, so there is one value shared by every subclass, and any code
        /// can reassign it at run time.
        /// </summary>
        public static int MODULE_ID = 500000;

        public abstract int Id();

        public abstract bool Init(YBContext context);

        public abstract YBContext GetContext();

        public abstract List<YBPatient> GetPatients();

        /// <summary>
        /// By default this throws instead of returning an empty list, so callers can tell "not
        /// supported" apart from "no patients found".
        /// </summary>
        public virtual List<YBPatient> GetPatientByEc()
        {
            throw new NotImplementedException("医保没有实现该功能");
        }

        /// <summary>
        /// Success is reported only by returning true. Every failed check throws instead, so the
        /// base version never returns false.
        /// </summary>
        public virtual bool Validate(YBValidateType type, object data)
        {
            if (type == YBValidateType.ZhuYuanPatientInfo)
            {
                // GetContext is called before the type check, so any exception it raises comes
                // first. The context is then attached to each YBException below.
                YBContext context = GetContext();
                // The "as" cast gives null both for null data and for an object of another type,
                // so both cases end in the same exception.
                YBZhuYuanPatient zhuyuanPatient = data as YBZhuYuanPatient;
                if (zhuyuanPatient == null)
                {
                    throw new YBException("输入的数据不是住院病人", context);
                }

                // The insurance-side patient must already be stored in the context. If it was
                // never stored, or was stored as another type, this throws instead of comparing.
                YBPatient getPatient = context.GetData<YBPatient>(YBDataProperty.Patient);
                if (getPatient == null)
                {
                    throw new YBException("查询医保病人出错，获取不到病人信息", context);
                }

                // string.Equals here is ordinal and case-sensitive, so even a difference in
                // spacing or character width between the two names counts as a mismatch.
                if (!getPatient.Name.Equals(zhuyuanPatient.PatientName))
                {
                    throw new YBException("标识号[" + zhuyuanPatient.PatientName + "]，在医保系统的名字为[" + getPatient.Name +
                                          "]，名字不相符，医保系统的名字有可能已过时，无法进行医保操作", context);
                }

                // The hospital's ID number must match the stored insurance ID number exactly. The
                // name check above runs first, so a patient who fails both sees only the name
                // error.
                if (!getPatient.IDNo.Equals(zhuyuanPatient.IDNumber))
                {
                    throw new YBException("医保系统使用身份证号[" + zhuyuanPatient.IDNumber + "]查询到病人姓名为[" +
                                          getPatient.IDNo + "]，医院和医保系统的身份证号不一致，无法进行医保操作", context);
                }
            }
            else
            {
                // Every YBValidateType value other than ZhuYuanPatientInfo is rejected here. A
                // subclass that adds validation kinds must handle them before calling the base.
                throw new ArgumentOutOfRangeException(nameof(type), type, null);
            }

            return true;
        }

        /// <summary>
        /// The groups argument is ignored, and a new empty list is returned on every call.
        /// </summary>
        public virtual List<YBInputPropertyGroup> InputParameters(List<YBInputPropertyConfGroup> groups)
        {
            return new List<YBInputPropertyGroup>();
        }

        public abstract List<YBOutputPropertyGroup> ZhuYuanDengJi(YBZhuYuanPatient patient);
        public abstract void ZhuYuanDengJiUndo(YBZhuYuanPatient patient);
        public abstract void OnSetContextData(YBDataProperty key, object data);

        /// <summary>
        /// A subclass can override this. Without an override, the value used is 100.
        /// </summary>
        public virtual int GetUploadCostDetailNumber()
        {
            return 100;
        }

        public abstract void DeleteZhuYuanCostDetail(YBZhuYuanPatient patient);
        public abstract List<YBUploadedCostDetailItem> UploadCostDetail(YBZhuYuanPatient patient, List<YBZhuYuanCostDetailItem> detailList);

        public abstract void ChuYuan(YBZhuYuanPatient patient);

        public abstract YBZhuYuanJieSuan ChuYuanJieSuan(YBZhuYuanPatient patient, bool isYuJieSuan);

        public abstract void ZhuYuanJieSuanConfirm(YBZhuYuanPatient patient, YBZhuYuanJieSuan jieSuanInfo);

        public abstract void ZhuYuanJieSuanUndo(YBZhuYuanPatient patient);

        public abstract void ChuYuanUndo(YBZhuYuanPatient patient);

        public abstract string DownloadMuLu(string type);
        public abstract List<YBXiangMuMapping> UploadMuLuMapping(List<YBXiangMuMapping> list);
        public abstract List<YBXiangMuMapping> QueryUploadMuLuMapping(List<YBXiangMuMapping> list);
        public abstract List<YBXiangMuMapping> DeleteAuditMuLuMapping(List<YBXiangMuMapping> list);
        public abstract List<YBXiangMuMapping> DeleteApplyMuLuMapping(List<YBXiangMuMapping> list);

        public abstract YBMenZhenUploadCostReturn MenZhenUploadChuFang(YBMenZhenPatient patient, List<YBMenZhenChuFang> list);

        /// <summary>
        /// Defaults to true. Plug-ins whose outpatient flow has no pre-settlement override this to
        /// return false.
        /// </summary>
        public virtual bool MenZhenIsHaveYuJieSuan()
        {
            return true;
        }

        public abstract YBMenZhenJieSuan MenZhenJieSuan(YBMenZhenPatient patient, bool isYuJieSuan,
            List<YBMenZhenChuFang> chuFangList);

        public abstract void MenZhenJieSuanUndo(YBMenZhenPatient patient);

        public abstract System.Collections.Generic.List<RenneZa.His.Models.Db.YbMzJsxx01> MenZhenJieSuanRefund(
            YBMenZhenPatient patient);

        public abstract void MenZhenJieSuanConfirm(YBMenZhenPatient patient, YBMenZhenJieSuan jieSuanInfo);

        public abstract void PrintJieSuanDan(YBMenZhenPatient patient);

        public abstract void PrintZhuYuanJieSuanDan(YBZhuYuanPatient patient);

        public virtual void PrintZhuYuanCostDetail(YBZhuYuanPatient patient)
        {
            throw new NotImplementedException("医保没有实现该功能");
        }

        /// <summary>
        /// Stays false as long as EditZhuYuanPatientInfo is not overridden, because the base
        /// version of that method throws. Override both together.
        /// </summary>
        public virtual bool CanEditZhuYuanPatientInfo()
        {
            return false;
        }

        public virtual void EditZhuYuanPatientInfo(YBZhuYuanPatient patient)
        {
            throw new NotImplementedException("医保没有实现该功能");
        }

        /// <summary>
        /// Returns the same list instance that was passed in, without copying it.
        /// isCreateOnNotExists has no effect here.
        /// </summary>
        public virtual List<YBProperty> BuildShowProperties(List<YBProperty> showProperties, bool isCreateOnNotExists = false)
        {
            return showProperties;
        }

        /// <summary>
        /// Only the five commands in the first group are enabled by default. Every command in the
        /// second group, and any command not listed, falls through to default and returns false.
        /// Moving a case label into the first group is enough to enable that command.
        /// </summary>
        public virtual bool StaticCheckCommandEnable(YBCommand command, object data)
        {
            switch (command)
            {
                case YBCommand.自费转医保:
                case YBCommand.医保转自费:
                case YBCommand.费用重传:
                case YBCommand.医保强制转自费:
                case YBCommand.删除已上传费用:
                    return true;
                case YBCommand.预结算:
                case YBCommand.打印结算单:
                case YBCommand.已上传费用查看:
                case YBCommand.出院诊断上传:
                case YBCommand.就诊信息查询:
                case YBCommand.结算信息查询:
                case YBCommand.诊断信息查询:
                case YBCommand.转院备案信息编辑:
                case YBCommand.转院备案:
                case YBCommand.转院备案撤销:
                case YBCommand.撤销出院:
                case YBCommand.就医特殊属性上传:
                case YBCommand.就医特殊属性查询:
                case YBCommand.明细审核事前分析:
                case YBCommand.护理操作生命体征测量记录:
                default:
                    return false;
            }
        }

        /// <summary>
        /// Returning null leaves it to callers to handle the case of no context panel.
        /// </summary>
        public virtual YBContextPanel BuildContextPanel(object data = null)
        {
            return null;
        }

        public virtual void UploadDiagnosis(YBZhuYuanPatient patient)
        {
            throw new NotImplementedException("医保没有实现该功能");
        }

        public virtual YBZhuYuanPatientQueryResult ZhuYuanPatientQuery(YBZhuYuanPatientQueryParams query)
        {
            throw new NotImplementedException("医保没有实现该功能");
        }

        /// <summary>
        /// The list and the type argument, including its default "10", are ignored, and the result
        /// is always an empty string.
        /// </summary>
        public virtual string ShowPropertiesString(List<object> list, string type = "10")
        {
            return "";
        }

        public virtual YBZhuYuanPatientQueryResult PatientJieSuanQuery(YBZhuYuanPatientQueryParams query)
        {
            throw new NotImplementedException("医保没有实现该功能");
        }

        public virtual void JieSuanUndo()
        {
            throw new NotImplementedException("医保没有实现该功能");
        }

        public virtual void ZhuYuanJieSuanRefund(YBZhuYuanPatient patient)
        {
            throw new NotImplementedException("医保没有实现该功能");
        }

        public virtual void UploadCaseCostDetail(YBUploadCostDetail uploadDetail)
        {
            throw new NotImplementedException("医保没有实现该功能");
        }

        /// <summary>
        /// Unlike UploadCaseCostDetail, which throws, this does nothing, so calling it on a plug-in
        /// that does not override it is harmless.
        /// </summary>
        public virtual void BuildCaseCostDetail(YBUploadCostDetail detail)
        {
        }

        /// <summary>
        /// Stays false as long as SignIn and SignOut are not overridden, because both throw in the
        /// base class.
        /// </summary>
        public virtual bool StaticCheckSignEnable()
        {
            return false;
        }

        public virtual string SignIn()
        {
            throw new NotImplementedException("医保没有实现该功能");
        }

        public virtual void SignOut(string signNo)
        {
            throw new NotImplementedException("医保没有实现该功能");
        }

        /// <summary>
        /// The message includes parameter.Option. A null parameter therefore raises
        /// NullReferenceException instead of NotImplementedException.
        /// </summary>
        public virtual void OnYiBaoCommand(YBCommandParameter parameter)
        {
            throw new NotImplementedException(parameter.Option + "没有实现");
        }

        /// <summary>
        /// Every flag check passes by default, whatever flagCheck and parameter contain.
        /// </summary>
        public virtual bool CheckFlag(YBFlagCheck flagCheck, object parameter)
        {
            return true;
        }

        public virtual void InitDuiZhang(YBDuiZhangVMBase duiZhangVmBase)
        {
            throw new NotImplementedException("医保没有实现该功能");
        }

        public virtual void Reversal(IDictionary<string, object> data)
        {
            throw new NotImplementedException("医保没有实现该功能");
        }

        public virtual Fragment BuildManagePanel(object data = null)
        {
            return null;
        }

        /// <summary>
        /// Unlike most fallbacks in this class, this one throws without a message.
        /// </summary>
        public virtual Dictionary<string, string> GetDictByCode(string code)
        {
            throw new NotImplementedException();
        }

        public virtual Dictionary<string, object> ChronicDiseaseRec(IDictionary<string, object> data)
        {
            throw new NotImplementedException();
        }

        public virtual bool ChronicDiseaseRecUndo(IDictionary<string, object> data)
        {
            throw new NotImplementedException();
        }

        public virtual List<YBChronicDisease> ChronicDiseaseRecQuery(IDictionary<string, object> data)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// The reconciliation and clearing queries return null by default, not an exception, so
        /// callers must check for null.
        /// </summary>
        public virtual YBDuiZhangResult YBDuiZhangQuery(YBDuiZhangParam param)
        {
            return null;
        }

        public virtual List<object> YBDuiZhangDetailQuery(YBDuiZhangParam param, List<object> hisCostDetail)
        {
            return null;
        }

        public virtual YBQingSuanResult YBQingSuan(YBQingSuanParam param)
        {
            return null;
        }

        /// <summary>
        /// Returning false reports that the clearing was not undone. It does not throw.
        /// </summary>
        public virtual bool YBQingSuanUndo(YBQingSuanResult param)
        {
            return false;
        }

        /// <summary>
        /// Printing follows the throwing pattern, unlike YBQingSuan and YBQingSuanUndo just above,
        /// which return default values.
        /// </summary>
        public virtual void YBQingSuanPrint(YBQingSuanResult param)
        {
            throw new NotImplementedException("医保没有实现该功能");
        }

        /// <summary>
        /// 本地结算：the clearing's local settlement report, for plug-ins that print one.
        /// </summary>
        public virtual void BLQingSuan(YBQingSuanResult param)
        {
            throw new NotImplementedException("医保没有实现该功能");
        }

        /// <summary>
        /// The off-site reconciliation members throw without a message.
        /// </summary>
        public virtual List<object> GetYiDiDuiZhangData(IDictionary<string, object> data)
        {
            throw new NotImplementedException();
        }

        public virtual void YiDiReversal(object param)
        {
            throw new NotImplementedException();
        }

        public virtual List<object> GetQingSuanRec(IDictionary<string, object> data)
        {
            throw new NotImplementedException();
        }

        #region His中心自身

        /// <summary>
        /// Every member in this region throws a message-less NotImplementedException by default,
        /// except InitBuss, which does nothing.
        /// </summary>
        public virtual object UploadZyCase(IDictionary<string, object> caseInfo)
        {
            throw new NotImplementedException();
        }

        public virtual void UpdateCaseCostDetailStatus(YBUploadCostDetailStatus statusInfo)
        {
            throw new NotImplementedException();
        }

        public virtual YBUploadCostDetailQueryResult QueryUpdateCaseCostDetail(YBUploadCostDetail costDetail)
        {
            throw new NotImplementedException();
        }

        public virtual YBMpJieSuan MobilePay(YBMobilePayment payInfo)
        {
            throw new NotImplementedException();
        }

        public virtual void MobilePayRefund(YBMpRefundInfo refundInfo)
        {
            throw new NotImplementedException();
        }

        public virtual object UploadYbCaseDetail(IDictionary<string, object> caseDetail)
        {
            throw new NotImplementedException();
        }

        public virtual object UploadMzYbCaseDetail(IDictionary<string, object> caseDetail, string insuplc_admdvs)
        {
            throw new NotImplementedException();
        }

        public virtual YBMobileQRPatient MobileScanQR()
        {
            throw new NotImplementedException();
        }

        public virtual List<YbDiseaseType> DiseaseTypeDownload(IDictionary<string, object> data)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Empty by default, so it can be called for any area type and patient without effect.
        /// </summary>
        public virtual void InitBuss(int areaType, object patient)
        {
        }

        public virtual YBUniversalQueryResult GetMonthlyReport(IDictionary<string, object> dictParm)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Outpatient registration has no default, unlike ZhuYuanDengJi, which is abstract. Only
        /// plug-ins that override it support it.
        /// </summary>
        public virtual YBMenZhenJieSuan MenZhenDengJi(YBMenZhenPatient patient)
        {
            throw new NotImplementedException();
        }

        public virtual List<YbHistoryMedication> HistoryMedicationQuery(IDictionary<string, object> dictParm)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
