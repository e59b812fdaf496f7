/*
 * Hosts an order-template editor fragment: the constructor routes the embedded order control's
 * import and submit events to the view model, and LoadTemplate loads a template by id before
 * passing any handed-in orders and fee lines into it. Tree selection changes go to the view model.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.His.MenZhen.ViewModel;
using RenneZa.His.Models;
using RenneZa.His.Models.Db;
using RenneZa.His.Models.Model;

namespace RenneZa.His.MenZhen.Fragments.DoctorWorkstation
{
    public partial class MenZhenYiZhuMuBanWindow : FragmentList
    {
        public Action<List<MzYzRecViewModel>, List<MzYzCostRecViewModel>> ImportTemplate;

        /// <summary>The orders and fee lines handed in to be put into a template (将当前医嘱导入模板): copies join the first template loaded.</summary>
        public List<MzYzRecViewModel> HandedYzList;
        public List<MzYzCostRecViewModel> HandedYzfyList;
        public MenZhenYiZhuMuBanWindow()
        {
            InitializeComponent();
            Model.ModuleId = MODULE_ID;
            Model.Window = this;

            // Both control events end in the view model, so template import and submission run
            // there, not in this window.
            YzControl.ImportTemplate += Model.ImportTemplate;
            YzControl.SubmitYz += Model.SubmitTemplate;
        }

        public MenZhenYiZhuMuBanWindow(int type):this()
        {
            Model.Type = type;
        }

        /// <summary>加载模板
        /// </summary>
        public async Task LoadTemplate(string templateId,bool isUse)
        {
            // Awaiting the load first makes the handed-in lines land in the loaded template, not
            // before it.
            await YzControl.LoadTemplate(templateId,isUse);
            YzControl.Model.ImportTemplateAction(HandedYzList, HandedYzfyList);
            HandedYzList = null; // handed over once: the grid keeps them when the next template joins
            HandedYzfyList = null;
        }
        public static int MODULE_ID = 103000;

        /// <summary>
        /// 隐藏修改模式功能
        /// </summary>
        public void HidEditFunction(bool isEidt)
        {
            // HidEditButton takes a hide flag, so edit mode true passes false and keeps the
            // buttons.
            this.YzControl.HidEditButton(!isEidt);
        }

        protected override void OnFragmentLoaded(object sender, RoutedEventArgs e)
        {
            base.OnFragmentLoaded(sender, e);
            this.YzControl.Init(true);
            this.Model.InitData();
        }


        private void DETree_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            // A null selection casts to null and reaches OnSelectedItem unchanged.
            RenneZa.Controls.Component.WDTreeItem o = (RenneZa.Controls.Component.WDTreeItem)DETree.SelectedItem;
            Model.OnSelectedItem(o);
        }
    }
}
