/*
 * Holds the filter values, lookup dictionaries, commands and selected rows for a list view whose
 * rows are typed dynamic. Every property except SelectedItems passes its own name as the key to
 * the base GetString, GetInt, GetBool, GetDateTime or GetValue readers and to the matching
 * setters. Most setters only store their value. QueryIndex and TimeIntervalIndex also execute
 * CommandRefresh with PageIndexStart after storing, so changing either one reloads the list. The
 * constructor only creates the SelectedItems collection.
 */
using System;
using System.Collections.Generic;
using RenneZa.Common.Command;
using RenneZa.Common.Fragments;
using RenneZa.Controls.Component;
using Renneza.Service.Client;

namespace RenneZa.His.YaoKu.Fragments
{
    /// <summary>
    /// 药库-入库明细
    /// </summary>

    public class RuKuQueryViewModel : ListViewModel<dynamic>
    {
        #region Model
        /// <summary>
        /// 入库单号
        /// </summary>
        public string WsjCode
        {
            // The getter and setter must pass the same key string; if they differed, a value
            // written here would never be read back.
            get
            {
                return GetString("WsjCode");
            }

            set
            {
                SetValue(value, "WsjCode");
            }
        }

        /// <summary>
        /// 院区
        /// </summary>
        public string HospitalCode
        {
            // Stored under its own key like WsjCode, with no refresh when it changes.
            get
            {
                return GetString("HospitalCode");
            }

            set
            {
                SetValue(value, "HospitalCode");
            }
        }



        /// <summary>
        /// 组件1
        /// </summary>
        public string TjFmtStr0
        {
            // TjFmtStr0 and TjFmtStr1 use separate keys, so setting one never changes the other.
            get
            {
                return GetString("TjFmtStr0");
            }

            set
            {
                SetValue(value, "TjFmtStr0");
            }
        }


        /// <summary>
        /// 药品名称
        /// </summary>
        public string DrugParamsStr
        {
            // DrugParamsStr and DrugName carry similar descriptions but use different keys, so
            // they are independent values.
            get
            {
                return GetString("DrugParamsStr");
            }

            set
            {
                SetValue(value, "DrugParamsStr");
            }
        }



        /// <summary>
        /// 组件2
        /// </summary>
        public string TjFmtStr1
        {
            get
            {
                return GetString("TjFmtStr1");
            }

            set
            {
                SetValue(value, "TjFmtStr1");
            }
        }




        /// <summary>
        /// 单位字典
        /// </summary>
        public Dictionary<object, object> Units
        {
            // The stored object is cast to Dictionary<object, object>. A null entry casts to null,
            // while an entry of any other type throws InvalidCastException on read. The other flat
            // dictionaries below follow the same rule.
            get
            {
                return (Dictionary<object, object>)GetValue("Units");
            }
            set
            {
                SetValue(value, "Units");
            }
        }
        /// <summary>
        /// 剂型字典
        /// </summary>
        public Dictionary<object, object> Dosages
        {
            get
            {
                return (Dictionary<object, object>)GetValue("Dosages");
            }
            set
            {
                SetValue(value, "Dosages");
            }
        }
        /// <summary>
        /// 药品大类字典
        /// </summary>
        public Dictionary<object, object> Classifies
        {
            get
            {
                return (Dictionary<object, object>)GetValue("Classifies");
            }
            set
            {
                SetValue(value, "Classifies");
            }
        }
        /// <summary>
        /// 材料类别
        /// </summary>
        public Dictionary<object, object> MaterialModes
        {
            get
            {
                return (Dictionary<object, object>)GetValue("MaterialModes");
            }
            set
            {
                SetValue(value, "MaterialModes");
            }
        }
        /// <summary>
        /// 药品临床用处字典 (抗菌药物分级使用管理字典)
        /// </summary>
        public IDictionary<string, IDictionary<object, object>> KVColumns
        {
            // Unlike the flat dictionaries, this maps a string key to an inner dictionary. It is
            // cast to the interface type, so any IDictionary implementation stored under the key
            // is accepted.
            get
            {
                return (IDictionary<string, IDictionary<object, object>>)GetValue("KVColumns");
            }
            set
            {
                SetValue(value, "KVColumns");
            }
        }
        /// <summary> 
        /// 产地字典
        /// </summary>
        public Dictionary<object, object> Places
        {
            get
            {
                return (Dictionary<object, object>)GetValue("Places");
            }
            set
            {
                SetValue(value, "Places");
            }
        }
        /// <summary>
        /// 进项方式
        /// </summary>
        public Dictionary<object, object> Queries
        {
            get
            {
                return (Dictionary<object, object>)GetValue("Queries");
            }
            set
            {
                SetValue(value, "Queries");
            }
        }
        /// <summary>
        /// 入出库类型
        /// </summary>
        public Dictionary<object, object> Waies
        {
            get
            {
                return (Dictionary<object, object>)GetValue("Waies");
            }
            set
            {
                SetValue(value, "Waies");
            }
        }
        /// <summary>
        /// 药品大类字典
        /// </summary>
        public Dictionary<object, object> Classes
        {
            // Classes and Classifies carry the same description but use distinct keys, so filling
            // one leaves the other unchanged.
            get
            {
                return (Dictionary<object, object>)GetValue("Classes");
            }
            set
            {
                SetValue(value, "Classes");
            }
        }




        /// <summary>
        /// 药品基数药标志字典
        /// </summary>
        public Dictionary<object, object> Basics
        {
            get
            {
                return (Dictionary<object, object>)GetValue("Basics");
            }
            set
            {
                SetValue(value, "Basics");
            }
        }
        /// <summary>
        /// 药房药库药剂科字典
        /// </summary>
        public Dictionary<object, object> Departments
        {
            get
            {
                return (Dictionary<object, object>)GetValue("Departments");
            }
            set
            {
                SetValue(value, "Departments");
            }
        }





        /// <summary>
        /// 领药科室名称选择项
        /// </summary>
        public int PlaceIndex
        {
            // Each Index property has a Value partner (PlaceIndex with PlaceValue, and likewise
            // Class, Basic, Way and Query). The two are stored separately, so nothing here keeps
            // the value in step with the index.
            get
            {
                return GetInt("PlaceIndex");
            }

            // Unlike QueryIndex, changing this index triggers no refresh in this class; the same
            // holds for ClassIndex, BasicIndex and WayIndex.
            set
            {
                SetValue(value, "PlaceIndex");
            }
        }
        /// <summary>
        /// 领药科室名称值
        /// </summary>
        public string PlaceValue
        {
            get
            {
                return GetString("PlaceValue");
            }

            set
            {
                SetValue(value, "PlaceValue");
            }
        }
        /// <summary>
        /// 药品分类选择项
        /// </summary>
        public int ClassIndex
        {
            get
            {
                return GetInt("ClassIndex");
            }

            set
            {
                SetValue(value, "ClassIndex");
            }
        }
        /// <summary>
        /// 药品大类值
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
        /// 药品基数药标志选择项
        /// </summary>
        public int BasicIndex
        {
            get
            {
                return GetInt("BasicIndex");
            }

            set
            {
                SetValue(value, "BasicIndex");
            }
        }
        /// <summary>
        /// 药品基数药标志值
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
        /// 入出库类型选择项
        /// </summary>
        public int WayIndex
        {
            get
            {
                return GetInt("WayIndex");
            }

            set
            {
                SetValue(value, "WayIndex");
            }
        }
        /// <summary>
        /// 入出库类型值
        /// </summary>
        public string WayValue
        {
            get
            {
                return GetString("WayValue");
            }

            set
            {
                SetValue(value, "WayValue");
            }
        }
        /// <summary>
        /// 进项方式
        /// </summary>
        public int QueryIndex
        {
            get
            {
                return GetInt("QueryIndex");
            }

            set
            {
                SetValue(value, "QueryIndex");
                // The value is stored before the refresh runs, so a refresh that reads QueryIndex
                // sees the new selection. For example, changing from 0 to 2 stores 2, then
                // executes CommandRefresh with PageIndexStart. Execute runs on every assignment,
                // even when the index is unchanged, because nothing here compares old and new. The
                // null-conditional call skips the reload while CommandRefresh is null.
                CommandRefresh?.Execute(PageIndexStart);
            }
        }
        /// <summary>
        /// 进项方式
        /// </summary>
        public string QueryValue
        {
            get
            {
                return GetString("QueryValue");
            }

            set
            {
                // Setting QueryValue stores only and does not refresh, even though QueryIndex
                // does.
                SetValue(value, "QueryValue");
            }
        }





        /// <summary>
        /// 起始日期
        /// </summary>
        public DateTime DateStart
        {
            get
            {
                // DateTime.Today is evaluated at each read, so the argument passed here changes at
                // midnight.
                return GetDateTime(DateTime.Today, "DateStart");
            }

            set
            {
                // Neither date setter compares DateStart with DateEnd, so a start later than the
                // end is accepted here.
                SetDateTime(value, "DateStart");
            }
        }

        /// <summary>
        /// 截至日期
        /// </summary>

        public DateTime DateEnd
        {
            get
            {
                // Passes the same DateTime.Today argument as DateStart.
                return GetDateTime(DateTime.Today, "DateEnd");
            }

            set
            {
                SetDateTime(value, "DateEnd");
            }
        }



        /// <summary>
        /// 时间选项
        /// </summary>
        public TimeInterval TimeIntervalIndex
        {

            get
            {
                // GetInt receives 3 along with the key, in the same position where the date
                // getters pass DateTime.Today. The int result is cast to the TimeInterval enum.
                return (TimeInterval)GetInt(3, "TimeIntervalIndex");
            }

            set
            {
                SetInt((int)value, "TimeIntervalIndex");
                // The enum is stored as its int value and the getter casts it back, so the enum's
                // numbering is what is kept. As with QueryIndex, storing comes first and the
                // refresh runs on every assignment when CommandRefresh is set.
                CommandRefresh?.Execute(PageIndexStart);
            }
        }


        /// <summary>
        /// 药品名称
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

        /// <summary>
        /// 审核人
        /// </summary>

        public string Auditor
        {
            get
            {
                // Auditor, Author, Producer and Supplier are text filters stored like WsjCode, and
                // none of their setters triggers a refresh.
                return GetString("Auditor");
            }

            set
            {
                SetValue(value, "Auditor");
            }
        }




        /// <summary>
        /// 制单人
        /// </summary>

        public string Author
        {
            get
            {
                return GetString("Author");
            }

            set
            {
                SetValue(value, "Author");
            }
        }

        /// <summary>
        /// 生产厂家
        /// </summary>
        public string Producer
        {
            get
            {
                return GetString("Producer");
            }

            set
            {
                SetValue(value, "Producer");
            }
        }

        /// <summary>
        /// 供应商
        /// </summary>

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
        /// 0-不包含结余数量--退药申请修改的
        /// </summary>
        public bool IsIncludeSurplus
        {
            get
            {
                // Read through GetBool by key; changing the flag does not reload the list from
                // this class.
                return GetBool("IsIncludeSurplus");
            }
            set
            {
                SetValue(value, "IsIncludeSurplus");
            }
        }
        #endregion

        /// <summary>
        /// 选中项
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<object> SelectedItems { get; set; }





        /// <summary>
        /// 查询
        /// </summary>
        public ActionCommand CommandSearch
        {
            get
            {
                // Commands use the same keyed storage as the filters and are cast to ActionCommand
                // on read. Any other stored type throws InvalidCastException, and a null entry
                // reads as null, so callers must check before executing.
                return (ActionCommand)GetValue("CommandSearch");
            }
            set
            {
                SetValue(value, "CommandSearch");
            }
        }
        /// <summary>
        /// Same keyed storage and cast as CommandSearch.
        /// </summary>
        public ActionCommand CommandPrint
        {
            get
            {
                return (ActionCommand)GetValue("CommandPrint");
            }
            set
            {
                SetValue(value, "CommandPrint");
            }
        }
        /// <summary>
        /// Same keyed storage and cast as CommandSearch.
        /// </summary>
        public ActionCommand CommandExcel
        {
            get
            {
                return (ActionCommand)GetValue("CommandExcel");
            }
            set
            {
                SetValue(value, "CommandExcel");
            }
        }

        /// <summary>
        /// Only SelectedItems is created here; the constructor gives no keyed property a value.
        /// </summary>
        public RuKuQueryViewModel()
        {
            // SelectedItems is a plain auto-property outside the keyed storage, so assigning a new
            // collection does not go through SetValue. Creating it here gives bindings a non-null
            // collection to add to, until a caller assigns null through the public setter.
            SelectedItems = new System.Collections.ObjectModel.ObservableCollection<object>();
        }
    }
}
