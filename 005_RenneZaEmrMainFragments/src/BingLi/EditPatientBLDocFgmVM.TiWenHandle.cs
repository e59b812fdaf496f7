/*
 * Fills vital-sign cells of a temperature chart from the selected record, and flattens medical
 * orders into a grouped list. TiWenHandle reads a row key and a column index from the element and
 * writes a value or "--" only into column "3". CaptionSetLevel gives a parent order and its
 * children one shared group object and captions, then appends them to the output list in that
 * order.
 */
using System;
using System.Collections.Generic;


using System.Windows;
using System.Windows.Controls;

using System.Dynamic;
using Newtonsoft.Json;





using RenneZa.Emr.Main.Fragments.BingLi;

using System.Windows.Forms;
using RenneZa.Common.Fragments;
using RenneZa.Emr.Models.Db;
using HC.View;
using Renneza.Service.Client;
using RenneZa.BribeFen;
using System.Net.Http;
using RenneZa.ThirdParty.Interface;
using RenneZa.ThirdParty.Api;

namespace RenneZa.Emr.Main.Fragments.BingLi
{
    public partial class EditPatientBLDocFgmVM : ModalViewModel
    {
        /// <summary>
        /// 三测单赋默认值处理
        /// </summary>
        /// <param name="de">时间节点值</param>
        private void TiWenHandle(EMRView.DeItem de, String systolic, String diastolic)
        {
            // The row key picks which vital sign this cell shows; the blood pressure values come
            // in as arguments rather than from SelectedTiWen.
            var target = de[string.Format("src_id_tw_column_y")];
            var colindex = de[string.Format("src_id_tw_column_index")];
            // Elements in any other column keep their existing text.
            if ("3".Equals(colindex))
            {
                // Starts empty, so a row key outside the cases below also ends as "--".
                string txt = "";
                switch (target)
                {
                    case "37":
                        txt = SelectedTiWen.Bt != null ? SelectedTiWen.Bt.ToString() : null;
                        break;
                    case "18":
                        txt = systolic;
                        break;
                    case "50":
                        txt = diastolic;
                        break;
                    case "130":
                        txt = SelectedTiWen.Hr != null ? SelectedTiWen.Hr.ToString() : null;
                        break;
                    case "112":
                        txt = SelectedTiWen.Br != null ? SelectedTiWen.Br.ToString() : null;
                        break;
                    case "175":
                        txt = SelectedTiWen.Height;
                        break;
                    case "176":
                        txt = SelectedTiWen.Weight;
                        break;
                }
                // Null or empty text is shown as "--".
                de.Text = string.IsNullOrEmpty(txt) ? "--" : txt;
            }
        }

        /// <summary>
        /// 医嘱分组：子医嘱挂到父医嘱下，并加入树
        /// </summary>
        /// <param name="item">父医嘱</param>
        private void CaptionSetLevel(dynamic item, List<dynamic> list, List<dynamic> tree)
        {
            // One group object is shared by the parent and all its children.
            dynamic data = new ExpandoObject();

            data.Id = item.OrderNo;
            data.FadeOut = false;
            item.Group = data;
            item.Caption = "";
            // Children are the orders whose ParentNo equals this OrderNo, kept in list order.
            var yzList = list.FindAll(c => c.ParentNo.Equals(item.OrderNo));
            yzList.ForEach(c =>
            {
                c.Group = data;
                c.Caption = "[child]";
            });
            if (yzList.Count > 0)
            {
                item.Caption = "[parent]";
                // With two children the captions end as "[child]" then "[last]". With no children
                // the parent's caption stays empty.
                yzList[yzList.Count - 1].Caption = "[last]";
            }
            // The parent is added before its children so each group reads top-down.
            tree.Add(item);
            tree.AddRange(yzList);
        }
    }
}
