/*
 * Drives a modal dialog for adding or editing a sickroom record. The constructor prepares the view
 * model, picks the title by whether the room's Id is 0 (new) or not (existing), and binds the
 * room. On submit it awaits the model's save, and only when that reports success does it hand the
 * room to SubmitedAction and close itself through the parent fragment.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using RenneZa.Common;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.His.Models.Db;
using Renneza.Service.Client;

namespace RenneZa.His.WeiHu.Dialogs
{
    /// <summary>
    /// AddOrModifyBingFangFragment.xaml 的交互逻辑
    /// </summary>
    public partial class AddOrModifyBingFangFragment : DialogFragmentModal
    {
        public static new int MODULE_ID = 2020_01;

        public Action<ZyDictSickroom> SubmitedAction { get; set; }

        public AddOrModifyBingFangFragment(ZyDictSickroom room)
        {
            InitializeComponent();

            // ModuleId must be set before InitData, because InitData checks a module parameter for
            // this ModuleId when building the department list.
            this.Model.ModuleId = MODULE_ID;
            this.Model.InitData();
            if (room.Id == 0)
            {
                this.Model.Title = "添加病房";
            }
            else
            {
                this.Model.Title = "修改病房";
            }
            this.Model.DictRoom = room;
        }

        protected override async void OnCommandSubmit(object obj)
        {
            if (await Model.SaveDataAsync())
            {
                // For a new room the model has already written the server-returned Id into
                // DictRoom, so the callback receives the saved identity.
                SubmitedAction?.Invoke(Model.DictRoom);
                ParentFragment?.FragmentClose(this);
            }
        }
    }
}
