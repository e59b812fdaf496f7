/*
 * Shows the violation results of a smart prescription audit in a modal dialog. The parameterless
 * constructor builds the view and fills the view model with lookup tables. These tables turn code
 * strings into Chinese labels for the analysis result, the severity and the review type. The list
 * constructor chains to it and then gives the result list to the view model.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using RenneZa.Common.Fragments;
using RenneZa.ThirdParty.Api.Busi.MSISS.Dto;

namespace RenneZa.ThirdParty.Interface.SmartAudit.Fragments
{
    /// <summary>
    /// 合理用药智能审方违规详情展示
    /// </summary>
    public partial class ViolationInfoShowFrg : DialogFragmentModal
    {
        public ViolationInfoShowFrg()
        {
            InitializeComponent();

            // Init runs in both constructors, so the lookup tables and the default reason text
            // exist before any result list is assigned.
            Model.Init();
        }

        public ViolationInfoShowFrg(List<DAResultResp> resultLst) : this()
        {
            Model.ViolationList = resultLst;
        }
    }

    /// <summary>
    /// 合理用药智能审方违规详情展示ViewModel
    /// </summary>
    public class ViolationInfoShowVM : ModalViewModel
    {
        /// <summary>
        /// 危害分析
        /// </summary>
        public Dictionary<object, object> VolaAmtStasDict
        {
            get { return (Dictionary<object, object>)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 级别
        /// </summary>
        public Dictionary<object, object> SevDegDict
        {
            get { return (Dictionary<object, object>)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 类型
        /// </summary>
        public Dictionary<object, object> VolaBhvrTypeDict
        {
            get { return (Dictionary<object, object>)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 违规信息列表
        /// </summary>
        public List<DAResultResp> ViolationList
        {
            get { return (List<DAResultResp>)GetValue(); }
            set { SetValue(value); }
        }

        public DAResultResp ViolationItem
        {
            get { return (DAResultResp)GetValue(); }
            set { SetValue(value); }
        }

        public string DspoWayRea
        {
            get { return (string)GetValue(); }
            set { SetValue(value); }
        }

        public void Init()
        {
            // The keys are strings stored as object, so lookups need string codes. For example,
            // "1" finds 无法判定合理性, but the integer 1 finds nothing, because a boxed int never equals
            // a string key.
            VolaAmtStasDict = new Dictionary<object, object>()
            {
                { "0", "用药合理" },
                { "1", "无法判定合理性" }
            };

            SevDegDict = new Dictionary<object, object>()
            {
                { "1", "正常审核级" },
                { "2", "一般" },
                { "3", "严重" }
            };
            VolaBhvrTypeDict = new Dictionary<object, object>()
            {
                { "1", "规则审核级" },
                { "2", "专家审核级" }
            };
            // Init overwrites any earlier value with this fixed text, so calling Init again resets
            // the reason label.
            DspoWayRea = "医师处理理由";
        }

    }
}
