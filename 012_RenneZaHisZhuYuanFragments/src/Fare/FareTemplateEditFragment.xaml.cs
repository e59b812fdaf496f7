/*
 * WPF fragment for editing a cost template and its fee rows. The constructors either seed a blank
 * template or take an existing template with its rows. On load, both are handed to Model and the
 * save command is wired. Saving persists through Model, notifies the caller and closes the parent
 * fragment. Enter moves focus to the next control.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using RenneZa.Common.Command;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.His.Common;
using RenneZa.His.Models.Db;
using RenneZa.His.Models.View;

namespace RenneZa.His.ZhuYuan.Fragments.Fare {
    /// <summary>
    /// 项目费用模板
    /// </summary>
    public partial class FareTemplateEditFragment : FragmentList
    {

        public static int MODULE_ID = 805210;
        private ZyDictNurseCostModel template;
        private List<ZyDictNurseCostModelExt> fareDatas;

        /** 回调通知项目 */
        internal Action ActionFragmentSuccess;

        public FareTemplateEditFragment()
        {
            InitializeComponent();
            Model.ModuleId = MODULE_ID;
            template = new ZyDictNurseCostModel();
            template.ModelId = "65";
            template.ModelName = "";
            template.Disease = "";
            template.UsePlace = "";
            fareDatas = new List<ZyDictNurseCostModelExt>();
        }

        /// <summary>
        /// Chaining to this() first runs InitializeComponent and sets ModuleId, then the blank
        /// defaults are replaced by the supplied objects.
        /// </summary>
        public FareTemplateEditFragment(ZyDictNurseCostModel template, List<ZyDictNurseCostModelExt> fareDatas) : this()
        {
            this.template = template; 
            this.fareDatas = fareDatas;
        }

        protected override void OnFragmentLoaded(object sender, RoutedEventArgs e)
        {
            base.OnFragmentLoaded(sender, e);
            // The data passes to Model only when the fragment loads, so the later of the two
            // constructors' assignments is what gets shown.
            Model.InitDatas(template, fareDatas);
            Model.CommandSaveTemplate = new ActionCommand(OnSaveTemplate); 
        }

        private async void OnSaveTemplate(object obj)
        {
            try
            {
                // If saving throws, the callback and close are skipped and the message is shown in
                // an alert instead.
                await Model.SaveTemplateDatas();
                ActionFragmentSuccess?.Invoke(); 
                ParentFragment.Close();
            } catch(Exception ex) { WdWinUtils.Alert(ex.Message, "保存失败"); }
        }

        /// <summary>
        /// 焦点切换
        /// </summary>
        /// <param name="obj"></param>
        protected override void OnCommandMoveFocus(object obj)
        {
            if(obj is KeyEventArgs keyEvent && keyEvent.Key == Key.Return && !keyEvent.Handled)
            {
                // Enter on a list item is left unhandled, so focus does not jump away from the
                // list.
                if (keyEvent.OriginalSource is ListBoxItem) return;
                keyEvent.Handled = true;
                FocusUtil.MoveFocusToNext(this, () => OnFocusMoveOutside());
            }
        }

    }
}
