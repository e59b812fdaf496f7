using System.Collections.Generic;
using HC.View;
using RenneZa.Calling.Core;
using RenneZa.Common.Extension;
using System;


namespace RenneZa.His.MenZhen.Fragments
{
    public partial class DoctorWorkstationViewModel : RenneZa.Common.Fragments.ListViewModel<object>
    {
#if false // another version's CopyYiJi: nothing calls it; it names HCControlBorderSide, GetYiJiList, GetCurSelectedYiJi, which no part has
        public async void CopyYiJi(object obj)
        {
			string yjContent = null;
			List<object> yjCopyList = null;
			if (btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(8858).Equals(obj))
			{
					
				var list =  await GetYiJiList();
				yjCopyList = list;
			}
			else if (btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(8794).Equals(obj) || btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(8654).Equals(obj))
			{
					
				var list =  await GetYiJiList();
				yjCopyList = list?.FindAll((item) => {
					IYiJiModel model = item as IYiJiModel;
					return model.LbType == 1;
				});
			}
			else if (btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(8830).Equals(obj))
			{
					
				var list =  await GetYiJiList();
				yjCopyList = list?.FindAll((item) => {
					IYiJiModel model = item as IYiJiModel;
					return model.LbType == 2;
				});
			}
			else if (btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(8890).Equals(obj) || btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(8738).Equals(obj))
			{
					
				var list =  await GetYiJiList();
				yjCopyList = list?.FindAll((item) => {
					IYiJiModel model = item as IYiJiModel;
					return model.LbType == 3;
				});
			}
			else
			{
					
				var curItem =  await GetCurSelectedYiJi();
				if (curItem != null)
				{
					yjCopyList = new List<object>();
					yjCopyList.Add(curItem);
				}
			}
	
			// An empty selection shows an error and inserts nothing into the record.
			if (yjCopyList == null || yjCopyList.Count == 0)
			{
				this.ShowMessage(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(70736), RenneZa.Common.Constant.IconType.Error);
				return;
			}
			// If the argument's text ends with this marker, the orders go in as comma-separated
			// text and no table is built.
			if ( obj != null && obj.ToString().EndsWith(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(70770)))
				{
					yjContent = "";
					yjCopyList.ForEach((yjItem) => {
						yjContent = yjContent + ((dynamic)yjItem).Context + ",";
					});
					
					// Drop the trailing comma, so "A,B," becomes "A,B".
					if (!string.IsNullOrEmpty (yjContent))
						yjContent = yjContent.Substring(0, yjContent.Length - 1);
					
					HCView hCView = EmrVM.EmrView;
					hCView.InsertText(yjContent);
					return;
				}
				var doc = EmrVM.EmrView;
				HC.View.HCRichData data = doc.ActiveSectionTopLevelData() as HC.View.HCRichData;
		
				// One header row plus one row per order, with five columns.
				EMRView.DeTable table = new EMRView.DeTable(data, yjCopyList.Count + 1, 5, data.Width);
		
				// Take a third of columns 1, 2 and 4 and add it to column 0, so the total width is
				// unchanged. With five 100-wide columns, 100/3 = 33, so columns 1, 2 and 4 become
				// 67 and column 0 becomes 199.
				int colWidth = table.ColWidth(1) / 3;
				int colWidth2 = table.ColWidth(2) / 3;
				int colWidth4 = table.ColWidth(4) / 3;
				
				table.SetColWidth(4, table.ColWidth(4) - colWidth4);
				table.SetColWidth(2, table.ColWidth(2) - colWidth2);
				table.SetColWidth(1, table.ColWidth(1) - colWidth);
				table.SetColWidth(0, table.ColWidth(0) + colWidth + colWidth2 + colWidth4);
				
				doc.InsertItem(table);
				// The table is inserted before its cells are filled, and the update is closed
				// after the loop.
				doc.BeginUpdate();
		
				((HC.View.HCRichData)table[0, 0].CellData).InsertText(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(9116));
				((HC.View.HCRichData)table[0, 1].CellData).InsertText(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(70788));
				((HC.View.HCRichData)table[0, 2].CellData).InsertText(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(38390));
				((HC.View.HCRichData)table[0, 3].CellData).InsertText(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(70796));
				((HC.View.HCRichData)table[0, 4].CellData).InsertText(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(4372));
				
				for (int col = 0; col < table.ColCount; col++) {
					for (int row = 0; row < table.RowCount; row++) {
						HC.View.HCTableCell hCTableCell = table [row, col];
						if (row == 0) {
							// The header row keeps only its top and bottom borders, and data cells
							// have no borders.
							hCTableCell.BorderSides.ExClude ((byte)HC.View.HCControlBorderSide.cbsLeft);
							hCTableCell.BorderSides.ExClude ((byte)HC.View.HCControlBorderSide.cbsRight);

						} else {
							hCTableCell.BorderSides.ExClude ((byte)HC.View.HCControlBorderSide.cbsLeft);
							hCTableCell.BorderSides.ExClude ((byte)HC.View.HCControlBorderSide.cbsRight);
							hCTableCell.BorderSides.ExClude ((byte)HC.View.HCControlBorderSide.cbsTop);
							hCTableCell.BorderSides.ExClude ((byte)HC.View.HCControlBorderSide.cbsBottom);

							Object objCol = null;
							if (col == 0) {
								// Data row r reads order r-1. Fields are bound at run time, so a
								// missing property throws.
								objCol = ((dynamic)yjCopyList [row - 1]).yijiorder;
							} else if (col == 1) {
								objCol = ((dynamic)yjCopyList [row - 1]).yijimc;
							} else if (col == 2) {
								objCol = ((dynamic)yjCopyList [row - 1]).pici;
							} else if (col == 3) {
								objCol = ((dynamic)yjCopyList [row - 1]).tiaoyan;
							} else if (col == 4) {
								objCol = ((dynamic)yjCopyList [row - 1]).dataname;
							}
							
							
							// A null field leaves its cell empty.
							if (objCol != null) {
								((HC.View.HCRichData)hCTableCell.CellData).InsertText (objCol.ToString ());
								
							}

						}
						
						// Column 2 is right-aligned, including its header.
						if (col == 2)
							hCTableCell.CellData.ApplyParaAlignHorz(HC.View.ParaAlignHorz.pahRight);
				}
			}
			
			
			doc.EndUpdate();
		}
#endif
    }
}
