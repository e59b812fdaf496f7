using System;
using System.Linq;
using System.Dynamic;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using SqlSugar;
using RenneZa.His.Models.Db;
using RenneZa.His.Common;
using RenneZa.His.Common.HisCache;
using Renneza.Service.Client;
using static RenneZa.His.Common.HisCache.HisLocalCacheUtil;
using RenneZa.Controls.Component;
using RenneZa.His.WeiHu.Dialogs;

namespace RenneZa.His.WeiHu.Fragments
{
    /// <summary>
    /// /套餐项目增改删查
    /// </summary>
    public partial class PortfolioItemsManageViewModel : ListViewModel<ExpandoObject>
    {
        /// <summary>
        /// 查询
        /// </summary>
        public ICommand CommandFilter
        {
            get => (ICommand)GetValue();
            set => SetValue(value);
        }
        /// <summary>
        /// 保存
        /// </summary>
        public ICommand CommandSave
        {
            get => (ICommand)GetValue();
            set => SetValue(value);
        }
        /// <summary>
        /// 取消
        /// </summary>
        public ICommand CommandCancel
        {
            get => (ICommand)GetValue();
            set => SetValue(value);
        }
        /// <summary>
        /// 删除
        /// </summary>
        public ICommand CommandDelGroup
        {
            get => (ICommand)GetValue();
            set => SetValue(value);
        }
        /// <summary>
        /// 增加绑定材料
        /// </summary>
        public ICommand CommandAddBind
        {
            get => (ICommand)GetValue();
            set => SetValue(value);
        }
        /// <summary>
        /// 删除绑定材料
        /// </summary>
        public ICommand CommandDeleteBind
        {
            get => (ICommand)GetValue();
            set => SetValue(value);
        }
        /// <summary>
        /// 复制
        /// </summary>
        public ICommand CommandCopy
        {
            get => (ICommand)GetValue();
            set => SetValue(value);
        }
        /// <summary>
        /// 导出
        /// </summary>
        public ICommand CommandExport
        {
            get => (ICommand)GetValue();
            set => SetValue(value);
        }
        #region 初始化病理数据
        /// <summary>
        /// 初始化分组项目数据
        /// </summary>
        internal async void InitData()
        {
            WaitingShow("正在加载项目数据");
            base.Title = "套餐项目管理";
            //获取收费项目数据源
            List<object> itemSourse = await HisLocalCacheUtil.LoadDataCacheAsync(GetCacheKey("收费项目"), InitHisApiUtil.ApiQueryItemInfo);
            // ItemSourse is rebuilt from the cached charge items on every call; an empty or
            // missing cache leaves it empty.
            ItemSourse = new List<GyDictZtInfo>();
            if (itemSourse != null && itemSourse.Count > 0)
            {
                itemSourse.ForEach(item =>
                {
                    GyDictZtInfo zhence = item as GyDictZtInfo;
                    var model = Renneza.Service.Client.Data.TransExp<GyDictZtInfo, GyDictZtInfo>.Trans(zhence);
                    ItemSourse.Add(model);
                });
            }
            // An empty value resets the check part fields: no item type, an empty list, and
            // IsCheckItem false.
            InitJianChaType("");
            //表格数据填充
            List<GyDictZtInfo> vs = await SearchItemInfos("");
            if (vs.Count > 0)
            {
                PackageItemDatas = new ObservableCollection<GyDictZtInfo>(vs);
                // Both the list selection and the detail form start on the first package.
                PackageItemRow = PackageItemDatas[0];

                PackageShowRow = PackageItemDatas[0];
            }
            else
            {
                // With no packages found, PackageItemDatas and the selection keep their previous
                // values.
                Messager.Send("未搜索到套餐项目数据", IconType.Error);
            }
            WaitingHide();
            OnCommandFilter(null);
        }

#if false // repeats LisEquipDatas, built from PortfolioItemsManageViewModel.LoadDatas.cs
        private async void LisEquipDatas()
        {
            //加载病理设备
            List<object> equipList = await HisLocalCacheUtil.LoadDataCacheAsync(GetCacheKey("设备管理"), InitHisApiUtil.ApiQueryZljyEquip);
            // This is null when the equipment cache is empty, and OnCommandAdd then refuses to add
            // details.
            ZhenLiaoItem = equipList.Count > 0 ? equipList[0] : null;
        }

#endif
        /// <summary>
        /// 加载诊疗项目分
        /// </summary>
        private async void LoadPortfolioItem()
        {
            base.Title = "套餐项目列表";
            ItemSourse = await HisLocalCacheUtil.LoadDataCacheAsync<GyDictZtInfo>("qingzhenLiaoItem", async () =>
            {
                var (result, ex) = await new HisApi().Post("dict_zt_query", new
                {
                    Category = "jizhenLiao",
                });
                // This is null when the call returns no result, so the cache factory yields no
                // data.
                return result?.Datas;
            });
        }

        /// <summary>
        /// 体检，放射，检验，质控，电生理，病理，病理一般，病理冰冻，痰免化，血免化，制片技术费
        /// 初始化查询项目
        /// </summary>
        /// <param name="value"></param>
        private void InitJianChaType(string value)
        {
            CheckItemText = "";
            CheckItemValue = "";
            // Only these two finance categories have check parts. Their CheckItemType values are
            // the key prefixes SetItemText uses.
            if ("体检类费".Equals(value))
            {
                CheckPartOrBodyDatas = LoadGroupData("TJBody");
                CheckItemType = "tjItem";
                IsCheckItem = true;
            }
            else if ("放射类费".Equals(value))
            {
                CheckPartOrBodyDatas = LoadGroupData("FSCheckPart");
                CheckItemType = "jcItem";
                IsCheckItem = true;
            }
            else
            {
                CheckItemType = "";
                CheckPartOrBodyDatas = new List<object>();
                IsCheckItem = false;
            }

        }


        /// <summary>
        /// 根据检查部位ID，加载检查部位名称
        /// </summary>
        /// <param name="value"></param>
        private void SetItemText(string value)
        {
            // An empty value, or a category other than the two below, leaves CheckItemText as it
            // was.
            if (string.IsNullOrEmpty(value)) return;
            if ("体检类费".Equals(CaiWuFenLie))
            {
                // The "tjItem" and "jcItem" prefixes must match the CheckItemType values set in
                // InitJianChaType.
                CheckItemText = CheckItemDatas["tjItem" + value].ToString();
                return;
            }
            if ("放射类费".Equals(CaiWuFenLie))
            {
                CheckItemText = CheckItemDatas["jcItem" + value].ToString();
                return;
            }
        }
        #endregion

        #region 按钮事件处理
        /// <summary>
        /// 增加或修改项目  按钮
        /// </summary>
        /// <param name="obj"></param>
        internal void OnCommandAddOrUpdate(object obj)
        {
            IsEdit = false;
            IsAddOrUpdate = true;
            ItemDetailDatas = null;
            // obj must not be null. A value other than "add" or "modify" only clears the details
            // and sets IsAddOrUpdate.
            if ("add".Equals(obj.ToString()))
            {
                // A new package gets an OrdId one past the loaded count, e.g. 40 cached packages
                // give OrdId 41. ShowPackName and ZyShowPackName start at 0.
                PackageShowRow = new GyDictZtInfo { ShowPackName = 0, ZyShowPackName = 0, OrdId = ItemSourse.Count + 1 };
                return;
            }
            if ("modify".Equals(obj.ToString()))
            {
                if (PackageItemRow == null)
                {
                    Messager?.Send("请选择需要修改的收费项目，或新建收费项目!", IconType.Warning);
                    return;
                }
                // Only this path sets IsEdit before a save, which sends the next save to
                // UPdatePack.
                IsEdit = true;
            }
        }

        /// <summary>
        /// 选中treeview，显示具体项目数据
        /// </summary>
        /// <param name="itemRow"></param>
        private void ShowItemData(GyDictZtInfo itemRow)
        {
            try
            {
                if (itemRow == null) return;
                Loading?.Show();
                var temp = Renneza.Service.Client.Data.TransExp<GyDictZtInfo, GyDictZtInfo>.Trans(itemRow);
                PackageShowRow = temp;
                XiangMuName = temp.Name;
                temp.PyCode = itemRow.PyCode;
                temp.WbCode = itemRow.WbCode;
                CaiWuFenLie = itemRow.FinanceCode;
                CheckItemValue = itemRow.CheckBuWei;
                // Rows with Rkey 0 or less, such as a package not yet saved, get no detail load.
                if (itemRow.Rkey > 0)
                {
                    string ss = itemRow.Rkey.ToString();
                    // LoadItemDetails and LoadBindDetail are async void and are not awaited. Only
                    // one of them runs, so ItemDetailDatas is assigned by a single loader.
                    if (IsBindMaterial)
                    {
                        LoadBindDetail(ss);
                    }
                    else
                    {
                        LoadItemDetails(itemRow.Rkey.ToString());
                    }
                }
            }
            catch (Exception ex)
            {
                Messager?.Warning(ex.Message);
            }
            finally
            {
                // This runs as soon as the loaders have started, not when they finish. Each loader
                // shows and hides Loading on its own.
                Loading?.Hide();
            }
        }

        /// <summary>
        /// 加载具体项目详情数据
        /// </summary>
        /// <param name="itemKey"></param>
        private async void LoadItemDetails(string itemKey)
        { 
            Loading?.Show("正在加载项目详情数据......");
            try
            {
                var datas = await PackageApi.GetPackageDetail(itemKey);
                // An empty result leaves ItemDetailDatas empty.
                ItemDetailDatas = new ObservableCollection<object>();
                if (datas.Any())
                {
                    ItemDetailDatas = new ObservableCollection<object>(datas); 
                }
               
            }
            finally
            {
                Loading?.Hide();
            }
        }

        /// <summary>
        /// 加载具体项目Material数据
        /// </summary>
        /// <param name="itemKey"></param>
        private async void LoadBindDetail(string itemKey)
        {
            Loading?.Show("正在加载耗材数据......");
            try
            {
                // The request fields come from the selected PackageItemRow.
                var packageRow = PackageItemRow;
                var proxy = AppApiProxies.Get<HisProxy>();
                var cookie = proxy.Cache.Get("Access-Cookie");
                // Authenticated calls send the cached Access-Cookie as "BearerCookies <cookie>"
                // together with the "Xxjk/JyBmSb/" prefix.
                var heards = $"BearerCookies {cookie}";
                dynamic chargeList = await proxy.Post("GyPackageDl/GetMaterialList", new
                {
                    ItemClass = packageRow.ChargeClass,
                    PackNum = packageRow.Code,
                    PackKey = packageRow.Rkey,
                    DeptCode = packageRow.ExecDept,
                    Id = packageRow.HospitalCode
                }, "Xxjk/JyBmSb/", heards);

                // Any status other than 200 leaves ItemDetailDatas unchanged.
                if (chargeList != null && chargeList.Result.StatusCode == 200)
                { 
                   
                    List<dynamic> bindItemDatas = new List<dynamic>();
                    dynamic datas = chargeList.Datas;
                    foreach (var row in datas)
                    {
                        bindItemDatas.Add(Renneza.Service.Client.Data.DataUtil.ConvertToDynamic(row));
                    }

                    // XmName and Rkey must keep these names, because DelBindingMaterial and
                    // OnCommandDel read them at run time. AddBindingMaterial reloads the rows
                    // through this method.
                    ItemDetailDatas = new ObservableCollection<object>(from row in bindItemDatas
                                                                       select new
                                                                       {
                                                                           RowNum = row.Rowno,
                                                                           XmName = row.ExamItem,
                                                                           FinaName = row.ExamItemCost,
                                                                           GyCode = row.ExamCode,
                                                                           ItemClass = row.FinaceInfo,
                                                                           ConfirmItem = row.SubItemName,
                                                                           ExecDept = row.ExamDept,
                                                                           DefPri = row.ExamPrice,
                                                                           DispSzur = row.PayType,
                                                                           EmPri = row.EmPri,
                                                                           Ztsl = row.Ztsl,
                                                                           Rkey = row.Rkey
                                                                       });
                }

            }
            finally
            {
                Loading?.Hide();
            }
        }

        /// <summary>
        /// 过滤数据
        /// </summary>
        /// <param name="obj"></param>
        internal void OnCommandFilter(object obj)
        {
            string key = SearchKey?.Trim();
            // An empty or blank key shows all of ItemSourse.
            List<GyDictZtInfo> vs = ItemSourse;
            if (!string.IsNullOrEmpty(key))
            {
                // Name matches case-sensitively and PyCode case-insensitively. Key "abc" matches
                // PyCode "ABCD" but not Name "ABCD".
                vs = vs.FindAll(item => (item.Name != null && item.Name.Contains(key))
                                        || (item.PyCode != null && item.PyCode.ToUpper().Contains(key.ToUpper())));
            }
            PackageItemDatas = new ObservableCollection<GyDictZtInfo>(vs);
            // The first match is selected, or the selection is cleared when nothing matches.
            PackageItemRow = vs.Count > 0 ? PackageItemDatas[0] : null;
        }

        /// <summary>
        /// 添加项目详情
        /// </summary>
        /// <param name="obj"></param>
        internal void OnCommandAdd(object obj)
        {
            if (PackageItemRow == null)
            {
                Messager?.Send("需要添加项目明细的收费项目!", IconType.Warning);
                return;
            }

            // ZhenLiaoItem, the first cached equipment entry, supplies the charge class and code
            // of every detail added here.
            if (ZhenLiaoItem == null)
            {
                Messager?.Send("无法获取默认的执行科室，请联系管理员!", IconType.Warning);
                return;
            }
            string title = "添加套餐项目";
            string tip = "套餐项目数量：";
            // The default quantity is "1", and the entered text is passed to SaveItemDetail as
            // typed.
            var dialog = new TextInputPanel(title, tip, "1")
            {
                Task = (count) => SaveItemDetail(count)
            };
            Fragment.FragmentStackPush(new FragmentHolder(dialog, false), -1);
        }

        /// <summary>
        /// 保存套餐项目明细
        /// </summary>
        /// <param name="quantityText"></param>
        private async Task SaveItemDetail(string quantityText)
        {

            if (string.IsNullOrEmpty(quantityText))
            {
                Messager?.Send("请输入添加套餐项目的数量!", IconType.Warning);
                return;
            }
            int count = 1;
            try
            {
                // int.Parse rejects text and values outside the int range, e.g. "abc" or
                // "3000000000". Zero and negative numbers pass and are sent as entered.
                count = int.Parse(quantityText);
            }
            catch (Exception)
            {
                Messager?.Send("请输入添加数值!", IconType.Warning);
                return;
            }
            Loading?.Show("正在保存项目明细......");
            try
            {
                var proxy = AppApiProxies.Get<HisProxy>();
                var cookie = proxy.Cache.Get("Access-Cookie");
                var heards = $"BearerCookies {cookie}";
                dynamic userInfo = proxy.Cache.Get("UserInfo");
                var pack = await proxy.Post("GyPackageDl/Add", new
                {
                    ChargeClass = ZhenLiaoItem.Type,
                    GyCode = ZhenLiaoItem.Value,
                    Number = count,
                    PackKey = PackageItemRow.Rkey,
                    UserName = userInfo.name,
                   
                }, "Xxjk/JyBmSb/", heards);
                if (pack != null)
                {
                    if (pack.Result.StatusCode == 200)
                    {
                        Messager?.Send("保存成功！", IconType.Info);
                    }
                    else
                    {
                        Messager?.Send(pack.Result.Msg, IconType.Info);
                    }
                }

                // This second save runs only when the first post returned nothing. It sends
                // userInfo.userName where the first sent userInfo.name, and each save shows its
                // own message.
                if (pack != null) return;
                QueryModel model = new QueryModel
                {
                    ChargeClass = ZhenLiaoItem.Type,
                    GyCode = ZhenLiaoItem.Value,
                    Number = count,
                    PackKey = PackageItemRow.Rkey,
                    UserName = userInfo.userName
                };
                var dd = await PackageApi.Add(model);
                if (dd != null)
                {
                    if (dd.Result.StatusCode == 200)
                    {
                        Messager?.Send("保存成功！", IconType.Info);
                    }
                    else
                    {
                        Messager?.Send(dd.Result.Msg, IconType.Info);
                    }
                }
            }
            catch (Exception ex)
            {
                Messager?.Send(ex.Message, IconType.Error);
            }
            finally
            {
                Loading?.Hide();
            }



        }

        /// <summary>
        /// 删除套餐项目
        /// </summary>
        /// <param name="ojt"></param>
        internal async void OnCommandDelGroup(object ojt)
        {  
            if (PackageItemRow == null)
            {
                Messager?.Send("未选中发现需要删除的项目!", IconType.Warning);
                return;
            }
            bool? confirm = await Messager?.Confirm($"确定要删除项目  {PackageItemRow.Name}  吗? ");
            if (confirm == true)
            {
                Loading?.Show("正在删除,请稍后......"); 
                try
                {
                    var proxy = AppApiProxies.Get<HisProxy>();
                    var cook = proxy.Cache.Get("Access-Cookie");
                    var heards = $"BearerCookies {cook}";
                    var pack = await proxy.Get("GyPackageDl/Delete", new { key = PackageItemRow.Rkey }, "Xxjk/JyBmSb/", heards);
                    if (pack != null)
                    {
                        if (pack.Result.StatusCode == 200)
                        {
                            Messager?.Send("删除成功！", IconType.Info);
                        }
                        else
                        {
                            Messager?.Send(pack.Result.Msg, IconType.Info);
                            // Only a non-200 reply stops here and keeps the row. A null reply or a
                            // caught exception falls through to the local removal below.
                            return;
                        }
                    }
                }
                catch (Exception ex)
                {
                    Messager?.Send(ex.Message, IconType.Error);
                }
                finally
                {
                    Loading?.Hide();
                }
                //选择删除之后的下一个项目显示
                int index = 0;
                // The selection stays at the same position. Deleting index 2 of 5 rows selects the
                // row that moves into index 2. Deleting index 4, the last, leaves 4 rows and
                // selects index 3. An emptied list falls back to the first ItemSourse entry.
                index = PackageItemDatas.IndexOf(PackageItemRow);
                ItemSourse.RemoveAll(k => k.Rkey == PackageItemRow.Rkey);
                PackageItemDatas.Remove(PackageItemRow);
                //下一个选择
                PackageItemRow = PackageItemDatas.Count > 0 ? (index < PackageItemDatas.Count ? PackageItemDatas[index] : PackageItemDatas[index - 1]) : ItemSourse.FirstOrDefault();
            }
        }

        /// <summary>
        /// 删除项目
        /// </summary>
        /// <param name="obj"></param>
        internal async void OnCommandDel(object obj)
        {
            // The check is on the selected package, while the detail row deleted comes from obj.
            if (PackageItemRow == null)
            {
                Messager?.Send("未选中发现需要删除的项目!", IconType.Warning);
                return;
            }
            // obj is a detail row; XmName and Rkey are resolved at run time.
            dynamic info = obj;
            bool? confirm = await Messager?.Confirm($"确定要删除名称为 [{info.XmName}] 项目明细吗? ");
            if (confirm == true)
            {
                Loading?.Show("正在删除,请稍后......"); 
                try
                {
                    var proxy = AppApiProxies.Get<HisProxy>();
                    // Mode 2 and the full path are sent without the cookie header the other calls
                    // use.
                    dynamic pack = await proxy.Get("Xxjk/JyBmSb/Delete", new { Mode = 2, HrmOrderInfoPackageDtlKey = info.Rkey });
                    if (pack != null)
                    {
                        if (pack.Result.StatusCode == 200)
                        {
                            Messager?.Send("删除成功！", IconType.Info);
                        }
                        else
                        {
                            Messager?.Send((string)pack.Result.Msg, IconType.Info);
                        }
                    }
                    // The row is removed locally whenever the call does not throw, even on a
                    // non-200 reply.
                    ItemDetailDatas.Remove(info);
                }
                catch (Exception ex)
                {
                    Messager?.Send(ex.Message, IconType.Error);
                }
                finally
                {
                    Loading?.Hide();
                }
            }
        }
        /// <summary> 
        /// 保存项目
        /// </summary>
        /// <param name="obj"></param>
        internal async void OnCommandSave(object obj)
        {
            if (PackageShowRow == null) return;

            HrmOrderInfoPackage model = Renneza.Service.Client.Data.TransExp<GyDictZtInfo, HrmOrderInfoPackage>.Trans(PackageShowRow);

            model.Name = XiangMuName;
            // HospCode and PackLabel both take GyCode. Sex and LowOrHigh are always saved as "0"
            // and 0, whatever the row held.
            model.HospCode = PackageShowRow.Code;
            model.PackTypeCode = PackageShowRow.FinanceCode;
            model.PackLabel = PackageShowRow.Code;
            model.PackPyCode = PackageShowRow.PyCode;
            model.PackWbCode = PackageShowRow.WbCode;
            model.Sex = "0";
            model.LowOrHigh = 0;
        
                // These come from CheckItemType and CheckItemValue, not from PackageShowRow;
                // InitJianChaType resets both to empty.
                model.TjItemType = CheckItemType;
                model.CheckBuWei = CheckItemValue;
            
            // IsEdit false means a new package goes to AddPackage. IsEdit is true only after
            // "modify" with a selected row, or after a successful save.
            if (IsEdit == false)
            {
                Loading?.Show("正在保存项目名......");
                try
                {
                    var proxy = AppApiProxies.Get<HisProxy>();
                    var savedto = await proxy.Post("GyPackageDl/AddPackage", new
                    {
                        Name = model.Name,
                        HospCode = model.HospCode,
                        PackTypeCode = model.PackTypeCode,
                        PackLabel = model.PackLabel,
                        PackPyCode = model.PackPyCode,
                        PackWbCode = model.PackWbCode,
                        Sex = model.Sex,
                        LowOrHigh = model.LowOrHigh,
                        TjItemType = model.TjItemType,
                        CheckBuWei = model.CheckBuWei,
                        ShowPackName = model.ShowPackName,
                        ZyShowPackName = model.ZyShowPackName,
                        AllowSelect = model.AllowSelect,
                        OrdId = model.OrdId,
                        Flag = model.Flag
                    }, "Xxjk/JyBmSb/");

                    if (savedto.Result.StatusCode == 200)
                    {
                        Messager?.Send("保存成功！", IconType.Info);
                        //添加到集合
                        PackageItemRow = Renneza.Service.Client.Data.TransExp<HrmOrderInfoPackage, GyDictZtInfo>.Trans(model);
                        ItemSourse.Add(PackageItemRow);
                        PackageItemDatas.Add(PackageItemRow);
                        IsAddOrUpdate = false;
                        // IsEdit turns true, so saving the same form again goes to UPdatePack
                        // instead of adding the package a second time.
                        IsEdit = true;
                    }
                    else
                    {
                        Messager?.Send(savedto.Result.Msg, IconType.Error);
                    }
                }
                catch (Exception ex)
                {
                    Messager?.Send(ex.Message, IconType.Error);
                }
                finally
                {
                    Loading?.Hide();
                }
            }
            else
            {
                // Only the Rkey assignment depends on this check; the Loading.Show line below
                // always runs.
                if (PackageItemRow != null)
                    model.Rkey = PackageItemRow.Rkey;
                    Loading?.Show("正在更新项目名......");
                try
                {
                    var proxy = AppApiProxies.Get<HisProxy>();
                    var savedto = await proxy.Post("GyPackageDl/UPdatePack", new
                    {
                        Rkey = PackageItemRow.Rkey,
                        Name = model.Name,
                        HospCode = model.HospCode,
                        PackTypeCode = model.PackTypeCode,
                        PackLabel = model.PackLabel,
                        PackPyCode = model.PackPyCode,
                        PackWbCode = model.PackWbCode,
                        Sex = model.Sex,
                        LowOrHigh = model.LowOrHigh,
                        TjItemType = model.TjItemType,
                        CheckBuWei = model.CheckBuWei,
                        ShowPackName = model.ShowPackName,
                        ZyShowPackName = model.ZyShowPackName,
                        AllowSelect = model.AllowSelect,
                        OrdId = model.OrdId,
                        Flag = model.Flag
                    }, "Xxjk/JyBmSb/");
                    if (savedto.Result.StatusCode == 200)
                    {
                        Messager?.Send("保存成功！", IconType.Info);

                        // Only the first ItemSourse entry with the same Rkey is updated, and only
                        // its Name, PackPyCode and PackWbCode.
                        foreach (var row in ItemSourse)
                        {
                            if (row.Rkey == model.Rkey)
                            {
                                row.Name = model.Name;
                                row.PackPyCode = model.PackPyCode;
                                row.PackWbCode = model.PackWbCode;
                                break;
                            }
                        }

                        PackageItemRow.Name = model.Name;
                        PackageItemRow.PackPyCode = model.PackPyCode;
                        PackageItemRow.PackWbCode = model.PackWbCode;
                        // PackageItemDatas is reassigned with the same rows, so the list binding
                        // gets a new collection and redraws the renamed row.
                        PackageItemDatas = new ObservableCollection<GyDictZtInfo>(PackageItemDatas);
                        IsAddOrUpdate = false;
                        IsEdit = true;
                    }
                    else
                    {
                        Messager?.Send(savedto.Result.Msg, IconType.Error);
                        return;
                    }

                }
                catch (Exception ex)
                {
                    Messager?.Send(ex.Message, IconType.Error);
                }
                finally
                {
                    Loading?.Hide();
                }
            }
        }

        /// <summary>
        /// 取消选择
        /// </summary>
        /// <param name="obj"></param>
        internal void OnCommandCancel(object obj)
        {
            IsAddOrUpdate = false;
            IsEdit = false;
            // With no selected row, ShowItemData returns at once and the form keeps its contents.
            ShowItemData(PackageItemRow);
        }

        /// <summary>
        /// 增加材料绑定
        /// </summary>
        /// <param name="obj"></param>
        internal void AddBindingMaterial(object obj)
        {
            var dialog = new GroupBindFragment(); 
            dialog.Model.SubmitAction = async (data) =>
            {
                //套餐绑定材料信息的保存
                try
                {
                    List<TL_LIS_ItemVm> materials = data as List<TL_LIS_ItemVm>;

                    // Each material is posted in turn, and the bound list is reloaded once after
                    // all posts finish.
                    foreach (var d in materials)
                    {
                        Loading?.Show("正在保存项目明细......");
                        //添加到数据库
                        var proxy = AppApiProxies.Get<HisProxy>();
                        // Each material is added with Number 1 and the fixed values UserName -1
                        // and Id "-1".
                        var result = await proxy.Post("GyPackageDl/Add", new
                        {
                            ChargeClass = d.FinaInfo,
                            GyCode = d.ItemcodeXLH,
                            Number = 1,
                            PackKey = PackageItemRow.Rkey,
                            UserName = -1,
                            ItemClass = d.ProjectType,
                            PackNum = d.Itemcode,
                            DeptCode = d.ExecDept,
                            Id = "-1"
                        }, "Xxjk/JyBmSb/");
                        if (result.Result.StatusCode != 200)
                        {
                            Messager?.Send(result.Msg, IconType.Error);
                        }
                    }
                    //刷新显示控件
                    LoadBindDetail(PackageItemRow.Rkey.ToString());
                }
                catch (Exception ex)
                {
                    Messager?.Send(ex.Message, IconType.Error);
                }
                finally
                {
                    Loading?.Hide();
                }
            };
            Fragment.FragmentStackPush(new FragmentHolder(dialog, false), -1);
        }

        /// <summary>
        /// 删除材料绑定
        /// </summary>
        /// <param name="obj"></param>
        internal async void DelBindingMaterial(object obj)
        {

            dynamic bindInfo = obj;
            bool? confirm = await Messager?.Confirm($"确定要删除名称为[ {bindInfo.XmName} ]绑定材料吗? ");
            if (confirm == true)
            {
                Loading?.Show("正在删除,请稍后......");
                try
                {
                    var proxy = AppApiProxies.Get<HisProxy>();
                    var dll = await proxy.Get("GyPackageDl/DelBindInfo", new { Key = bindInfo.Rkey}, "Xxjk/JyBmSb/");
                    Messager?.Send(dll.Msg);
                    // The reply message is shown and the row removed whether or not the server
                    // reports a deletion.
                    ItemDetailDatas.Remove(bindInfo);
                }
                catch (Exception ex)
                {
                    Messager?.Send(ex.Message, IconType.Error);
                }
                finally
                {
                    Loading?.Hide();
                }
            }
        }


        /// <summary>
        /// 中心服务器上下载数据
        /// </summary>
        /// <param name="obj"></param>
        public async void SynchronizationData(object obj)
        {
            Loading?.Show("同步数据...");
            try
            {
                // Any error from the server list stops the sync with a message; the finally still
                // hides Loading.
                var (serverResult, ex) = await new HisApi().Dradaren_WeiHu_HisTechList();
                if (ex != null)
                {
                    Messager?.Send("服务器无数据");
                    return;
                }

                //fasts 最小组合 ,同步server_id
                List<dynamic> fastDatas = new List<dynamic>();
                List<dynamic> LocalPackDatas = new List<dynamic>();
                //本地
                var localResult = await new HisApi().Get("gy_package_query", new
                {
                    Name = "",
                });
                // These are the local packages, used below to skip server packages whose Name
                // already exists locally.
                LocalPackDatas = localResult.ToList<dynamic>();
                var ms = await new HisApi().Dradaren_WeiHu_PackageList("");
                if (ms != null)
                {

                    var db = Orm.Provider("Patient").As(Provider.SQLiteDb).Create();
                    // This is the local SQLite database of the "Patient" provider, used to link
                    // fast_category_list rows to server keys.
                    await db.OpenAsync();

                    var zpack = serverResult.ToList<dynamic>();
                    foreach (var smal in zpack)
                    {
                        //把fasts 最小组合 同步server_id
                        var xm = ms.FirstOrDefault(k => k.server_id == smal.Rkey);
                        if (xm == null) continue;
                        await db.ExecuteCommandAsync("UPDATE fast_category_list SET server_id =@server_id WHERE rkey = @rkey", new
                        {
                            server_id = smal.Rkey,
                            rkey = xm.Yrkey
                        });
                    }

                    // The linked rows are read back, keeping only those with rkey above 1.
                    var id = await db.ExecuteReaderAsync(AQL.Create(new
                    {
                        QL = "SELECT * FROM fast_category_list WHERE server_id IN @id AND rkey > 1",
                        vars = new { id = zpack.Select(k => (int)k.Rkey).ToList() }
                    }));
                    while (id.Read())
                    {
                        var row = id.Current();
                        fastDatas.Add(row);
                    }
                }
                //fasts 最小组合结束

                int n = 0;
                foreach (dynamic data in serverResult)
                {
                    n = 0;
                    foreach (dynamic item in fastDatas)
                    {
                        if ((int)item.server_id == (int)data.Rkey)
                        {
                            if ((int)item.rkey <= 0)
                            {
                                return;
                            }
                            else
                            {
                                n = (int)item.rkey;
                            }
                        }
                    }
                    // Matching is by Name only, so a server package whose name exists locally is
                    // never added again.
                    if (LocalPackDatas.Any(k => k.Name == data.Name))
                    {
                        continue;
                    }

                    try
                    {
                        dynamic insert = null;

                        // When a linked local row exists, each server detail is added under the
                        // new package. Otherwise one detail is added, pointing at the
                        // fast_category_list row found by server_id.
                        if (n != 0)
                        {

                            insert = await new HisApi().Dradaren_WeiHu_PackageAdd((string)data.Name,
                                                                            (string)data.HospCode,
                                                                            (string)data.PackTypeCode,
                                                                            (string)data.PackLabel,
                                                                            (string)data.PackPyCode,
                                                                            (string)data.PackWbCode,
                                                                            (string)data.Sex,
                                                                            (int)data.LowOrHigh,
                                                                            (string)data.TjItemType,
                                                                            (string)data.CheckBuWei,
                                                                            (int)(long)data.ShowPackName,
                                                                            (int)(long)data.ZyShowPackName,
                                                                            (int)data.AllowSelect,
                                                                            (int)data.Rkey,
                                                                            n.ToString(),
                                                                             1);
                            //数据插入1对1
                            if (insert.Result.Code > 0)
                            {
                                var package_detail = await new HisApi().Dradaren_WeiHu_PackageDetailList(data.Rkey);
                                foreach (var item in package_detail)
                                {
                                    var result = await new HisApi().Dradaren_WeiHu_PackageClassDetailAdd(item.ItemClass,
                                                                item.GyCode,
                                                                1,
                                                                (int)insert.Datas.Id,
                                                                "",
                                                                item.Rkey.ToString());
                                    //增加最小组合明细
                                    if (result.Result.Code > 0)
                                    {
                                        Messager?.Send("同步数据成功！", IconType.Info);
                                    }
                                    else
                                    {
                                        Messager?.Send((string)result.Result.Msg, IconType.Info);
                                    }
                                }

                            }


                        }
                        else
                        {
                            insert = await new HisApi().Dradaren_WeiHu_PackageAdd((string)data.Name,
                                                                            (string)data.HospCode,
                                                                            (string)data.PackTypeCode,
                                                                            (string)data.PackLabel,
                                                                            (string)data.PackPyCode,
                                                                            (string)data.PackWbCode,
                                                                            (string)data.Sex,
                                                                            (int)data.LowOrHigh,
                                                                            (string)data.TjItemType,
                                                                            (string)data.CheckBuWei,
                                                                            (int)(long)data.ShowPackName,
                                                                            (int)(long)data.ZyShowPackName,
                                                                            (int)data.AllowSelect,
                                                                            (int)data.Rkey,
                                                                            "",
                                                                            1);
                            //服务器上一对多处理，根据server(Rkey) 获取本地的id
                            if (insert.Result.Code > 0)
                            {
                                // This looks up the local fast_category_list key for this server
                                // package, so the single detail can be linked to it.
                                var dd = Orm.Provider("Patient").As(Provider.SQLiteDb).Create();
                                await dd.OpenAsync();
                                //根据最小fast服务器ID数据
                                dynamic Id = dd.ExecuteScalar(AQL.Create(new
                                {
                                    QL = "SELECT Rkey FROM fast_category_list WHERE server_id=@Rkey",
                                    vars = new { Rkey = (int)data.Rkey }
                                }));
                                var a = await new HisApi().Dradaren_WeiHu_PackageDetailAdd(data.Rkey,
                                                                                    1,
                                                                                    (int)insert.Datas.Id,
                                                                                    0,
                                                                                    Id?.ToString());
                                if (a.Result.Code > 0)
                                {
                                    Messager?.Send("同步数据成功！", IconType.Info);
                                }
                                else
                                {
                                    Messager?.Send((string)a.Result.Msg, IconType.Info);
                                }
                            }
                        }

                    }
                    catch (System.Exception err)
                    {
                        Messager?.Send(err.Message);
                    }
                }
                // The cache entry keyed "0套餐" is dropped, then InitData runs again to rebuild the
                // lists.
                HisLocalCacheUtil.RemoveCache("0" + "套餐");
                InitData();
            }
            finally
            {
                Loading?.Hide();
            }
        }
    }

    #endregion

}
