using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Renneza.Service.Client;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.His.YiBao.Service;

namespace RenneZa.His.YiBao.Plug.GuiZhou.GzOrg.Fragments
{
    /// <summary>
    /// Members the 3503 tab's main piece (OrgListViewModel.cs) calls that stand in no file: written from its calls.
    /// </summary>
    public partial class OrgListViewModel
    {
        /// <summary>
        /// Queries the API server at the given path with the fields of args as the JSON body; the reply's rows.
        /// </summary>
        private static async Task<List<object>> GetAsync(string api, object args)
        {
            var request = (ServiceRequestV2)new ReqV2();
            request.Api(api).Json().AddDataValues(JObject.FromObject(args).ToObject<Dictionary<string, object>>(), true, false);
            return await request.RequestList();
        }

        /// <summary>
        /// A field of a record row as text ("" when the row lacks it).
        /// </summary>
        private static string GetString(object rec, string key)
        {
            return rec is IDictionary<string, object> row && row.TryGetValue(key, out var v) ? Convert.ToString(v) : "";
        }

        /// <summary>
        /// Sends a transaction to the Guizhou centre (args.param is its input) and returns the reply as a JSON object.
        /// </summary>
        private static JObject DealHisBD(string infno, object args)
        {
            string output = null;
            var input = (IDictionary<string, object>)((dynamic)args).param;
            var ex = GzOrgYbPlug.CallService(YBService.New(GzOrgYbPlug.ID, true).Context, infno, infno, input, ref output);
            if (ex != null)
            {
                throw ex;
            }
            return JObject.Parse(output);
        }

        /// <summary>
        /// A message window with one button per choice; DialogResult is the index of the button pressed, -1 when
        /// the window is closed without a choice.
        /// </summary>
        private static class MyMgBox
        {
            public sealed class Result
            {
                public int DialogResult = -1;
            }

            public static Result Show(string icon, Window owner, string title, string text, string[] buttons, Action<Window> setup)
            {
                var result = new Result();
                var win = new Window { Title = title, Owner = owner, WindowStartupLocation = WindowStartupLocation.CenterOwner };
                var panel = new DockPanel { Margin = new Thickness(10) };
                var bar = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right };
                for (int i = 0; i < buttons.Length; i++)
                {
                    int index = i;
                    var button = new Button { Content = buttons[i], Margin = new Thickness(4), Padding = new Thickness(8, 2, 8, 2) };
                    button.Click += (s, e) => { result.DialogResult = index; win.Close(); };
                    bar.Children.Add(button);
                }
                DockPanel.SetDock(bar, Dock.Bottom);
                panel.Children.Add(bar);
                panel.Children.Add(new TextBox { Text = text, IsReadOnly = true, TextWrapping = TextWrapping.Wrap, VerticalScrollBarVisibility = ScrollBarVisibility.Auto });
                win.Content = panel;
                setup?.Invoke(win);
                win.ShowDialog();
                return result;
            }
        }

        /// <summary>
        /// Runs OnDeal off the window's thread while the text shows in the main window's title bar, then runs
        /// AfterDeal (set by OnDeal) on the window's thread.
        /// </summary>
        private sealed class IntervalStay
        {
            private readonly string text;

            public event Action OnDeal;

            public Action AfterDeal;

            public IntervalStay(string text)
            {
                this.text = text;
            }

            public async void Show()
            {
                var main = Application.Current?.MainWindow;
                var title = main?.Title;
                if (main != null) main.Title = text;
                try
                {
                    await Task.Run(() => OnDeal?.Invoke());
                    AfterDeal?.Invoke();
                }
                catch (Exception e)
                {
                    WdWinUtils.Alert(e.Message, "提示");
                }
                finally
                {
                    if (main != null) main.Title = title;
                }
            }
        }
    }
}
