/*
 * Holds the bindable state of an outpatient management screen: query filters (date range,
 * operator, registering doctor and department, fee status, payment type, insurance and area type,
 * keyword), lookup dictionaries for coded values, a settlement list with its selected row, and a
 * list of fee detail rows. Nearly every member is a property that reads and writes through the
 * inherited GetValue/SetValue family of the ListViewModel base rather than its own backing field.
 * The only behaviour beyond storage is in SelJieSuanItem, whose setter stores the chosen
 * settlement and then calls LoadMzSettlementDetail with it.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using RenneZa.Common.Base;
using RenneZa.Common.Command;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.His.MenZhen.ViewModel;
using RenneZa.His.Models.Db;

namespace RenneZa.His.MenZhen.Fragments
{
    public partial class MenZhenZongHeGuangLiViewModel : ListViewModel<object>
    {
        /// <summary>
        /// Plain public field rather than a stored property, so assigning it does not pass through
        /// SetValue the way the properties below do.
        /// </summary>
        public MenZhenZongHeGuangLiFragment Fragment;
        /// <summary>
        /// Stored separately from IsShowNonlocalYb; setting either flag leaves the other unchanged.
        /// </summary>
        public bool IsNonlocalYb
        {
            get { return GetBool(); }
            set { SetValue(value); }
        }

        public bool IsShowNonlocalYb
        {
            get { return GetBool(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 查询开始日期
        /// </summary>
        public DateTime StartTime
        {
            // Nothing here checks the range, so a StartTime later than EndTime is stored as given.
            get { return GetDateTime(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 查询截止日期
        /// </summary>
        public DateTime EndTime
        {
            get { return GetDateTime(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 患者费用类型
        /// </summary>
        public Dictionary<object, object> PatientCostTypeDcit
        {
            // The explicit cast yields null when GetValue returns null and throws
            // InvalidCastException if it returns an object of another type; the same holds for
            // every casting getter in this class.
            get { return (Dictionary<object, object>)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// The selected index and selected value for the patient cost type are independent stored
        /// properties; setting one does not update the other, so code that changes the selection
        /// must set whichever one its readers use.
        /// </summary>
        public int SelBrlxIndex
        {
            get { return GetInt(); }
            set { SetValue(value); }
        }

        public string SelBrlxValue
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// Plain field of dynamic items, not stored through SetValue; member access on its elements
        /// is resolved at run time, so a misspelled member fails only when reached, with a
        /// RuntimeBinderException.
        /// </summary>
        public List<dynamic> RegTypeList;

        /// <summary>
        /// 操作员查询条件参数
        /// </summary>
        public string OperatorParams
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 操作员
        /// </summary>
        public string Operator
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 操作员Id
        /// </summary>
        public string OperatorId
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 挂号医生查询条件参数
        /// </summary>
        public string DoctorAddWhere
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 挂号医生
        /// </summary>
        public string DoctorText
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 挂号医生Id
        /// </summary>
        public string DoctorValue
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 医疗机构Id,页面调用时赋值
        /// </summary>
        public string Jgid
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 挂号科室Id
        /// </summary>
        public string DeptValue
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 挂号科室
        /// </summary>
        public string DeptText
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 费用状态
        /// </summary>
        public Dictionary<object, object> FeiYongStatusDcit
        {
            get { return (Dictionary<object, object>)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// Same independent index/value pair as SelBrlxIndex, here for FeiYongStatusDcit.
        /// </summary>
        public int SelFeiYongStatusIndex
        {
            get { return GetInt(); }
            set { SetValue(value); }
        }

        public string SelFeiYongStatusValue
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 支付类型
        /// </summary>
        public Dictionary<object, object> ZhiFuTypeDcit
        {
            get { return (Dictionary<object, object>)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// Same independent index/value pair, here for ZhiFuTypeDcit.
        /// </summary>
        public int SelZhiFuTypeIndex
        {
            get { return GetInt(); }
            set { SetValue(value); }
        }

        public string SelZhiFuTypeValue
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 保险类型映射
        /// </summary>
        public Dictionary<string, string> InsuTypeMap
        {
            // Nothing here ties InsuType to this map, so InsuType may hold a string that is not
            // one of its keys.
            get { return (Dictionary<string, string>)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 保险类型
        /// </summary>
        public string InsuType
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 模糊查询关键字
        /// </summary>
        public string QueryKey
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// Settlement rows for the grid; replacing the list does not by itself change
        /// SelJieSuanItem.
        /// </summary>
        public List<MzSettPatientInfoViewModel> JieSuanList
        {
            get { return (List<MzSettPatientInfoViewModel>)GetValue(); }
            set { SetValue(value); }
        }

        public MzSettPatientInfoViewModel SelJieSuanItem
        {
            get { return (MzSettPatientInfoViewModel)GetValue(); }
            set
            {
                // The value is stored before the load runs, so anything LoadMzSettlementDetail
                // reads back through SelJieSuanItem already sees the new row; because the call has
                // no condition, it runs on every assignment, including null and reassigning the
                // same row.
                SetValue(value);
                LoadMzSettlementDetail(value);
            }
        }

        /// <summary>
        /// Fee detail rows; unlike SelJieSuanItem, the SelFareItem setter below only stores its
        /// value and triggers nothing.
        /// </summary>
        public List<MzSettlementDetail> FareList
        {
            get { return (List<MzSettlementDetail>)GetValue(); }
            set { SetValue(value); }
        }

        public MzSettlementDetail SelFareItem
        {
            get { return (MzSettlementDetail)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 性别Dict
        /// </summary>
        public Dictionary<object, object> SexDict
        {
            // Like every Dictionary<object, object> here, lookups use object equality, so the key
            // must match the stored key in runtime type as well as value: a boxed int 1 does not
            // find an entry stored under the string "1".
            get { return (Dictionary<object, object>)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 标识Dict
        /// </summary>
        public Dictionary<object, object> BiaoShiDict
        {
            // Same object-to-object lookup rule as SexDict applies to this and each dictionary
            // through YesNoDict.
            get { return (Dictionary<object, object>)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 单位Dict
        /// </summary>
        public Dictionary<object, object> DwDict
        {
            get { return (Dictionary<object, object>)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 费用类别Dict
        /// </summary>
        public Dictionary<object, object> FylbDict
        {
            get { return (Dictionary<object, object>)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 剂型Dict
        /// </summary>
        public Dictionary<object, object> JxDict
        {
            get { return (Dictionary<object, object>)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 科室Dict
        /// </summary>
        public Dictionary<object, object> KsDict
        {
            get { return (Dictionary<object, object>)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 送检科别Dict
        /// </summary>
        public Dictionary<object, object> SendDeptDict
        {
            get { return (Dictionary<object, object>)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 医生Dict
        /// </summary>
        public Dictionary<object, object> DoctorDict
        {
            get { return (Dictionary<object, object>)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 操作人Dict
        /// </summary>
        public Dictionary<object, object> OperatorDict
        {
            get { return (Dictionary<object, object>)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 结算状态Dict
        /// </summary>
        public Dictionary<object, object> JieSuanStatusDict
        {
            get { return (Dictionary<object, object>)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 是否Dict
        /// </summary>
        public Dictionary<object, object> YesNoDict
        {
            get { return (Dictionary<object, object>)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 是否显示电子票据
        /// </summary>
        public bool IsShowElectronicInvoiceNo
        {
            // Display flag only; its setter stores the value and starts no other work.
            get { return GetBool(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 是否显示转自费
        /// </summary>
        public bool IsShowToZiFei
        {
            // Independent of IsShowElectronicInvoiceNo; each flag is read and written on its own.
            get { return GetBool(); }
            set { SetValue(value); }
        }
        /// <summary>
        /// Expression-bodied form of the same GetValue/SetValue storage used above; the cast gives
        /// null when nothing has been stored.
        /// </summary>
        public List<object> DoctorList { get => (List<object>)GetValue(); set => SetValue(value); }
        public List<object> RegDeptList { get => (List<object>)GetValue(); set => SetValue(value); }
        /// <summary>
        /// AreaType and AreaTypeMap are stored separately, and nothing here checks that AreaType is
        /// a key of the map.
        /// </summary>
        public Dictionary<string, string> AreaTypeMap { get => (Dictionary<string, string>)GetValue(); set => SetValue(value); }
        public string AreaType { get => GetString(); set => SetValue(value); }

        /// <summary>
        /// 查询事件
        /// </summary>
        public ActionCommand CommandQuery { get => (ActionCommand)GetValue(); set => SetValue(value); }
    }
}
