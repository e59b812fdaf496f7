/*
 * Converts selected drug rows into new grid rows for this pricing and charging view model and
 * appends them to the model's own YaoPinDgDatas collection, which the parameter of the same name
 * only feeds. Each source row is mapped field by field into an ExpandoObject, with quantity 1,
 * blank order fields and the executing department taken from deptInfo. Once every row is added,
 * the grid is renumbered, the total is recalculated and the after-add hook runs.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Dynamic;
using RenneZa.Common;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.Controls;
using RenneZa.His.Common;

namespace RenneZa.His.MenZhen.Fragments
{
    /// <summary>
    /// 划价收费
    /// </summary>
    public partial class BelvoVanShouFeiViewModelNew : ListViewModel<ExpandoObject>
    {
        public void CreateViewModel(List<dynamic> YaoPinDgDatas, dynamic deptInfo)
        {
            dynamic temp = new ExpandoObject();
            dynamic item = this;
            // Reached through the dynamic this, so rows go into the view model's collection, not
            // into the source list passed in.
            dynamic data = item.YaoPinDgDatas;
            foreach (dynamic rowItem in YaoPinDgDatas)
            {
                temp = new ExpandoObject();
                temp.GuiFanGaeShi = rowItem.GuiGe;
                temp.DanWei = rowItem.ShouJiaDanWei;
                temp.ZixuanBz = false;
                temp.YaoPinMingCheng = rowItem.YaoPinMingCheng;
                temp.YaoPinCode = rowItem.YaoPinCode;
                temp.YaoPinCodeReal = rowItem.YaoPinCodeReal;
                temp.ZiFeiBili = rowItem.ZiFeiBili;
                temp.ShuLiang = 1;
                temp.YpSnumber = rowItem.YpSnumber;
                temp.GongYingShangMingCheng = rowItem.GongYingShangMingCheng;
                // Per-dose price from the list price and the parsed dose quantity, rounded to 5
                // places; e.g. 12 over a parsed 4 gives 3.00000.
                temp.ZhiJiabiaozhun = Math.Round(Convert.ToDecimal(rowItem.BaoZhunJia) / NumberUtil.GetDoseQuantityStringToDecimal((string)rowItem.YiciyongLiang), 5);
                temp.DanJia = rowItem.BaoZhunJia;
                temp.JiZhunGuiGe = rowItem.BianZhunHanLiang;
                temp.FeiYongLeiBie = rowItem.FeiYongLeiBie;
                temp.ChangJiaMingCheng = rowItem.ChangJiaMingCheng;
                temp.DoseQuantityPiece = rowItem.DoseQuantityPiece;
                temp.DoseQuantityPiece1 = rowItem.DoseQuantityPiece1;
                temp.DoseQuantityPiece2 = rowItem.DoseQuantityPiece2;
                temp.DoseQuantityPiece3 = rowItem.DoseQuantityPiece3;
                temp.AdviceRemark = "";
                temp.FapiaoType = 0;
                temp.TongZhiRen = "";
                temp.IsTeYaoYaoPin = 0;
                temp.ZhiFeiBiLi = Common.His.his.HospitalCode + Common.His.his.UserAccount;
                temp.ItemType = "";
                temp.FayaoCiShu = "";
                temp.FayaoJianGe = "";
                temp.FayaoJiange="";
                temp.ApplyDeptId = "";
                temp.YnjfMaterialContractId = "";
                temp.YnjfMaterialContractId2 = "";
                temp.YnjfMaterialContractId3 = "";
                temp.AuditFlag = false;
                temp.ExeDeptCode = deptInfo.dept_code;

                temp.IsSkinTest = rowItem.IsSkinTest;
                temp.TselfPay=rowItem.TselfPay;
                // XuBi is copied from the first row already in the grid; nothing is set while the
                // grid is empty.
                if(item.YaoPinDgDatas.Count>0)
                temp.XuBi = item.YaoPinDgDatas[0].XuBi;

                // Rt starts as 1 for unaudited rows and 66 for audited ones.
                if (rowItem.AuditFlag == false)
                {
                    temp.Rt = 1;
                }
                else
                {
                    temp.Rt = 66;
                }
                // A non-null source Rt overrides that default: 66 stays 66 and any other value
                // becomes 1, e.g. AuditFlag true with Rt 5 gives 1.
                if (rowItem.Rt != null)
                {
                    if (rowItem.Rt == 66)
                    {
                        temp.Rt = 66;
                    }
                    else {

                        temp.Rt = 1;
                        
                    }
                
                }
                data.Add(temp);
            }
            // Runs only after the loop, so numbering and the total cover every newly added row.
            resetSerialNumber();
            CalcTotalMoeny();
            AfterAddRowData();
        }
    }
}
