/*
 * Runs a paged screen for matching hospital drugs against an external drug dictionary and for
 * editing those matches. Init loads the dictionary list once, sets the page size, then asks for
 * the first page. Each query sends the keyword, mapped-only flag and dictionary-name filter held
 * in the bound properties, along with the hospital code. The delete and mapping commands act on
 * the selected row in Drug and then reload the page they were on. Every server call sits in
 * try/catch, so failures appear as error messages rather than propagating out of the async void
 * handlers.
 */
namespace RenneZa.ThirdParty.Interface.IDRS.Fragments
{
    using System;
    using System.Collections.Generic;
    using System.Net.Http;
    using System.Runtime.CompilerServices;
    using System.Windows;
    using System.Windows.Input;
    using System.Windows.Threading;
    using Renneza.Service.Client;
    using RenneZa.Api.V2.His.Api;
    using RenneZa.Api.V2.His.Api.Auto;
    using RenneZa.Common.Command;
    using RenneZa.Common.Constant;
    using RenneZa.Common.Fragments;
    using RenneZa.His.Common;
    using RenneZa.His.Models.Db;

    public class DictDrugMappingMgrFgmVM : ListViewModel<object>
    {
        /// <summary>
        /// Backing field for Fragment; unlike the other properties, it is kept in a plain field
        /// rather than through the base class's GetValue/SetValue store.
        /// </summary>
        private Fragment ftg;

        public DictDrugMappingMgrFgmVM()
        {
            // All four commands are built the same way and take their state from the bound
            // properties, not from the command argument.
            this.SearchCommand = new ActionCommand(new Action<object>(this.OnSearchCommand), 500L);
            this.PageCommand = new ActionCommand(new Action<object>(this.OnPageCommand), 500L);
            this.DeleteCommand = new ActionCommand(new Action<object>(this.OnDeleteCommand), 500L);
            this.MappingCommand = new ActionCommand(new Action<object>(this.OnMappingCommand), 500L);
        }

        public ICommand PageCommand
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return (ICommand)base.GetValue(); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { base.SetValue(value); }
        }

        public ICommand SearchCommand
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return (ICommand)base.GetValue(); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { base.SetValue(value); }
        }

        public ICommand DeleteCommand
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return (ICommand)base.GetValue(); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { base.SetValue(value); }
        }

        public ICommand MappingCommand
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return (ICommand)base.GetValue(); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { base.SetValue(value); }
        }

        /// <summary>
        /// Rows of the page currently shown; LoadData replaces the whole list after each successful
        /// query.
        /// </summary>
        public List<object> DrugList
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return (List<object>)base.GetValue(); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { base.SetValue(value); }
        }

        /// <summary>
        /// Selected row, typed dynamic, so its members code, hisCode, hisName and id are resolved
        /// only at run time.
        /// </summary>
        public dynamic Drug
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return base.GetValue(); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value, "Drug"); }
        }

        public Fragment Fragment
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return this.ftg; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { this.ftg = value; }
        }

        public string Keyword
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return base.GetString(); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { base.SetValue(value); }
        }

        /// <summary>
        /// Sent to the server as the string "1" when true and "0" when false.
        /// </summary>
        public bool IsMapping
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return base.GetBool(); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { base.SetValue(value); }
        }

        /// <summary>
        /// Dictionary entries fetched once by Init; nothing else in this class reloads them.
        /// </summary>
        public List<object> DrugDictMap
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return (List<object>)base.GetValue(); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { base.SetValue(value); }
        }

        /// <summary>
        /// Dictionary code picked as the match target; OnMappingCommand refuses to run while it is
        /// null or empty and writes it into the mapping's Code.
        /// </summary>
        public string DictDrugCode
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return base.GetString(); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { base.SetValue(value); }
        }

        public string DictDrugName
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return base.GetString(); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { base.SetValue(value); }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public async void Init()
        {
            try
            {
                this.WaitMessage = "正在加载字典...";
                List<object> dictDrugMap = await ThirdIdrsDictDrugMappingApi.ListIdrsDrugDict();
                this.DrugDictMap = dictDrugMap;
                this.PageSize = 50;
                // LoadData is async void and is not awaited, so the finally below clears
                // WaitMessage as soon as the query starts; the query shows its own Loading
                // indicator and reports its own errors.
                this.LoadData(0);
            }
            catch (Exception exception)
            {
                this.ShowErrorMsg("加载字典失败：" + exception.Message, IconType.Error);
            }
            finally
            {
                this.WaitMessage = null;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private async void LoadData(int index)
        {
            try
            {
                this.Loading?.Show("正在查询...");
                var paged = await ThirdIdrsDictDrugMappingApi.ListByPage(new Dictionary<string, object>
            {
                {
                    "HospitalCode",
                    His.his.HospitalCode
                },
                {
                    "Keyword",
                    this.Keyword
                },
                {
                    "IsMapping",
                    this.IsMapping ? "1" : "0"
                },
                {
                    "DictDrugName",
                    this.DictDrugName
                }
            }, this.PageSize, index);
                // These are assigned only after a successful reply, so a failed query leaves the
                // previous page, index and total in place.
                this.PageIndex = index;
                this.PageTotal = paged.Total;
                this.DrugList = paged.DataList;
                // Reports the number of rows on this page, not paged.Total; when DataList is null,
                // the count formats as empty text.
                this.ShowErrorMsg(string.Format("共{0}条记录", this.DrugList?.Count), IconType.Info);
            }
            catch (Exception exception)
            {
                this.ShowErrorMsg("查询失败：" + exception.Message, IconType.Error);
            }
            finally
            {
                this.Loading?.Hide();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnSearchCommand(object obj)
        {
            this.LoadData(0);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnPageCommand(object obj)
        {
            this.LoadData(this.PageIndex);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private async void OnDeleteCommand(object obj)
        {
            if (this.Drug == null || string.IsNullOrEmpty(this.Drug.code))
            {
                this.ShowErrorMsg("请先选择一个项目！", IconType.Error);
            }
            else if ((WdWinUtils.AskYesNo("确认要解除该映射吗？", "提示") == MessageBoxResult.Yes))
            {
                try
                {
                    // The row's hisCode is the key sent to the server.
                    await ThirdIdrsDictDrugMappingApi.Delete(this.Drug.hisCode);
                    this.ShowSuccessMsg("删除映射成功");
                    this.LoadData(this.PageIndex);
                }
                catch (Exception exception)
                {
                    this.ShowErrorMsg("删除映射失败：" + exception.Message, IconType.Error);
                }
                finally
                {
                    this.Loading?.Hide();
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private async void OnMappingCommand(object obj)
        {
            if (this.Drug == null || string.IsNullOrEmpty(this.DictDrugCode))
            {
                this.ShowErrorMsg("请先选择一个项目和目标字典！", IconType.Error);
            }
            else
            {
                try
                {
                    ThirdIdrsDictDrugMapping entity = new ThirdIdrsDictDrugMapping
                    {
                        HospitalCode = His.his.HospitalCode,
                        HisCode = Drug.hisCode,
                        HisName = Drug.hisName,
                        Code = this.DictDrugCode
                    };
                    // An empty id on the row means no mapping record exists yet, so it is
                    // inserted; otherwise the existing record is updated with the same entity.
                    if (string.IsNullOrEmpty(this.Drug.id))
                    {
                        await ThirdIdrsDictDrugMappingAutoApi.Insert(entity);
                    }
                    else
                    {
                        await ThirdIdrsDictDrugMappingAutoApi.Update(entity);
                    }
                    this.ShowSuccessMsg("修改映射成功");
                    // Reloads the current page so the row shows the new mapping state.
                    this.LoadData(this.PageIndex);
                }
                catch (Exception exception)
                {
                    this.ShowErrorMsg("修改映射失败：" + exception.Message, IconType.Error);
                }
                finally
                {
                    this.Loading?.Hide();
                }
            }
        }
    }
}
