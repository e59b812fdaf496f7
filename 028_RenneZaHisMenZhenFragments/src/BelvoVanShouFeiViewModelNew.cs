/*
 * A list view model over ExpandoObject rows for an outpatient charging screen. The constructor
 * binds each command to its handler. Every property reads and writes the base class's value store
 * under its own name. Some setters do more than store a value. Choosing a patient type recomputes
 * IsEditYLZH and then calls AfterYbTypeChanged. A valid identity number fills in the birthday, age
 * and sex. Any change to sex or age reruns FilterOpenDatas.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using RenneZa.Admin;
using RenneZa.Common.Command;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.His.Models;
using RenneZa.His.YiBao;
using RenneZa.His.YiBao.Model;
using RenneZa.His.YiBao.Service;
using RenneZa.His.YiBao.Util;

namespace RenneZa.His.MenZhen.Fragments
{
    public partial class BelvoVanShouFeiViewModelNew : ListViewModel<ExpandoObject>
    {
        private YBService ybService; //医保服务
        private int serialNumberIndex;
        private YBPatient ybPatientInfo;
        internal Fragment Fragment;
        public readonly string FileName;
        private string PatientBirthday;
        private dynamic PreRowItem = null;
        private bool isHistoryData = false;
        private Action pendingAction;
        #region 公有属性

        public BelvoVanShouFeiViewModelNew()
        {
            // The save handler is async, so the lambda awaits BelvoVanBaoCun inside the action the
            // command invokes. The same second argument, 500, is also passed to the extract,
            // generate, ID-card, health-code and item commands.
            CommandSaveCharge = new ActionCommand(new Action<object>(async o => await BelvoVanBaoCun()), 500);
            CommandAgain = new ActionCommand(new Action<object>(OnCommandAgain));
            CommandSaveToCache = new ActionCommand(new Action<object>(OnCommandSaveToCache));
            CommandInputChanged = new ActionCommand(new Action<object>(OnInputChange));
            CommandDelRow = new ActionCommand(new Action<object>(DeleteChuFangRow));
            CommandExtract = new ActionCommand(new Action<object>(OnCommandExtract), 500);
            CommandGenerate = new ActionCommand(new Action<object>(o => InitYiLiaoCode()), 500);
            CommandReadIdCardInfo = new ActionCommand(new Action<object>(ReadIdCardInfo), 500);
            CommandYzDeptChanged = new ActionCommand(new Action<object>(YzDeptChanged));
            CommandGzHealthCodeRegister = new ActionCommand(new Action<object>(GzHealthCodeRegister), 500);
            // The item picked from the catalogue (YiZhuNameSeachRow) is priced into the grid.
            CommandOpeningItem = new ActionCommand(new Action<object>(o => { if (o != null) AddSelectedRow(o); }), 500);
        }

        public bool IsNonlocalYb
        {
            get { return GetBool(nameof(IsNonlocalYb)); }
            set { SetValue(value); }
        }

        public bool IsShowNonlocalYb
        {
            get { return GetBool(nameof(IsShowNonlocalYb)); }
            set { SetValue(value); }
        }

        public bool IsOutline
        {
            get { return GetBool(nameof(IsOutline)); }
            set { SetValue(value); }
        }

        public string  InvoiceNumberInfo
        {
            get { return GetString(nameof(InvoiceNumberInfo)); }
            set { SetValue(value); }
        }

        public bool NewRowFocus
        {
            get { return GetBool(nameof(NewRowFocus)); }
            set { SetValue(value); }
        }

        public Dictionary<object, object> BingRenType
        {
            get { return (Dictionary<object, object>)(GetValue(nameof(BingRenType))); }
            set { SetValue(value); }
        }

        public dynamic BingRenTypeItem
        {
            get { return GetValue(nameof(BingRenTypeItem)); }
            set
            {
              
                SetValue(value, nameof(BingRenTypeItem));
                // Editing is allowed only when system parameter SYS_PA_100365 reads "是" and the
                // chosen type is not RYLX_JTCY. If the parameter is missing, the default is an
                // empty string, so editing stays off. The new value is stored before
                // AfterYbTypeChanged runs.
                IsEditYLZH = string.Equals(HisModule.HisParam(ModuleId, HisSysParam.SYS_PA_100365, ""), "是") &&
                             (!YBCommUtil.RYLX_JTCY.Equals(value));
                AfterYbTypeChanged();
            }
        }

        public int BingRenTypeIndex
        {
            get { return GetInt(nameof(BingRenTypeIndex)); }
            set { SetValue(value); }
        }

        public string YiLiaoCode
        {
            get { return GetString(nameof(YiLiaoCode)); }
            set { SetValue(value); }
        }

        public string ShenFenZhengCode
        {
            get { return GetString(nameof(ShenFenZhengCode)); }
            set
            {
                // The value is stored even when it is empty or fails the check. An empty value
                // returns at once, so clearing the field shows no warning.
                this.SetValue(value);
                if (string.IsNullOrEmpty(value))
                    return;
                ValidateIdNumberResult c = HisUtils.CheckIdentityCardNumber(value);
                if (c.IsSuccess)
                {
                    // The birthday string from the check result is kept in PatientBirthday and
                    // also parsed with DateTime.Parse to work out the age.
                    PatientBirthday = c.BirthDate;
                    DateTime dateTime = DateTime.Parse(c.BirthDate);
                    // Setting BingRenAge runs FilterOpenDatas, and setting XingBieItem below runs
                    // it again. A valid number therefore filters twice. Sex is matched by the
                    // string form of each XingBie key; if no key matches c.Sex, the item becomes
                    // null.
                    BingRenAge = HisUtils.GetAgeByBirthdate(dateTime).ToString();
                    // 性别
                    XingBieItem = XingBie.FirstOrDefault((m) => string.Equals(m.Key + "", c.Sex));
                }
                else
                {
                    // The warning is shown only when a Messager is present. The invalid number
                    // stays in ShenFenZhengCode, and birthday, age and sex keep their earlier
                    // values.
                    Messager?.Warning(@"身份证号码格式不正确");
                }
            }
        }

        public string BingRenName
        {
            get { return GetString(nameof(BingRenName)); }
            set { SetValue(value); }
        }

        public string BingRenNameTag
        {
            get { return GetString(nameof(BingRenNameTag)); }
            set { SetValue(value); }
        }

        public Dictionary<object, object> XingBie
        {
            get { return (Dictionary<object, object>)(GetValue(nameof(XingBie))); }
            set { SetValue(value); }
        }

        public dynamic XingBieItem
        {
            get { return GetValue(nameof(XingBieItem)); }
            set
            {
                SetValue(value, nameof(XingBieItem));
                // The open data is refiltered after every sex change, including a change to null.
                FilterOpenDatas();
            }
        }
        public string BingRenAge
        {
            get { return GetString(nameof(BingRenAge)); }
            set
            {
                // The age is kept as a string. FilterOpenDatas runs on every assignment, including
                // those made by the identity-number setter.
                SetValue(value);
                FilterOpenDatas();
            }
        }

        public string Lxdh
        {
            get { return GetString(nameof(Lxdh)); }
            set
            {
                this.SetValue(value);
                // The number is checked only after it is stored, so an invalid phone number is
                // still kept. The failure is reported against the Lxdh property name.
                this.Validate(() => HisUtils.IsPhoneNo(value), "手机号格式不正确", nameof(this.Lxdh));
            }
        }
        public List<object> KaiDanDoctorDatas
        {
            get { return (List<object>)(GetValue(nameof(KaiDanDoctorDatas))); }
            set { SetValue(value); }
        }
        /// <summary>
        /// KaiDanDoctorValue, KaiDanDoctorText and KaiDanDoctorYbCode are separate stored strings.
        /// Setting one does not update the others, so whatever picks a doctor from
        /// KaiDanDoctorDatas must set all three.
        /// </summary>
        public string KaiDanDoctorValue
        {
            get { return GetString(nameof(KaiDanDoctorValue)); }
            set { SetValue(value); }

        }
        public string KaiDanDoctorText
        {
            get { return GetString(nameof(KaiDanDoctorText)); }
            set { SetValue(value); }

        }

        public string KaiDanDoctorYbCode
        {
            get { return GetString(nameof(KaiDanDoctorYbCode)); }
            set { SetValue(value); }

        }
        #endregion
    }
}
