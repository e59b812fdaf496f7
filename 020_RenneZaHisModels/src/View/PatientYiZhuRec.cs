/*
 * Holds one patient order row for display and editing. It extends ZyYzRec with per-row edit and
 * focus flags, lookup collections, fee collections, display text and order fields. Most properties
 * are read and written through the base GetBool/GetInt/GetString/GetValue accessors and SetValue.
 * A few use private backing fields instead, and one is a static field shared by every instance.
 * The two SetDisenableColumn overloads set the Is…Edit flags, and the overload that takes a string
 * checks each key with IsHaveKey. IsPrinted and IsZtAudited are computed from the base members
 * IsPrint, IsZt and Status rather than read from storage.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using RenneZa.His.Models.Db;

namespace RenneZa.His.Models.View
{

    /// <summary>
    /// 病人医嘱记录
    /// </summary>
    public class PatientYiZhuRec : ZyYzRec
    {
        /// <summary>
        /// 1 正常信息 2 暂存信息 3作废信息
        /// </summary>
        public int ShowStatus
        {
            // The number is stored and returned as given. Neither accessor checks it against the
            // three codes listed above.
            get { return GetInt(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// Like most properties here, this flag is read and written only through the base
        /// accessors, so its value lives wherever the base class keeps it.
        /// </summary>
        public bool IsRowEdit
        {
            get { return GetBool(); }
            set { SetValue(value); }
        }
        public bool IsSelected
        {
            get { return GetBool(); }
            set { SetValue(value); }
        }
        public string YzGroup
        {
            get { return GetString(); }
            set { SetValue(value); }
        }


        /// <summary>
        /// The focus and open flags from here down are only stored and returned. No method in this
        /// class reads or changes them.
        /// </summary>
        public bool IsAddOpen
        {
            get { return GetBool(); }
            set { SetValue(value); }
        }

        public bool YzThingFocus
        {
            get { return GetBool(); }
            set { SetValue(value); }
        }
        public bool YiZhuItemTypeFocus
        {
            get { return GetBool(); }
            set { SetValue(value); }
        }
        public bool KdDateFocus
        {
            get { return GetBool(); }
            set { SetValue(value); }
        }

        public string NameItemStyle
        {
            get { return GetString(); }
            set { SetValue(value); }
        }
        /// <summary>
        /// 医嘱文本按钮数量
        /// </summary>
        public int ColumnCount
        {
            get { return GetInt(); }
            set { SetValue(value); }
        }
        /// <summary>
        /// The getter casts the stored object straight to List&lt;Object&gt;. A stored null comes
        /// back as null, and a value of any other type throws InvalidCastException on read.
        /// </summary>
        public List<Object> YzThingDatas
        {
            get { return (List<Object>)GetValue(); }
            set { SetValue(value); }
        }
        public string LongSingleQuantity
        {
            get { return GetString(); }
            set { SetValue(value); }
        }
        /// <summary>
        /// Both SetDisenableColumn overloads set this flag. The string overload sets it from the
        /// "doseonce" key.
        /// </summary>
        public bool IsOnceCountEdit
        {
            get { return GetBool(); }
            set { SetValue(value); }
        }
        public bool OnceCountFocuse
        {
            get { return GetBool(); }
            set { SetValue(value); }
        }
        public string MeasureUnitExt
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// Both SetDisenableColumn overloads write this flag. In the string overload it is tied to
        /// the "total" key.
        /// </summary>
        public bool IsTotailCountEdit
        {
            get { return GetBool(); }
            set { SetValue(value); }
        }
        public bool TotalCountFocuse
        {
            get { return GetBool(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// Like the other dictionary properties, the getter casts GetValue() to
        /// Dictionary&lt;Object, Object&gt;. A value of any other type throws when read.
        /// </summary>
        public Dictionary<Object, Object> GyTuJinDatas
        {
            get { return (Dictionary<Object, Object>)GetValue(); }
            set { SetValue(value); }
        }
        /// <summary>
        /// The string overload of SetDisenableColumn sets this from the "gytj" key, and the
        /// parameterless overload clears it.
        /// </summary>
        public bool IsTuJinEdit
        {
            get { return GetBool(); }
            set { SetValue(value); }
        }
        public bool GyTuJinFocuse
        {
            get { return GetBool(); }
            set { SetValue(value); }
        }



        public Dictionary<Object, Object> GyPinLvDatas
        {
            get { return (Dictionary<Object, Object>)GetValue(); }
            set { SetValue(value); }
        }
        /// <summary>
        /// The string overload of SetDisenableColumn sets this from the "gypl" key, and the
        /// parameterless overload clears it.
        /// </summary>
        public bool IsPinLvEdit
        {
            get { return GetBool(); }
            set { SetValue(value); }
        }
        public bool GyPinLvFocuse
        {
            get { return GetBool(); }
            set { SetValue(value); }
        }


        public Dictionary<Object, Object> RecvDeptDict
        {
            get { return (Dictionary<Object, Object>)GetValue(); }
            set { SetValue(value); }
        }
        public bool IsExecuteDeptEdit
        {
            get { return GetBool(); }
            set { SetValue(value); }
        }

        public bool RecvDeptFocuse
        {
            get { return GetBool(); }
            set { SetValue(value); }
        }

        public bool DocZhuTuoFocuse
        {
            get { return GetBool(); }
            set { SetValue(value); }
        }

        public bool DocZhuTuoFocuseOpen
        {
            get { return GetBool(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// Only the parameterless SetDisenableColumn changes this flag. The string overload never
        /// touches it, so it keeps its earlier value there.
        /// </summary>
        public bool IsPiShiEdit
        {
            get { return GetBool(); }
            set { SetValue(value); }
        }
        /// <summary>
        /// The string overload sets this from the "orderprop" key.
        /// </summary>
        public bool IsPartEdit
        {
            get { return GetBool(); }
            set { SetValue(value); }
        }
        public bool PartFocus
        {
            get { return GetBool(); }
            set { SetValue(value); }
        }
        /// <summary>
        /// The string overload sets this from the "costprop" key.
        /// </summary>
        public bool IsFareTypeEdit
        {
            get { return GetBool(); }
            set { SetValue(value); }
        }


        public string ParentOrCurrentType
        {
            get { return GetString(); }
            set { SetValue(value); }
        }
        /// <summary>
        /// The string overload sets this from the "itemname2" key.
        /// </summary>
        public bool IsLiaoChengEdit
        {
            get { return GetBool(); }
            set { SetValue(value); }
        }
        /// <summary>
        /// The string overload sets this from the "xsms" key.
        /// </summary>
        public bool IsUsedEdit
        {
            get { return GetBool(); }
            set { SetValue(value); }
        }
        /// <summary>
        /// Like IsPiShiEdit, this flag is cleared only by the parameterless SetDisenableColumn. The
        /// string overload leaves it unchanged.
        /// </summary>
        public bool IsWeightUnitEdit
        {
            get { return GetBool(); }
            set { SetValue(value); }
        }
        /// <summary>
        /// 是否有临时存储
        /// </summary>
        public bool HaveTempYiZhu
        {
            get { return GetBool(); }
            set { SetValue(value); }
        }
        /// <summary>
        /// The value is kept in a private field rather than going through SetValue. Whatever the
        /// base accessors do on assignment does not happen for OpenYiZhuNo.
        /// </summary>
        long _OpenYiZhuNo;
        public long OpenYiZhuNo { get => _OpenYiZhuNo; set => _OpenYiZhuNo = value; }

        /// <summary>
        /// 判断是否有临时存储
        /// </summary>
        public bool LongOpenTemp
        {
            get { return GetBool(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// Marked Obsolete, so any code that uses this property gets a compiler warning pointing to
        /// YzFareDatas.
        /// </summary>
        [Obsolete("请使用YzFareDatas代替")]
        public ObservableCollection<Object> FareDatas
        {
            get { return (ObservableCollection<Object>)GetValue(); }
            set { SetValue(value); }
        }


        /// <summary>
        /// 实时显示的费用
        /// </summary>
        [JsonProperty]
        public ObservableCollection<ZyYzCostRecExt> YzFareDatas
        {
            get { return (ObservableCollection<ZyYzCostRecExt>)GetValue(); }
            set { SetValue(value); }
        }

        public string TotalUnitInfo
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        public string PackageSetting
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 剂量换算
        /// </summary>
        static Dictionary<Object, Object> _JiLiangUtilDatas;
        public static Dictionary<Object, Object> JiLiangUtilDatas
        {
            get { return _JiLiangUtilDatas; }
            set { _JiLiangUtilDatas = value; }
        }

        /// <summary>
        /// A plain field that starts as false. It does not go through the base accessors.
        /// </summary>
        bool _IsNotAddRow = false;
        public bool IsNotAddRow
        {
            get { return _IsNotAddRow; }
            set { _IsNotAddRow = value; }
        }
        /// <summary>
        /// yaopin提示框信息
        /// </summary>

        public string YaoPinToolTipInfo { get => GetString(); set => SetValue(value); }


        /// <summary>
        /// 调整编辑栏
        /// </summary>
        public void SetDisenableColumn()
        {
            IsTuJinEdit = false;
            IsPinLvEdit = false;
            IsOnceCountEdit = false;
            IsWeightUnitEdit = false;
            IsTotailCountEdit = false;
            IsLiaoChengEdit = false;
            IsPartEdit = false;
            IsUsedEdit = false;
            IsFareTypeEdit = false;
            IsPiShiEdit = false;
        }



        /// <summary>
        /// 描述
        /// </summary>
        public string DrugSpecs
        {
            get { return GetString(); }
            set { SetValue(value); }
        }
        /// <summary>
        /// 剂型
        /// </summary>
        public string DosageForm
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 住院单位
        /// </summary>
        public string ZyUnit
        {
            get { return GetString(); }
            set { SetValue(value); }
        }
        /// <summary>
        /// 执行单位
        /// </summary>
        public double ZyFactor
        {
            get { return GetDouble(); }
            set { SetValue(value); }
        }
        /// <summary>
        /// 药品拆分属性 0 不可拆分 1 可以拆分
        /// </summary>
        public string ZySplit
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 医保编码
        /// </summary>
        public string CountryYbCode
        {
            get { return GetString(); }
            set { SetValue(value); }
        }
        /// <summary>
        /// 医保名称
        /// </summary>
        public string CountryYbName
        {
            get { return GetString(); }
            set { SetValue(value); }
        }


        /// <summary>
        /// 支付分类
        /// </summary>
        public string PayType
        {
            get { return GetString(); }
            set { SetValue(value); }
        }
        /// <summary>
        /// 医保编码
        /// </summary>
        public string YbCode
        {
            get { return GetString(); }
            set { SetValue(value); }
        }
        /// <summary>
        /// 医保名称
        /// </summary>
        public string YbName
        {
            get { return GetString(); }
            set { SetValue(value); }
        }
        /// <summary>
        /// 单次医嘱信息
        /// </summary>
        public string SingleInfo
        {
            get { return GetString(); }
            set { SetValue(value); }
        }
        /// <summary>
        /// 总医嘱信息
        /// </summary>
        public string TotalInfo
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 医嘱信息带执行单位
        /// </summary>
        public string YzThingExt
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 0未打印 1已打印
        /// </summary>
        public bool IsPrinted => "1".Equals(IsPrint);

        /// <summary>
        /// These two flags use private fields rather than the base accessors, like OpenYiZhuNo.
        /// </summary>
        bool _IsUpdate;
        bool _FareHaveLoaded;

        /// <summary>
        /// Newtonsoft.Json reads and writes this property under the JSON name "Update", not
        /// "IsUpdate".
        /// </summary>
        [JsonProperty("Update")]
        public bool IsUpdate { get => _IsUpdate; set => _IsUpdate = value; }
        public bool FareHaveLoaded { get => _FareHaveLoaded; set => _FareHaveLoaded = value; }

        /// <summary>
        /// 判断长嘱是否进入执行后不可进行医嘱停止或取消（即执行查询中长嘱本次医嘱不是查询结束后一条）
        /// </summary>
        public bool IsLongYzExecute
        {
            get { return GetBool(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 审核状态
        /// </summary>
        public bool IsZtAudited
        {
            // The result is computed only from IsZt and Status. For example, with IsZt true,
            // Status 3 or 6 gives true, while 2, 4 or 5 gives false. With IsZt false the result is
            // always false. The setter stores a value that this getter never reads back.
            get { return IsZt && Status > 2 && Status != 4 && Status != 5; }
            set { SetValue(value); }
        }
        /// <summary>
        /// ExecuteCount, Price, Money and NextPerformTimeAfterRun are plain fields. They start at
        /// 0, 0m and DateTime.MinValue, and nothing in this class calculates them.
        /// </summary>
        int _ExecuteCount;
        /// <summary>
        /// 已执行次数
        /// </summary>
        public int ExecuteCount { get => _ExecuteCount; set => _ExecuteCount = value; }
        decimal _Price;
        /// <summary>
        /// 当次单价
        /// </summary>
        public decimal Price { get => _Price; set => _Price = value; }

        decimal _Money;
        /// <summary>
        /// 总医嘱费用
        /// </summary>
        public decimal Money { get => _Money; set => _Money = value; }
        /// <summary>
        /// 医嘱执行记录
        /// </summary>
        public List<Object> YzExecuteDatas
        {
            // The getter casts GetValue() to List<Object> in the same way as YzThingDatas.
            get { return (List<Object>)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// This is a non-nullable DateTime. An unset value reads as DateTime.MinValue, not null.
        /// </summary>
        DateTime _NextPerformTimeAfterRun;
        /// <summary>
        /// 长嘱开立的第一个可执行时间
        /// </summary>
        public DateTime NextPerformTimeAfterRun { get => _NextPerformTimeAfterRun; set => _NextPerformTimeAfterRun = value; }

        /// <summary>
        /// 卖药单位信息
        /// </summary>
        public string SellTotalInfo { get => GetString(); set => SetValue(value); }
        /// <summary>
        /// 卖药信息颜色
        /// </summary>
        public string SellTotalColor { get => GetString(); set => SetValue(value); }

        /// <summary>
        /// 调整编辑栏
        /// </summary>
        public void SetDisenableColumn(string jzLm)
        {
            // A null or empty list returns at once and leaves all eight flags as they were. They
            // are not reset to editable.
            if (string.IsNullOrEmpty(jzLm))
            {
                return;
            }
            // The string is split on commas with no trimming. For example, "total, gytj" yields
            // "total" and " gytj", and the second entry then matches no key.
            var jzStrArr = jzLm.Split(',');
            var strKey = "doseonce";
            // Each flag is the negation of "key present", so a listed key makes its column not
            // editable. For example, with "total,gytj" IsTotailCountEdit and IsTuJinEdit become
            // false, and the other six flags become true.
            IsOnceCountEdit = !IsHaveKey(jzStrArr, strKey);
            strKey = "total";
            IsTotailCountEdit = !IsHaveKey(jzStrArr, strKey);
            strKey = "gytj";
            IsTuJinEdit = !IsHaveKey(jzStrArr, strKey);
            strKey = "gypl";
            IsPinLvEdit = !IsHaveKey(jzStrArr, strKey);
            // The keys are already lower case, so the ToLower in IsHaveKey leaves them unchanged.
            // Matching therefore depends only on how the entries in the list are written.
            strKey = "orderprop";
            IsPartEdit = !IsHaveKey(jzStrArr, strKey);
            strKey = "costprop";
            IsFareTypeEdit = !IsHaveKey(jzStrArr, strKey);
            strKey = "itemname2";
            IsLiaoChengEdit = !IsHaveKey(jzStrArr, strKey);
            strKey = "xsms";
            IsUsedEdit = !IsHaveKey(jzStrArr, strKey);
        }
        /// <summary>
        /// 判断是否有key
        /// </summary>
        /// <param name="strArr"></param>
        /// <param name="key"></param>
        /// <returns></returns>
        public bool IsHaveKey(string[] strArr, string key)
        {
            // A plain linear scan that stops at the first match. An empty array returns false, and
            // a null array throws when the foreach runs.
            foreach (var s in strArr)
            {
                // An entry matches only when it equals the whole lower-cased key, so an entry
                // "gy" matches neither "gytj" nor "gypl". Only the key is lower-cased. Entries
                // are compared as given, so an upper-case entry never matches, and neither does
                // one with a space left after the comma.
                if (string.Equals(key.ToLower(), s))
                {
                    return true;
                }
            }
            // Reached when no entry matched, including when the array is empty.
            return false;
        }

        /// <summary>
        /// 医嘱ID（新记录取uuid）、是否新记录、附加信息与行的格式化文本
        /// </summary>
        public string Id { get => GetString(); set => SetValue(value); }
        /// <summary>
        /// IsNew and the other members grouped under the comment above are all stored through the
        /// base accessors.
        /// </summary>
        public bool IsNew { get => GetBool(); set => SetValue(value); }
        public string ExtDataMessage { get => GetString(); set => SetValue(value); }
        public string FormatValueText { get => GetString(); set => SetValue(value); }
        /// <summary>
        /// 住院医嘱信息（YzXmJsCode：长期医嘱/临时医嘱）
        /// </summary>
        public ZyYzInfo ZyInfo { get => (ZyYzInfo)GetValue(); set => SetValue(value); }
        /// <summary>
        /// 医生停嘱时间
        /// </summary>
        public DateTime? YzDoctorStopDate { get => (DateTime?)GetValue(); set => SetValue(value); }
        /// <summary>
        /// 由医嘱模板行带入的医嘱字段
        /// </summary>
        public string ItemName { get => GetString(); set => SetValue(value); }
        /// <summary>
        /// Each of these order fields is only stored and returned. No method in this class reads
        /// them or derives them from other fields.
        /// </summary>
        public string DeptCode { get => GetString(); set => SetValue(value); }
        public string CountUnit { get => GetString(); set => SetValue(value); }
        public string SampleNumbers { get => GetString(); set => SetValue(value); }
        public string LabIdenti { get => GetString(); set => SetValue(value); }
        public string CheckPart { get => GetString(); set => SetValue(value); }
        public string CalNo { get => GetString(); set => SetValue(value); }
        public string ReceptionType { get => GetString(); set => SetValue(value); }
        public string ReceptionUnit { get => GetString(); set => SetValue(value); }
        public string RecFlag { get => GetString(); set => SetValue(value); }
        public string PreTime { get => GetString(); set => SetValue(value); }
        public string ControlFlag { get => GetString(); set => SetValue(value); }
        public string SingleDose { get => GetString(); set => SetValue(value); }
        public string DoseCountUnit { get => GetString(); set => SetValue(value); }
        public string Prescription { get => GetString(); set => SetValue(value); }
        public string RecipeNo { get => GetString(); set => SetValue(value); }
        public string OperLevel { get => GetString(); set => SetValue(value); }
        public string OperLocusFlag { get => GetString(); set => SetValue(value); }
        public string AntiTag { get => GetString(); set => SetValue(value); }
        public string SkinTestOrder { get => GetString(); set => SetValue(value); }
        public string SkinTestResult { get => GetString(); set => SetValue(value); }
        public string KssFlag { get => GetString(); set => SetValue(value); }
        public string MethodCode { get => GetString(); set => SetValue(value); }
        public string FrequencyCode { get => GetString(); set => SetValue(value); }
        public string PushSpeed { get => GetString(); set => SetValue(value); }
        public string SpeedUnit { get => GetString(); set => SetValue(value); }
        public string UsedTime { get => GetString(); set => SetValue(value); }
        public string OperationOrderFlag { get => GetString(); set => SetValue(value); }
        public string YzDepict { get => GetString(); set => SetValue(value); }
        public string ItemNameDisplay { get => GetString(); set => SetValue(value); }
        public string Height { get => GetString(); set => SetValue(value); }
        public string SingleDoseView { get => GetString(); set => SetValue(value); }
        public string DoseCountUnitView { get => GetString(); set => SetValue(value); }
        /// <summary>
        /// The int properties from here on are stored through GetInt/SetValue. Nothing in this
        /// class checks their range.
        /// </summary>
        public int FrequencyTimes { get => GetInt(); set => SetValue(value); }
        public int NeedSkinTest { get => GetInt(); set => SetValue(value); }
        public int RegInvdFlag { get => GetInt(); set => SetValue(value); }
        public int InvdFlag { get => GetInt(); set => SetValue(value); }
        public int YzPropNo { get => GetInt(); set => SetValue(value); }
        public int ReceProp { get => GetInt(); set => SetValue(value); }
        public int IsLongDoctor { get => GetInt(); set => SetValue(value); }
        public int IsLongOrder { get => GetInt(); set => SetValue(value); }
        public int OrderType { get => GetInt(); set => SetValue(value); }
        public int IsShortDoctor { get => GetInt(); set => SetValue(value); }
        public int IsImmDoctor { get => GetInt(); set => SetValue(value); }
        public int YzStatus { get => GetInt(); set => SetValue(value); }
        public int Del { get => GetInt(); set => SetValue(value); }
        public int HosImplGroup { get => GetInt(); set => SetValue(value); }
        /// <summary>
        /// The decimal quantities from here on are stored through GetDecimal/SetValue and are not
        /// computed in this class.
        /// </summary>
        public decimal ItemQty { get => GetDecimal(); set => SetValue(value); }
        public decimal ReceptionCount { get => GetDecimal(); set => SetValue(value); }
        public decimal YzPreLong { get => GetDecimal(); set => SetValue(value); }
        public decimal ContinQty { get => GetDecimal(); set => SetValue(value); }
        /// <summary>
        /// RelaOrderNo and RelIntRelaNo use GetLong and are stored like the other fields.
        /// </summary>
        public long RelaOrderNo { get => GetLong(); set => SetValue(value); }
        public long RelIntRelaNo { get => GetLong(); set => SetValue(value); }
        public bool IsTempAdd { get => GetBool(); set => SetValue(value); }
        /// <summary>
        /// 库房标记（"F" 由药房发药）、收费状态及名称、医疗标志、类型、开立科室名称、自动停嘱与长期标记
        /// </summary>
        public string KuFang { get => GetString(); set => SetValue(value); }
        /// <summary>
        /// ChargeStatus and ChargeStatusName are stored separately. Setting one does not update the
        /// other.
        /// </summary>
        public int ChargeStatus { get => GetInt(); set => SetValue(value); }
        public string ChargeStatusName { get => GetString(); set => SetValue(value); }
        public string YzYlbz { get => GetString(); set => SetValue(value); }
        public string Type { get => GetString(); set => SetValue(value); }
        public string DepartName { get => GetString(); set => SetValue(value); }
        public int Auto { get => GetInt(); set => SetValue(value); }
        public int Long { get => GetInt(); set => SetValue(value); }
        /// <summary>
        /// 已停医嘱、出院、发药中；医嘱数量与费用；医嘱病历键
        /// </summary>
        public bool IsStopedYz { get => GetBool(); set => SetValue(value); }
        /// <summary>
        /// DisCharge and YzDispensing are separate flags, and this class never sets them from other
        /// fields.
        /// </summary>
        public bool DisCharge { get => GetBool(); set => SetValue(value); }
        public bool YzDispensing { get => GetBool(); set => SetValue(value); }
        /// <summary>
        /// Quantity and Farely are stored directly and are not computed from Price, Money or
        /// ItemQty.
        /// </summary>
        public decimal Quantity { get => GetDecimal(); set => SetValue(value); }
        public decimal Farely { get => GetDecimal(); set => SetValue(value); }
        public string YZ_BLKEY { get => GetString(); set => SetValue(value); }
        /// <summary>
        /// 手术医嘱标记、对应项目ID、本地保存状态、药品产品编码、医嘱类别分类编码（201药疗/202检验/203检查）
        /// </summary>
        public bool IsOpDoc { get => GetBool(); set => SetValue(value); }
        /// <summary>
        /// ProjectId is a long and IsLocalSave is an int, both read through their typed base
        /// getters.
        /// </summary>
        public long ProjectId { get => GetLong(); set => SetValue(value); }
        public int IsLocalSave { get => GetInt(); set => SetValue(value); }
        public string ProductCode { get => GetString(); set => SetValue(value); }
        /// <summary>
        /// yZLBFBM keeps its lower-case leading letter. It is stored as a string, so the category
        /// codes are never checked here.
        /// </summary>
        public string yZLBFBM { get => GetString(); set => SetValue(value); }
    }
}
