/*
 * Keeps a five-level address (province, city, county, town, village) in step across three forms:
 * the per-level text properties, the single Address string joined by SplitChar, and the AddressId
 * of the deepest selected item. Setting any level text runs BuildAddress, which rewrites Address,
 * AddressId and the AutoBindingData entries. Setting Address or AddressId from outside runs the
 * other way, parsing the text or walking parent ids and writing the level texts back. Choosing an
 * item in one level reloads the next level's list. Lookups use DataAdapter when set and the
 * embedded table otherwise.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;

namespace RenneZa.Controls.Component
{
    /// <summary>
    /// 地址维护
    /// </summary>
    public partial class WDAddressBox : UserControl,INotifyPropertyChanged,IWDAddressDataAdapter
    {
        /// <summary>
        /// Parses a one-line address that has no separator. Group 1 takes a name ending in 省 or
        /// 自治区, or one of the four municipalities with optional 市. Group 2 runs lazily to the first
        /// 市, 州 or 盟, and group 3 to the next 区, 县, 市 or 旗. Group 4 takes a run ending in 镇, and
        /// group 6 keeps the rest. Example: 广东省深圳市南山区科技路1号 gives 广东省, 深圳市, 南山区 and 科技路1号 in groups
        /// 1, 2, 3 and 6.
        /// </summary>
        public static readonly string AddressRegex = @"((?<1>[^省]+省|[^自]+自治区|(?:上海|北京|天津|重庆)市?))(?<2>.*?(市|州|盟))?(?<3>.*?(区|县|市|旗))?(?<4>[^区县市旗]+镇)?(?<5>.*?(区|县|市|旗))?(?<6>.+)?";
        /// <summary>
        /// Manifest name of the embedded table read by the FindLocal methods. Each row is split on
        /// commas into id, parent id, name and level number, in that column order.
        /// </summary>
        public static readonly string ADDRESS_PATH = @"RenneZa.Controls.Resources.DB.city.csv";
        
        /// <summary>
        /// Static, so it is shared by every box. AddressPropertyChanged parses it in place of an
        /// empty Address only when AllowDefaultAddress is true and this value is non-empty.
        /// </summary>
        public static string DEFAULT_ADDRESS = "";
        #region 宿主属性
        /// <summary>
        /// Candidate items for each level. The province list is filled on the first Loaded. Each
        /// deeper list is refilled when the level above is selected or resolved from text.
        /// </summary>
        private List<WDAddress> _ProvinceList;
        private List<WDAddress> _CityList;
        private List<WDAddress> _CountyList;
        private List<WDAddress> _TownList;
        private List<WDAddress> _VillageList;
        /// <summary>
        /// Selected items drive the next level's list and AddressId. They are kept apart from the
        /// level texts below, and the parsing callbacks never assign them.
        /// </summary>
        private WDAddress _SelectedProvince;
        private WDAddress _SelectedCity;
        private WDAddress _SelectedCounty;
        private WDAddress _SelectedTown;
        private WDAddress _SelectedVillage;
        /// <summary>
        /// Level names joined into Address by BuildAddress. Village also collects free text and any
        /// pieces that could not be resolved.
        /// </summary>
        private string _Province;
        private string _City;
        private string _County;
        private string _Town;
        private string _Village;

        /// <summary>
        /// Visibility flags for the five level columns. They are all true after construction and
        /// are recomputed together by ShowLevelPropertyChanged.
        /// </summary>
        private bool _ShowProvince;
        private bool _ShowCity;
        private bool _ShowCounty;
        private bool _ShowTown;
        private bool _ShowVillage;
        #endregion
        /// <summary>
        /// 避免地址的自动更新
        /// </summary>
        private bool _InnerUpdateAddress = false;
        /// <summary>
        /// 允许使用默认的地址的级别
        /// </summary>
        public WDAddressLevel AllowDefaultLevel { get; set; }
        /// <summary>
        /// 省份值
        /// </summary>
        public String SelectedProvincePath { get; set; }
        /// <summary>
        /// 城市值
        /// </summary>
        public String SelectedCityPath { get; set; }
        /// <summary>
        /// 区、县、市
        /// </summary>
        public String SelectedCountyPath { get; set; }
        /// <summary>
        /// 镇、街道
        /// </summary>
        public String SelectedTownPath { get; set; }
        /// <summary>
        /// 社区、村
        /// </summary>
        public String SelectedVillagePath { get; set; }
        /// <summary>
        /// 地址分割符号
        /// </summary>
        public string SplitChar { get; set; } = "#";

        
        /// <summary>
        /// Ensures the province list is fetched only once, since WPF raises Loaded again whenever
        /// the control re-enters the visual tree.
        /// </summary>
        private bool _IsLoaded;


        #region 宿主值
        /// <summary>
        /// List setters store the list and notify under an explicit name. They leave the selections
        /// and the other lists unchanged.
        /// </summary>
        public List<WDAddress> ProvinceList
        {
            get => _ProvinceList;
            set
            {
                _ProvinceList = value;
                RainPropertyChanged(nameof(ProvinceList));
            }
        }
        public List<WDAddress> CityList
        { 
            get => _CityList;
            set
            {
                _CityList = value;
                RainPropertyChanged(nameof(CityList));
            }
        }
        public List<WDAddress> CountyList
        {
            get => _CountyList;
            set
            {
                _CountyList = value;
                RainPropertyChanged(nameof(CountyList));
            }
        }
        public List<WDAddress> TownList
        {
            get => _TownList;
            set
            {
                _TownList = value;
                RainPropertyChanged(nameof(TownList));
            }
        }
        public List<WDAddress> VillageList
        {
            get => _VillageList;
            set
            {
                _VillageList = value;
                RainPropertyChanged(nameof(VillageList));
            }
        }

        /// <summary>
        /// Notifies, then reloads only the city list, using this province's id. Without a static
        /// loader, a null province passes a null parent id, which the embedded table never matches,
        /// so the city list comes back empty. Deeper lists change only when the next selection
        /// changes.
        /// </summary>
        public WDAddress SelectedProvince
        {
            get => _SelectedProvince;
            set
            {
                _SelectedProvince = value;
                RainPropertyChanged(nameof(SelectedProvince));
                OnLoadData(WDAddressLevel.City, value?.Id);
            }
        }

        /// <summary>
        /// Same cascade one level down: picking a city reloads the county list from its id.
        /// </summary>
        public WDAddress SelectedCity
        {
            get => _SelectedCity;
            set
            {
                _SelectedCity = value;
                RainPropertyChanged(nameof(SelectedCity));
                OnLoadData(WDAddressLevel.County, value?.Id);
            }
        }
        public WDAddress SelectedCounty
        {
            get => _SelectedCounty;
            set
            {
                _SelectedCounty = value;
                RainPropertyChanged(nameof(SelectedCounty));
                OnLoadData(WDAddressLevel.Town, value?.Id);
            }
        }
        public WDAddress SelectedTown
        {
            get => _SelectedTown;
            set
            {
                _SelectedTown = value;
                RainPropertyChanged(nameof(SelectedTown));
                OnLoadData(WDAddressLevel.Village, value?.Id);
            }
        }
        /// <summary>
        /// Village is the last level, so setting it loads no further list.
        /// </summary>
        public WDAddress SelectedVillage
        {
            get => _SelectedVillage;
            set
            {
                _SelectedVillage = value;
                RainPropertyChanged(nameof(SelectedVillage));
            }
        }


        /// <summary>
        /// Every level text setter rebuilds Address immediately. Assigning several levels in a row
        /// therefore raises one Address and AddressId update per assignment.
        /// </summary>
        public string Province
        {
            get => _Province;
            set
            {
                _Province = value; 
                RainPropertyChanged();
                BuildAddress();
            }
        }
        public string City
        {
            get => _City; set
            {
                _City = value;
                RainPropertyChanged();
                BuildAddress(); 
            }
        }
        public string County
        {
            get => _County;
            set 
            { 
                _County = value;
                RainPropertyChanged();
                BuildAddress();
            }
        }

        public string Town
        {
            get => _Town; set
            {
                _Town = value;  
                RainPropertyChanged();
                BuildAddress();
            }
        }
        public string Village
        {
            get => _Village; set
            {
                _Village = value; 
                RainPropertyChanged();
                BuildAddress();
            }
        }
        /// <summary>
        /// Show setters only notify. ShowLevelPropertyChanged sets all five at once.
        /// </summary>
        public bool ShowProvince
        {
            get => _ShowProvince;
            set { _ShowProvince = value; RainPropertyChanged(); }
        }
        public bool ShowCity
        {
            get => _ShowCity;
            set { _ShowCity = value; RainPropertyChanged(); }
        }
        public bool ShowCounty
        {
            get => _ShowCounty;
            set { _ShowCounty = value; RainPropertyChanged(); }
        }
        public bool ShowTown
        {
            get => _ShowTown;
            set { _ShowTown = value; RainPropertyChanged(); }
        }
        public bool ShowVillage
        {
            get => _ShowVillage;
            set { _ShowVillage = value; RainPropertyChanged(); }
        }
        #endregion

        #region 依赖属性
        /// <summary>
        /// External Address changes are parsed by AddressPropertyChanged. Changes written by
        /// BuildAddress are skipped through _InnerUpdateAddress.
        /// </summary>
        public static readonly DependencyProperty AddressProperty =
            DependencyProperty.Register(nameof(Address), typeof(string), typeof(WDAddressBox), new PropertyMetadata(null, AddressPropertyChanged));
        public static readonly DependencyProperty AllowDefaultAddressProperty =
            DependencyProperty.Register(nameof(AllowDefaultAddress), typeof(bool), typeof(WDAddressBox), new PropertyMetadata(false));
        /// <summary>
        /// When this is null, every lookup falls back to the embedded table. The control implements
        /// the same adapter interface through its own Find methods.
        /// </summary>
        public static readonly DependencyProperty DataAdapterProperty = 
            DependencyProperty.Register(nameof(DataAdapter), typeof(IWDAddressDataAdapter), typeof(WDAddressBox), new PropertyMetadata(null));
        /// <summary>
        /// The default None fires no callback, so all levels stay visible and the column widths
        /// stay as declared in markup.
        /// </summary>
        public static readonly DependencyProperty ShowLevelProperty =
            DependencyProperty.Register(nameof(ShowLevel), typeof(WDAddressLevel), typeof(WDAddressBox), new PropertyMetadata(WDAddressLevel.None, ShowLevelPropertyChanged));
        /// <summary>
        /// Links the box to an external dictionary keyed by the Selected*Path properties.
        /// AutoBindingDataPropertyChanged wires both directions.
        /// </summary>
        public static readonly DependencyProperty AutoBindingDataProperty =
            DependencyProperty.Register(nameof(AutoBindingData), typeof(IDictionary<string, Object>), typeof(WDAddressBox), new PropertyMetadata(null, AutoBindingDataPropertyChanged));


        /// <summary>
        /// An AddressId set from outside rebuilds Address by walking parent ids. BuildAddress
        /// writes this property under _InnerUpdateAddress, so its own writes do not trigger that
        /// walk.
        /// </summary>
        public static readonly DependencyProperty AddressIdProperty = 
            DependencyProperty.Register(nameof(AddressId), typeof(string), typeof(WDAddressBox),
            new PropertyMetadata(null,AddressIdPropertyChanged));

        #region 依赖属性定义
        /// <summary>
        /// 地址
        /// </summary>
        public string Address
        {
            get => (string)GetValue(AddressProperty);
            set => SetValue(AddressProperty, value);
        }
        /// <summary>
        /// 允许使用默认地址
        /// </summary>
        public bool AllowDefaultAddress
        {
            get => (bool)GetValue(AllowDefaultAddressProperty);
            set => SetValue(AllowDefaultAddressProperty, value);
        }
        /// <summary>
        /// 地址数据适配器
        /// <para>默认为本地</para>
        /// </summary>
        public IWDAddressDataAdapter DataAdapter
        {
            get => (IWDAddressDataAdapter)GetValue(DataAdapterProperty);
            set => SetValue(DataAdapterProperty, value);
        }
        /// <summary>
        /// 显示级别
        /// </summary>
        public WDAddressLevel ShowLevel
        {
            get => (WDAddressLevel)GetValue(ShowLevelProperty);
            set => SetValue(ShowLevelProperty, value);
        }

        /// <summary>
        /// 绑定数据
        /// </summary>
        public IDictionary<String, Object> AutoBindingData
        {
            get => (IDictionary<String, Object>)GetValue(AutoBindingDataProperty);
            set => SetValue(AutoBindingDataProperty, value);
        }


        /// <summary>
        /// 地址ID
        /// </summary>
        public string AddressId
        {
            get => (string)GetValue(AddressIdProperty);
            set => SetValue(AddressIdProperty, value);
        }
        #endregion
        #endregion
        #region 事件
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// CallerMemberName fills in the calling property's name, so the text and Show setters call
        /// this without an argument.
        /// </summary>
        private void RainPropertyChanged([CallerMemberName]string propertyName = null)
        {
#pragma warning disable CS0618 // 类型或成员已过时
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
#pragma warning restore CS0618 // 类型或成员已过时
        }


        /// <summary>
        /// Static, so one subscriber takes over list loading for every WDAddressBox instance. While
        /// any handler is attached, OnLoadData calls it and fills no list itself.
        /// </summary>
        public static event LoadAddressDataHandle OnLoadAddressDataEvent;

        /// <summary>
        /// The loader receives the box whose list must be filled, the level, and the parent id. The
        /// parent id is an empty string for provinces on load and null when a selection is cleared.
        /// </summary>
        public delegate void LoadAddressDataHandle(WDAddressBox box,WDAddressLevel level,string rootKey);
        #endregion
        /// <summary>
        /// AllowDefaultLevel County means a default address given with separators is resolved down
        /// to the county and no further. All five Show flags start true before the markup is built.
        /// </summary>
        public WDAddressBox()
        {
            //地址级别
            AllowDefaultLevel = WDAddressLevel.County;
            ShowProvince = true;ShowCity = true;ShowCounty = true;ShowTown = true;ShowVillage = true;
            InitializeComponent();
            // Province loading waits for Loaded, so a DataAdapter or static loader set after
            // construction but before loading is the one used.
            Loaded += WDAddressBox_Loaded;
        }

        /// <summary>
        /// 向父级获取数据
        /// </summary>
        /// <param name="level"></param>
        /// <param name="pId"></param>
        private void OnLoadData(WDAddressLevel level,string pId)
        {
            // A subscribed static loader replaces the built-in lookup completely. It receives this
            // box, the level to fill and the parent id, and the method returns without touching
            // any list.
            if (OnLoadAddressDataEvent != null)
            {
                OnLoadAddressDataEvent(this, level, pId);
                return;
            }

            // Without a loader, the result is stored in the list for the requested level. None, or
            // any value outside the five levels, throws.
            switch (level)
            {
                case WDAddressLevel.Province:
                    ProvinceList = FindAddressByPId(pId, level);
                    break;
                case WDAddressLevel.City:
                    CityList = FindAddressByPId(pId, level);
                    break;
                case WDAddressLevel.County:
                    CountyList = FindAddressByPId(pId, level);
                    break;
                case WDAddressLevel.Town:
                    TownList = FindAddressByPId(pId, level);
                    break;
                case WDAddressLevel.Village:
                    VillageList = FindAddressByPId(pId, level);
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(level), level, null);
            }
        }
        /// <summary>
        /// 构建地址
        /// </summary>
        private void BuildAddress()
        {
           // Set before any write so the Address, AddressId and dictionary updates below do not
           // re-enter the parsing callbacks. The finally block clears it even if a write throws.
           _InnerUpdateAddress = true;
           try
           {
               // Empty levels are skipped along with their separator, and Village gets no trailing
               // one. Example: 广东省, 深圳市, an empty county and town, and 科技路1号 give 广东省#深圳市#科技路1号
               // with the default separator.
               Address =
                   (!string.IsNullOrEmpty(Province) ? Province + SplitChar : "") +
                   (!string.IsNullOrEmpty(City) ? City + SplitChar : "") +
                   (!string.IsNullOrEmpty(County) ? County + SplitChar : "") +
                   (!string.IsNullOrEmpty(Town) ? Town + SplitChar : "") +
                   Village;

               // Each configured path receives the current level text. If the dictionary raises
               // PropertyChanged, the handler added in AutoBindingDataPropertyChanged fires and
               // returns early, because the flag is still set.
               if (AutoBindingData != null)
               {
                   if(!string.IsNullOrWhiteSpace(SelectedProvincePath))
                       this.AutoBindingData[SelectedProvincePath] = Province;
                   if (!string.IsNullOrWhiteSpace(SelectedCityPath))
                       this.AutoBindingData[SelectedCityPath] = City;
                   if (!string.IsNullOrWhiteSpace(SelectedCountyPath))
                       this.AutoBindingData[SelectedCountyPath] = County;
                   if (!string.IsNullOrWhiteSpace(SelectedTownPath))
                       this.AutoBindingData[SelectedTownPath] = Town;
                   if (!string.IsNullOrWhiteSpace(SelectedVillagePath))
                       this.AutoBindingData[SelectedVillagePath] = Village;
               }
               // AddressId comes from the deepest selected item, from town up to province, not
               // from the level texts. With nothing selected, it becomes an empty string.
               if (SelectedTown != null)
               {
                   AddressId = SelectedTown.Id;
               }
               else if (SelectedCounty != null)
               {
                   AddressId = SelectedCounty.Id;
               }
               else if (SelectedCity != null)
               {
                   this.AddressId = SelectedCity.Id;
               }
               else if (SelectedProvince != null)
               {
                   this.AddressId = SelectedProvince.Id;
               }
               else
               {
                   this.AddressId = "";
               }
           }
           finally
           {
               _InnerUpdateAddress = false;
           }
        }
        #region 获取数据

        /// <summary>
        /// With an adapter, an empty parent id for a level whose numeric value is above 1 returns
        /// an empty list without calling the adapter. Without one, the embedded table is searched
        /// as given.
        /// </summary>
        public List<WDAddress> FindAddressByPId(string pId, WDAddressLevel lv)
        {
            if(DataAdapter !=null)
            {
                if(string.IsNullOrEmpty(pId)&& (int)lv> 1)
                {
                    return new List<WDAddress>();
                }
                return DataAdapter.FindAddressByPId(pId, lv);
            }
            return WDAddressBox.FindLocalAddressByPId(pId, lv);
        }
        /// <summary>
        /// Instance lookups use DataAdapter when it is set and the embedded table otherwise.
        /// Together with the other two Find methods, these satisfy the adapter interface the
        /// control implements.
        /// </summary>
        public WDAddress FindAddressById(string id)
        {
            if (DataAdapter != null)
            {
                return DataAdapter.FindAddressById(id);
            }
            return WDAddressBox.FindLocalAddressById(id);
        }
        public WDAddress FindAddressByName(string name,WDAddressLevel level,bool like=false)
        {
            if (DataAdapter != null)
            {
                return DataAdapter.FindAddressByName(name, level, like);
            }
            return WDAddressBox.FindLocalAddressByName(name, level, like);
        }
        /// <summary>
        /// Reads the whole embedded table on every call. It keeps rows whose parent column equals
        /// pId exactly and whose level column equals the level's numeric value as text. Results
        /// follow file order, and no match gives an empty list rather than null.
        /// </summary>
        public static List<WDAddress> FindLocalAddressByPId(string pId, WDAddressLevel lv)
        {
            List<WDAddress> r = new List<WDAddress>();

            // The resource is looked up in the assembly that defines this control, so the table
            // must be embedded there under ADDRESS_PATH.
            Assembly assembly = Assembly.GetAssembly(typeof(WDAddressBox));

            using (Stream stream = assembly.GetManifestResourceStream(ADDRESS_PATH))
            {
                using (StreamReader reader = new StreamReader(stream, Encoding.GetEncoding("Utf-8")))
                {
                    string line = reader.ReadLine();
                    // Reading stops at the end of the stream or at the first empty line, so rows
                    // after a blank line are never seen.
                    while (!string.IsNullOrEmpty(line))
                    {
                        // Fields are split on every comma with no quoting. Each row must therefore
                        // have at least four columns, and names cannot contain commas.
                        var rd = line.Split(',');
                        if (string.Equals(pId, rd[1]))
                        {
                            if (string.Equals(((int)lv).ToString(), rd[3]))
                            {
                                r.Add(new WDAddress { Id = rd[0], PId = rd[1], Name = rd[2] });
                            }
                        }
                        line = reader.ReadLine();
                    }
                }
            }
            return r;
        }
        /// <summary>
        /// Linear scan that returns the first row whose id column matches, or null when none does.
        /// </summary>
        public static WDAddress FindLocalAddressById(string id)
        {
            Assembly assembly = Assembly.GetAssembly(typeof(WDAddressBox));

            using (Stream stream = assembly.GetManifestResourceStream(ADDRESS_PATH))
            {
                using (StreamReader reader = new StreamReader(stream, Encoding.GetEncoding("Utf-8")))
                {
                    string line = reader.ReadLine();
                    while (!string.IsNullOrEmpty(line))
                    {
                        var rd = line.Split(',');
                        if (string.Equals(id, rd[0]))
                            return new WDAddress { Id = rd[0], PId = rd[1], Name = rd[2] };
                        line = reader.ReadLine();
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// Returns the first row at the given level whose name equals name, or contains it when
        /// like is set. Example: like with 南山 at county level returns the first county row, in file
        /// order, whose name contains 南山.
        /// </summary>
        public static WDAddress FindLocalAddressByName(string name, WDAddressLevel level,bool like = false)
        {
            Assembly assembly = Assembly.GetAssembly(typeof(WDAddressBox));

            using (Stream stream = assembly.GetManifestResourceStream(ADDRESS_PATH))
            {
                using (StreamReader reader = new StreamReader(stream, Encoding.GetEncoding("Utf-8")))
                {
                    string line = reader.ReadLine();
                    while (!string.IsNullOrEmpty(line))
                    {
                        var rd = line.Split(',');
                        if ((like && rd[2].Contains(name)) || (!like && string.Equals(name, rd[2])))
                        {
                            if (string.Equals(((int)level).ToString(), rd[3]))
                                return new WDAddress { Id = rd[0], PId = rd[1], Name = rd[2] };
                        }
                        line = reader.ReadLine();
                    }
                }
            }
            return null;
        }

        #endregion

        #region 依赖属性更改回调
        /// <summary>
        /// Turns an externally set Address back into level texts and lists. It splits on SplitChar
        /// when the separator is present and uses AddressRegex otherwise. Selected items are left
        /// as they are, so the AddressId rebuilt along the way comes from the existing selections.
        /// </summary>
        private static void AddressPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Skips this control's own writes from BuildAddress. It also skips an empty Address
            // unless a default address is both allowed and non-empty, in which case the current
            // levels stay as they are.
            if (!(d is WDAddressBox box) || box._InnerUpdateAddress || (string.IsNullOrEmpty(box.Address) && (!box.AllowDefaultAddress || string.IsNullOrEmpty(WDAddressBox.DEFAULT_ADDRESS)))) return;
            // Copied before the levels are cleared, because each clear runs BuildAddress and
            // overwrites Address.
            string address = box.Address;
            bool isDefault = string.IsNullOrEmpty(address);
            if (isDefault)
                address = DEFAULT_ADDRESS;
            // All five texts are reset first, so parts of the previous address cannot survive when
            // the new one resolves fewer levels.
            box.Province = "";
            box.City = "";
            box.County = "";
            box.Town = "";
            box.Village = "";
            // Separated form: pieces are matched level by level, each one under the item found for
            // the previous piece.
            if (address.Contains(box.SplitChar))
            {
                // This splits on SplitChar, the same separator the check above uses.
                var arr = address.Split(new string[] { box.SplitChar }, StringSplitOptions.None);
                var level = WDAddressLevel.Province;
                // Null means the previous piece was not found. The next piece is then searched by
                // name across its whole level instead of under a parent.
                string parentId = null;
                for (int i = 0; i < arr.Length; i++)
                {
                    // The fifth piece and everything after it go to Village with no separator.
                    // Example: a#b#c#d#e#f ends with Village ef when the first four pieces
                    // resolve.
                    if (i > 3 || level == WDAddressLevel.Village)
                    {
                        box.Village += arr[i];
                        continue;
                    }

                    // Exact name match only. The first piece is looked up by name at province
                    // level, and later pieces only among the children of the previous match.
                    WDAddress at = parentId == null
                        ? box.FindAddressByName(arr[i], level,false)
                        : box.FindAddressByPId(parentId, level).Find(a => a.Name == arr[i]);
                    // An unresolved piece is kept as village text and clears the parent id, so the
                    // next piece falls back to a name lookup. The level still advances, so the
                    // unresolved piece's level stays empty.
                    parentId = at?.Id;
                    if (at == null)
                    {
                        box.Village += arr[i];
                    }
                    else
                    {
                        // Each resolved level fills the list one level down and then sets its own
                        // text, whose setter rebuilds Address and AddressId.
                        switch (level)
                        {
                            case WDAddressLevel.Village:
                                break;
                            case WDAddressLevel.Province:
                                box.CityList = box.FindAddressByPId(at.Id, WDAddressLevel.City);
                                box.Province = at.Name;
                                break;
                            case WDAddressLevel.City:
                                box.CountyList = box.FindAddressByPId(at.Id, WDAddressLevel.County);
                                box.City = at.Name;
                                break;
                            case WDAddressLevel.County:
                                box.TownList = box.FindAddressByPId(at.Id, WDAddressLevel.Town);
                                box.County = at.Name;
                                break;
                            case WDAddressLevel.Town:
                                box.VillageList = box.FindAddressByPId(at.Id, WDAddressLevel.Village);
                                box.Town = at.Name;
                                break;
                            default:
                                throw new ArgumentOutOfRangeException();
                        }
                    }

                    // For a default address, resolution stops after the AllowDefaultLevel piece.
                    // With County, this leaves town and village empty.
                    if (isDefault && level == box.AllowDefaultLevel)
                    {
                        return;
                    }
                    // Advances one level per piece, which relies on Province through Village
                    // having consecutive numeric values.
                    level = (WDAddressLevel)((int)level + 1);
                }
            }
            else
            {
                // Unseparated form: each matched group is resolved by exact name across its whole
                // level, not under the province found before it. AllowDefaultLevel is not applied
                // in this branch.
                var result = Regex.Match(address, WDAddressBox.AddressRegex);
                bool isSuccess = result.Success;
                // Group 1 is required, so text without a province or municipality name fails the
                // match and leaves all five levels empty.
                if (isSuccess)
                {
                    if (result.Groups["1"].Success)
                    {
                        var province = box.FindAddressByName(result.Groups["1"].Value, WDAddressLevel.Province,false);
                        if (province != null)
                        {
                            box.CityList = box.FindAddressByPId(province.Id, WDAddressLevel.City);
                            box.Province = province.Name;
                        }
                    }
                    if (result.Groups["2"].Success)
                    {
                        var city = box.FindAddressByName(result.Groups["2"].Value, WDAddressLevel.City,false);
                        if (city != null)
                        {
                            box.CountyList = box.FindAddressByPId(city.Id, WDAddressLevel.County);
                            box.City = city.Name;
                        }
                    }
                    if (result.Groups["3"].Success)
                    {
                        var county = box.FindAddressByName(result.Groups["3"].Value, WDAddressLevel.County,false);
                        if (county != null)
                        {
                            box.TownList = box.FindAddressByPId(county.Id, WDAddressLevel.Town);
                            box.County = county.Name;
                        }
                    }
                    // Town gets only its text here. Group 6, when present, becomes Village
                    // outright.
                    if (result.Groups["4"].Success)
                    {
                        var town = box.FindAddressByName(result.Groups["4"].Value, WDAddressLevel.Town,false);
                        if (town != null)
                        {
                            box.Town = town.Name;
                        }
                    }
                    if (result.Groups["6"].Success)
                    {
                        box.Village = result.Groups["6"].Value;
                    }
                }
            }
        }

        private static void ShowLevelPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (!(d is WDAddressBox box))
                return;
            // All flags are reset first, so raising ShowLevel again brings back levels hidden
            // earlier.
            box.ShowProvince = true;
            box.ShowCity = true;
            box.ShowCounty = true;
            box.ShowTown = true;
            box.ShowVillage = true;
            int temp = (int)box.ShowLevel;
            // Columns of gdMain whose index is below the level's numeric value get star width, and
            // the rest get Auto. A value of zero or less leaves the widths unchanged. gdMain needs
            // at least five columns.
            if (temp>0)
            {
                for (var i = 0; i < 5; i++)
                {
                    if (i < temp)
                    {
                        box.gdMain.ColumnDefinitions[i].Width = new GridLength(1, GridUnitType.Star);
                    }
                    else
                    {
                        box.gdMain.ColumnDefinitions[i].Width = GridLength.Auto;  
                    }
                }
            }
            // Hides every level deeper than ShowLevel; for example, City hides county, town and
            // village. None and Village keep all five.
            switch (box.ShowLevel)
            {
                case WDAddressLevel.Province:
                    box.ShowCity = false;
                    box.ShowCounty = false;
                    box.ShowTown = false;
                    box.ShowVillage = false;
                    break;
                case WDAddressLevel.City:
                    box.ShowCounty = false;
                    box.ShowTown = false;
                    box.ShowVillage = false;
                    break;
                case WDAddressLevel.County:
                    box.ShowTown = false;
                    box.ShowVillage = false;
                    break;
                case WDAddressLevel.Town:
                    box.ShowVillage = false;
                    break;
                case WDAddressLevel.None:
                case WDAddressLevel.Village:
                default:
                    break;
            }
        }

        private static void AutoBindingDataPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            if (obj is WDAddressBox box)
            {
                var newValue = args.NewValue;
                if (newValue is IDictionary<String, Object> newData)
                {
                    // Only a dictionary that raises PropertyChanged gets the live handler. A plain
                    // dictionary is read once below.
                    if (newData is INotifyPropertyChanged notifyPropertyChanged)
                    {
                        // An external key change is matched against the five paths. A matched name
                        // is resolved at that level and written back through the level setter,
                        // which also fills the next list. Village is copied as it is.
                        notifyPropertyChanged.PropertyChanged += delegate (object sender, PropertyChangedEventArgs eventArgs)
                        {
                            // Skips notifications caused by BuildAddress writing the same
                            // dictionary, which would otherwise resolve each level again in the
                            // middle of the rebuild.
                            if (box._InnerUpdateAddress)
                                return;
                            if (!string.IsNullOrEmpty(box.SelectedProvincePath)
                                && Equals(eventArgs.PropertyName, box.SelectedProvincePath))
                            {
                                var s = box.FindAddressByName(newData[box.SelectedProvincePath]?.ToString(), WDAddressLevel.Province, false);
                                if (s != null)
                                {
                                    box.CityList = box.FindAddressByPId(s.Id, WDAddressLevel.City);
                                    box.Province = s.Name;
                                }
                            }
                            if (!string.IsNullOrEmpty(box.SelectedCityPath)
                                && Equals(eventArgs.PropertyName, box.SelectedCityPath))
                            {
                                var s = box.FindAddressByName(newData[box.SelectedCityPath]?.ToString(), WDAddressLevel.City, false);
                                if (s != null)
                                {
                                    box.CountyList = box.FindAddressByPId(s.Id, WDAddressLevel.County);
                                    box.City = s.Name;
                                }
                            }
                            if (!string.IsNullOrEmpty(box.SelectedCountyPath)
                                && Equals(eventArgs.PropertyName, box.SelectedCountyPath))
                            {
                                var s = box.FindAddressByName(newData[box.SelectedCountyPath]?.ToString(), WDAddressLevel.County, false);
                                if (s != null)
                                {
                                    box.TownList = box.FindAddressByPId(s.Id, WDAddressLevel.Town);
                                    box.County = s.Name;
                                }
                            }
                            if (!string.IsNullOrEmpty(box.SelectedTownPath)
                                && Equals(eventArgs.PropertyName, box.SelectedTownPath))
                            {
                                var s = box.FindAddressByName(newData[box.SelectedTownPath]?.ToString(), WDAddressLevel.Town, false);
                                if (s != null)
                                {
                                    box.Town = s.Name;
                                }
                            }
                            if (!string.IsNullOrEmpty(box.SelectedVillagePath)
                                && Equals(eventArgs.PropertyName, box.SelectedVillagePath))
                            {
                                box.Village = newData[box.SelectedVillagePath]?.ToString();
                            }
                        };
                    }
                    //重建地址
                    string address = "";
                    // The rebuilt string keeps a slot for every level and leaves it empty when its
                    // path is unset. Example: with only the province and county paths set, the
                    // result is 广东省##南山区##. The paths must therefore be set before AutoBindingData
                    // is assigned.
                    address += !string.IsNullOrEmpty(box.SelectedProvincePath) ? $"{newData[box.SelectedProvincePath]}{box.SplitChar}" : $"{box.SplitChar}";
                    address += !string.IsNullOrEmpty(box.SelectedCityPath) ? $"{newData[box.SelectedCityPath]}{box.SplitChar}" : $"{box.SplitChar}";
                    address += !string.IsNullOrEmpty(box.SelectedCountyPath) ? $"{newData[box.SelectedCountyPath]}{box.SplitChar}" : $"{box.SplitChar}";
                    address += !string.IsNullOrEmpty(box.SelectedTownPath) ? $"{newData[box.SelectedTownPath]}{box.SplitChar}" : $"{box.SplitChar}";
                    address += (!string.IsNullOrEmpty(box.SelectedVillagePath) ? newData[box.SelectedVillagePath]?.ToString() : "");
                    // Assigned outside the inner flag, so AddressPropertyChanged parses it. With
                    // an empty city slot, the county piece is looked up by name across all
                    // counties.
                    box.Address = address;
                }
            }
        }


        private static void AddressIdPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
           // Ignored while BuildAddress is writing AddressId, so only ids set from outside rebuild
           // the address.
           if (obj is WDAddressBox box && !box._InnerUpdateAddress)
            {
                //地址
                var id = args.NewValue?.ToString();
                var addr = "";
                // Walks from the given item up through parent ids, putting each name and a
                // separator in front of the result. Example: a county id gives 广东省#深圳市#南山区#. The
                // walk stops when an id is empty or cannot be found.
                while (!string.IsNullOrEmpty(id))
                {
                    var item = box.FindAddressById(id);
                    if (item != null)
                    {
                        // The separator here is SplitChar.
                        addr = item.Name + box.SplitChar + addr;
                    }
                    id = item?.PId;
                }
                // Assigned outside the inner flag, so the address is parsed again, and the empty
                // piece after the trailing separator adds nothing to Village. An unknown or empty
                // id yields an empty Address, which the parser ignores unless a default address
                // applies.
                box.Address = addr;
            }
        }
        
        #endregion

        private void WDAddressBox_Loaded(object sender, RoutedEventArgs args)
        {
            // Asks for the items whose parent id is empty, which is how the province list is
            // requested.
            if (!_IsLoaded)
                OnLoadData(WDAddressLevel.Province, "");
            _IsLoaded = true;
        }
    }
}
