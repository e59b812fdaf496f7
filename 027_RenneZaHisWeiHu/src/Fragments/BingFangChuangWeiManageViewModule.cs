/*
 * Drives a ward maintenance screen with three linked levels: sickrooms, the beds of the selected
 * sickroom, and the fare items attached to the selected bed. InitData waits for the local cache,
 * builds a department lookup and the list of usable fare items, reads the search box column style,
 * then loads sickrooms. Each selection setter loads the next level, so a selected room loads its
 * beds, selects the first bed and loads that bed's fares. Commands open add and edit panels on the
 * fragment stack, post deletes and fare changes to the service, and on success mostly patch the
 * bound collections in place rather than reloading them.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Dynamic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using RenneZa.His.Common;
using RenneZa.His.Common.HisCache;
using RenneZa.His.Common.Util;
using RenneZa.His.Models.Db;
using RenneZa.His.WeiHu.Dialogs;
using RenneZa.His.WeiHu.Model;
using RenneZa.Controls.Component;
using WdWinUtils = RenneZa.His.Common.WdWinUtils;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.Common.Command;
using RenneZa.Common.Util;
using Renneza.Service.Client;

namespace RenneZa.His.WeiHu.Fragments
{
    /// <summary>
    /// 说明：病区床位维护
    /// </summary>
    public class BingFangChuangWeiManageViewModule : RenneZa.Common.Fragments.WaitableViewModel
    {
        /// <summary>
        /// Backing field for Fragment, which every add, edit and batch command uses to push its
        /// panel; it must be assigned before those commands run, or FragmentStackPush is called on
        /// null.
        /// </summary>
        private RenneZa.Common.Fragments.Fragment fm;

        /// <summary>
        /// Entry point for the screen. The order of steps matters: OpenFareViewDatas is filled
        /// before LoadBingFangDatas starts the room, bed and fare cascade, because LoadBedFareDatas
        /// matches every fare against that list. LoadBingFangDatas is started without being
        /// awaited, so errors it raises are reported by its own catch, not by the one here.
        /// </summary>
        public async void InitData()
        {
            try
            {
                // Waits for the local cache to finish loading before any table is read from it;
                // the Loading indicator is passed in so the wait can be shown.
                await HisLocalCacheUtil.WaitCacheLoaded(this.Loading);

                this.Loading?.Show();
                List<object> list = HisLocalCacheUtil.LoadTableData(HisLocalCacheUtil.Department);
                // Appends one extra entry, key "0" with the text "DeptId", to the department rows
                // before the lookup is built.
                dynamic dd = new ExpandoObject();
                dd.RenneZa_PKEY = "0";
                dd.RenneZa_XingMing = "DeptId";
                list.Add(dd);
                // ToDictionary throws on a duplicate key, so a department whose RenneZa_PKEY is
                // already "0" collides with the entry added above; the catch below then shows a
                // warning and the column settings are skipped.
                KSDatas = list.ToDictionary<object, object, object>(k => ((dynamic)k).RenneZa_PKEY.ToString(), v => ((dynamic)v).RenneZa_XingMing);

                var yzWords = HisLocalCacheUtil.YiZhuDatas("AddFeiModel");
                // Keeps only the order items whose Jtype is "1" or "2" and whose StopFlag is "0";
                // these are the rows the fare search offers and the rows bed fares are matched
                // against.
                OpenFareViewDatas = yzWords.FindAll(a => ("1".Equals(((dynamic)a).Jtype) || "2".Equals(((dynamic)a).Jtype)) && "0".Equals(((dynamic)a).StopFlag));

                // The parameter default passed in is "1" when the hospital code starts with
                // "320680" and "0" otherwise; the result decides the search box style read below.
                bool hasParam = HisModule.HaveHisParam(ModuleId, HisSysParam.SYS_PA_100203, RenneZa.His.Common.His.his.HospitalCode.StartsWith("320680") ? "1" : "0", "0", false);
                dynamic de = new ExpandoObject();
                // YzNameItemStyle fills the expando with ItemTypeNum and ItemNameStyle, which are
                // copied into the bound ColumnCount and NameItemStyle.
                RenneZa.His.Common.Util.SearchBoxColumnStyleUtils.YzNameItemStyle(de, "BingFangCWWH", hasParam, ModuleId);
                ColumnCount = (int)de.ItemTypeNum;
                NameItemStyle = de.ItemNameStyle;

                LoadBingFangDatas();

            }
            catch (Exception er)
            {
                Messager?.Warning(er.Message);
            }
            finally
            {
                this.Loading?.Hide();
            }
        }

        public RenneZa.Common.Fragments.Fragment Fragment
        {
            get => fm;
            internal set => fm = value;
        }

        /// <summary>
        /// When nothing is stored yet, the getter supplies a status lookup with "1" for normal and
        /// "0" for sealed.
        /// </summary>
        public Dictionary<object, object> StatusDatas { set => SetValue(value, "StatusData"); get => GetValue<Dictionary<object, object>>(() => { return new Dictionary<object, object>() { { "1", "正常" }, { "0", "封存" } }; }, "StatusData"); }
        public Dictionary<object, object> KSDatas { set => SetValue(value, "KSData"); get => (Dictionary<object, object>)GetValue("KSData"); }

        public ObservableCollection<ZyDictSickroom> BingFangDatas { set => SetValue(value); get => (ObservableCollection<ZyDictSickroom>)GetValue(); }
        /// <summary>
        /// Selecting a room enables room edit and delete and turns bed edit and delete off, because
        /// the previous bed belongs to the old room; LoadChuangWeiDatas re-enables it when it
        /// selects that room's first bed. Setting null clears the flag and makes the bed load
        /// return at once.
        /// </summary>
        public ZyDictSickroom BingFangSelItem
        {
            set
            {
                SetValue(value);
                BFCanRemoveOrUpdate = value != null;
                CWCanRemoveOrUpdate = false;

                LoadChuangWeiDatas();
            }
            get => (ZyDictSickroom)GetValue();
        }

        public ObservableCollection<ZyDictBed> ChuangWeiDatas { set => SetValue(value); get => (ObservableCollection<ZyDictBed>)GetValue(); }
        /// <summary>
        /// Selecting a bed enables bed edit and delete and loads that bed's fare rows into
        /// CwFareDatas.
        /// </summary>
        public ZyDictBed ChuangWeiSelItem
        {
            set
            {
                SetValue(value);
                CWCanRemoveOrUpdate = value != null;

                LoadBedFareDatas();

            }
            get => (ZyDictBed)GetValue();
        }

        /// <summary>
        /// 病房编辑和删除权限控制
        /// </summary>
        public bool BFCanRemoveOrUpdate { set => SetValue(value, "BFCanRemoveORUpdate"); get => GetBool(false, "BFCanRemoveORUpdate"); }
        /// <summary>
        /// 床位编辑和删除权限控制
        /// </summary>
        public bool CWCanRemoveOrUpdate { set => SetValue(value, "CWCanRemoveORUpdate"); get => GetBool(false, "CWCanRemoveORUpdate"); }

        public List<object> OpenFareViewDatas { set => SetValue(value); get => (List<object>)GetValue(); }

        public int ColumnCount { set => SetValue(value); get => GetInt("ColumnCount"); }

        public string NameItemStyle { set => SetValue(value); get => GetString("NameItemStyle"); }

        /// <summary>
        /// A non-null search row also sets FareCountFocuse to true; a null row leaves that flag
        /// unchanged.
        /// </summary>
        public dynamic FareSeachRow
        {
            set
            {
                SetValue(value, "FareSeachRow");
                if (value != null) FareCountFocuse = true;
            }
            get => GetValue();
        }
        public bool FareCountFocuse { set => SetValue(value); get => GetBool(); }

        /// <summary>
        /// 计费套餐数量
        /// </summary>
        public int FareCount { set => SetValue(value, "FareCount"); get => (int?)GetValue("FareCount") ?? 1; }

        public ObservableCollection<ZyBedFare> CwFareDatas { get => (ObservableCollection<ZyBedFare>)GetValue(); set => SetValue(value); }

        public ZyBedFare CwFareItem { set => SetValue(value); get => (ZyBedFare)GetValue(); }

        /// <summary>
        /// 加载病房数据
        /// </summary>
        private async void LoadBingFangDatas()
        {
            // Rows are ordered by DeptId and the first one is selected, which through the
            // BingFangSelItem setter loads that room's beds and then the first bed's fares.
            this.Loading?.Show();
            try
            {
                List<ZyDictSickroom> listSickroom = (await ServiceRequestV2.Get("ZyDictSickRoom/list").RequestList<ZyDictSickroom>()).OrderBy(a => a.DeptId).ToList();
                this.BingFangDatas = new ObservableCollection<ZyDictSickroom>(listSickroom);
                if (listSickroom?.Count > 0) this.BingFangSelItem = this.BingFangDatas[0];
            }
            catch (Exception er)
            {
                Messager?.Warning(er.Message);
            }
            finally
            {
                this.Loading?.Hide();
            }
        }

        /// <summary>
        /// 加载床位数据
        /// </summary>
        private async void LoadChuangWeiDatas()
        {
            try
            {
                // Reads the selection once so the request uses the room that was selected when the
                // load began.
                ZyDictSickroom room = BingFangSelItem;
                if (room == null) return;

                this.Loading?.Show();
                // Requests only the beds of the selected room, ordered by Id; selecting the first
                // one below triggers the fare load.
                List<ZyDictBed> beds = (await ServiceRequestV2.Get("ZyDictBed/list").Arg("sickRoomId", room.Id.ToString()).RequestList<ZyDictBed>()).OrderBy(a => a.Id).ToList();
                this.ChuangWeiDatas = new ObservableCollection<ZyDictBed>(beds);
                if (beds?.Count() > 0) this.ChuangWeiSelItem = this.ChuangWeiDatas[0];

            }
            catch (Exception er)
            {
                Messager?.Warning(er.Message);
            }
            finally
            {
                this.Loading?.Hide();
            }
        }

        /// <summary>
        /// 新增病区按钮
        /// </summary>
        public ICommand BFCommandAdd => new ActionCommand((obj) =>
        {
            // The panel starts from an empty sickroom; on submit the returned room is appended to
            // the list and selected, which loads its (empty) bed list.
            var ank = new AddOrModifyBingFangFragment(new ZyDictSickroom());
            ank.SubmitedAction = new Action<ZyDictSickroom>((room) =>
            {
                BingFangDatas.Add(room);
                BingFangSelItem = room;
            });
            Fragment.FragmentStackPush(new FragmentHolder(ank), -1);
        });

        /// <summary>
        /// 编辑病区信息按钮
        /// </summary>
        public ICommand BFCommandUpdate => new ActionCommand((obj) =>
        {
            ZyDictSickroom room = BingFangSelItem;
            if (room == null) return;

            // The panel is given TransExp.Trans(room) rather than room itself. On submit, the
            // returned row replaces whatever sits at the original room's position, found by
            // IndexOf on the captured room, and becomes the selection.
            var ank = new AddOrModifyBingFangFragment(Renneza.Service.Client.Data.TransExp<ZyDictSickroom, ZyDictSickroom>.Trans(room));
            ank.SubmitedAction = new Action<ZyDictSickroom>((row) =>
            {
                var source = this.BingFangDatas;
                var index = source.IndexOf(room);
                source[index] = row;
                this.BingFangSelItem = row;
            });
            Fragment.FragmentStackPush(new FragmentHolder(ank), -1);

        });

        /// <summary>
        /// 新增床位按钮
        /// </summary>
        public ICommand CWCommandAdd => new ActionCommand((obj) =>
        {
            ZyDictSickroom room = BingFangSelItem;
            if (room == null) return;

            // The new bed is pre-filled with the selected room's Id, so it is created under that
            // room.
            var ank = new AddOrModifyChuangWeiFragment(new ZyDictBed() { SickRoomId = room.Id });
            ank.SubmitedAction = new Action<ZyDictBed>((row) =>
            {
                ChuangWeiDatas.Add(row);
                ChuangWeiSelItem = row;
            });
            Fragment.FragmentStackPush(new FragmentHolder(ank), -1);
        });

        /// <summary>
        /// 批量新增按钮
        /// </summary>
        public ICommand BatchCommandAdd => new ActionCommand((obj) =>
        {
            ZyDictSickroom room = BingFangSelItem;
            if (room == null) return;

            // Runs when the text panel is submitted. The text must contain "-" and split into at
            // most two parts; CalcBillCount then checks the two codes and has already shown its
            // own warning when it returns -1, so the method just stops. Only a valid range is
            // posted to the service together with the room id.
            async Task processInput(string range)
            {
                if (!range.Contains("-")) throw new Exception("床位范围为：起始值-结束值");

                string[] strs = range.Split('-');
                if (strs.Length > 2) throw new Exception("起始值-结束值只支持数字数字");

                if (CalcBillCount(strs[0], strs[1]) < 0) return;

                await ServiceRequestV2.Post("ZyDictBed/batchAdd")
                    .Add("range", range)
                    .Add("sickRoomId", room.Id)
                    .RequestAsync();
                // After a successful batch add the whole sickroom list is reloaded, which
                // reselects the first room and reloads its beds.
                WdWinUtils.Alert(Messager, "批量导护成功，需要重启程序生效！", IconType.Success, "提示");
                LoadBingFangDatas();
            }
            // The panel calls processInput with the entered text when it is submitted.
            var ble = new TextInputPanel("32ba67e9-433b-4279-83fb-0cfe3ba14695", "批量创建床位", "");
            ble.Task = processInput;
            Fragment.FragmentStackPush(new FragmentHolder(ble), -1);
        });


        /// <summary>
        /// 批量生成后返回的值
        /// </summary>
        /// <param name="beginCode"></param>
        /// <param name="endCode"></param>
        /// <returns></returns>
        private int CalcBillCount(string beginCode, string endCode)
        {
            // Checks the two bed codes in order: equal length, then the number of beds in the
            // range, then that every position where the codes differ holds digits on both sides.
            // It returns the bed count, or -1 after a warning; the caller only tests the sign.
            if (beginCode.Length != endCode.Length)
            {
                WdWinUtils.Alert(Messager, "请确保两个床位编码长度一致", IconType.Warning, "提示");
                return -1;
            }

            string beginCodeNumStr = NumberUtil.GetNumStr(beginCode);

            // Count of codes in the range, end minus start plus one. If the numeric parts are 1
            // and 59, d is 59; if they are 1 and 155, d is 155 and the check below rejects it.
            // long.Parse throws when a numeric part is empty or not a number.
            long d = long.Parse(NumberUtil.GetNumStr(endCode)) - long.Parse(beginCodeNumStr) + 1;
            if (d <= 0)
            {
                WdWinUtils.Alert(Messager, "结束床位编码不能小于开始床位编码", IconType.Warning, "提示");
                return -1;
            }
            if (d > 100)
            {
                WdWinUtils.Alert(Messager, "一次最多只能包含100个床位", IconType.Warning, "提示");
                return -1;
            }

            var breakArray = beginCode.ToCharArray();
            var endArray = endCode.ToCharArray();
            // Compares the codes character by character. "A01-A59" differs only at digit positions
            // and passes; "0A1-0B1" differs at a letter and is rejected.
            for (int i = 0; i < beginCode.Length; i++)
            {
                var bi = breakArray[i];
                var ei = endArray[i];
                if (bi != ei)
                {
                    if (!char.IsDigit(bi) || !char.IsDigit(ei))
                    {
                        WdWinUtils.Alert(Messager, "批量范围只支持数字替换不支持字母替换。例："
                            + Environment.NewLine
                            + "正确： 001-155， A01-A59"
                            + Environment.NewLine
                            + "错误： 0A1-0B1，ABC001-ABC100 ，ABC001-TED005", IconType.Warning, "提示");
                        return -1;
                    }
                }
            }

            return (int)d;
        }

        /// <summary>
        /// 修改床位按钮
        /// </summary>
        public ICommand CWCommandUpdate => new ActionCommand((obj) =>
        {
            ZyDictBed bed = ChuangWeiSelItem;
            if (bed == null) return;

            // Same pattern as room editing: the panel gets TransExp.Trans(bed), and on submit the
            // returned row takes the original bed's position and becomes the selected bed, which
            // reloads its fares.
            var ank = new AddOrModifyChuangWeiFragment(Renneza.Service.Client.Data.TransExp<ZyDictBed, ZyDictBed>.Trans(bed));
            ank.SubmitedAction = new Action<ZyDictBed>((row) =>
            {
                var source = this.ChuangWeiDatas;
                var index = source.IndexOf(bed);
                source[index] = row;
                this.ChuangWeiSelItem = row;
            });
            Fragment.FragmentStackPush(new FragmentHolder(ank), -1);
        });

        /// <summary>
        /// 刷新病房，病床信息
        /// </summary>
        public ICommand BFCommandRefresh => new ActionCommand((obj) =>
        {
            // Clearing the selection first disables both edit flags and empties the bed list
            // before the reload selects the first room again.
            BingFangSelItem = null;
            ChuangWeiDatas = null;
            LoadBingFangDatas();
        });

        /// <summary>
        /// 删除病房按钮
        /// </summary>
        public ICommand BFCommandDel => new ActionCommand(async (obj) =>
        {
            var room = BingFangSelItem;
            if (room == null) return;
            // ChuangWeiDatas holds the beds loaded for the selected room, so a room is only
            // deleted when that list is empty or not loaded.
            if (ChuangWeiDatas?.Count > 0)
            {
                WdWinUtils.Alert("当前病房包含床位，需要优先删除床位才能再删除当前病房！", "提示");
                return;
            }

            if (WdWinUtils.AlertConfirm("确定要删除该病房吗？", "提示")) return;

            this.Loading?.Show();
            try
            {
                await ServiceRequestV2.Post("ZyDictSickRoom/delete").Add("id", room.Id).RequestAsync();
                Messager?.Success("病房删除成功！");

                // On success only the local list is changed; the selection still points at the
                // removed room.
                BingFangDatas.Remove(room);
            }
            catch (Exception er)
            {
                Messager?.Warning("病房删除失败：" + er.Message);
            }
            finally
            {
                this.Loading?.Hide();
            }
        });

        /// <summary>
        /// 删除床位按钮
        /// </summary>
        public ICommand CWCommandDel => new ActionCommand(async (obj) =>
        {
            var bed = ChuangWeiSelItem;
            if (bed == null) return;
            // A bed with Status 1 is treated as occupied and cannot be deleted.
            if (bed.Status == 1)
            {
                WdWinUtils.Alert("在床状态(非空闲状态)不能删除床位！", "提示");
                return;
            }

            // CwFareDatas holds the fares loaded for the selected bed; they must all be removed
            // before the bed can be deleted.
            if (CwFareDatas?.Count > 0)
            {
                WdWinUtils.Alert("当前床位插包含价格，需要优先移除床位插包价格后才能再删除床位信息！", "提示");
                return;
            }

            if (WdWinUtils.AlertConfirm("确定要删除该床位吗？", "提示")) return;

            this.Loading?.Show();
            try
            {
                await ServiceRequestV2.Post("ZyDictBed/delete").Add("id", bed.Id).RequestAsync();
                Messager?.Success("床位删除成功！");

                ChuangWeiDatas.Remove(bed);
            }
            catch (Exception er)
            {
                Messager?.Warning("病房删除失败：" + er.Message);
            }
            finally
            {
                this.Loading?.Hide();
            }
        });

        /// <summary>
        /// 在加床位价格项目
        /// </summary>
        public ICommand CommandAddBedFareRow => new ActionCommand(async (obj) =>
        {
            // Reads the selected bed, search row and count once, before the confirm dialog, so the
            // request uses the values shown when the command started.
            var bed = ChuangWeiSelItem;
            var fareSeachRow = FareSeachRow;
            var fareCount = FareCount;
            if (bed == null) return;
            if (fareSeachRow == null) return;
            if (fareCount < 1 || fareCount > 99) return;
            if (!WdWinUtils.WinConfirm("确定要为该床位添加吗？", "提示")) return;

            this.Loading?.Show();
            try
            {
                var bedId = bed.Id;
                string fareCode = fareSeachRow.RenneZa_PKEY;
                // The service returns the new fare id, and the row is built locally from it rather
                // than reloaded.
                var id = await ServiceRequestV2.Post("ZyBedFare/add")
                    .Add("bedId", bedId)
                    .Add("fareCode", fareCode)
                    .Add("fareCount", fareCount)
                    .RequestOne<long>();
                ZyBedFare zyBedFare = new ZyBedFare
                {
                    Id = id,
                    BedId = bedId,
                    FareCode = fareCode,
                    FareName = fareSeachRow.RenneZa_XingMing,
                    FareCount = fareCount,
                    Price = double.Parse(fareSeachRow.RenneZa_GRJG.ToString()),
                };
                // Line total is price times count, for example 12.5 with count 2 gives 25.
                zyBedFare.TotalMoney = zyBedFare.Price * zyBedFare.FareCount;
                CwFareDatas.Add(zyBedFare);
                Messager?.Success("床位碑包实价添加成功！");
            }
            catch (Exception er)
            {
                WdWinUtils.Alert(er.Message, "提示");
            }
            finally
            {
                this.Loading?.Hide();
            }
        });

        /// <summary>
        /// 为这个床位套餐价
        /// </summary>
        public ICommand CommandAddRoomBedFares => new ActionCommand(async (obj) =>
        {
            var room = BingFangSelItem;
            var fareSeachRow = FareSeachRow;
            var fareCount = FareCount;
            if (room == null) return;
            if (fareSeachRow == null) return;
            if (fareCount < 1 || fareCount > 99) return;
            // The fare is set for every bed of the room, but only the selected bed's fares are
            // reloaded afterwards, so a bed must be selected.
            if (ChuangWeiSelItem == null)
            {
                Messager?.Warning("请先选择床位");
                return;
            }

            if (!WdWinUtils.WinConfirm("确定把当前床位碑包实价设置给整个病房的床位吗？", "提示")) return;

            this.Loading?.Show();
            try
            {
                // The room id is converted to long through its string form before it is posted.
                var roomId = long.Parse(room.Id.ToString());
                string fareCode = fareSeachRow.RenneZa_PKEY;
                await ServiceRequestV2.Post("ZyBedFare/configRoomBedBfares")
                    .Add("sickRoomId", roomId)
                    .Add("fareCode", fareCode)
                    .Add("fareCount", fareCount)
                    .RequestOne<long>();
                // Reloads the selected bed's fare list so it shows the fare just set for the whole
                // room.
                LoadBedFareDatas();

                Messager?.Success("床位碑包实价添加成功！");
            }
            catch (Exception er)
            {
                WdWinUtils.Alert(er.Message, "提示");
            }
            finally
            {
                this.Loading?.Hide();
            }
        });

        /// <summary>
        /// 删除床位价格项目
        /// </summary>
        public ICommand CommandDeleteBedFare => new ActionCommand(async (obj) =>
        {
            var data = CwFareItem;
            if (data == null) return;

            if (!WdWinUtils.WinConfirm("确定要把当前床位碑包实价删除吗？", "提示")) return;

            this.Loading?.Show();
            try
            {
                await ServiceRequestV2.Post("ZyBedFare/delete").Add("id", data.Id).RequestAsync();
                Messager?.Success("床位碑包实价删除成功！");
                // The row is removed locally only after the service call succeeds; on failure the
                // list stays as it was.
                CwFareDatas.Remove(data);
            }
            catch (Exception er)
            {
                WdWinUtils.Alert(er.Message, "提示");
            }
            finally
            {
                this.Loading?.Hide();
            }
        });

        /// <summary>
        /// 加载床位执行价
        /// </summary>
        private async void LoadBedFareDatas()
        {
            var bed = ChuangWeiSelItem;
            if (bed == null) return;

            this.Loading?.Show();
            try
            {
                // A null reply from the service is treated as an empty list, so the loop below
                // always has something to enumerate.
                List<ZyBedFare> fares = (await ServiceRequestV2.Get("ZyBedFare/bedList").Arg("bedId", bed.Id.ToString()).RequestList<ZyBedFare>()) ?? new List<ZyBedFare>();
                ObservableCollection<ZyBedFare> bedFares = new ObservableCollection<ZyBedFare>();
                foreach (var item in fares)
                {
                    // Each fare is matched by FareCode against the cached open fare items. Fares
                    // with no match are left out of the displayed list; matched ones take the
                    // cached name and price, and the total is recomputed from them.
                    dynamic data = OpenFareViewDatas.FirstOrDefault(a => item.FareCode.Equals(((dynamic)a).RenneZa_PKEY));
                    if (data != null)
                    {
                        item.FareName = data.RenneZa_XingMing;
                        item.Price = double.Parse(data.RenneZa_GRJG.ToString());
                        item.TotalMoney = item.FareCount * item.Price;
                        bedFares.Add(item);
                    }
                }
                // The whole collection is replaced at once, so the previous bed's fares are gone
                // as soon as this assignment runs.
                CwFareDatas = bedFares;
            }
            catch (Exception er)
            {
                WdWinUtils.Alert(er.Message, "提示");
            }
            finally
            {
                this.Loading?.Hide();
            }
        }
    }
}
