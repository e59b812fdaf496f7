using log4net;
using Microsoft.Win32;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.His.Models.Db;
using RenneZa.His.Models.Model;
using RenneZa.His.YiBao.Fragments;
using RenneZa.His.YiBao.Service;
using RenneZa.His.YiBao.Util;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using RenneZa.Common;
using RenneZa.Common.Constant;
using RenneZa.His.Models;

namespace RenneZa.His.ZhuYuan.Fragments
{
    public partial class ZhuYuanCostMgrFragmentVM : ModalViewModel
    {
        private async void OnCopyPatientCommand(object obj)
        {
            // Does nothing when no cost record is current.
            if (Cost != null) Clipboard.SetText(Cost.IdNo);
        }


        /// <summary>
        /// 全选
        /// </summary>
        /// <param name="obj"></param>
        private void OnCheckAllCommand(object obj)
        {
            // Does nothing when CostList is null.
            CostList?.ForEach(c => c.IsSelected = true);
        }

        /// <summary>
        /// 全不选
        /// </summary>
        /// <param name="obj"></param>
        private void OnCheckAllCancelCommand(object obj)
        {
            CostList?.ForEach(c => c.IsSelected = false);
        }

        private async void OnFixSettlementCommand(object obj)
        {
        }

        /// <summary>
        /// 二级审核
        /// </summary>
        public ICommand JieSuanAudit2ndCommand
        {
            // The getter and setter must use the same key.
            get => (ICommand)GetValue(Sys.app.ol99ukmDA(7614));
            set => SetValue(value, Sys.app.ol99ukmDA(7614));
        }

        /// <summary>
        /// 是否允许二级审核
        /// </summary>
        public bool JieSuanAudit2ndEnable
        {
            get => GetBool(Sys.app.ol99ukmDA(7662));
            set => SetValue(value, Sys.app.ol99ukmDA(7662));
        }

        /// <summary>
        /// 当前人能否执行二级审核
        /// </summary>
        public bool CanJieSuanAudit2ndEnable
        {
            get => GetBool(Sys.app.ol99ukmDA(7708));
            set => SetValue(value, Sys.app.ol99ukmDA(7708));
        }

#if false // another version's second-level settlement audit and its check (SettlementService.GetAudit2ndList, Audit2ndContextPanel, the page's audit2ndPanel, PatientCostModel.ZhuyuanCostId, WdDataContextManager, WdBackupTask, HttpClientUtils, ZYSettlementConstants): the program's check is .5's CheckJieSuanAudit2nd (ZyPatientUploadStatusApi), which .9's settlement calls; the command is Support/ZhuYuanCostMgrFragmentVM.Program.cs's OnJieSuanAudit2ndCommand on the same status records
        private async void OnJieSuanAudit2ndCommand(object obj)
        {
            // Every selected row gives an id, and a null ZhuyuanCostId becomes 0. CostList must be
            // non-null here.
            var ids = CostList.Where(c => c.IsSelected).Select(c => c.ZhuyuanCostId.GetValueOrDefault()).ToList();
            if (!ids.Any())
            {
                ShowErrorMsg(Sys.app.ol99ukmDA(7560));
                return;
            }

            // The panel opens only when the server returns at least one second-level audit record
            // for the selected ids.
            var list = await SettlementService.GetAudit2ndList(ids);
            if (!list.Any())
            {
                ShowErrorMsg(Sys.app.ol99ukmDA(7746));
                return;
            }

            // The callback reloads the list on a background task and sends the settlement notice
            // only after that reload has finished.
            var panel = new Audit2ndContextPanel(ids, o =>
            {
                Task.Run(async () =>
                {
                    await LoadData("");
                    WdDataContextManager.GetNoticeInstance()?.Send(ModuleEnum.ZYPOST_SETTLEMENT);
                });
            });
            // Clearing first keeps a single audit panel in the container when the command runs
            // again.
            Fragment.audit2ndPanel.Children.Clear();
            Fragment.audit2ndPanel.Children.Add(panel);
        }

        private async Task<bool> CheckAudit2nd(PatientCostModel model)
        {
            return await new WdBackupTask.Builder()
                .Body(async () =>
                {
                    int registerId = model.RegisterId;
                    var infos = await HttpClientUtils.DefaultClient.BodyCfg(s =>
                    {
                        s.AddParam(Sys.app.ol99ukmDA(7760), registerId);
                        // All ZYSettlementConstants.audit2nd values go in one parameter, joined by
                        // the separator string.
                        s.AddParam(Sys.app.ol99ukmDA(7774), string.Join(Sys.app.ol99ukmDA(7778), ZYSettlementConstants.audit2nd));
                    }).Api(Sys.app.ol99ukmDA(7782)).GetAsync<List<dynamic>>();

                    // True when the register has any matching record. The result passes through
                    // WdBackupTask.Do.
                    return infos.Any();
                })
                .Do();
        }

#endif
        private void OnCopyIdNo(object o)
        {
            if (Cost != null) Clipboard.SetText(Cost.IdNo);
        }

        private void ReloadData()
        {
            LoadData("");
        }

        /// <summary>
        /// 医保操作回调
        /// </summary>
        private void OnYbCallback(YBCallbackObject o)
        {
            // Only callbacks whose Source is a YBCommandParameter are handled.
            var param = o.Source as YBCommandParameter;
            if (param == null) return;

            // Begin shows the loading overlay with the option name. End hides it and reports the
            // outcome.
            if (o.Event == YBCallbackEvent.BeginCommand)
            {
                Fragment?.Loading?.Show(string.Format(Sys.app.ol99ukmDA(7812), param.Option));
                return;
            }

            if (o.Event == YBCallbackEvent.EndCommand)
            {
                Fragment?.Loading?.Hide();
                if (!o.IsOk)
                {
                    ShowErrorMsg(Sys.app.ol99ukmDA(7844) + o.Exception?.Message + Sys.app.ol99ukmDA(7862), IconType.Error);
                    return;
                }

                ShowErrorMsg(Sys.app.ol99ukmDA(7868), IconType.Success);
                return;
            }

            // Callbacks that are neither Begin nor End come here. A cancelled operation ends
            // silently.
            if (o.Exception?.IsCancel ?? false) return;

            if (!o.IsOk)
            {
                WdWinUtils.Alert(o.Exception.Message, Sys.app.ol99ukmDA(6874));
                return;
            }

            // Only non-query options show a completion alert and reload the list.
            if (!(param.Option == YBCommand.已上传费用查看 || param.Option == YBCommand.就诊信息查询 || param.Option == YBCommand.结算信息查询 || param.Option == YBCommand.诊断信息查询 || param.Option == YBCommand.就医特殊属性查询))
            {
                WdWinUtils.Alert(string.Format(Sys.app.ol99ukmDA(7882), param.Option), Sys.app.ol99ukmDA(6874));
                LoadData("");
            }
        }

        private void ShowLoading(string msg)
        {
            Fragment.Loading?.Show(msg);
        }
    }
}
