/*
 * Keeps one tab fragment per topic label, each holding web viewer pages keyed by URL. Show reuses
 * the open fragment for a label or pushes a new one onto the parent. It then either brings forward
 * the page already open for the URL or adds a new page.
 */
using System.Collections.Generic;
using RenneZa.Common.Fragments;
using Wpf = System.Windows;

namespace RenneZa.ThirdParty.Interface.WnDip
{
    /// <summary>
    /// WnShowDocument.xaml 的交互逻辑
    /// </summary>
    public partial class WnShowDocument : TabControlFragment
    {
        /// <summary>
        /// Being static, reuse spans every caller, and an entry lives until its fragment raises
        /// Closed.
        /// </summary>
        private static Dictionary<string, WnShowDocument> group = new Dictionary<string, WnShowDocument>();                
        public WnShowDocument()
        {
            InitializeComponent();
            base.TabControl = TabControl;
        }

        public static void Show(Fragment parent, string api, string url, string title)
        {
            WnShowDocument show = null;
                                    
            if (!group.ContainsKey(api))
            {
                show = new WnShowDocument();                             
                show.Closed += delegate(object s, Wpf.RoutedEventArgs e)
                {
                    group.Remove(api);
                };

                // The tab is pushed before it is stored. If the label is not in WnDipApi.ApiMap,
                // the lookup throws and nothing is stored.
                parent.FragmentPushTab(show, WnDipApi.ApiMap[api], api);
                group[api] = show;
            }
            else
            {
                show = group[api];
            }
                                
            if (show.HasItem(url))
            {
                // For an existing page the fragment is switched to when a switcher is set, the
                // page gets a fresh view model and it is shown. This cast relies on every page
                // having been added by this method as a WnWebViewer.
                show.Switcher?.FragmentSwitch(show);
                ((WnWebViewer)show.GetItemByTag(url)).DataContext = new WnWebViewerVM {
                    WebSite = url
                };
                show.ShowItem(url);
            }
            else
            {
                // The title is used only when the page is first added; a later call for the same
                // URL keeps the original title.
                show.AddItem(title, new WnWebViewerVM {
                    WebSite =url
                }, url, new WnWebViewer());
            }
        }
    }
}
