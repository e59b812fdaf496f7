/*
 * View model for maintaining the order frequency dictionary. InitData fills two fixed lookup
 * dictionaries and starts an asynchronous GET that replaces the bound frequency collection.
 * Choosing a row puts the Trans result of that item into YiZhuPinLvShow, which is the object that
 * gets saved. DoAdd and DoUpdate enter edit mode and set optType. DoSave posts to an Add or Update
 * endpoint chosen by optType, patches the local list and leaves edit mode. DoCancle leaves edit
 * mode without sending anything.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using RenneZa.Common.Fragments;
using Renneza.Service.Client;
using RenneZa.His.Common;
using System.Windows.Input;
using RenneZa.Common.Command;
using RenneZa.Common.Constant;
using RenneZa.His.Models.Db;

namespace RenneZa.His.WeiHu.Fragments.YiZhuZiDian
{
    public class YiZhuPinLvBaseViewModel : ListViewModel<System.Dynamic.ExpandoObject>
    {
        /// <summary>
        /// Edit mode kind, as noted in DoSave: 0 means no operation, 1 means add and 2 means
        /// update. It starts at 0 and goes back to 0 after a successful save or a cancel.
        /// </summary>
        private int optType;

        public bool IsAddOrEdit
        {
            get { return GetBool("IsAddOrEdit"); }
            set { SetValue(value, "IsAddOrEdit"); }
        }


        /// <summary>
        /// 医嘱频率数据集合
        /// </summary>
        public ObservableCollection<GyDictFrequency> YiZhuPinLvDatas
        {
            get { return (ObservableCollection<GyDictFrequency>)GetValue("YiZhuPinLvDatas"); }
            set { SetValue(value, "YiZhuPinLvDatas"); }
        }


        /// <summary>
        /// 当前选中的医嘱频率的数据
        /// </summary>
        public GyDictFrequency YiZhuPinLvSelItem
        {
            get { return (GyDictFrequency)GetValue("YiZhuPinLvSelItem"); }
            set
            {
                SetValue(value, "YiZhuPinLvSelItem");

                // Every selection change overwrites YiZhuPinLvShow, including during edit mode,
                // which replaces what the form shows.
                YiZhuPinLvShow = Renneza.Service.Client.Data.TransExp<GyDictFrequency, GyDictFrequency>.Trans(value);
            }
        }


        /// <summary>
        /// 当前选中的医嘱频率
        /// </summary>
        public GyDictFrequency YiZhuPinLvShow
        {
            get { return (GyDictFrequency)GetValue("YiZhuPinLvShow"); }
            set { SetValue(value, "YiZhuPinLvShow"); }
        }

        /// <summary>
        /// 使用范围字典
        /// </summary>
        public Dictionary<object, object> UseRangeDatas
        {
            get { return (Dictionary<object, object>)GetValue("UseRangeDatas"); }
            set { SetValue(value, "UseRangeDatas"); }
        }

        /// <summary>
        /// 剂量单位字典
        /// </summary>
        public Dictionary<object, object> SpaceUnitDatas
        {
            get { return (Dictionary<object, object>)GetValue("SpaceUnitDatas"); }
            set { SetValue(value, "SpaceUnitDatas"); }
        }

        /// <summary>
        /// 新增项目频率命令
        /// </summary>
        public ICommand CommandAdd
        {
            // Each read of these command properties builds a new ActionCommand around the same
            // private method.
            get { return new ActionCommand(DoAdd); }
        }

        /// <summary>
        /// 修改项目频率命令
        /// </summary>
        public ICommand CommandUpdate
        {
            get { return new ActionCommand(DoUpdate); }
        }

        /// <summary>
        /// 保存项目频率命令
        /// </summary>
        public ICommand CommandSave
        {
            get { return new ActionCommand(DoSave); }
        }

        /// <summary>
        /// 取消项目频率命令
        /// </summary>
        public ICommand CommandCancle
        {
            get { return new ActionCommand(DoCancle); }
        }

        /// <summary>
        /// 刷新项目频率命令
        /// </summary>
        public ICommand CommandRefresh
        {
            get { return new ActionCommand(DoRefresh); }
        }

        public void InitData()
        {
            try
            {
                //显示正在载入数据
                Loading?.Show();

                // Key 0 holds the "please choose" entry. Keys 1 and 2 are the real options.
                UseRangeDatas = new Dictionary<object, object>()
                    {
                        {0,"请选择" },
                        {1,"西药" },
                        {2,"中药" }
                    };
                // Keys and display values are identical strings.
                SpaceUnitDatas = new Dictionary<object, object>()
                    {
                        { "ml", "ml"},
                        { "g", "g"},
                        {"公司", "公司" }
                    };

                // The list is emptied before loading, so a failed load leaves it empty and not
                // stale.
                YiZhuPinLvDatas = new ObservableCollection<GyDictFrequency>();
                // Because the load is async void, this call returns at its first await. The
                // finally below therefore runs before the request finishes, and request errors are
                // alerted inside the load rather than by this catch.
                LoadYiZhuPinLvData();
            }
            catch (Exception ex)
            {
                WdWinUtils.Alert(Messager, ex.Message);
            }
            finally
            {
                //关闭载入状态
                Loading?.Hide();
            }
        }

        /// <summary>
        /// 载入医嘱频率数据
        /// </summary>
        private async void LoadYiZhuPinLvData()
        {
            try
            {
                //显示正在查询
                Loading?.Show();

                var result = await ServiceRequestV2.Get("/api/Jczd/FrequencyGetAll").RequestList<GyDictFrequency>("");

                // A null or empty result is treated as an error and alerted. The existing
                // collection is left unchanged.
                if (result == null || result.Count == 0)
                {
                    throw new Exception("当前未找到任何项目频率数据！");
                }

                //设置医嘱频率数据
                YiZhuPinLvDatas = new ObservableCollection<GyDictFrequency>(result);
            }
            catch (Exception ex)
            {
                WdWinUtils.Alert(Messager, ex.Message);
            }
            finally
            {
                //关闭载入状态
                Loading?.Hide();
            }
        }


        /// <summary>
        /// 执行响应新增项目频率按钮的命令
        /// </summary>
        /// <param name="obj"></param>
        private void DoAdd(object obj)
        {
            // The edit form starts from a fresh object. The list selection is left untouched.
            YiZhuPinLvShow = new GyDictFrequency();
            IsAddOrEdit = true;
            optType = 1;
        }

        /// <summary>
        /// 执行响应修改项目频率按钮的命令
        /// </summary>
        /// <param name="obj"></param>
        private void DoUpdate(object obj)
        {
            // YiZhuPinLvShow already holds the value taken from the selection, so only the
            // selection needs checking here.
            if (YiZhuPinLvSelItem == null)
            {
                WdWinUtils.Alert(Messager, "请选择一条需要修改医嘱频率！");
                return;
            }

            IsAddOrEdit = true;
            optType = 2;
        }

        /// <summary>
        /// 执行响应保存按钮的命令
        /// </summary>
        /// <param name="obj"></param>
        private async void DoSave(object obj)
        {
           

            try
            {
                // Outside edit mode, or when optType is 0, a save does nothing and shows no
                // message.
                if (IsAddOrEdit && optType>=1 && optType<=2)
                {
                    GyDictFrequency yzpl = YiZhuPinLvShow;
                    // The URL becomes "/api/Jczd/FrequencySaveAdd" when optType is 1 and
                    // "/api/Jczd/FrequencySaveUpdate" when optType is 2. The response is not
                    // inspected, so the local list changes whenever the await completes without
                    // throwing.
                    var respon = await ServiceRequestV2.Post("/api/Jczd/FrequencySave" + (optType == 1 ? "Add" : "Update")).AddDataValues(yzpl).RequestAsync();
                    
                    var itemDatas = YiZhuPinLvDatas;
                    if (optType == 2)
                    {
                        // If the selected item is not found, IndexOf returns -1. The indexer then
                        // throws, the catch shows the alert, and edit mode stays on.
                        var index = itemDatas.IndexOf(YiZhuPinLvSelItem);//找到内存所在的位置
                        itemDatas[index] = yzpl;
                        WdWinUtils.Alert(Messager, "医嘱修改成功！");
                    }

                    else
                    {
                        // The new item is appended locally without reloading from the server.
                        itemDatas.Add(yzpl);
                        WdWinUtils.Alert(Messager, "医嘱新增成功！");
                    }

                    // Edit mode is only reset on success. After any exception, IsAddOrEdit and
                    // optType stay set, so the user can save again.
                    IsAddOrEdit = false;
                    optType = 0;//0：没操作；1：新增；2：修改
                }


            }
            catch (Exception ex)
            {
                WdWinUtils.Alert(Messager, ex.Message);
            }

        }

        /// <summary>
        /// 执行响应取消按钮的命令
        /// </summary>
        /// <param name="obj"></param>
        private void DoCancle(object obj)
        {
            // Only leaves edit mode. YiZhuPinLvShow keeps any edited values until the selection
            // changes.
            IsAddOrEdit = false;
            optType = 0;
        }

        /// <summary>
        /// 执行响应刷新按钮的命令
        /// </summary>
        /// <param name="obj"></param>
        private void DoRefresh(object obj)
        {
            // Not awaited, and the collection is not cleared first, so a failed refresh keeps the
            // rows already shown.
            LoadYiZhuPinLvData();
        }


    }
}
