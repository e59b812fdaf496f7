/*
 * Backs a menu-tree editor: on initialization it loads all rights, menu rows and hospitals, and
 * setting HospitalCode reloads the menu tree for that hospital. LoadMenus turns flat server rows
 * linked by Pid into nested MenuViewModel collections bound to TreeMenus, and the tree's selection
 * sets Menu, which nearly every command acts on. FindCollection locates the sibling collection
 * that holds Menu, so move, add-sibling and remove work within the right level. Reordering and
 * deleting call the server first and change the local tree only after the request returns, while
 * field edits, added nodes and right assignments stay local until CommandSave posts the selected
 * node.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq; 
using System.Windows; 
using System.Windows.Input;
using RenneZa.Api.V2.His.Api;
using RenneZa.Common.Command;
using RenneZa.Common.Constant;
using RenneZa.Common.Extension;
using RenneZa.Common.Model.View;
using RenneZa.His.Common;
using RenneZa.His.Models.Db;
using Renneza.Service.Client;

namespace RenneZa.Admin.Fragments.Admin
{ 
   public class MenusBuilderViewModel : ViewModelModule
   { 
      /// <summary>
      /// Unfiltered rights loaded by OnInitialized; SearchKey filters from this list rather than
      /// from Authorities, so clearing the key restores every right.
      /// </summary>
      List<BaseRight> BaseRights;
      /// <summary>
      /// 当前选中菜单对象
      /// </summary>
      public MenuViewModel Menu
      {
         get
         {
            return GetValue<MenuViewModel>();
         }
         set
         {
            SetValue(value);
         }
      }

      /// <summary>
      /// 菜单
      /// </summary>
      public ObservableCollection<MenuViewModel> TreeMenus
      {
         get
         {
            return GetValue<ObservableCollection<MenuViewModel>>();
         }
         set
         {
            SetValue(value);
         }
      } 
      /// <summary>
      /// 权限列表
      /// </summary>
      public ObservableCollection<BaseRight> Authorities
      {
         get
         {
            return GetValue<ObservableCollection<BaseRight>>();
         }
         set
         {
            SetValue(value);
         }
      }

      /// <summary>
      /// 权限列表
      /// </summary>
      public Dictionary<object,object> Rights
      {
         get
         {
            return GetValue<Dictionary<object, object>>();
         }
         set
         {
            SetValue(value);
         }
      }


      /// <summary>
      ///全部菜单数据（用于修改系统菜单子节点时辅助列表）
      /// </summary>
      public List<object> MenuDatas
      {
         get
         {
            return GetValue<List<object>>();
         }
         set
         {
            SetValue(value);
         }
      }
      public List<object> HospitalDatas
      {
         get
         {
            return GetValue<List<object>>();
         }
         set
         {
            SetValue(value);
         }
      }

      public BaseRight SelectRight  
      {
         get
         {
            return GetValue<BaseRight>(); 
         }
         // Null is ignored, so when the list loses its selection the last chosen right is kept for
         // CommandDoubleClickRight.
         set
         {
            if(value!=null)
            SetValue(value);
         }
      }
      
      public string HospitalCode
      {
         get
         {
            // An unset code reads as "0"; that value is sent when loading menus, and
            // CommandCrateHospitalMenu does nothing while the code is "0".
            return GetValue<string>() ?? "0"; 
         }
         set
         {
            SetValue(value);
            // LoadMenus is async void, so the setter returns before the tree for the new hospital
            // has arrived.
            LoadMenus();
         }
      }

      public string SearchKey
      {
         get
         {
            return GetString();
         }
         set
         {
            SetValue(value);
            var items=BaseRights;
            // An empty key shows the whole list; otherwise a right matches when RightId, Name or
            // DescRipt contains the key, with a null DescRipt treated as empty. String.Contains is
            // case-sensitive, so "adm" matches "admin.menu" but not "Admin".
            if(!string.IsNullOrEmpty(value))
            {
              items = BaseRights.FindAll(k => k.RightId.Contains(value) || k.Name.Contains(value) || (k.DescRipt??"").Contains(value));
            }
            Authorities = new ObservableCollection<BaseRight>(items);
         }
      }

      /// <summary>
      /// 初始化
      /// </summary>
      internal async void OnInitialized()
      {
         try
         {
         // Rights are fetched first because Authorities and the Rights lookup are built from them.
         // ToDictionary throws on a duplicate RightId, which jumps to the catch and skips loading
         // MenuDatas and HospitalDatas.
         this.BaseRights = await Renneza.Service.Client.ServiceRequestV2.Post(Api.HisMaintenance.BaseRightMaintenance.RequestAll_M00)
                                                 .RequestList<RenneZa.His.Models.Db.BaseRight>();
         Authorities = new ObservableCollection<BaseRight>(BaseRights);
         Rights = BaseRights.ToDictionary(k => (object)k.RightId, v => (object)v.Name);
         // Requested without a hospital code, unlike the reload in LoadMenus().
         MenuDatas = await ServiceRequestV2.Post(Api.Admin.BaseMenuApi.BaseMenu_List_Url).RequestList();
         HospitalDatas=await GyDictHospitalInfoApi.Hospitals();
         }
         catch (Exception ex)
         {
            this.ShowMessage(ex, "出错啦", IconType.Error);
         }
      } 

      /// <summary>
      /// 加载菜单
      /// </summary>
      /// <param name="pid">菜单父编号</param>
      public ObservableCollection<MenuViewModel> LoadMenus(List<dynamic> menuDatas, string pid,int level=0)
      {
         // Picks the rows whose Pid text equals pid; a null list gives an empty collection.
         // Example: rows {Id 1, Pid 0}, {Id 2, Pid 1}, {Id 3, Pid 0} with pid "0" give roots 1 and
         // 3; node 1 gets Children [2] and node 3 keeps Children null.
         var datas = menuDatas?.FindAll(a => string.Equals(a.Pid?.ToString(), pid));
         var items = new ObservableCollection<MenuViewModel>();

         if (datas == null)
         {
            datas = new List<dynamic>();
         }

         foreach (var item in datas)
         {
            // Id, Pid, Name, Right, OrderNo and the three flags are read without null checks, so
            // each row must carry them. A flag is true only when its text is exactly "1", and
            // OrderNo must parse as an int.
            var model = new MenuViewModel
            {
               Id = item.Id.ToString(),
               Pid = item.Pid.ToString(),
               MenuId = item.MenuId?.ToString(),
               Name = item.Name.ToString(),
               Module = item.Module?.ToString(),
               ModuleParamer = item.ModuleParamer,
               Icon = item.Icon?.ToString(),
               Right = item.Right.ToString(),
               OrderNo = int.Parse(item.OrderNo.ToString()),
               IsShow = "1".Equals(item.IsShow.ToString()),
               IsOnlyOne = "1".Equals(item.IsOnlyOne.ToString()),
               IsNode = "1".Equals(item.IsNode.ToString())
            };

            // Recursion happens only when some row names this Id as its Pid, so leaf nodes keep
            // Children null; FindCollection and CommandAddChild both allow for that.
            var child = menuDatas.FirstOrDefault(a => string.Equals(a.Pid?.ToString(), item.Id?.ToString()));
            if (child != null)
            {
               model.Children = LoadMenus(menuDatas, item.Id?.ToString(), level + 1);
            }
           
            items.Add(model);
         }
         return items;
      }

     
      /// <summary>
      /// Depth-first search by reference that returns the collection directly containing model, not
      /// the parent node. It returns null when model is absent or the tree is null, which the
      /// commands treat as "no menu selected".
      /// </summary>
      private ObservableCollection<MenuViewModel> FindCollection(MenuViewModel model,ObservableCollection<MenuViewModel> parent)
      {
         if(parent != null)
         {
            foreach(var item in parent)
            {
               if (item == model)
               {
                  return parent;
               }
               else if(item.Children!=null)
               {
                  var findolds= FindCollection(model, item.Children);
                  if (findolds != null) return findolds;
               }
            }
         }
         return null;
      }


      /// <summary>
      /// 刷新菜单树
      /// </summary>
      public ICommand CommandRefresh
      {
         get
         {
            return new ActionCommand(param =>
            {
               try
               { 
                  // LoadMenus() is async void and handles its own errors, so this catch only sees
                  // exceptions thrown before its first await.
                  LoadMenus();
               }
               catch (Exception ex)
               {
                  this.ShowMessage(ex, "出错啦", IconType.Error);
               }
               finally
               {
                  WaitMessage = null;
               }
            }, 500); 
         }
      }

      private async void LoadMenus()
      {
         try
         {
            this.ShowMessage("更新菜单树结构开始..请等待", IconType.Info);
            // The wait overlay is shown only for the first load, when TreeMenus is still null;
            // later refreshes keep the old tree visible until the new one replaces it.
            WaitMessage = TreeMenus == null ? "更新菜单树结构开始..请等待" : null;

            var menuDatas = await Renneza.Service.Client.ServiceRequestV2.Post(Api.Admin.BaseMenuApi.BaseMenu_List_Url).Add("hospitalCode", this.HospitalCode).RequestList();
            // Root nodes are the rows whose Pid is "0".
            TreeMenus = LoadMenus(menuDatas, "0",0);
            // The count covers top-level nodes only, not their descendants.
            this.ShowMessage($"菜单加载成功,共{TreeMenus.Count}条记录", IconType.Success);
         }
         catch (Exception ex)
         {
            this.ShowMessage(ex, "出错啦", IconType.Error);
         }
         finally
         {
            WaitMessage = null;
         }
      }

      /// <summary>
      /// 选中节点
      /// </summary>
      public ICommand CommandSelectedChanged
      {
         get
         {
            return new ActionCommand(param =>
            {
                // Only selections that are MenuViewModel instances change Menu; any other argument
                // leaves the current selection in place.
                if(param is RoutedPropertyChangedEventArgs<object> arg)
               if(arg.NewValue is MenuViewModel record)
               {
                  this.Menu = record;
               } 
            });
         }
      }

      /// <summary>
      /// 上移
      /// </summary>
      public ICommand CommandMoveUp
      {
         get
         {
            return new ActionCommand(async param =>
            {
               var model = Menu;
               var parent = model == null ? null : FindCollection(model,TreeMenus);
               if (parent != null)
               {
                  var pidx = parent.IndexOf(model);
                  // The first node in its level cannot move up; nothing happens and no message is
                  // shown.
                  if (pidx > 0)
                  {
                     // Both the node and its upper neighbour need a server Id before the server
                     // can swap them.
                     if (!CheckSaveInfo(parent, pidx, true))
                        return;   
                     try
                     {
                        // The server swap comes first, and the local swap runs only if the request
                        // returns without throwing. Example: Menu at index 2 with OrderNo 5 and
                        // its neighbour at index 1 with OrderNo 3 end up as Menu at index 1 with
                        // OrderNo 3 and the neighbour at index 2 with OrderNo 5.
                        await ServiceRequestV2.Post(Api.Admin.BaseMenuApi.BaseMenu_Sort_Url)
                                           .AddDataValues(new Dictionary<string, string>
                                           {
                                              {"MenuId1",Menu.Id},{"MenuId2",parent[pidx-1].Id},
                                              {"OrderNo2",parent[pidx-1].OrderNo.ToString()},{"OrderNo1",Menu.OrderNo.ToString()},
                                              {"hospitalCode",HospitalCode}
                                           })
                                           .RequestAsync();

                        int ord = Menu.OrderNo;
                        Menu.OrderNo = parent[pidx - 1].OrderNo;
                        parent[pidx - 1].OrderNo = ord;
                        parent.Move(pidx, pidx - 1);

                     }
                     catch (Exception ex)
                     {
                        ex.Message.Alert();
                     }
                  }
               }
               else
               {
                  this.ShowMessage("未选择需要设置的菜单", IconType.Error);
               }
            });
         }
      }

      /// <summary>
      /// 检查菜单是否已保存
      /// </summary>
      bool CheckSaveInfo(ObservableCollection<MenuViewModel> parent,int index,bool isUp)
      {
         // Returns true only when the node at index and its neighbour above (isUp) or below both
         // have a non-blank Id; otherwise it alerts with the name of the first unsaved node and
         // returns false. Callers must ensure the neighbour index is in range.
         bool okey = false;
         try
         {
            var model = parent[index];
            if (string.IsNullOrWhiteSpace(model.Id))
            {
               throw new Exception($"菜单\"{model.Name}\"尚未保存，请先保存");
            }
            model = parent[isUp?index-1: index + 1];
            if (string.IsNullOrWhiteSpace(model.Id))
            {
               throw new Exception($"菜单\"{model.Name}\"尚未保存，请先保存");
            }
            okey = true;
         }
         catch(Exception ex)
         {
            ex.Message.Alert();
         }
         return okey;
      }

      /// <summary>
      /// 下移
      /// </summary>
      public ICommand CommandMoveDown
      {
         get
         {
            return new ActionCommand(async param =>
            {
               var model = Menu;
               var parent = model == null ? null : FindCollection(model, TreeMenus);
               if (parent != null)
               {
                  var pidx = parent.IndexOf(model);
                  // The last node in its level cannot move down.
                  if (pidx < parent.Count()-1)
                  {
                     if (!CheckSaveInfo(parent, pidx, false))
                        return;
                     try
                     {
                        await ServiceRequestV2.Post(Api.Admin.BaseMenuApi.BaseMenu_Sort_Url)
                                     .AddDataValues(new Dictionary<string, string>
                                     {
                                        {"MenuId1",Menu.Id},{"MenuId2",parent[pidx+1].Id},
                                        {"OrderNo2",parent[pidx+1].OrderNo.ToString()},{"OrderNo1",Menu.OrderNo.ToString()},
                                        {"hospitalCode",HospitalCode}
                                     })
                                     .RequestAsync();
                        // Same exchange as moving up, mirrored to the next sibling, and done only
                        // after the server request succeeds.
                        int ord = Menu.OrderNo;
                        Menu.OrderNo = parent[pidx + 1].OrderNo;
                        parent[pidx + 1].OrderNo = ord;
                        parent.Move(pidx, pidx + 1);
                     }
                     catch (Exception ex)
                     {
                        ex.Message.Alert();
                     }
                  }
               }
               else
               {
                  this.ShowMessage("未选择需要设置的菜单", IconType.Error);
               }
            });
         }
      }

      /// <summary>
      /// 清除节点权限分配
      /// </summary>
      public ICommand CommandClearAuthority
      {
         get
         {
            return new ActionCommand(_ =>
            {
               {
                  // Only the local node changes; the cleared right reaches the server when the
                  // node is saved.
                  if (Menu is MenuViewModel menu)
                     menu.Right = null;
                  else
                     this.ShowMessage("未选择需要设置的菜单", IconType.Error);
               }
            });
         }
      }
      /// <summary>
      /// 设置分配权限
      /// </summary>
      public ICommand CommandDoubleClickRight
      {
         get
         {
            return new ActionCommand(_ =>
            {
               {
                  // Copies the RightId of the right last selected in the list; as with clearing,
                  // it is stored only by CommandSave.
                  if(Menu is MenuViewModel menu)
                     menu.Right = SelectRight.RightId;
                  else
                     this.ShowMessage("未选择需要设置的菜单", IconType.Error);
               }
            });
         }
      }
   

      /// <summary>
      /// 保存节点
      /// </summary>
      public ICommand CommandSave
      {
         get
         {
            return new ActionCommand(async param =>
            {
               if (this.Menu == null)
               {
                  WdWinUtils.Alert("未选取有效菜单");
                  return;  
               }
               // Nodes flagged IsNode must carry a MenuId before they can be saved.
               if(this.Menu.IsNode&& string.IsNullOrEmpty(this.Menu.MenuId))
               {
                  WdWinUtils.Alert("非自定菜单需填写菜单编号");
                  return;
               }
               try
               {
                  this.WaitMessage = "正在保存菜单，请稍等..."; 
                  // Flags are sent as "1"/"0", the same form LoadMenus parses back. Id is empty
                  // for a node never saved.
                  var dahs = new Dictionary<string, object>()
                  {
                     {"Pid",Menu.Pid },
                     {"MenuId",Menu.MenuId },
                     {"ModuleParamer",Menu.ModuleParamer },
                     {"Name",Menu.Name },
                     {"Icon",Menu.Icon },
                     {"Right",Menu.Right },
                     {"OrderNo",Menu.OrderNo },
                     {"IsShow",this.Menu.IsShow?"1":"0" },
                     {"IsOnlyOne",this.Menu.IsOnlyOne?"1":"0" },
                     {"IsNode",this.Menu.IsNode?"1":"0" },
                     {"HospitalCode",this.HospitalCode },
                     {"Id",this.Menu.Id },
                  }; 
                  var saved = this.Menu;
                  // The server returns the node's Id, which is written back so later moves,
                  // deletes and child saves can use it.
                  saved.Id = await ServiceRequestV2.Post(Api.Admin.BaseMenuApi.BaseMenu_SignSeeds_Url)
                              .Json()
                              .AddDataValues(dahs)
                              .RequestOne<string>();
                  // Children added before their parent had an Id were given an empty Pid by
                  // CommandAddChild; they now take the parent's new Id so they can be saved under
                  // it.
                  if (saved.Children != null)
                     foreach (var child in saved.Children)
                        if (string.IsNullOrEmpty(child.Pid)) child.Pid = saved.Id;
                  this.Messager?.Success("节点保存成功");
               }
               catch (Exception ex)
               {
                  this.Messager?.Warning(ex.GetMessage());
               }
               finally
               {
                  this.WaitMessage = null;
               }
            }, 500);
         }
      }

      /// <summary>
      /// 添加同级节点
      /// </summary>
      public ICommand CommandAddSibling
      {
         get
         {
            return new ActionCommand(param =>
            {
               var model = Menu;
               var parent = model == null ? null : FindCollection(model, TreeMenus);
               if (parent != null)
               {
                  var pidx = parent.IndexOf(Menu);
                  // The new sibling goes right after Menu with the same Pid and OrderNo, but it
                  // has no Id until saved, so the move commands reject it through CheckSaveInfo.
                  parent.Insert(pidx + 1, new MenuViewModel
                  {
                     Name = "新导航节点",
                     Pid = Menu.Pid,
                     OrderNo= Menu.OrderNo,
                     IsShow=true,
                  });
               }
               else
               {
                  this.ShowMessage("未选择需要设置的菜单", IconType.Error);
               }
            }, 500);
         }
      }

      /// <summary>
      /// 添加子节点
      /// </summary>
      public ICommand CommandAddChild
      {
         get
         {
            return new ActionCommand(param =>
            {
               if (Menu != null)
               {
                  Menu.Children = Menu.Children ?? new ObservableCollection<MenuViewModel>();
                  // The initializer runs before Add, so OrderNo is the previous child count plus
                  // one: with two children the new node gets 3. Pid copies Menu.Id, which is empty
                  // if the parent was never saved.
                  Menu.Children.Add(new MenuViewModel
                  {
                     Name = "新导航节点",
                     Pid = Menu.Id,
                     IsShow = true,
                     OrderNo=Menu.Children.Count+1
                  });
               }
               else
               {
                  this.ShowMessage("未选择需要设置的菜单", IconType.Error);
               }
            }, 500);
         }
      }

      /// <summary>
      /// 删除菜单
      /// </summary>
      public ICommand CommandRemoveMenu
      {
         get
         {
            return new ActionCommand(async param =>
            {
               var model = Menu;
               var parent = model == null ? null : FindCollection(model, TreeMenus);
               if (parent != null)
               {
                  // Nothing is removed unless the user answers Yes.
                  if (MessageBox.Show($"确定删除菜单\"{model.Name}\"", "删除菜单", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                  {
                     try
                     {
                        // An unsaved node is only removed locally. A saved node is deleted on the
                        // server first, and if that request throws it stays in the tree. Its
                        // children leave the local tree along with it.
                        if (!string.IsNullOrWhiteSpace(Menu.Id))
                        {
                           await Renneza.Service.Client.ServiceRequestV2.Post(Api.Admin.BaseMenuApi.BaseMenu_Cancel_Url)
                             .Add("hospitalCode",this.HospitalCode,false).Add("MenuId1", Menu.Id, false).RequestOne<string>();
                        }
                        parent.Remove(Menu);
                     }
                     catch (Exception ex)
                     {
                        ex.Message.Alert();
                     }
                  }
               }
               else
               {
                  this.ShowMessage("未选择需要设置的菜单", IconType.Error);
               }
            }, 500);
         }
      }
      /// <summary>
      /// 建立医院菜单
      /// </summary>
      public ICommand CommandCrateHospitalMenu
      {
         get
         {
            return new ActionCommand(async param => {
               try
               {
                  // Runs only for a specific hospital, not the default "0". The server's reply is
                  // shown, then the tree is reloaded to show the new menus.
                  if (!"0".Equals(this.HospitalCode))
                  {
                     var msg = await ServiceRequestV2.Post(Api.Admin.BaseMenuApi.BaseMenu_CrateHospitalMenu_Url).Add("hospitalCode", this.HospitalCode, false).RequestOne<string>();
                     msg.Alert();
                     this.LoadMenus();
                  }
               }
               catch(Exception ex)
               {
                  ex.Message.Alert();
               }
            }, 500);
         }
      }
   }
}
