/*
 * Saves a pricing entry at the outpatient charging desk and opens the settlement screen. It checks
 * the operator and each required field in turn and stops at the first gap with a warning, then
 * saves a registration record. The saved record's register id and outpatient number feed a
 * key/value dictionary, an MzSettlement header and the cost rows, which go to ToSettlementView
 * together with a prescription. The prescription is filled in only for insured patient types.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using RenneZa.Api.V2.His.Api;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.His.Common;
using RenneZa.His.MenZhen.Models;
using RenneZa.His.Models.Db;
using RenneZa.His.YiBao.Util;
using RenneZa.ThirdParty.Interface.ElectronicInvoice;
using System.Dynamic;
using System.Windows.Forms;
using RenneZa.His.Models.Model;
using RenneZa.His.YiBao.Api;
using Newtonsoft.Json;

namespace RenneZa.His.MenZhen.Fragments
{
    using His = RenneZa.His.Common.His;

    /// <summary>
    /// 划价收费数据加载模型
    /// </summary>
    public partial class BelvoVanShouFeiViewModelNew : ListViewModel<ExpandoObject>
    {
        /// <summary>
        /// 保存 --划价
        /// </summary>
        public async Task BelvoVanBaoCun()
        {
            //判断用户是否管理员
            if (RenneZa.His.Common.His.IsHospitalAdmin)
            {
                // Hospital admin accounts are refused before any field check, so nothing is saved
                // under that account.
                WdWinUtils.Alert("请不要使用医院管理员账号操作划价，这会导致收费查询不到对应数据；如果实在缺人，请先使用其他账号登录，然后将管理员账号设置为科室和角色！", "提示");
                return;
            }

            // Each check below stops the save at the first missing value, and most of them also
            // set a focus flag so the view can jump to the empty field.
            if (string.IsNullOrEmpty(BingRenName))
            {
                this.NameFocus = true;
                this.Messager.Warning("请输入姓名");
                return;
            }

            if (string.IsNullOrEmpty(ShenFenZhengCode))
            {
                this.Messager.Warning("请输入身份证号");
                return;
            }

            // Insured patient types need more: a fresh lookup when the medical card number is
            // being edited, and a sex value.
            if (YBCommUtil.IsYbPatient(BingRenTypeItem.Value))
            {
                if (string.IsNullOrEmpty(BingRenName))
                {
                    this.NameFocus = true;
                    this.Messager.Warning("请输入姓名");
                    return;
                }
                if (this.IsEditYLZH)
                {
                    // The lookup's result decides whether saving may go on; a false result ends
                    // the save with no further message here.
                    if (!await CommonChaXunBtnCommand(null))
                    {
                        return;
                    }
                }

                // The try also covers a null XingBieItem: reading its Value then throws, and that
                // is treated the same as an empty sex.
                try
                {
                    if (string.IsNullOrEmpty(XingBieItem.Value))
                    {
                        this.SexFocus = true;
                        this.Messager.Warning("请输入性别！");
                        return;
                    }
                }
                catch (Exception)
                {
                    this.SexFocus = true;
                    this.Messager.Warning("请输入性别！");
                    return;
                }
            }

            if (string.IsNullOrEmpty(this.KaiDanDoctorValue))
            {
                this.OpenDoctFocus = true;
                this.Messager.Warning("请选择开单医生");
                return;
            }

            if (string.IsNullOrEmpty(ZhenDuanCode))
            {
                this.ZhenDuanFocus = true;
                this.Messager.Warning("请先输入诊断编码");
                return;
            }

            if (string.IsNullOrEmpty(this.YaoFangValue))
            {
                this.YaoFangFocus = true;
                this.Messager.Warning("请选择药房");
                return;
            }

            // A null row list and an empty one both count as zero rows here.
            if ((YaoPinDgDatas?.Count ?? 0) == 0)
            {
                this.Messager.Warning("请添加要划价的药品");
                return;
            }

            // The invoice service is created before anything is written, so if it throws, the
            // operator sees its message and no registration is saved.
            if (string.Equals(HisUtils.GetElectronicInvoiceParam(), Constant.TRUE))
            {
                try
                {
                    InvoiceService.New();
                }
                catch (Exception e)
                {
                    WdWinUtils.Alert(e.Message, "提示");
                    return;
                }

            }

            // The registration must be saved first, because the dictionary and the settlement
            // header both take RegisterId and MzHm from the saved result, not from the local
            // object.
            MzRegisterInfo registerInfo = GetMzRegisterInfo(NumberUtil.ToInt(this.BingRenTypeItem.Value));
            var mzRegisterInfo = await MzRegisterInfoApi.Save(registerInfo);

            this.LastMzRegisterInfo = null;

            // Runs after the registration save and before any amount is copied into the dictionary
            // or the settlement header.
            this.CalcTotalMoeny();

            //其他参数
            NumberUtil.ToInt(HisModule.HisParam(ModuleId, HisSysParam.SYS_PA_100079, "", false), 0);
            // The amounts are formatted as text with two decimals, so 12.5 becomes "12.50";
            // StartTime is taken when the dictionary is built.
            var dictionary = new Dictionary<string, object>
            {
                { "PatientName", this.BingRenName },
                { "Telephone", this.Lxdh },
                { "CardNo", this.ShenFenZhengCode },
                { "PatientSex", this.XingBieItem?.Value },
                { "PatientAge", this.BingRenAge },
                { "Birthday", this.PatientBirthday},
                { "DiseaseName", this.TextZhenDuan },
                { "DiseaseCode", this.ZhenDuanCode },
                { "Address", "" },
                { "RegisterId", mzRegisterInfo.RegisterId },
                { "MzHm", mzRegisterInfo.MzHm },
                { "SfAmount", this.ChuFangJinE.ToString("f2")},
                { "YsAmount", this.ChuFangJinE.ToString("f2")},
                { "DeptCode", this.BingRenTypeItem.Value },
                { "DeptName", this.BingRenTypeItem.Value },
                { "ZhongLei", this.MenZhenValue },
                { "CostSignFlag", 0 },
                { "HospitalCode", RenneZa.His.Common.His.his.HospitalCode },
                { "FeeSign", 1 },
                { "Operator", RenneZa.His.Common.His.his.HospitalCode + RenneZa.His.Common.His.his.UserAccount },
                { "OperatorName", RenneZa.His.Common.His.his.UserName },
                { "BackSign", 0 },
                { "Remark", "" },
                { "Reserved", "" },
                { "Reserved2", "" },
                { "Reserved3", "" },
                { "Reserved4", "" },
                { "OpDeptId", this.KaiDanDoctorValue},
                { "OpDeptName", this.KaiDanDoctorText },
                { "ExecDeptId", this.KaiDanKeShiCode},
                { "ExecDeptName", this.KaiDanKeShiName },
                { "OpDoctorId", this.JieDanDoctorValue },
                { "OpDoctorName", this.JieDanDoctorText },
                { "Providername", this.JieDanKeShiValue },
                { "Providertext", this.JieDanKeShiText },
                { "StartTime", DateTime.Now },
                { "PharmacyId", this.YaoFangValue },
                { "GhRoomId", this.MenZhenValue },
                { "ClinicType", this.JiuZhenState},
                { "BackSource", "1" },
                { "ChronicDiseCode", this.ChronicDiseaseCode},
                { "ChronicDiseName", this.ChronicDiseaseName },
                // The insured screen (YiBaoJieSuanViewModel) reads the patient, diagnosis and total under its own names, as the
                // charging desk hands them over; the page has no medical type, syndrome or severity for its diagnosis row: empty.
                { "name", this.BingRenName },
                { "sex", this.XingBieItem?.Value },
                { "mzhm", mzRegisterInfo.MzHm },
                { BillFeeModule.MENZHENNO_FIELD, mzRegisterInfo.MzHm },
                { "insuranceTypeNo", this.BingRenTypeItem.Value },
                { "zongFeiYong", this.ChuFangJinE },
                { MzSetttlementProper._LIN_DIAG_CODE, this.ZhenDuanCode },
                { MzSetttlementProper._LIN_DIAG_NAME, this.TextZhenDuan },
                { "medType", "" },
                { "diseaseZzCode", "" },
                { "diseaseZzName", "" },
                { "sicknessQx", "" },
            };
            // Insurance details go along only when a looked-up insured record exists, the patient
            // type counts as insured, and that record's ID number matches the one typed on the
            // page. A record left over from another patient is therefore not attached.
            if (this.ybPatientInfo != null && YBCommUtil.IsYbPatient(int.Parse(dictionary["DeptCode"].ToString()))
                                    && string.Equals(ybPatientInfo.IDNo, ShenFenZhengCode))
            {
                // The insured record is passed as a JSON string through Newtonsoft, not as an
                // object.
                dictionary["YbInfo"] = JsonConvert.SerializeObject(this.ybPatientInfo);
            }
            // These fixed status and print values are added after the initializer, so they would
            // overwrite any entry of the same key set above.
            dictionary["PrescriptSource"] = 0;
            dictionary["IdentityCode"] = "1";
            dictionary["ChargeType"] = "";
            dictionary["IvdType"] = "1";
            dictionary["DisposStatus"] = "1";
            dictionary["TransPrint"] = "1";
            dictionary["TransPrint2"] = "1";
            dictionary["ScheduleId"] = "";
            dictionary["ChargeOperator"] = "";
            dictionary["TransPrint3"] = "1";
            dictionary["BgCount"] = 1;
            dictionary["RefundStatus"] = 0;
            dictionary["DataCenterStatus"] = 0;
            // TotalBgCount is the number of drug rows being priced; for example, three rows give
            // 3.
            dictionary["TotalBgCount"] = YaoPinDgDatas.Count;

            // The header repeats the dictionary's patient and amount data in typed form. Text
            // values are converted with NumberUtil, and the doctor and pharmacy values fall back
            // to 0. The birthday text is parsed with the short date format.
            var document = new MzSettlement
            {
                PatientName = this.BingRenName,
                PyCode = PyWbCode.getPyCode(this.BingRenName, 10),
                PatientSex = this.XingBieItem?.Value,
                PatientAge = this.BingRenAge,
                PrescriptDept = this.KaiDanKeShiCode,
                PrescribeDoctor = NumberUtil.ToLong(this.KaiDanDoctorValue, 0),
                PrescriptDate = DateTime.Now,
                TotalMoney = this.ChuFangJinE,
                ExecMoney = this.ChuFangJinE,
                IsSettlement = 0,
                PrescriptStatus = 1,
                Operator = RenneZa.His.Common.His.his.HospitalCode + RenneZa.His.Common.His.his.UserAccount,
                RefundSign = 0,
                YbCard = "",
                MedicalTypeCode = NumberUtil.ToInt(this.BingRenTypeItem.Value),
                UploadSign = "1",
                DiseaseCode = this.ZhenDuanCode,
                DiseaseName = this.TextZhenDuan,
                PersonCode = "",
                YbRegisterCode = "",
                PharmacyId = NumberUtil.ToLong(this.YaoFangValue, 0),
                HospitalCode = RenneZa.His.Common.His.his.HospitalCode,
                RegisterId = mzRegisterInfo.RegisterId,
                RegisterType = "",
                Address = "",
                CardNo = this.ShenFenZhengCode,
                Telephone = "",
                PrescriptSource = 0,
                RegStatus = NumberUtil.ToLong(this.JiuZhenState, 0),
                OtherDiseaseCode = "",
                OtherDiseaseName = "",
                Birthday = DateTimeUtil.GetDateTime(this.PatientBirthday, DateTimeUtil.DateFormatShort),
                MzType = this.MenZhenValue,
                ChronicDiseCode = this.ChronicDiseaseCode,
                ChronicDiseName = this.ChronicDiseaseName,
            };

            // The one cost list built here is placed under two dictionary keys below.
            var list = GetSettCostList();

            // A prescription object is passed on for every patient, but its fields are set only
            // for insured patient types.
            var prescription = new MzPrescription();
            if (YBCommUtil.IsYbPatient(int.Parse(this.BingRenTypeItem.Value)))
            {
                try
                {
                    // The prescription code is a new Snowflake id converted to a string, so each
                    // save gets a fresh code.
                    String prescriptionCode = SnowflakeTool.NextId().ToString();
                    prescription.Code = prescriptionCode;
                    prescription.RecDate = null;
                    prescription.SendDeptId = KaiDanKeShiCode;
                    prescription.SendDeptName = KaiDanKeShiName;
                    prescription.SendDoctorId = KaiDanDoctorValue;
                    prescription.SendDoctorName = KaiDanDoctorText;
                    prescription.ReceiveDeptId = JieDanKeShiValue;
                    prescription.ReceiveDoctorId = JieDanDoctorValue;
                    prescription.ReceiveDoctorName = JieDanDoctorText;
                    prescription.TotalFee = ChuFangJinE;
                    list.ForEach(t =>
                    {

                    });

                }
                catch (Exception)
                {

                }
            }
            // The same settlement object and the same cost list are stored under two keys each, so
            // readers that use either name see the same instances.
            dictionary["Settlement_List"] = document;
            dictionary["settMent"] = document;
            dictionary["Cost_List"] = list;
            dictionary[BillFeeModule.CHUFANGSETT_FIELD] = list;
            // The payment type key takes the header's RegisterType as it was set in the
            // initializer above.
            dictionary[KeyConst.KEY_YB_PAYTYPE] = document.RegisterType;
            dictionary["Prescription_List"] = null;

            // The dictionary and the prescription are handed over together; this is the last step
            // of the save.
            ToSettlementView(dictionary, prescription);

        }
    }
}
