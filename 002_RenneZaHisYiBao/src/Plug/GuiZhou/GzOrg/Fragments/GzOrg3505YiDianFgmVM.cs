/*
 * Shows a hospital-side 3505 upload record beside the current insurance-side record in a modal,
 * works out how many units and trace codes are still missing, and gates a re-upload. The host
 * calls ResetRec to clear state, then SetRec to load both records, which sets the match flags and
 * the JSON dumps shown on screen. The Build command derives RelAmount and relNum from the hospital
 * sell/return count and the tranCount the user enters, writes a reason, and through BuildNeedNum
 * fills the counters and the set of codes to scan. The Reupload command checks those counters,
 * asks for confirmation, and then raises ReuploadEvent so the host performs the upload.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using RenneZa.Common;
using RenneZa.Common.Command;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;

namespace RenneZa.His.YiBao.Plug.GuiZhou.GzOrg.Fragments
{
    /// <summary>
    /// Every bindable property here is stored through the base class's parameterless
    /// GetValue/SetValue and GetString/GetBool/GetLong accessors.
    /// </summary>
    public class GzOrg3505YiDianFgmVM : ModalViewModel
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public GzOrg3505YiDianFgmVM()
        {
            Title = "上传结果";
            // Each command is an ActionCommand bound to one of the private handlers below.
            QueryYbCodeCommand = new ActionCommand(OnQueryYbCodeCommand);
            BuildCommand = new ActionCommand(OnBuildCommand);
            ReuploadCommand = new ActionCommand(OnReuploadCommand);
        }

        /// <summary>
        /// 医院(目标)的上传记录
        /// </summary>
        public UploadModel3505 HisRec
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return (UploadModel3505)GetValue(); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value); }
        }

        /// <summary>
        /// 医保(当前)的上传记录
        /// </summary>
        public UploadModel3505 YbRec
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return (UploadModel3505)GetValue(); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value); }
        }

        /// <summary>
        /// Set by SetRec by comparing medListCodg on both records (two nulls count as equal) and
        /// read by OnBuildCommand.
        /// </summary>
        public bool IsEqualsYb
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetBool(); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value); }
        }

        /// <summary>
        /// YbRec medListCodg和HisRec中的medListCodg是否匹配
        /// </summary>
        public string IsMatchYbCode
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetString(); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value); }
        }

        /// <summary>
        /// 待上传记录：交易周期为true
        /// </summary>
        public bool? IsTran
        {
            // Null when the insurance record's trdnFlag is empty, and OnBuildCommand refuses to
            // run in that case.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return (bool?)GetValue(); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value); }
        }

        /// <summary>
        /// 待上传记录：交易非周期为true
        /// </summary>
        public bool? IsNotTran
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return (bool?)GetValue(); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value); }
        }

        /// <summary>
        /// 待上传记录：交易周期数
        /// </summary>
        public int? tranCount
        {
            // This class only clears it in ResetRec and never fills it from the records;
            // OnBuildCommand requires it to be at least 1 because it is the divisor.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return (int?)GetValue(); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value); }
        }

        /// <summary>
        /// 待上传记录：计算出药品交易码需要的件数
        /// </summary>
        public long? RelAmount
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return (long?)GetValue(); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value); }
        }

        /// <summary>
        /// 待上传记录：交易非周期时，零售数
        /// </summary>
        public long? relNum
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return (long?)GetValue(); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value); }
        }

        /// <summary>
        /// 推算原因
        /// </summary>
        public string reason
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetString(); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value); }
        }

        /// <summary>
        /// Copied from relNum in BuildNeedNum.
        /// </summary>
        public long needRelNum
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetLong(); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value); }
        }

        /// <summary>
        /// Copied from YbRec.drugTracCodgSetCount in BuildNeedNum, 0 when that count is null.
        /// </summary>
        public long uploadRelNum
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetLong(); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value); }
        }

        /// <summary>
        /// needRelNum minus uploadRelNum; OnReuploadCommand refuses when this is 0 or less.
        /// </summary>
        public long leftRelNum
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetLong(); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value); }
        }

        /// <summary>
        /// Written by BuildNeedNum and also by the needTranCodes setter, so it holds whichever of
        /// the two ran last.
        /// </summary>
        public long scanRelNum
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetLong(); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value); }
        }

        /// <summary>
        /// leftRelNum minus scanRelNum as computed in BuildNeedNum; 0 switches the confirmation
        /// text in OnReuploadCommand.
        /// </summary>
        public long needScanRel
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetLong(); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value); }
        }

        public bool isReuploadTran
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetBool(); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value); }
        }

        public string scanTranCodes
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetString(); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value); }
        }

        /// <summary>
        /// Holds the codes the user typed or scanned, separated by ';', and keeps needTranCodeSet
        /// and scanRelNum in step with that text.
        /// </summary>
        public string needTranCodes
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetString(); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                if (!string.IsNullOrEmpty(value))
                {
                    // Pieces shorter than 20 characters are dropped, and repeated pieces collapse
                    // in the set, so "A;B;B" with three 20-character codes gives a count of 2.
                    var spts = value.Split(';');
                    needTranCodeSet = new HashSet<string>(spts.Where(t => t.Length >= 20));
                    // When the text ends in a complete code, a line break is appended to the
                    // stored text so the next scan starts on a new line.
                    if (spts.Length > 0 && spts.Last().Length >= 20)
                    {
                        value += "\r\n";
                    }
                }
                else
                {
                    needTranCodeSet = new HashSet<string>();
                }
                // Empty input gives an empty set and a count of 0.
                scanRelNum = needTranCodeSet.Count;
                SetValue(value);
            }
        }

        public bool IsUploadEnable
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetBool(); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value); }
        }

        /// <summary>
        /// Filled only by BuildNeedNum, and ResetRec does not clear it.
        /// </summary>
        public HashSet<string> scanTranCodeSet { get; set; }
        /// <summary>
        /// Maintained only by the needTranCodes setter.
        /// </summary>
        public HashSet<string> needTranCodeSet { get; set; }

        /// <summary>
        /// view model 向view发送的命令集合
        /// </summary>
        public ICommand QueryYbCodeCommand
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return (ICommand)GetValue(); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value); }
        }
        public ICommand BuildCommand
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return (ICommand)GetValue(); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value); }
        }
        public ICommand ReuploadCommand
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return (ICommand)GetValue(); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value); }
        }

        /// <summary>
        /// Raised as the last step of OnReuploadCommand once every check passes; nothing happens
        /// when it is unset.
        /// </summary>
        public Action ReuploadEvent { get; internal set; }
        /// <summary>
        /// This class only clears it in ResetRec.
        /// </summary>
        public String QueryReasonJson
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetString(); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value); }
        }
        public String YbUploadRecJson
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetString(); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value); }
        }
        public String YbTranCodeRecJson
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetString(); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value); }
        }
        /// <summary>
        /// SetRec fills this from hisRec.CostInfo, not from the insurance record.
        /// </summary>
        public String YbCostListJson
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetString(); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value); }
        }

        /// <summary>
        /// Clears the display state between records; assigning "" to needTranCodes also empties
        /// needTranCodeSet. IsEqualsYb, IsTran, IsNotTran and IsUploadEnable keep their previous
        /// values.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ResetRec()
        {
            HisRec = null;
            YbRec = null;
            IsMatchYbCode = "";
            reason = "";
            RelAmount = null;
            relNum = null;
            tranCount = null;
            needRelNum = 0;
            uploadRelNum = 0;
            leftRelNum = 0;
            scanRelNum = 0;
            needScanRel = 0;
            isReuploadTran = true;
            scanTranCodes = "";
            needTranCodes = "";
            QueryReasonJson = "";
            YbUploadRecJson = "";
            YbTranCodeRecJson = "";
            YbCostListJson = "";
        }

        /// <summary>
        /// Both records must be non-null, because medListCodg is read from each.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetRec(UploadModel3505 hisRec, UploadModel3505 ybRec)
        {
            HisRec = hisRec;
            YbRec = ybRec;
            IsEqualsYb = Equals(hisRec.medListCodg, ybRec.medListCodg);
            IsMatchYbCode = IsEqualsYb ? "匹配" : "不匹配";
            // IsTran and IsNotTran are set from trdnFlag when it is non-empty. Otherwise both are
            // cleared to null.
            if (!string.IsNullOrEmpty(ybRec.trdnFlag))
            {
                // Any flag other than "1" gives false, which makes IsNotTran true.
                IsTran = "1".Equals(ybRec.trdnFlag);
                IsNotTran = IsTran != null ? !IsTran : null;
            }
            else
            {
                IsTran = null;
                IsNotTran = null;
            }
            // Clears the reason left by an earlier Build so it does not show for the new record.
            reason = null;
            // Indented JSON for display; a null source leaves the text null.
            YbCostListJson = hisRec.CostInfo != null ? JsonConvert.SerializeObject(hisRec.CostInfo, Formatting.Indented) : null;
            YbUploadRecJson = ybRec.validUploadCostList != null ? JsonConvert.SerializeObject(ybRec.validUploadCostList, Formatting.Indented) : null;
            YbTranCodeRecJson = ybRec.TracCodg3513 != null ? JsonConvert.SerializeObject(ybRec.TracCodg3513, Formatting.Indented) : null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnBuildCommand(object obj)
        {
            // A mismatch only shows a message and does not stop the build.
            if (!IsEqualsYb)
            {
                ShowErrorMsg("本次上传的是" + HisRec.medListCodg + "，不是");
            }
            if (IsTran == null)
            {
                ShowErrorMsg("获取不到交易非周期字段");
                return;
            }
            if (tranCount == null || tranCount < 1)
            {
                ShowErrorMsg("交易周期数量无效");
                return;
            }
            // Integer division. With selRetnCnt 10 and tranCount 3, a non-periodic item gives 3
            // and a periodic item keeps 10.
            RelAmount = !IsTran.GetValueOrDefault() ? HisRec.selRetnCnt / tranCount : HisRec.selRetnCnt;
            // A quotient of 0 is raised to 1, e.g. selRetnCnt 2 with tranCount 3; a null count
            // stays null.
            RelAmount = RelAmount == 0 ? 1 : RelAmount;
            // Unlike RelAmount, relNum is always divided, whatever IsTran holds.
            relNum = HisRec.selRetnCnt / tranCount;
            relNum = relNum == 0 ? 1 : relNum;

            // Null unless both counts are known; e.g. relNum 3 with 1 counted unit gives 2.
            long? drugReturnFeeDiff = null;
            if (relNum != null && HisRec.drugTracCodgSetCount != null)
            {
                drugReturnFeeDiff = relNum - HisRec.drugTracCodgSetCount;
            }
            String msg = $"药品交易码件数 {RelAmount}\r\n交易非周期药品零售数 {relNum}\r\n药品交易码数量 {HisRec.TracCodeListCount}\r\n药品件数 {HisRec.drugTracCodgSetCount}\r\n件数差额 {drugReturnFeeDiff}";
            // No return here, so a later branch can overwrite the reason and run BuildNeedNum
            // again.
            if (!IsEqualsYb)
            {
                reason = $"目标药品医保码和当前药品医保码不一样，需上传\r\n{msg}";
                BuildNeedNum();
            }
            // A count already stored on the hospital record must equal the one just computed; a
            // mismatch ends the build.
            if (HisRec.relNum != null)
            {
                if (HisRec.relNum != relNum)
                {
                    reason = $"{msg}\r\nHis统计的交易非周期药品零售数不一致({HisRec.tranCount})，请手工获取药品交易码上传";
                    BuildNeedNum();
                    return;
                }
            }
            // Applies only when both records carry valiFlag "1" and the insurance unit count is
            // known.
            if ("1".Equals(HisRec.valiFlag) && "1".Equals(YbRec.valiFlag) && YbRec.drugTracCodgSetCount != null)
            {
                if (YbRec.drugTracCodgSetCount < relNum)
                {
                    reason = $"{msg}\r\n通过部份HIS统计的药品件数大于上一张医保记录件数";
                }
                else if (YbRec.drugTracCodgSetCount >= relNum)
                {
                    reason = $"HIS统计的件数大于医保记录件数，但是在医保系统中找到{YbRec.createTime}时间已完成的支付，忽略";
                }
                BuildNeedNum();
                return;
            }
            // Reached when no rule applied; the counters keep whatever an earlier build left.
            reason = "";
        }

        /// <summary>
        /// Collects the hospital trace codes missing from the insurance record, or all of them when
        /// that record has no set, then derives the counters. Example: relNum 5, 2 units uploaded
        /// and 1 missing code give needRelNum 5, leftRelNum 3 and needScanRel 2.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void BuildNeedNum()
        {
            var scans = new HashSet<string>();
            foreach (var hisCode in HisRec.drugTracCodgSet)
            {
                if (YbRec.drugTracCodgSet == null || !YbRec.drugTracCodgSet.Contains(hisCode))
                {
                    scans.Add(hisCode);
                }
            }
            scanTranCodeSet = scans;
            // Set to true here and never set back to false by this class.
            IsUploadEnable = true;
            needRelNum = relNum.GetValueOrDefault();
            uploadRelNum = YbRec.drugTracCodgSetCount.GetValueOrDefault();
            scanRelNum = scans.Count;
            leftRelNum = needRelNum - uploadRelNum;
            needScanRel = leftRelNum - scanRelNum;
            // A null IsTran counts as false.
            isReuploadTran = IsTran.GetValueOrDefault();
            scanTranCodes = string.Join("\r\n", scans);
            // The setter resets needTranCodeSet and sets scanRelNum to 0 after needScanRel has
            // already used the count of missing codes.
            needTranCodes = "";
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnQueryYbCodeCommand(object obj)
        {
            // Opens an external web page through the shell's default handler.
            System.Diagnostics.Process.Start("http://111.205.243.45:8087/base-web-1.0/auth/madeMain/3502");
        }

        /// <summary>
        /// 按指定扫描
        /// </summary>
        /// <param name="obj"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnReuploadCommand(object obj)
        {
            // Nothing is left to upload when the insurance side already holds at least as many
            // units as required.
            if (leftRelNum <= 0)
            {
                ShowErrorMsg("上传数量已大于等于开立数量，不允许重新上传，如上传有误，请下载后重新匹配上传");
                return;
            }
            // Both prompts return on any answer other than Yes; which prompt appears depends on
            // whether needScanRel is 0.
            if (needScanRel != 0 && WdWinUtils.AskYesNo($"需要扫描的件数为{needScanRel}，是否执行") != System.Windows.MessageBoxResult.Yes)
            {
                return;
            }
            if (needScanRel == 0 && WdWinUtils.AskYesNo($"明细和扫码重合{needTranCodeSet.Count + scanTranCodeSet.Count}件，是否上传") != System.Windows.MessageBoxResult.Yes)
            {
                return;
            }
            // 缺少的件数，必须HIS或智能扫描的件数要能补足
            if (needScanRel != 0 && needTranCodeSet.Count < needScanRel)
            {
                ShowErrorMsg($"HIS采集的数量小于缺少的件数，请按正确操作补足剩余件数{needScanRel - needTranCodeSet.Count}");
                return;
            }
            // Hands off to the host; this class does no uploading itself.
            ReuploadEvent?.Invoke();
        }
    }
}
