/*
 * Holds the search criteria, lookup tables, command slots and display options of an inventory
 * analysis list screen in the keyed value store inherited from ListViewModel<dynamic>. Every
 * property except OffsetDaySetting is a thin wrapper: its getter reads the base store by a string
 * key through GetString, GetBool or GetValue plus a cast, and its setter writes through SetValue
 * with the value first and the key second. No property has a backing field, so the base store is
 * the only state, and the key string is the only thing tying a getter to its setter. The class
 * creates none of its ActionCommand objects and fills none of its dictionaries; each holds
 * whatever has been written under its key.
 */
using System.Collections.Generic;
using RenneZa.Common;
using RenneZa.Common.Command;
using RenneZa.Common.Fragments;
using RenneZa.His.Common.Converter;

namespace RenneZa.His.YaoKu.Fragments
{
    /// <summary>
    /// 库存分析 ViewModel
    /// </summary>
    public class KuCunFenXiViewModel : ListViewModel<dynamic>
    {
        /// <summary>
        /// 偏移的天数
        /// </summary>
        public string OffsetDaySetting
        {
            // Read-only and computed on every read rather than stored, so no SetValue call ever
            // announces a change to it; it reflects PassedExpiryConverter.OffsetDays at the moment
            // it is read.
            get
            {
                // The static offset is inserted at placeholder {0}; for example, an OffsetDays of
                // 30 yields the label with "偏移30天" in the middle.
                return string.Format("还剩有效期设置(自动填充偏移{0}天)：", PassedExpiryConverter.OffsetDays);
            }
        }

        /// <summary>
        /// 请求参数
        /// </summary>
        public string RequestParam
        {
            get
            {
                // The key is "requestParam" in camelCase, unlike most keys here, which repeat the
                // property name exactly; anything reading the store directly by key must use this
                // spelling.
                return GetString("requestParam");
            }
            set
            {
                // Both arguments are strings here, so swapping value and key would still compile
                // and silently store the key text under the wrong name; keep the value-then-key
                // order used throughout.
                SetValue(value, "requestParam");
            }
        }

        /// <summary>
        /// 产品请求参数
        /// </summary>
        public string ProductRequestParam
        {
            get
            {
                // Also stored under a camelCase key, "productRequestParam", that differs from the
                // property name.
                return GetString("productRequestParam");
            }
            set
            {
                SetValue(value, "productRequestParam");
            }
        }

        /// <summary>
        /// 当前院区编码
        /// </summary>
        public string HospitalCode
        {
            get
            {
                // Getter and setter must use the identical key; changing it in only one accessor
                // splits reads from writes, and the getter would stop seeing what the setter
                // stores.
                return GetString("HospitalCode");
            }
            set
            {
                SetValue(value, "HospitalCode");
            }
        }

        /// <summary>
        /// 数据列表
        /// </summary>
        public IDictionary<string, IDictionary<object, object>> KVColumns
        {
            get
            {
                // The stored object is cast to the interface type, so any IDictionary<string,
                // IDictionary<object, object>> implementation is accepted. A stored null comes
                // back as null, and an object of an unrelated type throws InvalidCastException on
                // read.
                return (IDictionary<string, IDictionary<object, object>>)GetValue("KVColumns");
            }
            set
            {
                // The outer key is a string and each inner table maps object to object, so lookups
                // into the inner tables depend on the keys' own Equals rather than on any string
                // comparison.
                SetValue(value, "KVColumns");
            }
        }



        /// <summary>
        /// 检索条件控件是否显示重置
        /// </summary>
        public bool IsShowReset
        {
            get
            {
                // GetBool decides the result when the key has never been written, unlike
                // IsCheckedHasStock below, which supplies its own default.
                return GetBool("IsShowReset");
            }
            set
            {
                SetValue(value, "IsShowReset");
            }
        }

        /// <summary>
        /// 检索条件控件是否显示采购计划
        /// </summary>
        public bool IsShowProcurePlane
        {
            get
            {
                // Read through GetBool like IsShowReset, so both flags share the base class's
                // default for an unset key.
                return GetBool("IsShowProcurePlane");
            }
            set
            {
                SetValue(value, "IsShowProcurePlane");
            }
        }

        /// <summary>
        /// 药剂类别检索值
        /// </summary>
        public string DosageValue
        {
            get
            {
                // The selected value is kept as a plain string; nothing here checks it against the
                // entries in the Dosages dictionary.
                return GetString("DosageValue");
            }
            set
            {
                SetValue(value, "DosageValue");
            }
        }
        /// <summary>
        /// 药品分区检索值
        /// </summary>
        public string PlaceValue
        {
            get
            {
                // Like the other string criteria, the value is stored exactly as given, with no
                // trimming or validation.
                return GetString("PlaceValue");
            }
            set
            {
                SetValue(value, "PlaceValue");
            }
        }
        /// <summary>
        /// 药品管理属性检索值
        /// </summary>
        public string FareTypeValue
        {
            get
            {
                return GetString("FareTypeValue");
            }
            set
            {
                SetValue(value, "FareTypeValue");
            }
        }
        /// <summary>
        /// 药品管理分类检索值
        /// </summary>
        public string ClassValue
        {
            get
            {
                return GetString("ClassValue");
            }
            set
            {
                SetValue(value, "ClassValue");
            }
        }
        /// <summary>
        /// 药品管理基础检索值
        /// </summary>
        public string BasicValue
        {
            get
            {
                return GetString("BasicValue");
            }
            set
            {
                SetValue(value, "BasicValue");
            }
        }
        /// <summary>
        /// 药品名称检索值
        /// </summary>
        public string DrugName
        {
            get
            {
                return GetString("DrugName");
            }
            set
            {
                SetValue(value, "DrugName");
            }
        }
        //厂家检索值
        public string Producer
        {
            get
            {
                // Stored under the key "Producer", matching the property name like the
                // neighbouring criteria.
                return GetString("Producer");
            }
            set
            {
                SetValue(value, "Producer");
            }
        }
        //供应商检索值
        public string Supplier
        {
            get
            {
                return GetString("Supplier");
            }
            set
            {
                SetValue(value, "Supplier");
            }
        }

        /// <summary>
        /// “机构级库存”检索条件值
        /// </summary>
        public bool IsCheckedHasStock
        {
            get
            {
                // When GetValue yields null, the boxed true is unboxed instead, so a freshly
                // created model reports true. Once false has been set, the stored boxed false is
                // not null, and the getter returns false. A stored non-bool value throws
                // InvalidCastException.
                return (bool)(GetValue("IsCheckedHasStock") ?? true);
            }

            set
            {
                // Writing either value replaces the default permanently, because the null check in
                // the getter only applies while nothing usable is stored.
                SetValue(value, "IsCheckedHasStock");
            }
        }
        /// <summary>
        /// “低于最低库存”检索条件值
        /// </summary>
        public bool IsCheckedLowStock
        {
            get
            {
                // Unlike IsCheckedHasStock, this flag has no explicit default and relies on
                // GetBool for the unset case.
                return GetBool("IsCheckedLowStock");
            }

            set
            {
                SetValue(value, "IsCheckedLowStock");
            }
        }
        /// <summary>
        /// “还剩有效期”检索条件值
        /// </summary>
        public bool IsCheckedPassedExpire
        {
            get
            {
                // Paired with RemainPassedExpireDays: this flag and that text are separate keys,
                // and nothing here keeps them consistent.
                return GetBool("IsCheckedPassedExpire");
            }

            set
            {
                SetValue(value, "IsCheckedPassedExpire");
            }
        }
        /// <summary>
        /// “还剩有效期”文本值检索值
        /// </summary>
        public string RemainPassedExpireDays
        {
            get
            {
                // The remaining-days criterion is a string, not a number. Empty or non-numeric
                // text is accepted here, and any parsing is left to the code that uses it.
                return GetString("RemainPassedExpireDays");
            }
            set
            {
                SetValue(value, "RemainPassedExpireDays");
            }
        }
        /// <summary>
        /// “还剩库存”检索条件值
        /// </summary>
        public bool IsCheckedLeftStock
        {
            get
            {
                // Paired with the LeftStock text in the same way as the expiry flag and its day
                // count.
                return GetBool("IsCheckedLeftStock");
            }

            set
            {
                SetValue(value, "IsCheckedLeftStock");
            }
        }


        /// <summary>
        /// “还剩库存”文本值检索值
        /// </summary>
        public string LeftStock
        {
            get
            {
                // A string like RemainPassedExpireDays, so a value such as "abc" is stored without
                // complaint.
                return GetString("LeftStock");
            }
            set
            {
                SetValue(value, "LeftStock");
            }
        }

        public Dictionary<object, object> Places
        {
            get
            {
                // Cast to the concrete Dictionary<object, object>, not to an interface as with
                // KVColumns. Another IDictionary implementation written under this key by other
                // means would throw InvalidCastException on read, even though this setter only
                // accepts Dictionary.
                return (Dictionary<object, object>)GetValue("Places");
            }
            set
            {
                SetValue(value, "Places");
            }
        }

        public Dictionary<object, object> FareTypes
        {
            get
            {
                // Same concrete-type cast as Places; a stored null is returned as null rather than
                // as an empty dictionary.
                return (Dictionary<object, object>)GetValue("FareTypes");
            }
            set
            {
                SetValue(value, "FareTypes");
            }
        }

        public Dictionary<object, object> Classes
        {
            get
            {
                // The getter hands back the stored dictionary object itself, so mutating it
                // changes what every later read sees without any SetValue call.
                return (Dictionary<object, object>)GetValue("Classes");
            }
            set
            {
                SetValue(value, "Classes");
            }
        }

        /// <summary>
        /// 符合基本剂型值的剂型
        /// </summary>
        public Dictionary<object, object> Dosages
        {
            get
            {
                // Read with the same concrete-dictionary cast as the other lookup tables; callers
                // must handle null before the table has been assigned.
                return (Dictionary<object, object>)GetValue("Dosages");
            }
            set
            {
                SetValue(value, "Dosages");
            }
        }

        public Dictionary<object, object> Basics
        {
            get
            {
                // Same concrete-dictionary cast pattern as the other lookup tables.
                return (Dictionary<object, object>)GetValue("Basics");
            }
            set
            {
                SetValue(value, "Basics");
            }
        }

        public Dictionary<object, object> Units
        {
            get
            {
                // Same pattern; the value type is object, so entries need their own cast where
                // they are used.
                return (Dictionary<object, object>)GetValue("Units");
            }
            set
            {
                SetValue(value, "Units");
            }
        }

        /// <summary>
        /// 基药数据
        /// </summary>
        public Dictionary<object, object> JiXingDatas
        {
            get
            {
                // Kept under its own key, separate from the JiXing string criterion near the end
                // of the class.
                return (Dictionary<object, object>)GetValue("JiXingDatas");
            }
            set
            {
                SetValue(value, "JiXingDatas");
            }
        }

        /// <summary>
        /// 抗生素数据
        /// </summary>
        public Dictionary<object, object> KangShengSuDatas
        {
            get
            {
                // The lookup table and the selected KangShengSu value below use separate keys;
                // nothing here checks that the selection exists in the table.
                return (Dictionary<object, object>)GetValue("KangShengSuDatas");
            }
            set
            {
                SetValue(value, "KangShengSuDatas");
            }
        }

        /// <summary>
        /// 抗生素
        /// </summary>
        public string KangShengSu
        {
            get
            {
                // A plain string selection; it is not validated against KangShengSuDatas.
                return GetString("KangShengSu");
            }
            set
            {
                SetValue(value, "KangShengSu");
            }
        }

        /// <summary>
        /// 精神卫生数据
        /// </summary>
        public Dictionary<object, object> JinShenDatas
        {
            get
            {
                // Same separation as the antibiotic pair: the table and the JinShen selection are
                // independent entries in the store.
                return (Dictionary<object, object>)GetValue("JinShenDatas");
            }
            set
            {
                SetValue(value, "JinShenDatas");
            }
        }


        /// <summary>
        /// 精神卫生
        /// </summary>
        public string JinShen
        {
            get
            {
                return GetString("JinShen");
            }
            set
            {
                SetValue(value, "JinShen");
            }
        }

        /// <summary>
        /// 药品库存ID
        /// </summary>
        public string DrugStockId
        {
            get
            {
                // The identifier is held as a string, so no numeric format is enforced here.
                return GetString("DrugStockId");
            }
            set
            {
                SetValue(value, "DrugStockId");
            }
        }

        /// <summary>
        /// 库房ID
        /// </summary>
        public string StoreInId
        {
            get
            {
                // Stored and returned unchanged; an empty string and an unset key are
                // distinguished only by what GetString does.
                return GetString("StoreInId");
            }
            set
            {
                SetValue(value, "StoreInId");
            }
        }

        /// <summary>
        /// 全部检索属性数据
        /// </summary>
        public Dictionary<object, object> TrueFalseDatas
        {
            get
            {
                // Another object-to-object table read with a concrete Dictionary cast.
                return (Dictionary<object, object>)GetValue("TrueFalseDatas");
            }
            set
            {
                SetValue(value, "TrueFalseDatas");
            }
        }

        /// <summary>
        /// 用药模式
        /// </summary>
        public Dictionary<object, object> MaterialModes
        {
            get
            {
                // Same pattern; a stored value of another type throws on read rather than
                // returning null.
                return (Dictionary<object, object>)GetValue("MaterialModes");
            }
            set
            {
                SetValue(value, "MaterialModes");
            }
        }
      
        /// <summary>
        /// 暂停使用状态选项
        /// </summary>
        public string ZanTing
        {
            get
            {
                // A string option rather than a bool, so whatever values the bound control uses
                // pass through unchanged.
                return GetString("ZanTing");
            }
            set
            {
                SetValue(value, "ZanTing");
            }
        }
        /// <summary>
        /// 冻结状态选项
        /// </summary>
        public string Frozen
        {
            get
            {
                // Stored as a string under "Frozen", independent of the CommandFrozen entry below,
                // which uses its own key.
                return GetString("Frozen");
            }
            set
            {
                SetValue(value, "Frozen");
            }
        }

        /// <summary>
        /// 详细统计命令
        /// </summary>
        public ActionCommand CommandDetail
        {
            // Every command getter casts whatever is stored under its key: a stored null yields a
            // null command, and any other type throws InvalidCastException.
            get { return (ActionCommand)GetValue("CommandDetail"); }
            set { SetValue(value, "CommandDetail"); }
        }

        /// <summary>
        /// 汇总统计命令
        /// </summary>
        public ActionCommand CommandSumDetail
        {
            get { return (ActionCommand)GetValue("CommandSumDetail"); }
            // Uses its own key, distinct from CommandDetail, so the detail and summary commands
            // can be assigned independently.
            set { SetValue(value, "CommandSumDetail"); }
        }

        /// <summary>
        /// 重置
        /// </summary>
        public ActionCommand CommandSumReset
        {
            get { return (ActionCommand)GetValue("CommandSumReset"); }
            // CommandSumReset and CommandReset share a summary text but are separate keys holding
            // separate command objects.
            set { SetValue(value, "CommandSumReset"); }
        }


        /// <summary>
        /// 检索
        /// </summary>
        public ActionCommand CommandSearch
        {
            // Assigning a new command replaces the stored one under "CommandSearch"; the previous
            // instance is not reused.
            get { return (ActionCommand)GetValue("CommandSearch"); }
            set { SetValue(value, "CommandSearch"); }
        }
        /// <summary>
        /// 导出为Excel命令
        /// </summary>
        public ActionCommand CommandExcel
        {
            get { return (ActionCommand)GetValue("CommandExcel"); }
            set { SetValue(value, "CommandExcel"); }
        }
        /// <summary>
        /// 打印命令
        /// </summary>
        public ActionCommand CommandPrint
        {
            get { return (ActionCommand)GetValue("CommandPrint"); }
            set { SetValue(value, "CommandPrint"); }
        }
        /// <summary>
        /// 分级统计界面
        /// </summary>
        public ActionCommand CommandBranch
        {
            get { return (ActionCommand)GetValue("CommandBranch"); }
            set { SetValue(value, "CommandBranch"); }
        }
        /// <summary>
        /// Stored under "CommandFrozen", a different key from the Frozen string option above.
        /// </summary>
        public ActionCommand CommandFrozen
        {
            get { return (ActionCommand)GetValue("CommandFrozen"); }
            set { SetValue(value, "CommandFrozen"); }
        }
        /// <summary>
        /// 库存筛选
        /// </summary>
        public ActionCommand CommandStorage
        {
            get { return (ActionCommand)GetValue("CommandStorage"); }
            set { SetValue(value, "CommandStorage"); }
        }
        /// <summary>
        /// 重置
        /// </summary>
        public ActionCommand CommandReset
        {
            // Distinct from CommandSumReset; assigning one leaves the other untouched.
            get { return (ActionCommand)GetValue("CommandReset"); }
            set { SetValue(value, "CommandReset"); }
        }

        /// <summary>
        /// 条码检索
        /// </summary>
        public ActionCommand CommandBarCode
        {
            get { return (ActionCommand)GetValue("CommandBarCode"); }
            set { SetValue(value, "CommandBarCode"); }
        }

        /// <summary>
        /// 生产厂家/产品线检索
        /// </summary>
        public ActionCommand CommandPeriod
        {
            // Follows the same cast-on-read rule as the other commands.
            get { return (ActionCommand)GetValue("CommandPeriod"); }
            set { SetValue(value, "CommandPeriod"); }
        }

        /// <summary>
        /// 停止使用检索
        /// </summary>
        public ActionCommand CommandStopUse
        {
            get { return (ActionCommand)GetValue("CommandStopUse"); }
            set { SetValue(value, "CommandStopUse"); }
        }

        /// <summary>
        /// 停止使止领用检索
        /// </summary>
        public ActionCommand CommandStopRecord
        {
            // Separate from CommandStopUse; each of the two commands has its own key.
            get { return (ActionCommand)GetValue("CommandStopRecord"); }
            set { SetValue(value, "CommandStopRecord"); }
        }

        /// <summary>
        /// 采购计划检索
        /// </summary>
        public ActionCommand CommandProcurePlane
        {
            get { return (ActionCommand)GetValue("CommandProcurePlane"); }
            set { SetValue(value, "CommandProcurePlane"); }
        }

        /// <summary>
        /// 箱号检索
        /// </summary>
        public ActionCommand CommandContainerNumber
        {
            get { return (ActionCommand)GetValue("CommandContainerNumber"); }
            set { SetValue(value, "CommandContainerNumber"); }
        }
        /// <summary>
        /// 查询条件，重置按钮清空
        /// </summary>
        public string InValue
        {
            // This class clears nothing itself. A reset affects this value only if something
            // writes a new value through the setter or the same key, and the same holds for every
            // criterion marked this way below.
            get { return GetString("InValue"); }
            set { SetValue(value, "InValue"); }
        }

        /// <summary>
        /// 查询条件，重置按钮清空
        /// </summary>
        public string OutValue
        {
            get { return GetString("OutValue"); }
            set { SetValue(value, "OutValue"); }
        }

        /// <summary>
        /// 查询条件，重置按钮清空
        /// </summary>
        public string TakeStockValue
        {
            // Like the other criteria in this group, the value is stored as text, so numeric input
            // is neither parsed nor range-checked here.
            get { return GetString("TakeStockValue"); }
            set { SetValue(value, "TakeStockValue"); }
        }

        /// <summary>
        /// 查询条件，重置按钮清空
        /// </summary>
        public string LowStockValue
        {
            get { return GetString("LowStockValue"); }
            set { SetValue(value, "LowStockValue"); }
        }

        /// <summary>
        /// 查询条件，重置按钮清空
        /// </summary>
        public string LargestStockValue
        {
            // LargestStockValue and MaxStockValue are two different keys; setting one does not
            // change the other.
            get { return GetString("LargestStockValue"); }
            set { SetValue(value, "LargestStockValue"); }
        }

        /// <summary>
        /// 查询条件，重置按钮清空
        /// </summary>
        public string MaxStockValue
        {
            get { return GetString("MaxStockValue"); }
            set { SetValue(value, "MaxStockValue"); }
        }

        /// <summary>
        /// 查询条件，重置按钮清空
        /// </summary>
        public string TradeValue
        {
            get { return GetString("TradeValue"); }
            set { SetValue(value, "TradeValue"); }
        }

        /// <summary>
        /// 查询条件，重置按钮清空
        /// </summary>
        public string SortValue
        {
            get { return GetString("SortValue"); }
            set { SetValue(value, "SortValue"); }
        }

        /// <summary>
        /// 查询条件，重置按钮清空
        /// </summary>
        public string KuCunCount
        {
            // A count held as a string; "0", an empty string and non-numeric text are all stored
            // as given.
            get { return GetString("KuCunCount"); }
            set { SetValue(value, "KuCunCount"); }
        }

        /// <summary>
        /// 查询条件，重置按钮清空
        /// </summary>
        public string MisNum
        {
            get { return GetString("MisNum"); }
            set { SetValue(value, "MisNum"); }
        }

        /// <summary>
        /// 查询条件，重置按钮清空
        /// </summary>
        public string QiHaoNum
        {
            get { return GetString("QiHaoNum"); }
            set { SetValue(value, "QiHaoNum"); }
        }

        /// <summary>
        /// 查询条件，重置按钮清空
        /// </summary>
        public string PiHaoNum
        {
            get { return GetString("PiHaoNum"); }
            set { SetValue(value, "PiHaoNum"); }
        }

        /// <summary>
        /// 查询条件，重置按钮清空
        /// </summary>
        public string DaYinTypeValue
        {
            // DaYinTypeValue and DayaType below are stored under different keys and are
            // independent of each other.
            get { return GetString("DaYinTypeValue"); }
            set { SetValue(value, "DaYinTypeValue"); }
        }

        /// <summary>
        /// 查询条件，重置按钮清空
        /// </summary>
        public string ProcureDays
        {
            get { return GetString("ProcureDays"); }
            set { SetValue(value, "ProcureDays"); }
        }

        /// <summary>
        /// 查询条件，重置按钮清空
        /// </summary>
        public string KeyWord
        {
            get { return GetString("KeyWord"); }
            set { SetValue(value, "KeyWord"); }
        }

        /// <summary>
        /// 查询条件，重置按钮清空
        /// </summary>
        public string MiaoShu
        {
            get { return GetString("MiaoShu"); }
            set { SetValue(value, "MiaoShu"); }
        }

        /// <summary>
        /// 查询条件，重置按钮清空
        /// </summary>
        public string LastTime
        {
            // A time held as text, so any date format or parsing is decided by the code that reads
            // it.
            get { return GetString("LastTime"); }
            set { SetValue(value, "LastTime"); }
        }

        /// <summary>
        /// 查询条件，重置按钮清空
        /// </summary>
        public string DangQianKeCun
        {
            get { return GetString("DangQianKeCun"); }
            set { SetValue(value, "DangQianKeCun"); }
        }

        /// <summary>
        /// 查询条件，重置按钮清空
        /// </summary>
        public string DayaType
        {
            // The key "DayaType" must match exactly in both accessors; it is not the same entry as
            // DaYinTypeValue.
            get { return GetString("DayaType"); }
            set { SetValue(value, "DayaType"); }
        }

        /// <summary>
        /// 查询条件，重置按钮清空
        /// </summary>
        public string YaoPinShuXing
        {
            get { return GetString("YaoPinShuXing"); }
            set { SetValue(value, "YaoPinShuXing"); }
        }

        /// <summary>
        /// 查询条件，重置按钮清空
        /// </summary>
        public string ShenPiWenHao
        {
            get { return GetString("ShenPiWenHao"); }
            set { SetValue(value, "ShenPiWenHao"); }
        }

        /// <summary>
        /// 查询条件，重置按钮清空
        /// </summary>
        public string YongFaMC
        {
            get { return GetString("YongFaMC"); }
            set { SetValue(value, "YongFaMC"); }
        }

        /// <summary>
        /// 查询条件，重置按钮清空
        /// </summary>
        public string ZuiDaJiLiang
        {
            get { return GetString("ZuiDaJiLiang"); }
            set { SetValue(value, "ZuiDaJiLiang"); }
        }

        /// <summary>
        /// 查询条件，重置按钮清空
        /// </summary>
        public string BFengJian
        {
            get { return GetString("BFengJian"); }
            set { SetValue(value, "BFengJian"); }
        }

        /// <summary>
        /// 查询条件，重置按钮清空
        /// </summary>
        public string ShiYongReYuan
        {
            get { return GetString("ShiYongReYuan"); }
            set { SetValue(value, "ShiYongReYuan"); }
        }

        /// <summary>
        /// 查询条件，重置按钮清空
        /// </summary>
        public string JiXing
        {
            // This string criterion is a separate entry from the JiXingDatas lookup table.
            get { return GetString("JiXing"); }
            set { SetValue(value, "JiXing"); }
        }

        /// <summary>
        /// 查询条件，重置按钮清空
        /// </summary>
        public bool IsGive
        {
            // Unlike the string criteria before it, this one is a bool read through GetBool, so
            // its unset result comes from the base class rather than from an explicit default.
            get { return GetBool("IsGive"); }
            set { SetValue(value, "IsGive"); }
        }
    }
}
