/*
 * Filters dynamic records into a new list by their zxksdm and yzly fields.
 */
using System.Collections.Generic;
using System.Dynamic;
using RenneZa.Common;
using RenneZa.Common.Fragments;
using System.Windows;
using RenneZa.Controls;
using RenneZa.Api;
using System.Windows.Controls;

namespace RenneZa.His.WeiHu.Fragments {
    /// <summary>
    /// 药品管理视图模型
    /// </summary>
    public partial class YaoPinManageViewModel : ListViewModel<ExpandoObject> {

        public static List<dynamic> storageYaopin(dynamic v) {
            List<dynamic> list = new List<dynamic>();
            foreach (dynamic k in v) {
                int zxksdm = k.zxksdm;
                string yzly = k.yzly;
                // Zero or negative zxksdm is dropped; zxksdm 5, for example, is dropped only when
                // yzly is "MZ" and WVar.zhuanke_copy holds an entry with bmdh 5.
                if ((zxksdm > 0) && !(WVar.zhuanke_copy.Exists(m => m.bmdh == k.zxksdm) && (yzly == "MZ"))) {
                    list.Add(k);
                }
            }
            return list;
        }
    }
}
