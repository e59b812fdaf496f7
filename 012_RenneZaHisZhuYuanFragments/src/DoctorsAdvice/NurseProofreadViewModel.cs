/*
 * Holds the state behind a screen where a nurse checks an inpatient's doctor's orders and edits
 * the fee items attached to each order. Most bound values live in the base class's keyed store and
 * are read through GetValue, GetBool and SetValue. Selecting an order through YiZhuInfoRow swaps
 * FareInfoDatas to that order's fee list. Selecting a fee row through FareInfoRow decides which
 * single row is editable. InitCommand binds the view's commands to handlers such as
 * AddFareDataRow, RemoveNewFareRow and OpeningFareName, which all work on the current order and
 * fee selection.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using Microsoft.CSharp.RuntimeBinder;
using RenneZa.Common;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.Common.Command;
using RenneZa.His.Models.Db;
using RenneZa.His.Models.View;
using RenneZa.His.Common.Util;
using btFy13pd5uf4WC4h18;

namespace RenneZa.His.ZhuYuan.Fragments.DoctorsAdvice
{
  public partial class NurseProofreadViewModel : ListViewModel<System.Dynamic.ExpandoObject>
  {
    /// <summary>
    /// Backing field for PatientInfo, read and written only through that property here.
    /// </summary>
    private ZhuYuanRegisterInfo patient;
    public ZhuYuanRegisterInfo PatientInfo
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        return this.patient;
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set
      {
        // The assigned value must not be null, because its RegisterId is read on the next line to
        // keep PatientKey in step with the patient.
        this.patient = value;
        this.PatientKey = value.RegisterId;
      }
    }
    /// <summary>
    /// Written only by the PatientInfo setter in this code, so it always holds the RegisterId of
    /// the last patient assigned.
    /// </summary>
    private string PatientKey;
    private RenneZa.Common.Fragments.Fragment fragment;
    internal RenneZa.Common.Fragments.Fragment Fragment
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        return this.fragment;
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set
      {
        this.fragment = value;
      }
    }
    private List<PatientYiZhuRec> yzDatas;
    /// <summary>
    /// A plain field-backed list that does not go through the base store, so assigning it does not
    /// pass through SetValue.
    /// </summary>
    internal List<PatientYiZhuRec> YzDatas
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        return this.yzDatas;
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set
      {
        this.yzDatas = value;
      }
    }
    /// <summary>
    /// The order records shown in the list. OnRowCheckedChange passes this list to the checkbox
    /// helper, and OnSelectedRows sets IsSelected on each entry.
    /// </summary>
    public List<PatientYiZhuRec> YiZhuInfoDatas
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        return (List<PatientYiZhuRec>) this.GetValue(kgbOBx7BanbFa22Hp9.ol99ukmDA(41134));
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set
      {
        this.SetValue((object) value, kgbOBx7BanbFa22Hp9.ol99ukmDA(41134));
      }
    }
    public PatientYiZhuRec YiZhuInfoRow
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        return (PatientYiZhuRec) this.GetValue(kgbOBx7BanbFa22Hp9.ol99ukmDA(41208));
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set
      {
        // The new row is stored first. The fee list is then replaced only when the value is not
        // null, so clearing the selection leaves the previous order's fee items in FareInfoDatas.
        this.SetValue((object) value, kgbOBx7BanbFa22Hp9.ol99ukmDA(41208));
        if (value != null)
        {
          this.FareInfoDatas = value.YzFareDatas;
        }
      }
    }
    /// <summary>
    /// Remembers the fee row selected last, so the FareInfoRow setter can switch off its edit flag
    /// when another row is chosen.
    /// </summary>
    private ZyYzCostRecExt PreSelectFareRow;
    private int YzAutidDateMintue;
    private int YzRunDateMintue;
    /// <summary>
    /// Set only by the FareInfoRow setter here, where it copies the IsUpdate flag of the newly
    /// selected fee row.
    /// </summary>
    public bool IsQueryDbData
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        return this.GetBool(kgbOBx7BanbFa22Hp9.ol99ukmDA(47506));
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set
      {
        this.SetValue((object) value, kgbOBx7BanbFa22Hp9.ol99ukmDA(47506));
      }
    }
    /// <summary>
    /// The fee items of the selected order, replaced as a whole whenever a non-null order is
    /// selected. AddFareDataRow and RemoveNewFareRow add to and remove from it directly.
    /// </summary>
    public ObservableCollection<ZyYzCostRecExt> FareInfoDatas
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        return (ObservableCollection<ZyYzCostRecExt>) this.GetValue(kgbOBx7BanbFa22Hp9.ol99ukmDA(22864));
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set
      {
        this.SetValue((object) value, kgbOBx7BanbFa22Hp9.ol99ukmDA(22864));
      }
    }
    public ZyYzCostRecExt FareInfoRow
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        return (ZyYzCostRecExt) this.GetValue(kgbOBx7BanbFa22Hp9.ol99ukmDA(22894));
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set
      {
        // A null assignment is ignored entirely, so the stored selection, the edit flags and
        // IsQueryDbData all keep their previous values.
        if (value != null)
        {
          if (this.PreSelectFareRow != null)
          {
            // Only one fee row is meant to be in edit mode at a time, so the previously selected
            // row loses its edit flag before the new row is flagged.
            this.PreSelectFareRow.IsFareRowEdit = false;
          }
          // Rows with IsUpdate false are made editable and rows with IsUpdate true are made
          // read-only. For example, a row just built by AddFareDataRow (IsUpdate false) gets
          // IsFareRowEdit true and sets IsQueryDbData to false.
          value.IsFareRowEdit = !value.IsUpdate;
          this.IsQueryDbData = value.IsUpdate;
          this.PreSelectFareRow = value;
          this.SetValue((object) value, kgbOBx7BanbFa22Hp9.ol99ukmDA(22894));
        }
      }
    }
    public bool YzExecuteTime
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        return this.GetBool(kgbOBx7BanbFa22Hp9.ol99ukmDA(47834));
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set
      {
        this.SetValue((object) value, kgbOBx7BanbFa22Hp9.ol99ukmDA(47834));
      }
    }
    public bool YzAutidTime
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        return this.GetBool(kgbOBx7BanbFa22Hp9.ol99ukmDA(47864));
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set
      {
        this.SetValue((object) value, kgbOBx7BanbFa22Hp9.ol99ukmDA(47864));
      }
    }
    /// <summary>
    /// This and the following Dictionary properties are lookup tables kept in the base store under
    /// fixed keys, and each getter casts the stored object back to Dictionary&lt;object,
    /// object&gt;.
    /// </summary>
    public Dictionary<object, object> TrueFalseDatas
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        return (Dictionary<object, object>) this.GetValue(kgbOBx7BanbFa22Hp9.ol99ukmDA(41498));
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set
      {
        this.SetValue((object) value, kgbOBx7BanbFa22Hp9.ol99ukmDA(41498));
      }
    }
    public Dictionary<object, object> GyPinLvDatas
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        return (Dictionary<object, object>) this.GetValue(kgbOBx7BanbFa22Hp9.ol99ukmDA(32788));
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set
      {
        this.SetValue((object) value, kgbOBx7BanbFa22Hp9.ol99ukmDA(32788));
      }
    }
    public Dictionary<object, object> GyTuJinDatas
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        return (Dictionary<object, object>) this.GetValue(kgbOBx7BanbFa22Hp9.ol99ukmDA(32840));
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set
      {
        this.SetValue((object) value, kgbOBx7BanbFa22Hp9.ol99ukmDA(32840));
      }
    }
    public Dictionary<object, object> YiZhuTypeDatas
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        return (Dictionary<object, object>) this.GetValue(kgbOBx7BanbFa22Hp9.ol99ukmDA(32568));
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set
      {
        this.SetValue((object) value, kgbOBx7BanbFa22Hp9.ol99ukmDA(32568));
      }
    }
    public Dictionary<object, object> YiZhuStateDatas
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        return (Dictionary<object, object>) this.GetValue(kgbOBx7BanbFa22Hp9.ol99ukmDA(32954));
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set
      {
        this.SetValue((object) value, kgbOBx7BanbFa22Hp9.ol99ukmDA(32954));
      }
    }
    public Dictionary<object, object> JiJiaTypeDatas
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        return (Dictionary<object, object>) this.GetValue(kgbOBx7BanbFa22Hp9.ol99ukmDA(32988));
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set
      {
        this.SetValue((object) value, kgbOBx7BanbFa22Hp9.ol99ukmDA(32988));
      }
    }
    public Dictionary<object, object> ItemTypeDatas
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        return (Dictionary<object, object>) this.GetValue(kgbOBx7BanbFa22Hp9.ol99ukmDA(23032));
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set
      {
        this.SetValue((object) value, kgbOBx7BanbFa22Hp9.ol99ukmDA(23032));
      }
    }
    public Dictionary<object, object> ReceiveDeptDatas
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        return (Dictionary<object, object>) this.GetValue(kgbOBx7BanbFa22Hp9.ol99ukmDA(22996));
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set
      {
        this.SetValue((object) value, kgbOBx7BanbFa22Hp9.ol99ukmDA(22996));
      }
    }
    public Dictionary<object, object> JiLiangUtilDatas
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        return (Dictionary<object, object>) this.GetValue(kgbOBx7BanbFa22Hp9.ol99ukmDA(32666));
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set
      {
        this.SetValue((object) value, kgbOBx7BanbFa22Hp9.ol99ukmDA(32666));
      }
    }
    public Dictionary<object, object> RowReceiveDept1
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        return (Dictionary<object, object>) this.GetValue(kgbOBx7BanbFa22Hp9.ol99ukmDA(47890));
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set
      {
        this.SetValue((object) value, kgbOBx7BanbFa22Hp9.ol99ukmDA(47890));
      }
    }
    public Dictionary<object, object> RowReceiveDept0
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        return (Dictionary<object, object>) this.GetValue(kgbOBx7BanbFa22Hp9.ol99ukmDA(47924));
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set
      {
        this.SetValue((object) value, kgbOBx7BanbFa22Hp9.ol99ukmDA(47924));
      }
    }
    /// <summary>
    /// A runtime-binder call site shared by all instances. It is created on the first assignment to
    /// FareSeachRow and reused after that.
    /// </summary>
    private static CallSite<Action<CallSite, NurseProofreadViewModel, object>> fareSeachRowSite;
    /// <summary>
    /// A write-only property: assigning it dynamically invokes, on this instance, the member named
    /// by the key below, passing the assigned value and discarding any result.
    /// </summary>
    public object FareSeachRow
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      set
      {
        if (NurseProofreadViewModel.fareSeachRowSite == null)
        {
          // The receiver is bound with its compile-time type and the argument as dynamic. The
          // member is therefore resolved at run time from the value's actual type, and a binding
          // failure would surface as a runtime binder exception.
          NurseProofreadViewModel.fareSeachRowSite = CallSite<Action<CallSite, NurseProofreadViewModel, object>>.Create(Microsoft.CSharp.RuntimeBinder.Binder.InvokeMember(CSharpBinderFlags.ResultDiscarded, kgbOBx7BanbFa22Hp9.ol99ukmDA(22920), (IEnumerable<Type>) null, typeof (NurseProofreadViewModel), (IEnumerable<CSharpArgumentInfo>) new CSharpArgumentInfo[]
          {
            CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType, (string) null),
            CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, (string) null)
          }));
        }
        NurseProofreadViewModel.fareSeachRowSite.Target(NurseProofreadViewModel.fareSeachRowSite, this, value);
      }
    }
    /// <summary>
    /// Candidate items for the fee search. OpeningFareName reads their yzType and jiJiaType members
    /// dynamically, so every item must expose the member it is tested on.
    /// </summary>
    private List<Object> openYiZhuDatas;
    public List<Object> OpenYiZhuDatas
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        return this.openYiZhuDatas;
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set
      {
        this.openYiZhuDatas = value;
      }
    }
    /// <summary>
    /// The filtered subset of OpenYiZhuDatas that OpeningFareName produces for the search box,
    /// chosen by the Flag of the selected fee row.
    /// </summary>
    public List<object> OpenFareViewDatas
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        return (List<object>) this.GetValue(kgbOBx7BanbFa22Hp9.ol99ukmDA(33548));
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set
      {
        this.SetValue((object) value, kgbOBx7BanbFa22Hp9.ol99ukmDA(33548));
      }
    }
    /// <summary>
    /// This and the other command properties stay null in the store until InitCommand assigns them.
    /// </summary>
    public ICommand CommandRowCheckedChange
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        return (ICommand) this.GetValue(kgbOBx7BanbFa22Hp9.ol99ukmDA(30562));
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set
      {
        this.SetValue((object) value, kgbOBx7BanbFa22Hp9.ol99ukmDA(30562));
      }
    }
    public ICommand CommandOpeningFareItem
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        return (ICommand) this.GetValue(kgbOBx7BanbFa22Hp9.ol99ukmDA(34844));
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set
      {
        this.SetValue((object) value, kgbOBx7BanbFa22Hp9.ol99ukmDA(34844));
      }
    }
    public ICommand CommandNewFareData
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        return (ICommand) this.GetValue(kgbOBx7BanbFa22Hp9.ol99ukmDA(34774));
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set
      {
        this.SetValue((object) value, kgbOBx7BanbFa22Hp9.ol99ukmDA(34774));
      }
    }
    public ICommand CommandRemoveNewFareRow
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        return (ICommand) this.GetValue(kgbOBx7BanbFa22Hp9.ol99ukmDA(23198));
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set
      {
        this.SetValue((object) value, kgbOBx7BanbFa22Hp9.ol99ukmDA(23198));
      }
    }
    public ICommand CommandItemTypeChanged
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        return (ICommand) this.GetValue(kgbOBx7BanbFa22Hp9.ol99ukmDA(23290));
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set
      {
        this.SetValue((object) value, kgbOBx7BanbFa22Hp9.ol99ukmDA(23290));
      }
    }
    public ICommand CommandSelectedRows
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        return (ICommand) this.GetValue(kgbOBx7BanbFa22Hp9.ol99ukmDA(26998));
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set
      {
        this.SetValue((object) value, kgbOBx7BanbFa22Hp9.ol99ukmDA(26998));
      }
    }
    public ICommand CommandQuestionYz
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        return (ICommand) this.GetValue(kgbOBx7BanbFa22Hp9.ol99ukmDA(47958));
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set
      {
        this.SetValue((object) value, kgbOBx7BanbFa22Hp9.ol99ukmDA(47958));
      }
    }
    public ICommand CommandCancle
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        return (ICommand) this.GetValue(kgbOBx7BanbFa22Hp9.ol99ukmDA(34814));
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set
      {
        this.SetValue((object) value, kgbOBx7BanbFa22Hp9.ol99ukmDA(34814));
      }
    }
    public ICommand CommandCheckSend
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        return (ICommand) this.GetValue(kgbOBx7BanbFa22Hp9.ol99ukmDA(47996));
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set
      {
        this.SetValue((object) value, kgbOBx7BanbFa22Hp9.ol99ukmDA(47996));
      }
    }
    public ICommand CommandReLoad
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        return (ICommand) this.GetValue(kgbOBx7BanbFa22Hp9.ol99ukmDA(48032));
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set
      {
        this.SetValue((object) value, kgbOBx7BanbFa22Hp9.ol99ukmDA(48032));
      }
    }
    
    /// <summary>
    /// 初始化按钮事件回调
    /// </summary>
    
    [MethodImpl(MethodImplOptions.NoInlining)]
    private void InitCommand()
    {
      // Every command wraps a handler in an ActionCommand. Several of them are built with an extra
      // 500L argument, while the row-editing commands are built without it.
      this.CommandRowCheckedChange = new ActionCommand(new Action<object>(this.OnRowCheckedChange));
      this.CommandOpeningFareItem = new ActionCommand(new Action<object>(this.OpeningFareName));
      this.CommandNewFareData = new ActionCommand(new Action<object>(this.AddFareDataRow));
      this.CommandItemTypeChanged = new ActionCommand(new Action<object>(this.ItemTypeSelectChanged), 500L);
      this.CommandRemoveNewFareRow = new ActionCommand(new Action<object>(this.RemoveNewFareRow));
      this.CommandSelectedRows = new ActionCommand(new Action<object>(this.OnSelectedRows));
      // The command parameter is ignored here and in CommandReLoad, so the view can bind these
      // without passing anything.
      this.CommandQuestionYz = new ActionCommand(new Action<object>(o => this.ProofreadYiZhu()), 500L);
      this.CommandCheckSend = new ActionCommand(new Action<object>(this.CheckAndSendYiZhu), 500L);
      this.CommandCancle = new ActionCommand(new Action<object>(this.OnStopCommand), 500L);
      this.CommandReLoad = new ActionCommand(new Action<object>(o => this.LoadDoctAdviceData()), 500L);
    }
    
    /// <summary>
    /// 医嘱列表CheckBox点击事件
    /// </summary>
    
    [MethodImpl(MethodImplOptions.NoInlining)]
    private void OnRowCheckedChange(object obj)
    {
      // The bool passed to the helper is true only when the parameter's text equals the key
      // string. Unlike OnSelectedRows, a null parameter is dereferenced by ToString here.
      ZhuYuanUtils.DataGridRowCheckBoxGroupChange(this.YiZhuInfoDatas, this.YiZhuInfoRow, kgbOBx7BanbFa22Hp9.ol99ukmDA(0).Equals(obj.ToString()));
    }
    
    /// <summary>
    /// 新增收费项目
    /// </summary>
    
    [MethodImpl(MethodImplOptions.NoInlining)]
    private void AddFareDataRow(object obj)
    {
      PatientYiZhuRec row = this.YiZhuInfoRow;
      // Without a selected order there is nowhere to attach a fee, so only a warning is shown, and
      // only when Messager is set.
      if ((object) row == null)
      {
        this.Messager?.Warning(kgbOBx7BanbFa22Hp9.ol99ukmDA(48062));
      }
      else
      {
        ZyYzCostRecExt zyYzCostRecExt = new ZyYzCostRecExt()
        {
          IsFareRowEdit = true,
          IsUpdate = false
        };
        // The parameter picks the kind of fee row: 1 when its text equals the key string,
        // otherwise 0. OpeningFareName later uses this Flag to choose which candidates to offer.
        zyYzCostRecExt.Flag = kgbOBx7BanbFa22Hp9.ol99ukmDA(0).Equals(obj.ToString()) ? 1 : 0;
        zyYzCostRecExt.ItemName = "";
        zyYzCostRecExt.ItemCode = "";
        zyYzCostRecExt.Quantity = Decimal.One;
        // The default unit price is the order's total fee divided by its quantity, stored as text.
        // For example, Farely 10 and Quantity 4 give "2.5". A zero quantity takes the key string
        // instead, which avoids the decimal DivideByZeroException.
        zyYzCostRecExt.Farely = row.Quantity != Decimal.Zero ? (row.Farely / row.Quantity).ToString() : kgbOBx7BanbFa22Hp9.ol99ukmDA(0);
        zyYzCostRecExt.Virtue = row.Virtue;
        zyYzCostRecExt.YzNo = row.YzNo;
        // Each new fee row gets a fresh id from SnowflakeTool.NextId, so rows added one after
        // another do not share a YzFareId.
        zyYzCostRecExt.YzFareId = SnowflakeTool.NextId();
        ZyYzCostRecExt newRow = zyYzCostRecExt;
        // Selecting the row before adding it lets the FareInfoRow setter clear the old row's edit
        // flag and mark this one editable with IsQueryDbData false. Adding it requires
        // FareInfoDatas to be non-null, which depends on the selected order's YzFareDatas.
        this.FareInfoRow = newRow;
        this.FareInfoDatas.Add(newRow);
        // Focus is requested only after the row is in the collection, so the view can find the row
        // it should focus.
        newRow.IsItemNameFocus = true;
      }
    }
    
    /// <summary>
    /// 收费项目新增行，删除操作
    /// </summary>
    
    [MethodImpl(MethodImplOptions.NoInlining)]
    private void RemoveNewFareRow(object obj)
    {
      ZyYzCostRecExt row = this.FareInfoRow;
      ObservableCollection<ZyYzCostRecExt> datas = this.FareInfoDatas;
      // Only rows with IsUpdate false, such as those created by AddFareDataRow, can be removed.
      // Rows with IsUpdate true are left untouched.
      if (row == null || row.IsUpdate)
      {
        return;
      }
      datas.Remove(row);
      if (datas.Count > 0)
      {
        // After a removal the first remaining fee row becomes selected. For example, removing one
        // row from three selects whichever row is now at index 0.
        this.FareInfoRow = datas[0];
      }
      else
      {
        this.FareInfoRow = (ZyYzCostRecExt) null;
      }
    }
    
    /// <summary>
    /// 当列表全选点击时进行批量修改
    /// </summary>
    
    [MethodImpl(MethodImplOptions.NoInlining)]
    private void OnSelectedRows(object obj)
    {
      // A null parameter is handed to string.Equals as null rather than dereferenced, so this
      // select-all handler does not throw on a missing parameter.
      bool IsSelected = string.Equals(kgbOBx7BanbFa22Hp9.ol99ukmDA(0), obj != null ? obj.ToString() : (string) null);
      // Sets the same IsSelected value on every order in the list. This bulk update does not go
      // through the checkbox helper used by OnRowCheckedChange.
      foreach (PatientYiZhuRec patientYiZhuRec in this.YiZhuInfoDatas)
        patientYiZhuRec.IsSelected = IsSelected;
    }
    
    /// <summary>
    /// 打开费用项目搜索框
    /// </summary>    
    [MethodImpl(MethodImplOptions.NoInlining)]
    private void OpeningFareName(object obj)
    {
      ZyYzCostRecExt row = this.FareInfoRow;
      if (row == null)
      {
        return;
      }
      string gblx = "";
      // Flag 0 keeps only candidates whose yzType equals the key string and uses that same key as
      // the search type. Flag 1 keeps candidates with a non-empty jiJiaType and uses a different
      // key. Any other Flag leaves OpenFareViewDatas as it was and the search type empty.
      if (row.Flag == 0)
      {
        this.OpenFareViewDatas = this.OpenYiZhuDatas.FindAll((Predicate<object>) (v => (string) ((dynamic) v).yzType == kgbOBx7BanbFa22Hp9.ol99ukmDA(998)));
        gblx = kgbOBx7BanbFa22Hp9.ol99ukmDA(998);
      }
      else if (row.Flag == 1)
      {
        this.OpenFareViewDatas = this.OpenYiZhuDatas.FindAll((Predicate<object>) (v => !string.IsNullOrEmpty((string) ((dynamic) v).jiJiaType)));
        gblx = kgbOBx7BanbFa22Hp9.ol99ukmDA(990);
      }
      // The search box column style is applied to the selected fee row with the chosen type and
      // the screen's ModuleId, and the constant false is passed as the third argument.
      SearchBoxColumnStyleUtils.YzNameItemStyle((object) row, gblx, false, this.ModuleId);
    }
  }
}
