/*
 * Row actions for a drug stock list. Three of them bind the clicked row to an editor object, wrap
 * it in an input panel whose Task delegate is the editor's SaveAsync, and push that panel onto the
 * fragment stack, so saving runs only when the panel submits. ShowStopRecords pushes a view keyed
 * by the row's orgDrugCode. ResetStock confirms with the user, calls the reset API with the row's
 * two drug codes and then refreshes the list, while Model.WaitMessage shows progress until it
 * finishes.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Media.Animation;

using RenneZa.Common.Extension;
using RenneZa.Common.Fragments;
using RenneZa.Common.Model;
using RenneZa.Common.Model.View;
using RenneZa.His.Common;
using RenneZa.Controls.Component;
using RenneZa.Api.V2.His.Api;

namespace RenneZa.His.YaoKu.Fragments
{
    public partial class KuCunFenXiFragment : FragmentList
    {
        private void EditBatchNo(dynamic item)
        {
            BatchNoEditor batchNoEditor = new BatchNoEditor();
            batchNoEditor.Owner = this;
            // The row must be stored on the editor before the panel is built, because the panel's
            // title and initial text are read back through batchNoEditor.item.
            batchNoEditor.item = item;
            var Label = btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(5628);
            var DataField = btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(5642);
            // Casting the dynamic values to object binds string.Format statically, and the
            // formatted title receives the drug code and name as its two arguments.
            TextInputPanel element = new TextInputPanel(string.Format(DataField, (object)batchNoEditor.item.orgDrugCode, (object)batchNoEditor.item.drugName), Label, batchNoEditor.item.batchNo)
            {
                NameDock = Dock.Top,
                Task = new Func<string, Task>(batchNoEditor.SaveAsync)
            };
            var newFrag = new FragmentHolder(element, false);

            // Pushing only shows the panel; no data changes until the panel invokes its Task with
            // the entered text.
            this.FragmentStackPush(newFrag);
        }

        private void ShowStopRecords(dynamic item)
        {
            ViewStopRecordFragment element = new ViewStopRecordFragment(item.orgDrugCode);
            var newFrag = new FragmentHolder(element, false);

            this.FragmentStackPush(newFrag);
        }

        private void EditRemind(dynamic item)
        {
            RemindEditor remindEditor = new RemindEditor();
            remindEditor.Owner = this;
            remindEditor.item = item;
            var Label = btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(5702);
            var DataField = btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(5716);
            // Unlike the batch number panel, this prompt is used without formatting and keeps the
            // default name position.
            TextInputPanel element = new TextInputPanel(DataField, Label, remindEditor.item.remind)
            {
                Task = new Func<string, Task>(remindEditor.SaveAsync)
            };
            var newFrag = new FragmentHolder(element, false);

            this.FragmentStackPush(newFrag);
        }

        private void EditBatchTime(dynamic item)
        {
            BatchTimeEditor batchTimeEditor = new BatchTimeEditor();
            batchTimeEditor.Owner = this;
            batchTimeEditor.item = item;
            var Label = btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(5558);
            var DataField = btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(5572);
            // The initial value is null and Date is set afterward from batchTime; the explicit
            // DateTime cast throws if the row's batchTime is null.
            DatePickerPanel element = new DatePickerPanel(string.Format(DataField, (object)batchTimeEditor.item.orgDrugCode, (object)batchTimeEditor.item.drugName), Label, null)
            {
                NameDock = Dock.Top,
                Date = (DateTime)batchTimeEditor.item.batchTime,
                Task = new Func<DateTime?, Task>(batchTimeEditor.SaveAsync)
            };
            var newFrag = new FragmentHolder(element, false);

            this.FragmentStackPush(newFrag);
        }

        /// <summary>
        /// Being async void, callers cannot await this or observe its errors, so every failure is
        /// handled inside.
        /// </summary>
        private async void ResetStock(dynamic item)
        {
            // If the user declines, nothing is sent and the wait message is never set.
            if (WdWinUtils.WinConfirm(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(19168), btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(3802)))
            {
                try
                {
                    this.Model.WaitMessage = btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(19196);
                    var reqParam = new Dictionary<string, dynamic>();
                    reqParam.Add(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(17700), item.orgDrugCode);
                    reqParam.Add(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(19214), item.drugCode);
                    await YkDrugStockApi.Reset(reqParam);
                    // The list is refreshed only after Reset completes; a failed reset jumps to
                    // the catch and skips both the refresh and the success message.
                    this.OnCommandRefresh((object)null);
                    this.Model.Message = btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(19234);
                    this.Model.MessageLevel = RenneZa.Common.Constant.IconType.Info;
                }
                catch (Exception e)
                {
                    this.Model.ShowMessage(e, (string)null, RenneZa.Common.Constant.IconType.Error);
                }
                finally
                {
                    // Clearing the wait message here removes the busy state on success and failure
                    // alike.
                    this.Model.WaitMessage = null;
                }
            }
        }
    }
}
