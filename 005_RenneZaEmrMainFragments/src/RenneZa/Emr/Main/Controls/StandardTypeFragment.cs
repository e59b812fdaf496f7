/*
 * Builds a tree dialog of case standard categories for the current hospital and shows it either
 * pushed onto a fragment's stack or as a modal dialog, passing the chosen node to the OnReturn
 * callback.
 */
using System;
using System.Threading.Tasks;
using RenneZa.Api.V2.Emr.Api;
using RenneZa.Api.V2.Emr.Api.Auto;
using RenneZa.Common.Fragments;
using RenneZa.Common.Model.View;
using RenneZa.Controls.Component;
using RenneZa.Emr.Main.Fragments.BingLiSystemSettings;
namespace RenneZa.Emr.Main.Controls
{
    public class StandardTypeFragment
    {
        /// <summary>
        /// pId is the parent ID handed to SetDataList, defaulting to "0".
        /// </summary>
        public async Task Show(Fragment fragment, Action<ModalViewModel> OnReturn, string pId = "0")
        {
            fragment.FragmentStackPush(new FragmentHolder(await CreateDialog(OnReturn, pId), false));
        }
        public async Task ShowDialog(Action<ModalViewModel> OnReturn)
        {
            // The modal path always uses the default parent ID "0".
            new FragmentDialog(await CreateDialog(OnReturn), null).ShowDialog();
        }
        private async Task<TreeDialogFragment> CreateDialog(Action<ModalViewModel> OnReturn, string pId = "0")
        {
            var list = await DictCaseStandardApi.List(His.Common.His.his.HospitalCode, null);
            // A null or empty list throws, so the awaited Show or ShowDialog call surfaces the
            // error and no dialog appears.
            if (list == null || list.Count == 0)
            {
                throw new Exception("未查询到病历标准类别数据。");
            }
            var dialog = new TreeDialogFragment(new StandardTypeViewModel())
            {
                Model =
                {
                    ResultMode = ResultMode.Node,
                    IsOnlyShowFilterItem = false
                }
            };
            dialog.Model.Title = "病历标准类别";
            dialog.Model.SetDataList(list, delegate (Models.Db.DictCaseStandard data)
            {
                return new WDTreeItem
                {
                    ID = data.Id.ToString(), PID = data.Pid.ToString(), Name = data.Name, Type = 1, Data = data
                };
            }, pId);
            dialog.Model.FilterEvent = delegate (WDTreeItem item, string keywords)
            {
                dynamic data = item.Data;
                string text = keywords.ToLower();
                // Case-insensitive substring match on the record's Name, Spell or Advice.
                return ((string)(data.Name)).ToLower().Contains(text) || ((string)(data.Spell)).ToLower().Contains(text) || ((string)(data.Advice)).ToLower().Contains(text);
            };
            dialog.ActionSubmited = OnReturn;
            return dialog;
        }
        public async Task<string> GetName(string standardTypeId)
        {
            // Returns null when Get returns null.
            return (await DictCaseStandardAutoApi.Get(standardTypeId))?.Name;
        }
    }
}
