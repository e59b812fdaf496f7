using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.DocView;
using RenneZa.His.Common;
using RenneZa.His.Models.Db;

namespace RenneZa.His.MenZhen.Fragments {
    /// <summary>
    /// 门诊处方工作流-零店贷
    /// </summary>
    public partial class PrescriptionWorkflowLnDlVM : ListViewModel<object> {

        /// <summary>
        /// Resets the drug picker, usage way, frequency, dose, count, units and spec. MedcBegntime,
        /// MedcEndtime and the item type are not reset, so they carry over to the next drug
        /// entered.
        /// </summary>
        private void ClearDrugView() {
            YzThing = "";
            YiZhuNameSeachRow = null;

            RxUsedWayCodg = "";
            RxUsedWayName = "";
            RxUsedWayRowItem = null;
            RxFrquCodg = "";
            RxFrquName = "";
            RxFrquRowItem = null;

            SinDoscnt = "";
            SinDosunt = "";
            DrugCnt = "";
            DrugDosunt = "";
            DrugSpec = "";
        }

        /// <summary>
        /// 从药品明细集合中删除项
        /// </summary>
        /// <param name="obj">传入的参数</param>
        internal void OnCommandDeleteDrug(object obj) {
            // Delete acts on the row selected in the grid, not on obj. Nothing is removed without
            // a selection and a Yes answer.
            if (DrugDetailRowItem == null) {
                ShowErrorMsg("请选择要删除的药品信息");
                return;
            }

            if (WdWinUtils.AskYesNo("是否确定删除药品 " + DrugDetailRowItem.DrugGenname + " ？") != MessageBoxResult.Yes) {
                return;
            }

            try {
                DrugDetailList.Remove(DrugDetailRowItem);
            } catch (Exception ex) {
                ShowErrorMsg(ex.Message);
            }
        }

        /// <summary>
        /// 查询
        /// </summary>
        /// <param name="obj">传入的参数</param>
        internal async void OnCommandQuery(object obj) {
            //重新加载挂号信息
            YbTyGrxx01 item = SelRegisterItem;
            // This is awaited first because the reload may replace RegisterList and
            // SelRegisterItem, and the lookup below must see the new list.
            await OnLoad();
            if (SelRegisterItem != null) {
                // The selection is captured before the reload and then looked up again by Id. This
                // makes it point at the instance in the reloaded RegisterList, not a stale one. If
                // that Id is no longer in the list, Find returns null and the selection is
                // cleared.
                SelRegisterItem = RegisterList.Find(v => v.Id == item?.Id);
            }
            QueryMdtrtInfoList(obj);
        }

#if false // another version's platform steps through a facade no part has (BelviVexFacade.MzApiV2, CsGlobal, ActionResult, a DiagDataList, YjUtil, WdDocFacade/DocumentForMzYb, CommomPrescription); the page's commands run its own steps (see PrescriptionWorkflowLnDlFgm.InitialCommand)
        /// <summary>
        /// 提交医疗保障前进行校验
        /// </summary>
        /// <param name="obj">传入的参数</param>
        internal async void OnCommandPreVerification(object obj) {
            if (SelRegisterItem == null) {
                ShowErrorMsg("请选择提交医疗保障信息的患者");
                return;
            }

            // On tab 0 only a diagnosis is required; on tab 1 the drug list must also be
            // non-empty. Any other TabIndex skips both checks and goes straight to the call.
            if (TabIndex == 0) {
                List<Dictionary<string, object>> diagList = GetDiseInfo(DiagDataList);
                if (diagList.Count < 1) {
                    ShowErrorMsg("请先选择诊断信息");
                    return;
                }
            }

            if (TabIndex == 1) {
                List<Dictionary<string, object>> diagList = GetDiseInfo(DiagDataList);
                if (diagList.Count < 1) {
                    ShowErrorMsg("请先选择诊断信息");
                    return;
                }
                if (DrugDetailList == null || DrugDetailList.Count < 1) {
                    ShowErrorMsg("请维护处方信息");
                    return;
                }
            }

            // The result message is shown in an information box whether the call succeeded or not.
            ActionResult ar = await BelviVexFacade.MzApiV2.PreVerification(CsGlobal.HisLoginUser,SelRegisterItem.MdtrtSetlIds);
            MessageBox.Show(ar.Message, "提示", MessageBoxButton.OK, MessageBoxImage.Information);
        }

        /// <summary>
        /// 电子签名
        /// </summary>
        /// <param name="obj">传入的参数</param>
        internal async void OnCommandElectronicSignature(object obj) {
            if (SelRegisterItem == null) {
                ShowErrorMsg("请选择提交医疗保障信息的患者");
                return;
            }

            if (TabIndex == 0) {
                List<Dictionary<string, object>> diagList = GetDiseInfo(DiagDataList);
                if (diagList.Count < 1) {
                    ShowErrorMsg("请先选择诊断信息");
                    return;
                }
            }

            if (TabIndex == 1) {
                List<Dictionary<string, object>> diagList = GetDiseInfo(DiagDataList);
                if (diagList.Count < 1) {
                    ShowErrorMsg("请先选择诊断信息");
                    return;
                }
                if (DrugDetailList == null || DrugDetailList.Count < 1) {
                    ShowErrorMsg("请维护处方信息");
                    return;
                }
            }

            ActionResult ar = await BelviVexFacade.MzApiV2.ElectronicSignature(CsGlobal.HisLoginUser, SelRegisterItem.MdtrtSetlIds, true);
            MessageBox.Show(ar.Message, "提示", MessageBoxButton.OK, MessageBoxImage.Information);
        }

        /// <summary>
        /// 上传医疗保障
        /// </summary>
        /// <param name="obj">传入的参数</param>
        internal async void OnCommandUpload(object obj) {
            if (SelRegisterItem == null) {
                ShowErrorMsg("请选择上传医疗保障信息的患者");
                return;
            }
            if (TabIndex == 0) {
                List<Dictionary<string, object>> diagList = GetDiseInfo(DiagDataList);
                if (diagList.Count < 1) {
                    ShowErrorMsg("请先选择诊断信息");
                    return;
                }
            }

            if (TabIndex == 1) {
                List<Dictionary<string, object>> diagList = GetDiseInfo(DiagDataList);
                if (diagList.Count < 1) {
                    ShowErrorMsg("请先选择诊断信息");
                    return;
                }
                if (DrugDetailList == null || DrugDetailList.Count < 1) {
                    ShowErrorMsg("请维护处方信息");
                    return;
                }
            }

            ActionResult ar = await BelviVexFacade.MzApiV2.UploadYiBao(CsGlobal.HisLoginUser, SelRegisterItem.MdtrtSetlIds);
            MessageBox.Show(ar.Message, "提示", MessageBoxButton.OK, MessageBoxImage.Information);
        }

        /// <summary>
        /// 一键上传
        /// </summary>
        /// <param name="obj">传入的参数</param>
        internal async void OnCommandOneClickUpload(object obj) {
            if (SelRegisterItem == null) {
                ShowErrorMsg("请选择上传医疗保障信息的患者");
                return;
            }

            // Unlike the single-step commands, this checks diagnoses and drugs whatever the
            // TabIndex, because both lists are sent in the one call.
            List<Dictionary<string, object>> diagList = GetDiseInfo(DiagDataList);
            if (diagList.Count < 1) {
                ShowErrorMsg("请先选择诊断信息");
                return;
            }

            if (DrugDetailList == null || DrugDetailList.Count < 1) {
                ShowErrorMsg("请维护处方信息");
                return;
            }

            ActionResult ar = await BelviVexFacade.MzApiV2.UploadRx(CsGlobal.HisLoginUser, DiagDataList,
                DrugDetailList, SelRegisterItem.MdtrtSetlIds);
            MessageBox.Show(ar.Message, "提示", MessageBoxButton.OK, MessageBoxImage.Information);
        }

        /// <summary>
        /// 撤销医保上传
        /// </summary>
        internal async void OnCommandRevokeUpload(object obj) {
            if (SelRegisterItem == null) {
                ShowErrorMsg("请选择要撤销医保上传的患者");
                return;
            }

            // Revoking needs only a selected patient; no diagnosis or drug check is made.
            ActionResult ar = await BelviVexFacade.MzApiV2.RevokeYiBaoUpload(CsGlobal.HisLoginUser, SelRegisterItem.MdtrtSetlIds);
            MessageBox.Show(ar.Message, "提示", MessageBoxButton.OK, MessageBoxImage.Information);
        }

        /// <summary>
        /// 审批登记查询
        /// </summary>
        /// <param name="obj"></param>
        internal async void OnCommandAuditSearch(object obj) {
            if (SelRegisterItem == null) {
                ShowErrorMsg("请选择上传医疗保障信息的患者");
                return;
            }

            // obj is the command parameter and must be a string or null. Any other type throws
            // InvalidCastException here.
            ActionResult ar = await BelviVexFacade.MzApiV2.AuthorizationEnrolledQuery(CsGlobal.HisLoginUser, SelRegisterItem.Id,
                 SelRegisterItem.Code, SelRegisterItem.DrgBilId, (string)obj, SelRegisterItem.AddPsnDc);
            MessageBox.Show(ar.Message, "提示", MessageBoxButton.OK, MessageBoxImage.Information);
        }

        /// <summary>
        /// 审批结果查询
        /// </summary>
        /// <param name="obj"></param>
        internal async void OnCommandRetrieveMedicineSearch(object obj) {
            if (SelRegisterItem == null) {
                ShowErrorMsg("请选择上传医疗保障信息的患者");
                return;
            }

            ActionResult ar = await BelviVexFacade.MzApiV2.TheDrawProcessQuery(CsGlobal.HisLoginUser,
               SelRegisterItem.PatientId, SelRegisterItem.Idcard, SelRegisterItem.Id, SelRegisterItem.RegBilType,
               SelRegisterItem.AddPsnDc);

            MessageBox.Show(ar.Message, "提示", MessageBoxButton.OK, MessageBoxImage.Information);
        }

        /// <summary>
        /// 打印处方
        /// </summary>
        /// <param name="obj">传入的参数</param>
        internal async void OnCommandPrint(object obj) {
            if (SelRegisterItem == null) {
                ShowErrorMsg("请选择上传医疗保障信息的患者");
                return;
            }

            //更新 HIS 医生诊断信息
            CaptlItemStatus status = await YjUtil.ExecuteDoctorSettlAsync(CsGlobal.HisLoginUser, SelRegisterItem.RegisterAlId);
            // The HIS diagnosis is updated before the document is built, so the printout reflects
            // it. If the update fails, nothing is printed and the status message is shown.
            if (!status) {
                ShowErrorMsg("HIS诊断信息更新失败:" + status.Message);
                return;
            }

            DocumentForMzYb docView = WdDocFacade.GetDocument(DocumentForMzYb.ApplyTypeLnDlRxName);
            BaseContextViewModel ctx = docView.GetContextInstance();
            // The cast throws InvalidCastException if the document for this apply type has another
            // context type. It sits outside the try below, so that exception is not caught there.
            CommomPrescription context = (CommomPrescription)ctx;
            context.SelectedPatientItem = SelRegisterItem;
            context.SelectedRegisterItem = SelRegisterItem;
            context.ImportType = DocumentForMzYb.ApplyTypeLnDlRxName;

            try {
                await WdWinUtils.ShowDocContent(docView, null);
                // Settlement info is filled only after the document has been shown. An exception
                // from either step is shown as a message and not rethrown.
                await context.AfterCallSetSettleInfo();
            } catch (Exception ex) {
                ShowErrorMsg(ex.Message);
            }
        }

#endif

#if false // another version's drug save and prescription delete (RxMateriallibrary, FieldName, OneClickUploadService, CsGlobal.YiBaoCore exist nowhere); the page adds drugs with OnCommandAddDrug and voids a prescription with NowAbandonPrescription
        /// <summary>
        /// 保存药品
        /// </summary>
        internal async void OnCommandSaveDrug(object obj) {
            if (SelRegisterItem == null) {
                ShowErrorMsg("请选择要删除医保信息的患者");
                return;
            }

            if (string.IsNullOrWhiteSpace(YzThing)) {
                ShowErrorMsg("请先选择药品");
                return;
            }

            // Only the dose, count and frequency are required. The unit fields and usage way are
            // not checked, so a row can be saved with them empty.
            if (string.IsNullOrWhiteSpace(SinDoscnt)) {
                ShowErrorMsg("请输入单次剂量");
                return;
            }

            if (string.IsNullOrWhiteSpace(DrugCnt)) {
                ShowErrorMsg("请输入数量");
                return;
            }

            if (string.IsNullOrWhiteSpace(RxFrquName)) {
                ShowErrorMsg("请选择服药频率");
                return;
            }

            var yzName = YiZhuNameSeachRow as RxMateriallibrary;
            // A catalogue row with an empty Code is rejected even when YzThing is filled.
            if (yzName.GetValue(FieldName.Code) == "") {
                ShowErrorMsg("请选择面药品");
                return;
            }

            // Only the code, name, spec, item type, usage way, frequency, dose, count, units and
            // medication dates come from the form. Every other field gets the same fixed value on
            // each row.
            PwDrugDetail row = new PwDrugDetail();
            row.MedListCodg = YzThing;
            row.DrugGenname = yzName.GetValue(FieldName.Name);
            row.HospPrepFlag = "0";
            row.RxItemTypeCode = RxItemTypeCode;
            row.RxItemTypeName = RxItemTypeName;
            row.TcmdrugTypeName = "中药";
            row.TcmdrugTypeCode = "03";
            row.TcmherbFoote = "加收费用1元";
            row.MednTypeCode = "3";
            row.MednTypeName = "西成药";
            row.MainMedcFlag = "0";
            row.UrgtFlag = "0";
            row.BasMednFlag = "0";
            row.ImpDrugFlag = "0";
            row.DrugProdName = "零店贷药品";
            row.DrugDosForm = "99";
            row.DrugSpec = DrugSpec;
            row.PrdrName = "零店贷药品厂家";
            row.MedcWayCodg = RxUsedWayCodg;
            row.MedcWayDscr = RxUsedWayName;
            row.MedcBegntime = MedcBegntime;
            row.MedcEndtime = MedcEndtime;
            row.MedcDays = 7;
            row.DrugPric = 3.1;
            row.DrugTotlcnt = DrugCnt;
            row.DrugTotlcntEmp = DrugDosunt;
            row.SinDoscnt = SinDoscnt;
            row.SinDosunt = SinDosunt;
            row.UsedFrquCodg = RxFrquCodg;
            row.UsedFrquName = RxFrquName;
            row.DrugSumamt = 9.3;
            row.HospApprFlag = "";
            DrugDetailList.Add(row);

            ClearDrugView();
        }

        /// <summary>
        /// 删除处方(全部)
        /// </summary>
        internal async void OnCommandDelPrescription(object obj) {
            if (SelRegisterItem == null) {
                ShowErrorMsg("请选择要删除医保信息的患者");
                return;
            }

            if (WdWinUtils.AskYesNo("是否确定删除患者处方信息 ？") != MessageBoxResult.Yes) {
                return;
            }

            // The server-side record is revoked before local state is cleared. If this call
            // throws, the selection and the drug list stay as they were.
            await OneClickUploadService.Instance.RevokePatientInfoAsync(SelRegisterItem.Code,
                CsGlobal.YiBaoCore.GetInsurLoginVO().InsurPlatform, true);

            SelRegisterItem = null;
            // A new collection is assigned instead of clearing the old one, so any holder of the
            // old instance keeps its rows.
            DrugDetailList = new ObservableCollection<PwDrugDetail>();
        }

#endif
        /// <summary>
        /// 查询患者并设置挂号基础信息
        /// </summary>
        internal async void OnCommandQueryPatient(object obj) {
            TabIndex = 0;
            FilterRegInfoDatas();
            // A blank item is set when nothing is selected, so SelRegisterItem is never null while
            // the registration info loads.
            if (SelRegisterItem == null) {
                SelRegisterItem = new YbTyGrxx01();
            }
            await OnLoad();
        }

        /// <summary>
        /// 依据 QueryKey 过滤挂号下拉数据 RegisterList
        /// </summary>
        private void FilterRegInfoDatas() {
            // Filtering applies only when TabIndex is not 0. On tab 0, the list and the selection
            // are left as they are.
            if (TabIndex == 0) return;

            List<YbTyGrxx01> regList = RegisterList;
            if (regList?.Count > 0) {
                //根据 QueryKey 查询
                if (!string.IsNullOrWhiteSpace(QueryKey)) {
                    // Matching is a case-sensitive substring test on either Code or PatientName,
                    // and an empty QueryKey keeps the whole list. Example: with codes "1001",
                    // "1002" and "2001", and no name containing "100", QueryKey "100" keeps the
                    // first two and selects "1001".
                    regList = regList.FindAll(v => v.Code.Contains(QueryKey) || v.PatientName.Contains(QueryKey));
                }
                RegisterList = regList;
                // If nothing matches, RegisterList becomes empty but the previous SelRegisterItem
                // is kept.
                if (regList?.Count > 0) {
                    SelRegisterItem = regList[0];
                }
            } else {
                // A null or empty list is replaced by a new empty list, so RegisterList is never
                // null after filtering.
                RegisterList = new List<YbTyGrxx01>();
            }
        }

        /// <summary>
        /// 获取药品明
        /// </summary>
        private List<Dictionary<string, object>> GetDrugDetail(List<PwDrugDetail> preDetail) {
            // Builds one dictionary per drug row, in list order. Null strings become empty
            // strings, dates use DateTimeUtil.DateFormatLong, and numbers use ToString in the
            // current culture. A null preDetail throws.
            List<Dictionary<string, object>> detailList = new List<Dictionary<string, object>>();
            foreach (var row in preDetail) {
                Dictionary<string, object> dict = new Dictionary<string, object>();
                dict["medListCodg"] = row.MedListCodg ?? "";
                dict["fixmedinsHilistId"] = row.FixmedinsHilistId ?? "";
                dict["hospPrepFlag"] = row.HospPrepFlag ?? "";
                dict["rxItemTypeCode"] = row.RxItemTypeCode ?? "";
                dict["rxItemTypeName"] = row.RxItemTypeName ?? "";
                dict["tcmdrugTypeName"] = row.TcmdrugTypeName ?? "";
                dict["tcmdrugTypeCode"] = row.TcmdrugTypeCode ?? "";
                dict["tcmherbFoote"] = row.TcmherbFoote ?? "";
                dict["mednTypeCode"] = row.MednTypeCode ?? "";
                dict["mednTypeName"] = row.MednTypeName ?? "";
                dict["mainMedcFlag"] = row.MainMedcFlag ?? "";
                dict["urgtFlag"] = row.UrgtFlag ?? "";
                dict["basMednFlag"] = row.BasMednFlag ?? "";
                dict["impDrugFlag"] = row.ImpDrugFlag ?? "";
                dict["drugProdName"] = row.DrugProdName ?? "";
                dict["drugGenname"] = row.DrugGenname ?? "";
                dict["drugDosForm"] = row.DrugDosForm ?? "";
                dict["drugSpec"] = row.DrugSpec ?? "";
                dict["prdrName"] = row.PrdrName ?? "";
                dict["medcWayCodg"] = row.MedcWayCodg ?? "";
                dict["medcWayDscr"] = row.MedcWayDscr ?? "";
                dict["medcBegntime"] = row.MedcBegntime.ToString(DateTimeUtil.DateFormatLong);
                dict["medcEndtime"] = row.MedcEndtime.ToString(DateTimeUtil.DateFormatLong);
                dict["medcDays"] = row.MedcDays.ToString() ?? "";
                dict["drugPric"] = row.DrugPric.ToString() ?? "";
                dict["drugSumamt"] = row.DrugSumamt.ToString() ?? "";
                dict["drugCnt"] = row.DrugCnt.ToString() ?? "";
                dict["drugDosunt"] = row.DrugDosunt ?? "";
                dict["drugTotlcnt"] = row.DrugTotlcnt ?? "";
                dict["drugTotlcntEmp"] = row.DrugTotlcntEmp ?? "";
                dict["sinDoscnt"] = row.SinDoscnt.ToString() ?? "";
                dict["sinDosunt"] = row.SinDosunt ?? "";
                dict["usedFrquCodg"] = row.UsedFrquCodg ?? "";
                dict["usedFrquName"] = row.UsedFrquName ?? "";
                dict["hospApprFlag"] = row.HospApprFlag ?? "";
                dict["mainMedcFlag"] = "";
                detailList.Add(dict);
            }
            return detailList;
        }

        /// <summary>
        /// 获取处方公共参数
        /// </summary>
        private Dictionary<string, object> GetMdtrtInfo(PwMdtrtInfo mdtrtInfo) {
            // Optional numbers and the birth-control date become empty strings when they have no
            // value. Department fields carry the result of FindDeptYBCodeById for the stored id,
            // not the id itself.
            Dictionary<string, object> baseinfo = new Dictionary<string, object> {
                ["fixmedinsName"] = mdtrtInfo.FixmedinsName ?? "",
                ["fixmedinsCode"] = mdtrtInfo.FixmedinsCode ?? "",
                ["mdtrtId"] = mdtrtInfo.MdtrtId ?? "",
                ["medType"] = mdtrtInfo.MedType ?? "",
                ["iptOtpNo"] = mdtrtInfo.IptOtpNo ?? "",
                ["otpIptFlag"] = mdtrtInfo.OtpIptFlag ?? "",
                ["psnNo"] = mdtrtInfo.PsnNo ?? "",
                ["patnName"] = mdtrtInfo.PatnName ?? "",
                ["psnCertType"] = mdtrtInfo.PsnCertType ?? "",
                ["certno"] = mdtrtInfo.Certno ?? "",
                ["patnAge"] = mdtrtInfo.PatnAge.ToString() ?? "",
                ["patnHgt"] = mdtrtInfo.PatnHgt.HasValue ? mdtrtInfo.PatnHgt.ToString() ?? "" : "",
                ["patnWt"] = mdtrtInfo.PatnWt.HasValue ? mdtrtInfo.PatnWt.ToString() ?? "" : "",
                ["gend"] = mdtrtInfo.Gend ?? "",
                ["birctrlType"] = mdtrtInfo.BirctrlType ?? "",
                ["birctrlMatnDate"] = mdtrtInfo.BirctrlMatnDate == null ? "" : DateTimeUtil.GetDateTime(mdtrtInfo.BirctrlMatnDate).ToString(DateTimeUtil.DateFormatLong),
                ["matnType"] = mdtrtInfo.MatnType ?? "",
                ["gesoVal"] = mdtrtInfo.GesoVal.HasValue ? mdtrtInfo.GesoVal.ToString() ?? "" : "",
                ["nwbFlag"] = mdtrtInfo.NwbFlag ?? "",
                ["nwbAge"] = mdtrtInfo.NwbAge ?? "",
                ["suckPrdFlag"] = mdtrtInfo.SuckPrdFlag.HasValue ? mdtrtInfo.SuckPrdFlag.ToString() ?? "" : "",
                ["algsHis"] = mdtrtInfo.AlgsHis ?? "",
                ["prscDeptName"] = mdtrtInfo.PrscDeptName ?? "",
                ["prscDeptCode"] = FindDeptYBCodeById(mdtrtInfo.PrscDeptCode ?? ""),
                ["drCode"] = mdtrtInfo.DrCode ?? "",
                ["prscDrName"] = mdtrtInfo.PrscDrName ?? "",
                ["prscDrCertType"] = mdtrtInfo.PrscDrCertType ?? "",
                ["prscDrCertNo"] = mdtrtInfo.PrscDrCertNo ?? "",
                ["drProfttlCodg"] = mdtrtInfo.DrProfttlCodg ?? "",
                ["drProfttlName"] = mdtrtInfo.DrProfttlName ?? "",
                ["drDeptCode"] = FindDeptYBCodeById(mdtrtInfo.DrDeptCode ?? ""),
                ["drDeptName"] = mdtrtInfo.DrDeptName ?? "",
                ["caty"] = HisUtils.FindDeptYBCodeById(mdtrtInfo.Caty ?? ""),
                ["mdtrtTime"] = DateTimeUtil.GetDateTime(mdtrtInfo.MdtrtTime).ToString(DateTimeUtil.DateFormatLong),
                ["diseCodg"] = mdtrtInfo.DiseCodg ?? "",
                ["diseName"] = mdtrtInfo.DiseName ?? "",
                ["spDiseFlag"] = mdtrtInfo.SpDiseFlag ?? "",
                ["maindiagCode"] = mdtrtInfo.MaindiagCode ?? "",
                ["maindiagName"] = mdtrtInfo.MaindiagName ?? "",
                ["diseCondDscr"] = mdtrtInfo.DiseCondDscr ?? "",
                ["hiFeesetlType"] = mdtrtInfo.HiFeesetlType ?? "",
                ["hiFeesetlName"] = mdtrtInfo.HiFeesetlName ?? "",
                ["rgstFee"] = mdtrtInfo.RgstFee.HasValue ? mdtrtInfo.RgstFee.ToString() ?? "" : "",
                ["medfeeSumamt"] = mdtrtInfo.MedfeeSumamt.HasValue ? mdtrtInfo.MedfeeSumamt.ToString() ?? "" : "",
                ["fstdiagFlag"] = mdtrtInfo.FstdiagFlag ?? "",
                ["fixmedinsHilistId"] = "",
            };
            return baseinfo;
        }

        /// <summary>
        /// 获取诊断信息
        /// </summary>
        /// <param name="diagList">使用的诊断信息</param>
        private List<Dictionary<string, object>> GetDiseInfo(List<PwDiseInfo> diagList) {
            // Diagnoses keep their list order. An empty input gives an empty result, which the
            // commands treat as no diagnosis chosen. diagList must not be null, or the foreach
            // throws.
            List<Dictionary<string, object>> diseList = new List<Dictionary<string, object>>();
            foreach (var diag in diagList) {
                Dictionary<string, object> ds = new Dictionary<string, object> {
                    ["diagType"] = diag.DiagType,
                    ["maindiagFlag"] = diag.MaindiagFlag,
                    ["diagSrtNo"] = diag.DiagSrtNo,
                    ["diagCode"] = diag.DiagCode,
                    ["diagName"] = diag.DiagName,
                    ["diagDept"] = FindDeptYBCodeById(diag.DiagDept),
                    ["diagDrNo"] = diag.DiagDrNo,
                    ["diagDrName"] = diag.DiagDrName,
                    ["diagTime"] = DateTimeUtil.GetDateTime(diag.DiagTime).ToString(DateTimeUtil.DateFormatLong),
                    ["tcmDiseCode"] = diag.TcmDiseCode ?? "",
                    ["tcmDiseName"] = diag.TcmDiseName ?? "",
                    ["tcmsympCode"] = diag.TcmsympCode ?? "",
                    ["tcmsymp"] = diag.Tcmsymp ?? ""
                };
                diseList.Add(ds);
            }
            return diseList;
        }
    }
}
