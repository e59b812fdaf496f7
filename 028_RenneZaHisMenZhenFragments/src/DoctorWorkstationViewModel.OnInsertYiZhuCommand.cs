using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using Newtonsoft.Json;
using System.Windows.Forms;
using RenneZa.Common;
using RenneZa.Common.Fragments;
using RenneZa.Controls;
using RenneZa.DocView.ViewModels;
using RenneZa.Emr.View;
using RenneZa.His.Common;
using RenneZa.His.Common.Views;
using RenneZa.His.Models;
using RenneZa.Api.V2;
using RenneZa.DocView.Models;
using HC.View;

namespace RenneZa.His.MenZhen.Fragments
{
    public partial class DoctorWorkstationViewModel : ListViewModel<object>
    {
        #region UI - 当前状态 - 开单明细 - 医嘱列表
#if false // another version's OnInsertYiZhuCommand: nothing calls it (its command is made only in the main file's InitMzCaseDoc, itself under #if false); it names ConClass and ResultName, which no part has
        /// <summary>
        /// 插入医嘱片段命令
        /// </summary>
        private void OnInsertYiZhuCommand(object obj)
        {
            // Returns without inserting anything when there is no parameter and no selected order
            // with a name. "ItemsSource" inserts every top-level order; any other parameter
            // inserts the selected order.
            if (obj == null && (SelectedYiZhu == null || string.IsNullOrEmpty(SelectedYiZhu.ItemName)))
            {
                return;
            }
            List<dynamic> yzList = new List<dynamic>();
            bool isSelected = false;
            bool use4Cell = false;
            if ("ItemsSource".Equals(obj))
            {
                // Each top-level order becomes one block built from its children, meaning the
                // orders whose ParentId equals its Id. The parent itself adds no line of its own.
                yzList = YiZhuList.FindAll(farg => farg.ParentId == null);
            }
            else
            {
                yzList.Add(SelectedYiZhu);
                isSelected = true;
                // The four-column table is used only for a single selected order inserted with
                // "Tag4".
                use4Cell = "Tag4".Equals(obj);
            }
            for (int i = 0; i < yzList.Count; i++)
            {
                List<dynamic> ssYzList = null;
                if (!isSelected)
                {
                    ssYzList = YiZhuList.FindAll(farg => farg.ParentId == yzList[i].Id);
                }
                else
                {
                    ssYzList = yzList;
                }
                string conContent = "";
                string lineContent = "";
                bool first = true;
                foreach (var yz in ssYzList)
                {
                    lineContent = "";
                    first = true;
                    // In this mode every line shows the group's FYName rather than the item's own
                    // fields, whatever the configured format.
                    if ("ItemNameFormat".Equals(obj))
                    {
                        lineContent = yzList[i].FYName + "";
                    }
                    else if (yz.Type == "中药")
                    {
                        // Fields follow the order of ZhongYiFormat. Empty or null fields are
                        // skipped, and the rest are joined by single spaces.
                        foreach (string format in ZhongYiFormat)
                        {
                            string tempYZName = "";
                            if ("name".Equals(format) && !string.IsNullOrEmpty(yz.ItemName))
                            {
                                if (use4Cell)
                                {
                                    string itemNames = yz.ItemName;
                                    // A name without CRLF is rebuilt as this item followed by its
                                    // child items, each ending in CRLF. That way every herb gets
                                    // its own line, and later its own cell.
                                    if (!itemNames.Contains("\r\n"))
                                    {
                                        itemNames = "";
                                        List<dynamic> subList = YiZhuList.FindAll(farg => farg.ParentId == yz.Id);
                                        subList.Insert(0, yz);
                                        subList.ForEach(item => itemNames += item.ItemName + "\r\n");
                                    }
                                    // The ┣ and ┨ markers bound the name block so the four-cell
                                    // step below can find it in the joined line. Changing either
                                    // character here means changing it there as well.
                                    tempYZName = "┣" + itemNames + "┨";
                                }
                                else
                                {
                                    tempYZName = yz.ItemName;
                                }
                            }
                            else if ("dose".Equals(format) && yz.Dose != null)
                            {
                                // The four-cell layout shows DoseText. The plain layout joins Dose
                                // and DoseUnit with no space between them.
                                tempYZName = !use4Cell ? string.Format("{0}{1}", yz.Dose, yz.DoseUnit) : string.Format("{0}", yz.DoseText);
                            }
                            else if ("remark".Equals(format) && !string.IsNullOrEmpty(yz.Remark))
                            {
                                tempYZName = yz.Remark;
                            }
                            else if ("fyname".Equals(format) && !string.IsNullOrEmpty(yz.FYName))
                            {
                                tempYZName = yz.FYName;
                            }
                            else if ("count".Equals(format) && yz.Count != null)
                            {
                                tempYZName = string.Format("{0} {1}", yz.Count, yz.Unit);
                            }
                            if (!string.IsNullOrEmpty(tempYZName))
                            {
                                if (first)
                                {
                                    lineContent = tempYZName;
                                    first = false;
                                }
                                else
                                {
                                    lineContent += " " + tempYZName;
                                }
                            }
                        }
                    }
                    else
                    {
                        // Same rule as above, driven by XiYiFormat.
                        foreach (string format in XiYiFormat)
                        {
                            string tempYZName = "";
                            if ("name".Equals(format) && !string.IsNullOrEmpty(yz.ItemName))
                            {
                                tempYZName = yz.ItemName;
                            }
                            else if ("spec".Equals(format) && !string.IsNullOrEmpty(yz.Spec))
                            {
                                tempYZName = yz.Spec;
                            }
                            else if ("remark".Equals(format) && !string.IsNullOrEmpty(yz.Remark))
                            {
                                tempYZName = yz.Remark;
                            }
                            else if ("count".Equals(format) && yz.Count != null)
                            {
                                tempYZName = string.Format("{0} {1}", yz.Count, yz.Unit);
                            }
                            else if ("fyname".Equals(format) && !string.IsNullOrEmpty(yz.FYName))
                            {
                                tempYZName = yz.FYName;
                            }
                            if (!string.IsNullOrEmpty(tempYZName))
                            {
                                if (first)
                                {
                                    lineContent = tempYZName;
                                    first = false;
                                }
                                else
                                {
                                    lineContent += " " + tempYZName;
                                }
                            }
                        }
                    }
                    conContent += lineContent + "\r\n";
                }
                if (conContent.Length > 0)
                {
                    conContent = conContent.Substring(0, conContent.Length - 1);
                }
                if (use4Cell)
                {
                    // Cuts the joined text at the markers placed around herbal names. Text before
                    // ┣ is written ahead of the table, and text after ┨ is written after it. For
                    // example, "P ┣A\r\nB\r\n┨ 7" gives the prefix "P ", the cell text
                    // "A\r\nB\r\n" and the trailing text " 7". The prefix is kept only when
                    // something comes before ┣.
                    int conET = conContent.IndexOf("┣");
                    string chufangY = conET > 0 ? conContent.Substring(0, conET) : "";
                    conContent = conContent.Substring(conET + "┣".Length);
                    int conET2 = conContent.IndexOf("┨");
                    string wang = conContent.Substring(conET2 + "┨".Length);
                    conContent = conET2 > 0 ? conContent.Substring(0, conET2) : "";
                    string cellContent = conContent;
                    List<string> contList = new List<string>();
                    int indx = conContent.IndexOf("\r\n");
                    if (indx == -1)
                    {
                        contList.Add(conContent);
                    }
                    else
                    {
                        while (indx > -1)
                        {
                            contList.Add(conContent.Substring(0, indx));
                            conContent = conContent.Substring(indx + 2);
                            indx = conContent.IndexOf("\r\n");
                        }
                        if (conContent.Length > 0)
                        {
                            // Each cell gets 。 appended when it is filled, so a trailing 。 on the
                            // last fragment is dropped first to avoid a doubled mark.
                            if (conContent.EndsWith("。"))
                            {
                                conContent = conContent.Substring(0, conContent.Length - 1);
                            }
                            contList.Add(conContent);
                        }
                    }
                    // Only more than four entries are laid out as a table. Four or fewer go in as
                    // plain text.
                    if (contList.Count > 4)
                    {
                        if (!string.IsNullOrEmpty(chufangY))
                        {
                            ((HCView)EmrVM.EmrView).InsertText(chufangY + "：");
                        }
                        // Four items per row, rounded up. For example, 9 items give 3 rows, and
                        // the last row holds one item.
                        int row = (int)Math.Ceiling(contList.Count * 1.0 / 4);
                        EMRView.DeTable deTable = EmrVM.CreateTable(row, 4, 0.8);
                        // The table is named after the group's YCMC, just as the data element is
                        // on the plain path.
                        deTable["ItemName"] = string.Format("{0}", yzList[i].YCMC);
                        ((HCView)EmrVM.EmrView).InsertBreak();
                        ((HCView)EmrVM.EmrView).ApplyParaAlignHorz(ParaAlignHorz.pahRight);
                        ((HCView)EmrVM.EmrView).InsertItem(deTable);
                        ((HCView)EmrVM.EmrView).BeginUpdate();
                        int recor = 0;
                        int cell = 0;
                        for (int l = 0; l < contList.Count; l++)
                        {
                            // Item l fills row l / 4, column l % 4. All four border sides are
                            // removed so the table shows no borders.
                            recor = (int)(l / 4);
                            cell = l % 4;
                            deTable[recor, cell].CellData.InsertText(contList[l] + "。");
                            deTable[recor, cell].BorderSides.ExClude((byte)HC.View.BorderSide.cbsLeft);
                            deTable[recor, cell].BorderSides.ExClude((byte)HC.View.BorderSide.cbsTop);
                            deTable[recor, cell].BorderSides.ExClude((byte)HC.View.BorderSide.cbsRight);
                            deTable[recor, cell].BorderSides.ExClude((byte)HC.View.BorderSide.cbsBottom);
                        }
                        // Moves one past the last filled cell, so the rest of the last row also
                        // loses its borders. With 8 items, cell becomes 4 and there is nothing
                        // left to clear.
                        cell++;
                        for (; cell < 4; cell++)
                        {
                            deTable[recor, cell].BorderSides.ExClude((byte)HC.View.BorderSide.cbsLeft);
                            deTable[recor, cell].BorderSides.ExClude((byte)HC.View.BorderSide.cbsTop);
                            deTable[recor, cell].BorderSides.ExClude((byte)HC.View.BorderSide.cbsRight);
                            deTable[recor, cell].BorderSides.ExClude((byte)HC.View.BorderSide.cbsBottom);
                        }
                        ((HCView)EmrVM.EmrView).EndUpdate();
                        ((HCView)EmrVM.EmrView).InsertBreak();
                        ((HCView)EmrVM.EmrView).ApplyParaAlignHorz(ParaAlignHorz.pahLeft);
                        ((HCView)EmrVM.EmrView).InsertText(wang);
                    }
                    else
                    {
                        ((HCView)EmrVM.EmrView).InsertText(chufangY + cellContent + wang);
                    }
                }
                else
                {
                    // Outside the four-cell layout, the whole text goes in as one data element
                    // named by YCMC, of class Temp, with ResultName set to "匿名".
                    EmrVM.InsertDeItem(string.Format("{0}", yzList[i].YCMC), ConClass.Temp, new Dictionary<string, string>() { { ResultName, "匿名" } }, conContent, false);
                }
                // Blocks are separated by a line break, with none after the last one.
                if (i != yzList.Count - 1)
                {
                    ((HC.View.HCView)EmrVM.EmrView).InsertText("\r\n");
                }
            }
        }
#endif
        #endregion
    }
}
