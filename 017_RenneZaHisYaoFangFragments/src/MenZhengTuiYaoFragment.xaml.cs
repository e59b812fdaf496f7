/*
 * Implements an outpatient drug-return screen. Loading the fragment fills the model's lookup maps
 * from the local HIS cache, and the Clear and Submit commands act on the selected prescription
 * details. Submit totals the details and asks for confirmation. For a settlement with Kind 0, when
 * the tracing-code parameter is on, it first runs TracingBindingBack, which may open a modal
 * rebinding dialog. It then posts the details to the back-drug service with MzBackDrue and clears
 * the model on success.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using RenneZa.Common;
using RenneZa.His.Common;
using RenneZa.His.Common.Fragments;
using RenneZa.His.Common.HisCache;
using RenneZa.His.Models.Db;
using RenneZa.His.Models.View;
using RenneZa.Common.Command;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using Renneza.Service.Client;
using RenneZa.His.Models.Model;

namespace RenneZa.His.YaoFang.Fragments
{
    /// <summary>
    /// MenZhengTuiYaoFragment.xaml 的交互逻辑
    /// </summary>
    public partial class MenZhengTuiYaoFragment : FragmentList
    {
        /// <summary>
        /// Copied into Model.ModuleId by the constructor; InitData reads it back through
        /// Model.ModuleId to look up the tracing-code system parameter.
        /// </summary>
        public static int MODULE_ID = 304000;

        public MenZhengTuiYaoFragment()
        {
            InitializeComponent();

            Model.ModuleId = MODULE_ID;
        }

        protected override void OnFragmentLoaded(object sender, RoutedEventArgs e)
        {
            base.OnFragmentLoaded(sender, e);
            InitData();

         
        }

        protected override void InitialCommand()
        {
            base.InitialCommand();

            Model.CommandClear = new ActionCommand(OnCommandClear);
            Model.CommandSubmit = new ActionCommand(OnCommandSubmit);
            // Patient loading and health-code verification are handled by the model's own methods,
            // while Clear and Submit use handlers in this class.
            Model.CommandLoadPatient = new ActionCommand(Model.OnCommandLoadPatient);
            Model.CommandGzHealthCodeVerify = new ActionCommand(Model.GzHealthCodeVerify);
        }

        private async void InitData()
        {
            try
            {


                // The default query range is the last seven days. If opened at 10:00 on the 15th,
                // it runs from 10:00 on the 8th to the current moment.
                Model.BeginDate = DateTime.Now.AddDays(-7);

                Model.EndDate = DateTime.Now;


                // The cache must finish loading before the loading indicator is shown and before
                // any of the LoadGroupData or LoadTableData calls below.
                await HisLocalCacheUtil.WaitCacheLoaded(Model.Loading);

                Model.Loading?.Show();

                // 1. 初始化就诊类型数据
                var bingRenTypeData = HisLocalCacheUtil.LoadGroupData("BINGRENTYPE");
                if (bingRenTypeData == null || bingRenTypeData.Count == 0)
                {
                    throw new Exception("就诊类型缓存[BINGRENTYPE]未加载或无数据");
                }
                // ToDictionary throws if two entries share a DataKey. Like the explicit empty-data
                // throws, that lands in the catch below, so every map after the failing one is
                // left unset.
                Model.BingRenTypeMap = bingRenTypeData.ToDictionary(k => k.DataKey.ToString(), v => v.DataValue);

                // 2. 初始化开方科室数据
                var departmentDatas = HisLocalCacheUtil.LoadTableData(HisLocalCacheUtil.Department, null, "DataValue");
                if (departmentDatas == null || departmentDatas.Count == 0)
                {
                    throw new Exception("科室信息缓存未加载或无数据");
                }
                Model.OpenDeptMap = departmentDatas.ToDictionary(k => k.DataKey.ToString(), v => v.DataValue);

                // 3. 初始化开方医师数据
                var doctorDatas = HisLocalCacheUtil.LoadTableData(HisLocalCacheUtil.Doctor_Info, null, "DataValue");
                if (doctorDatas == null || doctorDatas.Count == 0)
                {
                    throw new Exception("医师信息缓存未加载或无数据");
                }
                Model.OpenDoctorMap = doctorDatas.ToDictionary(k => k.DataKey.ToString(), v => v.DataValue);

                // 4. 初始化药品单位缓存 - 绑定计量单位列
                var unitDatas = HisLocalCacheUtil.LoadTableData(HisLocalCacheUtil.Project_Unit, null, "DataValue");
                Model.MedicinalUnitMap = unitDatas.ToDictionary(k => k.DataKey.ToString(), v => v.DataValue);

                // 5. 初始化是否已发药缓存
                var haveDispenseData = HisLocalCacheUtil.LoadGroupData("MZ_YAOFANG_HAVE_DISPENSE");
                Model.HaveDispenseMap = haveDispenseData.ToDictionary(k => k.DataKey.ToString(), v =>v.DataValue);


                // 6. 初始化操作员数据
                var operatorDatas = HisLocalCacheUtil.LoadTableData(HisLocalCacheUtil.Hospital_User, null, "DataValue");
                if (operatorDatas == null || operatorDatas.Count == 0)
                {
                    throw new Exception("操作员缓存未加载或无数据");
                }
                Model.OperatorMap = operatorDatas.ToDictionary(k => k.DataKey.ToString(), v => v.DataValue);
                //7 初始化送药容器缓存 --MzYpSongyong
                var mzYpSongyongDatas = HisLocalCacheUtil.LoadTableData("MzYpSongyong", null, "");
                // Unlike the other maps, this one is keyed by ID and valued by Name.
                Model.ContainerNumberMap = mzYpSongyongDatas.ToDictionary(k => k.ID, v =>v.Name);
                //8 药品信息缓存，用来操作获取药品简拼
                var yaoPinInfo = HisLocalCacheUtil.LoadTableData(HisLocalCacheUtil.YaoPin_Info, null, "");
                // Maps each drug Code to its Spell value for the spelling lookups.
                Model.MaterialModes = yaoPinInfo.ToDictionary(k => k.Code, v => v.Spell);
                //9 初始化发药状态
                Model.ChufangStateMap = new Dictionary<object, object>
                {
                    { "1", "己收费" },
                    { "2", "己发药" },
                    { "3", "己领药" },
                };
              
                // Reads module parameter SYS_PA_100322 for this module; a value of "1" turns on
                // the tracing-code step in OnCommandSubmit.
                Model.UseTracingCode = HisModule.HaveHisParam(Model.ModuleId, HisSysParam.SYS_PA_100322, "1", "", false);
            }
            catch (Exception ex)
            {
                // A failure only shows a warning, and execution continues to the focus and hide
                // steps below.
                Messager?.Warning("加载缓存数据失败：" + ex.Message);
            }

            Model.BeginDateFocus = true;
            // Runs whether or not loading succeeded, so the indicator shown earlier is always
            // hidden.
            Model.Loading?.Hide();
        }
        /// <summary>
        /// 清空
        /// </summary>
        /// <param name="sender"></param>
        private void OnCommandClear(object sender)
        {
            // Clears all three lists but, unlike a successful submit, keeps ChuFangCode.
            Model.TuiYaoDatas = null;
            Model.PrescriptionDetailDatas = null;
            Model.PatientPrescriptionDatas = null;

        }
        /// <summary>
        /// 提交
        /// </summary>
        /// <param name="parameter"></param>
        protected async void OnCommandSubmit(object parameter)
        {
            try
            {

                List<MzYaoFangPrescriptionDetail> details = Model.PrescriptionDetailDatas;
                if (details == null || details.Count == 0)
                {
                    Model.ShowErrorMsg("请选择退药明细", IconType.Warning);
                    return;
                }

                double money = 0;

                foreach (MzYaoFangPrescriptionDetail detail in details)
                {
                    // Each Money is parsed from its string form. Details of 12.5 and 7.5 give 20
                    // in the prompt. A value that does not parse throws and is reported by the
                    // catch as an error message.
                    money += double.Parse(detail.Money.ToString());
                }
                if (WdWinUtils.AlertConfirm(string.Format("以下处方共退药{0}元,确定退药吗?", money), "提示"))
                {
                    return;
                }
                // The first settlement row alone decides whether the tracing path applies and
                // supplies RegisterId and PatientName.
                MzSettlementExt clinic = Model.PatientPrescriptionDatas[0];
                if (clinic.Kind == 0 && Model.UseTracingCode)//门诊退药使用溯源码回传功能
                {
                    // A result of 1 calls neither branch below and falls straight through to the
                    // success message and reset.
                    int result = TracingBindingBack(clinic.RegisterId, clinic.PatientName,details);
                    if (result == 0)
                    {
                        await MzBackDrue(details);
                    }
                    else if (result == 2)//溯源码确认取消，直接返回，不进行后续操作
                    {
                        return;
                    }
                }
                else
                {
                    await MzBackDrue(details);
                }


                // The reset below leaves the screen empty after a successful return, ready for the
                // next prescription code.
                Model.ShowErrorMsg("退药成功", IconType.Success);
                Model.ChuFangCode = "";
                Model.PatientPrescriptionDatas = null;
                Model.PrescriptionDetailDatas = null;
                Model.TuiYaoDatas = null;
            }
            catch (Exception ex)
            {
                Model.ShowErrorMsg(ex.Message, IconType.Error);
            }
        }

        //退药到下线
        private async Task MzBackDrue(List<MzYaoFangPrescriptionDetail> details)
        {
            // Sends the whole detail list as JSON under the key "details"; any exception thrown by
            // the request reaches OnCommandSubmit's catch.
            await ServiceRequestV2.Post("MzClinicService/MZBackDrug").Json().Add("details", details, true).RequestAsync("", true, 1);
        }

        /// <summary>
        /// 开强制直接返回处理 0 不用追溯码，1追溯码重新绑定成功，2追溯码重新绑定失败
        /// </summary>
        /// <param name="patientCode"></param>
        /// <param name="patientName"></param>
        /// <param name="datas"></param>
        /// <returns></returns>
        private int TracingBindingBack(string patientCode,string patientName,List<MzYaoFangPrescriptionDetail>  datas)
        {
            bool result = false;
            // Collects the tracing codes tied to these details; an empty list means there is
            // nothing to rebind.
            List<YfTracingCode> tracings = YfSendDrugBindTracingModal.TracingBindingBack(patientCode, patientName, datas);
            if (tracings.Count == 0)//判断是否有二维码需要处理，没有就返回0
            {
                //无追溯码返回，直接执行退药操作
                return 0;
            }

            // Passes page type 1 so the rebinding page runs in outpatient return mode, and hands
            // it the same details through MzBackDetails.
            var fragment = new YfSendDrugBindTracingFragment(tracings, 1 ,false);//配置页面类型为1，门诊直接返回
            fragment.Model.Title = "追溯码-重新绑定";
            fragment.Model.MzBackDetails = datas;
            
            var dialog = new FragmentDialogWindow(fragment, null);//追溯码提交前，校验配置页面中的信息
            // The callback records success in the captured local and sets DialogResult, which
            // closes the modal window. If the dialog is closed any other way, result stays false
            // and the method returns 2.
            fragment.Model.OnDialogCloseAction = succ=> { result = succ; dialog.DialogResult = succ; };
            // ShowDialog blocks until the window closes, so result has its final value when the
            // check below runs.
            dialog.ShowDialog();


            if (!result)
            {//绑定未完成返回2，跳过后续的操作

                return 2;
            }

            return 1;

        }

        protected override bool OnFocusMoveOutside()
        {
            // Focus moving out of the fragment is sent back to the begin-date field, and returning
            // true marks the move as handled.
            Model.BeginDateFocus = true;
            return true;
        }

    }
}
