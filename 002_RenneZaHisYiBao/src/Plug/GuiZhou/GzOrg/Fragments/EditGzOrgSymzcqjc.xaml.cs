/*
 * Backs a modal form with a name, creator and operator identity fields and a date range. Every
 * property except Name validates in its setter: strings are flagged when null or empty and dates
 * when unset. The constructor only sets the title, so these checks run only once something assigns
 * the properties.
 */
using System;
using RenneZa.Common.Fragments;
using RenneZa.Common.Model;

namespace RenneZa.His.YiBao.Plug.GuiZhou.GzOrg.Fragments
{
    public class EditGzOrgSymzcqjcVM : ModalViewModel
    {
        public EditGzOrgSymzcqjcVM()
        {
            Title = "贵州省医疗保障局授权委托办理委托书";
           
        }

        #region 绑定的属性
        public string Name { get => GetString(); set => SetValue(value); }
        /// <summary>
        /// The ID setters share one message, and so do the name setters. The last argument names
        /// the property, so each error goes to its own field.
        /// </summary>
        [Validate]
        public string crterId { get => GetString(); set { SetValue(value); Validate(!string.IsNullOrEmpty(value), "未获取到操作员ID", "crterId"); } }
        [Validate]
        public string crterName { get => GetString(); set { SetValue(value); Validate(!string.IsNullOrEmpty(value), "未获取到操作员姓名", "crterName"); } }
        [Validate]
        public string opterId { get => GetString(); set { SetValue(value); Validate(!string.IsNullOrEmpty(value), "未获取到操作员ID", "opterId"); } }
        [Validate]
        public string opterName{ get => GetString(); set { SetValue(value); Validate(!string.IsNullOrEmpty(value), "未获取到操作员姓名", "opterName"); } }
        [Validate]
        public DateTime? begndate { get => GetValue<DateTime?>(); set { SetValue(value); Validate(value.HasValue, "起始日期", "begndate"); } }
        [Validate]
        public DateTime? enddate { get => GetValue<DateTime?>(); set { SetValue(value); Validate(value.HasValue, "结束日期", "enddate"); } }
        #endregion
    }
    /// <summary>
    /// EditGzOrgSymzcqjc.xaml 的交互逻辑
    /// </summary>
    public partial class EditGzOrgSymzcqjc : DialogFragmentModal
    {
        public EditGzOrgSymzcqjc()
        {
            InitializeComponent();
        }
    }
}
