/*
 * Backs the main window with bindable state: current user, navigation menus, navigation display
 * flags, logo and style paths, server info, the scrolling message, the clock value and the
 * window's commands. Nearly every property is kept in the base class's keyed store through
 * GetValue/SetValue with a string key. LoadMenus turns a flat list of dynamic menu rows, linked
 * child Pid to parent Id, into a NavMenu tree starting from the root parent "0". It then picks the
 * left-hand menu from the result. GetHospitalName builds a display string from the static His
 * instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.His.Common.Util;
using RenneZa.Main.Model.Menu;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Collections.ObjectModel;
using System.Windows.Input;

namespace RenneZa.Main.Windows
{
    public class MainViewModel : WaitableViewModel
    {
        /// <summary>
        /// Static, so one value is shared by every instance and can be read or written without a
        /// view model.
        /// </summary>
        public static bool IsDiffLogin = false;

        /// <summary>
        /// 当前用户信息
        /// </summary>
        public UserInfo UserInfo
        {
            get { return (UserInfo)GetValue("UserInfo"); }
            set { this.SetValue(value, "UserInfo"); }
        }

        /// <summary>
        /// 导航栏菜单
        /// </summary>
        public IList<NavMenu> Menus
        {
            get { return (IList<NavMenu>)GetValue("Menus"); }
            set { this.SetValue(value, "Menus"); }
        }
        /// <summary>
        /// 左侧导航栏菜单
        /// </summary>
        public IList<NavMenu> MenusLeft
        {
            get { return (IList<NavMenu>)GetValue("MenusLeft"); }
            set { this.SetValue(value, "MenusLeft"); }
        }

        /// <summary>
        /// 导航栏是否展开（导航栏时指顶部菜单栏状态值）
        /// </summary>
        public bool IsExpanded
        {
            // The value handed to GetBool with the key is true only when the "NavMenu" setting
            // equals 0; with the setting absent, GetIntConfig yields 1 and the expression is
            // false.
            get { return this.GetBool(HisConfiguration.GetIntConfig("NavMenu", 1) == 0, "IsExpanded"); }
            set { this.SetValue(value, "IsExpanded"); }
        }

        /// <summary>
        /// 导航栏是否是图标模式（false：文字+图标）（导航栏时指顶部菜单栏状态值）
        /// </summary>
        public bool IsIcon
        {
            get { return this.GetBool(false, "IsIcon"); }
            set { this.SetValue(value, "IsIcon"); }
        }

        /// <summary>
        /// 是否是维护厂商用户
        /// </summary>
        public bool IsWeiHu
        {
            get { return this.GetBool("IsWeiHu"); }
            set { this.SetValue(value, "IsWeiHu"); }
        }

        /// <summary>
        /// 顶部Logo图片URL
        /// </summary>
        public String TopLogoPath
        {
            get
            {
                return this.GetString("TopLogoPath");
            }
            set
            {
                this.SetValue(value, "TopLogoPath");
            }
        }
        /// <summary>
        /// 外貌设置样式表URL
        /// </summary>
        public String SysStylesPath
        {
            get
            {
                return this.GetString("SysStylesPath");
            }
            set
            {
                this.SetValue(value, "SysStylesPath");
            }
        }
        /// <summary>
        /// 服务器信息
        /// </summary>
        public String ServiceInfo
        {
            get
            {
                return this.GetString("ServiceInfo");
            }
            set
            {
                this.SetValue(value, "ServiceInfo");
            }
        }
        /// <summary>
        /// 右下角滚动消息的文字
        /// </summary>
        public String ScrollText
        {
            get
            {
                return this.GetString("ScrollText");
            }
            set
            {
                this.SetValue(value, "ScrollText");
            }
        }
        /// <summary>
        /// 右下角滚动消息的类型
        /// </summary>
        public String ScrollType
        {
            get
            {
                return this.GetString("ScrollType");
            }
            set
            {
                this.SetValue(value, "ScrollType");
            }
        }
        /// <summary>
        /// 右下角滚动消息文字颜色
        /// </summary>
        public String ScrollTextColor
        {
            get
            {
                // A null stored color falls back to this gold hex color, so the binding never
                // receives null.
                return this.GetString("ScrollTextColor") ?? "#dfb268";
            }
            set
            {
                this.SetValue(value, "ScrollTextColor");
            }
        }

        public DateTime Now { get { return this.GetDateTime("Now"); } set { this.SetValue(value, "Now"); } }

        /// <summary>
        /// 切换导航栏显示方式（文字模式/图标模式）
        /// </summary>
        public ICommand CommandToggle { get { return (ICommand)this.GetValue("CommandToggle"); } set { this.SetValue(value, "CommandToggle"); } }

        /// <summary>
        /// 切换导航栏显示方式（展开/折叠）
        /// </summary>
        public ICommand CommandMenuToggle { get { return (ICommand)this.GetValue("CommandMenuToggle"); } set { this.SetValue(value, "CommandMenuToggle"); } }

        public ICommand CommandMenuTop { get { return (ICommand)this.GetValue("CommandMenuTop"); } set { this.SetValue(value, "CommandMenuTop"); } }
        public ICommand CommandMenuLeft { get { return (ICommand)this.GetValue("CommandMenuLeft"); } set { this.SetValue(value, "CommandMenuLeft"); } }
        /// <summary>
        /// 切换菜单展开
        /// </summary>
        public ICommand CommandMenuExpanded { get { return (ICommand)this.GetValue("CommandMenuExpanded"); } set { this.SetValue(value, "CommandMenuExpanded"); } }
        /// <summary>
        /// 打开系统设置
        /// </summary>
        public ICommand CommandSetting { get { return (ICommand)this.GetValue("CommandSetting"); } set { this.SetValue(value, "CommandSetting"); } }
        /// <summary>
        /// 通道设置
        /// </summary>
        public ICommand CommandOutLineSetting { get { return (ICommand)this.GetValue("CommandOutLineSetting"); } set { this.SetValue(value, "CommandOutLineSetting"); } }

        /// <summary>
        /// Unlike the neighbouring properties, AppName and Version are plain auto-properties and do
        /// not go through the keyed GetValue/SetValue store.
        /// </summary>
        public string AppName { get; set; }

        public string Version { get; set; }

        /// <summary>
        /// 切换账号
        /// </summary>
        public ICommand CommandChangeLogin { get { return (ICommand)this.GetValue("CommandChangeLogin"); } set { this.SetValue(value, "CommandChangeLogin"); } }

        /// <summary>
        /// 手术遥测
        /// </summary>
        public ICommand CommandRemote { get { return (ICommand)this.GetValue("CommandRemote"); } set { this.SetValue(value, "CommandRemote"); } }

        public MainViewModel()
        {
            Assembly assemblyInfo = Assembly.GetExecutingAssembly();
            Version = Regex.Replace(assemblyInfo.GetName().Version.ToString(), @"\.0$", "");
            Title = HIS.CompanyName;
        }

        /// <summary>
        /// Builds the tree on a thread-pool task and assigns Menus and MenusLeft from that task, so
        /// they are set from a background thread; awaiting this method waits for both to be
        /// replaced.
        /// </summary>
        public async Task LoadMenus(List<dynamic> menuDatas)
        {
            await Task.Run(() =>
            {
                // "0" is the parent id that marks top-level rows; only rows reachable from it
                // through Pid chains end up in the tree.
                List<NavMenu> listMenu = new List<NavMenu>(this.LoadMenus(menuDatas, "0"));
                Menus = new ObservableCollection<NavMenu>(listMenu);
                // MenusLeft starts empty and stays empty when no top-level menu has children.
                MenusLeft = new ObservableCollection<NavMenu>();
                foreach (NavMenu menu in Menus)
                {
                    if (menu.Children != null && menu.Children.Length > 0)
                    {
                        // Only the children of the first top-level menu that has any are used; the
                        // break stops later menus from replacing them.
                        MenusLeft = new ObservableCollection<NavMenu>(menu.Children);
                        break;
                    }
                }
            });
        }

        /// <summary>
        /// Recursively returns the menus whose Pid, compared as a string, equals pid, each with its
        /// own subtree, and each level numbered one deeper than its parent. A null menuDatas or no
        /// matching rows yields an empty array. Output order follows the order of rows in
        /// menuDatas.
        /// </summary>
        public NavMenu[] LoadMenus(List<dynamic> menuDatas, string pid, int level = 0)
        {
            List<dynamic> items = menuDatas?.FindAll(a => (bool)string.Equals(a.Pid?.ToString(), pid));
            List<NavMenu> navMenus = new List<NavMenu>();
            if (items == null)
            {
                items = new List<dynamic>();
            }
            foreach (dynamic item in items)
            {
                string Id = item.Id;
                NavMenu navMenu = new NavMenu()
                {
                    Level = level,
                    Name = item.Name,
                    Link = item.Link + (string.IsNullOrEmpty(Id) ? "" : "&Id=" + Id),
                    IconFont = item.Icon
                };
                // Matches when CustomKey's string form is exactly "True", as a boolean true
                // prints. Key is then the link cut at the first "&Id=", so "a?x=1&Id=12" gives Key
                // "a?x=1".
                if ("True".Equals(item.CustomKey?.ToString()))
                {
                    string key = navMenu.Link;
                    if (key.IndexOf("&Id=") != -1) key = key.Substring(0, key.IndexOf("&Id="));
                    navMenu.Key = key;
                }
                // Recursion happens only when at least one row names this item as parent; leaves
                // keep Children as null rather than an empty array.
                dynamic child = menuDatas.FirstOrDefault(a => (bool)string.Equals(a.Pid?.ToString(), item.Id?.ToString()));
                if (child != null)
                {
                    navMenu.Children = LoadMenus(menuDatas, item.Id?.ToString(), level + 1);
                }
                // A menu is kept only if it has children or a non-blank Link. Any row with a
                // non-empty Id always passes this test because "&Id=" was appended to its link.
                // Dropped rows take their subtree with them.
                if ((navMenu.Children != null && navMenu.Children.Length > 0) || !string.IsNullOrWhiteSpace(navMenu.Link))
                {
                    // With no icon font, parents and top-level items get the bundled default
                    // image, while child leaves get no image. IconFont is set to null so a blank
                    // string does not reach the view as a font glyph.
                    if (string.IsNullOrWhiteSpace(navMenu.IconFont))
                    {
                        if ((navMenu.Children != null && navMenu.Children.Length > 0 || navMenu.Level < 1))
                            navMenu.IconPath = "pack://application:,,,/RenneZa.Main;Component/Assets/Images/path1.png";
                        navMenu.IconFont = null;
                    }
                    else if (Regex.IsMatch(navMenu.IconFont, @"^\!?\/*icons\/.*png$"))
                    {
                        navMenu.IconPath = navMenu.IconFont;
                        navMenu.IconFont = null;
                    }
                    navMenus.Add(navMenu);
                }
            }
            return navMenus.ToArray();
        }

        /// <summary>
        /// 获取医院名称
        /// </summary>
        /// <returns></returns>
        public static string GetHospitalName()
        {
            His.Common.His his = His.Common.His.his;
            if (His.Common.His.IsWeiHuOrg)
            {
                string YBHospitalCode = his.YBHospitalCode;
                if (!string.IsNullOrEmpty(YBHospitalCode))
                {
                    return his.HospitalName + " (机构号：" + his.HospitalCode + ",医保编码：" + his.YBHospitalCode + ")";
                }
                else
                {
                    return his.HospitalName + " (机构号：" + his.HospitalCode + ")";
                }
            }
            else
            {
                string YBHospitalCode = his.YBHospitalCode;
                if (!string.IsNullOrEmpty(YBHospitalCode)) {
                    return his.HospitalName + " (医保编码：" + his.YBHospitalCode + ")";
                }
                else
                {
                    return his.HospitalName;
                }
            }
        }
    }
    
}
