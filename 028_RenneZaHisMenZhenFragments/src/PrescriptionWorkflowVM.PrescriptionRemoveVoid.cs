/*
 * Withdraws the signature of the selected prescription in two sequential steps. First, it sends
 * the doctor's identity through CallService with rxUndo. Second, it posts the presctime and
 * signdate returned by that call to RevisePrescState. The list is refreshed only when both steps
 * succeed. Any exception is shown as an error, and the loading indicator is always hidden.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.His.Common;
using Renneza.Service.Client;

namespace RenneZa.His.MenZhen.Fragments
{
    public partial class PrescriptionWorkflowVM : ListViewModel<object>
    {
        #region 方法

        /// <summary>
        /// This is async void, so callers cannot await it. The catch block below therefore has to
        /// surface every failure itself.
        /// </summary>
        public async void PrescriptionRemoveVoid(object sender)
        {
            if (SelMdtrtInfoItem == null)
            {
                Messager?.Warning("请选中需要撤回的处方！");
                return;
            }
            else if (SelMdtrtInfoItem.Status != 4)
            {
                // Only status 4 passes, which the message calls a signed prescription.
                Messager?.Warning("非已签名处方，无法撤回取消签名！");
                return;
            }
            try
            {
                var doctor = HisUtils.FindDoctorById(Common.His.his.DoctorIdString);
                if (doctor == null)
                {
                    Messager?.Warning("登录医生不存在！");
                    return;
                }
                // Identifies the doctor by DrCode plus the name and IdNo of the logged-in doctor.
                Dictionary<string, dynamic> parm = new Dictionary<string, dynamic>
                {
                    { "presccode", SelMdtrtInfoItem.HiRxNo },
                    { "pointorgcode", Common.His.his.PointOrgCode },
                    { "idcode", SelMdtrtInfoItem.DrCode },
                    { "name", doctor.Name },
                    { "certtype", "01" },
                    { "certno", doctor.IdNo },
                    { "reason", "取消签名" },
                    { "signdate", DateTime.Now.ToString(DateTimeUtil.DateFormatLong) }
                };
                Loading?.Show("处方撤回");
                JObject data = CallService(rxUndo, "CallService", parm);

                #region 判断

                // A null result ends the method without any message. The finally block still hides
                // the loading indicator.
                if (data == null)
                    return;

                Loading?.Show("正在调用老的撤回处方接口");
                // This call keys on RxNo, whereas the first call used HiRxNo.
                var response = await ServiceRequestV2.Post("his/RevisePresc/RevisePrescState")
                                              .Json()
                                              .Add("presccode", SelMdtrtInfoItem.RxNo, false)
                                              .Add("hosprecordstate", 7, false)
                                              .Add("presctime", data.Value<string>("presctime"), false)
                                              .Add("signdate", data.Value<string>("signdate"), false)
                                              .Add("hospitalcode", Common.His.his.HospitalCode, false)
                                              .RequestAsync();
                if (response.Status)
                {
                    Messager.Success("处方撤回成功！");
                }
                else
                    throw new Exception(response.Message);
                #endregion 判断
                // Reached only after the second request succeeds, because any failure throws
                // first.
                CommandQuery?.Execute(null);
            }
            catch (Exception ex)
            {
                Messager?.Error(ex.Message);
            }
            finally
            {
                Loading?.Hide();
            }
        }

        #endregion 方法
    }
}
