/*
 * Sends inpatient order requests to server endpoints and to a prescription audit service.
 * ZySmartAudit takes each top-level order, then its sub-orders, and turns every fee row into a
 * dynamic detail object through YzFareRow. All rows of one top-level order share one group code.
 * It then passes the patient data and the full detail list to the audit check. OpenLeaveStopLongYz
 * posts a stop request and reports only success or failure. YzModelDatas is a shared static list
 * that neither method shown here reads.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Renneza.Service.Client;
using RenneZa.Common.Util;
using RenneZa.His.Common;
using RenneZa.His.Common.DataSource;
using RenneZa.His.Common.HisCache;
using RenneZa.His.Common.Util;
using RenneZa.His.Models.Db;
using RenneZa.His.Models.View;
using RenneZa.His.YiBao;
using RenneZa.ThirdParty.Interface.SmartAudit;

namespace RenneZa.His.ZhuYuan.Common.Utils
{
    /// <summary>
    /// 站外医生站功能tool
    /// </summary>
    static class StationMenuDoctorUtil
    {
        /// <summary>
        /// 住院医嘱列表
        /// </summary>
        public static readonly List<PatientYiZhuRec> YzModelDatas = new List<PatientYiZhuRec>();

        #region 按月结算
        /// <summary>
        /// Returns true once the post completes and false on any exception, so callers learn
        /// whether it worked but not why it failed.
        /// </summary>
        public static async Task<bool> OpenLeaveStopLongYz(string patientCode, long yzNo, DateTime stopTime)
        {
            try
            {
                // The stop time is sent as a timestamp from DateTimeUtil, not as a DateTime.
                await ServiceRequestV2.Post("/HisZhuYuan/OpenLeaveStopLongYz")
                    .Add("patientCode", patientCode)
                    .Add("yzNo", yzNo)
                    .Add("stopTime", DateTimeUtil.DateTimeToLongTimeStamp(stopTime))
                    .RequestAsync();

                return true;
            }
            catch
            {
                return false;
            }
        }
        #endregion

        #region 智能审方
        /// <summary>
        /// 住院智能审方
        /// </summary>
        /// <param name="patientCode"></param>
        /// <param name="patientYbCode"></param>
        /// <param name="name"></param>
        /// <param name="yiZhuDatas"></param>
        /// <returns></returns>
        public static async Task<bool> ZySmartAudit(string patientCode, int patientYbCode, string name, List<PatientYiZhuRec> yiZhuDatas)
        {
            // When the audit service is off or patientYbCode is 0, the audit is skipped and
            // counted as passed.
            if (!SmartAuditService.IsUse() || patientYbCode == 0) return true;

            dynamic reqParam = new System.Dynamic.ExpandoObject();
            reqParam.patientCode = patientCode;
            reqParam.name = name;
            reqParam.sex = patientYbCode;
            // Only rows with FyzNo 0 start a group; other rows are sent only if YiZhuSubDatas
            // returns them for a top-level YzNo.
            var rowDatas = yiZhuDatas.FindAll(a => a.FyzNo == 0);
            List<object> yizhuFareDatas = new List<object>();
            foreach (var rowData in rowDatas)
            {
                // A new snowflake id per top-level order becomes the cfCode shared by that order's
                // fee rows and its sub-orders' rows.
                var yzGroupNo = SnowflakeTool.NextId();
                var groupCode = yzGroupNo.ToString();
                int index = 0;
                foreach (var item in rowData.YzFareDatas)
                {
                    yizhuFareDatas.Add(YzFareRow(rowData, item, groupCode, index, patientYbCode));
                }

                index++;
                var remeditems = ZhuYuanUtils.YiZhuSubDatas(yiZhuDatas, rowData.YzNo);
                for (var k = 0; k < remeditems.Count; k++)
                {
                    var subItem = remeditems[k];
                    // Trace: the parent's rows use index 0, then index becomes 1; sub-orders k=0,
                    // 1, 2 get 1, 2 and 4, because k is added to the running value.
                    index = index + k;

                    foreach (var item in subItem.YzFareDatas)
                    {
                        yizhuFareDatas.Add(YzFareRow(subItem, item, groupCode, index, patientYbCode));
                    }
                }
            }
            
            // A false result from the audit check is returned as false; any other outcome returns
            // true.
            if (!await SmartAuditService.New().CheckAggregationNew(reqParam, yizhuFareDatas))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Builds one audit detail row; groupNo is sent as orderType in string form, and
        /// patientYbCode is used only for the insurance code lookup.
        /// </summary>
        static dynamic YzFareRow(PatientYiZhuRec rowData, ZyYzCostRecExt item, string cfCode, int groupNo, int patientYbCode)
        {
            dynamic orderDetail = new System.Dynamic.ExpandoObject();
            // Each row gets its own snowflake orderId, separate from the cfCode that groups the
            // rows.
            orderDetail.orderId = SnowflakeTool.NextId().ToString();
            orderDetail.cfCode = cfCode; // 处方号 
            orderDetail.orderType = groupNo.ToString(); //int --医嘱类型 药品顺序从1开始递增自然数;诊疗服务顺序从100001开始递增自然数；在同一个医疗机构内，所有医嘱类型这2个编码规则要保持一致

            // his性质：1药品、2材料、3项目
            orderDetail.nature = rowData.Virtue == 1 ? "1" : "3"; // 1药物处方 3 检查处方
            orderDetail.importFlag = (item.FareType.ToString());
            orderDetail.groupId = (item.CostCategoryId.ToString());
            orderDetail.attr = rowData.Virtue == 1 ? "217" : "1"; // str --attr--属性(编码表152 药理类型：医保部门编码REMEDY_CLASSIFY为qt、1062作为诊疗项目性质)

            // The lookup gets the fee item itself, and the next lines read CountryYbCode and
            // CountryYbName from that same item.
            if (string.IsNullOrEmpty(item.CountryYbCode))
            {
                HisUtils.GetYbMatchItemByCode(item.ItemCode, item, false, false, patientYbCode);
            }

            orderDetail.medicareCataCode = (item.CountryYbCode);
            orderDetail.medicareCataName = (item.CountryYbName);

            orderDetail.reg_no = ""; // str --reg_no--报告编号（抗菌药等特殊药品有该属性，其他药品无）
            var catalogCategory = "";
            // PayType is compared as text with the enum's integer value, and null counts as empty;
            // any other value leaves catalogCategory empty.
            if (string.Equals(item.PayType ?? "", ((int)CountryCatalogFeeType.ComboPackageByZiFei).ToString()))
            {
                catalogCategory =
                    ((int)CountryCatalogCategoryTypeEnum.ZiFei).ToString();
            }
            else if (string.Equals(item.PayType ?? "", ((int)CountryCatalogFeeType.ComboPackageByYiBao).ToString()))
            {
                catalogCategory =
                    ((int)CountryCatalogCategoryTypeEnum.YiBao).ToString();
            }
            orderDetail.catalogCategory =(catalogCategory);
            orderDetail.useMode = (0); // int --0住院


            orderDetail.hospitalUnitCode = (null);
            orderDetail.hospitalUnitName = (null);
            orderDetail.hospitalPackageCode =(null);
            orderDetail.hospitalPackageName = ("");
            orderDetail.ownStandardItemCode = (item.ItemCode);
            orderDetail.ownStandardItemName =(item.ItemName);

            // Looks up the item code in the local drug cache; if nothing is found, for example for
            // a non-drug item, regno is set to empty.
            var drugInfo = HisLocalCacheUtil.LoadTableData(HisLocalCacheUtil.YaoPin_Info,
                new Dictionary<string, object>
                {
                    { "nGY_ID", item.ItemCode },
                }, "");

            if (drugInfo?.Count > 0)
            {
                orderDetail.regno = (drugInfo[0].regCode);
            }
            else
            {
                orderDetail.regno = ("");
            }

// str --regno--注册证号
            var quantity = item.Quantity;
            var price = item.Price;
            orderDetail.itemNumber = (quantity); // num单个医疗服务数量
            // Worked example: with price 1.125 and quantity 3, price rounds to 1.13, but priceSum
            // is 3.375 rounded to 3.38, because the total uses the unrounded price.
            orderDetail.price = (Math.Round(price, 2, MidpointRounding.AwayFromZero)); // num(10,2) 单个医疗服务价格（药品为单个规格药品对应的价格）
            orderDetail.priceSum = (Math.Round(price * quantity, 2, MidpointRounding.AwayFromZero)); // num(10,2) 医嘱项总价
            orderDetail.rxType = (0); // --rx_type--长期临时标志（county –1长期，0-临时）（医嘱性质）
            orderDetail.useStatus = (0); // 经营使用状态（county –0常规用药，1临床超适应症用药；2科研用药；3易混淆药品；4其他）
            // Falls back to an empty string when the item has no dosageForm member.
            orderDetail.dosageForm = (DynamicUtil.TryGetDynamicData(item, "dosageForm", "")); // str --含量单位
            orderDetail.doseForm = (item.UnitName); // str --剂量单位
            orderDetail.dosageFormDesc =(DateTimeUtil.DateFormatString(rowData.SendDate, DateTimeUtil.DateFormatLong)); //默认值:576（片剂）--药品剂型
            orderDetail.applyNo = ("");
            // The department and doctor come from whoever sent the order, not from the fee item.
            orderDetail.deptCode =(rowData.SendDeptId); // str --预约科室编号（如果是临床医护人员开立，预约科室和填报人科室保持一致）
            orderDetail.deptName = (""); // str --预约科室名称（如果是临床医护人员开立，预约科室和填报人科室保持一致）
            orderDetail.reptEmpno = (rowData.SendDoctorId); // str --预约实施人员id（如果是临床医护人员开立，预约实施人员和填报人保持一致）
            orderDetail.reptName = (rowData.SendDoctorName); // str --预约实施人员姓名（如果是临床医护人员开立，预约实施人员和填报人保持一致）
            orderDetail.refLabtest = ("");
            orderDetail.bodyPart = ("1"); // str –就诊方式（编码表72：言语治疗医院服务项目列表、住院康复医院服务项目列表）

            return orderDetail;
        }
        #endregion
    }
}
