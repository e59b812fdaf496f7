namespace RenneZa.His.YaoKu.Fragments
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Runtime.CompilerServices;
    using System.Windows.Markup;
    using RenneZa.Common.Command;
    using RenneZa.Common.Fragments;
    using RenneZa.Controls.Component;
    using RenneZa.His.YaoKu.Model;
    using RenneZa.Common;
    using Newtonsoft.Json;

#if false // An empty piece of the requisition page YaoFangShenLingFragment: the page is built in code (YaoFangShenLingFragment.Layout.cs), with no XAML, so nothing holds IComponentConnector.Connect; the view model below is built.
    public partial class YaoFangShenLingFragment : FragmentList, IComponentConnector
    {
    }
#endif

    /// <summary>
    /// View model for the drug stock movement list. Every property below keeps its value in the
    /// base store under a key built from a number. A getter and its setter must pass the same
    /// number, or reads and writes land on different entries.
    /// </summary>
    public class YaoPinJinXiaoViewModel : ListViewModel<YaoPinJinXiaoView>
    {
        /// <summary>
        /// This is a plain field rather than an entry in the base store, so assigning it does not
        /// go through SetValue.
        /// </summary>
        public List<dynamic> DictYaoPinDatas;

        public string WsjCode
        {
            get
            {
                return base.GetString(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(0xB8C));
            }
            set
            {
                base.SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(0xB8C));
            }
        }

        /// <summary>
        /// 医院
        /// </summary>
        public string HospitalCode
        {
            get
            {
                return base.GetString(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(0x8AA));
            }
            set
            {
                base.SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(0x8AA));
            }
        }
        /// <summary>
        /// 药品参数
        /// </summary>
        public string DrugParamsStr
        {
            get
            {
                return base.GetString(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(0x206A));
            }
            set
            {
                base.SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(0x206A));
            }
        }

        public string DrugName
        {
            get
            {
                return base.GetString(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(0x518));
            }
            set
            {
                this.SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(0x518));
            }
        }

        public string DrugId
        {
            get
            {
                return base.GetString(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(0x34a8));
            }
            set
            {
                this.SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(0x34a8));
            }
        }

        public string DrugSpecs
        {
            get
            {
                return base.GetString(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(0x52c));
            }
            set
            {
                this.SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(0x52c));
            }
        }

        public string DrugBatch
        {
            get
            {
                return base.GetString(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(0x34b8));
            }
            set
            {
                this.SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(0x34b8));
            }
        }

        public string DrugStockId
        {
            get
            {
                return base.GetString(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(0x4ea));
            }
            set
            {
                this.SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(0x4ea));
            }
        }
        /// <summary>
        /// Column lookups by name. The cast throws if the stored value is not this dictionary type.
        /// An unset entry gives null, as for the other lookup lists below.
        /// </summary>
        public IDictionary<string, IDictionary<object, object>> KVColumns
        {
            get
            {
                return (IDictionary<string, IDictionary<object, object>>)base.GetValue(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(0xc08));
            }
            set
            {
                base.SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(0xc08));
            }
        }
        public Dictionary<object, object> Places
        {
            get
            {
                return (Dictionary<object, object>)base.GetValue(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(0xc1e));
            }
            set
            {
                base.SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(0xc1e));
            }
        }
        public Dictionary<object, object> Classes
        {
            get
            {
                return (Dictionary<object, object>)base.GetValue(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(0xc4e));
            }
            set
            {
                base.SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(0xc4e));
            }
        }

        /// <summary>
        /// Unset dates fall back to today, so DateStart and DateEnd both begin on the same day and
        /// the default range covers one day. Nothing here checks that DateStart is not after
        /// DateEnd.
        /// </summary>
        public DateTime DateStart
        {
            get
            {
                return (DateTime)this.GetDateTime(DateTime.Today, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(0xd9c));
            }
            set
            {
                this.SetDateTime(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(0xd9c));
            }
        }
        public DateTime DateEnd
        {
            get
            {
                return (DateTime)this.GetDateTime(DateTime.Today, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(0xdb2));
            }
            set
            {
                this.SetDateTime(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(0xdb2));
            }
        }
        public TimeInterval TimeIntervalIndex
        {
            get
            {
                // An unset entry reads as 3 cast to TimeInterval.
                return (TimeInterval)base.GetInt(3, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(0xdc4));
            }
            set
            {
                // The interval is stored first so the refresh below reads the new value. If
                // CommandRefresh is null, no refresh runs.
                base.SetInt((int)value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(0xdc4));
                // Every assignment reloads from PageIndexStart, even when the same interval is set
                // again.
                base.CommandRefresh?.Execute(base.PageIndexStart);
            }
        }
        public Dictionary<object, object> Units
        {
            get
            {
                return (Dictionary<object, object>)base.GetValue(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(0xbca));
            }
            set
            {
                base.SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(0xbca));
            }
        }
        public Dictionary<object, object> Dosages
        {
            get
            {
                return (Dictionary<object, object>)base.GetValue(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(0xbd8));
            }
            set
            {
                base.SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(0xbd8));
            }
        }
        public Dictionary<object, object> Classifies
        {
            get
            {
                return (Dictionary<object, object>)base.GetValue(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(0x2088));
            }
            set
            {
                base.SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(0x2088));
            }
        }
        public Dictionary<object, object> QueryType
        {
            get
            {
                return (Dictionary<object, object>)base.GetValue(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(0x34ce));
            }
            set
            {
                base.SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(0x34ce));
            }
        }
        public Dictionary<object, object> MaterialModes
        {
            get
            {
                return (Dictionary<object, object>)base.GetValue(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(0xbea));
            }
            set
            {
                base.SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(0xbea));
            }
        }
        public string QueryTypeValue
        {
            get
            {
                // An unset value reads as the same string the setter tests in its first branch, so
                // that query type is the default. This fallback does not set QueryTypeA or
                // QueryTypeB, and both read false until a value is assigned.
                return (string)(this.GetValue(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(0x34e4)) ?? btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(0x454));
            }
            set
            {
                this.SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(0x34e4));
                // Rows are dropped on every assignment, even of the same value. A null Items is
                // skipped.
                base.Items?.Clear();
                // The match is ordinal and case-sensitive. A value matching neither string,
                // including null, leaves both flags as they were, so they may still describe the
                // previous query type.
                if(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(0x454).Equals(value))
                {
                    this.QueryTypeA = true;
                    this.QueryTypeB = false;
                }
                else
                if(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(0x346).Equals(value))
                {
                    this.QueryTypeA = false;
                    this.QueryTypeB = true;
                }
            }
        }
        public bool QueryTypeA
        {
            get
            {
                // An unset flag reads false. A stored value that is not a bool makes the cast
                // throw.
                return (bool)(this.GetValue(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(0x3504)) ?? (object)false);
            }
            set
            {
                this.SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(0x3504));
            }
        }
        public bool QueryTypeB
        {
            get
            {
                return (bool)(this.GetValue(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(0x351c)) ?? (object)false);
            }
            set
            {
                this.SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(0x351c));
            }
        }
        public int PlaceIndex
        {
            get
            {
                return base.GetInt(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(0xc70));
            }
            set
            {
                this.SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(0xc70));
            }
        }
        public string PlaceValue
        {
            get
            {
                return base.GetString(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(0xc88));
            }
            set
            {
                this.SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(0xc88));
            }
        }
        public int ClassIndex
        {
            get
            {
                return base.GetInt(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(0xca0));
            }
            set
            {
                this.SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(0xca0));
            }
        }
        public string ClassValue
        {
            get
            {
                return base.GetString(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(0xcb8));
            }
            set
            {
                this.SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(0xcb8));
            }
        }

        /// <summary>
        /// Commands are read back from the store and are null until assigned.
        /// </summary>
        public ActionCommand CommandSearch
        {
            get
            {
                return (ActionCommand)base.GetValue(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(0xe68));
            }
            set
            {
                this.SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(0xe68));
            }
        }
        public ActionCommand CommandPrint
        {
            get
            {
                return (ActionCommand)base.GetValue(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(0xe86));
            }
            set
            {
                this.SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(0xe86));
            }
        }
        public ActionCommand CommandExcel
        {
            get
            {
                return (ActionCommand)base.GetValue(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(0xea2));
            }
            set
            {
                this.SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(0xea2));
            }
        }
        public YaoPinJinXiaoViewModel()
        {
            cJxwT5Abi5ieaPFhYb.VGBw0HDkD6ecRxNgrT.eXmyxSGzp0Nbs();
        }
    }
}
