/*
 * A modal dialog that picks a material row from the local cache and a bind count, checks the
 * count, and passes the chosen item to a caller-supplied callback. InitDatas waits for the cache,
 * loads the list and wires the submit command. SaveGroupMaterialBind checks the input, builds a
 * dynamic item, awaits SubmitAction and closes the hosting Fragment.
 */
using RenneZa.His.Common;
using RenneZa.His.Common.HisCache;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Dynamic;
using RenneZa.Common.Fragments;
using RenneZa.Common.Command;

namespace RenneZa.His.WeiHu.Dialogs
{
    public class GroupBindMaterialViewModel : ModalViewModel
    {
        /// <summary>
        /// Receives the ExpandoObject built on submit and is awaited before the dialog closes; when
        /// null, submit only closes the dialog.
        /// </summary>
        public Func<object, Task> SubmitAction;
        public bool SelectBoxFocus { get { return GetBool("SelectBoxFocus"); } set { SetValue(value, "SelectBoxFocus"); } }
        public List<object> MaterialDatas { get { return (List<object>)GetValue("MaterialDatas"); } set { SetValue(value, "MaterialDatas"); } }
        public dynamic MaterialRow { get { return GetValue("MaterialRow"); } set {  SetValue(value, "MaterialRow"); } }
        public string MatialItemStyle { get { return GetString("MatialItemStyle"); } set { SetValue(value, "MatialItemStyle"); } }
        public string BindCount { get { return GetString("BindCount"); } set { SetValue(value, "BindCount"); } }
        private Fragment _Fragment;
        public Fragment Fragment { get { return _Fragment; } internal set { _Fragment = value; } }

        /// <summary>
        /// CommandSubmit is assigned only after the cache wait finishes, so the submit handler is
        /// not wired before MaterialDatas is filled.
        /// </summary>
        internal async void InitDatas()
        {
            try
            {
                await HisLocalCacheUtil.WaitCacheLoaded(Loading);
                MatialItemStyle = "MatialItemStyle";
                MaterialDatas = HisLocalCacheUtil.GroupMatialDatas();

                this.CommandSubmit = new ActionCommand(SaveGroupMaterialBind, 500);
            }
            catch (Exception ex) { }
        }

        public GroupBindMaterialViewModel()
        {

        }



        async void SaveGroupMaterialBind(object obj)
        {
            try
            {
                Loading?.Show();
                var row = MaterialRow;
                if (row == null)
                    throw new Exception("您没有选择要套用的医嘱!!");

                if (string.IsNullOrWhiteSpace(BindCount))
                    throw new Exception("请填写要套用数量!!");
                int count;
                if (!int.TryParse(BindCount, out count))
                    throw new Exception("填写的套用数量应为数字!!");
                // Rejects text that parses but does not round-trip, e.g. "007" gives count 7, and
                // length 3 differs from 1; "-3" passes since both lengths are 2.
                if (BindCount.Trim().Length != count.ToString().Length)
                    throw new Exception("填写的套用数量应为数字!!");


                dynamic vm = new ExpandoObject();
                vm.ICode = row.Code;
                vm.Count = count;
                vm.Name = row.Name;
                string itemtxt = "";
                // The spec segment is added only when Sp is non-empty; unit, price and count are
                // always appended.
                if (!string.IsNullOrEmpty(row.Sp))
                    itemtxt += $" , 规格:{row.Sp}";
                itemtxt += $",单位:{row.U},单价:{row.Price},套用数量:{count}";
                vm.IText = itemtxt;
                if (SubmitAction != null)
                    await SubmitAction(vm);

                // Reached only when validation and SubmitAction succeed; any thrown message is
                // shown as an alert and the dialog stays open.
                Fragment.Close();
            }
            catch (Exception ex)
            {
                WdWinUtils.Alert(ex.Message, "小微提示");
            }
            finally
            {
                Loading?.Hide();
            }

        }
    }
}
