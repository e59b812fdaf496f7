using log4net;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Dynamic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using RenneZa.Common.Command;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.His.Common;
using RenneZa.His.Common.Api;
using RenneZa.His.Common.Fragments;
using RenneZa.His.Common.HisCache;
using RenneZa.His.Common.Util;
using RenneZa.His.Models.Db;
using RenneZa.His.Models.View;
using RenneZa.Service.Client;

namespace RenneZa.His.ZhuYuan.Fragments.DoctorsAdvice
{
    public partial class YiZhuEditViewModel : ListViewModel<ExpandoObject>
    {
        /// <summary>
        ///当选择会诊时,医嘱列表中,所有上级医嘱的会诊都会选择
        /// </summary>
        /// <param name="obj"></param>
        void HuiZhenChecked(object obj)
        {
            // 当前行会诊变化操作
            PatientYiZhuRec row = YiZhuEditRow;
            if (row == null)
            {
                return;
            }
            // Each row returned for this order number takes the current row's IsHz; a null or
            // empty result changes nothing.
            var myDatas = QuerySubYiZhuInfo(row.YzNo);
            if (myDatas?.Count > 0)
            {
                foreach (var zyRow in myDatas)
                {
                    zyRow.IsHz = row.IsHz;
                }
            }
        }

        /// <summary>
        /// 急诊会改手术级别与医嘱的价格档
        /// </summary>
        /// <param name="obj"></param>
        void FareTypeChanged(object obj)
        {
            PatientYiZhuRec yzRow = YiZhuEditRow;
            if (yzRow == null)
            {
                return;
            }
            // While the sub rows are updated the bound command is an empty one; the real handler
            // is put back once every PriceTang value has been copied.
            CommandFareTypeChanged = new ActionCommand(item =>
            {

            }, 500);
            // Only non-skin-test rows with IsOpDoc get the tier, along with each of their fare
            // rows.
            var opSubs = YiZhuEditDatas?.ToList().FindAll(item => !item.IsPs && item.IsOpDoc) ?? new List<PatientYiZhuRec>();
            foreach (var opRow in opSubs)
            {
                opRow.PriceTang = yzRow.PriceTang;
                foreach (var fareRow in opRow.YzFareDatas ?? new ObservableCollection<ZyYzCostRecExt>())
                {
                    fareRow.PriceTang = yzRow.PriceTang;
                }
            }
            CommandFareTypeChanged = new ActionCommand(FareTypeChanged, 0);
        }

        /// <summary>
        /// 皮试药开临时医嘱
        /// </summary>
        /// <param name="obj"></param>
        void PiShiChecked(object obj)
        {
            PatientYiZhuRec row = YiZhuEditRow;
            if (row == null)
            {
                return;
            }
            LongPiShiOpenTemp();
        }

        void LongPiShiOpenTemp()
        {
            PatientYiZhuRec pisahRow = YiZhuEditRow;
            // Rows qualify only if they are skin-test rows, type code "3" or "2", have an item
            // code and have no temporary order yet. SYS_PA_100007 must also be set to something
            // other than its default "是".
            if (pisahRow.IsPs)
            {
                bool supportOpenTemp = "3".Equals(pisahRow.YzTypeCode) || "2".Equals(pisahRow.YzTypeCode);
                if (!supportOpenTemp)
                {
                    return;
                }
                if (string.IsNullOrEmpty(pisahRow.ItemCode))
                {
                    return;
                }
                if (pisahRow.HaveTempYiZhu)
                {
                    return;
                }
                var pishiOpenMode = HisModule.HisParam(base.ModuleId, HisSysParam.SYS_PA_100007, "是", false)
                        .Equals("是");
                if (pishiOpenMode)
                {
                    return;
                }
                // The source row loses its skin-test flag here; the copy made with isPsRow true
                // carries it instead.
                pisahRow.IsPs = false;
                // SYS_PA_100229 长期皮试加药嘱开始执行时间是否为当次
                bool haveTodayVal = false;
                // Route falls back from QT20 to IV, and frequency from ONCE to QD to BID. If
                // nothing matches, the default pair is passed and the copy keeps its own code.
                var dumpTuJinItem = GyTuJinMap.ToList().FirstOrDefault(item => "QT20".Equals(item.Key));
                if (default(KeyValuePair<object, object>).Equals(dumpTuJinItem))
                {
                    dumpTuJinItem = GyTuJinMap.ToList().FirstOrDefault(item => "IV".Equals(item.Key.ToString()));
                }
                var dumpPinLv = GyPinLvMap.ToList().FirstOrDefault(item => "ONCE".Equals(item.Key.ToString()));

                if (default(KeyValuePair<object, object>).Equals(dumpPinLv))
                {
                    dumpPinLv = GyPinLvMap.ToList().FirstOrDefault(item => "QD".Equals(item.Key.ToString()));
                }
                if (default(KeyValuePair<object, object>).Equals(dumpPinLv))
                {
                    dumpPinLv = GyPinLvMap.ToList().FirstOrDefault(item => "BID".Equals(item.Key.ToString()));
                }
                haveTodayVal = HisModule.HaveHisParam(ModuleId, HisSysParam.SYS_PA_100229,
                    null, "是", false);
                bool psFree = HisModule.HaveHisParam(ModuleId, HisSysParam.SYS_PA_100281,
                    null, null, false);
                // With SYS_PA_100281, every row of the group is copied: the first as a new order
                // and the rest as its subs. Otherwise only the skin-test row itself is copied.
                var groupDatas = ZhuYuanUtils.FindZyYzGroupDatas(YiZhuEditDatas.ToList(), pisahRow);
                groupDatas.Insert(0, pisahRow);
                for (int i = 0; i < groupDatas.Count; i++)
                {
                    PatientYiZhuRec subRow = groupDatas[i];
                    try
                    {
                        Loading?.Show();
                        if (psFree)
                        {
                            if (i == 0)
                            {
                                AddYiZhuRow(true, true, null);
                            }
                            else
                            {
                                NewYiZhuSub(null);
                            }
                        }
                        else
                        {
                            if (subRow != pisahRow)
                            {
                                continue;
                            }
                            AddYiZhuRow(true, true, null);
                        }

                        // 添加总药行数据
                        AddPsGroupYzRow(subRow, subRow == pisahRow, dumpTuJinItem,
                            dumpPinLv, haveTodayVal);
                        // HaveTempYiZhu stops a second pass from opening the same temporary order
                        // again.
                        subRow.IsPiShiEdit = false;
                        subRow.HaveTempYiZhu = true;

                    }
                    catch (Exception pse)
                    {
                        Messager?.Warning(pse.Message);
                    }
                    finally
                    {
                        Loading?.Hide();
                    }
                }
                // Selection goes back to the original row after the added rows took it over.
                YiZhuEditRow = pisahRow;
            }
        }

        void AddPsGroupYzRow(PatientYiZhuRec yzRow, bool isPsRow, KeyValuePair<object, object> tuJin,
            KeyValuePair<object, object> pinLv, bool psFree)
        {
            int singleNum = 1;
            // 第2行药
            PatientYiZhuRec pdYzRow = YiZhuEditRow;
            pdYzRow.ItemType = yzRow.ItemType;
            pdYzRow.YzTypeCode = yzRow.YzTypeCode;
            pdYzRow.ItemCode = yzRow.ItemCode;
            pdYzRow.ItemNames = yzRow.YzThing;
            pdYzRow.YzThing = yzRow.YzThing;
            if (psFree)
            {
                // The flag only picks PriceTang 20 or 0, and every copied fare row gets the same
                // value.
                pdYzRow.PriceTang = 20;
            }
            else
            {
                pdYzRow.PriceTang = 0;
            }
            if (!default(KeyValuePair<object, object>).Equals(tuJin))
            {
                pdYzRow.DrugWayCode = tuJin.Key.ToString();
            }
            if (!default(KeyValuePair<object, object>).Equals(pinLv))
            {
                pdYzRow.FrequenceCode = pinLv.Key.ToString();
                // Runs right after the frequency code is set, so values that depend on frequency
                // are worked out from the new code.
                YzPinLvChanged(null);
            }
            pdYzRow.SingleNum = singleNum;
            pdYzRow.MeasureUnit = yzRow.MeasureUnit;
            pdYzRow.MeasureUnitExt = yzRow.MeasureUnitExt;
            pdYzRow.TotalUnit = yzRow.TotalUnit;
            pdYzRow.RecvDeptDict = yzRow.RecvDeptDict;
            pdYzRow.ReceiveDeptId = yzRow.ReceiveDeptId;
            pdYzRow.ZyFactor = yzRow.ZyFactor;
            pdYzRow.ZySplit = yzRow.ZySplit;
            pdYzRow.PackageSetting = yzRow.PackageSetting;
            pdYzRow.IsPs = isPsRow;
            pdYzRow.Virtue = 2;
            pdYzRow.YzThing = yzRow.YzThing;
            var yzFareDatas = new ObservableCollection<ZyYzCostRecExt>();
            foreach (var costRow in yzRow.YzFareDatas)
            {
                // The JSON round trip gives the new order its own fare rows instead of sharing the
                // source's objects.
                var copyRow = JsonConvert.DeserializeObject<ZyYzCostRecExt>(JsonConvert.SerializeObject(costRow));
                // These are set again after the round trip so they hold the source values even if
                // serialization leaves them out.
                copyRow.RecvDeptMap = costRow.RecvDeptMap;
                copyRow.IsFareDbData = costRow.IsFareDbData;
                copyRow.Quantity = decimal.One;
                copyRow.PriceTang = pdYzRow.PriceTang;
                copyRow.ItemName = costRow.ItemName;
                yzFareDatas.Add(copyRow);
            }
            pdYzRow.YzFareDatas = yzFareDatas;
            // CheckPiShiPass matches orders to skin tests through this link.
            pdYzRow.OpenYiZhuNo = yzRow.YzNo;
            pdYzRow.LongOpenTemp = true;
        }

        /// <summary>
        /// 点开计总
        /// </summary>
        /// <param name="obj"></param>
        void FirstDayTotalChecked(object obj)
        {
            PatientYiZhuRec curRow = YiZhuEditRow;
        }

        /// <summary>
        /// 加载检查部位数据
        /// </summary>
        /// <param name="obj"></param>
        void CheckBodyOpening(object obj)
        {
            PatientYiZhuRec curRow = YiZhuEditRow;
            if (curRow == null)
            {
                return;
            }
            int inspectionTypeId = 0;
            // YjType 1 and 2 map to cache groups 37 and 38; any other type gets an empty list.
            switch (curRow.YjType)
            {
                case 1:
                    inspectionTypeId = 37;
                    break;
                case 2:
                    inspectionTypeId = 38;
                    break;
            }
            if (inspectionTypeId > 0)
            {
                CheckBodyDatas = HisLocalCacheUtil.LoadGroupData(inspectionTypeId.ToString());
            }
            else
            {
                CheckBodyDatas = new List<object>();
            }

        }

        /// <summary>
        /// 自动开加急
        /// </summary>
        void JiaJiChecked(object obj)
        {
            PatientYiZhuRec row = YiZhuEditRow;
        }

#if false // repeat: SubmitYiZhu of another version (HisService.SaveZyYzRec/SubmitZyPresc, RpcResultUtil, WdMessageBoxWin, UserInfo); the copy built is .25's SaveYiZhu, which CommandSubmit runs
        internal async void SubmitYiZhu(object obj)
        {
            // 提交之前校验
            try
            {
                // A failed skin-test check shows its message and stops before anything is saved.
                CheckPiShiPass();
            }
            catch (Exception pise)
            {
                WdWinUtils.OpenMsgWin(pise.Message, WdMessageBoxWin.BtnModel.Nothing, 400, 250);
                return;
            }

            ObservableCollection<PatientYiZhuRec> myYzDatas = YiZhuEditDatas;

            object rs = await HisService.SaveZyYzRec(UserInfo, PatientInfo, myYzDatas.ToList(),
                FareInfoDatas?.ToList(), null);
            var succRow = RpcResultUtil.Query<PatientYiZhuRec>(rs);
            if (succRow == null)
            {
                return;
            }

            // Decocted rows are sent only after the main save has returned a result.
            if (myYzDatas.FirstOrDefault(item => item.DecoctingMode == 1) != null)
            {
                // 代煎提交门诊药房
                await HisService.SubmitZyPresc(UserInfo, PatientInfo, myYzDatas.Where(item => item.DecoctingMode == 1).ToList());
            }

            ShowWarn(" 医嘱提交成功", RpcResultUtil.ToMessage(rs));
            // 医保医嘱提交
            postToYGT(myYzDatas);

            // 医技单申请弹框
            ShowExamForm(rs);
        }

#endif
#if false // another version's insurance post (HisService.GetChargeType, EnumCharge, SYS_ZY_972, ThirdPartyClient.YiBaoPost, UserInfo, IsDocTemp/YzSourceModule/EditTime); the save posts through .26's PostMedicalCommunityService
        private async void postToYGT(ObservableCollection<PatientYiZhuRec> yzEditDatas)
        {
            EnumCharge enumChargetype = HisService.GetChargeType(PatientInfo);
            // Insurance posting needs SYS_ZY_972 and charge type 01.
            if (HisModule.HaveHisParam(HisModule.Zhuyuan, HisSysParam.SYS_ZY_972, "UNREADABLE_2017", "否", false) &&
                enumChargetype == EnumCharge.ChargeType_01)
            {
                var opentYzs = yzEditDatas.ToList().FindAll(item => "1".Equals(item.IsDocTemp));
                foreach (var open in opentYzs ?? new List<PatientYiZhuRec>())
                {
                    // Rows from source module 1 are sent only when their source type is BANG_FU.
                    if (open.YzSourceModule == 1 && open.YzSourceType != YiZhuEditView.BANG_FU)
                    {
                        continue;
                    }
                    if (default(DateTime).Equals(open.EditTime))
                    {
                        continue;
                    }
                    // A row is skipped when its EditTime is later than now plus SYS_PA_100014
                    // seconds (default 600). With the default, an edit time 11 minutes ahead is
                    // skipped and one 9 minutes ahead is sent.
                    if (DateTime.Now.AddSeconds(HisModule.HisParamNumber(ModuleId, HisSysParam.SYS_PA_100014,
                        null, 600)) < open.EditTime)
                    {
                        continue;
                    }
                    // 门诊&&就诊类型为3列入医保且四类医嘱带特准标记提交
                    await ThirdPartyClient.YiBaoPost(UserInfo, PatientInfo, open);
                }
                // IsDocTemp is cleared on every row, sent or not, so later submits do not pick
                // these rows up.
                yzEditDatas.ToList().ForEach(item => item.IsDocTemp = null);
            }
        }
#endif

        private void AfterYjApplySucc(bool yjApplySucc)
        {
            if (yjApplySucc)
            {
                // The window is marked as saved and closed only after the user confirms. A failed
                // exam application closes it without marking.
                if (SaveSuccCloseWin())
                {
                    HaveSavedData = true;
                    CloseFragment();
                }
            }
            else
            {
                CloseFragment();
            }
        }

        bool SaveSuccCloseWin()
        {
            bool confirm = WdWinUtils.WinConfirm("UNREADABLE_37200", "UNREADABLE_6874");
            if (!confirm)
            {
                // If the user declines, the edit lists are dropped and reloaded so the form stays
                // open with fresh data.
                YiZhuEditDatas = null;
                FareInfoDatas = null;
                YiZhuEditInit(true);
            }
            return confirm;
        }

        /// <summary>
        /// 检查皮试通过
        /// </summary>
        void CheckPiShiPass()
        {
            // Charge statuses 2 and 8 count as a skin test that has already been charged.
            List<PatientYiZhuRec> psSubChargeSucc = YiZhuDatas.FindAll(item => item.IsPs
                               && (2 == item.ChargeStatus || 8 == item.ChargeStatus));
            if (psSubChargeSucc.Count > 0)
            {
                List<PatientYiZhuRec> noPsYiZhu = YiZhuEditDatas?.ToList().FindAll(item => !item.IsPs) ?? new List<PatientYiZhuRec>();
                foreach (var coppItem in noPsYiZhu)
                {
                    // A row is linked to a skin test through OpenYiZhuNo or a shared group head (FyzNo, or
                    // the row's own YzNo when it heads no group).
                    // The first linked row ends the check, and the message gives its zero-based
                    // position in the edit list.
                    var findFirstPs = psSubChargeSucc.FirstOrDefault(psItem => psItem.YzNo == coppItem.OpenYiZhuNo || (psItem.FyzNo == 0 ? psItem.YzNo : psItem.FyzNo) == (coppItem.FyzNo == 0 ? coppItem.YzNo : coppItem.FyzNo));
                    if (findFirstPs != null)
                    {
                        int itemIndex = YiZhuEditDatas.IndexOf(coppItem);
                        throw new Exception(string.Format("UNREADABLE_37228 {0} {1}", itemIndex, coppItem.YzThing));
                    }
                }
            }
        }
    }
}
