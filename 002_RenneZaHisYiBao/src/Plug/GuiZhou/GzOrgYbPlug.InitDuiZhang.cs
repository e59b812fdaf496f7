/*
 * Prepares the reconciliation screen for this plug. It starts a fresh context, then fills the
 * given view model with value maps taken from FieldValueMap and with patient field maps for the
 * HIS side and the YB result side. It attaches a new GzOrgDuiZhangPanel and binds the search,
 * undo, refund and delete commands to this class's handlers. It also supplies the parameters panel
 * for a context.
 */
using RenneZa.His.YiBao.Interface;
using RenneZa.His.YiBao.Plug.GuiZhou;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using RenneZa.Common.Command;
using System.Windows;
using System.Windows.Controls;
using RenneZa.His.YiBao.Model;
using RenneZa.His.YiBao.Fragments;
using RenneZa.His.YiBao.Plug.GuiZhou.Fragments;
using RenneZa.His.YiBao.Plug.GuiZhou.GzOrg.Fragments;

namespace RenneZa.His.YiBao.Plug.GuiZhou
{
	public partial class GzOrgYbPlug : YBBase
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void InitDuiZhang(YBDuiZhangVMBase vm)
		{
			// Init runs on a new YBContext first, before the view model is stored or any of its
			// maps and commands are set.
			Init(new YBContext());
			vm.IsHaveRefund = true;
			DuiZhangViewModel = vm;
			// Both lookups use the view model's property names as keys, so FieldValueMap needs
			// entries named "InsureTypeMap" and "QingSuanTypeMap".
			vm.InsureTypeMap = FieldValueMap[nameof(vm.InsureTypeMap)];
			vm.QingSuanTypeMap = FieldValueMap[nameof(vm.QingSuanTypeMap)];
			// Each key maps to the same name, and this one dictionary instance is passed to both
			// the patient map and the HIS result map.
			var patientMap = new Dictionary<string, string>
			{
				["身份证号"] = "身份证号",
				["有效证件类型"] = "有效证件类型",
				["证件号码"] = "证件号码",
				["姓名"] = "姓名",
				["出生日期"] = "出生日期",
				["性别"] = "性别",
				["民族"] = "民族",
				["文化程度"] = "文化程度",
				["人员类别"] = "人员类别",
				["联系电话"] = "联系电话",
				["地址"] = "地址",
				["所在区县"] = "所在区县",
				["单位名称"] = "单位名称",
				["新单位编码"] = "新单位编码",
				["证件类型"] = "证件类型",
				["特病单病种中心别名"] = "特病单病种中心别名",
				["账户年份"] = "账户年份"
			};
			vm.SetPatientFieldMap(patientMap);
			vm.SetHisResultPatientFieldMap(patientMap);
			// The YB result map is built separately: besides personal fields it also carries
			// registration fields such as the registration department, category and date.
			vm.SetYBResultPatientFieldMap(new Dictionary<string, string>
			{
				["身份证号"] = "身份证号",
				["人员编码"] = "人员编码",
				["社保卡卡号"] = "社保卡卡号",
				["姓名"] = "姓名",
				["性别半编码"] = "性别半编码",
				["出生日期"] = "出生日期",
				["民族"] = "民族",
				["参加工作时间"] = "参加工作时间",
				["人员状态"] = "人员状态",
				["异地标志"] = "异地标志",
				["人员生物特征码"] = "人员生物特征码",
				["查询类型"] = "查询类型",
				["人员持股人数"] = "人员持股人数",
				["历史性别"] = "历史性别",
				["行政区划代码"] = "行政区划代码",
				["是否在职"] = "是否在职",
				["交换日期时间"] = "交换日期时间",
				["险种类型"] = "险种类型",
				["人员基本属性"] = "人员基本属性",
				["参保地医疗就诊类型"] = "参保地医疗就诊类型",
				["经办机构编码"] = "经办机构编码",
				["地址"] = "地址",
				["个人编号"] = "个人编号",
				["账户可用标志"] = "账户可用标志",
				["单位类型"] = "单位类型",
				["孕产特病人员类别"] = "孕产特病人员类别",
				["单位编码"] = "单位编码",
				["人员类别"] = "人员类别",
				["现工作单位编码"] = "现工作单位编码",
				["单位名称"] = "单位名称",
				["票据号"] = "票据号",
				["账户共济年限"] = "账户共济年限",
				["医保封闭码"] = "医保封闭码",
				["外倾类型"] = "外倾类型",
				["工伤确认类型"] = "工伤确认类型",
				["公务员标志"] = "公务员标志",
				["项目适用范围"] = "项目适用范围",
				["左靠类型"] = "左靠类型",
				["特检特殊病种"] = "特检特殊病种",
				["残疾人证等级"] = "残疾人证等级",
				["餐饮业类型"] = "餐饮业类型",

				["挂号科室编码"] = "挂号科室编码",
				["挂号科室名称"] = "挂号科室名称",
				["医疗类别"] = "医疗类别",
				["挂号类别"] = "挂号类别",
				["挂号日期"] = "挂号日期",
				["特病单病种中心别名"] = "特病单病种中心别名"
			});
			var duiZhangPanel = new GzOrgDuiZhangPanel();
			// Keeps the panel's Model so its DuiZhangCommand, set below, runs DoDuiZhang.
			DuiZhangPanelVM = duiZhangPanel.Model;
			vm.SetDuiZhangPanel(duiZhangPanel);
			// The command parameter is ignored, and ShowDuiZhang is always called with null.
			vm.SearchCommand = new ActionCommand(o => ShowDuiZhang(null), 500L);
			vm.JieSuanUndoCommand = new ActionCommand(OnDuiZhangJieSuanUndoCommand, 500L);
			vm.JieSuanRefundCommand = new ActionCommand(OnDuiZhangJieSuanRefundCommand, 500L);
			vm.DeleteChuYuanCommand = new ActionCommand(OnDuiZhangDeleteChuYuanCommand, 500L);
			vm.DeleteRuYuanCommand = new ActionCommand(OnDuiZhangDeleteRuYuanCommand, 500L);
			duiZhangPanel.Model.DuiZhangCommand = new ActionCommand(o => DoDuiZhang(), 500L);
			// The empty-string key stands for "unassigned", and setting GuiShuType to "" selects
			// it by default.
			vm.GuiShuTypeMap = new Dictionary<string, string>{{"", "未归属"}, {"1", "省级"}, {"2", "市级"}, {"3", "区级"}};
			vm.GuiShuType = "";
		}

		/// <summary>
		/// Ignores data and returns a new GzWelriRenParamsPanel on every call.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public override YBContextPanel BuildContextPanel(object data = null) => new GzWelriRenParamsPanel();
	}
}
