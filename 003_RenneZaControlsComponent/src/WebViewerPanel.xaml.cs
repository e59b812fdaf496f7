/*
 * A modal fragment that hosts a WebView2 browser driven by the WebSite string. GoCommand either
 * hands the address to Process.Start (parameter "Navigate") or loads it into the embedded browser.
 * When AutoGo is on, changing WebSite loads a valid absolute address at once. An invalid address
 * is skipped silently on that path, while the command path shows an error message.
 */
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Input;
using Microsoft.Web.WebView2.Wpf;
using RenneZa.Common.Command;
using RenneZa.Common.Fragments;

namespace RenneZa.Controls.Component
{
    /// <summary>
    /// WebViewerPanel.xaml 的交互逻辑
    /// </summary>
    public partial class WebViewerPanel : FragmentModal
    {
        public static readonly DependencyProperty WebSiteProperty =
            DependencyProperty.Register("WebSite", typeof(string), typeof(WebViewerPanel),
                new PropertyMetadata(null, WebSitePropertyChanged));

        public static readonly DependencyProperty IsShowAddressBarProperty =
            DependencyProperty.Register("IsShowAddressBar", typeof(bool), typeof(WebViewerPanel),
                new PropertyMetadata(true));

        public WebViewerPanel()
        {
            // GoCommand is a plain property with no change notification, so it is assigned before
            // InitializeComponent; bindings created while the XAML loads then find it already set.
            GoCommand = new ActionCommand(OnGoCommand, 500, null);
            InitializeComponent();
        }

        private void OnGoCommand(object obj)
        {
            if (string.IsNullOrEmpty(WebSite))
                return;

            // Any other parameter, including null, goes to the embedded browser.
            if ("Navigate".Equals(obj))
            {
                try
                {
                    // If Process.Start throws, the user sees the invalid-address message and the
                    // exception text goes to the console.
                    Process.Start(WebSite);
                }
                catch (Exception ex)
                {
                    MessageBox.Show("请输入正确的网址");
                    Console.WriteLine(ex.Message);
                }
            }
            else
            {
                // WebSite must be an absolute URI here; relative or malformed text is rejected
                // with a message instead of being loaded.
                if (!Uri.TryCreate(WebSite, UriKind.Absolute, out var uri))
                {
                    MessageBox.Show("请输入正确的网址");
                    return;
                }
                webBrowser.Source = uri;
                // The task is not awaited, so this method returns before the browser has
                // initialized or loaded the page.
                webBrowser.EnsureCoreWebView2Async();
            }
        }

        /// <summary>
        /// 网址
        /// </summary>
        public string WebSite
        {
            get => (string) GetValue(WebSiteProperty);
            set => SetValue(WebSiteProperty, value);
        }

        private static void WebSitePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // AutoGo is read at the moment WebSite changes, so it must already be true; for
            // example, a WebSite set earlier in XAML than AutoGo is not loaded.
            if (d is WebViewerPanel panel)
                if (panel.AutoGo && !string.IsNullOrEmpty(panel.WebSite)
                    && Uri.TryCreate(panel.WebSite, UriKind.Absolute, out var uri))
                {
                    panel.webBrowser.Source = uri;
                    panel.webBrowser.EnsureCoreWebView2Async();
                }
        }

        /// <summary>
        /// 是否显示地址栏
        /// </summary>
        public bool IsShowAddressBar
        {
            get => (bool) GetValue(IsShowAddressBarProperty);
            set => SetValue(IsShowAddressBarProperty, value);
        }

        /// <summary>
        /// A plain CLR property with no change callback, so turning it on later does not load the
        /// current WebSite.
        /// </summary>
        public bool AutoGo { get; set; }

        public ICommand GoCommand { get; set; }
    }
}
