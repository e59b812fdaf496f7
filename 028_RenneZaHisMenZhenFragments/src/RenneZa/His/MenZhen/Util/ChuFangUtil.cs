/*
 * Static helpers that build and classify MzYzRecViewModel rows. AddInitYz creates a new row with
 * default flags and values, either as a group's first row or as a child copying its parent.
 * GetYiZhuNameByCode maps a type code to a display name. GetDanJuTypeByGytj looks a drug-way code
 * up in CommDataCache.DrugWayList. GetJianYanOrJianCha filters a yz list down to saved rows of one
 * kind and sorts them by YjApplyId. The methods keep no state of their own; they read
 * HisConfiguration, HisModule parameters, the cached drug-way list and the current His.his session
 * values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using RenneZa.Common;
using RenneZa.Common.Util;
using RenneZa.Controls;
using RenneZa.His.Common;
using RenneZa.His.Common.Util;
using RenneZa.His.MenZhen.Fragments.DoctorWorkstation;
using RenneZa.His.MenZhen.ViewModel;

namespace RenneZa.His.MenZhen.Util
{
    public class ChuFangUtil
    {
        /// <summary>
        /// 初始化一条医嘱
        /// </summary>
        /// <param name="isChild"></param>
        /// <param name="groupOrder"></param>
        /// <param name="yzCodeQz">医嘱Code前缀</param>
        /// <returns></returns>
        public static MzYzRecViewModel AddInitYz(bool isChild, int groupOrder, string yzCodeQz, MzYzRecViewModel copyYzModel)
        {
            // Every flag and value is set here, so callers get a complete row. The group fields
            // FyzCode and GroupOrder separate a first row from a child row.
            MzYzRecViewModel yzViewModel = new MzYzRecViewModel();

            yzViewModel.IsYzTypeCodeVis = true;
            yzViewModel.IsSingleNumVis = true;
            yzViewModel.IsYZThingVis = true; //医嘱内容可视
            yzViewModel.IsPiShiVis = true; //皮试可见
            // IsExpedited is reset to false after the branch, so every returned row ends with it
            // false.
            yzViewModel.IsExpedited = true;
            yzViewModel.IsSendDateVis = true;
            yzViewModel.IsDoctorZTVis = true;

            yzViewModel.IsLiaoChengVis = false;
            yzViewModel.IsFuShuVis = false;
            yzViewModel.IsLongPrescriptionVis = true;
            yzViewModel.IsSelfFundedVis = true;

            //第一条药品
            if (!isChild)
            {
                // If the config lookup throws or returns empty, itemCode stays "". A first row
                // then starts with no item unless copyYzModel supplies one.
                string itemCode = "";
                try
                {
                    string xyItemCode = HisConfiguration.GetConfig(ConfigFields.XYKFCyzdl, "");

                    //赋初始值
                    if (!string.IsNullOrEmpty(xyItemCode) && xyItemCode.Length > 0)
                    {
                        itemCode = xyItemCode;
                    }
                }
                catch (Exception)
                {
                }

                // copyYzModel is optional for a first row. Only ItemCode and SendDate are taken
                // from it; every other field gets the defaults below.
                yzViewModel.ItemCode = copyYzModel == null ? itemCode : copyYzModel.ItemCode;
                yzViewModel.SendDate = copyYzModel == null ? DateTime.Now : copyYzModel.SendDate;


                yzViewModel.LiaoCheng = 1;
                yzViewModel.FuShu = 1;
                yzViewModel.SendDeptId = RenneZa.His.Common.His.his.DepartmentIdInt;
                yzViewModel.ReceiveDeptId = RenneZa.His.Common.His.his.DepartmentIdInt;
                // FyzCode "0" marks a row with no parent. Child rows instead carry their parent's
                // YzCode.
                yzViewModel.FyzCode = "0";
                yzViewModel.GroupOrder = 1;


                yzViewModel.IsDrugWayVis = true;
                yzViewModel.IsFrequenceVis = true;
                yzViewModel.IsRecvDeptVis = true;
            }
            else
            {
                // In the child branch copyYzModel is dereferenced without a null check, so isChild
                // = true needs a non-null parent row.
                yzViewModel.ItemCode = copyYzModel.ItemCode;
                yzViewModel.SendDate = copyYzModel.SendDate;
                yzViewModel.FrequenceCode = copyYzModel.FrequenceCode;
                yzViewModel.DrugWayCode = copyYzModel.DrugWayCode;
                yzViewModel.LiaoCheng = copyYzModel.LiaoCheng;
                yzViewModel.FuShu = copyYzModel.FuShu;
                yzViewModel.SendDeptId = copyYzModel.SendDeptId;
                yzViewModel.ReceiveDeptId = copyYzModel.ReceiveDeptId;
                // Linking by the parent's YzCode ties the child to its group. With groupOrder 2
                // the child gets GroupOrder 3.
                yzViewModel.FyzCode = copyYzModel.YzCode;
                yzViewModel.GroupOrder = groupOrder + 1;


                // Child rows hide the type, frequency and drug-way fields because they reuse the
                // parent's values.
                yzViewModel.IsYzTypeCodeVis = false;
                yzViewModel.IsFrequenceVis = false;
                yzViewModel.IsDrugWayVis = false;
            }

            yzViewModel.IsExpedited = false;
            yzViewModel.Status = 10;
            yzViewModel.PriceTang = 0;
            yzViewModel.HospitalCode = RenneZa.His.Common.His.his.HospitalCode;
            // The suffix is 19 digits: year(4), month, day, hour, minute and second (2 each), then
            // five fractional-second digits.
            yzViewModel.YzCode = yzCodeQz + DateTime.Now.ToString("yyyyMMddHHmmssfffff");
            yzViewModel.SingleNum = decimal.Zero;
            yzViewModel.TotalNum = decimal.Zero;
            yzViewModel.UnitPrice = decimal.Zero;
            yzViewModel.MzMeterFactor = decimal.One;
            yzViewModel.MeterFactor = decimal.One;
            yzViewModel.IsLongPrescription = false;
            yzViewModel.IsSelfFunded = false;
            // IsSelfFunded was just set to false, so SelfFunded is always 0 here.
            yzViewModel.SelfFunded = yzViewModel.IsSelfFunded == true ? 1 : 0;
            return yzViewModel;
        }

        /// <summary>
        /// 根据项目分类跟项目名称
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        public static string GetYiZhuNameByCode(string code)
        {
            // A null, empty or blank code becomes "01". That code has no case, so it falls to the
            // default name.
            if (string.IsNullOrWhiteSpace(code)) code = "01";
            string yzType = "药品";

            switch (code)
            {
                case "05":
                    yzType = "中成药";
                    break;

                case "04":
                    yzType = "检验";
                    break;

                case "03":
                    yzType = "检查";
                    break;

                case "09":
                    yzType = "手术";
                    break;

                case "08":
                    yzType = "治疗";
                    break;

                case "07":
                    yzType = "护理";
                    break;

                case "06":
                    yzType = "材料";
                    break;

                case "10":
                    yzType = "病理";
                    break;

                case "20":
                    yzType = "输液";
                    break;

                case "30":
                    yzType = "处方号";
                    break;

                // Any code not listed, including "01", gets the same name as the initial value.
                default:
                    yzType = "药品";
                    break;
            }

            return yzType;
        }

        /// <summary>
        /// 根绝给药方式获取当前医嘱是处置单还是输液单
        /// </summary>
        /// <param name="gytjCode"></param>
        /// <returns></returns>
        public static string GetDanJuTypeByGytj(string gytjCode)
        {
            // With no cached drug ways the FuYaoDan enum name is returned without any lookup.
            if (CommDataCache.DrugWayList == null || CommDataCache.DrugWayList.Count == 0)
            {
                return MenZhenDanJuType.FuYaoDan.ToString();
            }

            //取第一个
            var c = CommDataCache.DrugWayList.Where(m => string.Equals(m.cHowId.ToString(), gytjCode)).First();

            // Read through the row's dictionary: a row without jsonData (011's route rows carry
            // cHowId, cHowName, cShowName) reads it as null. Concatenation turns null into an empty string.
            return ObjectPropertyExtension.GetProperty((object)c, "jsonData") + "";
        }

        /// <summary>
        /// 获取检验或者检查
        /// </summary>
        /// <param name="allYiZhuList"></param>
        /// <param name="strType"></param>
        /// <returns></returns>
        public static List<MzYzRecViewModel> GetJianYanOrJianCha(List<MzYzRecViewModel> allYiZhuList, string strType = "检验")
        {
            // Null or empty input returns null, not an empty list. Callers must handle both a null
            // and an empty result.
            if (allYiZhuList == null || allYiZhuList.Count == 0) return null;
            // The parameter is checked only for the characters "3" and "4". For example "3,4"
            // enables both YzTypeCode matches, and "4" enables only the "4" match.
            string sys_PA_100062 = HisModule.HisParam(MzPrintJianChaDan.MODULE_ID, HisSysParam.SYS_PA_100062);
            string strJc = "";
            string strJy = "";
            if (sys_PA_100062.Contains("3")) strJc = "3";
            if (sys_PA_100062.Contains("4")) strJy = "4";
            string itemType = "4";
            // itemType is "3" only when strType equals HisConstant.TypeYiZhuJiaCha; any other
            // strType value gives "4".
            if (HisConstant.TypeYiZhuJiaCha.Equals(strType)) itemType = "3";

            List<MzYzRecViewModel> allytiZhulist1 = new List<MzYzRecViewModel>();
            foreach (var yizhu in allYiZhuList)
            {
                bool yzJc = false;
                bool yzJy = false;
                // Rows whose Status matches neither yizhuStatus10 nor yizhuStatus11 are skipped.
                if (!yizhu.Status.ToString().Equals(HisConstant.yizhuStatus10.ToString()) && !yizhu.Status.ToString().Equals(HisConstant.yizhuStatus11.ToString()))
                {
                    //只要保存的没要发送的检验|检查
                    continue;
                }
                else
                {
                    if (string.Equals(yizhu.YzTypeCode, strJy)) yzJy = true;
                    if (string.Equals(yizhu.YzTypeCode, strJc)) yzJc = true;
                    string yjTypeStr = yizhu.YjType.ToString();
                    // A YjType equal to YiJiTypeJianCha is replaced with TypeYiZhuJiaCha before it
                    // is compared with itemType.
                    if (yjTypeStr.Equals(HisConstant.YiJiTypeJianCha)) yjTypeStr = HisConstant.TypeYiZhuJiaCha;


                    // A row is kept when its YjType matches itemType and its DbId converts to a
                    // nonzero number, or when its YzTypeCode matches either enabled code. The code
                    // match applies whatever strType was passed.
                    if ((itemType.Equals(yjTypeStr) && NumberUtil.ToLong(yizhu.DbId) != 0) || yzJy || yzJc)
                    {
                        allytiZhulist1.Add(yizhu);

                    }
                }
            }

            // Lists of zero or one row are returned unsorted. Larger lists are ordered by
            // YjApplyId, and OrderBy keeps tied rows in their input order.
            if (allytiZhulist1 != null && allytiZhulist1.Count > 1)
            {
                allytiZhulist1 = allytiZhulist1.OrderBy((MzYzRecViewModel) => MzYzRecViewModel.YjApplyId).ToList();
            }

            return allytiZhulist1;
        }
    }
}
