/*
 * Records print metadata for every document in the list, then merges the checked documents into
 * the one editor view for printing. The ShowPrinting flag blocks overlapping calls and is cleared
 * in finally on every exit, including the early return. The server update runs first, and its
 * failures are ignored. Each checked document's stored content is then fetched: the first replaces
 * the view, later ones are appended, and each is followed by a page break or a plain break.
 * Finally the view is locked read-only and the print range is set to cover all its pages.
 */
using HC.View;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Controls;
using RenneZa.His.Common;
using RenneZa.Api.V2.Emr.Api;
using RenneZa.Emr.Main.Model;
using RenneZa.Common.Util;
using System.Text;
using RenneZa.Common.Constant;
using RenneZa.Emr.View;
using RenneZa.Api.V2.Emr;
using RenneZa.DocView.Models;

namespace RenneZa.Emr.Main.Fragments.BingLi
{
    /// <summary>
    /// 患者病历打印
    /// </summary>
    public partial class PatientBingLiDocPrintEmrVM : PatientBingLiDocumentEmrVM
    {
        /// <summary>
        /// 打印病历文档
        /// </summary>
        /// <returns></returns>
        public async Task Print()
        {
            if (ShowPrinting) return;
            ShowPrinting = true;

            try
            {
                // Only an unsaved document other than the first one blocks printing; a changed
                // document at index 0 passes this check.
                dynamic emrDoc = this.DocList.ToList().Find(emr => ((dynamic)emr).IsChanged == true);
                if (emrDoc != null && this.DocList.IndexOf(emrDoc) != 0)
                {
                    FragmentVM.ShowErrorMsg($"当前文档已修改，请先保存后再打印!", IconType.Warning);
                    return;
                }

                try
                {
                    var printInfos = new List<Dictionary<string, object>>();
                    for (int i = 0; i < DocList.Count; i++)
                    {
                        dynamic doc = DocList[i];
                        // sort_no is the 1-based list position, so the third document gets 3. A
                        // document counts as printed, stamped with the current time, when it is
                        // checked or its Status is "1". print_type is 2 for page-break documents
                        // and 0 otherwise.
                        printInfos.Add(new Dictionary<string, object>
                        {
                            { "sort_no", i + 1 },
                            { "record_id", doc.Id },
                            { "record_name", doc.Name },
                            { "is_print", (doc.IsChecked || "1".Equals(doc.Status)) ? 1 : 0 },
                            { "print_time", (doc.IsChecked || "1".Equals(doc.Status)) ? DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") : "" },
                            { "print_type", doc.PageBreak ? 2 : 0 }
                        });
                    }
                    // Any exception from this update is swallowed, so a failed record does not
                    // stop the merge below.
                    await CaseInfoApi.UpdatePrintInfo(DocType.Patient.Id, DocType.Id, RenneZa.His.Common.His.his.HospitalCode, printInfos);
                }
                catch { }

                ShowDocItems.Clear();
                EmrView.ReadOnly = false;//防止库中读取设计模式时，Readonly属性被复位，这里恢复下
                EmrView.HideTrace = !PrintTrace;
                EmrView.Clear();
                EmrView.PageNoFormat = PageFormat;
                if (InsertPageBreak)
                    EmrView.PageBlankTip = PageBreakText;
                else
                    EmrView.PageBlankTip = "";
                // If no document is checked, the view stays empty and paperInfo stays null, so
                // SetPaper is skipped.
                bool bFirst = true;
                PaperInfo paperInfo = null;
                foreach (dynamic docItem in DocList)
                {
                    if (docItem.IsChecked)
                    {
                        ShowDocItems.Add(docItem);
                        dynamic contentInfo = await CaseContentApi.FindDocContentByDocId((long)docItem.PatientId, (int)docItem.DocId);
                        // The stored content is Base64 of UTF-8 text, and the decoded text is what
                        // the load and insert calls below receive.
                        String contentText = Encoding.UTF8.GetString(Convert.FromBase64String(contentInfo.DocContent));
                        if (bFirst)
                        {
                            LoadFromBase64String(contentText, null, null);
                            // Only the first section's numbering is set, so page numbers begin at
                            // PageStart for the whole merged run.
                            EmrView.Sections[0].PageNoFrom = this.PageStart;
                            // The merged documents print on the first one's paper, read from the loaded document.
                            paperInfo = GetPaper();
                            bFirst = false;
                        }
                        else
                        {
                            // Later documents are inserted at the caret, with left horizontal
                            // alignment applied first.
                            EmrView.ApplyParaAlignHorz(ParaAlignHorz.Left);
                            InsertBase64String(contentText);
                        }

                        // Moving the caret past the last item makes the break, and the next
                        // insertion, land at the end of the merged content.
                        EmrView.ActiveSection.ActiveData.SelectLastItemAfterWithCaret();
                        if (docItem.PageBreak)
                            EmrView.InsertPageBreak();
                        else
                            EmrView.InsertBreak();
                    }
                }

                if (paperInfo != null)
                {
                    SetPaper(paperInfo);
                }
                // Locks the merged view and clears IsChanged so the combined content is not
                // treated as an edit. The print range then spans page 1 to the last page.
                SetReadOnly(true, true, true);
                EmrView.IsChanged = false;
                this.PrintPageStart = 1;
                this.PrintPageEnd = EmrView.PageCount;
                paperInfo = null;
            }
            finally
            {
                this.ShowPrinting = false;
            }
        }
    }
}
