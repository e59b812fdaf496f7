/*
 * Manages a paged list of records loaded through ZyPatientYwshbaApi, filtered by hospital code, a
 * date range and a search key. It also offers commands to add, edit and delete records, read a
 * card, and send the selected record through the plugin's Call2507. Bindable properties are stored
 * through GetValue/SetValue under names taken from the string table, so a getter and its setter
 * must use the same id. Records are untyped objects: their fields are read and written through
 * runtime-binder call sites. Each command that changes data finishes by reloading the current
 * PageIndex. A status field, tested by IsFiled, sets the label of the submit command and decides
 * whether delete asks twice and whether edit refuses to save.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using Microsoft.CSharp.RuntimeBinder;
using RenneZa.Common.Command;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.His.Common;
using RenneZa.His.Models.Db;
using RenneZa.His.YiBao.Service;
using Renneza.Service.Client.Data;
using RenneZa.Api.V2.His.Api;
using RenneZa.Api.V2.His.Api.Auto;
using static System.Windows.MessageBoxResult;
using HisContext = RenneZa.His.Common.His;

namespace RenneZa.His.YiBao.Plug.HeiLongJiang.Fragments
{
    /// <summary>
    /// 2507业务审核备案命令
    /// </summary>
    public class Mgr2507VM : ListViewModel<object>
    {
        /// <summary>
        /// Backing field for MgrPanelVm; this class only reads and writes it through that property.
        /// </summary>
        private RaldaVioMgrPanelVM _mgrPanelVm;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public Mgr2507VM()
        {
            // Default range starts at midnight one month back and ends now. For example, 15 March
            // 14:30 gives Begin 15 Feb 00:00 and End 15 March 14:30. AddMonths clamps the day, so
            // 31 March gives 28 or 29 Feb.
            Begin = DateTime.Now.Date.AddMonths(-1);
            End = DateTime.Now;
            // Commands are assigned through their property setters so that the bound view is
            // notified of them.
            SearchCommand = new ActionCommand(OnSearchCommand);
            AddCommand = new ActionCommand(OnAddCommand);
            EditCommand = new ActionCommand(OnEditCommand);
            DeleteCommand = new ActionCommand(OnDeleteCommand);
            CommandPage = new ActionCommand(OnCommandPage);
            ReadCardCommand = new ActionCommand(OnReadCardCommand);
            // Sets the label before anything is selected. The SelectedRec setter uses the same id
            // whenever IsFiled is false.
            BeiAnCommandName = LookupText(226644);
            BeiAnCommand = new ActionCommand(OnBeiAnCommand);
        }

       //集中管理器
        public RaldaVioMgrPanelVM MgrPanelVm
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return _mgrPanelVm;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                _mgrPanelVm = value;
            }
        }

        /// <summary>
        /// 起始时间
        /// </summary>
        public DateTime? Begin
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                // Null is allowed here, and LoadData passes Begin into the filter unchanged, null
                // included.
                return (DateTime?)this.GetValue(LookupText(226652));
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                this.SetValue(value, LookupText(226652));
            }
        }

        /// <summary>
        /// 结束时间
        /// </summary>
        public DateTime? End
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return (DateTime?)this.GetValue(LookupText(226666));
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                this.SetValue(value, LookupText(226666));
            }
        }

        /// <summary>
        /// 搜索字段值
        /// </summary>
        public string Key
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                // Sent as a filter by LoadData. OnReadCardCommand overwrites it with the card's
                // person id.
                return this.GetString(LookupText(210236));
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                this.SetValue(value, LookupText(210236));
            }
        }

        /// <summary>
        /// 查询命令
        /// </summary>
        public ICommand SearchCommand
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return (ICommand)this.GetValue(LookupText(226676));
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                this.SetValue(value, LookupText(226676));
            }
        }

        /// <summary>
        /// 新增命令
        /// </summary>
        public ICommand AddCommand
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return (ICommand)this.GetValue(LookupText(226706));
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                this.SetValue(value, LookupText(226706));
            }
        }

        /// <summary>
        /// 编辑命令
        /// </summary>
        public ICommand EditCommand
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return (ICommand)this.GetValue(LookupText(226730));
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                this.SetValue(value, LookupText(226730));
            }
        }

        /// <summary>
        /// 删除命令
        /// </summary>
        public ICommand DeleteCommand
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return (ICommand)this.GetValue(LookupText(219334));
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                this.SetValue(value, LookupText(219334));
            }
        }

        /// <summary>
        /// 分页查询
        /// </summary>
        public ICommand CommandPage
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return (ICommand)this.GetValue(LookupText(226756));
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                this.SetValue(value, LookupText(226756));
            }
        }

        /// <summary>
        /// 读卡命令
        /// </summary>
        public ICommand ReadCardCommand
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return (ICommand)this.GetValue(LookupText(218672));
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                this.SetValue(value, LookupText(218672));
            }
        }

        /// <summary>
        /// 记录列表
        /// </summary>
        public List<object> RecList
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                // LoadData replaces the whole list with page.DataList after each successful load.
                return (List<object>)this.GetValue(LookupText(226782));
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                this.SetValue(value, LookupText(226782));
            }
        }

        /// <summary>
        /// 当前记录
        /// </summary>
        public object SelectedRec
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return this.GetValue(LookupText(226800));
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                // The value is stored before the label is worked out. Selecting null still calls
                // IsFiled, which then passes a null status.
                this.SetValue(value, LookupText(226800));
                // IsFiled returns dynamic, so its result must convert to bool at runtime for this
                // condition to bind.
                BeiAnCommandName = IsFiled(value) ? LookupText(226826) : LookupText(226644);
            }
        }

        /// <summary>
        /// 备案
        /// </summary>
        public string BeiAnCommandName
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return this.GetString(LookupText(226838));
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                this.SetValue(value, LookupText(226838));
            }
        }

        /// <summary>
        /// 备案
        /// </summary>
        public ICommand BeiAnCommand
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return (ICommand)this.GetValue(LookupText(226874));
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                this.SetValue(value, LookupText(226874));
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void OnCommandPage(object parameter)
        {
            // A pager that passes a boxed int loads that page. Any other parameter, such as null,
            // a string or a boxed long, falls back to page 0.
            if (parameter is int page)
            {
                this.LoadData(page);
            }
            else
            {
                this.LoadData(0);
            }
        }


        /// <summary>
        /// 删除数据
        /// </summary>
        /// <param name="obj"></param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private async void OnDeleteCommand(object obj)
        {
            // Delete, edit and submit all start with this same guard and message when nothing is
            // selected.
            if (SelectedRec == null)
            {
                this.ShowErrorMsg(LookupText(226902), IconType.Error);
                return;
            }

            // First confirmation: any answer other than Yes cancels.
            if (WdWinUtils.AskYesNo(LookupText(405430), LookupText(122024)) != Yes)
            {
                return;
            }

            // IsFiled is evaluated only after the first Yes. A record it reports as true needs a
            // second Yes.
            if (IsFiled(SelectedRec) && WdWinUtils.AskYesNo(LookupText(422084), LookupText(122024)) != Yes)
            {
                return;
            }
            
            try
            {
                // The record's id field is read by name. The delete member of ZyPatientYwshbaApi
                // is then found by name at runtime, and its result is awaited as dynamic, so it
                // must be awaitable.
                var id = GetDynamicMember(SelectedRec, LookupText(209280));
                await (dynamic)InvokeStaticMember(typeof(ZyPatientYwshbaApi), LookupText(405450), null, id);
                // The success alert is shown before the reload, and the reload keeps the current
                // page.
                WdWinUtils.Alert(LookupText(405466), LookupText(121846));
                this.LoadData(this.PageIndex);
            }
            catch (Exception ex)
            {
                // Catches every failure, including a binder error when the id field or the API
                // member is missing, and shows it after a fixed prefix.
                this.ShowErrorMsg(LookupText(405480) + ex.Message, IconType.Error);
            }
        }

        /// <summary>
        /// 编辑数据
        /// </summary>
        /// <param name="obj"></param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private async void OnEditCommand(object obj)
        {
            if (SelectedRec == null)
            {
                this.ShowErrorMsg(LookupText(226902), IconType.Error);
                return;
            }
            try
            {
                // Each edit uses a new fragment. Its model is filled from SelectedRec through a
                // member found by name.
                EditRaldaVioYWSHBeiAnFgm editFgm = new EditRaldaVioYWSHBeiAnFgm();
                CallDynamicMember(editFgm.Model, LookupText(422114), SelectedRec);
                bool? dialogResult = new FragmentDialogWindow(editFgm, null).ShowDialog();
                // Closing or cancelling the dialog gives null or false, and nothing is saved.
                if (dialogResult != true)
                    return;
                // This test runs after the dialog closes. The user can change fields, but a record
                // IsFiled reports as true is refused at save time.
                if (IsFiled(SelectedRec))
                {
                    this.ShowErrorMsg(LookupText(405520), IconType.Error);
                    return;
                }

                // 更新数据
                object data = editFgm.Model.GetData();
                // The two identifying fields are copied from the selected record so the update
                // targets the same row. The hospital code is always overwritten from the context.
                SetDynamicMember(data, LookupText(209280), GetDynamicMember(SelectedRec, LookupText(209280)));
                SetDynamicMember(data, LookupText(219732), GetDynamicMember(SelectedRec, LookupText(219732)));
                SetDynamicMember(data, LookupText(219710), HisContext.his.HospitalCode);
                // This is the same field OnBeiAnCommand fills with the Call2507 result, so saving
                // an edit clears it.
                SetDynamicMember(data, LookupText(226922), "");
                SetDynamicMember(data, LookupText(226944), DateTime.Now);
                // Status is set to table string 798, the same value add writes. OnBeiAnCommand
                // writes 804 instead.
                SetDynamicMember(data, LookupText(219760), LookupText(798));
                try
                {
                    // Calls a generic DbDataConvert member by name, with ZyPatientYwshba as its
                    // type argument, to turn the dialog data into an entity.
                    var entity = InvokeStaticMember(typeof(DbDataConvert), LookupText(421372), new[] { typeof(ZyPatientYwshba) }, data);
                    await (dynamic)InvokeStaticMember(typeof(ZyPatientYwshbaApi), LookupText(422132), null, entity);
                    this.LoadData(this.PageIndex);
                }
                catch (Exception saveEx)
                {
                    // The inner catch keeps save failures apart from dialog and preparation
                    // failures, which the outer catch reports with a different prefix.
                    this.ShowErrorMsg(LookupText(235762) + saveEx.Message, IconType.Error);
                }
            }
            catch (Exception ex)
            {
                this.ShowErrorMsg(LookupText(227052) + ex.Message, IconType.Error);
            }
        }

    /// <summary>
    /// 新增
    /// </summary>
    /// <param name="obj"></param>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private async void OnAddCommand(object obj)
    {
        try
        {
            // The card is read first. If the read fails, control jumps to the outer catch and no
            // dialog opens.
            var patient = YBService.New(RaldaVioYbPlug.ID, true).GetPatient(null, null);
            EditRaldaVioYWSHBeiAnFgm editFgm = new EditRaldaVioYWSHBeiAnFgm();
            var model = editFgm.Model;
            // Identity fields are prefilled from the card, facility fields from HisContext and the
            // plugin's area code. Every other field starts empty or null for the user to fill in.
            model.DCLA_SOUC = "";
            model.INSUTYPE = patient.InsureType;
            model.PSN_NO = patient.Id;
            model.PSN_INSU_RLTS_ID = "";
            model.PSN_CERT_TYPE = patient.IDType;
            model.CERTNO = patient.IDNo;
            model.PSN_NAME = patient.Name;
            model.GEND = patient.Sex;
            model.NATY = patient.EthnicGroupCode;
            model.BRDY = patient.BirthDay;
            model.TEL = "";
            model.ADDR = "";
            model.INSU_ADMDVS = patient.CenterCode;
            model.EMP_NO = "";
            model.EMP_NAME = "";
            model.MDTRTAREA_ADMDVS = RaldaVioYbPlug.AreaCode;
            model.FIXMEDINS_CODE = HisContext.his.PointOrgCode;
            model.FIXMEDINS_NAME = HisContext.his.PointOrgName;
            model.HOSP_LV = HisContext.his.YBLevel;
            model.ADM_TIME = null;
            model.TRUM_TIME = null;
            model.TRUM_SITE = "";
            model.TRUM_REA = "";
            model.CHK_PAY_FLAG = "";
            model.AGNTER_NAME = "";
            model.AGNTER_CERT_TYPE = "";
            model.AGNTER_CERTNO = "";
            model.AGNTER_TEL = "";
            model.AGNTER_ADDR = "";
            model.AGNTER_RLTS = "";
            model.BEGNDATE = null;
            model.ENDDATE = null;
            model.MEMO = "";
            bool? dialogResult = new FragmentDialogWindow(editFgm, null).ShowDialog();
            // Nothing is saved unless the dialog returns true.
            if (dialogResult != true)
                return;
            object data = editFgm.Model.GetData();
            // Two separate NextId calls give two different new ids. Field 209280 is the key that
            // delete, edit and submit later read back.
            SetDynamicMember(data, LookupText(219732), SnowflakeTool.NextId().ToString());
            SetDynamicMember(data, LookupText(209280), SnowflakeTool.NextId().ToString());
            SetDynamicMember(data, LookupText(219710), HisContext.his.HospitalCode);
            SetDynamicMember(data, LookupText(226922), "");
            SetDynamicMember(data, LookupText(226944), DateTime.Now);
            SetDynamicMember(data, LookupText(219760), LookupText(798));
            try
            {
                var entity = InvokeStaticMember(typeof(DbDataConvert), LookupText(421372), new[] { typeof(ZyPatientYwshba) }, data);
                // Create uses a different API member name from the one edit calls, even though the
                // entity conversion is the same.
                await (dynamic)InvokeStaticMember(typeof(ZyPatientYwshbaApi), LookupText(421404), null, entity);
                this.LoadData(this.PageIndex);
            }
            catch (Exception saveEx)
            {
                this.ShowErrorMsg(LookupText(235762) + saveEx.Message, IconType.Error);
            }
        }
        catch (Exception ex)
        {
            this.ShowErrorMsg(LookupText(227016) + ex.Message, IconType.Error);
        }
    }

    /// <summary>
    /// 查询
    /// </summary>
    /// <param name="obj"></param>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private void OnSearchCommand(object obj)
    {
        // A search always starts at page 0, so new filters apply from the first page.
        this.LoadData(0);
    }

    /// <summary>
    /// 读卡
    /// </summary>
    /// <param name="obj"></param>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private void OnReadCardCommand(object obj)
    {
        try
        {
            // A card read only fills Key. The list stays as it is until Search or paging reloads
            // it.
            var patient = YBService.New(RaldaVioYbPlug.ID, true).GetPatient(null, null);
            Key = patient.Id;
        }
        catch (Exception ex)
        {
            this.ShowErrorMsg(ex.Message, IconType.Error);
        }
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private async void LoadData(int index)
    {
        try
        {
            // Filter keys come from the string table, and PageSize comes from the base class. Page
            // 0 is the first page, as Search uses it.
            var page = await ZyPatientYwshbaApi.ListByPage(new Dictionary<string, object> { { LookupText(254740), HisContext.his.HospitalCode }, { LookupText(362520), Begin }, { LookupText(362534), End }, { LookupText(246500), Key } }, PageSize, index);
            // PageIndex, PageTotal and RecList change only after the call succeeds. A failed load
            // keeps the previous page on screen. Because the method is async void, callers return
            // before the data arrives, and errors are only shown here.
            PageIndex = index;
            PageTotal = page.Total;
            RecList = page.DataList;
        }
        catch (Exception ex)
        {
            this.ShowErrorMsg(LookupText(405660) + ex.Message, IconType.Error);
        }
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private async void OnBeiAnCommand(object obj)
    {
        if (SelectedRec == null)
        {
            this.ShowErrorMsg(LookupText(226902), IconType.Error);
            return;
        }

        try
        {
            // The cast fails, and the catch below reports it, if the selected record does not
            // implement IDictionary<string, object>.
            var record = (IDictionary<string, object>)SelectedRec;
            var requestData = new Dictionary<string, object>();
            // The comma-separated field list comes from the string table. Each value goes under
            // the lower-cased name, so a field named PSN_NO would be sent as psn_no. A listed
            // field missing from the record throws KeyNotFoundException.
            foreach (string field in LookupText(421420).Split(','))
            {
                requestData[field.ToLower()] = record[field];
            }
            // The service's Interface is cast to RaldaVioYbPlug, and Call2507 runs synchronously
            // on this thread, returning a string.
            string result = ((RaldaVioYbPlug)YBService.New(RaldaVioYbPlug.ID, true).Interface).Call2507(new Call2507Args { Data = requestData });

            // 更新数据
            var updateData = new Dictionary<string, object>();
            // Only the key, hospital code, time, user, status and result are put in the update.
            updateData[LookupText(209280)] = GetDynamicMember(SelectedRec, LookupText(209280));
            updateData[LookupText(219710)] = GetDynamicMember(SelectedRec, LookupText(219710));
            updateData[LookupText(226944)] = DateTime.Now;
            updateData[LookupText(226962)] = HisContext.his.UserId;
            // Status becomes table string 804. IsFiled uses this same string as its call target,
            // and the label and guards after the reload depend on it.
            updateData[LookupText(219760)] = LookupText(804);
            // Stores the Call2507 result in the field that add and edit set to an empty string.
            updateData[LookupText(226922)] = result;
            await ZyPatientYwshbaAutoApi.Update(DbDataConvert.ParseCamelCase<ZyPatientYwshba>(updateData, '_'));
            this.LoadData(this.PageIndex);
        }
        catch (Exception ex)
        {
            this.ShowErrorMsg(LookupText(358532) + ex.Message, IconType.Error);
        }
    }

    /// <summary>
    /// Every bound property name, message and field name in this class comes through this lookup.
    /// </summary>
    private static string LookupText(int id)
    {
        return StringTable.StringLookup.Lookup(id);
    }

    /// <summary>
    /// Reads the status field, or uses null for a null record. It then calls a member, found by
    /// name, on table string 804 with that status as argument, and returns whatever that call
    /// gives.
    /// </summary>
    private static dynamic IsFiled(object record)
    {
        object status = record == null ? null : GetDynamicMember(record, LookupText(219760));
        return InvokeDynamicMember(LookupText(804), LookupText(212564), status);
    }

    /// <summary>
    /// Builds a new get-member call site on each call, bound in the context of Mgr2507VM, so it
    /// works on any runtime type that exposes the member. A missing member throws a
    /// RuntimeBinderException.
    /// </summary>
    private static object GetDynamicMember(object target, string name)
    {
        var site = CallSite<Func<CallSite, object, object>>.Create(Binder.GetMember(CSharpBinderFlags.None, name, typeof(Mgr2507VM), new[] { CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null) }));
        return site.Target(site, target);
    }

    /// <summary>
    /// Setter counterpart of GetDynamicMember. The value is bound by its runtime type, and any
    /// result is ignored.
    /// </summary>
    private static void SetDynamicMember(object target, string name, object value)
    {
        var site = CallSite<Func<CallSite, object, object, object>>.Create(Binder.SetMember(CSharpBinderFlags.None, name, typeof(Mgr2507VM), new[] { CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null), CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null) }));
        site.Target(site, target, value);
    }

    /// <summary>
    /// Invokes an instance member with one argument and returns its result. IsFiled uses it with a
    /// string as target.
    /// </summary>
    private static object InvokeDynamicMember(object target, string name, object argument)
    {
        var site = CallSite<Func<CallSite, object, object, object>>.Create(Binder.InvokeMember(CSharpBinderFlags.None, name, null, typeof(Mgr2507VM), new[] { CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null), CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null) }));
        return site.Target(site, target, argument);
    }

    /// <summary>
    /// ResultDiscarded together with an Action site lets this call members that return void, such
    /// as the one that fills the edit model.
    /// </summary>
    private static void CallDynamicMember(object target, string name, object argument)
    {
        var site = CallSite<Action<CallSite, object, object>>.Create(Binder.InvokeMember(CSharpBinderFlags.ResultDiscarded, name, null, typeof(Mgr2507VM), new[] { CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null), CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null) }));
        site.Target(site, target, argument);
    }

    /// <summary>
    /// The UseCompileTimeType and IsStaticType flags make the Type argument act as the static
    /// receiver. typeArguments supplies generic method arguments, and null is passed for
    /// non-generic members.
    /// </summary>
    private static object InvokeStaticMember(Type type, string name, Type[] typeArguments, object argument)
    {
        var site = CallSite<Func<CallSite, Type, object, object>>.Create(Binder.InvokeMember(CSharpBinderFlags.None, name, typeArguments, typeof(Mgr2507VM), new[] { CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType | CSharpArgumentInfoFlags.IsStaticType, null), CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null) }));
        return site.Target(site, type, argument);
    }
   }
}
