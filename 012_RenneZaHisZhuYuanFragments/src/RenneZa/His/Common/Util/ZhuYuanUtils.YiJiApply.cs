/*
 * Provides inpatient helpers for the doctor station: it forwards order operations, sends
 * medical-technology applications with an optional follow-up that stops a long-term order, and
 * queries print data from services. YiJiApply sends the application first. If two system
 * parameters are enabled and the edited orders include a long-term one, it shows a date panel
 * whose chosen date drives AsyncDate2SupplementLongTimeLeaveYz; otherwise it calls the callback
 * directly. On either path the callback receives the application's success flag, not the outcome
 * of the stop. Each print query builds one service request and returns the response as a list of
 * dynamic objects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using RenneZa.Common;
using RenneZa.Common.Fragments;
using RenneZa.Controls;
using RenneZa.Controls.Component;
using RenneZa.Emr.Main;
using RenneZa.His.Common;
using RenneZa.His.Common.MedicalTechnology;
using RenneZa.His.Models;
using RenneZa.His.Models.View;
using RenneZa.His.ZhuYuan.Common;
using RenneZa.His.ZhuYuan.Common.Utils;
using RenneZa.His.ZhuYuan.Fragments;
using RenneZa.His.ZhuYuan.Fragments.DoctorsAdvice;
using static RenneZa.His.ZhuYuan.Common.Utils.StationMenuDoctorUtil;

namespace RenneZa.His.Common.Util
{
    public static partial class ZhuYuanUtils
    {
        #region 操作 医嘱(执行、撤销执行、作废、停止、取消、恢复 ...)
        /// <summary>
        /// 操作 医嘱(执行、撤销执行、作废、停止、取消、恢复 ...)
        /// </summary>
        /// <param name="list"></param>
        /// <param name="yzOptType"></param>
        /// <param name="patientCode"></param>
        /// <param name="stopDate">0时间无效</param>
        /// <returns></returns>
        public static async Task<string> OperationYiZhu(List<YiZhuOptLog> list,
                YiZhuOptType yzOptType,
                string patientCode,
                long stopDate)
        {
            // Delegates to the six-argument overload, passing empty strings in the two string
            // positions between patientCode and stopDate.
            return await OperationYiZhu(list, yzOptType, patientCode, "", "", stopDate);
        }

        #endregion 操作 医嘱(执行、撤销执行、作废、停止、取消、恢复 ...)

        #region 医疗文件 show 之前的提示框.
        /// <summary>
        /// 检验申请之前的提示(包括停止长期).
        /// </summary>
        /// <param name="patientInfo"></param>
        /// <param name="yzEditDatas"></param>
        /// <param name="openYzDatas"></param>
        /// <param name="function">bool </param>
        /// <param name="moduleId"></param>
        /// <param name="fragment"></param>
        /// <returns></returns>
        public static async Task YiJiApply(ZhuYuanRegisterInfo patientInfo,
                List<PatientYiZhuRec> yzEditDatas,
                List<object> openYzDatas,
                Action<bool> function,
                int moduleId,
                Fragment fragment)
        {
            // The application is sent before any stop prompt, so its result is fixed here and is
            // later handed unchanged to the callback, even if stopping the long-term order fails.
            var yjApplySucc = await LisPacsCall.YiJiApply(patientInfo, yzEditDatas, openYzDatas);

            // Stays null unless both parameters below are enabled, which sends control to the
            // plain callback branch.
            PatientYiZhuRec leaveOpenYz = default;

            //enable SYS_PA_100124 && SYS_PA_100130
            if (HisModule.HaveHisParam(moduleId, HisSysParam.SYS_PA_100124, "")
                && HisModule.HaveHisParam(moduleId, HisSysParam.SYS_PA_100130, "66", "66"))
            {
                // Only the first long-term order found is used for the stop prompt; any further
                // long-term orders in yzEditDatas are ignored.
                leaveOpenYz = yzEditDatas.FirstOrDefault(f => f.ZyInfo.YzXmJsCode == YiZhuType.长期医嘱.ToString());
            }

            //validate.
            if (leaveOpenYz != default)
            {
                // The panel is prefilled with the order's SendDate. The callback is deferred to
                // the panel's Task, so on this path it runs only when that Task runs, not when
                // YiJiApply returns.
                var datePanel = new DatePickerPanel("停止日期", "请选择", leaveOpenYz.SendDate)
                {
                    IsShowLongTime = true,
                    Task = date => patientInfo.AsyncDate2SupplementLongTimeLeaveYz(date, leaveOpenYz, yjApplySucc, function)
                };
                // Depends on fragment.ParentFragment being set, because the panel is pushed onto
                // the parent's stack rather than the current fragment's.
                fragment.ParentFragment.FragmentStackPush(new FragmentHolder(datePanel, false));
            }
            //normal.
            else if (function != default) function(yjApplySucc);
        }

        /// <summary>
        /// 选择停止日期后 停止长期医嘱
        /// </summary>
        /// <param name="date"></param>
        /// <param name="patientInfo"></param>
        /// <param name="leaveOpenYz"></param>
        /// <param name="yjApplySucc"></param>
        /// <param name="function"></param>
        /// <returns></returns>
        async static Task AsyncDate2SupplementLongTimeLeaveYz(this ZhuYuanRegisterInfo patientInfo,
            DateTime? date,
            PatientYiZhuRec leaveOpenYz,
            bool yjApplySucc,
            Action<bool> function)
        {
            //判断是否需要补齐 长期停止时间 && 日期不一致.
            if (null != date && date != DateTime.MinValue
                  && date != leaveOpenYz.SendDate && WdWinUtils.WinConfirm("停止长期医嘱的时间 与 今日【不一致,请核查】"))
            {
                // Reached only when a real date was picked, it differs from SendDate, and the user
                // confirms. Returning the prefilled SendDate therefore skips the stop call
                // entirely.
                var isTip = await StationMenuDoctorUtil.OpenLeaveStopLongYz(patientInfo.RegisterId, leaveOpenYz.YzNo, date.Value);

                // A failed stop only shows an alert. The callback below still receives the
                // original application result.
                if (!isTip)
                    WdWinUtils.Alert("医技申请发送成功，\r\n长期医嘱停止失败", "提示");
            }

            //callback
            function?.Invoke(yjApplySucc);
        }
        #endregion 医疗文件 show 之前的提示框 end

        #region 住院打印 代码   start

        #region 住院医嘱单
        /// <summary>
        /// 查询要打印的医嘱单
        /// </summary>
        /// <returns></returns>
        public static async Task<List<object>> QueryPrintYZList(Dictionary<string, object> queryData)
        {
            // Posts the query dictionary as the JSON body. The two false flags are passed through
            // to AddDataValues unchanged.
            var serviceClient = Renneza.Service.Client.ServiceRequestV2.Post(ApiUrl.HLPrint_QueryYzListByFyg)
                            .Json()
                            .AddDataValues(queryData, false, false);
            // The awaited response is converted by Dynamics into a list of untyped objects, which
            // callers must read by member name.
            return (await serviceClient.RequestAsync()).Dynamics();
        }

        /// <summary>
        /// 查询要打印的婴儿信息
        /// </summary>
        /// <param name="hospCode"></param>
        /// <param name="registerId"></param>
        /// <param name="begin"></param>
        /// <param name="end"></param>
        /// <param name="babyNum"></param>
        /// <returns></returns>
        public static async Task<List<object>> QueryPrintBabyList(string hospCode,
                string registerId,
                string begin,
                string end,
                string babyNum)
        {
            // A GET request where all five values go as query arguments exactly as given. The
            // begin and end strings are not parsed or validated here.
            var serviceClient = Renneza.Service.Client.ServiceRequestV2.Get(ApiUrl.HLPrint_QueryBabyList)
                            .Arg("hospCode", hospCode)
                            .Arg("registerId", registerId)
                            .Arg("begin", begin)
                            .Arg("end", end)
                            .Arg("babyNum", babyNum);
            return (await serviceClient.RequestAsync()).Dynamics();
        }

        /// <summary>
        /// 查询要打印的医嘱记录
        /// </summary>
        /// <returns></returns>
        public static async Task<List<object>> QueryPrintYZRecordList(Dictionary<string, object> queryData)
        {
            // Built the same way as QueryPrintYZList, but aimed at the order-record endpoint, so
            // callers can reuse the same query dictionary shape.
            var serviceClient = Renneza.Service.Client.ServiceRequestV2.Post(ApiUrl.HLPrint_QueryYzRecordList)
                            .Json()
                            .AddDataValues(queryData, false, false);
            return (await serviceClient.RequestAsync()).Dynamics();
        }

        #endregion 住院医嘱单

        #endregion 住院打印 代码   end
    }
}
