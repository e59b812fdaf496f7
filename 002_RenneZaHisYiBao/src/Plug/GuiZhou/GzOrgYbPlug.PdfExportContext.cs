/*
 * Nested state holders for the Guizhou provincial medical insurance plug-in, each keeping values
 * and callbacks for one operation. PdfExportContext saves or shows a generated PDF.
 * OutputGroupState copies patient group properties into an output group. CostDetailBatch and
 * ItemContext turn returned cost rows into uploaded cost items matched against local billing
 * detail. CostDetailContext pushes a patient's selected costs and their upload status back to the
 * hospital API. The caller must fill each holder's fields before invoking its methods.
 */
using Microsoft.CSharp.RuntimeBinder;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq.Expressions;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using RenneZa.Api.V2.His.Api;
using RenneZa.Common;
using RenneZa.Common.Constant;
using RenneZa.Controls;
using RenneZa.His.Common;
using RenneZa.His.Common.Util;
using RenneZa.His.Common.Util.Pdf;
using RenneZa.His.Models;
using RenneZa.His.YiBao.Fragments;
using RenneZa.His.YiBao.Interface;
using RenneZa.His.YiBao.Model;
using RenneZa.His.YiBao.Plug.GuiZhou.GzOrg.Fragments;

namespace RenneZa.His.YiBao.Plug.GuiZhou
{
    /// <summary>
    /// 贵州省直医保
    /// </summary>
    public partial class GzOrgYbPlug : YBBase
    {
        private sealed partial class ReadCardClosure
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal bool MatchesCumMonth(dynamic t)
            {
                // Formats the view model's month as yyyy-MM, so March 2024 becomes "2024-03". When
                // that month is null the argument is null, and a string CUM_YM then compares
                // unequal.
                return t.CUM_YM.Equals(ViewModel.CUM_YM?.ToString("yyyy-MM"));
            }
        }

        private sealed class PdfExportContext
        {
            /// <summary>
            /// The owning plug-in, whose context.Messager reports where the PDF was saved.
            /// </summary>
            public GzOrgYbPlug Owner;

            public bool isDownload;

            public string patientName;

            public string patientCode;

            /// <summary>
            /// Path of the already generated PDF; saving moves this file rather than copying it.
            /// </summary>
            public string pdfPath;

            public string title;

            [MethodImpl(MethodImplOptions.NoInlining)]
            public PdfExportContext()
            {
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal void SaveOrOpenPdf()
            {
                // Download mode asks for a destination; otherwise the file is only shown in the
                // viewer.
                if (isDownload)
                {
                    SaveFileDialog obj = new SaveFileDialog
                    {
                        Title = "保存pdf",
                        RestoreDirectory = true,
                        Filter = "Pdf文件|*.pdf",
                        FileName = patientName + "_" + patientCode + ".pdf"
                    };
                    // On cancel the PDF stays where it is at pdfPath.
                    if (obj.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                    {
                        return;
                    }
                    string fileName = obj.FileName;
                    // An existing target is removed first because File.Move does not overwrite an
                    // existing destination.
                    if (File.Exists(fileName))
                    {
                        File.Delete(fileName);
                    }
                    File.Move(pdfPath, fileName);
                    Owner.context.Messager?.ShowMessage("pdf文件已保存至:\r" + fileName, IconType.Success);
                    return;
                }
                WdPdfViewer.OpenPdfViewer(title, pdfPath);
            }
        }

        private sealed class OutputGroupState
        {
            public YBOutputPropertyGroup baseGroup;

            /// <summary>
            /// Cached delegate to CopyProperty, created on first use and reused afterwards.
            /// </summary>
            public Action<YBProperty> CopyAction;

            [MethodImpl(MethodImplOptions.NoInlining)]
            public OutputGroupState()
            {
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal void CopyProperties(YBPatientGroup g)
            {
                // Adds every property of g to baseGroup, so baseGroup must be set before this is
                // called.
                g.Properties.ForEach(CopyAction ?? (this.CopyAction = new Action<YBProperty>(CopyProperty)));
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal void CopyProperty(YBProperty p)
            {
                AddGroupProperty(baseGroup, p.Code, p.ValueCode);
            }
        }

        private sealed class CostUploadState
        {
            /// <summary>
            /// Shared result list that every CostDetailBatch.MapCostItem call appends to; it must
            /// be created beforehand.
            /// </summary>
            public List<YBUploadedCostDetailItem> response;

            [MethodImpl(MethodImplOptions.NoInlining)]
            public CostUploadState()
            {
            }
        }

        private sealed class CostDetailBatch
        {
            /// <summary>
            /// Local inpatient billing detail used to look up the insurance item code and name for
            /// each returned cost.
            /// </summary>
            public List<YBZhuYuanCostDetailItem> dList;

            public CostUploadState UploadedHolder;

            [MethodImpl(MethodImplOptions.NoInlining)]
            public CostDetailBatch()
            {
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal void MapCostItem(dynamic c)
            {
                ItemContext itemContext = new ItemContext();
                IDictionary<string, object> dynamicDictionary = c;
                itemContext.item = new YBUploadedCostDetailItem();
                itemContext.item.YBCostId = c.SfMxBs;
                // An empty or missing ratio becomes -1, and "0.1" parses to 0.1.
                itemContext.item.SelfPayProp = !string.IsNullOrEmpty(c.SetPropNum) ? Decimal.Parse(c.SetPropNum) : -1;
                itemContext.item.ChrgitmLevel = c.ChrgitmLv;
                // Copies every returned field onto the item by key, so later assignments override
                // any same-named field.
                foreach (KeyValuePair<string, object> keyValuePair in dynamicDictionary)
                {
                    itemContext.item[keyValuePair.Key] = keyValuePair.Value;
                }
                itemContext.item["YBCostId"] = c.SfMxBs;
                // Ensures the ChrgitmLevel key exists, as an empty string, when the returned row
                // has no field of that name.
                if (!dynamicDictionary.ContainsKey("ChrgitmLevel"))
                {
                    itemContext.item["ChrgitmLevel"] = "";
                }
                // Matches a local detail whose ItemSerialNumber equals the returned SfMxBs; when
                // none matches both center fields become empty strings.
                YBZhuYuanCostDetailItem yBZhuYuanCostDetailItem = dList.Find(new Predicate<YBZhuYuanCostDetailItem>(itemContext.MatchesSerialNumber));
                itemContext.item["ItemCenterCode"] = ((yBZhuYuanCostDetailItem != null) ? yBZhuYuanCostDetailItem.YBItemCode : null) ?? "";
                itemContext.item["ItemCenterName"] = ((yBZhuYuanCostDetailItem != null) ? yBZhuYuanCostDetailItem.YBItemName : null) ?? "";
                UploadedHolder.response.Add(itemContext.item);
            }
        }

        private sealed class ItemContext
        {
            public YBUploadedCostDetailItem item;

            [MethodImpl(MethodImplOptions.NoInlining)]
            public ItemContext()
            {
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal bool MatchesSerialNumber(YBZhuYuanCostDetailItem cList)
            {
                // object.Equals gives true when both values are null and avoids a null dereference
                // when only one is null.
                return object.Equals(cList.ItemSerialNumber, item.YBCostId);
            }
        }

        private sealed class CostDetailContext
        {
            public GzOrgYbPlug Owner;

            public YBZhuYuanPatient patient;

            public List<object> list;

            [MethodImpl(MethodImplOptions.NoInlining)]
            public CostDetailContext()
            {
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal void UploadCostDetails(YiBaoCostDetailListFgmVMArgs args)
            {
                CostUploadContext costUploadContext = new CostUploadContext();
                costUploadContext.ParentContext = this;
                // Only command 0 with at least one row proceeds; anything else returns without
                // calling the API.
                if (args.Command != 0 || list.Count == 0)
                {
                    return;
                }
                costUploadContext.items = new Dictionary<string, string>();
                int filteredCount = list.FindAll(DelegateCache.Instance.ToBoolValue).Count;
                costUploadContext.ybCostList = new List<Dictionary<string, object>>();
                costUploadContext.uploadFields = SysConfigUtil.HospOrgYbUploadProps.Split(',');
                // Timestamp to the minute as a number, so 14:07 on 5 March 2024 becomes
                // 202403051407.
                long num = long.Parse(DateTime.Now.ToString("yyyyMMddHHmm"));
                if (filteredCount == 0)
                {
                    // Rows are added only when the filter count is zero; otherwise items and
                    // ybCostList stay empty but the status update below still runs.
                    list.ForEach(costUploadContext.AddCostRow);
                }
                // Sends the hospital code, admission number, timestamp and the collected items and
                // rows in a single call, then reports success.
                PatientCostApi.UpdateUploadStatus(Common.His.his.HospitalCode, patient.ZhuYuanNo, num, costUploadContext.items, costUploadContext.ybCostList);
                WdWinUtils.Alert("提示！", "数据同步成功！");
            }
        }

        private sealed partial class CostBox
        {
            public dynamic cost;

            [MethodImpl(MethodImplOptions.NoInlining)]
            public CostBox()
            {
            }
        }
    }
}
