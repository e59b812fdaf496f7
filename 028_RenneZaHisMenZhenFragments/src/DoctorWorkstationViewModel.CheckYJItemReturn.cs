using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Threading;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.His.Models;

namespace RenneZa.His.MenZhen.Fragments
{
    public partial class DoctorWorkstationViewModel : ListViewModel<object>
    {
#if false // another version's beauty: nothing calls it (an order tree of another version's rows: xh, pyz, ejmc)
        /// <summary>
        /// Groups each order with its children, whose pyz equals the order's xh. Parent and
        /// children share one ejmc object whose mc is the parent's xh. Every item's pyz must be
        /// non-null, or the Equals call throws.
        /// </summary>
        void beauty(List<dynamic> list)
        {
            List<dynamic> tree = new List<dynamic>();
            list.ForEach(pyz =>
            {
                dynamic g = new ExpandoObject();
                {
                    g.mc = pyz.xh;
                    g.children = false;
                }
                if (!list.Exists(p => pyz.pyz.Equals(p.xh)))
                {
                    pyz.ejmc = g;
                    pyz.prefix = "";
                }
                List<dynamic> c = list.FindAll(cyz => cyz.pyz.Equals(pyz.xh));
                c.ForEach(c =>
                {
                    c.ejmc = g;
                    c.prefix = "child";
                });
                // An order is marked "group" only if it has children. Its final child is marked
                // "last" instead of "child".
                if (c.Count > 0)
                {
                    pyz.prefix = "group";
                    c[c.Count - 1].prefix = "last";
                }
                tree.Add(pyz);
                tree.AddRange(c);
            });
        }
#endif
#if false // another version's nextVisit: nothing calls it; it names NextVisitRsl and a message object msg that no piece declares
        public void nextVisit()
        {
            // The request runs on a pool thread; the window is created through DispatcherInvoke
            // because it must be built on the UI thread.
            ThreadPool.QueueUserWorkItem(cb =>
            {
                var result = HttpService.Get("HIS/GetNextFZJZ?mzJzxh=" + msg?.Sjmzh);
                if (result != null && !Error(null, result))
                {
                    NextVisit visit = result.GetBy<NextVisit>("NextVisit");
                    if (HaveValue(visit))
                    {
                        DispatcherInvoke(() =>
                        {
                            NextVisitRsl rsl = new NextVisitRsl();
                            rsl.ShowModel(visit, msg.Hzdm, msg.Xh);
                        });
                    }
                }
            });
        }
#endif
#if false // another version's CheckYJItemReturn: nothing calls it; it names ExcuteItem and a message object msg that no piece declares
        public void CheckYJItemReturn(List<ExcuteItem> itemList, bool ajz)
        {
            ThreadPool.QueueUserWorkItem(cb =>
            {
                string itemNames = null;
                if (HaveValue(itemList))
                {
                    Dictionary<string, string> _params = new Dictionary<string, string>();
                    _params["wxdm"] = msg.Wxdm;
                    // The JSON round trip makes new ExcuteItem objects, so later edits to itemList
                    // do not change items. Entries named "病程录入" are left out.
                    items = JsonConvert.DeserializeObject<List<ExcuteItem>>(JsonConvert.SerializeObject(itemList.FindAll(c => c.mc != "病程录入")));
                    _params["items"] = JsonConvert.SerializeObject(items);
                    // ajz is sent only when true; when it is false the key is absent.
                    if (ajz) _params["ajz"] = "1";
                    _params["siJgdm"] = msg.SiJgdm;
                    var result = HttpService.Post($"HIS/CheckYJItemMz?{msg.LogString()}&mzjzxh={msg.Sjmzh}", objectToForm(_params));
                    if (result != null && !Error(null, result))
                    {
                        var xmList = result.ContainsKey("xmList") ? result.GetBy<List<ExcuteItem>>("xmList") : null;
                        if (xmList.NotEmpty())
                        {
                            xmList.Order(c => c.xh);
                            xmList.Foreach(c => itemNames += $"{c.mc},");
                            DispatcherInvoke(() =>
                            {
                                ExecuteYiJiList("HIS/KaiYiJi", items, yjbz: false, checkYj: false, isSms: true, btnAdd: null);
                            });
                        }

                    }
                }
            });
        }
#endif
#if false // another version's GetPrescriptions: nothing calls it; it names HttpService and a message object msg that no piece declares
        public void GetPrescriptions(List<object> bllist)
        {
            // Checked before queuing, because the background request reads msg.Sjmzh without a
            // null check.
            if (msg == null)
            {
                Snackbar("请先在病人列表选择需要开处方和医技的病人！", true);
                return;
            }
            ThreadPool.QueueUserWorkItem(cb =>
            {
                var result = HttpService.Get("HIS/GetPrescriptions?mzJzxh=" + msg.Sjmzh);
                if (result != null && !Error(null, result))
                {
                    object prescription = result.GetBy<object>("prescription");
                    if (prescription != null)
                    {
                        DispatcherInvoke(() =>
                        {
                            PrescriptionRsl rsl = new PrescriptionRsl();
                            rsl.ShowModel(prescription, bllist);
                        });
                    }
                    else
                    {
                        OnlyConfirm("当前没有往期处方");
                    }
                }
            });
        }
#endif

    }
}
