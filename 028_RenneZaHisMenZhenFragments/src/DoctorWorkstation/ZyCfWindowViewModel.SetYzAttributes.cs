/*
 * Keeps a grouped prescription's order rows in YzList and their cost rows in YzFyList consistent
 * with each other. ComputeFare numbers the order rows and applies the dose count in FS to each
 * row's total and package count, using GetMinPackageNum. It then drops cost rows whose order code
 * is gone and reprices the remaining ones from their matching order row. SetYzAttributes marks the
 * group's first, middle and last rows and copies the shared route and frequency to every row. It
 * also hides per-row fields, so that only the first row shows group-level details.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RenneZa.Common.Util;
using RenneZa.ThirdParty.Api;

using RenneZa.Common.Fragments;

using RenneZa.His.Common;
using RenneZa.His.MenZhen.ViewModel;
using RenneZa.Calling.Core;
using RenneZa.His.Common.Util;
using RenneZa.His.Models.Db;
using RenneZa.His.Models.Model;
using RenneZa.Admin;
using RenneZa.Common.Model;
using RenneZa.Api.V2;

namespace RenneZa.His.MenZhen.Fragments.DoctorWorkstation
{
    public partial class ZyCfWindowViewModel: ListViewModel<object>
    {
        /// <summary>
        /// 判断是否已新增
        /// </summary>
        /// <param name="yzModel"></param>
        /// <returns></returns>
        private bool IsExistYp(MzYzRecViewModel yzModel)
        {

            // The result depends only on whether some row has GroupOrder 1, which ComputeFare
            // gives to the first row.
            if (YzList.Count == 0)
            {
                return false;

            }
            else
            {

                var reList = YzList.Where(t => t.GroupOrder == 1).ToList();
                return reList.Count > 0 ? true : false;

            }
        }

       


        /// <summary>
        /// 计算数量
        /// </summary>
        /// <returns></returns>
        private void ComputeFare()
        {

            // FS must hold integer text, because int.Parse throws otherwise.
            int fs = int.Parse(this.FS);
            for (int i = 0; i < YzList.Count; i++)
            {
                MzYzRecViewModel yzModel = YzList[i];
                yzModel.GroupOrder = i + 1;
                yzModel.FuShu = fs;
                // The total is rounded up to whole units: SingleNum 2.5 with fs 3 gives 7.5, which
                // becomes 8.
                yzModel.TotalNum = Math.Ceiling(yzModel.SingleNum * fs);
                yzModel.MinPackageNum = GetMinPackageNum(yzModel);
            }

            for (int i = 0; i < YzFyList.Count; i++)
            {

                MzYzCostRecViewModel fyModel = YzFyList[i];
                if (this.YzList.Where(t => t.YzCode == fyModel.YzCode).Count() == 0)
                {

                    YzFyList.Remove(fyModel);
                    // Stepping the index back after a removal keeps the loop from skipping the
                    // element that moves into slot i.
                    i--;

                }


            }
            YzFyList.ForEach(c =>
            {
                // First cannot fail here, because the loop above removed every cost row without a
                // matching order code.
                var ypModel = YzList.First(y => y.YzCode == c.YzCode);
                c.MinPackageNum = NumberUtil.ToDecimal(ypModel.MinPackageNum, 0);
                if (c.IsDispart)
                {
                    c.Quantity = NumberUtil.ToDecimal(ypModel.MinPackageNum, 0);

                }
                else
                {
                    // A row that is not split is billed in base units: 2 packages with MeterFactor
                    // 6 gives Quantity 12, and Money is then 12 times Price.
                    c.Quantity = NumberUtil.ToDecimal(ypModel.MinPackageNum, 0) * ypModel.MeterFactor;
                }
                c.Money = c.Quantity * c.Price;

            });

        }

        /// <summary>
        /// 获取包装数量
        /// </summary>
        /// <param name="yzModel"></param>
        /// <returns></returns>
        private decimal GetMinPackageNum(MzYzRecViewModel yzModel)
        {

            // A zero factor is replaced by 1 on the model itself, which avoids a division by zero
            // below and changes the value that ComputeFare later reads.
            if (yzModel.MeterFactor == 0)
            {
                yzModel.MeterFactor = 1;
            }
            decimal min = yzModel.TotalNum;
            if (yzModel.IsDispart == false)
            {
                // For example, TotalNum 8 with MeterFactor 6 rounds up to 2 packages. Split rows
                // keep TotalNum unchanged.
                min = Math.Ceiling(yzModel.TotalNum / yzModel.MeterFactor);
            }


            return min;
        }


        private void SetYzAttributes()
        {
            if (YzList == null || YzList.Count == 0)
            {

                return;

            }
            for (int i = 0; i < YzList.Count; i++)
            {

                MzYzRecViewModel item = YzList[i];
                item.GroupNo = 1;
                item.YzIndex = i + 1;

                if (i == 0)
                {
                    // A group with a single row gets no group marker.
                    item.GroupFlag = YzList.Count == 1 ? "" : SysConstant.YzGroupBegin;
                    // Only the first row gets a new group code. The later rows link to the first
                    // row's YzCode.
                    item.FyzCode = "YZ" + UuidUtil.GetUuid();
                    item.DoctorZt = this.ZT;
                    item.IsRecvDeptVis = true; 
                    item.IsYZThingVis = true;
                    var whereDept = CisUtils.GetDpetWhere("JD");

                    var recvDict = this._jieDanDeptList.ToDictionary(obj => obj.DepartmentId, obj => obj.DepartmentName);
                    item.RecvDeptDict =  recvDict;
                }
                else
                {
                    if (i == YzList.Count - 1)
                    {

                        item.GroupFlag = SysConstant.YzGroupOver;
                    }
                    else
                    {
                        item.GroupFlag = SysConstant.YzGroupMiddle;

                    }
                    // The rows after the first inherit the send department from the first row and
                    // show none of the group-level fields.
                    item.DoctorZt = "";
                    item.FyzCode = YzList[0].YzCode;
                    item.SendDeptId = YzList[0].SendDeptId;
                    item.IsYZThingVis = false;
                    item.IsExpedited = false;
                    item.IsSendDateVis = false;
                    item.IsRecvDeptVis = false;
                    item.IsSelfFundedVis = false;

                }
                item.DrugWayCode = this.GYCode;
                item.DrugWayName = this.GyCodeDict[this.GYCode]?.ToString();
                item.FrequenceCode = this.YZPLCode;
                item.FrequenceName = this.YzplDict[this.YZPLCode].ToString();
                item.IsYzTypeCodeVis = false;
                item.IsDrugWayVis = false;
                item.IsSingleNumVis = false;
                item.IsFrequenceVis = false;
                item.IsLiaoChengVis = false;
                item.IsFuShuVis = false;
                item.IsPiShiVis = false;
                item.IsCheckBodyVis = false;
                item.IsSpecialUsageVis = false;
                item.IsDoctorZTVis = false;
                item.IsLongPrescriptionVis = false;
            }



        }
    }
}
