/*
 * Builds the objects for an outpatient registration from the view model's bound fields and session
 * values in Common.His.his, and runs an optional medical-insurance pre-settlement. GetMzSettlement
 * and GetMzRegisterInfo each copy the current selections into a new object, so SelectedDept,
 * SelectedDjlx and the other selections read without a null check must be set before either is
 * called. YiBaoYuJieSuan needs ybService and ybPatient to be set first. It stores the
 * insured-patient record it builds in the shared field menZhenPatient, asks the service for a
 * pre-settlement and lets the user decide whether to continue.
 */
using System;
using System.Collections.Generic;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.His.Common;
using RenneZa.His.Models.Db;
using RenneZa.His.YiBao.Exceptions;
using RenneZa.His.YiBao.Model;

namespace RenneZa.His.MenZhen.Fragments
{
    public partial class MenZhenGuaHaoViewModel : ListViewModel<object>
    {
        /// <summary>
        /// 获得门诊结算对象
        /// </summary>
        /// <param name="brlx">病人类型</param>
        /// <returns></returns>
        private MzSettlement GetMzSettlement(int brlx)
        {
            // The registration fee ghSumFare fills the total, actually paid and executed amounts,
            // while the on-account and every insurance pay part start at zero. With no doctor
            // selected, the logged-in user's DoctorId is used. Operator is the hospital code and
            // the user account joined as text, and PayType falls back to 0 when PayCode does not
            // convert.
            return new MzSettlement
            {
                PatientName = Brxm,
                PatientSex = SelectedSex.Id,
                PatientAge = Age,
                PrescriptDept = SelectedDept.DepartmentId.ToString(),
                PrescribeDoctor = SelectedDoctor == null ? Common.His.his.DoctorId : SelectedDoctor.Id,
                TotalMoney = ghSumFare,
                IsSettlement = 1,
                PrescriptStatus = 1,
                Operator = Common.His.his.HospitalCode + Common.His.his.UserAccount,
                YbCard = Ylzh,
                MedicalTypeCode = brlx,
                PersonCode = ybPatient?.Id,
                YbCenterNo = ybPatient?.CenterCode,
                DiseaseCode = ICDCode,
                DiseaseName = ICDName,
                ShiShouMoney = ghSumFare,
                ExecMoney = ghSumFare,
                GuaZhangMoney = 0,
                YbAccountPay = 0,
                YbBasicOverall = 0,
                YbGongWuYuanFitZhu = 0,
                YbLargeOverall = 0,
                HospitalCode = Common.His.his.HospitalCode,
                Address = Jtdz,
                PyCode = PyWbCode.getPyCode(Brxm).ToLower(),
                PayType = NumberUtil.ToInt(SelectedPayType.PayCode, 0),
                CardNo = Zjhm,
                Telephone = Lxdh,
                Birthday = DateTimeUtil.DateTimeConvertFormat(DateTimeUtil.DateFormatStart, Csrq),
                InvoiceNo = Fphm,
                RegisterType = SelectedDjlx.Id
            };
        }

        /// <summary>
        /// 获取门诊挂号信息对象
        /// </summary>
        /// <param name="brlx">病人类型</param>
        /// <param name="currYbPatientInfo">医保病人表</param>
        /// <returns></returns>
        private MzRegisterInfo GetMzRegisterInfo(int brlx, YBPatient currYbPatientInfo)
        {
            // PersonCode is taken from the currYbPatientInfo argument, not from the ybPatient
            // field that GetMzSettlement uses, and is null when no insured patient is passed.
            MzRegisterInfo regModel = new MzRegisterInfo
            {
                Name = Brxm,
                PyCode = PyWbCode.getPyCode(Brxm).ToLower(),
                WbCode = PyWbCode.getWbCode(Brxm).ToLower(),
                PersonCode = currYbPatientInfo?.Id,//医保号码
                Sex = SelectedSex?.Id,
                Age = Age,
                AgeUnit = SelectedNldw.Id,
                BirthDate = DateTimeUtil.DateTimeConvertFormat(DateTimeUtil.DateFormatStart, Csrq),
                Address = Jtdz,
                MedicalTypeCode = brlx,//医保病人类型
                YbCard = Ylzh,
                HospitalCode = Common.His.his.HospitalCode,
                IdentifyType = NumberUtil.ToInt(SelectedZjlx.Id, 0),
                IdentifyCode = Zjhm,
                OperatorId = Common.His.his.UserId,
                OperatorName = Common.His.his.UserName,
                IcdCode = ICDCode,
                IcdName = ICDName,
                NationCode = SelNation
            };

            // Without a selected doctor, DoctorId and DoctorName stay unset; unlike the
            // settlement, no fallback to the current user is applied here.
            if (SelectedDoctor != null)
            {
                regModel.DoctorId = SelectedDoctor.Id;
                regModel.DoctorName = SelectedDoctor.Name;
            }
            // The department id is converted to long here, while GetMzSettlement passes it on as a
            // string.
            regModel.DeptId = NumberUtil.ToLong(SelectedDept.DepartmentId);
            regModel.DeptName = SelectedDept.DepartmentName;
            regModel.RegKind = SelectedDjlx.Id;
            // Registration type and visit status fall back to 0 when their ids do not convert to
            // int.
            regModel.RegType = NumberUtil.ToInt(SelectedGhlx.Id, 0);
            regModel.RegStatus = NumberUtil.ToInt(SelectedJzzt.Id, 0);
            regModel.CardId = "";//卡片编号
            regModel.LinkMan = Lxr;//联系人
            regModel.Phone = Lxdh;//电话
            regModel.IsRevisit = IsRvisit;
            regModel.RegSource = 1;//病人来源：1-院内
            regModel.PatientProfession = SelZhiYeValue;
            regModel.CountryCode = SelCountry;
            regModel.JiGuan = NativePlace;
            regModel.IsMarry = SelMarrry;
            regModel.WorkUnit = SelWorkUnit;

            return regModel;
        }

        /// <summary>
        /// 医保预结算
        /// </summary>
        /// <param name="regModel">门诊挂号信息对象</param>
        /// <returns></returns>
        private bool YiBaoYuJieSuan(MzRegisterInfo regModel)
        {
            try
            {
                // Both the service and the insured patient are checked before any insurance object
                // is built. This exception is caught by the general handler below and rethrown to
                // the caller.
                if (ybService == null || ybPatient == null)
                    throw new Exception("医保服务类为空");

                //医保结算必要信息
                menZhenPatient = GetYBMenZhenPatient(regModel, ybPatient);
                //医保处方
                YBMenZhenChuFang mzChuFang = GetGuaHaoFare(regModel);

                // When the service offers no pre-settlement, the method returns true and
                // registration goes on without a prompt.
                if (ybService.MenZhenIsHaveYuJieSuan())
                {
                    YBMenZhenJieSuan result = ybService.MenZhenJieSuan(menZhenPatient, new List<YBMenZhenChuFang>() { mzChuFang },
                        true, true);

                    System.Text.StringBuilder sb = new System.Text.StringBuilder();
                    sb.Append($"医保预结算 \n 费用总额: {result.Cost}").AppendLine();
                    sb.Append($"医保支付: {result.YBTotalPay}").AppendLine();
                    sb.Append($"个人支付: {result.GeRenCash}").AppendLine().AppendLine();
                    sb.Append($"是否继续挂号?");

                    // The user's answer is the result, so cancelling the dialog returns false and
                    // the caller can stop the registration.
                    return WdWinUtils.WinConfirm(sb.ToString(), "提示");
                }

                return true;
            }
            catch (YBException yex)
            {
                // Neither handler recovers from an error; both pass the caught exception on, so
                // any failure reaches the caller as an exception instead of a false result.
                throw yex;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }
}
