/*
 * Hosts a WebView2 browser inside a fragment and lets its pages call back into the host
 * application. The constructor builds BaseUrl from the API server's scheme and host plus a
 * configured value, and PostParams or CallUrlFromSys set the path to open. When the fragment
 * loads, InitializeWebView2 creates the browser, registers WebViewScriptBridge as the page object
 * window.his, and then opens any path stored earlier. Page calls go through the bridge to
 * CallFromPage, which answers "self" actions from the local cache and forwards others to the REST
 * service through FindApiData, always returning a JSON string.
 */
using Microsoft.Web.WebView2.Core;
using Microsoft.Web.WebView2.Wpf;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Diagnostics;
using System.Dynamic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security;
using System.Threading.Tasks;
using System.Windows;
using RenneZa.Api.V2.His.Api;
using RenneZa.Common.Fragments;
using RenneZa.His.Common.HisCache;
using RenneZa.His.Models;
using Renneza.Service.Client;
using Renneza.Service.Client.Network;
using static RenneZa.His.Common.HisCache.HisLocalCacheUtil;

namespace RenneZa.His.Common.Fragments
{
    /// <summary>
    /// WebViewFragment.xaml 的交互逻辑
    /// </summary>
    public partial class WebViewFragment : Fragment
    {
        /// <summary>
        /// Relative path appended to BaseUrl, or a full address when isExtenalUrl is true; it can
        /// be set before the browser is ready and is loaded once initialization finishes.
        /// </summary>
        private string UrlPath;

        /// <summary>
        /// Set once the CoreWebView2 exists, so initialization runs at most once and LoadUrl knows
        /// whether it can navigate.
        /// </summary>
        private bool IsInited;

        private bool isExtenalUrl;

        /// <summary>
        /// web浏览器
        /// </summary>
        private readonly WebView2 WebView;
        /// <summary>
        /// Root every relative UrlPath is appended to and the origin the script bridge checks page
        /// calls against.
        /// </summary>
        private readonly string BaseUrl;

        /// <summary>
        /// Exposed to page script as the host object "external"; page calls reach the fragment only
        /// through this bridge.
        /// </summary>
        [ComVisible(true)]
        public class WebViewScriptBridge
        {
            private readonly WebViewFragment fragment;
            public WebViewScriptBridge(WebViewFragment fragment)
            {
                this.fragment = fragment;
            }
            /// <summary>
            /// js方法
            /// 接口调用
            /// </summary>
            /// <returns></returns>
            public async Task<object> CallFromPage(string action, string method, string _params)
            {
                if (this.fragment == null)
                {
                    return null;
                }
                Uri src;
                // Calls are refused with null unless the current page's scheme, host and port
                // match BaseUrl, so a page loaded with isExtenalUrl on another server cannot reach
                // CallFromPage.
                if (!Uri.TryCreate(this.fragment.WebView?.CoreWebView2?.Source, UriKind.Absolute, out src)
                    || Uri.Compare(src, new Uri(this.fragment.BaseUrl), UriComponents.SchemeAndServer, UriFormat.Unescaped, StringComparison.OrdinalIgnoreCase) != 0)
                {
                    return null;
                }
                return await this.fragment.CallFromPage(action, method, _params);
            }
        }


        /// <summary>
        /// 系统事件通知界面
        /// </summary>
        public System.Action FragmentLoadedAction;
        /// <summary>
        /// 回车事件
        /// </summary>
        public System.Action PreviewKeyDownAction;

        public WebViewFragment()
        {
            BaseUrl = "";
            InitializeComponent();
            // The value read here is used as the port in BaseUrl.
            var appname = HisModule.HisParam(999999, HisSysParam.SUPER_SYS_PA_4);
            var uri = new Uri(NetUtils.GetApiUrl());
            BaseUrl = uri.Scheme + "://" + uri.Host + ":" + appname + "/LIS.WS.WEB/";
            WebView = this.WebView2;
        }

        public WebViewFragment(int height, int width) : this()
        {
            this.Width = width;
            this.Height = height;
        }

        /// <summary>
        /// 初始化浏览器
        /// </summary>
        /// <returns></returns>
        private async Task InitializeWebView2()
        {
            if (!this.IsInited && this.WebView != null)
            {
                try
                {
                    // The browser arguments turn off background mode and the web-security check
                    // and allow media to autoplay without a user gesture.
                    var env = await CoreWebView2Environment.CreateAsync(null, null, new CoreWebView2EnvironmentOptions()
                    {
                        AdditionalBrowserArguments = "--disable-background-mode --disable-web-security --autoplay-policy=no-user-gesture-required"
                    });
                    await WebView.EnsureCoreWebView2Async(env);

                    WebView.CoreWebView2.Settings.AreDefaultContextMenusEnabled = false;
                    WebView.CoreWebView2.Settings.IsZoomControlEnabled = false;
                    WebView.CoreWebView2.Settings.AreBrowserAcceleratorKeysEnabled = false;
                    WebView.CoreWebView2.Settings.AreDevToolsEnabled = false;
                    
                    // Set before the bridge is registered, so a failure in the inner try still
                    // leaves the browser usable, only without window.his.
                    this.IsInited = true;
                    try
                    {
                        WebView.CoreWebView2.AddHostObjectToScript("external", new WebViewScriptBridge(this));
                        // Runs at the creation of every document, so each page that loads gets the
                        // alias window.his before its own scripts run.
                        await WebView.CoreWebView2.AddScriptToExecuteOnDocumentCreatedAsync("window.his = window.chrome.webview.hostObjects.external;");
                    }
                    catch (Exception)
                    {
                    }
                    // Picks up a path stored by PostParams or CallUrlFromSys before the browser
                    // was ready.
                    if (!string.IsNullOrWhiteSpace(this.UrlPath))
                    {
                        this.LoadUrl();
                    }
                }
                catch (Exception ex)
                {
                    // When the WebView2 runtime cannot be loaded the fragment closes; any other
                    // failure is only shown to the user.
                    if (ex.Message == "WebView2 运行时无法加载。请检查此应用程序的“Evergreen WebView2 运行时”是否已安装。")
                    {
                        this.IsInited = false;
                        Close();
                    }
                    else {
                        MessageBox.Show("浏览器初始化出错，错误原因：" + ex.Message, "错误提示");
                    }

                }
            }
        }

        public void PostParams(object type)
        {
            // A null or non-NameValueCollection argument yields an empty collection, so UrlPath
            // becomes null and nothing is loaded later.
            var dic = type as NameValueCollection ?? new NameValueCollection();
            UrlPath = dic[nameof(UrlPath)];
        }

        protected override async void OnFragmentLoaded(object sender, RoutedEventArgs e)
        {
            base.OnFragmentLoaded(sender, e);
            // 初始化 WebView2
            if (!IsInited)
            {
                await InitializeWebView2();
                // Invoked after the first initialization attempt whether or not it succeeded.
                FragmentLoadedAction?.Invoke();
            }
        }

        public override void OnClosed(EventArgs e)
        {
            if (WebView != null)
            {
                WebView.CoreWebView2?.Stop();
                WebView.Dispose();
            }
            base.OnClosed(e);

        }

        private void LoadUrl()
        {
            var url = "";
            // For example, UrlPath "report/index.html" with isExtenalUrl false opens BaseUrl +
            // "report/index.html".
            if (!string.IsNullOrWhiteSpace(UrlPath))
            {
                url = isExtenalUrl ? UrlPath : BaseUrl + UrlPath;
            }
            else
            {
                MessageBox.Show("未设置浏览器打开路径");
                return;
            }
            // When the browser is not yet initialized but exists, nothing happens here;
            // InitializeWebView2 loads the stored path once it is ready.
            if (this.IsInited && WebView != null)
            {
                try
                {
                    WebView.Source = new Uri(url);
                }
                catch (Exception ex)
                {
                    MessageBox.Show("无法用浏览器打开：" + UrlPath + ". " + ex.Message, "警告");
                }
            }
            else if (WebView == null)
            {
                // Without a browser control the fragment closes and the address is handed to the
                // system shell instead.
                Close();
                Process.Start(url);
            }
        }

        private void CloseUrl()
        {
            // Disposing the control ends the page; it is reached from script through the
            // "CloseUrl" method.
            if (this.WebView != null)
            {
                WebView.Dispose();
            }
        }

        /// <summary>
        /// Stores both values before navigating, so a call made before initialization is replayed
        /// later with the same external flag.
        /// </summary>
        private void LoadUrl(string url, bool isExtenalUrl = false)
        {
            UrlPath = url;
            this.isExtenalUrl = isExtenalUrl;
            this.LoadUrl();
        }

        private void WebView_NavigationStarting(object sender, CoreWebView2NavigationStartingEventArgs e)
        {

        }

        private void WebView_NavigationCompleted(object sender, CoreWebView2NavigationCompletedEventArgs e)
        {
            if (e.IsSuccess)
            {
                // 页面加载成功
            }
        }

        /// <summary>
        /// 浏览器地址传入参数
        /// 返回参数字符串
        /// </summary>
        /// <param name="_params"></param>
        public virtual async Task<string> CallFromPage(string action, string method, string _params)
        {
            try
            {
                // Every failure is returned as serialized JSON rather than thrown, so page script
                // always receives a string.
                if (string.IsNullOrEmpty(action))
                {
                    return JsonConvert.SerializeObject(new g<string>("action不能为空"));
                }
                if (string.IsNullOrEmpty(method))
                {
                    return JsonConvert.SerializeObject(new g<string>("method不能为空"));
                }
                var _paramsDic = new Dictionary<string, object>();

                if (!string.IsNullOrEmpty(_params))
                {
                    _paramsDic = new Dictionary<string, object>();

                    // The parameters must be a JSON object; a missing "sqlid" key used below
                    // throws and is reported through the catch at the end.
                    _paramsDic = JsonConvert.DeserializeObject<Dictionary<string, object>>(_params);
                }
                // "self" is served from the local cache; an unknown method under "self" falls
                // through to LoadTableData for the given sqlid.
                if (action == "self")
                {
                    if (method == "getbacsbacter")
                    {
                        var  dicts = HisLocalCacheUtil.LoadBaseDict(_paramsDic["sqlid"].ToString());
                        // Turns cached dictionary entries into a JSON object mapping each Id to
                        // its Name.
                        return JsonConvert.SerializeObject(dicts.ToDictionary(t => t.Id as object, t => t.Name as object));
                    }

                    if (method == "selfAll")
                    {
                        return JsonConvert.SerializeObject(HisLocalCacheUtil.LoadTableAllData(_paramsDic["sqlid"].ToString()));
                    }
                    if (method == "loginmsg")
                    {
                        // Builds a JSON object of the current user, department and hospital, keyed
                        // by the property names.
                        IDictionary<string, object> json = new ExpandoObject();
                        json.Add(nameof(His.his.UserId), His.his.UserId);
                        json.Add(nameof(His.his.UserName), His.his.UserName);
                        json.Add(nameof(His.his.DepartmentId), His.his.DepartmentId);
                        json.Add(nameof(His.his.DepartmentName), His.his.DepartmentName);
                        json.Add(nameof(His.his.HospitalCode), His.his.HospitalCode);
                        json.Add(nameof(His.his.HospitalName), His.his.HospitalName);

                        return JsonConvert.SerializeObject(json);
                    }
                    if (method == "ListBySqlId")
                    {
                        return JsonConvert.SerializeObject(HisLocalCacheUtil.ListBySqlId("RenneZa.His.LIS.SQLite.querylist.sql", _paramsDic["sqlid"].ToString()));
                    }
                    if (method == "CloseUrl")
                    {
                        CloseUrl();

                        return "";
                    }
                    return JsonConvert.SerializeObject(HisLocalCacheUtil.LoadTableData(_paramsDic["sqlid"].ToString(), null));
                }
                if (action == "get_hospital_info")
                {
                    return JsonConvert.SerializeObject(await GyDictHospitalInfoApi.Hospitals());
                }
                // Any other action is treated as a service path and the method as its HTTP verb.
                return await FindApiData(action, method, _paramsDic);
            }
            catch (Exception e)
            {
                return JsonConvert.SerializeObject(new g<string>(e.Message));
            }
        }

        /// <summary>
        /// 查询接口数据
        /// </summary>
        /// <returns></returns>
        private static async Task<string> FindApiData(string action, string method, Dictionary<string, object> _paramsDic)
        {
            // Lowercased so page script may send "GET" or "Post".
            method = method.ToLower();
            var param = new ServiceRequestV2();

            // Records whether the verb was put, since both put and post are sent as a Post
            // request.
            var b = method == "put";
            switch (method)
            {
                case "get":
                    // For get, each parameter becomes a request argument.
                    param = ServiceRequestV2.Get(action);
                    foreach (var item in _paramsDic)
                    {
                        param.Arg(item.Key, item.Value);
                    }
                    break;
                case "delete":
                    param = ServiceRequestV2.Delete(action);
                    break;
                case "put":
                case "post":
                    method = "post";
                    param = ServiceRequestV2.Post(action);
                    // Post sends the parameters as a JSON body built key by key; put passes the
                    // whole dictionary to AddDataValues instead.
                    if (!b)
                    {
                        param.Json();
                        foreach (var item in _paramsDic)
                        {
                            param.Add(item.Key, item.Value);
                        }
                    }
                    else
                    {
                        param.AddDataValues(_paramsDic);
                    }
                    break;
            }
            // Only the Data part of the response is serialized back to the page.
            return JsonConvert.SerializeObject((await param.RequestAsync()).Data);
        }

        /// <summary>
        /// 通过浏览器打开url
        /// </summary>
        /// <param name="url"></param>
        /// <param name="title"></param>
        public void CallUrlFromSys(string url, string title = "", bool isExtenalUrl = false)
        {
            // Sets the fragment title before navigation; the URL follows the same load rules as
            // PostParams.
            this.Model.Title = title;
            LoadUrl(url, isExtenalUrl);
        }

    }
}
