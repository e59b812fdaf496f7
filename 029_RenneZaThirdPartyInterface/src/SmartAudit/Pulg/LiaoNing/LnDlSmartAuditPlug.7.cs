using Newtonsoft.Json;
using System;
using System.Runtime.CompilerServices;
using RenneZa.His.Api.V2.CoreBusiness;
using RenneZa.His.Api.V2.ItemBusiness;
using RenneZa.His.Api.V2.MedicalBusiness;
using RenneZa.His.Api.V2.RegisterBusiness;
using RenneZa.His.Api.V2.SystemBusiness;
using RenneZa.His.Client.Api;
using RenneZa.His.Client.Controls;
using RenneZa.His.Client.Logger;
using RenneZa.His.Client.Models;
using RenneZa.His.Client.SmartAudit;
using RenneZa.His.Client.SmartAudit.AuditPlug.LiaoNing.DailiAudit;
using RenneZa.His.Client.SmartAudit.AuditPlug.LiaoNing.Models;
using RenneZa.His.Client.SmartAudit.AuditPlug.LiaoNing.Models.OutPatientMedicalApi;
using RenneZa.His.Client.SmartAudit.AuditPlug.LiaoNing.Models.OutPatientMedicalApi.OutPatientMedical.OutPatientMedicalControl;
using RenneZa.His.Client.SmartAudit.AuditPlug.LiaoNing.Models.OutPatientMedicalApi.OutPatientMedicalControl;
using RenneZa.His.Client.SmartAudit.AuditPlug.LiaoNing.Models.OutPatientMedicalApi.OutPatientMedicalControl.OutPatientMedicalControl;
using RenneZa.His.Client.SmartAudit.AuditPlug.LiaoNing.Models.OutPatientMedicalApi.RealTimeAudit;
using RenneZa.His.Client.SmartAudit.AuditPlug.LiaoNing.Models.PASS;
using RenneZa.His.Client.UserControls.SmartAudit;
using RenneZa.His.Client.Utils.EntryTransfer;
using RenneZa.His.Common;
using RenneZa.His.Common.ApiHandler.Client;
using RenneZa.His.Common.ApiHandler.Default;
using RenneZa.His.Common.Clients;
using RenneZa.His.Common.Models;
using RenneZa.His.Common.Models.Outpatient;
using RenneZa.His.Common.Models.Systems;
using RenneZa.His.Common.Models.WorkStations;
using RenneZa.His.Common.SmartAudit.Clients;
using RenneZa.His.Common.Utils;
using RenneZa.His.Common.Utils.EntryTransfer;
using RenneZa.His.Common.Utils.EntryTransfer.Medicals;
using RenneZa.His.Models;
using RenneZa.ThirdParty.Interface.Card;
namespace RenneZa.ThirdParty.Interface.SmartAudit.Pulg.LiaoNing
{
    internal partial class LnDlSmartAuditPlug: RenneZa.ThirdParty.Interface.SmartAudit.Interface.SmartAuditBase
    {
         /// <summary>
        /// 通过传入的object来处理数据类型转成string
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string GetString(object obj) {
            // A null object, a ToString result of null, or text made only of whitespace all count
            // as no value here, so the method never returns null.
            if (string.IsNullOrWhiteSpace(obj?.ToString()))
            {
                // Whitespace-only text such as "   " is flattened to an empty string rather than
                // kept as it is.
                return "";
            }
            // Any other text is returned unchanged, including leading or trailing spaces.
            return obj.ToString();
        }
        /// <summary>
        ///获取TaskId
        /// </summary>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string GetTaskID()
        {
            var org = RenneZa.His.Common.His.his.PointOrgCode;
            var time = DateTime.Now.ToString("D13");

            // The id is the organisation code with the time text appended directly and no
            // separator, so the code always comes first.
            var remix = org + time;
            return remix;
        }
    }
}
