/*
 * Keeps a history of up to ten snapshots of the outpatient fee form, and can restore, reset and
 * fill that form. SaveFeeToFile copies the form fields and the medicine grid rows into a
 * BelvoVanModel and puts it at the front of BelvoVanHistoryDatas. SetDataFromHistory copies the
 * selected snapshot, BelvoVanHistoryRow, back into the same fields. A snapshot saved as a cache
 * entry is dropped from the history once it has been restored. OnCommandExtract fills the patient
 * fields, either from the insurance service or from the last registration. OnCommandAgain empties
 * all of these fields.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Dynamic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using RenneZa.Api.V2;
using RenneZa.Common;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.His.Common;
using RenneZa.His.Common.Fragments;
using RenneZa.His.Common.Util;
using RenneZa.His.Models.Db;
using RenneZa.His.MenZhen.ViewModel;
using RenneZa.His.YiBao.Exceptions;
using RenneZa.His.YiBao.Model;
using RenneZa.His.YiBao.Service;
using RenneZa.His.YiBao.Util;

namespace RenneZa.His.MenZhen.Fragments
{
    public partial class BelvoVanShouFeiViewModelNew : ListViewModel<ExpandoObject>
    {
        #region 私有方法

        /// <summary>
        /// Builds a snapshot of the form and keeps it in BelvoVanHistoryDatas. Nothing is written to
        /// disk here.
        /// </summary>
        private void SaveFeeToFile(bool isCach = false)
        {
            try
            {
                // If BingRenTypeItem or its Value is null, or the text is not an integer, this
                // throws. The empty catch below swallows it, so no snapshot is saved and nothing
                // is reported.
                int patientType = int.Parse(BingRenTypeItem.Value?.ToString());
                BelvoVanModel model = new BelvoVanModel();
                model.PatientType = patientType.ToString() ?? "";
                // Type 0 gets one label and every other value gets the other. SetDataFromHistory
                // later matches this text against the BingRenType keys to select the patient type
                // again.
                if (patientType == 0)
                {
                    model.PatientTypeText = "自费";
                }
                else
                {
                    model.PatientTypeText = "医保";
                }
                model.YiLiaoCode = YiLiaoCode;
                model.ShenFenZhengCode = ShenFenZhengCode;
                model.BingRenName = BingRenName;
                // This is the selected item's Value, and it is null when no sex is selected.
                model.BingRenSex = XingBieItem?.Value;
                model.BingRenAge = BingRenAge;
                model.KaiDanDoctorText = KaiDanDoctorText;
                model.KaiDanDoctorValue = KaiDanDoctorValue;
                model.KaiDanDoctorYbCode = KaiDanDoctorYbCode;
                model.KaiDanKeShiCode = KaiDanKeShiCode;
                model.KaiDanKeShiName = KaiDanKeShiName;
                model.JieDanDoctorText = JieDanDoctorText;
                model.JieDanDoctorValue = JieDanDoctorValue;
                model.JieDanKeShiValue = JieDanKeShiValue;
                model.JieDanKeShiText = JieDanKeShiText;
                model.TextZhenDuan = TextZhenDuan;
                model.ZhenDuanCode = ZhenDuanCode;
                model.YaoFangName = YaoFangName;
                model.YaoFangValue = YaoFangValue;
                model.MenZhenValue = MenZhenValue;
                model.MenZhenName = MenZhenName;
                model.ChuFangJinE = ChuFangJinE;
                model.CacheFlag = isCach;

                // The collection is new, so a later YaoPinDgDatas.Clear() leaves the snapshot's
                // rows in place. The ExpandoObject rows themselves are shared references, not
                // copies.
                ObservableCollection<ExpandoObject> cloneDatas = new ObservableCollection<ExpandoObject>();
                foreach (var rowItem in YaoPinDgDatas)
                {
                    cloneDatas.Add(rowItem);
                }
                model.ChuFangDatas = cloneDatas;

                // Newest snapshots go first. For example, with 10 entries an insert makes 11, and
                // RemoveAt(10) drops the oldest to get back to 10. Only one entry is removed per
                // call.
                BelvoVanHistoryDatas.Insert(0, model);
                if (BelvoVanHistoryDatas.Count > 10)
                {
                    BelvoVanHistoryDatas.RemoveAt(10);
                }
            }
            catch (Exception)
            {
            }
        }

        #endregion

        /// <summary>
        /// The property wraps the dqh field. OnCommandAgain invokes it after resetting the fields
        /// and before clearing the medicine grid.
        /// </summary>
        public Action ClearDataAction
        {
            get { return dqh; }
            set { dqh = value; }
        }

        #region 命令

        internal void OnCommandSaveToCache(object obj)
        {
            // The true flag sets CacheFlag, which makes SetDataFromHistory remove this snapshot
            // from the history once it is restored.
            SaveFeeToFile(true);
        }

        internal void OnCommandAgain(object parameter)
        {
            YiLiaoCode = "";
            ShenFenZhengCode = "";
            BingRenName = "";
            BingRenAge = "";
            // Clearing the selection leaves the sex unset, so a later SaveFeeToFile stores null
            // for it.
            XingBieItem = null;

            KaiDanYiShengRowItem = null;
            KaiDanDoctorValue = "";
            KaiDanDoctorText = "";
            KaiDanDoctorYbCode = "";
            KaiDanKeShiName = null;
            KaiDanKeShiCode = null;

            JieDanYiShengRowItem = null;
            JieDanDoctorValue = "";
            JieDanDoctorText = "";
            JieDanKeShiText = null;
            JieDanKeShiValue = null;

            TextZhenDuan = "";
            ZhenDuanRowItem = null;
            Remark = "";
            ChuFangJinE = 0;
            // Index 0 selects the first patient type in the list.
            BingRenTypeIndex = 0;
            ClearDataAction?.Invoke();
            YaoPinDgDatas.Clear();
            // Dropping the insurance patient and the last registration means the next patient does
            // not reuse the previous one's data.
            ybPatientInfo = null;
            YbShowInfo = "";
            LastMzRegisterInfo = null;
        }

        internal void OnCommandExtract(object obj)
        {
            try
            {
                // A parse failure here falls through to the general catch and is shown as a
                // warning.
                int PatientType = int.Parse(BingRenTypeItem.Value);
                // Patients who are not insurance patients never reach the service. Their data
                // comes from the last registration, and only when IsEditYLZH is set and at least
                // one of the two codes is filled in.
                if (!YBCommUtil.IsYbPatient(PatientType))
                {
                    if (IsEditYLZH)
                    {
                        if (!String.IsNullOrWhiteSpace(YiLiaoCode) || !String.IsNullOrWhiteSpace(ShenFenZhengCode))
                        {
                            this.GetLastRegisterInfo();
                        }
                        else
                        {
                            Messager?.Warning("请输入医疗凭证或身份证，才能提取信息！");
                        }
                    }
                    // The method returns in every case that is not an insurance patient, including
                    // when IsEditYLZH is false, without any message.
                    return;
                }

                YBContext context = new YBContext();
                // The input source stored in the context depends on IsNonlocalYb.
                context[YBContext.KeySource] = IsNonlocalYb ? YBBaseCommon.INPUT_SOURCE_A : YBBaseCommon.INPUT_SOURCE_Q;
                ybService = YBService.New(PatientType, context, true);
                // The request asks for the patient by ID number and allows a cached result.
                ybPatientInfo = ybService.Input(InputProperty.sfzh, YBBaseCommon.INPUT_SOURCE_A)
                    .Input(InputProperty.queryWithCache, true)
                    .GetPatient();
                // A null result becomes a plain Exception, which the last catch reports as a
                // warning.
                if (ybPatientInfo == null)
                {
                    throw new Exception("提取患者信息失败");
                }

                YiLiaoCode = ybPatientInfo.CardCode;
                BingRenName = ybPatientInfo.Name;
                ShenFenZhengCode = ybPatientInfo.IDNo;
                BingRenAge = ybPatientInfo.Age;
                ChronicDiseaseCode = ybPatientInfo.ChronicDiseaseCode;
                ChronicDiseaseName = ybPatientInfo.ChronicDiseaseName;

                List<Object> ybProperties = new List<Object>();
                YbTyGrxx01 p1 = new YbTyGrxx01();
                p1.PsnType = ybPatientInfo.PoorObject;
                p1.Balance = NumberUtil.ToDecimal(ybPatientInfo.Balance);
                ybProperties.Add(p1);

                // The person type and balance are turned into a summary string. The chronic
                // disease name is added only when its code is non-null and its name is not blank.
                YbShowInfo = YBService.ShowPropertiesString(PatientType, ybProperties, "人员类别");
                if (ChronicDiseaseCode != null && !String.IsNullOrWhiteSpace(ChronicDiseaseName))
                {
                    YbShowInfo = YbShowInfo + "，慢病种类：" + ChronicDiseaseName + "，";
                }
            }
            catch (YBException exp)
            {
                // A cancelled insurance operation produces no message.
                if (!exp.IsCancel)
                {
                    string msg = exp.Message ?? "";
                    // The inner exception's message is added on a new line under the main message.
                    if (exp.Context.Exception != null)
                    {
                        msg = msg + "\r\n" + exp.Context.Exception.Message;
                    }
                    WdWinUtils.Alert(msg, "医保提示");
                }
            }
            catch (Exception exp)
            {
                Messager.Warning("处理失败\r\n" + exp.Message);
            }
        }

        private void ReadIdCardInfo(object obj)
        {
            // The card reader type comes from the ICCardType setting, and a new reader is created
            // on each call.
            var iccardUtil = ICCardUtil.New(HisConfiguration.GetConfig("ICCardType", ""));
            // The handler is attached before reading so that the card's data reaches it.
            iccardUtil.ReadICCardComplete += OnIdCardRead;
            try
            {
                // The port comes from IdCardPort and defaults to 0 when the setting is missing.
                // Failures are reported through Messager.Error.
                int cardType = HisConfiguration.GetIntConfig("IdCardPort", 0);
                iccardUtil.ReadICCard(cardType);
            }
            catch (Exception exp)
            {
                Messager.Error(exp.Message);
            }
        }

        #endregion

        /// <summary>
        /// 设置历史数据
        /// </summary>
        internal void SetDataFromHistory()
        {
            // The restore works on the currently selected history row and does nothing when no row
            // is selected.
            BelvoVanModel model = this.BelvoVanHistoryRow;
            if (model == null)
            {
                return;
            }
            try
            {
                // isHistoryData is true only while the patient type is being set, so code that
                // reads it can tell this change comes from a restore.
                isHistoryData = true;
                // When IsOutline is set, the first patient type is forced and the saved type is
                // ignored.
                if (IsOutline)
                {
                    BingRenTypeIndex = 0;
                }
                else
                {
                    // The match uses the label text saved by SaveFeeToFile. If nothing matches,
                    // the selection becomes null.
                    BingRenTypeItem = BingRenType.FirstOrDefault(p => ((dynamic)p.Value)?.Key == model.PatientTypeText);
                }
                isHistoryData = false;

                YiLiaoCode = model.YiLiaoCode;
                ShenFenZhengCode = model.ShenFenZhengCode;
                BingRenName = model.BingRenName;
                XingBieItem = XingBie.FirstOrDefault(p => p.Key == model.BingRenSex);
                BingRenAge = model.BingRenAge;
                KaiDanDoctorText = model.KaiDanDoctorText;
                KaiDanDoctorValue = model.KaiDanDoctorValue;
                KaiDanDoctorYbCode = model.KaiDanDoctorYbCode;
                KaiDanKeShiCode = model.KaiDanKeShiCode;
                KaiDanKeShiName = model.KaiDanKeShiName;

                JieDanDoctorText = model.JieDanDoctorText;
                JieDanDoctorValue = model.JieDanDoctorValue;
                JieDanKeShiValue = model.JieDanKeShiValue;
                JieDanKeShiText = model.JieDanKeShiText;

                TextZhenDuan = model.TextZhenDuan;
                ZhenDuanCode = model.ZhenDuanCode;
                YaoFangValue = model.YaoFangValue;
                YaoFangName = model.YaoFangName;
                MenZhenValue = model.MenZhenValue;
                MenZhenName = model.MenZhenName;
                ChuFangJinE = model.ChuFangJinE;

                // The grid is emptied first so that the restored rows replace the current ones
                // instead of being appended to them.
                YaoPinDgDatas.Clear();
                if (model.ChuFangDatas != null)
                {
                    foreach (ExpandoObject rowItem in model.ChuFangDatas)
                    {
                        YaoPinDgDatas.Add(rowItem);
                    }
                }
                // A cache entry can be restored only once, because it is removed here. Ordinary
                // history entries stay in the list.
                if (model.CacheFlag)
                {
                    BelvoVanHistoryDatas.Remove(model);
                }
            }
            catch (Exception exp)
            {
                // Errors during the restore are written only to the console, and the form may be
                // left partly filled.
                Console.WriteLine(exp.Message);
            }
        }
    }
}
