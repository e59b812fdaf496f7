using RenneZa.Common;
using RenneZa.Common.Constant;
using RenneZa.Common.Controls;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.Controls;
using RenneZa.His.Common;
using RenneZa.His.Common.Fragments;
using RenneZa.His.Models.Db;
using RenneZa.His.YiBao.Util;
using RenneZa.His.ZhuYuan.Api;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using RenneZa.His.Models.Model;
using RenneZa.ThirdParty.Api;
using RenneZa.His.YiBao.Exceptions;
using RenneZa.Api.V2.His.Api;
using RenneZa.His.YiBao;
using RenneZa.Api.V2;
using RenneZa.Controls.Excel;
using RenneZa.ThirdParty.Interface.ElectronicInvoice;
using RenneZa.His.YiBao.Service;
using RenneZa.His.YiBao.Model;
using RenneZa.ThirdParty.Interface;
using RenneZa.ThirdParty.Interface.Pay;
using RenneZa.ThirdParty.Interface.ElectronicInvoice.Model;
namespace RenneZa.His.ZhuYuan.Fragments
{
    using His = RenneZa.His.Common.His;
public partial class ZhuYuanCostMgrFragmentVM : ModalViewModel
{
/// <summary>
/// Undoes a final settlement: insurance first, then the local record, then invoice and online
/// payment refunds. The last two run only if the local undo succeeds.
/// </summary>
public async void RefundSettlement() {
if (!His.HaveRight(HisSysRight.SYS_Right_5000000016)) {
WdWinUtils.Alert("操作错误", "没有退结算权限");
return;
}
var cost = this.Cost;
if (!cost.SettlementId.HasValue) {
ShowErrorMsg("无结算记录，可直接进行退号", IconType.Warning);
return;
}
var msg = "";
// A nonzero LeaveRefund means money goes back to the patient; otherwise the dialog shows the
// amount still owed.
if (cost.LeaveRefund != 0) {
msg = $"还需退款: {cost.LeaveRefund}";
} else {
msg = $"还需补缴: {cost.LeaveJiaoNa}";
}
var fragment = new RefundFgm($"请确定是否退结算。\n\n患者:{cost.Name}\n{msg}\n操作员:{His.his.UserName}\n时间:{DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")}\n", cost.PayType?.ToString(), 1);
if (!new FragmentDialogWindow(fragment).ShowDialog().GetValueOrDefault()) {
return;
}
var selPayType = fragment.ViewModel.SelPayType;
var remark = fragment.ViewModel.Remark;
long ssid;
try {
ssid = cost.SettlementId.Value;
Fragment.Loading?.Show($"正在取消 {cost.Name} 的结算...");
YbZyJsxx01 yb = null;
// The insurance undo runs before the local undo so its result, if any, can be passed to
// UndoSettlement.
if (YBCommUtil.IsYbPatient(cost.MedicalTypeCode.Value) && !string.IsNullOrEmpty(cost.YbSettlementNo)) {
Fragment.Loading?.Show($"正在取消 {cost.Name} 的社保结算...");
var ybPatient = await ZhuYuanCostApi.BuildYBPatientWithProperty(Domain, cost.RegisterId);
var ybContext = YBPanelVM.NewContext(null);
var ybService = YBService.New(cost.MedicalTypeCode.Value, ybContext);
//退结算医保
ybService.ZhuYuanJieSuanRefund(ybPatient);
if (ybContext.ContainsKey("undoResult")) {
yb = ybContext["undoResult"] as YbZyJsxx01;
}
}
await PatientCostApi.UndoSettlement(His.his.HospitalCode, cost.RegisterId, ssid, selPayType, remark, yb);
// Only the exact value "否" skips the invoice undo; any other value, including null, runs it.
if (!string.Equals(HisUtils.GetElectronicInvoiceParam(), "否")) {
// Invoice and payment refund failures are reported but do not undo the completed settlement.
try {
var info = new ReturnInvoiceInfo {
JieSuanID = ssid.ToString(),
InvoiceNo = cost.InvoiceNo,
Reason = "退结算："
};
InvoiceService.New().ZyJieSuanUndo(info);
} catch (Exception ex) {
WdWinUtils.Alert("电子发票退结算发生错误：" + ex.Message);
}
}
if (!string.IsNullOrEmpty(cost.PayOrderNo)) {
try {
bool result = await PayService.New(cost.SettlementPayType.GetValueOrDefault()).Refund(Fragment, cost.PayOrderNo);
// A false result is turned into an exception so it gets the same failure alert.
if (!result) {
throw new Exception("退结算失败:" + cost.PayOrderNo);
}
WdWinUtils.Alert("退款成功" + cost.PayOrderNo);
} catch (Exception ex) {
Console.WriteLine(ex.Message);
WdWinUtils.Alert("退款失败" + cost.PayOrderNo);
}
}
LoadData("");
} catch (YBException ex) {
WdWinUtils.Alert("取消结算失败:" + ex.Message);
} catch (Exception ex) {
WdWinUtils.Alert("取消结算失败:" + ex.Message);
} finally {
// Hides both loading indicators whichever way the undo ends.
Fragment.Loading?.Hide();
Loading?.Hide();
}
}
public async void LoadData(string patientCode = "") {
if (PatientFilterType == PatientFilterType.出院病人 || PatientFilterType == PatientFilterType.全部病人) {
IsShowChuYuan = Visibility.Visible;
} else {
IsShowChuYuan = Visibility.Collapsed;
}
try {
Dictionary<string, object> data = null;
// A nonblank patient code replaces every other filter with a code-or-name lookup; the audit flag
// and hospital code are sent either way.
if (string.IsNullOrWhiteSpace(patientCode)) {
// PatientCostType -1 means no cost-type filter and is sent as null.
data = new Dictionary<string, object>() {
{"PatientTeShuType",(int)PatientTeShuType},
{"PatientCostType",this.PatientCostType==-1?null:(int?)PatientCostType},
{"Key",Key},
{"ZhenDuan",ZhenDuan},
{"ZhuYuanKeshiId",ZhuYuanKeShiId},
{"ZhuYuanDoctorId",ZhuYuanDoctorId},
{"MenzhenDoctorId",MenZhenDoctorId },
{"OperatorId",OperatorId },
{"ZhenLiaoId",ZhenLiaoId},
{"PatientFilterType",(int)PatientFilterType},
{"Begin",Begin},
{"End",End},
{"PayType",PayType},
{"InsuType",InsuType},
{"AreaType",AreaType},
{"JieSuanAudit2ndEnable",JieSuanAudit2ndEnable?1 : 0 }
};
} else {
data = new Dictionary<string, object>() {
{"PatientCodeOrName",patientCode },
{"JieSuanAudit2ndEnable",JieSuanAudit2ndEnable?1 : 0 }
};
}
data["HospitalCode"] = His.his.HospitalCode;
WaitMessage = "正在查询数据......";
var list = await ZyRegisterInfoApi.ListPatientCost(data);
if (list != null) {
// Each insurance row starts its own background property load; the list is shown without waiting
// for them.
list.ForEach(cost => {
if (YBCommUtil.IsYbPatient(cost.MedicalTypeCode.GetValueOrDefault())) {
IsInitYBPatient(cost);
}
});
}
// If CostColorValue does not parse, no rows are highlighted. The test is inclusive: with a
// threshold of 5000, a balance of 5000 is highlighted.
if (decimal.TryParse(CostColorValue, out var cost1)) {
#if false // another version's row colour (PatientCostModel.RowColor, on the balance owed): the page marks rows by its colour filter through .4's MarkCostColor
list?.ForEach(cost => {
if (cost.LeaveJiaoNa >= cost1) {
cost.RowColor = "#ffcc33";
}
});
#else
list?.ForEach(cost => MarkCostColor(cost, cost1));
#endif
}
CostList = list;
} catch (Exception ex) {
ShowErrorMsg("查询出错:" + ex.Message, IconType.Warning);
} finally {
WaitMessage = null;
}
}
private async void IsInitYBPatient(PatientCostModel cost) {
// IsInitYB is null before loading. It is set before the first await so a repeated LoadData does
// not start a second load, and reset to null on failure so the next load retries.
if (cost.IsInitYB.HasValue)
return;
cost.IsInitYB = true;
try {
var ybCode = cost.MedicalTypeCode.Value;
var registerId = cost.RegisterId;
var propertyList = await YbTyScxxApi.ListPatientYbProperties(His.his.HospitalCode, cost.RegisterId, ybCode, cost.YbRegisterCode);
Dictionary<string, YBPropertyGroup<YBProperty>> map = new Dictionary<string, YBPropertyGroup<YBProperty>>();
#if false // another version's grouping (YbTyScxx.PatientId/PropertyCode/…, YBProperty.Id/PropertyVal/…, YBPropertyGroup as a dictionary): the program groups the rows by GroupId through .4's AddYbPropertyToGroup, as ZhuYuanCostApi.BuildYBPatientWithProperty does; the patient's own group is keyed by its register id
propertyList?.ForEach(prop => {
// Properties are grouped by patient, then by property code; repeated codes add to the same list.
if (!map.TryGetValue(prop.PatientId, out YBPropertyGroup<YBProperty> yBPropertyGroup)) {
yBPropertyGroup = new YBPropertyGroup<YBProperty>();
map.Add(prop.PatientId, yBPropertyGroup);
}
if (!yBPropertyGroup.TryGetValue(prop.PropertyCode, out var properties)) {
properties = new List<YBProperty>();
yBPropertyGroup[prop.PropertyCode] = properties;
}
properties.Add(new YBProperty() {
Id = prop.PropertyId,
PatientId = prop.PatientId,
PropertyCode = prop.PropertyCode,
PropertyColumn = prop.Column,
PropertyName = prop.PropertyName,
PropertyVal = prop.PropertyValue,
InputType = prop.InputType,
LoadDict = prop.LoadDict,
CRC = prop.CRC
});
});
#else
propertyList?.ForEach(prop => AddYbPropertyToGroup(map, prop));
#endif
cost.YiBaoProperties = YBService.New(ybCode).BuildShowProperties(map[registerId]?.Properties);
} catch (Exception e) {
cost.IsInitYB = null;
System.Console.WriteLine(e.Message);
}
}
}
}
