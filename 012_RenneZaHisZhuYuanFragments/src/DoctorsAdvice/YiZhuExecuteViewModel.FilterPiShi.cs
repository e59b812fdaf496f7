/*
 * Handles skin-test (皮试) checks, select-all and per-row checkbox changes, patient switching, and
 * filtering of the order list that the view shows. FilterPiShi builds YiZhuInfoModelDatas from
 * YiZhuInfoDatas by skin-test need and by the three type flags, then selects its first row. Both
 * selection handlers change IsSelected flags and then rerun YaoPinHuiZong and CalcSelectedMoney,
 * so those two always see the new flags. CheckPiShiResult is static and decides from its arguments
 * alone whether an order may be executed.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Dynamic;
using System.Linq;
using System.Runtime.CompilerServices;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.His.Common.Util;
using RenneZa.His.Models.Db;
using RenneZa.His.Models.View;

namespace RenneZa.His.ZhuYuan.Fragments.DoctorsAdvice
{
    using RenneZa.Common;
    using YiJi.Fragments;

    public partial class YiZhuExecuteViewModel : ListViewModel<ExpandoObject>
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool CheckPiShiResult(PatientYiZhuRec yzRow, List<PatientYiZhuRec> piShiYzDatas, string patientName, string bedNo)
        {
            // Skin-test orders themselves are never blocked.
            if (yzRow.IsPs)
            {
                return true;
            }

            // An order with no matching skin-test rows by YzNo needs no check and passes.
            var pishiRow = piShiYzDatas?.FindAll(each => each.YzNo == yzRow.YzNo);
            if (piShiYzDatas == null || pishiRow == null || pishiRow.Count == 0)
            {
                return true;
            }

            string psResult = "";
            string pishiYzNo = "";
            // The loop stops at the first empty or "0" value, so psResult ends as that blocking
            // value or, when none block, the last row's value. For example, values "1","0","1"
            // stop on "0".
            foreach (var onePishiRow in pishiRow)
            {
                psResult = onePishiRow.PsValue?.ToString();
                pishiYzNo = onePishiRow.YzNo.ToString();
                if (string.IsNullOrEmpty(psResult))
                {
                    break;
                }
                if ("0".Equals(psResult))
                {
                    break;
                }
            }

            var flag = true;
            // The alert text treats "0" as a positive reaction. An empty value means the test has
            // not been done. Any other value lets the order run.
            if ("0".Equals(psResult))
            {
                WdWinUtils.Alert("患者:" + patientName + " 床号:" + bedNo + " 医嘱 " + yzRow.YzThing + "需先皮试，请先对医嘱:" + pishiYzNo + "执行的皮试阳性反应，不能执行医嘱！", "提示");
                flag = false;
            }
            else if (string.IsNullOrEmpty(psResult))
            {
                WdWinUtils.Alert("患者:" + patientName + " 床号:" + bedNo + " 医嘱 " + yzRow.YzThing + "需先皮试，请先对医嘱:" + pishiYzNo + "执行皮试，不能执行医嘱！", "提示");
                flag = false;
            }
            return flag;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnSelectedRows(object obj)
        {
            // Passing "0" checks every row. Any other value, or null, unchecks them all.
            var isOnlySelected = "0".Equals(obj?.ToString());
            if ((YiZhuInfoDatas?.Count ?? 0) < 1)
            {
                return;
            }

            foreach (dynamic item in YiZhuInfoDatas)
            {
                item.IsSelected = isOnlySelected;
            }

            YaoPinHuiZong();
            CalcSelectedMoney();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnRowCheckedChange(object obj)
        {
            var isOnlySelected = "0".Equals(obj?.ToString());
            // The current row and the flag are passed on so that ZhuYuanUtils applies the change
            // to that row's group across the list.
            ZhuYuanUtils.DataGridRowCheckBoxGroupChange(YiZhuInfoDatas.ToList(), YiZhuInfoRow, isOnlySelected);
            YaoPinHuiZong();
            CalcSelectedMoney();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetPatientInfo(ZhuYuanRegisterInfo patientInfo)
        {
            // A null patient only clears the order data. PatientInfo and PatientKey keep the
            // previous patient.
            if (patientInfo == null)
            {
                YiZhuInfoDatas = null;
            }
            else
            {
                PatientInfo = patientInfo;
                PatientKey = patientInfo.RegisterId;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void FilterPiShi()
        {
            if (YiZhuInfoDatas == null)
            {
                return;
            }

            var zyYzDatas = new ObservableCollection<PatientYiZhuRec>();
            // In skin-test mode, only skin-test rows and the group rows ZhuYuanUtils returns for
            // each of them are kept. With no skin-test rows the result is null, and the view list
            // becomes empty (null).
            if (IsNeedPiShi)
            {
                var piShiRows = YiZhuInfoDatas.ToList().FindAll(each => each.IsPs);
                if (piShiRows == null || piShiRows.Count == 0)
                {
                    zyYzDatas = null;
                }
                else
                {
                    foreach (var oneRow in piShiRows)
                    {
                        var relatedRows = ZhuYuanUtils.FindZyYzGroupDatas(YiZhuInfoDatas.ToList(), oneRow);
                        foreach (var oneZyYzRec in relatedRows)
                        {
                            zyYzDatas.Add(oneZyYzRec);
                        }
                    }
                }
            }
            else
            {
                // This shares the same collection instance rather than a copy, unless the type
                // filter below replaces it.
                zyYzDatas = YiZhuInfoDatas;
            }

            // The type filter is skipped only when all three flags are on.
            if (zyYzDatas != null && !(IsCaiLiao && IsYaoPin && IsZhenLiao))
            {
                var yzRows = new ObservableCollection<PatientYiZhuRec>();
                foreach (var oneYzRow in zyYzDatas)
                {
                    var yzType = YiZhuItemTypeExt[oneYzRow.YzTypeCode].ToString();
                    if (!IsYaoPin)
                    {
                        if (yzType.Contains(YzTypeUtils.YzType.YaoPinLeiXing))
                        { 
                            continue;
                        }
                    }
                    if (!IsCaiLiao)
                    {
                        if (YzTypeUtils.YzType.XiYi.Equals(yzType))
                        {
                            continue;
                        }
                    }
                    if (!IsZhenLiao)
                    {
                        // With IsZhenLiao off, only XiYi rows and rows whose type contains
                        // YaoPinLeiXing survive. For example, with only IsYaoPin off, drug-type
                        // rows go and all others stay.
                        if (!(YzTypeUtils.YzType.XiYi.Equals(yzType) || yzType.Contains(YzTypeUtils.YzType.YaoPinLeiXing)))
                        {
                            continue;
                        }
                    }
                    yzRows.Add(oneYzRow);
                }
                zyYzDatas = yzRows;
            }

            YiZhuInfoModelDatas = zyYzDatas;
            // When the result is empty or null, YiZhuInfoRow keeps its previous value.
            if (YiZhuInfoModelDatas?.Count > 0)
            {
                YiZhuInfoRow = YiZhuInfoModelDatas[0];
            }
        }
    }
}
