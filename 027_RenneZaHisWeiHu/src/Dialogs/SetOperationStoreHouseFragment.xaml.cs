/*
 * A modal dialog for choosing which storerooms, listed from the local cache table
 * HisLocalCacheUtil.Yao_Fang, are assigned to one business record identified by BusId and BusType.
 * The constructor builds the view model and binds it. Once the fragment has loaded, InitData fills
 * the room list and then asynchronously asks the service which rooms are already assigned. It
 * ticks those rooms and remembers them in OldRooms. Save posts the ticked ids only when they
 * differ from OldRooms, then closes the dialog, and Refresh re-runs the server lookup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using RenneZa.Common.Command;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.His.Common.HisCache;
using RenneZa.His.WeiHu.Model;
using Renneza.Service.Client;
using RenneZa.His.Models.Db;

namespace RenneZa.His.WeiHu.Dialogs
{
    /// <summary>
    /// SetOperationStoreHouse.xaml 的交互逻辑
    /// </summary>
    public partial class SetOperationStoreHouseFragment : DialogFragmentModal
    {
        /// <summary>
        /// Copied into Model.ModuleId by the constructor.
        /// </summary>
        public static int MODULE_ID = 203003;

        internal SetOperationStoreHouseModal Model;


        /// <summary>
        /// Both id and type are sent as busId and busType when loading and when saving; type
        /// defaults to 1.
        /// </summary>
        public SetOperationStoreHouseFragment(long id, int type = 1)
        {
            InitializeComponent();
            Model = new SetOperationStoreHouseModal();
            Model.BusId = id;
            Model.BusType = type;
            DataContext = Model;
            // The back-reference lets the save command close this dialog through its
            // ParentFragment.
            Model.Fragment = this;
            Model.ModuleId = MODULE_ID;
            
        }


        protected override void OnFragmentLoaded(object sender, RoutedEventArgs e)
        {
            base.OnFragmentLoaded(sender, e);
            // 在这里加载数据
            Model.InitData();
        }
    }

    public class SetOperationStoreHouseModal : ModalViewModel
    {
        private bool IfHave { get; set; }
        public DialogFragmentModal Fragment { get; set; }
        public long BusId { get; set; }
        public int BusType { get; set; }
        public List<DeptRoomSelect> StoreDatas
        {
            get
            {
                return (List<DeptRoomSelect>)GetValue();
            }
            set
            {
                SetValue(value);
            }
        }
    
        
        /// <summary>
        /// Ids the server reported as assigned at the last load. Save compares the current
        /// selection against this list, and its count decides the isEdit flag.
        /// </summary>
        readonly List<long> OldRooms = new List<long>();

        /// <summary>
        /// 初始化已有的数据
        /// </summary>
        /// <returns></returns>
        public void InitData()
        {
            var dbDatas = HisLocalCacheUtil.LoadTableData(HisLocalCacheUtil.Yao_Fang);

            var newDatas = new List<DeptRoomSelect>();
            foreach(var item in dbDatas)
            {
                newDatas.Add(new DeptRoomSelect()
                {
                    Id = item.Id,
                    Name = item.YfMc
                });
            }
            // StoreDatas must be filled before LoadMangerRoomData runs, because that method only
            // marks rooms already in this list.
            StoreDatas = newDatas;

            // This is async void, so InitData returns before the server answers, and the ticks
            // appear later.
            LoadMangerRoomData();
        }

        
        /// <summary>
        /// 加载已有数据
        /// </summary>
        private async void LoadMangerRoomData()
        {
            try
            {
                Loading?.Show();

                // Cleared before the request so that a refresh does not add ids a second time.
                OldRooms.Clear();
                var rooms =await ServiceRequestV2.Get(ServiceApiConfig.STORE_SYSTEM_ADMIN_SETTING_ROOM)
                    .Arg("busId", BusId.ToString())
                    .Arg("busType", BusType.ToString())
                    .RequestList<GyDictUserManageStoreroom>();



                // A local room is ticked only if some server record has a KfId equal to its Id,
                // and server rooms missing locally are ignored. For example, local ids 1, 2, 3
                // with server KfIds 2, 5 tick only room 2, and OldRooms becomes [2].
                foreach(var room in StoreDatas)
                {
                    if (rooms.FirstOrDefault(m=>m.KfId==room.Id)==null)
                    {
                        room.IsSelected = false;
                        continue;
                    }
                    OldRooms.Add(room.Id);
                    
                    room.IsSelected = true;
                }
            }
            catch(Exception e)
            {
                
               Messager?.Warning(e.Message);
                
            }
            finally
            {
                Loading?.Hide();
            }
        }

        public ICommand CommandSave
        {
            get
            {

                return new ActionCommand(async (obj) =>
                {
                    try
                    {

                         // This is a lazy query, so Count() and each foreach re-read the
                         // IsSelected flags.
                         var nowList = StoreDatas.FindAll(a=>a.IsSelected).Select(a=>new ValueProxy<long>(a.Id));
                        var selectList = OldRooms;
                        var changed = false;
                        // The selection has changed if the counts differ or any ticked id is not
                        // in OldRooms. For example, old [2,3] and now [2,4] have equal counts but
                        // 4 is missing, so the selection has changed; [3,2] against [2,3] has not.
                        if (nowList.Count() != selectList.Count) { changed = true; }
                        else
                        {
                           foreach(var item in nowList)
                            {
                                if (!selectList.Contains(item.Id)) { changed = true; break; }
                            }
                        }

                        if (!changed)
                        {
                            // An unchanged selection returns here without sending a request or
                            // closing the dialog.
                            Messager?.Info("您的更改为选择，不需要保存"); return;
                        }
                        var ids = new List<long>();
                         
                        foreach (var item in nowList)
                        {
                            ids.Add(item.Id);
                        }

                        // isEdit is true when at least one room was assigned before this save.
                        await ServiceRequestV2.Post(ServiceApiConfig.STORE_SYSTEM_ADMIN_SET_ROOM)
                            .Json()
                            .Add("roomIds",ids,false) 
                            .Add("isEdit", selectList.Count > 0, false) // 用来表示是否是编辑 为了后面判断处理的时候区分重新生成
                            .Add("busId", this.BusId, false)
                            .Add("busType",this.BusType ,false)
                            .RequestAsync("", true, 1);
                        Messager?.Success("设置成功");
                        // The dialog closes only after the request succeeds; on an exception it
                        // stays open.
                        Fragment.ParentFragment?.FragmentClose(Fragment);
                    }
                    catch (Exception e)
                    {
                        // Save failures go to the Message and MessageLevel properties rather than
                        // Messager.
                        Message = "保存失败; " + e.Message;
                        MessageLevel = IconType.Warning;
                    }
                });

            }
        }

        public ICommand CommandRefresh
        {
            get
            {
                return new ActionCommand((obj) =>
                {
                    // Every room's tick is reset from the server, which discards unsaved changes.
                    LoadMangerRoomData();

                });
            }
        }

    }
}
