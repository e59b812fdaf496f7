using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RenneZa.Common;
using RenneZa.Common.Command;
using RenneZa.Controls.Component;
using RenneZa.Emr.Models;
using RenneZa.His.Common;
using RenneZa.BribeFen;

namespace RenneZa.Emr.Main.Fragments.BingLi
{
    public partial class PatientAnesthesiaRecordMgrFgmVM : HuLiBaseFragment
    {
        #region 属性

        #region 手麻记录单列表



        #endregion

#if false // repeats CurrentShuZhongColumn, built once in PatientAnesthesiaRecordMgrFgmVM.ShowInfo.cs
        /// <summary>
        /// This holds the header text of the clicked grid column, or "" when no column applies.
        /// </summary>
        public string CurrentShuZhongColumn { get; set; } = "";
#endif

        #endregion

        #region 构造函数

#if false // repeats the constructor, built once from the fuller PatientAnesthesiaRecordMgrFgmVM.cs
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
#endif
        #endregion

        #region 其他
        #endregion

        #region 方法
        #endregion
    }
}
