/*
 * Builds the medical-insurance outpatient prescription for a registration's fees: one header
 * stamped with the current time, departments and doctors, plus one detail line per fee item in
 * RegisterFareDetailList. For each fee it picks an entry from that fee's MzYbPricingList by
 * matching ybRegUploadInfo.BaodbxCode against the code column chosen by YbDkType, preferring the
 * lowest HisAmountSum. The chosen codes are written back onto the fee items, so the list's objects
 * are changed as a side effect. SelectedDept and ybRegUploadInfo must be set before the call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.DocView;
using RenneZa.His.Common;
using RenneZa.His.Models.Db;
using RenneZa.His.Models;
using RenneZa.Api.V2;
using RenneZa.His.YiBao.Api;
using RenneZa.His.YiBao.Model;
using Newtonsoft.Json;
using RenneZa.Calling.Core;
using RenneZa.Admin;
using RenneZa.ThirdParty.Api;
using System.Windows;
using RenneZa.His.YiBao;
using static RenneZa.His.MenZhen.Fragments.MenZhenGuaHaoViewModel;
using Microsoft.Win32;

namespace RenneZa.His.MenZhen.Fragments
{
    public partial class MenZhenGuaHaoViewModel : ListViewModel<object>
    {
        /// <summary>
        /// 创建挂号医保处方
        /// </summary>
        /// <param name="regModel"></param>
        /// <returns></returns>
        private YBMenZhenChuFang GetGuaHaoFare(MzRegisterInfo regModel)
        {
            var ybChuFang = new YBMenZhenChuFang();
            // The number is the current time down to milliseconds, a 17-digit string.
            ybChuFang.ChuFangNo = DateTime.Now.ToString("yyyyMMddHHmmssfff") ?? "";
            ybChuFang.KaiDanDate = DateTime.Now;
            ybChuFang.KaiDanDeptId = RenneZa.His.Common.His.his.DepartmentId;
            ybChuFang.KaiDanDeptName = RenneZa.His.Common.His.his.DepartmentName;
            // With no selected doctor, the ordering doctor falls back to the logged-in user, while
            // the accepting doctor below is left empty.
            ybChuFang.KaiDanDoctorId = SelectedDoctor != null ? SelectedDoctor.Id + "" : RenneZa.His.Common.His.his.UserId.ToString() ?? "";
            ybChuFang.KaiDanDoctorName = SelectedDoctor != null ? SelectedDoctor.Name + "" : RenneZa.His.Common.His.his.UserName;
            ybChuFang.JieDanDeptId = SelectedDept.DepartmentId + "";
            ybChuFang.JieDanDeptName = SelectedDept.DepartmentName + "";
            ybChuFang.JieDanDoctorId = SelectedDoctor != null ? SelectedDoctor.Id + "" : "";
            ybChuFang.JieDanDoctorName = SelectedDoctor != null ? SelectedDoctor.Name + "" : "";
            ybChuFang.ShouFeiDate = DateTime.Now;
            // The prescription is valid until the end of the current day, as given by
            // DateTimeUtil.DayToEnd.
            ybChuFang.ChuFangYouXiaoDate = DateTimeUtil.DayToEnd();
            ybChuFang.Remarks = "";
            // The header total comes from ghSumFare and is not summed from the detail lines built
            // below.
            ybChuFang.TotalAmount = ghSumFare;

            // The lookup uses KaiDanDoctorId, which may hold the user id when no doctor is
            // selected.
            ybChuFang.KaiDanDoctorYBCode = HisUtils.FindJobNumberById(ybChuFang.KaiDanDoctorId,"");
            ybChuFang.ChuFangItemDetails = new List<YBMenZhenChuFangDetails>();
            // Each item is cast to MzRegisterFareInfo, so an item of any other type throws
            // InvalidCastException.
            RegisterFareDetailList.ToList().ForEach(rc =>
            {
                MzRegisterFareInfo regFare = (MzRegisterFareInfo)rc;

                //获取同类费用中医保编码对应总金额最小的对码表信息
                MzYbPricingInfo pInfo = new MzYbPricingInfo();
                // For example, if two entries match with sums 30 and 25, the 25 entry is chosen.
                if (regModel.YbDkType == "3") pInfo = regFare.MzYbPricingList.Where(l => l.DaibannMedinsCode == ybRegUploadInfo.BaodbxCode).OrderBy(m => m.HisAmountSum).FirstOrDefault();
                else pInfo = regFare.MzYbPricingList.Where(m => m.JichuylMedinsCode == ybRegUploadInfo.BaodbxCode).OrderBy(n => n.HisAmountSum).FirstOrDefault();

                // With no code match, the cheapest entry overall is used. If the pricing list is
                // empty, pInfo stays null and the dereference below throws.
                if (pInfo == null) pInfo = regFare.MzYbPricingList.OrderBy(m => m.HisAmountSum).FirstOrDefault();
                else if (PageParameters.Contains("补录费用"))
                {
                    // In 补录费用 mode with exactly two pricing entries, the fee is forced to grade
                    // "2" and code "40179". The entry with ItemNo "1000301" is preferred, and the
                    // earlier match is kept when none is found.
                    if (regFare.MzYbPricingList.Count() == 2)
                    {
                        regFare.YBGradeInfo = "2";
                        regFare.MedinsListCodg = "40179";
                        pInfo = regFare.MzYbPricingList.Where(m => m.MedinsListCodg == "40179" && m.ItemNo == "1000301").FirstOrDefault() ?? pInfo;
                    }
                    else
                    {
                        // If this filter finds nothing, the earlier match is kept.
                        pInfo = regFare.MzYbPricingList.Where(m => m.JichuylMedinsCode == "40179" || m.DaibannMedinsCode == "40179" && m.ItemNo == "10003").OrderBy(m => m.HisAmountSum).FirstOrDefault() ?? pInfo;
                    }
                }

                // These writes persist on the shared fee objects after the method returns.
                if (regModel.YbDkType == "3") regFare.MedListCodg = pInfo.DaibannMedinsCode;
                else regFare.MedListCodg = pInfo.JichuylMedinsCode;

                regFare.YbItemCode = pInfo.ItemNo;
                regFare.YbItemName = pInfo.YbItemName;

                YBMenZhenChuFangDetails detail = new YBMenZhenChuFangDetails();
                // The price level always comes from the Jichuyl-code match, whatever YbDkType is
                // and whatever pInfo was chosen. With no match, the chosen pInfo supplies it.
                detail.ChuFangItemBihuaCBLevel = (regFare.MzYbPricingList.Where(l => l.JichuylMedinsCode == ybRegUploadInfo.BaodbxCode).OrderBy(m => m.HisAmountSum).FirstOrDefault() ?? pInfo).YbItemPrice;
                // Each fee becomes a single unit whose unit price, line sum and total all equal
                // FeeMomey, or 0 when that is null.
                detail.ChuFangItemAmount = 1;
                detail.ChuFangItemCode = regFare.FeeKindId;
                detail.ChuFangItemDate = DateTime.Now;
                detail.ChuFangItemName = regFare.FeeKindName;
                detail.ChuFangItemSpecification = "";
                detail.ChuFangItemSum = regFare.FeeMomey ?? 0;
                detail.ChuFangItemUnitPrice = regFare.FeeMomey ?? 0;
                detail.ChuFangItemTakeDose = 0;
                detail.ChuFangItemTakeFrequency = 0;
                detail.ChuFangItemTakeFrequencyUnitName = "";
                detail.ChuFangItemTakePath = "";
                detail.ChuFangItemTakeTime = 0;
                detail.ChuFangItemTakeUnitName = "";
                detail.ChuFangItemUsage = "";
                detail.SumAmount = 1;
                detail.TotalAmount = regFare.FeeMomey ?? 0;
                detail.IsOTCFlag = pInfo.IsOtcFlag == "1";
                // YBGradeInfo is set in this method only on the two-entry 补录 path; otherwise it
                // keeps the fee item's existing value.
                detail.YBGradeInfo = regFare.YBGradeInfo;
                detail.MedListCodg = regFare.MedListCodg;
                detail.YBNo = ybRegUploadInfo.SiRegNumber;
                detail.AntibioticSign = 0;
                detail.IsOTCFlag = false;
                detail.SkinTest = "";
                detail.DeliverManner_del = 4;
                detail.HisOrderId = regFare.FeeKindId;
                detail.HisOrderType = "22";
                detail.HisOrderLinkNo = "";
                detail.HisOrderCreatorRemark = "";
                detail.HisOrderDeletorRemark = "";
                detail.HisMakeOrderType = regFare.MakeOrderTypeFlag;
                detail.FeeInfo = regFare.FeeInfo;

                ybChuFang.ChuFangItemDetails.Add(detail);
            });
            // The prescription is only built and returned here; nothing is uploaded.
            return ybChuFang;
        }
    }
}
