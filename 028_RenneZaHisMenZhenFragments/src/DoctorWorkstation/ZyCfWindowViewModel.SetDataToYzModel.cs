/*
 * Builds an order model from a drug dictionary record held in an ExpandoObject. The model is
 * seeded by ChuFangUtil.AddInitYz from the current YzList, with its first entry as the template
 * when one exists. Fields are then read dynamically from the record, a receiving department is
 * chosen from _jieDanDeptList, and units are resolved through DwDict. A matching cost row is
 * appended to YzFyList. Null input or any exception during mapping yields null, and the exception
 * is shown via ShowErrorMsg.
 */
using System;
using System.Data.SqlTypes;
using System.Linq;
using RenneZa.His.Common;
using RenneZa.His.Common.Util;
using RenneZa.His.Models.Model;
using RenneZa.His.MenZhen.Util;
using RenneZa.Common.Constant;
using RenneZa.Common.Util;
using RenneZa.Common.Fragments;
using RenneZa.His.MenZhen.ViewModel;
using RenneZa.His.Models;
using Newtonsoft.Json;
using System.Dynamic;

namespace RenneZa.His.MenZhen.Fragments.DoctorWorkstation
{
    public partial class ZyCfWindowViewModel : ListViewModel<object>
    {
        /// <summary>
        /// 将数据设置到医嘱模型
        /// </summary>
        /// <param name="value">药品字典数据对象</param>
        /// <returns></returns>
        public MzYzRecViewModel SetDataToYzModel(ExpandoObject value)
        {
            if (value == null)
            {
                return null;
            }

            // A non-empty list makes this flag true and passes its first entry as the template; an
            // empty list passes false and null.
            bool isOnlyFirstCf = YzList.Count > 0;
            MzYzRecViewModel cfYz = YzList.Count > 0 ? YzList[0] : null;
            // This code only seeds AddInitYz; the model's YzTypeCode is set to ZhongYaoCode below
            // either way.
            string yzTypeCode = _isMbEdit ? SysConstant.ZhongYaoCode : _zsCode;
            var model = MenZhen.Util.ChuFangUtil.AddInitYz(isOnlyFirstCf, YzList.Count, yzTypeCode, cfYz);
            // Reading through dynamic resolves the expando's keys as members. A missing key throws
            // at run time, and the catch below turns that into a null result.
            dynamic dyn = value;
            try
            {
                model.YzTypeCode = SysConstant.ZhongYaoCode;
                model.ItemCode = dyn.chrg_itemcode;
                model.FareType = NumberUtil.ToInt(dyn.his_yb_xmlb);
                model.DbId = null;
                model.DbNames = "";
                model.PharmacyId = NumberUtil.ToLong(dyn.his_ckdm.ToString());//对应药剂科室
                model.UnitPrice = NumberUtil.ToDecimal(dyn.his_ls_age1);//单位金额
                model.IsDispart = true;
                // Appending "" turns a null department into an empty string, so null, blank and
                // "*" all take the default branch.
                string jieDanDeptId = dyn.his_jsks + "";
                if (!string.IsNullOrWhiteSpace(jieDanDeptId) && !jieDanDeptId.Equals("*"))
                {
                    model.IsRecvDeptVis = true;
                    model.IsMrks = true;
                    // ToDictionary throws on duplicate entries in _jieDanDeptList, which ends in
                    // the catch.
                    model.RecvDeptDict = _jieDanDeptList.ToDictionary(k => k, v => v);
                    model.ReceiveDeptId = NumberUtil.ToLong(jieDanDeptId);
                }
                else
                {//为空
                    CisUtils.GetDpetWhere(TYPE_NAME);
                    model.RecvDeptDict = _jieDanDeptList.ToDictionary(k => k, v => v);
                    model.IsRecvDeptVis = true;//接诊科室可看
                    // The default is the first key of the department dictionary. With an empty
                    // _jieDanDeptList, First throws, and the method returns null after showing the
                    // error.
                    model.ReceiveDeptId = NumberUtil.ToLong(model.RecvDeptDict?.First().Key?.ToString());
                }
                // The assisting execution department always mirrors the receiving department
                // chosen above.
                model.AssistexecDeptId = model.ReceiveDeptId;
                model.YzThing = dyn.his_zcfld;
                var minPackageUnit = "";
                var minPackageName = "";
                if (model.IsDispart == true)
                {
                    minPackageUnit = dyn.his_jcfldw.ToString();
                    minPackageName = dyn.his_jcfldmc.ToString();
                }
                else
                {
                    minPackageUnit = dyn.his_zcfldw.ToString();
                    minPackageName = dyn.his_zcfldmc.ToString();
                }

                model.MinPackageUnit = minPackageUnit;
                model.MinPackageName = minPackageName;
                // DwDict maps a unit code to its display text. A code not found there is used as
                // it is.
                model.MeasureUnit = DwDict.ContainsKey(dyn.his_zcfldw) ? DwDict[dyn.his_zcfldw] + "" : dyn.his_zcfldw;
                model.TotalUnit = DwDict.ContainsKey(dyn.his_jcfldw) ? DwDict[dyn.his_jcfldw] + "" : dyn.his_jcfldw;

                model.TotalUnitInfo = "";
                model.MzMeterFactor = NumberUtil.ToDecimal(dyn.his_zxzjl);
                model.MeterFactor = NumberUtil.ToDecimal(dyn.his_jxzjl);
                model.Spec = dyn.his_ypgg;
                model.IsDrugWayVis = false;
                model.IsFrequenceVis = false;
                model.IsLiaoChengVis = false;
                model.DrugCode = dyn.SIM_YPDM + "";
                model.SpiritCode = dyn.his_djyj + "";
                model.SingleNum = NumberUtil.ToDecimal(dyn.his_yydl + "");
                model.IsPs = NxBoolean.F.ToString();
                model.IsLongPrescription = false;
                model.CheckEq = "";
                model.CheckBody = "";
                model.YjType = (int)YjYongfaEnum.NOTYJ;
                model.TotalNum = 0;
                model.MinPackageNum = 0;
                model.IsCheckBodyVis = model.YjType == (int)YjYongfaEnum.WXYJ || model.YjType == (int)YjYongfaEnum.XXYJ;
                // The cost row is added before the model is returned, so YzFyList grows on every
                // successful call.
                YzFyList.Add(SelYzDataToCostRec(3, model, dyn));//膏方药注入一条费用
                if (EditMode)
                {
                    model.UnitPrice = NumberUtil.ToDecimal(dyn.his_ls_age1);//单位金额
                }

                return model;
            }
            catch (Exception ex)
            {
                // After the error is shown, control falls through to the null return.
                ShowErrorMsg(ex);
            }

            return null;
        }
    }
}
