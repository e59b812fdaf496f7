/*
 * A list fragment that hosts the embedded FareTemplate panel and joins the two view models. Its
 * own Model receives the panel's model as TemplateModel, and the panel and its model point back to
 * this fragment with template editing switched on.
 */
using System.Windows;
using RenneZa.Common;
using RenneZa.Common.Fragments;
using RenneZa.Controls;
using RenneZa.His.Models.Db;
using RenneZa.His.ZhuYuan.Fragments.Fare;

namespace RenneZa.His.ZhuYuan.Common
{
    /// <summary>
    /// 费用模板管理
    /// </summary>
    public partial class FareTemplateMangFragment : FragmentList
    {
        public static int MODULE_ID = 805200;
        public FareTemplateMangFragment()
        {
            InitializeComponent();

            Model.ModuleId          = MODULE_ID;

            Model.Fragment          = this;
            Model.TemplateModel     = FareTemplate.Model;

            FareTemplate.ParentFragment  = this;
            FareTemplate.Model.Fragment  = this;
            FareTemplate.Model.IsTemplateEdit = true;
        }

        protected override void OnFragmentLoaded(object sender, RoutedEventArgs e)
        {
            base.OnFragmentLoaded(sender, e);
            // Commands are built here rather than in the constructor, so CommandAddTemplate and
            // the others stay null until the fragment has loaded.
            Model.InitCommand();
        }
    }
}
