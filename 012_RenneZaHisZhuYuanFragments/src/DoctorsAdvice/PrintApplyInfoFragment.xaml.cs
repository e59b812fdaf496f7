/*
 * Shows a list of advice records for printing. The constructor works on a converted copy of each
 * record and pre-selects those sent today. It also builds a department code-to-name lookup and
 * stores the apply type on the model. Loading the view asks the model to initialise its data.
 * Closing it saves the pager settings to configuration.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using RenneZa.His.Common;
using RenneZa.His.Common.HisCache;
using RenneZa.His.Common.Util;
using System.Windows.Controls;
using RenneZa.Common.Fragments;
using RenneZa.His.Models.Db;
using RenneZa.His.Models.View;
using Renneza.Service.Client.Data;
using RenneZa.Common.Util;

namespace RenneZa.His.ZhuYuan.Fragments.DoctorsAdvice
{
    /// <summary>
    /// 打印申请单界面
    /// </summary>
    public partial class PrintApplyInfoFragment : FragmentList
    {
        public static int MODULE_ID = 804008;
        public PrintApplyInfoFragment()
        {
            InitializeComponent();
            this.Model.ModuleId = MODULE_ID;
        }
        /// <summary>
        /// 入口界面
        /// </summary>
        public PrintApplyInfoFragment(List<PatientYiZhuRec> applyDatas, string applyType) : this()
        {
            var newApplyData = new List<PatientYiZhuRec>();
            foreach (var o in applyDatas)
            {
                // Each record goes through TransExp, and only the result is flagged and collected,
                // so the IsSelected changes land on these results.
                var newo = TransExp<PatientYiZhuRec, PatientYiZhuRec>.Trans(o);
                // Only SendDate's formatted text is cut to its first 10 characters before it is
                // compared with today's formatted date.
                if (DateTime.Now.ToString(DateTimeUtil.DateFormatShort).Equals(
                    newo.SendDate.ToString(DateTimeUtil.DateFormatShort).Substring(0, 10)))
                {
                    newo.IsSelected = true;
                }
                else
                    newo.IsSelected = false;
                newApplyData.Add(newo);
            }
            List<dynamic> deptData =
                HisLocalCacheUtil.LoadTableData(HisLocalCacheUtil.Department);
            // ToDictionary throws if two departments share a code.
            Model.DeptDatas = deptData.ToDictionary(k => k.Code, v => v.Name);
            this.Model.ApplyPrintDatas = newApplyData;
            Model.ApplyType = applyType;
            // True only when the apply type is exactly "0".
            Model.IsJianYan = "0".Equals(applyType);
        }

        
        protected override void OnFragmentLoaded(object sender, RoutedEventArgs e)
        {
            base.OnFragmentLoaded(sender, e);
            Model.InitData();
        }

        /// <summary>
        /// 页面关闭事件
        /// </summary>
        public override void OnClosed(EventArgs e)
        {
            // Stored as direction, flag and size joined by "|", in that order.
            string itemStr = Model.PagerDirection + "|" + Model.PageFlag + "|" + Model.SizeOfPager;
            HisConfiguration.SetConfig(CacheConstant.ZyYjApplyPrintSetting, itemStr);
            base.OnClosed(e);
        }
    }

}
