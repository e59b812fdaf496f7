/*
 * Uploads one selected exam record to the medical-insurance plug-in and then marks it as uploaded.
 * Upload checks the selected record, awaits three HuaXinYbApi queries for its item, sample and
 * image rows, and folds them together with the record's own fields into one nested dictionary.
 * ImageInfoBuilder collects the rows into three lists that become the payload's "jcmx", "Data" and
 * "Imagedata" entries. Once the plug-in call returns, the server-side status and the in-memory
 * record are both set to "804". A record already holding that status is rejected, so it cannot be
 * uploaded twice through this method.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using RenneZa.Api.V2.His.Api;
using RenneZa.His.Common;
using RenneZa.His.Models;
using RenneZa.His.YiBao.Service;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
namespace RenneZa.His.YiBao.Plug.LiaoNing.Fragments
{
    public partial class CsvUploadViewModel : ListViewModel<object>
    {
        /// <summary>
        /// Being async void, callers cannot await it or see its exceptions, so every failure is
        /// caught here and shown as a message.
        /// </summary>
        public async void Upload()
        {
            try
            {
                ImageInfoBuilder query = new ImageInfoBuilder();
                // Both checks throw before the loading indicator appears; their messages reach the
                // user through the catch block.
                if (SelectedRec == null)
                {
                    throw new Exception("未选择要上传的检查单");
                }
                // "804" is the same status written after a successful upload, so this check blocks
                // a repeat upload of the same record.
                if (SelectedRec.status == "804")
                {
                    throw new Exception("检查单必须是缴费后生成的");
                }
                Loading?.Show("上传中...");
                // All three queries use the hospital code and field01 as text; appending "" turns
                // a null field01 into an empty string instead of failing. They run one after
                // another.
                List<object> records = await HuaXinYbApi.ListYbUploadJianChaItemInfo(RenneZa.His.Common.His.his.HospitalCode, SelectedRec.field01 + "");
                List<object> filteredRecords = await HuaXinYbApi.ListYbUploadJianChaSampleInfo(RenneZa.His.Common.His.his.HospitalCode, SelectedRec.field01 + "");
                List<object> imageRecords = await HuaXinYbApi.ListYbUploadJianChaImageInfo(RenneZa.His.Common.His.his.HospitalCode, SelectedRec.field01 + "");
                Dictionary<string, object> input = new Dictionary<string, object>();
                Dictionary<string, object> examInfo = new Dictionary<string, object>();
                examInfo["key01"] = SelectedRec.field02;
                examInfo["key02"] = SelectedRec.field03;
                examInfo["key03"] = SelectedRec.field04;
                examInfo["key04"] = SelectedRec.field01;
                examInfo["key05"] = SelectedRec.field05;
                examInfo["key06"] = SelectedRec.ID;
                examInfo["key07"] = SelectedRec.field06;
                examInfo["key08"] = SelectedRec.field07;
                // Each of these four date fields becomes an empty string when null; otherwise it
                // is parsed and written in the long date format.
                examInfo["key09"] = SelectedRec.field08 == null ? "" : DateTimeUtil.GetDateTime(SelectedRec.field08).ToString(DateTimeUtil.DateFormatLong);
                examInfo["key10"] = SelectedRec.field09 == null ? "" : DateTimeUtil.GetDateTime(SelectedRec.field09).ToString(DateTimeUtil.DateFormatLong);
                examInfo["key11"] = SelectedRec.field10 == null ? "" : DateTimeUtil.GetDateTime(SelectedRec.field10).ToString(DateTimeUtil.DateFormatLong);
                examInfo["key12"] = SelectedRec.field11 == null ? "" : DateTimeUtil.GetDateTime(SelectedRec.field11).ToString(DateTimeUtil.DateFormatLong);
                examInfo["key13"] = SelectedRec.field12;
                examInfo["key14"] = SelectedRec.field13;
                examInfo["key15"] = SelectedRec.field14;
                examInfo["key16"] = SelectedRec.field15;
                examInfo["key17"] = SelectedRec.field16;
                examInfo["key18"] = SelectedRec.field17;
                examInfo["key19"] = SelectedRec.field18;
                examInfo["key20"] = SelectedRec.field19;
                examInfo["key21"] = SelectedRec.field20;
                examInfo["key22"] = SelectedRec.field21;
                examInfo["key23"] = SelectedRec.field22;
                examInfo["key24"] = SelectedRec.field23;
                // The organisation name fills both key25 and key32.
                examInfo["key25"] = RenneZa.His.Common.His.his.PointOrgName;
                examInfo["key26"] = HisUtils.Fmt(SelectedRec.field24 + "");
                examInfo["key27"] = HisUtils.Fmt(SelectedRec.field25 + "");
                examInfo["key28"] = HisUtils.Fmt(SelectedRec.field26 + "");
                examInfo["key29"] = SelectedRec.field27;
                examInfo["key30"] = SelectedRec.field28;
                examInfo["key31"] = SelectedRec.field29;
                examInfo["key32"] = RenneZa.His.Common.His.his.PointOrgName;
                examInfo["key33"] = SelectedRec.field30;
                input["ID_CARD"] = examInfo;
                query.iteminfoDict = new List<IDictionary<string, object>>();
                // A null result from a query is skipped, so its payload entry is just an empty
                // list.
                records?.ForEach(query.AddItemInfo);
                input["jcmx"] = query.iteminfoDict;
                query.sampleinfoDict = new List<IDictionary<string, object>>();
                filteredRecords?.ForEach(query.AddSampleInfo);
                input["Data"] = query.sampleinfoDict;
                query.imageinfoDict = new List<IDictionary<string, object>>();
                imageRecords?.ForEach(query.AddImageInfo);
                input["Imagedata"] = query.imageinfoDict;
                ((HuaXinYbPlug)YBService.New(HuaXinYbPlug.ID, true).Interface).UploadJianChaInfo(input);
                // One timestamp is captured so the server update and the local record carry
                // exactly the same time.
                DateTime cutoff = System.DateTime.Now;
                // This runs only after UploadJianChaInfo returns; if the plug-in throws, the
                // status stays unchanged and the record can be tried again. Each status row gets a
                // new Snowflake id as its key.
                await HuaXinYbApi.UpdateJianChaUploadStatus(new Dictionary<string, object>
                {
                    { "pk", SnowflakeTool.NextId().ToString() },
                    { "hospitalid", RenneZa.His.Common.His.his.HospitalCode },
                    { "iD", SelectedRec.ID },
                    { "status", "804" },
                    { "oprID", RenneZa.His.Common.His.his.UserId },
                    { "oprName", RenneZa.His.Common.His.his.UserName },
                    { "updTime", cutoff.ToString(DateTimeUtil.DateFormatLong) },
                });
                // Mirrors the server update on the in-memory record, so the "804" check above
                // rejects a second upload without reloading the list.
                SelectedRec.status = "804";
                SelectedRec.oprID = RenneZa.His.Common.His.his.UserId;
                SelectedRec.oprName = RenneZa.His.Common.His.his.UserName;
                SelectedRec.updTime = cutoff;
                ShowInfoMsg("上传成功");
            }
            catch (Exception ex)
            {
                ShowErrorMsg($"上传失败:{ex.Message}");
            }
            finally
            {
                // Runs even when a check failed before Show was called, which just hides an
                // indicator that was never shown.
                Loading?.Hide();
            }
        }
    }
}
