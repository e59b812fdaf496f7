using System;
using System.Runtime.CompilerServices;
using RenneZa.Common.Fragments;
using RenneZa.Common;
using RenneZa.His.Common;
using RenneZa.His.Common.Util;
using RenneZa.Api.V2;
using RenneZa.His.YiBao.Service;
using RenneZa.His.YiBao.Fragments;
using RenneZa.His.YiBao.Model;
using RenneZa.His.Models;
using RenneZa.ThirdParty.Api;
using RenneZa.His.Common.Fragments;
using RenneZa.His.YiBao.Exceptions;
using RenneZa.Common.Util;
using RenneZa.Common.Constant;

namespace RenneZa.His.ZhuYuan.Fragments
{
	/// <summary>
	/// 住院登记
	/// </summary>
	public partial class ZhuYuanDengJiFragmentVM : ModalViewModel
    {
        #region 医保相关
        /// <summary>
        /// 第三方病人信息视图
        /// </summary>
#if false // repeat: both stand in ZhuYuanDengJiFragmentVM.cs
        public YBContextVM YBPanelVM;
        private YBService YbService { get; set; }
#endif
        /// <summary>
        /// 入院登记（ 1010）
        /// </summary>
        /// <param name="idno">个人编码</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool YiBaoRuYuan(int type, string patientName = null, string idno = null)
        {
            // Returns true only after the patient was read, the session set up and the form
            // filled; any exception returns false, and the form is filled only when the earlier
            // steps succeed.
            try
            {

                var defaultIsTempMakeup = true;
                // Each call builds a new service and replaces the stored one, so later insurance
                // steps use this admission's session.
                YbService = YBService.New(type, YBPanelVM.NewContext(), true);

                //1010入院登记
                var ybPatient = YbService.Input(InputProperty.RuYuanDengJi, defaultIsTempMakeup).GetPatient(patientName, idno);

                // Runs after GetPatient because the session is set up with that patient's area
                // type.
                YbService.InitBuss(ybPatient.AreaType, ybPatient);

                SetPatientByYiBaoPatient(ybPatient);
                return true;
            }
            catch (YBException e)
            {
                // A user cancel returns false without showing anything.
                if (!e.IsCancel)
                {
                    // A null message becomes empty so the reason can still be appended.
                    var msg = e.Message ?? "";
                    if (e.Context.Exception != null)
                    {
                        msg += "，原因：" + e.Context.Exception.Message;
                    }
                    WdWinUtils.Alert(msg, "提示");
                }
                return false;
            }
            catch (Exception ex)
            {
                ShowErrorMsg("入院准备错误：" + ex.Message);
                return false;
            }
      }
    }
    #endregion
}
