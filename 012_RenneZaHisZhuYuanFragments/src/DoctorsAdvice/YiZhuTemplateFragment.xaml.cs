/*
 * Shows a list fragment for one doctor's-advice template. The constructor stores the template info
 * and its advice records, and links the model's save-success callback to this fragment. The model
 * receives that data only when the fragment loads, after the base loading has run. When the model
 * reports a successful save, the fragment passes it on to ActionFragmentSuccess if the caller has
 * set one.
 */
using System;
using System.Windows;
using System.Collections.ObjectModel;
using System.Windows.Controls;
using System.CodeDom.Compiler;
using System.Dynamic;
using RenneZa.Common;
using RenneZa.Common.Controls;
using RenneZa.Common.Fragments;
using RenneZa.Common.Model.View;
using RenneZa.His.Models;
using RenneZa.His.Models.Db;
using RenneZa.His.Models.View;
using RenneZa.His.ZhuYuan;
using Newtonsoft.Json;

namespace RenneZa.His.ZhuYuan.Fragments.DoctorsAdvice
{
    /// <summary>
    /// YiZhuTemplateFragment.xaml 的交互逻辑
    /// </summary>
    public partial class YiZhuTemplateFragment : FragmentList
    {
        public static int MODULE_ID = 805110;

        /// <summary>
        /// 添加成功后执行的方法
        /// </summary>
        public Action ActionFragmentSuccess { get; set; }

        /// <summary>
        /// 模板信息
        /// </summary>
        ZyDictYzModelInfo templateInfo;

        /// <summary>
        /// 医嘱模板数据
        /// </summary>
        ObservableCollection<PatientYiZhuRec> yzTemplateDatas;

        public YiZhuTemplateFragment(ZyDictYzModelInfo templateInfo, ObservableCollection<PatientYiZhuRec> yzTemplateDatas)
        {
            InitializeComponent();
            Model.ModuleId = MODULE_ID;
            Model.Fragment = this;
            this.templateInfo = templateInfo;
            this.yzTemplateDatas = yzTemplateDatas;

            Model.Title = "医嘱模板-休息性";

            // The lambda calls the instance method, which reads ActionFragmentSuccess at call
            // time, so a handler set after construction still runs.
            Model.SaveTemplateSuccess = () =>
            {
                SaveTemplateSuccess();
            };
        }

        protected override void OnFragmentLoaded(object sender, RoutedEventArgs e)
        {

            base.OnFragmentLoaded(sender, e);
            // The stored template data is handed to the model here, after base loading, rather
            // than in the constructor.
            Model.InitDatas(templateInfo, yzTemplateDatas);
        }

        /// <summary>
        /// 保存模板成功后，执行回调
        /// </summary>
        private void SaveTemplateSuccess()
        {
            // With no handler assigned, a successful save does nothing here instead of throwing.
            if (null != ActionFragmentSuccess)
            {
                ActionFragmentSuccess();
            }
        }
    }
}
