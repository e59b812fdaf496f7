using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.His.MenZhen.ViewModel;
using RenneZa.His.Models.Db;

namespace RenneZa.His.MenZhen.Fragments.DoctorWorkstation
{
    public class MzSelectPrintViewModel: ListViewModel<object>
    {
        internal MzSelectPrintWindow Window;

        public int TabIndex
        {
            get { return GetInt("TabIndex");}
            // Every set reloads print data through Window, so Window must be assigned before
            // InitData or any TabIndex write.
            set { SetValue(value, "TabIndex"); TabChange(); }
        }

        private string flowCode;
        private List<MzYzRecViewModel> yiZhuList;
        public MzJzRec jzRec;
        
        public List<MzDiagRecord> diagRecordList;
        public MzCaseRec caseRec;
        
        public bool IsPreview
        {
            get { return GetBool("IsPreview"); }
            set { SetValue(value, "IsPreview"); }
        }


        internal void InitData(List<MzYzRecViewModel> yzLst, string flowCode)
        {
            this.yiZhuList = yzLst;
            this.flowCode = flowCode;
            // This triggers the first LoadPrintData, which may run before the order list is
            // fetched, with yiZhuList still null.
            TabIndex = 0;
        }


        /// <summary>
        /// This is async void, so callers cannot await it; failures are only shown as an alert, and
        /// the loader is hidden either way.
        /// </summary>
        internal async void LoadDataFromService()
        {
            try
            {
                this.Loading?.Show();

                // Orders are only fetched when the caller passed null; an empty list passed in is
                // kept as is.
                if (yiZhuList == null)
                {
                    await LoadYiZhuByFlowCode(this.flowCode);
                }

                await LoadPatientInfo(flowCode);
                // The machine-print setting switches to the Jida tab only after the orders and
                // patient data are loaded, so the reload sees them.
                if("机打".Equals(HisModule.HisParam(MzPrintBelvoVanDan.MODULE_ID,HisSysParam.SYS_PA_100126)))
                {
                    TabIndex = (int)MzTyPrintTabIndex.YzHj;
                }
            }
            catch (Exception ex)
            {
                WdWinUtils.Alert(ex.Message, "加载");
            }
            finally
            {
                Loading?.Hide();
            }

        }

      

        private async Task LoadPatientInfo(string flowNo)
        {
            var data = await Renneza.Service.Client.ServiceRequestV2.Get("ZhongYiHealth/MzPatientInfoGetByFlowNo")
                                                                 .Arg(HisParamConst.FLOW_NO, flowNo)
                                                                 .Arg("HospitalCode", RenneZa.His.Common.His.his.HospitalCode)
                                                                 .RequestAsync();
            jzRec = data.One<MzJzRec>("mzJzRec");
            caseRec = data.One<MzCaseRec>("caseRec");
            diagRecordList = data.List<MzDiagRecord>("diagRecordList");
        }

        private async Task LoadYiZhuByFlowCode(string flowCode)
        {
            // Reset first so that a response with no rows leaves an empty list rather than null.
            this.yiZhuList = new List<MzYzRecViewModel>();
            var result = await Renneza.Service.Client.ServiceRequestV2.Get("MenZhenPatientInfo/YiZhuPrintDataByFlowCodeGet")
                                                               .Arg(HisParamConst.FLOW_NO, flowCode)
                                                               .Arg("HospitalCode",RenneZa.His.Common.His.his.HospitalCode)
                                                               .RequestAsync();
            var mzYzs = result.List<Dictionary<string,object>>("yiZhuList");
            if (mzYzs != null && mzYzs.Count > 0)
            {
                this.yiZhuList = new List<MzYzRecViewModel>(Renneza.Service.Client.Data.DbDataConvert.ParseCameCaseList<MzYzRecViewModel>(mzYzs,'_'));
            }
        }

        private void TabChange()
        {
            Window.LoadPrintData(TabIndex, yiZhuList, flowCode);
        }

        #region 处理按钮操作
        /// <summary>关闭
        /// </summary>
        public System.Windows.Input.ICommand CommandClose
        {
            get
            {
                return new RenneZa.Common.Command.ActionCommand((param) =>
                {
                    Window.Close();
                });
            }
        }

        /// <summary>直接(选中)打印
        /// </summary>
        public System.Windows.Input.ICommand CommandPrintSel
        {
            get
            {
                return new RenneZa.Common.Command.ActionCommand((param) =>
                {
                    // The last flag is true only when the parameter's text is exactly "True", as
                    // with a bool true or the string "True".
                    Window.Print(this.TabIndex, false, this.IsPreview, "True".Equals(param?.ToString()));
                });
            }
        }

        /// <summary>打印全部
        /// </summary>
        public System.Windows.Input.ICommand CommandPrintAll
        {
            get
            {
                return new RenneZa.Common.Command.ActionCommand((param) =>
                {
                    Window.Print(this.TabIndex, true, this.IsPreview);
                });
            }
        }
        #endregion
    }
}
