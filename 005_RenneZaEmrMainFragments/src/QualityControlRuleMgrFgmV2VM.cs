/*
 * Backs the rule management screen by loading the current hospital's quality-control rules into
 * RuleList and offering add, edit, delete and refresh commands. Rule holds the selected row that
 * edit and delete act on. Add and edit open an EditRuleFgmV2 dialog, copy its fields into a new
 * QcCaseCheck record and send it to the auto API. Each successful add, edit or delete reloads the
 * list through LoadData. The hosting fragment calls Init once, after setting ModuleId and
 * Fragment.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using RenneZa.Api.V2.Emr.Api;
using RenneZa.Api.V2.Emr.Api.Auto;
using RenneZa.Common.Command;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.Emr.Main.Fragments.BingLiSystemSettings;
using RenneZa.Emr.Main.Fragments.QualityControl;
using RenneZa.Emr.Models.Db;
using RenneZa.Emr.Models.Model;
using RenneZa.His.Common;
namespace RenneZa.Emr.Main.Fragments
{
/// <summary>
/// 质控规则管理视图模型
/// </summary>
public class QualityControlRuleMgrFgmV2VM : ModalViewModel
{
    private Fragment fragment;
    /// <summary>
    /// Each command is wired to its private handler, and all four handlers ignore the command
    /// parameter.
    /// </summary>
    public QualityControlRuleMgrFgmV2VM()
    {
        
        //创建规则
        this.AddRuleCommand = new ActionCommand(OnAddRuleCommand);
        //编辑规则
        this.EditRuleCommand = new ActionCommand(OnEditRuleCommand);
        //删除选择的规则
        this.DeleteRuleCommand = new ActionCommand(OnDeleteRuleCommand);
        //刷新加载
        this.RefreshCommand = new ActionCommand(OnRefreshCommand);
    }
    
    /// <summary>
    /// 当前Fragment
    /// </summary>
    public Fragment Fragment
    {
        get
        {
            return fragment;
        }
        internal set
        {
            fragment = value;
        }
    }
    
    /// <summary>
    /// 创建规则
    /// </summary>
    public ICommand AddRuleCommand
    {
        get
        {
            return (ICommand)GetValue();
        }
        set
        {
            SetValue(value);
        }
    }
    
        /// <summary>
    /// 编辑规则
    /// </summary>
    public ICommand EditRuleCommand
    {
        get
        {
            return (ICommand)GetValue();
        }
        set
        {
            SetValue(value);
        }
    }
        /// <summary>
    /// 删除规则
    /// </summary>
    public ICommand DeleteRuleCommand
    {
        get
        {
            return (ICommand)GetValue();
        }
        set
        {
            SetValue(value);
        }
    }
    
    /// <summary>
    /// 刷新
    /// </summary>
    public ICommand RefreshCommand
    {
        get
        {
            return (ICommand)GetValue();
        }
        set
        {
            SetValue(value);
        }
    }
    
    /// <summary>
    /// 规则列表
    /// </summary>
    public List<QcCaseCheckModel> RuleList
    {
        get
        {
            // The whole list is replaced on every reload rather than edited in place.
            return (List<QcCaseCheckModel>)GetValue();
        }
        set
        {
            SetValue(value);
        }
    }

    /// <summary>
    /// 选择的规则
    /// </summary>
    public QcCaseCheckModel Rule
    {
        get
        {
            // Null when nothing is selected, and edit and delete both check this before doing
            // anything.
            return (QcCaseCheckModel)GetValue();
        }
        set
        {
            SetValue(value);
        }
    }

    
    //加载界面，请在主界面调用该方法
    public void Init()
    {
        try
        {
            // The busy text is set before loading and cleared in the finally block, whether
            // loading succeeds or fails.
            WaitMessage = "正在加载规则，请稍候……";
            LoadData();
        }
        catch(Exception e)
        {
            ShowErrorMsg("加载数据失败，原因：" + e.Message, IconType.Error);
        }
        finally
        {
            WaitMessage = null;
        }
    }
    //加载数据
    private void LoadData()
    {
        try
        {
            // LoadRuleData is async void, so this catch only sees exceptions thrown before its
            // first await. API failures are reported inside LoadRuleData itself.
            LoadRuleData();
        }
        catch(Exception e)
        {
            ShowErrorMsg("加载数据失败，原因：" + e.Message, IconType.Error);
        }
    }
    
    //加载规则数据
    private async void LoadRuleData()
    {
        try
        {
            // Fetches every rule for the current hospital code. On failure the error is shown and
            // RuleList keeps its previous contents.
            this.RuleList = await QcCaseCheckApi.List(RenneZa.His.Common.His.his.HospitalCode);
        }
        catch(Exception e)
        {
            ShowErrorMsg("加载规则数据失败，原因：" + e.Message, IconType.Error);
        }
    }

    // 刷新
    private void OnRefreshCommand(object obj)
    {
        LoadData();
    }
    
    //删除规则
    private async void OnDeleteRuleCommand(object obj)
    {
        //如果没选择规则则报错返回
        if (Rule == null)
        {
            ShowErrorMsg("请选择待删除规则！", IconType.Error);
            return;
        }
        
        // Only an explicit Yes continues, and any other answer leaves the rule untouched.
        if (WdWinUtils.AskYesNo("确认要删除质控规则 " + Rule.Name + " ？", "确认要删除？") !=
            MessageBoxResult.Yes)
        {
            return;
        }
        //调用API删除
        try
        {
            // Deletes by the record's Id, not its RuleId. The list is reloaded only when the
            // delete call completes without throwing.
            await QcCaseCheckAutoApi.Delete(Rule.Id);
            LoadData();
        }
        catch(Exception e)
        {
            ShowErrorMsg("删除规则失败，原因：" + e.Message, IconType.Error);
        }
    }

    //编辑所选规则
    private async void OnEditRuleCommand(object obj)
    {
        //如果没选择规则则报错返回
        if (Rule == null)
        {
            ShowErrorMsg("请选择待删除规则！", IconType.Error);
            return;
        }
        
        //弹出窗体编辑规则
        var fgm = new EditRuleFgmV2();
        // Prefills the dialog from the selected row, where the row's RuleId goes into the dialog's
        // Id. The record's own Id stays on Rule for the update below.
        fgm.Model.Id = Rule.RuleId;
        fgm.Model.Name = Rule.Name;
        fgm.Model.StandardDocID = Rule.StandardId;
        fgm.Model.StandardDocName = Rule.StandardName;
        // The casts narrow WarnHour and OverTime to int for the dialog's fields.
        fgm.Model.BeforeTime = (int)Rule.WarnHour;
        fgm.Model.DelayTime = (int)Rule.OverTime;
        fgm.Model.IsLockOnOvertime = Rule.AutoLock;
        fgm.Model.MessageInfo = Rule.WarnMessage;
        fgm.Model.Remark = Rule.Remark;
        //如果没有确认则退出
        if (!new FragmentDialog(fgm).ShowDialog().GetValueOrDefault())
        {
            return;
        }
        //构建数据库对应的数据将数据更新到库中
        var ruleData = new QcCaseCheck();
        // Reuses the selected record's Id so the update targets the existing row. The other values
        // come from the dialog, HospCode is the current hospital and IsEnable is forced to true.
        ruleData.Id = Rule.Id;
        ruleData.RuleId =  fgm.Model.Id;
        ruleData.WarnHour = fgm.Model.BeforeTime;
        ruleData.OverTime = fgm.Model.DelayTime;
        ruleData.AutoLock = fgm.Model.IsLockOnOvertime;
        ruleData.WarnMessage = fgm.Model.MessageInfo;
        ruleData.Remark = fgm.Model.Remark;
        ruleData.HospCode = RenneZa.His.Common.His.his.HospitalCode;
        ruleData.IsEnable = true;
        try
        {
            await QcCaseCheckAutoApi.Update(ruleData);
            LoadData();
        }
        catch(Exception e)
        {
            ShowErrorMsg("编辑规则失败，原因：" + e.Message, IconType.Error);
        }
    }

    //添加新规则
    private async void OnAddRuleCommand(object obj)
    {
        //弹出窗体添加规则
        var fgm = new EditRuleFgmV2();
        // Only the add path sets a title, so the edit path keeps the dialog's default one.
        fgm.Model.Title = "添加规则";
        if (new FragmentDialog(fgm).ShowDialog().GetValueOrDefault())
        {
            //构建数据库对应的数据将数据插入库中
            var ruleData = new QcCaseCheck();
            // Unlike the edit path, no record Id is assigned here. RuleId is taken from the
            // dialog's Id, which is the rule the user picked.
            ruleData.RuleId =  fgm.Model.Id;
            ruleData.WarnHour = fgm.Model.BeforeTime;
            ruleData.OverTime = fgm.Model.DelayTime;
            ruleData.AutoLock = fgm.Model.IsLockOnOvertime;
            ruleData.WarnMessage = fgm.Model.MessageInfo;
            ruleData.Remark = fgm.Model.Remark;
            ruleData.HospCode = RenneZa.His.Common.His.his.HospitalCode;
            ruleData.IsEnable = true;
            try
            {
                await QcCaseCheckAutoApi.Insert(ruleData);
                // Reloads only after a successful insert, so the new rule appears in RuleList.
                LoadData();
            }
            catch(Exception e)
            {
                ShowErrorMsg("添加规则失败，原因：" + e.Message, IconType.Error);
            }
        }
    }
}
}
