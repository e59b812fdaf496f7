using System.Collections.Generic;
using RenneZa.Common.Command;
using RenneZa.Common.Fragments;
using RenneZa.Common.Model;
using RenneZa.Common.Util;
using RenneZa.Common.Validation;
using RenneZa.His.Common;
using RenneZa.His.Models;
using RenneZa.His.Models.Db;
using System;
using System.Windows;
using RenneZa.His.Models.View;
using System.Windows.Controls;
using RenneZa.Controls;
using RenneZa.Calling.Core;
using System.Windows.Input;
using System.Windows.Threading;
using RenneZa.His.YiBao.Model;
using RenneZa.ThirdParty.Api.Busi.ZonePubHealth.Response;

/*-----------------------------------
构造函数、事件、绑定、访问属性
-----------------------------------*/
namespace RenneZa.His.MenZhen.Fragments.DoctorWorkstation
{
    public partial class PatientInfoViewModel : ListViewModel<object>
    {
        /// <summary>
        /// 修改病人信息
        /// </summary>
        public bool IsEditing { get { return GetBool(); } set { SetValue(value); } }

        public bool ShowHHMMSS { get { return GetBool(); } set { SetValue(value); } }

        public ActionCommand CommandAddZhenDuan { get { return (ActionCommand)GetValue(); } set { SetValue(value); } }
        public ActionCommand CommandDelZhenDuan { get { return (ActionCommand)GetValue(); } set { SetValue(value); } }
        public ActionCommand CommandSave { get { return (ActionCommand)GetValue(); } set { SetValue(value); } }
        public ActionCommand CommandClose { get { return (ActionCommand)GetValue(); } set { SetValue(value); } }
        public ActionCommand CommandPreviewKeyDown { get { return (ActionCommand)GetValue(); } set { SetValue(value); } }
        public ICommand CommandGzHealthCodeRegister { get { return (ICommand)GetValue(); } set { SetValue(value); } }
        public ICommand CommandMoveUp { get { return (ICommand)GetValue(); } set { SetValue(value); } }
        public ICommand CommandMoveDown { get { return (ICommand)GetValue(); } set { SetValue(value); } }

        /// 病人搜索
#if false // another version's patient search: nothing binds it, and its handler CommandPatientSearch exists nowhere
        public ICommand SearchPatientCommand { get { return new ActionCommand(o => CommandPatientSearch(o), 500); } }
#endif

        private dynamic patientInfo;
        private RenneZa.His.Models.Db.MzCaseRec caseRec;
        private int OptType;
        public PatientInfoWindow Window;

        //当前操作员科室代码
        private string _deptCode;
        //当前操作员所在诊室代码
        private string _zhenShiCode;


        /// <summary>
        /// 当前病历 属性
        /// </summary>
        public object CheckObject
        {
            get { return GetValue(); }
            set
            {
                // The dynamic cast makes the runtime type of the value choose the SetValue
                // overload. The property name is passed by hand, so it must be kept in step if the
                // property is renamed.
                SetValue((dynamic)value, "CheckObject");
            }
        }
        /*--搜索在弹出界面选择以后以后--*/

#if false // another version's search selection: nothing binds it or sets it, and its handler OnSelRecPatientChanged exists nowhere
        /// <summary>
        /// 选择病人信息
        /// </summary>
        public object SelRecPatient
        {
            get { return GetValue(); }
            set
            {
                // The value is stored even when it is null. The change handler runs only for a
                // non-null selection, so clearing the selection sets off nothing else.
                SetValue((dynamic)value);
                if (value != null)
                {
                    // The dynamic cast makes the runtime type of the selected row choose the
                    // OnSelRecPatientChanged overload. A type with no matching overload fails at
                    // run time, not at compile time.
                    OnSelRecPatientChanged((dynamic)value);
                }
            }
        }
#endif

        public HashSet<string> requiredFeilds
        {
            get { return (HashSet<string>)GetValue(); }
            set { SetValue(value); }
        }

        private YBPatient ybPatientInfo;

        private string personCode;

        private BelviVexZPHPersonalHealthDocResponse personalHealthDoc;

        private bool isVerified;

        /// <summary>
        /// 是否显示异地医保
        /// </summary>
        public bool IsShowNonlocalYb { get { return GetBool(); } set { SetValue(value); } }
        /// <summary>
        /// 如果要显示异地医保  执行的东西
        /// </summary>
        public bool IsNonlocalYb { get { return GetBool(); } set { SetValue(value); } }

        /// <summary>
        /// 诊断参数
        /// </summary>
        public string ZhenDuanParamsStr { get { return GetString(); } set { SetValue(value); } }

        /// <summary>
        /// 显示复诊合理用药组件
        /// </summary>
        public bool IsFuZhen { get { return GetBool(); } set { SetValue(value); } }
        public bool IsJiZhen { get { return GetBool(); } set { SetValue(value); } }

        /// <summary>
        /// 是否显示异常医疗
        /// </summary>
        public bool IsYiMiao { get { return GetBool(); } set { SetValue(value); } }
        public bool IsYiMiaoShow { get { return GetBool(); } set { SetValue(value); } }

        /// <summary>
        /// 病人类型 选择对象
        /// </summary>
        public Dictionary<object, object> BrlxDict
        {
            get { return (Dictionary<object, object>)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 选择病人类型  index
        /// </summary>
        public int SelBrlxIndex { get { return GetInt(); } set { SetValue(value); } }

        /// <summary>
        /// 区域性医保代码
        /// </summary>
        public string SelBrlxValue
        {
            get { return GetString(); }
            set
            {
                // The new code is stored first, so anything that reads SelBrlxValue while the
                // number is cleared or ChangeDjlxDict runs already sees it.
                SetValue(value);
                // Only the exact code "141" clears the medical card number; any other value,
                // including null or blank, leaves it as it is. ChangeDjlxDict still runs on every
                // assignment, null included.
                if (!string.IsNullOrWhiteSpace(value) && string.Equals("141", value))
                {
                    // An empty string is written here, not null.
                    YiLiaoZhenHao = "";
                }
                //改变挂号类别
                ChangeDjlxDict(value);
            }
        }

        /// <summary>
        /// 医疗证号
        /// </summary>
        public string YiLiaoZhenHao
        {
            get { return GetString(); }
            set
            {
                SetValue(value);
            }
        }

        /// <summary>
        /// This message is the same as the one in the setter below, so a change to one should be
        /// made to the other.
        /// </summary>
        [Validate(-1, "请输入病人姓名", null)]
        public string SickName
        {
            get { return GetString(); }
            // The name is stored before it is checked, so a blank or whitespace-only name is kept
            // and also reported as an error under "SickName".
            set { SetValue(value); Validate(() => !string.IsNullOrWhiteSpace(value), "请输入病人姓名", "SickName"); }
        }

        /// <summary>
        /// 性别
        /// </summary>
        public Dictionary<object, object> SexDict
        {
            get { return (Dictionary<object, object>)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 选择性别  index
        /// </summary>
        public int SelSexIndex { get { return GetInt(); } set { SetValue(value); } }

        /// <summary>
        /// 性别  代码
        /// </summary>
        public string SelSexValue { get { return GetString(); } set { SetValue(value); } }

        /// <summary>
        /// 证件类型
        /// </summary>
        public Dictionary<object, object> ZjlxDict
        {
            get { return (Dictionary<object, object>)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 选择证件类型  index
        /// </summary>
        public int SelZjlxIndex { get { return GetInt(); } set { SetValue(value); } }

        /// <summary>
        /// 选择证件类型  代码
        /// </summary>
        public string SelZjlxValue { get { return GetString(); } set { SetValue(value); } }

        /// <summary>
        /// 文化程度
        /// </summary>
        public Dictionary<string, string> ParticipantCodeList { get { return (Dictionary<string, string>)GetValue(); } set { SetValue(value); } }

        /// <summary>
        /// 文化程度  index
        /// </summary>
        public int ParticipantIndex { get { return GetInt(); } set { SetValue(value); } }

        /// <summary>
        /// 文化程度  value
        /// </summary>
        public string ParticipantCode { get { return GetString(); } set { SetValue(value); } }

        /** 国家选择 **/
        public Dictionary<string, string> CountryList { get { return (Dictionary<string, string>)GetValue(); } set { SetValue(value); } }

    }
}
