/*
 * Moves one document up a single place under its document-type node: the server swaps its index
 * with the preceding sibling's, then the patient's data is reloaded.
 */
using System;
using RenneZa.Api.V2.Emr.Api;
using RenneZa.Common;
using RenneZa.Common.Fragments;
using RenneZa.Common.Model;
using RenneZa.Controls;
using RenneZa.Emr.Models;
using RenneZa.Emr.View;
using RenneZa.BribeFen;

namespace RenneZa.Emr.Main.Fragments.HuanZhe
{
    /// <summary>
    /// 患者管理
    /// </summary>
    public partial class HuanZheMgrVM : ListViewModel<Object>, ILoadNodeDetail
    {
        /// <summary>
        /// 移动病历
        /// </summary>
        public async void MoveBingLiDocAsync(DocTypeNode type, Int32 docIdx, BingLiDocNode doc)
        {
            var beforeDoc = type.Children[docIdx - 1];

            // For docIdx 3, the previous document is sent index 3 and doc index 2; docIdx must be
            // at least 1.
            await CaseInfoApi.MoveIdx(doc.Info.PatientId,
                beforeDoc.Info.DirId,
                beforeDoc.Info.DocId,
                docIdx,
                doc.Info.DirId,
                doc.Info.DocId,
                docIdx - 1);

            await LoadData(doc.Patient);
        }
    }
}
