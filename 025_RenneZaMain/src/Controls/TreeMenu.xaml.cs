/*
 * A TreeView of NavMenu items that turns a user's selection into a FragmentModel for a bound
 * command, and that can also select the item matching a fragment switched to elsewhere. Item
 * containers are TreeMenuItem objects holding the owning menu, so expanding any level reaches
 * OnTreeItemExpanded and the expand command. The IsInApartheid flag is shared by OnCommandSwitched
 * and OnSelectedItemChanged: while one is changing selection or running the selected command, the
 * other returns at once, so a menu click and the resulting fragment switch cannot feed back into
 * each other. Menu links name types that GetTypeByName resolves by reflection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using RenneZa.Common.Command;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.Main.Model.Menu;

namespace RenneZa.Main.Controls
{
    /// <summary>
    /// Its own child containers are also TreeMenuItem objects with the same owner, so the expand
    /// hook works at every depth, not just the top level.
    /// </summary>
    public class TreeMenuItem : TreeViewItem
    {
        private readonly TreeMenu treeMenu;

        internal TreeMenuItem(TreeMenu treeMenu)
            : base()
        {
            this.treeMenu = treeMenu;
        }

        protected override void OnExpanded(RoutedEventArgs e)
        {
            base.OnExpanded(e);
            this.treeMenu?.OnTreeItemExpanded(this);
        }

        protected override DependencyObject GetContainerForItemOverride()
        {
            return new TreeMenuItem(this.treeMenu);
        }
    }

    /// <summary>
    /// TreeMenu.xaml 的交互逻辑
    /// </summary>
    public partial class TreeMenu : TreeView
    {
        private bool IsInApartheid { get; set; } = false;

        public static readonly DependencyProperty IndentProperty = DependencyProperty.Register("Indent", typeof(double), typeof(TreeMenu), new PropertyMetadata(0d));

        public static readonly DependencyProperty CommandMenuExpandedProperty =
            DependencyProperty.Register("CommandMenuExpanded", typeof(ICommand), typeof(TreeMenu));

        public static readonly DependencyProperty CommandMenuSelectedProperty =
            DependencyProperty.Register("CommandMenuSelected", typeof(ICommand), typeof(TreeMenu));

        public ICommand CommandCloseAll { get; set; }

        public ICommand CommandSwitched { get; set; }

        public static readonly DependencyProperty SelectedBackgroundProperty =
            DependencyProperty.Register("SelectedBackground", typeof(Color), typeof(TreeMenu), new PropertyMetadata(Colors.Black));

        /// <summary>
        /// The argument is the item's DataContext, the data item it shows; nothing runs if no
        /// command is bound or CanExecute refuses.
        /// </summary>
        internal void OnTreeItemExpanded(TreeMenuItem treeMenuItem)
        {
            if (CommandMenuExpanded?.CanExecute(treeMenuItem.DataContext) ?? false)
            {
                CommandMenuExpanded?.Execute(treeMenuItem.DataContext);
            }
        }

        public TreeMenu()
        {
            InitializeComponent();
            // These two commands are plain properties set once here, unlike the
            // dependency-property commands that are supplied from outside.
            this.CommandSwitched = new ActionCommand(OnCommandSwitched);
            this.CommandCloseAll = new ActionCommand(OnCommandCloseAll);
        }

        /// <summary>
        /// Collapses only top-level items; items whose container has not been generated come back
        /// null and are skipped, and nested items keep their own IsExpanded state.
        /// </summary>
        private void OnCommandCloseAll(object obj)
        {
            foreach (object o in this.Items)
            {
                TreeViewItem treeItem = this.ItemContainerGenerator.ContainerFromItem(o) as TreeViewItem;
                if (null != treeItem)
                {
                    treeItem.IsExpanded = false;
                }
            }
        }

        /// <summary>
        /// A FragmentEntity selects the menu whose Name or Key equals its Key; null clears the
        /// current selection; any other argument does nothing.
        /// </summary>
        private void OnCommandSwitched(object obj)
        {
            if (true == this.IsInApartheid)
            {
                return;
            }

            FragmentEntity fe = obj as FragmentEntity;
            if (null != fe)
            {
                NavMenu menu = this.GetMenuByKey(fe.Key);
                if (null != menu)
                {
                    try
                    {
                        // With the flag set, OnSelectedItemChanged returns early and does not run
                        // CommandMenuSelected again for the fragment that caused this switch;
                        // finally clears the flag even if selecting throws.
                        this.IsInApartheid = true;
                        this.SetSelect(this, menu);
                    }
                    finally
                    {
                        this.IsInApartheid = false;
                    }
                }
            }
            else
            {   // 子菜单就选择取消。
                NavMenu menu = this.SelectedItem as NavMenu;
                if (null != menu && null == obj)
                {
                    this.SetUnSelect(this, menu);
                }
            }
        }

        /// <summary>
        /// Depth-first: checks whether itemsControl directly holds a container for menu, then
        /// recurses into each generated child container. Branches whose containers were never
        /// generated are not searched, and false comes back.
        /// </summary>
        private bool SetUnSelect(ItemsControl itemsControl, NavMenu menu)
        {
            TreeViewItem tvi = (TreeViewItem)itemsControl.ItemContainerGenerator.ContainerFromItem(menu);
            if (null != tvi)
            {
                tvi.IsSelected = false;
                return true;
            }

            foreach (object o in itemsControl.Items)
            {
                tvi = (TreeViewItem)itemsControl.ItemContainerGenerator.ContainerFromItem(o);
                if (null == tvi)
                {
                    continue;
                }

                if (true == SetUnSelect(tvi, menu))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Selects the first container, depth-first in item order, whose item is the same reference
        /// as menu. Only the immediate parent is expanded so the selection shows; higher ancestors
        /// are left as they are. Items without a generated container are skipped along with their
        /// subtree.
        /// </summary>
        private bool SetSelect(ItemsControl itemsControl, NavMenu menu)
        {
            foreach (object o in itemsControl.Items)
            {
                TreeViewItem tvi = (TreeViewItem)itemsControl.ItemContainerGenerator.ContainerFromItem(o);
                if (null == tvi)
                {
                    continue;
                }

                if (o == menu)
                {
                    tvi.IsSelected = true;
                    TreeViewItem parent = itemsControl as TreeViewItem;
                    if (null != parent && false == parent.IsExpanded)
                    {
                        parent.IsExpanded = true;
                    }
                    return true;
                }


                if (true == tvi.HasItems)
                {
                    if (true == SetSelect(tvi, menu))
                    {
                        return true;
                    }
                }

            }
            return false;
        }

        /// <summary>
        /// Searches one level at a time: first the given list by Name or Key, then every child of
        /// that level flattened into one list. Example: a key held only by a grandchild is found on
        /// the third call, after roots and then children. The search stops on an empty or null
        /// level. If ItemsSource is not an IEnumerable&lt;NavMenu&gt;, menus is null and null is
        /// returned.
        /// </summary>
        private NavMenu GetMenuByKey(string key, IEnumerable<NavMenu> menus = null)
        {
            menus = menus ?? this.ItemsSource as IEnumerable<NavMenu>;
            NavMenu menu = menus?.FirstOrDefault(m => m.Name == key || m.Key == key);

            if (null == menu && null != menus && menus.Count() > 0)
            {
                return this.GetMenuByKey(key, menus.Where(m => m.Children != null).SelectMany(m => m.Children));
            }

            return menu;
        }

        public double Indent
        {
            get
            {
                return (double)GetValue(IndentProperty);
            }

            set
            {
                SetValue(IndentProperty, value);
            }
        }

        public ICommand CommandMenuExpanded
        {
            get { return (ICommand)GetValue(CommandMenuExpandedProperty); }
            set { SetValue(CommandMenuExpandedProperty, value); }
        }

        public ICommand CommandMenuSelected
        {
            get { return (ICommand)GetValue(CommandMenuSelectedProperty); }
            set { SetValue(CommandMenuSelectedProperty, value); }
        }

        public System.Windows.Media.Color SelectedBackground
        {
            get { return (System.Windows.Media.Color)GetValue(SelectedBackgroundProperty); }
            set { SetValue(SelectedBackgroundProperty, value); }
        }

        protected override DependencyObject GetContainerForItemOverride()
        {
            return new TreeMenuItem(this);
        }

        /// <summary>
        /// While the flag is set the method returns before the base call, so SelectedItemChanged is
        /// not raised for selections made by OnCommandSwitched.
        /// </summary>
        protected override void OnSelectedItemChanged(RoutedPropertyChangedEventArgs<object> e)
        {
            if (true == this.IsInApartheid)
            {
                return;
            }

            NavMenu selected = e.NewValue as NavMenu;
            // Only a NavMenu with a non-blank Link runs the command. CanExecute is asked with the
            // NavMenu, but Execute receives the FragmentModel built from it.
            if (null != selected && false == string.IsNullOrWhiteSpace(selected.Link))
            {
                if (this.CommandMenuSelected?.CanExecute(selected) ?? false)
                {
                    try
                    {
                        this.IsInApartheid = true;
                        this.CommandMenuSelected?.Execute(this.MenuToFragmentModel(selected));
                    }
                    finally
                    {
                        this.IsInApartheid = false;
                    }
                }
            }
            base.OnSelectedItemChanged(e);
        }

        /// <summary>
        /// Example: "{0}.Fragments.Foo?id=3" gives the type name "RenneZa.Main.Fragments.Foo" and
        /// passes "?id=3", including the "?", to UrlUtil.
        /// </summary>
        public FragmentModel MenuToFragmentModel(NavMenu menu)
        {
            string s = menu.Link.Replace("{0}", "RenneZa.Main");
            System.Collections.Specialized.NameValueCollection query = null;
            if (-1 != s.IndexOf("?"))
            {
                query = UrlUtil.GetQueryString(s.Substring(s.IndexOf("?")));
                s = s.Substring(0, s.IndexOf("?"));
            }
            // When no type is found a message box is shown, but a model is still returned, with a
            // null FragmentType.
            Type t = TreeMenu.GetTypeByName(s);
            if (null == t)
            {
                MessageBox.Show("Loading Type Fail：" + s + ",菜单配置错误，请检查菜单数据库或排查代码中是否包含当前单元！", "错误");
            }
            // Key falls back to the menu name, matching the Name-or-Key lookup in GetMenuByKey.
            FragmentModel fm = new FragmentModel()
            {
                Title = menu.Name,
                Key = menu.Key ?? menu.Name,
                FragmentType = t,
                PostParams = query
            };

            return fm;
        }

        /// <summary>
        /// Searches the assemblies loaded into the AppDomain, after the parts' assemblies beside the
        /// exe are loaded, first by full name, then by simple name. The first match in load order
        /// wins, and null is returned if neither pass finds it.
        /// </summary>
        public static Type GetTypeByName(string typeName)
        {
            // Runs on every call, before both search passes.
            RenneZa.Main.Commons.PartAssemblies.LoadFromFolder(AppDomain.CurrentDomain.BaseDirectory);
            Type t = null;
            var asms = AppDomain.CurrentDomain.GetAssemblies();
            var length = asms.Length;
            for (int i = 0; i < length; i++)
            {
                t = asms[i].GetType(typeName);
                if (null != t)
                {
                    return t;
                }
            }

            // The second pass compares the simple Name exactly and case-sensitively; GetTypes can
            // throw ReflectionTypeLoadException for an assembly whose types cannot all be loaded.
            for (int i = 0; i < length; i++)
            {
                var ts = asms[i].GetTypes();
                foreach (var v in ts)
                {
                    if (v.Name.Equals(typeName))
                    {
                        return v;
                    }
                }
            }

            // Here both passes have failed, and t is still null from the first pass.
            return t;
        }
    }
}
