/*
 * Fetches the detail rows that match a selected order and shows them in RecList. A null order
 * clears the list. Otherwise, one query runs with filters taken from the hospital, the order and
 * HisUtils. Each returned row is then rewritten with fields copied from the order and from its own
 * fields.
 */
using Microsoft.CSharp.RuntimeBinder;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using RenneZa.Api.V2.His.Api;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;

namespace RenneZa.His.YiBao.Plug.GuiZhou.GzOrg.Fragments
{
    public partial class OrgListViewModel : ListViewModel<object>
    {
        private async void LoadDetails(dynamic order)
        {
            if (order == null)
            {
                // No query runs for a null order, so clearing the selection leaves an empty list.
                RecList = new List<object>();
            }
            else
            {
                Dictionary<string, object> dictionary = new Dictionary<string, object>();
                // The filter keys pair the hospital code and the ybcode with the order's GuiGe and
                // JingHao.
                dictionary.Add("CaiGouDanID", Common.His.his.HospitalCode);
                dictionary.Add("Detail.GuiGe", order.GuiGe);
                dictionary.Add("Detail.JingHao", order.JingHao);
                dictionary.Add("YiBao1", HisUtils.GetYbCode());
                List<dynamic> dataList = (await RaldaVioYbApi.ListYbUploadCaiGouDetail(dictionary, 99999, 0)).DataList;
                if (dataList != null && dataList.Any())
                {
                    List<dynamic>.Enumerator enumerator = dataList.GetEnumerator();
                    try
                    {
                        while (enumerator.MoveNext())
                        {
                            dynamic d = enumerator.Current;
                            // Each row is changed in place. Quantity, name and spec come from the
                            // order, and JingHao, Memo, XuQiuShu and DanWei come from the row's
                            // own fields.
                            d.BeiZhu = null;
                            d.JianDingShuLiang = order.ShiJiShuLiang;
                            d.ShangPinMingCheng = order.Name;
                            d.GuiGe = order.GuiGe;
                            d.JingHao = d.SJJHM;
                            d.Memo = d.SJXMID;
                            d.XuQiuShu = d.SPEC;
                            d.DanWei = d.BaoZhuangDanWei;
                        }
                    }
                    finally
                    {
                        enumerator.Dispose();
                    }
                }
                // This runs even when the query returned null or nothing.
                RecList = dataList;
            }
        }
    }
}
