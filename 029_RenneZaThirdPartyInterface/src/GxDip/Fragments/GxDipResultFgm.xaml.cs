/*
 * Shows Gx DIP result items in a modal dialog or acts on them directly. ShowResult branches on
 * showMode: "none" does nothing, an empty or null mode opens the dialog on the UI thread, and any
 * other mode processes only the items whose Mode equals it. Any URL opened through the dialog's
 * hyperlinks or the direct path must pass IsWebUrl first. Exceptions raised while opening a URL or
 * document are shown in a message box.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using RenneZa.Common.Fragments;

namespace RenneZa.ThirdParty.Interface.GxDip.Fragments
{
    /// <summary>
    /// GxDipResultFgm.xaml 的交互逻辑
    /// </summary>
    public partial class GxDipResultFgm : DialogFragmentModal
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public GxDipResultFgm()
        {
            this.InitializeComponent();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnHyperlinkClick(object sender, RoutedEventArgs e)
        {
            try
            {
                // If the click source is not a Hyperlink, the as-cast gives null and the next line
                // throws, which the catch reports.
                Hyperlink hyperlink = e.Source as Hyperlink;
                JObject dataContext = hyperlink.DataContext as JObject;
                if (dataContext != null)
                {
                    string downloadUrl = dataContext.Value<string>("Url");
                    if (!string.IsNullOrEmpty(downloadUrl) && IsWebUrl(downloadUrl))
                    {
                        // The using block disposes the returned Process handle at once.
                        // Process.Start can return null for a shell launch, and a null using
                        // target is allowed.
                        using (Process.Start(downloadUrl)) { }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "操作失败");
            }
        }

        private static bool IsWebUrl(string url)
        {
            Uri uri;
            return Uri.TryCreate(url, UriKind.Absolute, out uri)
                && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps);
        }

        /// <param name="showMode">none：不显示；manual：用户手动选择；open：自动打开（文件）；download：自动下载（文件）</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void ShowResult(JArray items, string title, string showMode, string token = null)
        {
            // "none" is tested first on the literal, so a null showMode reaches the next check
            // without throwing.
            if ("none".Equals(showMode))
            {
                return;
            }

            if (string.IsNullOrEmpty(showMode))
            {
                // Dispatcher.Invoke runs the dialog on the UI thread and blocks the caller until
                // the modal dialog closes.
                System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    GxDipResultFgm gxDipResultFgm = new GxDipResultFgm();
                    gxDipResultFgm.Model.Title = title;
                    gxDipResultFgm.Model.Items = items;
                    FragmentDialogWindow fragmentDialogWindow = new FragmentDialogWindow(gxDipResultFgm);
                    fragmentDialogWindow.ShowDialog();
                }));
                return;
            }

            foreach (JToken item in items)
            {
                string mode = item.Value<string>("Mode");
                bool isSuccess = item.Value<bool>("IsSuccess");
                string url = item.Value<string>("Url");
                string errMsg = item.Value<string>("ErrMsg");
                // Every matching item is handled in turn, so two successful items with the same
                // Mode open two documents or show two error boxes.
                if (showMode.Equals(mode))
                {
                    if (isSuccess)
                    {
                        try
                        {
                            // Without a token the item's Url is opened only if it is a web URL.
                            // With a token the Url is ignored and ShowDoc is called with the token
                            // instead.
                            if (string.IsNullOrEmpty(token))
                            {
                                if (IsWebUrl(url))
                                {
                                    using (Process.Start(url)) { }
                                }
                            }
                            else
                            {
                                GxDipApi.ShowDoc("1", token);
                            }
                        }
                        catch (Exception ex)
                        {
                            MessageBox.Show(ex.Message, "操作失败");
                        }
                    }
                    else
                    {
                        // A failed matching item shows its ErrMsg and does not stop the items
                        // after it.
                        MessageBox.Show(errMsg, "发生异常");
                    }
                }
            }
        }
    }
}
