/*
 * Imports the drug lines of an external platform bill into the receipt model. The click handler
 * checks that the manufacturer and logistics number are filled, resolves the company's entity ID,
 * and fetches the bill's drug rows. Each row is matched against the locally cached drugs by name
 * and approval number, narrowed by specification when several match. Each matched row becomes a
 * new line filled from a per-drug service lookup, then overlaid with the bill's batch, dates and
 * trace codes. Unmatched or ambiguous rows are reported and skipped.
 */
using System;
using System.ComponentModel;
using System.Dynamic;
using System.Linq;
using Renneza.Service.Client;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.His.Common;
using RenneZa.His.Common.HisCache;
using RenneZa.ThirdParty.Interface.Soldevex;

namespace RenneZa.His.YaoKu.Fragments
{
    /// <summary>
    /// 药品入库
    /// </summary>
    public partial class YaoPinRuKuFragment : FragmentList
    {
        /// <summary>
        /// Being async void, an exception escaping here would not reach the caller, so both try
        /// blocks turn every failure into a message box.
        /// </summary>
        private async void BtnSoldevex_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                var company = Model.Manufacturer;
                if (string.IsNullOrWhiteSpace(company))
                {
                    WdWinUtils.Alert(Messager, "生产厂家不能为空，请先录入");
                    return;
                }
                var shuihao = Model.GoodsNumber;
                if (string.IsNullOrWhiteSpace(shuihao))
                {
                    WdWinUtils.Alert(Messager, "物流单号不能为空，请先录入");
                    return;
                }
                // The entity ID from the company lookup scopes the bill query. A failure in either
                // call lands in the outer catch before the model is cleared, so existing lines
                // survive.
                var data = AliSoldevexApiUtil.FindCompanyEntInfo(company);
                var billRows = AliSoldevexApiUtil.FindBillRuKuDatas(shuihao, data.RefEntId).DrugInfosDtoList;
                //药平
                var dataBaseYao = HisLocalCacheUtil.YaoPinDatas();
                // Existing lines are discarded. SoldevexDrugCount counts every bill row, including
                // rows skipped below.
                Model.Items.Clear();
                Model.SoldevexRuKu = 1;
                Model.SoldevexDrugCount = billRows.Count;
                // Keeps only the text before the first '|'. With no '|' the whole code is used.
                var id = HisUtils.GetYbCode().Split('|')[0];
                try
                {
                    int jy = 0;
                    foreach (var billRow in billRows)
                    {
                        var rows = dataBaseYao.FindAll(row =>
                            CompanyDrugCompareUtil.CompareDrugName(row.PhysicName, billRow.PhysicName)
                            && CompanyDrugCompareUtil.CompareApprovalNo(row.ApprovalNo, billRow.ApprovalNo));
                        // Several name and approval-number matches are narrowed by specification.
                        // Only exactly one specification match is accepted; for example, three
                        // candidates where two share the bill's specification stay ambiguous and
                        // the row is skipped.
                        if (rows.Count > 1)
                        {
                            var mores = rows.FindAll(row =>
                                CompanyDrugCompareUtil.CompareSpecification(row.Specifications,
                                    billRow.Specification));
                            if (mores?.Count == 1)
                            {
                                rows = mores;
                            }
                            else
                            {
                                // The alert lists the specifications of all candidates, not only
                                // the close ones.
                                var sor3 = string.Join(",", rows.Select(row => (string)row.Specifications).ToList());
                                WdMessageBox.Alert(Messager,
                                    "平台导入药品有多个符合条件，请先维护本地药品，名称:" + billRow.PhysicName + ",规格：" +
                                    sor3 + ",批准文号:" + billRow.ApprovalNo + "。");
                                continue;
                            }
                        }
                        else
                        {
                            if (rows.Count == 0)
                            {
                                WdMessageBox.Alert(Messager,
                                    "平台导入药品无法匹配到本地药品，名称:" + billRow.PhysicName + ",批准文号:" +
                                    billRow.ApprovalNo + "。");
                                continue;
                            }
                            var first = rows.First();
                            // The enterprise check applies only to a single direct match whose
                            // local record has an enterprise ID. A row resolved through
                            // specification narrowing is not checked.
                            if (!string.IsNullOrWhiteSpace(first.DrugEntBaseInfoId) &&
                                !billRow.DrugEntBaseInfoId.Equals(first.DrugEntBaseInfoId))
                            {
                                WdMessageBox.Alert(Messager,
                                    "营销企业与平台导入药品不匹配，请先维护本地药品，名称:" + billRow.PhysicName + ",批准文号:" +
                                    billRow.ApprovalNo + ",营销企业:" + billRow.DrugEntBaseInfoId + "。");
                                continue;
                            }
                        }

                        var drug = rows.First();
                        var physic = await ServiceRequestV2.Get("api/yaoku/physic/info")
                            .Arg("drugGoodsId", drug.RecordID)
                            .Arg("ybCode", id)
                            .RequestOne<ExpandoObject>();
                        // A new line is added, and the code then treats Model.SelectedItem as that
                        // line.
                        OnCommandAdd("soldevex");
                        var item = Model.SelectedItem;
                        item.IsBarCodeRead = false;
                        item.PhysicName = billRow.PhysicName;
                        Model.FillModelWithDrug(item, physic);
                        // The bill's package amount replaces the filled one only when both unit
                        // descriptions are equal. Otherwise the value from FillModelWithDrug
                        // stays.
                        if (billRow.PkgUnitDesc.Equals(physic.PkgUnitDesc))
                            item.LeastPkgAmount = billRow.LeastPkgAmount;
                        item.ProduceBatchNo = billRow.ProduceBatchNo;
                        // The format is chosen by length: a value of up to 10 characters uses the
                        // short format, and anything longer uses the long one.
                        item.ProduceDate =
                            DateTimeUtil.ConvertToDateTime(billRow.ProduceDate,
                                billRow.ProduceDate.Length > 10
                                    ? DateTimeUtil.DateFormatLong
                                    : DateTimeUtil.DateFormatShort);
                        item.ValidEndDate =
                            DateTimeUtil.ConvertToDateTime(billRow.ValidEndDate,
                                billRow.ValidEndDate.Length > 10
                                    ? DateTimeUtil.DateFormatLong
                                    : DateTimeUtil.DateFormatShort);
                        // Duplicate codes within a row are dropped before counting. For example,
                        // codes A, A, B give two codes, and the text becomes A, Unicode.COMMA, B,
                        // Unicode.COMMA, ending with the separator.
                        var codes = billRow.CodeInfoListDtoList.Select(code => code.MedicinesCode).Distinct()
                            .ToList();
                        jy += codes.Count;
                        item.UncirculateBarcodes =
                            string.Join(Unicode.COMMA, codes) +
                            Unicode.COMMA;

                        // Totals and prices are recalculated after each line, so lines added
                        // before a failure stay consistent.
                        OnCommandStatistics(null);
                        OnCommandInPriceChanged(null);
                    }

                    // This is reached only if the loop completes. The catch below reports a
                    // failure and keeps the lines already added.
                    Model.SoldevexTraceCount = jy;
                }
                catch (Exception ex)
                {
                    WdMessageBox.Alert(Messager, ex.Message);
                }
                dataBaseYao = null;
                id = null;
            }
            catch (Exception ex)
            {
                // Validation lookups and platform requests that fail outside the inner try end the
                // import here.
                WdMessageBox.Alert(Messager, ex.Message);
                return;
            }
        }
    }
}
