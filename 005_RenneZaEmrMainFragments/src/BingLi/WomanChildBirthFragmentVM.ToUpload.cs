/*
 * Saves the newborn record held in BabyRow to the EMR service, then forwards it to the maternal
 * and child health system through an MCCS client, and reports how that forwarding went. The baby's
 * birth date must match the ChildBirth delivery date on the same calendar day, or the method
 * alerts and stops. After a successful save, HaveSaved is set so later calls take the update
 * endpoint instead of the insert one. Any forwarding error text is stored on BabyRow.RequestError
 * and posted back to the service.
 */
using Renneza.Service.Client;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.IO;
using System.IO.Compression;
using System.Runtime.CompilerServices;
using System.Windows;

using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.His.YiBao;
using RenneZa.His.Models;
using RenneZa.Common.Util;
using RenneZa.Controls;
using RenneZa.ThirdParty.Api;
using RenneZa.ThirdParty.Api.Busi.MCCS.Request;
using RenneZa.ThirdParty.Api.Busi.MCCS.Response;
using RenneZa.ThirdParty.Api.Busi.MCCS;
using RenneZa.Emr.Main.Model;

using Path = System.IO.Path;
using Brushes = System.Windows.Media.Brushes;
using System.Linq.Expressions;
using ME = RenneZa.Emr.Main.Model;
using System.ComponentModel.DataAnnotations;

namespace RenneZa.Emr.Main.Fragments.BingLi
{
    using His = RenneZa.His.Common.His;
    public partial class WomanChildBirthFragmentVM : ModalViewModel
    {
        async void ToUpload()
        {
            DateTime tDate = BabyRow.BirthDate;
            // Comparing the yyyy-MM-dd strings ignores time of day, so a birth at 08:30 passes
            // against a delivery date stamped 00:00 on the same day.
            if (!tDate.ToString("yyyy-MM-dd").Equals(ChildBirth.DeliveryDate.ToString("yyyy-MM-dd")))
            {
                WdWinUtils.Alert("新生儿基本信息的出生日期和生育登记的出生日期不一致!", UIConsts.提示);
                return;
            }

            try
            {
                bool isSave = false;
                if (!BabyRow.HaveSaved)
                {
                    isSave = true;
                }

                // Both endpoints get BabyRow's values plus BirthDate as a long timestamp from
                // DateTimeUtil; the insert endpoint is used only while HaveSaved is false.
                int res = await ServiceRequestV2.Post(Url.EmrArchi + (isSave ? "新生儿基本信息保存" : "新生儿基本信息修改"))
                             .Json().AddDataValues(BabyRow)
                             .Add("BirthDate", DateTimeUtil.DateTimeToLongTimeStamp(BabyRow.BirthDate))
                             .RequestOne<int>("");

                // Reached only if the post did not throw, so a failed first save keeps using the
                // insert endpoint on retry.
                BabyRow.HaveSaved = true;

                WdWinUtils.Alert("保存成功！", UIConsts.提示);

                // Stays empty unless forwarding fails; this value is what gets stored and reported
                // below.
                string error = "";
                // The inner catch keeps forwarding failures out of the outer handler, so the save
                // counts as done and the result is still reported.
                try
                {
                    DefaultWdMCCSClient client = new DefaultWdMCCSClient(His.his.GzWomanChildUrl, His.his.GzWomanChildSysToken);

                    BelviVexMCCSDeliveryRecordNeonatalInfoRequest request = new BelviVexMCCSDeliveryRecordNeonatalInfoRequest(His.his.GzWomanChildBirthBabyToken);
                    // A null Remark is sent as an empty string.
                    request.Data = new JObject
                    {
                        { "uuid", JToken.FromObject(BabyRow.Uuid) },
                        { "birthUuid", JToken.FromObject(BabyRow.BirthUuid) },
                        { "babyBirthNumber", JToken.FromObject(BabyRow.BirthNo) },
                        { "babySex", JToken.FromObject(BabyRow.Sex) },
                        { "babyBirthDate", JToken.FromObject(BabyRow.BirthDate.ToString(DateTimeUtil.DateFormatLong)) },
                        { "babyWeigth", JToken.FromObject(BabyRow.Weight) },
                        { "babyLength", JToken.FromObject(BabyRow.Length) },
                        { "babySickness", JToken.FromObject(BabyRow.BirthResult)},
                        { "babyApgar", JToken.FromObject(BabyRow.Apgar) },
                        { "apgar5", JToken.FromObject(BabyRow.Apgar5) },
                        { "apgar10", JToken.FromObject(BabyRow.Apgar10) },
                        { "healthStutus", JToken.FromObject(BabyRow.HealthStatus) },
                        { "remark", JToken.FromObject(BabyRow.Remark == null ? "" : BabyRow.Remark) }
                    };

                    var response = client.Execute(request);
                    // A reported error and a thrown exception both produce an error string with
                    // the same prefix.
                    if (response.IsError)
                    {
                        WdWinUtils.Alert(response.ErrorMsg, UIConsts.提示);
                        error = "错误：" + response.ErrorMsg;
                    }
                    else
                    {
                        WdWinUtils.Alert("发送至妇幼系统成功！", UIConsts.提示);
                    }
                }
                catch (Exception ex)
                {
                    error = "错误：" + ex.Message;
                    WdWinUtils.Alert(error, UIConsts.提示);
                }

                BabyRow.RequestError = error;

                // The empty catch means a failure to record the forwarding result never raises an
                // alert.
                try
                {
                    ServiceRequestV2.Post("上传新生儿基本信息的请求结果")
                        .Arg("uuid", BabyRow.Uuid)
                        .Arg("error", error)
                        .Request("", true);
                }
                catch (Exception)
                {

                }


            }
            catch (Exception error)
            {
                // Only failures from the save step reach here, and then nothing is forwarded.
                WdWinUtils.Alert(error.Message, UIConsts.提示);
            }
        }
    }
}
