/*
 * Holds the state of a common-settings screen: flags, lock time, printer and card-reader choices,
 * and department and station options. Every property is read and written through the base class's
 * GetValue/SetValue, keyed by the property's own name. The constructor sets fixed defaults.
 * InitData then fills each option dictionary from configuration, a remote dictionary service, the
 * installed printers, the hospital code and the local department cache, and turns saved
 * configuration into selected values or list positions. InitData is async void, so callers cannot
 * await it, and its failures appear only as its own alert.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using RenneZa.Common.Command;
using RenneZa.His.Common;
using RenneZa.His.Common.HisCache;
using RenneZa.His.Common.Util;
using RenneZa.His.Models.Db;
using Renneza.Service.Client;
using RenneZa.Controls.Component;
using System.Dynamic;

namespace RenneZa.Admin.Fragments.Setting
{
    /// <summary>
    ///     系统设置-常用设置
    /// </summary>

    public class SettingsCommonViewModel : Common.Model.View.ViewModelModule
    {
        public bool IsAutoCloseMenu
        {
            get => GetBool(nameof(IsAutoCloseMenu));
            set => SetValue(value, nameof(IsAutoCloseMenu));
        }

        public Dictionary<object, object> TopShowTypeMap
        {
            get => (Dictionary<object, object>)GetValue(nameof(TopShowTypeMap));
            set => SetValue(value, nameof(TopShowTypeMap));
        }

        public int TopShowType
        {
            get => GetInt(nameof(TopShowType));
            set => SetValue(value, nameof(TopShowType));
        }

        public int LockTime
        {
            get => GetInt(nameof(LockTime));
            set => SetValue(value, nameof(LockTime));
        }

        /// <summary>
        /// The setter also copies the value to SearchBox.IsUseSpaceSearch, so this flag changes
        /// search-box behaviour beyond this view model.
        /// </summary>
        public bool IsUseSpaceSearch
        {
            get => GetBool(nameof(IsUseSpaceSearch));
            set
            {
                // The value is stored first and then pushed on. The constructor's false is
                // therefore also written to SearchBox each time an instance is built.
                SetValue(value, nameof(IsUseSpaceSearch));
                SearchBox.IsUseSpaceSearch = value;

            }

        }

        public Dictionary<object, object> MzYzLxDict
        {
            get => (Dictionary<object, object>)GetValue(nameof(MzYzLxDict));
            set => SetValue(value, nameof(MzYzLxDict));
        }

        public int SelMzYzLxIndex
        {
            get => GetInt(nameof(SelMzYzLxIndex));
            set => SetValue(value, nameof(SelMzYzLxIndex));
        }

        public string SelMzYzLxValue
        {
            get => GetString(nameof(SelMzYzLxValue));
            set => SetValue(value, nameof(SelMzYzLxValue));
        }

        public Dictionary<object, object> PrinterDict
        {
            get => (Dictionary<object, object>)GetValue(nameof(PrinterDict));
            set => SetValue(value, nameof(PrinterDict));
        }

        /// <summary>
        /// This and the other Sel…PrinterIndex properties hold zero-based positions in
        /// PrinterDict's enumerated entries, not PrinterDict keys. They are -1 when a saved printer
        /// name is not found.
        /// </summary>
        public int SelMzfpPrinterIndex
        {
            get => GetInt(nameof(SelMzfpPrinterIndex));
            set => SetValue(value, nameof(SelMzfpPrinterIndex));
        }

        public string SelMzfpPrinterValue
        {
            get => GetString(nameof(SelMzfpPrinterValue));
            set => SetValue(value, nameof(SelMzfpPrinterValue));
        }

        public int SelYjjPrinterIndex
        {
            get => GetInt(nameof(SelYjjPrinterIndex));
            set => SetValue(value, nameof(SelYjjPrinterIndex));
        }

        public string SelYjjPrinterValue
        {
            get => GetString(nameof(SelYjjPrinterValue));
            set => SetValue(value, nameof(SelYjjPrinterValue));
        }

        public int SelZyfpPrinterIndex
        {
            get => GetInt(nameof(SelZyfpPrinterIndex));
            set => SetValue(value, nameof(SelZyfpPrinterIndex));
        }

        public string SelZyfpPrinterValue
        {
            get => GetString(nameof(SelZyfpPrinterValue));
            set => SetValue(value, nameof(SelZyfpPrinterValue));
        }

        public string MzfpPrinter
        {
            get => GetString(nameof(MzfpPrinter));
            set => SetValue(value, nameof(MzfpPrinter));
        }

        public string YjjPrinter
        {
            get => GetString(nameof(YjjPrinter));
            set => SetValue(value, nameof(YjjPrinter));
        }

        public string ZyfpPrinter
        {
            get => GetString(nameof(ZyfpPrinter));
            set => SetValue(value, nameof(ZyfpPrinter));
        }

        public bool IsReportPageSettingEnable
        {
            get => GetBool(nameof(IsReportPageSettingEnable));
            set => SetValue(value, nameof(IsReportPageSettingEnable));
        }

        public string LocalIpAddress
        {
            get => GetString(nameof(LocalIpAddress));
            set => SetValue(value, nameof(LocalIpAddress));
        }

        public Dictionary<object, object> CardReaderDict
        {
            get => (Dictionary<object, object>)GetValue(nameof(CardReaderDict));
            set => SetValue(value, nameof(CardReaderDict));
        }

        public int SelCardReaderIndex
        {
            get => GetInt(nameof(SelCardReaderIndex));
            set => SetValue(value, nameof(SelCardReaderIndex));
        }

        public string SelCardReaderValue
        {
            get => GetString(nameof(SelCardReaderValue));
            set => SetValue(value, nameof(SelCardReaderValue));
        }

        public Dictionary<object, object> DeptMap
        {
            get => (Dictionary<object, object>)GetValue(nameof(DeptMap));
            set => SetValue(value, nameof(DeptMap));
        }
        public string DeptValue
        {
            get => GetString(nameof(DeptValue));
            set => SetValue(value, nameof(DeptValue));
        }

        public Dictionary<object, object> ZyStationDefaultMap
        {
            get => (Dictionary<object, object>)GetValue(nameof(ZyStationDefaultMap));
            set => SetValue(value, nameof(ZyStationDefaultMap));
        }

        public string ZyStationDefault
        {
            get => GetString(nameof(ZyStationDefault));
            set => SetValue(value, nameof(ZyStationDefault));
        }

        /// <summary>
        /// The getter builds a new ActionCommand on every read, so each binding gets its own
        /// instance.
        /// </summary>
        public ICommand CommandMenuTheme
        {
            get
            {
                ICommand cmd = new ActionCommand(param =>
                {
                    System.Windows.Forms.ColorDialog dlg = new System.Windows.Forms.ColorDialog();
                    if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)

                    {

                        System.Drawing.SolidBrush DrawBrush = new System.Drawing.SolidBrush(dlg.Color);
                        // Copies the A, R, G and B channels of the Windows Forms colour into a WPF
                        // Color, because the two libraries use different colour types.
                        System.Windows.Media.SolidColorBrush myBrush = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(DrawBrush.Color.A, DrawBrush.Color.R, DrawBrush.Color.G, DrawBrush.Color.B));

                    }
                });
                return cmd;
            }
        }

        /// <summary>
        /// These are the defaults before InitData runs: a 60 lock time, auto-close on, space search
        /// off and the report page setting off.
        /// </summary>
        public SettingsCommonViewModel()
        {
            this.LockTime = 60;
            this.IsAutoCloseMenu = true;
            this.IsUseSpaceSearch = false;
            this.IsReportPageSettingEnable = false;
        }

        public async void InitData()
        {
            try
            {
                // The keys are the strings "0" and "1", while TopShowType below is an int read
                // from configuration with a default of 1.
                this.TopShowTypeMap = new Dictionary<object, object>()
                {
                    {"0", "不置顶"},
                    {"1", "置顶"}
                };
                this.TopShowType = HisConfiguration.GetIntConfig("首页显示方式", 1);

                // Fetches the dictionary types for the SysConstant.MZ code from the service. The
                // code is passed as the dictCode path argument.
                var dictTypes = await ServiceRequestV2.Get().Arg("dictCode", SysConstant.MZ.ToString()).RequestList<GyDictYzType>("/his/v2/opYzDict/dictYzType/{dictCode}");
                // ItemCode becomes the key and ItemName the display text. A duplicate ItemCode
                // makes ToDictionary throw, which jumps to the catch and skips every later step.
                this.MzYzLxDict = dictTypes.ToDictionary(a => (object)a.ItemCode, a => (object)a.ItemName);

                // The saved value is applied only when it is non-empty. Otherwise SelMzYzLxValue
                // keeps whatever it held before.
                var mzYzLxVal = HisConfiguration.GetConfig("预置的诊疗类型", "");
                if (!string.IsNullOrEmpty(mzYzLxVal) && mzYzLxVal.Length > 0)
                {
                    this.SelMzYzLxValue = mzYzLxVal;
                }

                // When no printers are returned, PrinterDict is not assigned here and none of the
                // three printer indices is touched.
                var prtList = HisUtils.GetAllPrinter();
                if (prtList != null && prtList.Count > 0)
                {
                    this.PrinterDict = new Dictionary<object, object>();
                    // Keys start at 1 and values are printer names. With printers "A" and "B", the
                    // entries are 1→"A" and 2→"B".
                    var idx = 1;
                    foreach (var prt in prtList)
                    {
                        this.PrinterDict.Add(idx++, prt);
                    }

                    var mzfpPrinter = HisConfiguration.GetConfig("门诊发票打印机", "");
                    if (!string.IsNullOrWhiteSpace(mzfpPrinter))
                    {
                        // Matches the saved name against the values and returns a list position.
                        // Continuing the example, saved "B" gives index 1, which is not key 2. An
                        // unknown name gives -1.
                        this.SelMzfpPrinterIndex = PrinterDict.ToList().FindIndex(c => object.Equals(c.Value, mzfpPrinter));
                    }

                    var yjjPrinter = HisConfiguration.GetConfig("住院医疗发票打印机", "");
                    if (!string.IsNullOrWhiteSpace(yjjPrinter))
                    {
                        this.SelYjjPrinterIndex = PrinterDict.ToList().FindIndex(c => object.Equals(c.Value, yjjPrinter));
                    }

                    var zyfpPrinter = HisConfiguration.GetConfig("住院发票打印机", "");
                    if (!string.IsNullOrWhiteSpace(zyfpPrinter))
                    {
                        this.SelZyfpPrinterIndex = PrinterDict.ToList().FindIndex(c => object.Equals(c.Value, zyfpPrinter));
                    }
                }

                // The entry with the empty key is the no-reader option and always comes first, at
                // position 0.
                this.CardReaderDict = new Dictionary<object, object>()
                {
                    {"", "不使用读卡器"},
                };

                // Extra reader options depend on the hospital code prefix. For any other prefix,
                // only the no-reader entry exists.
                if (His.Common.His.his.HospitalCode.StartsWith("ztyy"))
                {
                    this.CardReaderDict.Add("dk-config.config", "读卡读取身份证");
                }
                else if (His.Common.His.his.HospitalCode.StartsWith("gdkt"))
                {
                    this.CardReaderDict.Add("gdkt-yi-config.config", "医保卡遇卡走医保");
                    this.CardReaderDict.Add("gdkt-ic-config.config", "医保卡走自费");
                    this.CardReaderDict.Add("gdkt-id-config.config", "身份证走自费");
                }

                string cardReaderVal = HisConfiguration.GetConfig("gy_login_CardReader", "");
                if (!string.IsNullOrWhiteSpace(cardReaderVal))
                {
                    // Unlike the printers, the card reader is matched on the key, which is the
                    // configuration file name, not on the display text. If no setting is saved,
                    // the index keeps its previous value.
                    this.SelCardReaderIndex = CardReaderDict.ToList().FindIndex(c => string.Equals(c.Key.ToString(), cardReaderVal));
                }

                
                // Waits until the local cache has loaded, passing this.Loading, before reading the
                // department table from it.
                await HisLocalCacheUtil.WaitCacheLoaded(this.Loading);
                // A null result is replaced by an empty list, so the blank entry below can still
                // be inserted.
                List<dynamic> deptList = HisLocalCacheUtil.LoadTableData(HisLocalCacheUtil.Department);
                if (deptList == null)
                {
                    deptList = new List<dynamic>();
                }
                // Builds a blank VALUE/TEXT entry and inserts it at position 0, so DeptMap always
                // begins with an empty choice.
                dynamic deptData = new ExpandoObject();
                deptData.VALUE = "";
                deptData.TEXT = "";
                deptList.Insert(0, deptData);
                if (deptList.Count > 0)
                {
                    // Each key is VALUE as a string and each value is TEXT. Two departments with
                    // the same VALUE, or one whose VALUE is an empty string, would clash with each
                    // other or with the blank entry. That makes ToDictionary throw into the catch.
                    this.DeptMap = deptList.ToDictionary(k => (object)k.VALUE.ToString(), v => (object)v.TEXT);
                }
                // Uses the keys "1" and "0" for the two station-default options. ZyStationDefault
                // itself is not set here.
                var zyStationDefaultMap = new Dictionary<object, object>()
                {
                    {"1", "是"},
                    {"0", "否"}
                };
                this.ZyStationDefaultMap = zyStationDefaultMap;
            }
            catch (Exception e)
            {
                // Any failure in the steps above shows only the exception message. Everything
                // after the failing step stays unset.
                WdWinUtils.Alert(e.Message);
            }
        }
    }
}
