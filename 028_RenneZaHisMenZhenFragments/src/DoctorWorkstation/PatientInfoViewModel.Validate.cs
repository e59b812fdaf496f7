/*
 * Assembles the outpatient visit record from the form's bound properties, checks the entered vital
 * signs and diagnosis list before saving, and exposes the window's button commands. GetJzRec fills
 * fields differently depending on whether OptType is ADD or an existing patient is being edited.
 * Validate runs the vital-sign range checks in a fixed order and then CheckICDList, stopping at
 * the first failure after showing an error message. GetQtDiag joins every diagnosis after the
 * first into dash-separated code and name strings.
 */
using System;
using System.Linq;
using System.Windows.Input;
using RenneZa.Common.Command;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.His.Models.Db;

namespace RenneZa.His.MenZhen.Fragments.DoctorWorkstation
{
    public partial class PatientInfoViewModel : ListViewModel<object>
    {
        #region 数据组装判断

        #region 获取患者就诊信息
        /// <summary>
        /// 获取
        /// </summary>
        /// <returns></returns>
        MzJzRec GetJzRec()
        {
            // Every field is read from the view model's current bound state, so callers should
            // build the record only after the form values are final.
            MzJzRec jz = new MzJzRec();

            // FlowNo is copied only when editing and the existing value is non-null; otherwise it
            // keeps the MzJzRec default.
            if (this.OptType != PatientInfoWindow.ADD && this.patientInfo.FlowNo != null)
            {
                jz.FlowNo = this.patientInfo.FlowNo;
            }
            // In ADD mode RegisterId and MzNo become empty strings; when editing they are the
            // stored patientInfo values converted to text.
            jz.RegisterId = this.OptType != PatientInfoWindow.ADD ? this.patientInfo.RegisterId.ToString() : "";
            jz.MzNo = this.OptType != PatientInfoWindow.ADD ? this.patientInfo.MzNo.ToString() : "";
            jz.YbCard = (this.ybPatientInfo != null) ? this.ybPatientInfo.CardCode : "";
            // ybPatientInfo takes precedence: when it is set, both the card code and its Id are
            // used; otherwise YbCard is empty and the personCode field supplies PersonCode.
            jz.PersonCode = (this.ybPatientInfo != null) ? this.ybPatientInfo.Id : personCode;
            // SickName must be non-null here because Trim is called on it; the pinyin and wubi
            // codes below are computed from the untrimmed name with 10 as the length argument.
            jz.SickName = SickName.Trim();
            jz.PyCode = PyWbCode.getPyCode(SickName, 10);
            jz.WbCode = PyWbCode.getWbCode(SickName, 10);
            jz.Sex = SelSexValue;
            // 0 is passed as the fallback when SickAge does not convert.
            jz.Age = NumberUtil.ToInt(SickAge, 0);
            // A blank age unit falls back to "岁".
            jz.AgeType = (string.IsNullOrWhiteSpace(SelNldwValue) ? "岁" : SelNldwValue);
            jz.MedicalTypeCode = SelBrlxValue;
            jz.IdentifyType = SelZjlxValue;
            jz.IdentifyCode = Zjhm;
            jz.Address = Jtdz;
            jz.LinkRelationshipCode = ParticipantCode;
            jz.LinkMan = Lxr;
            jz.WorkUnit = SelWorkUnit;
            jz.TelPhone = Lxdh;
            jz.JzFlag = IsJiZhen ? 1 : 0;
            jz.IsRevisit = IsFuZhen;
            jz.DeptId = NumberUtil.ToLong(_deptCode, 0);
            jz.VisCode = _zhenShiCode;
            jz.HospitalCode = RenneZa.His.Common.His.his.HospitalCode;
            jz.FzNo = 0;
            // Only a newly added visit records the current doctor as FzOperatorId, while
            // JzDoctorId is set to the current doctor in both modes.
            if (this.OptType == PatientInfoWindow.ADD)
            {
                jz.FzOperatorId = Common.His.his.DoctorId;
            }
            jz.JzDoctorId = Common.His.his.DoctorId;
            jz.Status = 2;
            jz.FbDate =FaBingRiQi;
            jz.PatientProfession = SelZhiYeValue;
            // PatientSource is "1" for ADD and "0" for an edit.
            jz.PatientSource = OptType == PatientInfoWindow.ADD ? "1" : "0";
            jz.Birthday = Csrq;
            jz.CountryCode = CountryCode;
            jz.JiGuan = NativePlace;
            jz.NationCode = EthnicGroupCode;
            jz.IsMarry = SelHunYinValue;
            // The "—" entry counts as no chronic disease, clearing both code and name; the name
            // line also tests the code, so the two stay consistent.
            jz.ChronicDiseCode = ChronicDiseaseCode == "—" ? "" : ChronicDiseaseCode;
            jz.ChronicDiseName = ChronicDiseaseCode == "—" ? "" : ChronicDiseaseName;
            return jz;
        }
        #endregion

        #endregion

        #region 数据判断和组装
        /// <summary>
        /// 验证数据合法性
        /// </summary>
        /// <returns></returns>
        public override bool Validate()
        {

            #region 判断录入体征是否合法
            // Each sign is optional: blank input is skipped, otherwise it must pass StrIsDecimal
            // and fall within an inclusive range. For TiWen, "37.5" passes, "30" and "48" pass,
            // while "29.9" or "48.1" shows the error and returns false without checking later
            // fields.
            if (!string.IsNullOrWhiteSpace(TiWen))//体温
            {
                if (!NumberUtil.StrIsDecimal(this.TiWen) || float.Parse(TiWen) < 30 || float.Parse(TiWen) > 48)
                {
                    this.ShowErrorMsg("体温数据格式不正确", IconType.Error);
                    return false;
                }
            }

            if (!string.IsNullOrWhiteSpace(MaiBo))//脉搏
            {
                if (!NumberUtil.StrIsDecimal(this.MaiBo) || float.Parse(MaiBo) < 35 || float.Parse(MaiBo) > 200)
                {
                    this.ShowErrorMsg("脉搏数据格式不正确", IconType.Error);
                    return false;
                }
            }

            if (!string.IsNullOrWhiteSpace(HuXi))//呼吸
            {
                if (!NumberUtil.StrIsDecimal(this.HuXi) || float.Parse(HuXi) < 8 || float.Parse(HuXi) > 60)
                {
                    this.ShowErrorMsg("呼吸数据格式不正确", IconType.Error);
                    return false;
                }
            }

            if (!string.IsNullOrWhiteSpace(XueYang))//血氧饱和度
            {
                if (!NumberUtil.StrIsDecimal(this.XueYang) || float.Parse(XueYang) < 50 || float.Parse(XueYang) > 100)
                {
                    this.ShowErrorMsg("血氧饱和度数据格式不正确", IconType.Error);
                    return false;
                }
            }

            if (!string.IsNullOrWhiteSpace(XueTang))//血糖
            {
                if (!NumberUtil.StrIsDecimal(this.XueTang) || float.Parse(XueTang) < 1 || float.Parse(XueTang) > 40)
                {
                    this.ShowErrorMsg("血糖数据格式不正确", IconType.Error);
                    return false;
                }
            }

            if (!string.IsNullOrWhiteSpace(CanHouXueTang))//餐后血糖
            {
                if (!NumberUtil.StrIsDecimal(this.CanHouXueTang) || float.Parse(CanHouXueTang) < 1 || float.Parse(CanHouXueTang) > 40)
                {
                    this.ShowErrorMsg("餐后血糖数据格式不正确", IconType.Error);
                    return false;
                }
            }

            // The low and high pressure fields use the same 10 to 300 range and the same message,
            // so the message does not say which one failed.
            if (!string.IsNullOrWhiteSpace(XueYaDi))//血压
            {
                if (!NumberUtil.StrIsDecimal(this.XueYaDi) || float.Parse(XueYaDi) < 10 || float.Parse(XueYaDi) > 300)
                {
                    this.ShowErrorMsg("血压数据格式不正确", IconType.Error);
                    return false;
                }
            }

            if (!string.IsNullOrWhiteSpace(XueYaGao))//血压
            {
                if (!NumberUtil.StrIsDecimal(this.XueYaGao) || float.Parse(XueYaGao) < 10 || float.Parse(XueYaGao) > 300)
                {
                    this.ShowErrorMsg("血压数据格式不正确", IconType.Error);
                    return false;
                }
            }

            if (!string.IsNullOrWhiteSpace(PingJunYa))//平均压
            {
                if (!NumberUtil.StrIsDecimal(this.PingJunYa) || float.Parse(PingJunYa) < 10 || float.Parse(PingJunYa) > 200)
                {
                    this.ShowErrorMsg("平均压数据格式不正确", IconType.Error);
                    return false;
                }
            }

            if (!string.IsNullOrWhiteSpace(TiZhong))//体重
            {
                if (!NumberUtil.StrIsDecimal(this.TiZhong) || float.Parse(TiZhong) < 1 || float.Parse(TiZhong) > 400)
                {
                    this.ShowErrorMsg("体重数据格式不正确", IconType.Error);
                    return false;
                }
            }

            #endregion

            #region
            // The diagnosis rules run only after every filled vital sign has passed.
            if (!CheckICDList()) return false;
            #endregion

            return true;
        }

        /// <summary>
        /// 验证诊断Icd是否符合规则
        /// </summary>
        /// <returns></returns>
        internal bool CheckICDList()
        {
            // Any exception raised while reading the list, for example when ICDList is null, is
            // shown with its message and treated as a failed check.
            try
            {
                // FindLastIndex returns -1 when nothing matches, so each of the four values only
                // signals whether a matching row exists.
                int zdFineLost = ICDList.ToList().FindLastIndex(r => r.MainzdFlag == "1");//判断主诊断是否为空
                int qtZdFineLost = ICDList.ToList().FindLastIndex(r => r.MainzdFlag != "1");//判断是否录入其他诊断

                int zhengjuF = ICDList.ToList().FindLastIndex(r => r.DiagBasiBasId == "0");//判断是否录入证据
                int qtzhengjuF = ICDList.ToList().FindLastIndex(r => r.DiagBasiBasId != "0");//判断是否录入其他证据
                // The rules are tried in order. Other diagnoses without a row flagged MainzdFlag
                // "1" fail first; then rows with DiagBasiBasId other than "0" but none equal to
                // "0". An empty list matches neither, yet reaches the third rule, since zdFineLost
                // and zhengjuF are both -1, so it fails with "请录入主诊断及证据".
                if (qtZdFineLost > -1 && zdFineLost < 0)
                {
                    this.ShowErrorMsg("四诊信息录入有误,请仔细检查.(请先录入主诊断)", IconType.Error); return false;
                }
                else if (qtzhengjuF > -1 && zhengjuF < 0)
                {
                    this.ShowErrorMsg("四诊信息录入有误,请仔细检查.(请为录入的诊断选择相应证据)", IconType.Error); return false;
                }
                else if (zdFineLost < 0 && zhengjuF < 0)
                {
                    this.ShowErrorMsg("请录入主诊断及证据", IconType.Error); return false;
                }
            }
            catch (Exception ex)
            {
                this.ShowErrorMsg("四诊信息参数有误,请检查.\n>>" + ex.Message, IconType.Error);
                return false;
            }
            return true;

        }
        /// <summary>
        /// 获取诊断编码、名称，取除主诊断外的全部编码
        /// </summary>
        private void GetQtDiag(out string qtDiagCode, out string qtDiagName)
        {
            // Both outputs start empty and stay empty when the list has zero or one entry.
            qtDiagCode = "";
            qtDiagName = "";
            //去除主诊断，就诊记录表添加其他诊断编码名称字段（七次改版所需）
            if (this.ICDList.Count > 1)
            {
                // Index 0 is skipped whatever its MainzdFlag, so the main diagnosis must be at the
                // front of the list for this to exclude it.
                for (int i = 1; i < this.ICDList.Count; i++)
                {
                    // A "-" goes before each item once either accumulator holds text. For entries
                    // [main, B, C] this gives code "B-C" and the matching names "nameB-nameC".
                    if (!string.IsNullOrWhiteSpace(qtDiagCode) || !string.IsNullOrWhiteSpace(qtDiagName))
                    {
                        qtDiagCode += "-";
                        qtDiagName += "-";
                    }
                    qtDiagName += this.ICDList[i].IcdName;
                    qtDiagCode += this.ICDList[i].Icd;
                }
            }
        }
        #endregion

        internal void OnCommandClose(object obj)
        {
            // Closes the hosting window directly, with no validation or save.
            this.Window.Close();
        }

        #region 提取数据按钮事件
        public ICommand CommandExtract
        {
            get
            {
                // Every read of the property builds a new ActionCommand bound to ReadYbCard.
                ICommand commandExtract = new ActionCommand(ReadYbCard);
                return commandExtract;
            }
        }
        #endregion
        #region 读卡
        public ICommand CommandReadIdCardInfo
        {
            get
            {
                return new ActionCommand(ReadICCard);
            }
        }
        #endregion

        #region 健康体检按钮事件
        public ICommand CommandHealthInfo
        {
            get
            {
                // Passes 500 as the second ActionCommand argument, the same value the blood
                // pressure command uses.
                return new ActionCommand(OnBtnUploadPatientInfoClicked, 500);
            }
        }
        #endregion

        #region 血压按钮事件
        public ICommand CommandBloodPressure
        {
            get
            {
                return new ActionCommand(OnBtnBloodPressureClicked, 500);
            }
        }
        #endregion

    }
}
