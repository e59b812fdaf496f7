/*
 * Builds payloads for the partner service: a login record filled from the current session's
 * hospital, user and department, and a patient admission record returned as XML with its
 * namespaces removed.
 */
using System;
using RenneZa.ThirdParty.Interface.MedicalCommunity.Model;
using RenneZa.His.Common;
using System.Net.Http;
using BribeFen;
using System.Timers;
using RenneZa.His.Models.Db;
using RenneZa.Common;
using System.Windows.Controls;
using RenneZa.ThirdParty.Interface.Utils;
using RenneZa.Controls;
using System.Windows;
using System.Net.Http.Headers;
using System.Security.Policy;
using Newtonsoft.Json;
using System.Security.Cryptography;

namespace RenneZa.ThirdParty.Interface.MedicalCommunity.Pulg.WeiNing
{
    using His = RenneZa.His.Common.His;
    /// <summary>
    /// 医联 格式交换
    /// </summary>
    public partial class WnMCPlug : MCBase
    {
        private MZJZXX getJZinfo(MzJzRec info)
        {
            MZJZXX jzInfo = new MZJZXX();
            return jzInfo;
        }

        private DLSJ getLoginInfo()
        {

            // The user id fills both the login code and the doctor work number, while the password
            // field is a fixed literal; the insurance department code and name are looked up from
            // the session department id.
            DLSJ loginInfo = new DLSJ()
            {
                YLJGMC = His.his.HospitalName,
                YNJGDM = His.his.HospitalCode,
                DLDM = this.userId,
                DLMM = "e10adc3949ba59abbe56e057f20f883e",
                YSGH = this.userId,
                YSXM = His.his.UserName,
                KSDM = His.his.DepartmentId,
                KSMC = His.his.DepartmentName,
                YBKSDM = HisUtils.FindDeptYBCodeById(His.his.DepartmentId),
                YBKSMC = HisUtils.FindDeptYBNameById(His.his.DepartmentId)
            };
            return loginInfo;
        }

        private string getAdmissionInfoXML(dynamic patientInfo)
        {
            RYXX ryxx = new RYXX();
            // patientInfo is dynamic, so this cast fails at runtime if NowDate is missing or not a
            // DateTime.
            ryxx.RYRQ = (DateTime)patientInfo.NowDate;
            ryxx.ZYCS = 0;
            ryxx.RYTJ = "轻";
            // If DoctorHintCategory is null, the null-conditional call yields a null department
            // code.
            ryxx.YNRYKSDM = (string)patientInfo.DoctorHintCategory?.DepartId();
            ryxx.YNRYKSMC = HisUtils.FindDeptNameById(ryxx.YNRYKSDM);
            // The actual admitting department is copied from the intended one.
            ryxx.RYKSDM = ryxx.YNRYKSDM;
            ryxx.RYKSMC = ryxx.YNRYKSMC;
            return XmlHelper.RemoveXMLNamespaces(XmlHelper.Serialize<RYXX>(ryxx, false));
        }

    }
}
