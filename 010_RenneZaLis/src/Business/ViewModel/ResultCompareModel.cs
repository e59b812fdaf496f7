/*
 * Holds the historical result comparisons for one ApplyId, plus a refresh command that reloads
 * them from the LIS API. InitDatas must run before CommandGdRefresh is non-null.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using RenneZa.Common.Command;
using RenneZa.Common.Fragments;
using RenneZa.Lis.Models.Db;
using RenneZa.Lis.Utils;

namespace RenneZa.Lis.Business.ViewModel {
    class ResultCompareModel : ModalViewModel {
        public List<DbResultCompare> ResultCompareDatas {
            get { return (List<DbResultCompare>)GetValue(); }
            set { SetValue(value); }
        }

        public string ApplyId { get; set; }
        public ICommand CommandGdRefresh { get => (ICommand)GetValue(); set => SetValue(value); }

        public void InitDatas() {
            // The command shows the loading indicator and awaits the reload. Any exception becomes
            // a warning message, and the finally block hides the indicator whether the load
            // succeeds or fails.
            CommandGdRefresh = new ActionCommand(async a => {
                try {
                    Loading?.Show();
                    await LoadResultCompareDatas();
                } catch (Exception x) {
                    Messager?.Warning(x.Message);
                } finally {
                    Loading?.Hide();
                }
            });
        }

        /// <summary>
        /// ApplyId must be set first. Each call replaces the whole list rather than merging into
        /// it.
        /// </summary>
        public async Task LoadResultCompareDatas() {
            this.ResultCompareDatas = await LisApiUtils.HistoryResultCompare(this.ApplyId);
        }
    }
}
