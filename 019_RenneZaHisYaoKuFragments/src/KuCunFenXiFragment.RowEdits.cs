/*
 * Handles row actions on the stock-analysis grid. A double-click opens a detail fragment for the
 * selected stock row on the fragment stack. The expiry and barcode edits send a YkDrugStock
 * carrying only the stock id and the changed field to the API. After that call completes, they
 * patch the grid's current row and post a status message.
 */
namespace RenneZa.His.YaoKu.Fragments
{
    using System;
    using System.Threading.Tasks;
    using RenneZa.Api.V2.His.Api;
    using RenneZa.Common.Constant;
    using RenneZa.Common.Fragments;
    using RenneZa.Common.Model.View;
    using RenneZa.His.Common;
    using RenneZa.His.Models.Db;

    public partial class KuCunFenXiFragment : FragmentList
    {
        #region ---事件---鼠标双击
        private void StockFenXiItem(object obj)
        {
            dynamic item;
            item = Grid.SelectedItem;
            string drugId = item.DrugId;
            string repositoryId = item.RepositoryId;
            string drugStockId = item.DrugStockId.ToString();

            // obj must render as an integer, which is passed as the detail fragment's last
            // argument.
            var StockSumdetailFragment = new Fragments.FenXi.StockSumDetailFragment(drugId, repositoryId, drugStockId, int.Parse(obj.ToString()));
            FragmentStackPush(new FragmentHolder(StockSumdetailFragment, true), -1);
        }
        #endregion
        private async Task ChangeExpiryDate(DateTime? date)
        {
            dynamic item = Grid.CurrentItem;
            var stock = new YkDrugStock();
            stock.DrugStockId = item.DrugStockId;
            stock.ExpiryDate = Convert.ToDateTime(date);
            // Built before the row's ExpiryDate is overwritten, so the last part records the
            // previous expiry, as userId|today|oldExpiry.
            stock.UpdateLog = ((His)RenneZa.His.Common.His.his).UserId.ToString() + "|" + DateTime.Now.ToString("yyyy-MM-dd") + "|" + Convert.ToDateTime(item.ExpiryDate).ToString("yyyy-MM-dd");
            await YkDrugStockApi.UpdateExpiryDate(stock);
            item.ExpiryDate = date;
            // Rounds up, so an expiry 2.3 days ahead shows 3, and one 1.5 days past shows -1.
            item.ExpiryDays = Convert.ToInt32(Math.Ceiling((Convert.ToDateTime(date) - DateTime.Now).TotalDays));
            ((ViewModelModule)Model).Message = "系统提示：[药品库存]更改效期完毕！";
            ((FragmentViewModel)Model).MessageLevel = IconType.None;
        }

        private async Task ChangeBarcode(string text)
        {
            var stock = new YkDrugStock();
            dynamic item = Grid.CurrentItem;
            stock.DrugStockId = item.DrugStockId;
            stock.BarCodeNo = text;

            await YkDrugStockApi.UpdateBarCodeNo(stock);
            // The row changes only after the awaited update returns, so a failing call leaves it
            // as it was.
            item.BarCodeNo = text;
            ((ViewModelModule)Model).Message = "系统提示：[药品库存]条码更新完毕！";
            ((FragmentViewModel)Model).MessageLevel = IconType.None;
        }
    }
}
