using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Renneza.Service.Client;
using Renneza.Service.Client.Data;
using RenneZa.His.MenZhen.ViewModel;
using RenneZa.His.Models.Db;

namespace RenneZa.His.MenZhen.Fragments
{
    /// <summary>Order states the order entry compares with its orders' int Status: 0 is a temp-saved order (its name's number).</summary>
    public enum E_YIZHU_STATUS
    {
        E_YIZHU_STATUS_0 = 0
    }

    /// <summary>
    /// Order record states the commands compare with: an order above 完成 counts as processed. 完成 is 10, the
    /// opened state (the fee rebinding works only on status 10), above which SetYzColumnVisible hides every edit column.
    /// </summary>
    public enum EnmuRecStatus
    {
        完成 = 10
    }

    public partial class MenZhenYiZhuControlNewViewModel
    {
        /// <summary>Backing field of IsShowCountryYbInfo (whether the national insurance card data is shown).</summary>
        private bool faw;

        /// <summary>
        /// Loads a visit's orders and their fee lines into the order list and the fee cache (the
        /// visit's flow number is kept for the reload IsShowTuiFeiYZ makes). The route and its
        /// result lists are the ones the history-visit window loads a visit's orders with.
        /// </summary>
        public async Task LoadYz(string flowNo)
        {
            this.flowNo = flowNo;
            try
            {
                Loading?.Show();
                var result = await ServiceRequestV2.Get("MenZhen.GetPatZxyzGroupByFlowNo")
                    .Arg("flowNo", flowNo)
                    .Arg("hospitalCode", RenneZa.His.Common.His.his.HospitalCode).RequestAsync();
                ProcessingYzRecData(DbDataConvert.ParseCameCaseList<MzYzRecViewModel>(result.List<Dictionary<string, object>>("yzRecList"), '_'));
                ProcessingYzCostRecData(DbDataConvert.ParseCameCaseList<MzYzCostRec>(result.List<Dictionary<string, object>>("yzCostRecList"), '_'));
            }
            catch (Exception e)
            {
                ShowErrorMsg(e);
            }
            finally
            {
                Loading?.Hide();
            }
        }
    }
}
