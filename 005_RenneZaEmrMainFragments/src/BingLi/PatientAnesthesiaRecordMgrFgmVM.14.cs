using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RenneZa.Common;
using RenneZa.Common.Command;
using RenneZa.Controls.Component;
using RenneZa.Emr.Models;
using RenneZa.Emr.Models.HuLiXinXi.JiLu.DaTiDaAn;
using RenneZa.Emr.Models.SheZhi.YongYao;
using RenneZa.Emr.Models.YongYao;
using RenneZa.Emr.View.Clients;
using RenneZa.His.Common;
using RenneZa.His.Models.Enums;
using RenneZa.BribeFen;
using RenneZa.Wpf.Common.Controls;

namespace RenneZa.Emr.Main.Fragments.BingLi
{
    public partial class PatientAnesthesiaRecordMgrFgmVM : HuLiBaseFragment
    {
        #region 属性

        #region 手麻记录单列表



        #endregion

        /// <summary>
        /// This holds the header text of the clicked grid column, or "" when no column applies.
        /// </summary>
        public string CurrentShuZhongColumn { get; set; } = "";

        #endregion

        #region 构造函数

        public PatientAnesthesiaRecordMgrFgmVM()
        {
            // The existing log is kept; the API client's log is used only when none is set yet.
            if (Common.Log == null)
            {
                Common.Log = RenneZa.His.Common.ApiClient.BaseApiClient.Instance.Log;
            }

            // The constructor starts the grid load and returns before it finishes.
            _ = InitDataGridAsync();

            MyPrint = new CommonPrintExtModel(CommonDataFragmentCode.task_mgr_report, ToolbarButtonsId.btnPrint, () =>
            {

                return true;
            });
        }
        #endregion

        #region 其他
        #endregion

        #region 方法
        #endregion
    }
}
