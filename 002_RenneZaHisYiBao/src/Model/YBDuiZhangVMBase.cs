/*
 * Defines an abstract base view model, built on ModalViewModel, for a screen with a date range,
 * several type maps with a current selection for each, a set of commands and three patient lists:
 * a general one, a medical-insurance result list and a HIS result list. Most properties keep their
 * values in the base class's store through GetValue/SetValue, while YBPanelVM and Patients use
 * plain backing fields. Derived classes must supply the field maps, the panel Fragment, the
 * contents of each patient list and a factory for YBContext objects. The constructor only seeds
 * the date range and the default visibility flags, so the commands and maps stay unset until a
 * derived class or caller assigns them.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using RenneZa.Common.Fragments;
using RenneZa.His.YiBao.Fragments;

namespace RenneZa.His.YiBao.Model
{
    public abstract class YBDuiZhangVMBase : ModalViewModel
    {
        /// <summary>
        /// Kept in a plain field rather than the base store, so assigning it skips the SetValue
        /// path the other properties use.
        /// </summary>
        private YBContextVM _yBPanelVM;
        public YBContextVM YBPanelVM
        {
            get { return _yBPanelVM; }
            set { _yBPanelVM = value; }
        }
        
        /// <summary>
        /// Takes a map whose string keys and values describe how patient fields are set up for the
        /// general list; the derived class decides how to use it.
        /// </summary>
        public abstract void SetPatientFieldMap(Dictionary<string, string> map);

        public abstract void SetYBResultPatientFieldMap(Dictionary<string, string> map);
        public abstract void SetHisResultPatientFieldMap(Dictionary<string, string> map);
       
        /// <summary>
        /// Hands the derived class the Fragment that serves as its panel; this base class keeps no
        /// reference to it.
        /// </summary>
        public abstract void SetDuiZhangPanel(Fragment dzPanel);

        public abstract void SetPatients(List<object> patients);
        /// <summary>
        /// 医保结果列表
        /// </summary>
        /// <param name="patients"></param>
        public abstract void SetYBResultPatients(List<object> patients);
        /// <summary>
        /// HIS结果列表
        /// </summary>
        /// <param name="patients"></param>
        public abstract void SetHisResultPatients(List<object> patients);

        /// <summary>
        /// Factory hook that derived classes implement to create a fresh YBContext for each
        /// operation that needs one.
        /// </summary>
        public abstract YBContext NewYbContext();

        public YBDuiZhangVMBase()
        {
            // DateTime.Today has a zero time part, so both bounds below are built from midnight of
            // the current day.
            DateTime today = DateTime.Today;
            // AddMonths keeps the time at midnight and clamps the day, so on the 31st the start
            // falls on the last day of the shorter previous month.
            Begin = today.AddMonths(-1);
            // Adding 23 h 59 min 59 s to midnight gives the last whole second of today, so records
            // from earlier in the day fall inside the range.
            End = today.AddHours(23).AddMinutes(59).AddSeconds(59);
            // Both delete actions start hidden and the refund-patient display starts visible until
            // a derived class changes them.
            ShowDeleteChuYuan = false;
            ShowDeleteRuYuan = false;
            ShowYBRefundPatient = true;
        }

        /// <summary>
        /// Like the panel context, this list lives in a plain field and not in the base store.
        /// </summary>
        private List<object> _Patients;
        public List<object> Patients
        {
            get { return _Patients; }
            set { _Patients = value; }
        }

        public ICommand DuiZhangCommand
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }


        public ICommand SearchCommand
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// Untyped object-to-object map; what its keys and values hold is left to derived classes.
        /// </summary>
        public Dictionary<object, object> TypeMap
        {
            get { return (Dictionary<object, object>)GetValue(); }
            set { SetValue(value); }
        }


        /// <summary>
        /// 对账开始时间
        /// </summary>
        public DateTime? Begin
        {
            get { return (DateTime?)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 对账结束时间
        /// </summary>
        public DateTime? End
        {
            get { return (DateTime?)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 医保险种类型映射
        /// </summary>
        public Dictionary<string, string> InsureTypeMap
        {
            get { return (Dictionary<string, string>)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 当前医保险种类型
        /// </summary>
        public string InsureType
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// Holds the choices for QingSuanType, with string keys and values, in the same way as
        /// InsureTypeMap and InsureType.
        /// </summary>
        public Dictionary<string, string> QingSuanTypeMap
        {
            get { return (Dictionary<string, string>)GetValue(); }
            set { SetValue(value); }
        }

        public string QingSuanType
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        public bool ShowDeleteChuYuan
        {
            get { return GetBool(); }
            set { SetValue(value); }
        }

        public bool ShowDeleteRuYuan
        {
            get { return GetBool(); }
            set { SetValue(value); }
        }

        public ICommand DeleteRuYuanCommand
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }

        public ICommand DeleteChuYuanCommand
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }

        public ICommand JieSuanUndoCommand
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 查询结算单按钮
        /// </summary>
        public ICommand JieSuanSearchCommand
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 修数据组件-按钮
        /// </summary>
        public ICommand RepairDataCommand
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 按患者退费
        /// </summary>
        public ICommand JieSuanRefundCommand
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// A flag kept in the base store; this class only stores it and never reads or sets it.
        /// </summary>
        public bool IsHaveRefund
        {
            get { return GetBool(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 医保查询出的（医保结果列表）
        /// </summary>
        public object YBPatient
        {
            get
            {
                return GetValue();
            }
            set
            {
                SetValue(value);
            }
        }

        /// <summary>
        /// Current selection in the general Patients list; typed as object, so each derived class
        /// chooses the row type.
        /// </summary>
        public object Patient
        {
            get
            {
                return GetValue();
            }
            set
            {
                SetValue(value);
            }
        }

        

        /// <summary>
        /// HIS查询出的（HIS结果列表）
        /// </summary>
        public object HisPatient
        {
            get
            {
                return GetValue();
            }
            set
            {
                SetValue(value);
            }
        }

        public bool ShowYBRefundPatient
        {
            get { return GetBool(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// Holds the choices for GuiShuType in the same key-value form as the other type maps.
        /// </summary>
        public Dictionary<string, string> GuiShuTypeMap
        {
            get { return (Dictionary<string, string>)GetValue(); }
            set { SetValue(value); }
        }

        public string GuiShuType
        {
            get { return GetString(); }
            set { SetValue(value); }
        }
    }
}
