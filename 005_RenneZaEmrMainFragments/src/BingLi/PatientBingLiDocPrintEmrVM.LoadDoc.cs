/*
 * Loads a medical record document into the print view for the active patient and returns whether
 * loading succeeded. It first loads the paper types, then checks permission 13101310. Depending on
 * the outcome, it shows the document, a fallback zip file, or nothing. It then fixes up the paper
 * settings and applies the document through the current DocView. Finally it reports the opened
 * record to the patient API.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using RenneZa.Common;
using RenneZa.Emr.Main.Model;
using RenneZa.Emr.Models;
using RenneZa.His.Common;

namespace RenneZa.Emr.Main.Fragments.BingLi
{
    public partial class PatientBingLiDocPrintEmrVM : PatientBingLiDocumentEmrVM
    {
        #region 加载医嘱病历加载打印小卡纸张

        /// <summary>
        /// 加载指定的文档到病历视图
        /// </summary>
        /// <param name="wdDoc">要加载的病历文档</param>
        /// <param name="zipFile">指定打开文档的地址，未授权时无法打开当前文档病历则打开此病历</param>
        /// <returns>加载是否成功</returns>
        public override async Task<bool> LoadDoc(WdDocument wdDoc, string zipFile = null)
        {
            DebugInfo("LoadDoc:LoadDoc" + (wdDoc != null ? GetDocJosnString(wdDoc) : "DocId为空"));
            // Paper types are awaited before anything else, so the paper setup below can use them.
            await Loadpapertype();
            //是否授权
            bool auth = HasWdActions(13101310, wdDoc);
            // When permission is missing and ShowAuthMessage returns false, the document is still
            // shown, editable only when IsLock is not 1, and the method returns false. When
            // ShowAuthMessage returns true, loading continues unauthorized.
            if (wdDoc != null && !auth)
            {
                if (zipFile == null)
                {
                    if (!ShowAuthMessage(wdDoc))
                    {
                        LoadEmrView(wdDoc, wdDoc.IsLock != 1);
                        return false;
                    }
                }
                else
                {
                    // When a fallback zipFile is given, the message names both documents: the one
                    // that cannot be browsed and the HisName document opened instead.
                    if (!ShowAuthMessage(wdDoc, "当前“" + wdDoc.DocName + "”病历暂无权限浏览，已为您打开“" + wdDoc.HisName + "”病历。"))
                    {
                        LoadEmrView(wdDoc, wdDoc.IsLock != 1);
                        return false;
                    }
                }
            }

            if (wdDoc != null)
            {
                this.TitleName = this.DocName;
                // Unauthorized with a zipFile means the parsed zip content is shown instead of
                // wdDoc. When authorized, the document itself is loaded.
                if (!auth && zipFile != null)
                {
                    this.Title = wdDoc.HisName + "-" + DocName;
                    LoadEmrView(DocParser.ParseFile(zipFile));
                }
                else
                {
                    this.Title = wdDoc.HisName + "-" + wdDoc.DocName;
                    LoadEmrView(wdDoc, wdDoc.IsLock != 1);
                }


            }
            //医嘱打印小签判断是否可编辑
            if (wdDoc != null && this.Data.CategoryCode == "011")
            {
                wdDoc.IsCanEdit = false;
            }
            //判断是否第三方病历，通过医生名字判断，设置只读
            if (Data.EditorName == HcViewConfig.ThirdDocName)
            {
                HcViewConfig.ThirdPartyEmrDoc = true;
            }

            bool blRet = true;

            // Data is read above before this null check, so the returns above do not depend on
            // wdDoc being set.
            if (wdDoc == null)
            {
                return false;
            }

            wdDoc.Content.Sections[0].PaperOri = (PaperOrientation)wdDoc.PageOri;

            //医嘱打印小签判断默认小签
            if (this.Data.CategoryCode == "011")
            {
                // For category 011, the first section takes the document's own size and margins
                // only when Data has no "PaperSize" entry. Otherwise the section keeps its current
                // paper.
                if (!((IDictionary<String, object>)Data).ContainsKey("PaperSize"))
                {
                    wdDoc.Content.Sections[0].PaperSize = wdDoc.PaperSize;
                    wdDoc.Content.Sections[0].PaperWidth = wdDoc.PaperWidth;
                    wdDoc.Content.Sections[0].PaperHeight = wdDoc.PaperHeight;
                    wdDoc.Content.Sections[0].PaperMarginTop = wdDoc.PaperMarginTop;
                    wdDoc.Content.Sections[0].PaperMarginLeft = wdDoc.PaperMarginLeft;
                    wdDoc.Content.Sections[0].PaperMarginRight = wdDoc.PaperMarginRight;
                    wdDoc.Content.Sections[0].PaperMarginBottom = wdDoc.PaperMarginBottom;
                }
            }
            else
            {
                // Every other category takes its paper from GetDocPaperInfo and SetDocPaper.
                DocPaperInfo = GetDocPaperInfo(wdDoc);
                SetDocPaper(wdDoc);
            }


            if (NurseDocRange)
            {
                wdDoc.BottomLine = null;
            }

            if (auth)
            {
                SetDateDefine(wdDoc);
            }

            // Automatic changes are enabled only for authorized loads, matching SetDateDefine just
            // above.
            wdDoc.AutoChange = auth;

            Fragments.Templates.PrintEmrVM.setbodyXiugai = true;

            if (DocView != null)
            {
                switch (DocView.DocViewType)
                {
                    case EmrDocViewType.Backup:

                        blRet = UseDocBackup((DocBackupView)DocView, wdDoc);

                        break;

                    // The current list view is kept so it can be restored if applying the backup
                    // to the newly created view fails.
                    case EmrDocViewType.List:

                        EmrDocView prevEmrDocView = DocView;

                        CreateEmrDocView();

                        if (DocView != null)
                        {
                            // blRet takes the result of UseDocBackup. On success, the new backup
                            // view is labelled with the previous view's document name.
                            if (blRet = UseDocBackup((DocBackupView)DocView, wdDoc))
                            {
                                ((DocBackupView)DocView).BackName = prevEmrDocView.DocName;
                            }
                            else
                            {
                                DocView = prevEmrDocView;
                            }
                        }

                        break;

                    default:

                        LoadEmrView(wdDoc, wdDoc.IsLock != 1);

                        break;
                }
            }
            bRreLoadData = false;
            if (wdDoc != null)
            {
                // A missing MedId is sent as an empty string.
                string medId = (wdDoc.MedId == null) ? "" : wdDoc.MedId;


                WdDocHis wdDochis = new WdDocHis { MedId = medId, DocId = wdDoc.DocId, HisId = wdDoc.HisId };
                GetPatientApiV2().OpenRecord(MessageSessionId, wdDochis);
            }
            return blRet;
        }



        #endregion 加载医嘱病历加载打印小卡纸张
    }
}
