/*
 * View-model commands for an outpatient settlement list: refund, prescription and settlement-bill
 * printing, medical-insurance and electronic-invoice menu actions, and start-up loading of lookup
 * tables. Init fills four code-to-name dictionaries (department, doctor, cost type, sex), and both
 * print methods read them to turn the selected row's codes into display names. Both print methods
 * and the refund act on SelJieSuanItem, the currently selected settlement row. The print handlers
 * catch every exception and show it as a warning, so a lookup miss cancels the print instead of
 * crashing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using RenneZa.Common;
using RenneZa.Common.Command;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.His.Common;
using RenneZa.His.Common.Helper;
using RenneZa.Api.V2;
using RenneZa.His.MenZhen.ViewModel;
using RenneZa.His.Models;
using System.Collections;
using RenneZa.Calling.Core;
using RenneZa.ThirdParty.Api;
using RenneZa.Admin;
using RenneZa.His.YiBao;
using Newtonsoft.Json.Linq;
using Renneza.Service.Client;
using System.Net.Http;

namespace RenneZa.His.MenZhen.Fragments
{
public partial class MenZhenZongHeGuangLiViewModel : ListViewModel<object>
{
/// <summary>
/// Kept in the base-class value store under the key "CommandTuiFei"; the getter casts, so whatever
/// is stored there must be an ActionCommand.
/// </summary>
public ActionCommand CommandTuiFei
{
get { return (ActionCommand)GetValue("CommandTuiFei"); }
set
{
    SetValue(value, "CommandTuiFei");
}
}
public ActionCommand ExcelCommand
{
    get { return (ActionCommand)GetValue("ExcelCommand"); }
    set
    {
        SetValue(value, "ExcelCommand");
    }
}
/// <summary>
/// Each read of this getter builds a new ActionCommand around KaiHongChongLan with the argument
/// 500, so a binding gets a fresh instance on every read.
/// </summary>
public ICommand CommandMenu
{
    get { return new ActionCommand(KaiHongChongLan, 500); }
}
/// <summary>
/// 处方打印命令
/// </summary>
public ICommand CommandPrintChuFang
{
    get { return new ActionCommand(OnPrintChuFang, 500); }
}
/// <summary>
/// 结算票据打印命令
/// </summary>
public ICommand CommandJieSuanInfoPrint
{
    get { return new ActionCommand(OnJieSuanInfoPrint, 500); }
}

/// <summary>
/// 页面数据初始化
/// </summary>
public async void Init()
{
    // Loads the four lookup tables one after another, each awaited before the next. A row whose
    // key is a duplicate or missing makes Add or the indexer throw; that row alone is skipped with
    // a warning, so the first entry for a key wins. Failures of the requests themselves are not
    // caught in this async void method.
    KsDict = new Dictionary<Object, Object>();
    var debt = await Renneza.Service.Client.ServiceRequestV2.Get("/renneza.his/context/pass/zd_his_depts").RequestAsync();
    debt.List<Dictionary<string, object>>().ForEach(a => { try { KsDict.Add(a["keshi"], a["name"]); } catch (Exception e) { Messager.Warning(e.Message); } });

    DoctorDict = new Dictionary<Object, Object>();
    var dotorDict = await Renneza.Service.Client.ServiceRequestV2.Get("/renneza.his/context/pass/zd_his_doctors").RequestAsync();
    dotorDict.List<Dictionary<string, object>>().ForEach(a => { try { DoctorDict.Add(a["ysh"], a["name"]); } catch (Exception e) { Messager.Warning(e.Message); } });

    PatientCostTypeDcit = new Dictionary<Object, Object>();
    var cost = await Renneza.Service.Client.ServiceRequestV2.Get("/renneza.his/context/pass/zd_costtypes").RequestAsync();
    cost.List<Dictionary<string, object>>().ForEach(a => { try { PatientCostTypeDcit.Add(a["costtype"], a["name"]); } catch (Exception e) { Messager.Warning(e.Message); } });

    SexDict = new Dictionary<Object, Object>();
    var sexDict = await Renneza.Service.Client.ServiceRequestV2.Get("/renneza.his/context/pass/zd_xingbies").RequestAsync();
    sexDict.List<Dictionary<string, object>>().ForEach(a => { try { SexDict.Add(a["id"], a["name"]); } catch (Exception e) { Messager.Warning(e.Message); } });

    // After the tables, posts the current doctor id and reads the "id" field of the reply; a blank
    // value shows nothing, any other text is shown as an info message.
    var res = (await Renneza.Service.Client.ServiceRequestV2.Post("/nisa/authorization/get_noticepayment")
            .Add("doctor", RenneZa.His.Common.His.his.DoctorIdString)
            .Json().RequestAsync()).One<string>("id");

    if (string.IsNullOrWhiteSpace(res)) { return; }
    Messager.Info(res);
}


/// <summary>
/// Sends a synchronous request that replaces invoice number oldfp with newfp for the given serial
/// and outpatient id, and returns only the response Status; flag is passed through unchanged.
/// </summary>
public bool SaveNewFPcode(short fptype, string oldfp, string newfp, string sno, string code, int flag)
{
    var resp = Renneza.Service.Client.ServiceRequestV2.Post("/renneza.his/pass/zy/update_fp").Json()
        .Add("fptype", fptype)
        .Add("fpno", oldfp)
        .Add("newfpno", newfp)
        .Add("sno", sno)
        .Add("menzhen", code)
        .Add("flag", flag)
        .Request("", true, 1);

    return resp.Status;
}

/// <summary>
/// 医保子菜单流程
/// </summary>
/// <param name="type">医保子菜单名称</param>
/// <param name="jieSuanInfo">要结算的账单项</param>
private async void YiBaoMenuProcess(string type, MzSettPatientInfoViewModel jieSuanInfo)
{
    // With no insurance provider instance the menu does nothing. Only "ReadCardSTD" is handled;
    // any other name throws, and because the method is async void the caller cannot catch that
    // with its own try.
    var provider = YbCommonMan.Instance;
    if (provider == null) return;

    switch (type)
    {
        case "ReadCardSTD":
            var reply = await provider.CallYbMethod("5213000", new JObject { { "no_interface_code", "661104" } });
            // A nonzero infcode means the call failed, and err_msg from the reply becomes the
            // exception text.
            if (reply["infcode"].Value<int>() != 0)
                throw new Exception("阿里医保电子票据的信息获取失败，" + reply["err_msg"]);
            // The first entry of setlinfo is kept in the static YbCommonMan.YBBase, where other
            // code using YbCommonMan can read it; an empty array makes ElementAt throw.
            YbCommonMan.YBBase = reply["setlinfo"].Value<JArray>().ElementAt(0);
            // Swaps the row's old invoice number Rp_NoOnce for the returned ticket_code with flag
            // 0; the reply's err_msg is shown only when the update reports success.
            if (SaveNewFPcode((short)jieSuanInfo.Billing, jieSuanInfo.Rp_NoOnce, YbCommonMan.YBBase["ticket_code"].Value<string>(),
                    jieSuanInfo.Sno, jieSuanInfo.Id, 0)) MessageBox.Show(reply["err_msg"].ToString());

            break;
        default:
            throw new Exception("暂不支持此菜单");
    }
}

/// <summary>
/// "Printing" sends the row's Rp_NoOnce as ticket_code with status "0" and ignores the reply; other
/// names throw.
/// </summary>
private async void ElectronicInvoiceMenuProcess(string type, MzSettPatientInfoViewModel jieSuanInfo)
{
    var provider = YbCommonMan.Instance;
    if (provider == null) return;
    switch (type)
    {
        case "Printing":
            await provider.CallYbMethod("7093101", new JObject
            {
                { "ticket_code", jieSuanInfo.Rp_NoOnce },
                { "ticket_status", "0" }
            });
            break;
        default:
            throw new Exception("暂不支持此菜单");
    }
}
/// <summary>
/// 查询
/// </summary>
/// <param name="obj"></param>
internal async void OnCommandQuery(object obj)
{
    try
    {
        // The continuation shows a faulted load in a message box and itself completes normally, so
        // awaiting it never rethrows; the catch only sees exceptions thrown before the task is
        // returned.
        Task task = LoadJieSuanData();
        await task.ContinueWith((t) => { if (t.IsFaulted) MessageBox.Show(t.Exception.Message); });
    }
    catch (Exception e)
    {
        Messager.Warning(e.Message);
    }
}

internal async void OnCommandTuiFei(object obj)
{
    try
    {
        // Refunds the selected row with an empty reason and pay type "ZF01"; a null selection is
        // passed on as is.
        await MzJieSuanRefund(jieSuanItem: SelJieSuanItem, reason: "", payType: "ZF01");
    }
    catch (Exception e)
    {
        Messager.Warning(e.Message);
    }
}

#region 结算信息打印

/// <summary>
/// 打印处方（医嘱）
/// </summary>
/// <param name="pram"></param>
private void OnPrintChuFang(object pram)
{
    #region MyRegion

    if (SelJieSuanItem == null)
    {
        Messager.Warning("请先选择一行账单结算信息");
        return;
    }
    MzSettPatientInfoViewModel item = SelJieSuanItem;
    #endregion
    // Comparing via ToString accepts both numeric and text status; for anything but "1" the user
    // must confirm, and declining aborts the print.
    if (!string.Equals(item.PrescriptStatus.ToString(), "1"))
    {
        if (!WdWinUtils.WinConfirm("是否改结算日期（要改时间范围内处方显示未结算）")) return;
    }

    try
    {
        Dictionary<string, Object> parameterList = new Dictionary<string, Object>();
        // The indexer throws KeyNotFoundException for an unknown doctor code, which the catch
        // below turns into a warning, and nothing is printed. The sex and cost-type lookups behave
        // the same way.
        parameterList.Add("doctor", DoctorDict[item.PrescribeDoctor]);
        // The department code is converted to long with 0 as fallback, so "abc" becomes 0; a code
        // not in the table prints an empty name.
        parameterList.Add("ksmc", KsDict.ContainsKey(NumberUtil.ToLong(item.PrescriptDept, 0)) ? KsDict[NumberUtil.ToLong(item.PrescriptDept, 0)] : "");        //科室名称
        // Strips either case of the prefix, e.g. "NO.123" becomes "123".
        parameterList.Add("regid", item.Id.Replace("NO.", "").Replace("No.",""));                     //病历号                
        parameterList.Add("hzxm", item.PatientName);                     //姓名                
        parameterList.Add("hzxb", SexDict[item.PatientSex]);                      //性别
        parameterList.Add("nl", item.PatientAge);                        //年龄
        // The cost-type table is looked up by the string form of the code.
        parameterList.Add("zxmc", PatientCostTypeDcit[item.MedicalTypeCode.ToString()]);
        parameterList.Add("rycwh", item.PersonCode);
        parameterList.Add("kxrq", item.RecDate);
        parameterList.Add("dz", item.DiseaseName);                     //诊断名称
        parameterList.Add("zhdz", item.Address);                           //地址
        parameterList.Add("total", item.TotalMoney);                  //合计
        // Only a parameter value of exactly "1" selects the hospital heading; any other value,
        // including the empty default, selects the company heading.
        if (!string.Equals(HisModule.HisParam(ModuleId, HisSysParam.SYS_PA_100026, ""), "1"))
        {
            parameterList["factnm"] = "******公司";
        }
        else
        {
            parameterList["factnm"] = "******医院";
        }
        parameterList["extmz"] = "门诊号";
        parameterList["__ybid"]= HisModule.HisParam(ModuleId, HisSysParam.SYS_PA_100024, "");
        parameterList["__regid"] = item.RegisterId;

        // Equals(object, object) is true only when Kind is the string "1", which selects the
        // doctor templates; any other Kind, including a non-string value, uses the plain
        // templates.
        if (!Equals(item.Kind, "1"))
        {
            // Parameter SYS_PA_100087 set to "1" picks the "long" variant of each template.
            if (string.Equals(HisModule.HisParam(ModuleId, HisSysParam.SYS_PA_100087, ""), "1"))
            {
                ReportHelper.Print(HisModule.HisReport(ModuleId, "Prt_chufango_dylong",""), parameterList, true);
            }
            else
            {
                ReportHelper.Print(HisModule.HisReport(ModuleId, "Prt_chufango_dy", ""), parameterList, true);
            }
            
        }
        else
        {
            if (string.Equals(HisModule.HisParam(ModuleId, HisSysParam.SYS_PA_100087, ""), "1"))
            {
                ReportHelper.Print(HisModule.HisReport(ModuleId, "Prt_chufangdoc_dylong", ""), parameterList, true);
            }
            else
            {
                ReportHelper.Print(HisModule.HisReport(ModuleId, "Prt_chufangdoc_dy", ""), parameterList, true);
            }
        }
    }
    catch (Exception e)
    {
        Messager.Warning(e.Message);
    }
}

private void OnJieSuanInfoPrint(object obj)
{
    #region MyRegion

    if (SelJieSuanItem == null)
    {
        Messager.Warning("请先选择一行账单结算信息");
        return;
    }
    MzSettPatientInfoViewModel item = SelJieSuanItem;
    #endregion

    // Records whether the user confirmed printing for an unsettled row; it reaches the report as
    // "ischarg" "1" or "0".
    bool ischg = false;
    if (!string.Equals(item.PrescriptStatus.ToString(), "1"))
    {
        if (!WdWinUtils.WinConfirm("是否改结算日期（要改时间范围内收费显示未收费）")) return;
        ischg = true;
    }
    try
    {
        Dictionary<string, Object> para = new Dictionary<string, Object>();
        // Same lookups and fallbacks as the prescription print, so an unknown doctor, sex or
        // cost-type code cancels this print too.
        para.Add("ksmc", KsDict.ContainsKey(NumberUtil.ToLong(item.PrescriptDept, 0)) ? KsDict[NumberUtil.ToLong(item.PrescriptDept, 0)] : "");
        para.Add("doctor", DoctorDict[item.PrescribeDoctor]);
        para.Add("regid", item.Id.Replace("NO.", "").Replace("No.", ""));
        para.Add("hzxm", item.PatientName);
        para.Add("hzxb", SexDict[item.PatientSex]);
        para.Add("nl", item.PatientAge);
        para.Add("zxmc", PatientCostTypeDcit[item.MedicalTypeCode.ToString()]);
        para.Add("rycwh", item.PersonCode);
        para.Add("kxrq", item.RecDate);
        para.Add("dz", item.DiseaseName);
        para.Add("zhdz", item.Address);
        para.Add("total", item.TotalMoney);
        para.Add("extmz", "门诊号");
        // The insurance hospital code comes from the global his object rather than from the row.
        para["__ybhoscode"] = Common.His.his.YBHospitalCode;
        para["__regid"]= item.RegisterId;
        para["__ybid"] = HisModule.HisParam(ModuleId, HisSysParam.SYS_PA_100024, "");
        para["ischarg"] = ischg ? "1" : "0";
        // Unlike the prescription print, a single template is used regardless of Kind or the
        // long-format parameter.
        ReportHelper.Print(HisModule.HisReport(ModuleId, "Prt_jiesuan_dy", ""), para, true);
    }
    catch (Exception e)
    {
        Messager.Warning(e.Message);
    }
}


/// <summary>
/// 普通发票处理
/// </summary>
/// <param name="isPreview"></param>
/// <param name="jieSuanInfo"></param>
private async void OrdinaryInvoiceProcess(bool isPreview, MzSettPatientInfoViewModel jieSuanInfo)
{
    //暂无此上传接口
    return;
}

#endregion
}
}
