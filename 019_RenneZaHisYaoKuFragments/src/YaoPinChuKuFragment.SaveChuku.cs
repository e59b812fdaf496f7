using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Markup;
using RenneZa.Common.Fragments;
using RenneZa.Common;
using RenneZa.Common.Util;
using Newtonsoft.Json;
using RenneZa.His.Common;

namespace RenneZa.His.YaoKu.Fragments
{
    /// <summary>
    /// YaoPinChuKuFragment.xaml 的交互逻辑
    /// </summary>
    public partial class YaoPinChuKuFragment : FragmentList
    {
#if false // repeat: the bill is saved by CommandSaveData (YaoPinChuKuFragment.CommandSaveData.cs); this copy is written against a framework the program does not have (dgList, ToastUtil, YaoKuKucunProvider, FragmentNavigation)
        /// <summary>
        /// 保存出库单
        /// </summary>
        private async void SaveChuku(bool isSave)
        {
            // Any row with a null or empty-string value under a required key stops the save at the
            // first such row. On an empty list this loop does nothing, so the empty-list message
            // below is what shows.
            foreach (Dictionary<string, object> item in dgList.Items)
            {
                bool validfield = item.Where(p => (p.Value == null || p.Value.ToString() == "") && (InputUtil.IsRequiredField(p.Key))).Count() > 0;
                if (validfield)
                {
                    ToastUtil.ShowToast("有必填项未填写");
                    return;
                }
            }

            if (dgList.Items.Count == 0)
            {
                ToastUtil.ShowToast("药品列表不能为空");
                return;
            }

            List<object> detailList = new List<object>();
            foreach (Dictionary<string, object> item in dgList.Items)
            {
                // Each row is copied into a new dictionary, so converting dates never changes the
                // grid's own rows.
                Dictionary<string, object> model = new Dictionary<string, object>();
                foreach (var p in item)
                {
                    if (p.Value is DateTime)
                    {
                        // DateTime values become long timestamps. Other values are copied
                        // unchanged.
                        model[p.Key] = DateTimeUtil.DateTimeToLongTimeStamp((DateTime?)p.Value);
                    }
                    else
                    {
                        model[p.Key] = p.Value;
                    }
                }
                detailList.Add(model);
            }

            string resultFunStr;
            // A null Extra means the slip is new and is inserted. Otherwise it is updated.
            if (Extra == null)
            {
                resultFunStr = isSave == true ? "insert" : "";
            }
            else
            {
                resultFunStr = isSave == true ? "update" : "";
            }
            string res = await YaoKuKucunProvider.kusetchuKeep(JsonConvert.SerializeObject(detailList), resultFunStr);
            dynamic resResult = JsonConvert.DeserializeObject<dynamic>(res);
            string r = resResult.r;
            // Only an "r" of "0" continues. Any other value shows the server's "msg" and leaves
            // the screen open.
            if (r != "0")
            {
                ToastUtil.ShowToast(resResult.msg);
                return;
            }

            if (isSave == true)
            {
               
                return;
            }

            FragmentNavigation.UpdateList();
            Finish();
        }
#endif
    }
}
