/*
 * Converts one dynamic prescription row into a medical-insurance prescription detail, computes its
 * total, stores it in the shared ybChuFang detail collection and returns the same object.
 */
using RenneZa.His.Models;
using RenneZa.His.Common.Fragments;
using System.Runtime.CompilerServices;
using RenneZa.Common.Util;
using RenneZa.His.YiBao.Model;
using RenneZa.Common.Fragments;

namespace RenneZa.His.MenZhen.Fragments {
    public partial class MenZhenGuaHaoViewModel : ListViewModel<object> {
        /// <summary>
        /// 门诊处方
        /// </summary>
        private YBMenZhenChuFangDetails GetMenZhenChuFang(dynamic c) {
            YBMenZhenChuFangDetails chuFangItem = new YBMenZhenChuFangDetails();
            chuFangItem.ItemSerialNumber = c.SerialNo; //医嘱表中找该药品医嘱的mxh
            chuFangItem.HisItemCode = c.ItemCode;
            chuFangItem.HisItemName = c.Desc;
            chuFangItem.YBItemCode = c.YBMedicineCode;  //这里YBItemCode，YBItemName如果病人不是医保不给他传处方。因为国家有要求
            chuFangItem.YBItemName = c.YBMedicineName;
            chuFangItem.YBType = c.YBType; //1是药品目录，2是诊疗目录，4是医药机构内部目录
            chuFangItem.UnitPrice = NumberUtil.ToDecimal(c.Rp);
            chuFangItem.Quantity = NumberUtil.ToDecimal(c.Qty);   //这个数量要转换为医保机构对应的计价单位进行填写
            // The total is derived from the two converted values: a unit price of 2.5 with a
            // quantity of 4 gives 10.
            chuFangItem.TotalAmount = chuFangItem.UnitPrice * chuFangItem.Quantity;
            chuFangItem.BaoZhuang = c.Packing;  //药品包装规格。比如一盒50片，50是这里的包装规格，盒是包装单位。
            chuFangItem.CountryYBCode = c.CountryYBCode;
            chuFangItem.FinanceCode = c.MainCode;
            chuFangItem.HilistType = GetHilistTypeByCategoryType(c.Category);
            // The ten slots are fixed by position, so reordering these assignments changes which
            // row value sits at each index.
            string[] strarr = new string[10];
            strarr[0] = c.X;        //西药成分;
            strarr[1] = c.Sfbz;     //剂型;
            strarr[2] = c.Gg;       //规格;
            strarr[3] = c.Pcgz;     
            strarr[4] = c.Bzgg;     //药品包装规格
            strarr[5] = c.Sex;      //性别;
            strarr[6] = c.Age;      //年龄;
            strarr[7] = c.MZSCY;
            strarr[8] = c.FlagJx;
            strarr[9] = c.FlagRw; 

            chuFangItem.ParamArr = strarr;

            // Besides returning the item, the method appends it to ybChuFang's ChuFangItemDetails,
            // so each call adds one more detail there.
            ybChuFang.ChuFangItemDetails.Add(chuFangItem);
            return chuFangItem;
        }
    }
}
