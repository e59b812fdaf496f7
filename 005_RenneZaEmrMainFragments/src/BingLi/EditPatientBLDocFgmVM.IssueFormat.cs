/*
 * Turns order entries from YiZhuList or SelectedYiZhu into formatted text and writes it into the
 * EmrVM editor, as part of the EditPatientBLDocFgmVM view model. The caller's obj string picks the
 * mode: sync every non-deleted entry, emit one entry's action text, or build a list of item names.
 * Each entry's fields are taken in the order given by ZhongYiFormat (ordertype 3) or XiYiFormat
 * (all other types) and joined with " | ". The result becomes either a named data element or, in
 * the item-list mode, plain text with an optional borderless four-column table.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using RenneZa.Common.Fragments;
using HC.View;
using System.Threading.Tasks;
using EMRView;

namespace RenneZa.Emr.Main.Fragments.BingLi
{
    public partial class EditPatientBLDocFgmVM : ModalViewModel
    {
        /// <summary>
        /// obj is null or a mode string: "sync_yizhu" processes the whole list, "try_order_list"
        /// lays out item names, "zhongyaotiao" uses only the action field, and any other value
        /// formats SelectedYiZhu alone.
        /// </summary>
        private async Task IssueFormat(object obj)
        {
            // A null obj with no selected entry, or a selected entry without an ordercode, leaves
            // the document untouched.
            if (obj == null && (SelectedYiZhu == null || string.IsNullOrEmpty(SelectedYiZhu.ordercode)))
            {
                return;
            }

            List<dynamic> yzList = new List<dynamic>();
            // isSplitDept marks single-entry runs, where the entry is its own group; isSplit
            // switches the name field to the item-list marker format.
            bool isSplitDept = false;
            bool isSplit = false;

            //判断是否分科
            if ("sync_yizhu".Equals(obj))
            {
                // Entries whose dw equals the literal "删除" are dropped from sync output.
                yzList = YiZhuList.FindAll(p => p != null && ((dynamic)p).dw != "删除");
            }
            else
            {
                yzList.Add(SelectedYiZhu);
                isSplitDept = true;
                isSplit = "try_order_list".Equals(obj);
            }

            for (int i = 0; i < yzList.Count; i++)
            {
                // In sync mode each entry pulls in every YiZhuList entry with the same applydesc.
                // Entries sharing an applydesc therefore each produce the full group text. The
                // entry matches itself, so the group is never empty.
                List<dynamic> yzTmp = isSplitDept ? yzList : YiZhuList.FindAll(p => ((dynamic)p)?.applydesc == yzList[i].applydesc);

                string txt = "";
                string itemText = "";
                bool isFirstItem = true;
                foreach (dynamic yz in yzTmp)
                {
                    // Reset for each entry so its pieces are joined only with each other.
                    itemText = "";
                    isFirstItem = true;
                    if ("zhongyaotiao".Equals(obj))
                    {
                        // Every member of the group gets the action of yzList[i], not its own.
                        itemText = yzList[i].action + "";
                    }
                    else if (yz.ordertype == 3)
                    {
                        // Pieces follow the order of ZhongYiFormat, and empty fields are skipped.
                        // For example, orderitem "A", dosage 10 with dw "g", and freq "bid" give
                        // "A | 10 g | bid".
                        foreach (string Format in ZhongYiFormat)
                        {
                            string itemTmp = "";
                            if (Format == "yaopinmingcheng" && !string.IsNullOrEmpty(yz.orderitem))
                            {
                                if (isSplit)
                                {
                                    // A name without "、" is replaced by the detail names fetched
                                    // by applynum. Each fetched name is followed by "、", so the
                                    // list ends with a trailing "、".
                                    string itemNames = yz.orderitem;
                                    if (!itemNames.Contains("、"))
                                    {
                                        itemNames = "";
                                        List<dynamic> itemList = await RenneZa.Api.V2.His.Api.ZyYzRecApi.ListZyYzDetail(His.Common.His.his.HospitalCode, yz.applynum?.ToString());
                                        itemList.ForEach(p => itemNames += Convert.ToString(p.orderitem) + "、");
                                    }
                                    // The "；\r\n" prefix and "（" suffix are the markers the
                                    // "try_order_list" branch below splits on.
                                    itemTmp = "；\r\n" + itemNames + "（";
                                }
                                else
                                {
                                    itemTmp = yz.orderitem;
                                }
                            }
                            else if (Format == "jiliang" && yz.dosage != null)
                            {
                                itemTmp = $"{yz.dosage} {yz.dw}";
                            }
                            else if (Format == "yongfa" && !string.IsNullOrEmpty(yz.freq))
                            {
                                itemTmp = yz.freq;
                            }
                            else if (Format == "faxian" && !string.IsNullOrEmpty(yz.action))
                            {
                                itemTmp = yz.action;
                            }
                            else if (Format == "yongliang" && yz.amount != null)
                            {
                                itemTmp = $"{yz.amount}{yz.zxdw}";
                            }
                            if (!string.IsNullOrEmpty(itemTmp))
                            {
                                if (isFirstItem)
                                {
                                    itemText = itemTmp;
                                    isFirstItem = false;
                                }
                                else
                                {
                                    itemText = itemText + " | " + itemTmp;
                                }
                            }
                        }
                    }
                    else
                    {
                        foreach (string Format in XiYiFormat)
                        {
                            string itemTmp = "";
                            if (Format == "yaopinmingcheng" && !string.IsNullOrEmpty(yz.orderitem))
                            {
                                // ordertype 4 entries show their ordercode in place of the item
                                // name.
                                itemTmp = yz.ordertype == 4 ? yz.ordercode : yz.orderitem;
                            }
                            else if (Format == "zhujian" && !string.IsNullOrEmpty(yz.remark))
                            {
                                itemTmp = yz.remark;
                            }
                            else if (Format == "yongfa" && !string.IsNullOrEmpty(yz.freq))
                            {
                                itemTmp = yz.freq;
                            }
                            else if (Format == "yongliang" && yz.amount != null)
                            {
                                itemTmp = $"{yz.amount}{yz.zxdw}";
                            }
                            else if (Format == "faxian" && !string.IsNullOrEmpty(yz.action))
                            {
                                itemTmp = yz.action;
                            }

                            if (!string.IsNullOrEmpty(itemTmp))
                            {
                                if (isFirstItem)
                                {
                                    itemText = itemTmp;
                                    isFirstItem = false;
                                }
                                else
                                {
                                    itemText = itemText + " | " + itemTmp;
                                }
                            }
                        }
                    }
                    // Each entry becomes one line.
                    txt = txt + itemText + "\r\n";
                }
                // Only the final "\n" is cut, so a single entry "A | B" ends up as "A | B\r".
                txt = txt.Substring(0, txt.Length - 1);

                if ("try_order_list".Equals(obj))
                {
                    // The "；\r\n" marker is three characters long. Text before it becomes the
                    // table heading, and text after "（" becomes the trailing text; the part
                    // between them is the name list.
                    int txtIndex = txt.IndexOf("；\r\n");
                    string txtTable = txtIndex > 0 ? txt.Substring(0, txtIndex) : "";
                    txt = txt.Substring(txtIndex + 3);
                    int l = txt.IndexOf("（");
                    string txtKSzd = txt.Substring(l + 1);
                    string s = l > 0 ? txt.Substring(0, l) : "";
                    txt = s;


                    List<string> msgList = new List<string>();
                    // Names are split on "、". Example: "X、Y、Z" gives [X, Y, Z]. An empty piece
                    // after a trailing "、" is skipped by the length check.
                    int i1 = txt.IndexOf("、");
                    if (i1 == -1)
                    {
                        msgList.Add(txt);
                    }
                    else
                    {
                        while (i1 > -1)
                        {
                            msgList.Add(txt.Substring(0, i1));
                            txt = txt.Substring(i1 + 1);
                            i1 = txt.IndexOf("、");
                        }
                        if (txt.Length > 0)
                        {
                            // A closing "。" is removed because each name gets "。" added when it is
                            // written.
                            if (txt.EndsWith("。")) txt = txt.Substring(0, txt.Length - 1);
                            msgList.Add(txt);
                        }
                    }

                    // More than four names are laid out in a table. Four or fewer are inserted as
                    // plain text.
                    if (msgList.Count > 4)
                    {
                        if (!string.IsNullOrEmpty(txtTable)) EmrVM.EmrView.InsertText(txtTable + "；");

                        // With four columns, 6 names give ceil(6/4) = 2 rows. The table is named
                        // after the entry's applynum.
                        int rCount = (int)Math.Ceiling(msgList.Count * 1.0 / 4);
                        DeTable Table = EmrVM.CreateTable(rCount, 4, 0.8);
                        Table["Name"] = $"{yzList[i].applynum}";
                        EmrVM.EmrView.InsertBreak();
                        EmrVM.EmrView.ApplyParaAlignHorz(ParaAlignHorz.pahRight);
                        EmrVM.EmrView.InsertItem(Table);
                        EmrVM.EmrView.BeginUpdate();
                        int xx = 0;
                        int yy = 0;
                        for (int j = 0; j < msgList.Count; j++)
                        {
                            // Name j goes to row j/4 and column j%4, and every border of that cell
                            // is removed.
                            xx = j / 4;
                            yy = j % 4;
                            Table[xx, yy].CellData.InsertText(msgList[j] + "。");
                            Table[xx, yy].BorderSides.ExClude((byte)BorderSide.cbsLeft);
                            Table[xx, yy].BorderSides.ExClude((byte)BorderSide.cbsTop);
                            Table[xx, yy].BorderSides.ExClude((byte)BorderSide.cbsRight);
                            Table[xx, yy].BorderSides.ExClude((byte)BorderSide.cbsBottom);
                        }
                        // After the loop, xx and yy point at the last filled cell, so the rest of
                        // that row is cleared too. With 6 names, cells (1,2) and (1,3) lose their
                        // borders. With a multiple of 4, yy becomes 4 and nothing runs.
                        yy++;
                        for (; yy < 4; yy++)
                        {
                            Table[xx, yy].BorderSides.ExClude((byte)BorderSide.cbsLeft);
                            Table[xx, yy].BorderSides.ExClude((byte)BorderSide.cbsTop);
                            Table[xx, yy].BorderSides.ExClude((byte)BorderSide.cbsRight);
                            Table[xx, yy].BorderSides.ExClude((byte)BorderSide.cbsBottom);
                        }

                        // After the table, the paragraph is set back to left alignment and the
                        // text that followed "（" is added.
                        EmrVM.EmrView.EndUpdate();
                        EmrVM.EmrView.InsertBreak();
                        EmrVM.EmrView.ApplyParaAlignHorz(ParaAlignHorz.pahLeft);
                        EmrVM.EmrView.InsertText(txtKSzd);
                    }
                    else
                    {
                        // Here only the name list is inserted; the heading and the text after "（"
                        // are not written.
                        EmrVM.EmrView.InsertText(txt);
                    }
                }
                else
                {
                    // Outside "try_order_list", the text goes into a data element named by
                    // applynum, with domain "username" and a one-entry property dictionary.
                    Dictionary<string, string> dt = new Dictionary<string, string>();
                    dt["外框显示"] = "真";
                    string emrName = $"{yzList[i].applynum}";
                    string domainId = "username";
                    EmrVM.InsertDeItem(emrName, domainId, dt, txt, false);
                }
                // A line break separates consecutive outputs but is not added after the last one.
                if (i != yzList.Count - 1)
                {
                    EmrVM.EmrView.InsertText("\r\n");
                }
            }
        }
    }
}
