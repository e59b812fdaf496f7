/*
 * Reconciles settlement data with the insurance service one day at a time over the range in param.
 * For each day it writes the selected HIS rows' order numbers to a text file, zips it in memory
 * and sends it through JzRec.BeginJz. It then posts the day's totals and row count through
 * JzRec.UploadSetInfo, downloads the result zip through JzRec.Download, and turns each
 * tab-separated row of its dz_jsmx.txt into a dynamic object. The three calls must run in that
 * order, because each one uses the file name returned by the call before it. Rows from all days go
 * into one list, and any failure is rethrown as a YBException.
 */
using Microsoft.CSharp.RuntimeBinder;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Data;
using System.Dynamic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Text;
using System.Windows;
using System.Windows.Forms;
using RenneZa.His.Common;
using RenneZa.His.Models;
using RenneZa.His.YiBao.Exceptions;
using RenneZa.His.YiBao.Interface;
using RenneZa.His.YiBao.Model;
using System.Net.Http;
using System.Net.Http.Headers;
using RenneZa.Emr.Models;
using RenneZa.Api.V2;

namespace RenneZa.His.YiBao.Plug.GuiZhou
{
    public partial class GzOrgYbPlug : YBBase
    {
        /// <summary>
        /// 贵州的医保结算对账
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<object> YBDuiZhangLocalBaseLine(YBDuiZhangParam param, List<object> hisCostDetail)
        {
            try
            {
                string liput = "";
                // liput is "DuiZ" only when AreaClassify is "1"; otherwise it stays empty, and
                // either way it is passed to all three CallService calls.
                if (1.ToString().Equals(param.AreaClassify))
                {
                    liput = "DuiZ";
                }
                // Runs once, before the first CallService, with 2 when AreaClassify is "1" and 0
                // otherwise.
                InitBuss((1.ToString().Equals(param.AreaClassify) ? 2 : 0), null);//费用对账
                // Inclusive day count: StartDate on the 1st and EndDate on the 3rd give 2 + 1 = 3
                // passes; TimeSpan.Days counts whole days only, so time-of-day parts can shorten
                // the range.
                int it = (param.EndDate - param.StartDate).Days + 1;
                List<object> res = new List<object>();
                decimal pbLl = 0;
                decimal zhanHuiCostSumLl = 0;
                decimal overCostSumLl = 0;
                int pbNum = 0;
                for (int i = 0; i < it; i++)
                {
                    DateTime currDay = param.StartDate.AddDays(i);
                    string currDate = currDay.ToString("yyyyMMdd");

                    string txtFilePath = AppDomain.CurrentDomain.BaseDirectory + "/YiBaoweb/";

                    // The folder under the application base directory is created on first use, so
                    // the file write below does not fail on a missing directory.
                    if (!Directory.Exists(txtFilePath))
                    {
                        Directory.CreateDirectory(txtFilePath);
                    }
                    string fileName = "Dzjsmx" + currDate + ".txt";
                    List<string> lines = new List<string>();

                    // Only rows whose YB_IS_YBDATA string is exactly "1" (IsYbData) or exactly "0"
                    // (otherwise) are used, and the filter does not look at currDay, so every day
                    // works from the same selected rows.
                    if (param.IsYbData)
                    {
                        List<object> phisDetail = hisCostDetail?.Where(p => p.GetString(SqlAssem.Instance.YB_IS_YBDATA) == 1.ToString())?.ToList();
                        lines = phisDetail?.Select(item => item.GetString(SqlAssem.Instance.ORDERNO))?.ToList();
                        // Each value is rounded to 2 places before summing, using Math.Round's
                        // default to-even rule: 12.345 becomes 12.34 and 12.355 becomes 12.36.
                        pbLl = phisDetail.Select(item => item.GetDecimal(SqlAssem.Instance.PERSONCOST)).Sum(value => Math.Round(value, 2));
                        overCostSumLl = phisDetail.Select(item => item.GetDecimal(SqlAssem.Instance.CLINICCOST)).Sum(value => Math.Round(value, 2));
                        zhanHuiCostSumLl = phisDetail.Select(item => item.GetDecimal(SqlAssem.Instance.AMOUNT)).Sum(value => Math.Round(value, 2));
                        pbNum = phisDetail.Count();
                    }
                    else
                    {
                        List<object> phisDetail = hisCostDetail?.Where(p => p.GetString(SqlAssem.Instance.YB_IS_YBDATA) == 0.ToString())?.ToList();
                        lines = phisDetail?.Select(item => item.GetString(SqlAssem.Instance.ORDERNO))?.ToList();
                        pbLl = phisDetail.Select(item => item.GetDecimal(SqlAssem.Instance.PERSONCOST)).Sum(value => Math.Round(value, 2));
                        overCostSumLl = phisDetail.Select(item => item.GetDecimal(SqlAssem.Instance.CLINICCOST)).Sum(value => Math.Round(value, 2));
                        zhanHuiCostSumLl = phisDetail.Select(item => item.GetDecimal(SqlAssem.Instance.AMOUNT)).Sum(value => Math.Round(value, 2));
                        pbNum = phisDetail.Count();
                    }
                    // The file's first line is its own name, followed by one order number per
                    // selected row.
                    lines.Insert(0, fileName);
                    // The count sent as fixnum includes that name line: 3 selected rows give 4
                    // lines and a pbNum of 4.
                    pbNum++;
                    string filepath = txtFilePath + "/" + fileName;

                    // A leftover file from an earlier run is deleted first, because AppendAllLines
                    // would otherwise add to its old content.
                    if (File.Exists(filepath))
                    {
                        File.Delete(filepath);
                    }
                    File.AppendAllLines(filepath, lines, new UTF8Encoding(false));
                    MemoryStream zipStream = new MemoryStream();

                    // leaveOpen is true so zipStream stays usable after the archive is disposed;
                    // disposing the archive is what finishes the zip, so ToArray must come after
                    // this block.
                    using (ZipArchive archive = new ZipArchive(zipStream, ZipArchiveMode.Create, true))
                    {
                        // 将文件添加到 ZIP 档案中
                        using (Stream fileStream = archive.CreateEntry(Path.GetFileName(filepath)).Open())
                        using (var fileStreamToZip = new FileStream(filepath, FileMode.Open)) // 读取文件
                        {
                            fileStreamToZip.CopyTo(fileStream); // 将文件流复制到 ZIP 档案中
                        }
                    }

                    byte[] zipBytes = zipStream.ToArray();


                    Dictionary<string, object> gyXmlDic = new Dictionary<string, object>();
                    //gyacent参数
                    Dictionary<string, object> gyParam = new Dictionary<string, object>();
                    gyParam["filecontent"] = zipBytes;
                    gyParam["dzkscrqkssj"] = fileName;
                    gyParam["hoscode"] = RenneZa.His.Common.His.his.PointOrgCode;
                    gyXmlDic["gyacent"] = gyParam;

                    YBException ex1 = null;
                    string json = null;

                    string serviceName = "JzRec.BeginJz";
                    ex1 = CallService(context, serviceName, "307", gyXmlDic, ref json, "", false, liput, false);
                    // A failure whose message contains "文件已存在" (file already exists) is let
                    // through and the day goes on; any other error stops the whole run.
                    if (ex1 != null && !ex1.Message.Contains("文件已存在"))
                    {
                        throw ex1;
                    }

                    var deserializedJsonObject = JsonConvert.DeserializeObject<Newtonsoft.Json.Linq.JObject>(json);
                    // The file name returned by BeginJz, not the local one, is sent in the upload
                    // step.
                    string filename = deserializedJsonObject.Value<string>("filename");
                    fileName = deserializedJsonObject.Value<string>("filename");

                    //调用上传接口
                    gyXmlDic = new Dictionary<string, object>();
                    gyParam = new Dictionary<string, object>();
                    gyParam["fileno"] = RenneZa.His.Common.His.his.YBCenterCode;
                    gyParam["filename"] = filename;
                    gyParam["edate"] = currDay.ToString("yyyyMMdd");
                    gyParam["bdate"] = currDay.ToString("yyyyMMdd");
                    // sumamt, pamt and oamt carry the rounded PERSONCOST, CLINICCOST and AMOUNT
                    // sums, and edate and bdate are both set to the same day.
                    gyParam["sumamt"] = pbLl;
                    gyParam["pamt"] = overCostSumLl;
                    gyParam["oamt"] = zhanHuiCostSumLl;
                    gyParam["fixnum"] = pbNum;
                    gyParam["orgcode"] = "";
                    // del is "1" when IsHaveRefund is set and "0" otherwise.
                    gyParam["del"] = param.IsHaveRefund ? 1.ToString() : 0.ToString();
                    gyXmlDic["hdrdata"] = gyParam;

                    ex1 = null;
                    json = null;
                    serviceName = "JzRec.UploadSetInfo";
                    ex1 = CallService(context, serviceName, "307", gyXmlDic, ref json, "", false, liput, false);
                    // An error whose message contains "上传成功" (upload succeeded) is treated as
                    // success; any other error is rethrown.
                    if (ex1 != null && !ex1.Message.Contains("上传成功"))
                    {
                        throw ex1;
                    }

                    // With an empty or blank reply nothing is downloaded, so that day adds no
                    // rows.
                    if (!string.IsNullOrWhiteSpace(json))
                    {
                        // The download parameters come from the inputdata object of the upload
                        // reply.
                        var deserialObj = JsonConvert.DeserializeObject<Newtonsoft.Json.Linq.JObject>(json)
                            .Value<Newtonsoft.Json.Linq.JObject>("inputdata");
                        filename = deserialObj.Value<string>("filename");

                        fileName = deserialObj.Value<string>("dzkscrqkssj");
                        //调用下载接口
                        gyXmlDic = new Dictionary<string, object>();
                        //gyacent参数
                        gyParam = new Dictionary<string, object>();
                        gyParam["filename"] = filename;
                        gyParam["dzkscrqkssj"] = fileName;
                        gyParam["hoscode"] = RenneZa.His.Common.His.his.PointOrgCode;
                        gyXmlDic["gyacent"] = gyParam;

                        ex1 = null;
                        json = null;
                        serviceName = "JzRec.Download";
                        // This call passes true as its seventh argument, unlike the two earlier
                        // calls, and the json it fills is then opened as the path of a zip file on
                        // disk.
                        ex1 = CallService(context, serviceName, "307", gyXmlDic, ref json, "", true, liput, false);
                        if (ex1 != null)
                        {
                            throw ex1;
                        }
                        List<string> tempLines = new List<string>();
                        using (ZipArchive archive = ZipFile.OpenRead(json))
                        {
                            // Only the dz_jsmx.txt entry is read; if the archive lacks it,
                            // tempLines stays empty and the day adds no rows.
                            ZipArchiveEntry entry = archive.GetEntry("dz_jsmx.txt");
                            if (entry != null)
                            {
                                using (Stream stream = entry.Open())
                                using (StreamReader reader = new StreamReader(stream))
                                {
                                    string line;
                                    while ((line = reader.ReadLine()) != null)
                                    {
                                        tempLines.Add(line);// 逐行读取内容
                                    }
                                }
                            }
                        }

                        // The first line is dropped as a header; the guard keeps RemoveAt from
                        // throwing on an empty list.
                        if (tempLines.Count > 0)
                        {
                            tempLines.RemoveAt(0);
                        }

                        foreach (string line in tempLines)
                        {
                            // Each row needs at least 10 tab-separated fields; a shorter row ends
                            // the run with an error that includes the downloaded file's path, and
                            // any fields past the tenth are ignored.
                            if (line.Split('\t').Length < 10)
                            {
                                throw new Exception("对账文件解析报错:" + json);
                            }
                            var duizhangData = line.Split('\t');
                            // Each row becomes a dynamic object that holds the ten fields in
                            // order; field 4 goes to GetDuiZhangResult and is also kept raw as
                            // jsdjh1.
                            dynamic temp = new ExpandoObject();
                            temp.jsdjh = duizhangData[0];
                            temp.cfh = duizhangData[1];
                            temp.grzhzf = duizhangData[2];
                            temp.glqfzf = duizhangData[3];
                            temp.duiZhangResult = GetDuiZhangResult(duizhangData[4]);
                            temp.jsdjh1 = duizhangData[4];
                            temp.cfh1 = duizhangData[5];
                            temp.jsfs = duizhangData[6];
                            temp.xjzf = duizhangData[7];
                            temp.jzjsbz = duizhangData[8];
                            temp.jzlxbz = duizhangData[9];
                            res.Add(temp);
                        }
                    }
                }
                return res;
            }
            catch (Exception e)
            {
                // Every exception, including the YBExceptions thrown above, is rewrapped with only
                // its message and the current context.
                throw new YBException(e.Message, this.context);
            }
        }
    }
}
