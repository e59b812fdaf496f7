/*
 * Builds order content from the patient's order list and inserts it into the active editor
 * document, either as one semicolon-joined text run or as a five-column table. The argument picks
 * the data: four named cases fetch the order list from GetYiJiList, three of them filtered on
 * HZLX, while any other value uses only the item from GetCurSelectedYiJi. A null or empty result
 * shows a warning and stops. The argument is then checked again for its suffix to choose text or
 * table output, and both outputs go through EmrVM.EmrView.
 */
using HC.View;
using System.Windows;
using System.Collections.Generic;
using System.Windows.Controls;
using RenneZa.Common.Fragments;
using RenneZa.Common.Constant;
using RenneZa.Common.Extension;
using RenneZa.Emr.View;

namespace RenneZa.Emr.Main.Fragments.BingLi
{
    /// <summary>
    /// 编辑病历文件窗体ViewModel
    /// </summary>
    public partial class EditPatientBLDocFgmVM : ModalViewModel
    {
        /// <summary>
        /// 插入一医嘱混合列表
        /// </summary>
        /// <param name="obj">参数 "  一  " - 插入一医嘱混合列表</param>
        public async void InsertYYByMix(dynamic obj)
        {
            List<dynamic> dataList = null;
            switch (obj)
            {
                //一医嘱混合
                case "山东中医药大学附属医院(省立医院)":
                    dataList = await GetYiJiList(); //取出所有医嘱
                    break;
                //长嘱
                case "烟台毓璜顶医院":
                case "莱州市中医医院":
                    // The ?. keeps a null list null, so the empty check below reports it instead
                    // of throwing; FindAll keeps only items whose HZLX equals the case's literal
                    // exactly.
                    dataList = (await GetYiJiList())?.FindAll(delegate (dynamic item) //取出所有长嘱
                    {
                        return item.HZLX == "长";
                    });
                    break;
                //短嘱
                case "山东建筑大学附属医院(第三人民医院)":
                    dataList = (await GetYiJiList())?.FindAll(delegate (dynamic item) //取出所有短嘱
                    {
                        return item.HZLX == "临";
                    });
                    break;
                //临时
                case "蓬莱市人民医院":
                case "潍坊安丘市第二人民医院":
                    dataList = (await GetYiJiList())?.FindAll(delegate (dynamic item) //取出所有临时医嘱
                    {
                        return item.HZLX == "临时";
                    });
                    break;
                default:
                    // For any unmatched value, null included, only the currently selected order is
                    // used, wrapped in a one-item list.
                    dynamic wenInfo = await GetCurSelectedYiJi();
                    if (wenInfo != null)
                    {
                        dataList = new List<dynamic>();
                        dataList.Add(wenInfo);
                    }
                    break;
            }
            if (dataList == null || dataList.Count == 0)
            {
                this.ShowMessage("当前病人无在院状态医嘱", IconType.Warning);
                return;
            }
            // obj can be null when it reaches this point through the default case, so it is tested
            // before ToString; only arguments ending in the suffix take the text path, and every
            // other one builds the table.
            if (obj != null && obj.ToString().EndsWith("插入医嘱列表"))
            {
                string yjContent = "";
                dataList.ForEach(delegate (dynamic piUser)
                {
                    yjContent += piUser.HZMC + ";";
                });
                // The list is non-empty here, so the string ends with a separator that is dropped:
                // items A and B give "A;B;", then "A;B".
                if (!string.IsNullOrEmpty(yjContent)) yjContent = yjContent.Substring(0, yjContent.Length - 1);
                EmrVM.EmrView.InsertText(yjContent);
            }
            else
            {
                WDEmrBaseView wDEmrView = EmrVM.EmrView;
                HCRichData hCRichData = wDEmrView.ActiveSectionTopLevelData() as HCRichData;
                // One header row plus one row per item, so three items give 4 rows by 5 columns
                // spanning the section data width.
                EMRView.DeTable table = new EMRView.DeTable(hCRichData, dataList.Count + 1, 5, hCRichData.Width); //5列
                // Columns 1, 2 and 4 each give a third of their width (integer division) to column
                // 0, and column 3 is left as is; with every column 100 wide, columns 1, 2 and 4
                // end at 67 and column 0 at 199, so the total width is unchanged.
                int col0Width = table.ColWidth(1) / 3;
                int col1Width = table.ColWidth(2) / 3;
                int col3Width = table.ColWidth(4) / 3;
                                                       //先缩减其他宽度，再统一加大第一列宽度
                table.SetColWidth(4, table.ColWidth(4) - col3Width);
                table.SetColWidth(2, table.ColWidth(2) - col1Width);
                table.SetColWidth(1, table.ColWidth(1) - col0Width);
                table.SetColWidth(0, table.ColWidth(0) + col0Width + col1Width + col3Width);
                wDEmrView.InsertItem(table);
                // The table is inserted first so its cells exist in the document before the header
                // text and row content are written inside the update block.
                wDEmrView.BeginUpdate();
                table[0, 0].CellData.InsertText("医嘱时间");
                table[0, 1].CellData.InsertText("医嘱内容");
                table[0, 2].CellData.InsertText("频次");
                table[0, 3].CellData.InsertText("开医嘱医师");
                table[0, 4].CellData.InsertText("核对护士");
                for (int i = 0; i < table.ColCount; i++)
                {
                    for (int j = 0; j < table.RowCount; j++)
                    {
                        HCTableCell item = table[j, i];
                        // Header cells keep their top and bottom borders, while data cells lose
                        // every side.
                        if (j == 0)
                        {
                            item.BorderSides.ExClude((byte)BorderSide.cbsLeft);
                            item.BorderSides.ExClude((byte)BorderSide.cbsRight);
                        }
                        else
                        {
                            item.BorderSides.ExClude((byte)BorderSide.cbsLeft);
                            item.BorderSides.ExClude((byte)BorderSide.cbsRight);
                            item.BorderSides.ExClude((byte)BorderSide.cbsTop);
                            item.BorderSides.ExClude((byte)BorderSide.cbsBottom);
                            dynamic value = null;
                            if (i == 0)
                            {
                                // Row j shows dataList[j - 1] because row 0 holds the header.
                                value = dataList[j - 1].ZXSJ;
                            }
                            else if (i == 1)
                            {
                                value = dataList[j - 1].YZNR;
                            }
                            else if (i == 2)
                            {
                                value = dataList[j - 1].PC;
                            }
                            else if (i == 3)
                            {
                                value = dataList[j - 1].YZYSXM;
                            }
                            else if (i == 4)
                            {
                                value = dataList[j - 1].ZXHSXM;
                            }
                            // A null field leaves the cell empty.
                            if (value != null)
                            {
                                item.CellData.InsertText(value.ToString());
                            }
                        }
                        // Right alignment applies to every row of the frequency column, the header
                        // included.
                        if (i == 2)
                        {
                            item.CellData.ApplyParaAlignHorz(ParaAlignHorz.pahRight);
                        }
                    }
                }
                // Closes the update block opened before the header text was written.
                wDEmrView.EndUpdate();
            }
        }
    }
}
