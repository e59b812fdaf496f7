/*
 * Loads an inpatient's cost records for a chosen report type and exposes them as the selectable
 * list on this view model. LoadData widens the Begin and End dates to whole days, fetches rows for
 * the current hospital and ZhuYuanNo through ZyPrescriptionDetailApi.ListCost, and passes them to
 * BuildCost with property names picked per report type. The list becomes CostTypeList, its first
 * entry becomes CostType, and either a record count or a failure text goes to ShowErrorMsg.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using RenneZa.Api.V2.His.Api;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.Controls;
using RenneZa.His.Common;
using RenneZa.His.Models.Db;
using static RenneZa.His.Common.His;

namespace RenneZa.His.ZhuYuan.Fragments.Cost
{
    public partial class PatientCostQueryFgmVM : ModalViewModel
    {
        /// <summary>
        /// Being async void, callers cannot await this or catch its exceptions, so the try/catch
        /// below is where every failure gets reported.
        /// </summary>
        public async void LoadData(CostQueryType queryType)
        {
            try
            {
                // A null Begin gives DateTime.Parse a null string, which throws and lands in the
                // catch as a query failure. Otherwise the time of day is replaced, so the range
                // starts one second after midnight of Begin's day.
                var begin = DateTime.Parse(Begin?.ToString("yyyy-MM-dd 00:00:01"));
                // End is likewise pinned to 23:59:59 of its own day, so the whole end date is
                // included whatever time was picked.
                var end = DateTime.Parse(End?.ToString("yyyy-MM-dd 23:59:59"));
                List<object> costList = null;
                switch (queryType)
                {
                    case CostQueryType.逐日明细:
                        // Only this case and 分类明细 pass a digit count, 4 when IsUseDigits4 is set
                        // and 2 otherwise. The other cases leave that argument out.
                        costList = await ZyPrescriptionDetailApi.ListCost("", his.HospitalCode, ZhuYuanNo, begin,
                                end, IsUseDigits4 ? 4 : 2);
                        BuildCost(costList, nameof(ZyPrescriptionDetail.decDate), nameof(ZyPrescriptionDetail.vchName));
                        break;
                    case CostQueryType.手工计费:
                        costList = await ZyPrescriptionDetailApi.ListCost("", his.HospitalCode, ZhuYuanNo,
                                begin, end);
                        BuildCost(costList, nameof(ZyPrescriptionDetail.decDate), nameof(ZyPrescriptionDetail.vchName));
                        break;
                    case CostQueryType.逐日处方:
                        costList = await ZyPrescriptionDetailApi.ListCost("", his.HospitalCode, ZhuYuanNo, begin,
                                end);
                        // The day prescription view passes three property names: decDate, charge
                        // type name and prescription number.
                        costList = BuildCost(costList, nameof(ZyPrescriptionDetail.decDate),
                                nameof(ZyPrescriptionDetail.vchChargeTypeName),
                                nameof(ZyPrescriptionDetail.vchPrescriptionNo));
                        break;
                    case CostQueryType.逐月处方:
                        costList = await ZyPrescriptionDetailApi.ListCost("", his.HospitalCode, ZhuYuanNo,
                                begin, end);
                        // The month view differs from the day view only in using vchDate in place
                        // of decDate as the first property name.
                        costList = BuildCost(costList, nameof(ZyPrescriptionDetail.vchDate),
                                nameof(ZyPrescriptionDetail.vchChargeTypeName),
                                nameof(ZyPrescriptionDetail.vchPrescriptionNo));
                        break;
                    case CostQueryType.逐月明细:
                        costList = await ZyPrescriptionDetailApi.ListCost("", his.HospitalCode, ZhuYuanNo,
                                begin, end);
                        BuildCost(costList, nameof(ZyPrescriptionDetail.decDate), nameof(ZyPrescriptionDetail.vchName));
                        break;
                    case CostQueryType.接单科室:
                        costList = await ZyPrescriptionDetailApi.ListCost("", his.HospitalCode, ZhuYuanNo,
                                begin, end);
                        // The receiving department, ordering department, patient department,
                        // operator and finance cases all share this four-name pattern: vchName,
                        // one department or operator field, charge type name, and false as the
                        // last argument.
                        costList = BuildCost(costList, nameof(ZyPrescriptionDetail.vchName),
                                nameof(ZyPrescriptionDetail.vchReceiveName), nameof(ZyPrescriptionDetail.vchChargeTypeName), false);
                        break;
                    case CostQueryType.开单科室:
                        costList = await ZyPrescriptionDetailApi.ListCost("", his.HospitalCode, ZhuYuanNo,
                                begin, end);
                        costList = BuildCost(costList, nameof(ZyPrescriptionDetail.vchName),
                                nameof(ZyPrescriptionDetail.vchOpenName), nameof(ZyPrescriptionDetail.vchChargeTypeName), false);
                        break;
                    case CostQueryType.患者科室:
                        costList = await ZyPrescriptionDetailApi.ListCost("", his.HospitalCode, ZhuYuanNo,
                                begin, end);
                        costList = BuildCost(costList, nameof(ZyPrescriptionDetail.vchName),
                                nameof(ZyPrescriptionDetail.vchDeptName), nameof(ZyPrescriptionDetail.vchChargeTypeName), false);
                        break;
                    case CostQueryType.操作员明细:
                        costList = await ZyPrescriptionDetailApi.ListCost("", his.HospitalCode, ZhuYuanNo,
                                begin, end);
                        costList = BuildCost(costList, nameof(ZyPrescriptionDetail.vchName),
                                nameof(ZyPrescriptionDetail.vchUserName), nameof(ZyPrescriptionDetail.vchChargeTypeName), false);
                        break;
                    case CostQueryType.项目明细:
                        costList = await ZyPrescriptionDetailApi.ListCost("", his.HospitalCode, ZhuYuanNo,
                                begin, end);
                        // Unlike the similar cases, this call does not pass false as the last
                        // argument.
                        costList = BuildCost(costList, nameof(ZyPrescriptionDetail.vchName),
                                nameof(ZyPrescriptionDetail.decDate), nameof(ZyPrescriptionDetail.vchChargeTypeName));
                        break;
                    case CostQueryType.财务明细:
                        costList = await ZyPrescriptionDetailApi.ListCost("", his.HospitalCode, ZhuYuanNo,
                                begin, end);
                        costList = BuildCost(costList, nameof(ZyPrescriptionDetail.vchName),
                                nameof(ZyPrescriptionDetail.vchStatName), nameof(ZyPrescriptionDetail.vchChargeTypeName), false);
                        break;
                    case CostQueryType.分类明细:
                        costList = await ZyPrescriptionDetailApi.ListCost("", his.HospitalCode, ZhuYuanNo, begin,
                                end, IsUseDigits4 ? 4 : 2);
                        // The category view starts from title rather than vchName, and its query
                        // also carries the digit count.
                        costList = BuildCost(costList, nameof(ZyPrescriptionDetail.title), nameof(ZyPrescriptionDetail.decDate),
                                nameof(ZyPrescriptionDetail.vchChargeTypeName), false);
                        break;
                    default:
                        // An enum value with no case lands in the catch and shows as a query
                        // failure.
                        throw new ArgumentOutOfRangeException(nameof(queryType), queryType, null);
                }

                CostTypeList = costList;
                // The null-conditional treats a null list the same as an empty one, so CostType is
                // cleared instead of reading index 0.
                if (CostTypeList?.Count > 0)
                {
                    CostType = CostTypeList[0];
                }
                else
                {
                    CostType = null;
                }
                // The record count goes through ShowErrorMsg with its default icon. If
                // CostTypeList is null, the number in the message is empty.
                ShowErrorMsg($"共{CostTypeList?.Count}条记录");
            }
            catch (Exception e)
            {
                // Failures from date parsing, the API call, BuildCost or an unknown query type all
                // end here. The previous CostTypeList and CostType are left unchanged.
                ShowErrorMsg("查询失败:" + e.Message, IconType.Error);
            }
        }
    }
}
