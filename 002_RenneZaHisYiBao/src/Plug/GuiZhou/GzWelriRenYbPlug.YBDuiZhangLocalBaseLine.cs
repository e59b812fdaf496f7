/*
 * For each day from param.StartDate through param.EndDate, the day's cost records are gathered,
 * their identifiers are written to a text file under the application's "upload" folder, and that
 * file is zipped in memory and sent through GzOrgYbPlug.CallService. The folder returned by that
 * first call goes into a second call along with the day's totals. The folder and path from the
 * second reply feed a third call, which downloads a zip. Tab-separated lines from one entry of
 * that zip become dynamic objects, collected across all days and returned. All three calls share
 * baseLineService.Context, and any failure surfaces as YBException.
 */
using Microsoft.CSharp.RuntimeBinder;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data.OleDb;
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using RenneZa.His.YiBao.Exceptions;
using RenneZa.His.YiBao.Interface;
using RenneZa.His.YiBao.Model;
using log4net;
using RenneZa.His.Models;
using RenneZa.His.YiBao.Service;

namespace RenneZa.His.YiBao.Plug.GuiZhou
{
    public sealed partial class GzWelriRenYbPlug : YBBase
    {
        #region 银海对账

        /// <summary>
        /// 对账基准线保存
        /// </summary>
        /// <param name="param"></param>
        /// <param name="hisCostDetail"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<Object> YBDuiZhangLocalBaseLine(YBDuiZhangParam param, List<Object> hisCostDetail)
        {
            // baseLineService is a field that is created on first use with GzOrgYbPlug.ID, so
            // later calls reuse the same service and its Context.
            if (baseLineService == null)
            {
                baseLineService = YBService.New(GzOrgYbPlug.ID, true);
            }
            try
            {
                // The day count includes both ends: a start on the 1st and an end on the 3rd gives
                // 2 + 1 = 3 passes. If EndDate is before StartDate the count is zero or negative,
                // the loop never runs, and an empty list is returned.
                var duiZhangDays = (param.EndDate - param.StartDate).Days + 1;
                var outResult = new List<Object>();
                // These totals are overwritten on each day rather than accumulated, so each upload
                // carries only that day's sums.
                decimal TotalCost = 0, YBExceptCost = 0, XJCost = 0;
                int TotalCount = 0;
                for (var i = 0; i < duiZhangDays; i++)
                {
                    var filePath = AppDomain.CurrentDomain.BaseDirectory + "upload";
                    if (!Directory.Exists(filePath))
                    {
                        Directory.CreateDirectory(filePath);
                    }

                    // AddDays(i) moves forward one calendar day per pass, starting at StartDate.
                    var currDate = param.StartDate.AddDays(i);
                    var strCurrDate = currDate.ToString("yyyy-MM-dd");
                    // The day is part of the file name, so each day writes and later replaces only
                    // its own file.
                    var filename = "基准数据" + strCurrDate + ".txt"; 
                    List<string> list = new List<string>();

                    // IsYbData decides how the elements of hisCostDetail are cast: to
                    // HisCostDetailDto here, to HisCostDetailExt in the else branch. A list of the
                    // other type throws InvalidCastException, which ends up wrapped in
                    // YBException.
                    if (param.IsYbData)
                    {  
                        // Dates are matched as strings, so OCCUR_DATE must use the yyyy-MM-dd form
                        // or no record of that day is found.
                        var yBHisCostBaseLineDtos = hisCostDetail.Where(a =>((HisCostDetailDto)a).OCCUR_DATE == strCurrDate)?.ToList();
                        if (yBHisCostBaseLineDtos == null || yBHisCostBaseLineDtos.Count() == 0)
                        {
                            // A day with no records is skipped entirely: no file is written and no
                            // service call is made.
                            continue;
                        }

                        TotalCost = yBHisCostBaseLineDtos.Select(p => ((HisCostDetailDto)p).TOTALCOST).Sum(p => p);
                        YBExceptCost = yBHisCostBaseLineDtos.Select(p => ((HisCostDetailDto)p).OWNPAYCOST).Sum(p => p);
                        XJCost = yBHisCostBaseLineDtos.Select(p => ((HisCostDetailDto)p).PAYCASHCOST).Sum(p => p);
                        TotalCount = yBHisCostBaseLineDtos.Count();
                        list = yBHisCostBaseLineDtos.Select(p => ((HisCostDetailDto)p).CASEHISTORY_NO).ToList();
                    }
                    else
                    {
                        // This branch does not skip empty days. An empty day still uploads a file
                        // holding only the header line, with zero totals.
                        var detail = (from p in hisCostDetail where ((HisCostDetailExt)p).OCCUR_DATE == strCurrDate select p).ToList();
                        list = (from p in detail select ((HisCostDetailExt)p).EXECUTIONID_HIS_FLOW).ToList();

                        TotalCost = (from p in detail select ((HisCostDetailExt)p).OWNSUM).Sum(p => p);
                        YBExceptCost = (from p in detail select ((HisCostDetailExt)p).YBALLOWANCESUM).Sum(p => p);
                        XJCost = (from p in detail select ((HisCostDetailExt)p).OWNSELFSUM).Sum(p => p);
                        TotalCount = detail.Count();
                    }

                    // The header line is added before the identifiers, and TotalCount is raised to
                    // count it too, so 5 records are reported as 6.
                    list.Insert(0, "医保平台登记号");
                    TotalCount++;
                    var filePathName = filePath + "\\" + filename;
                    // Deleting first matters because AppendAllLines would otherwise add to the
                    // lines of an earlier run.
                    if (File.Exists(filePathName))
                    {
                        File.Delete(filePathName);
                    }
                    File.AppendAllLines(filePathName, list, Encoding.UTF8);

                    //整体压缩包
                    var stream = new MemoryStream();
                    //创建archive对象 
                    using (ZipArchive archive = new ZipArchive(stream,ZipArchiveMode.Create, leaveOpen:true))
                    {
                        //创建压缩文件中的zip入口项
                        using (Stream outputStream = archive.CreateEntry(Path.GetFileName(filePathName)).Open())
                        {
                            //创建一个filestream对象
                            using (var fileStream = new FileStream(filePathName, FileMode.Open))
                            {
                                //把文件内容copy到刚创建的压缩文件的entry对象上
                                fileStream.CopyTo(outputStream);
                            }
                        }
                    }

                    // leaveOpen keeps the MemoryStream usable after the archive is disposed.
                    // Disposing the archive is what finishes the zip, so ToArray has to come after
                    // the using block.
                    var getResult = stream.ToArray();


                    // Each request is a dictionary whose single key names the operation, with the
                    // inner dictionary holding that operation's fields.
                    var baseLineParam = new Dictionary<String, Object>();
                    Dictionary<String, Object> baseLineParam1 = new Dictionary<String, Object>();

                    baseLineParam1["FileFoler"] = getResult;
                    baseLineParam1["FileFilePath"] = filename;
                    baseLineParam1["OrgCode"] = RenneZa.His.Common.His.his.PointOrgCode;
                    baseLineParam["UploadBaseData"] = baseLineParam1;

                    string _reqOutput = null;
                    // CallService returns an exception instead of throwing one. A non-null result
                    // is rethrown, and on success _reqOutput holds the reply text.
                    var ss = GzOrgYbPlug.CallService(baseLineService.Context, "" +
                        "1106", "icd4c_c_check", baseLineParam, ref _reqOutput);

                    if (ss != null)
                    {
                        throw ss;
                    }
                    // The first reply carries FileFolder at top level. The filename assigned here
                    // is replaced after the second call.
                    JToken result = JsonConvert.DeserializeObject<JObject>(_reqOutput);
                    var FileFolder = result.Value<string>("FileFolder");
                    filename = result.Value<string>("FileFolder");


                    baseLineParam = new Dictionary<String, Object>();
                    baseLineParam1 = new Dictionary<String, Object>();
                    baseLineParam1["BatchNo"] = RenneZa.His.Common.His.his.YBCenterCode;
                    baseLineParam1["FileFolder"] = FileFolder;
                    baseLineParam1["FilePatientStartTime"] = currDate.ToString("yyyy-MM-dd");
                    baseLineParam1["FilePatientEndTime"] = currDate.ToString("yyyy-MM-dd");
                    baseLineParam1["TotalCost"] = TotalCost;
                    baseLineParam1["YBExceptCost"] = YBExceptCost;
                    baseLineParam1["XJCost"] = XJCost;
                    baseLineParam1["TotalCount"] = TotalCount;
                    baseLineParam["FileUploadBaseline"] = baseLineParam1;

                    _reqOutput = null;
                    ss = GzOrgYbPlug.CallService(baseLineService.Context, "" +
                        "1104", "icd4c_c_check", baseLineParam, ref _reqOutput);

                    if (ss != null)
                    {
                        throw ss;
                    }


                    // The second reply nests its values under "Check". If that key is missing,
                    // result becomes null and the next line throws.
                    result = JsonConvert.DeserializeObject<JObject>(_reqOutput)
                        .Value<JObject>("Check");

                    FileFolder = result.Value<string>("FileFolder");              
                    filename = result.Value<string>("FileFilePath");


                    baseLineParam = new Dictionary<String, Object>();
                    baseLineParam1 = new Dictionary<String, Object>();

                    baseLineParam1["FileFolder"] = FileFolder;
                    baseLineParam1["FileFilePath"] = filename;
                    baseLineParam1["OrgCode"] = RenneZa.His.Common.His.his.PointOrgCode;
                    baseLineParam["DownloadBaseData"] = baseLineParam1;

                    _reqOutput = null;
                    // With isDownloadFile set, _reqOutput is treated as the path of a zip file and
                    // opened below with ZipFile.OpenRead.
                    ss = GzOrgYbPlug.CallService(baseLineService.Context, "" +
                        "1106",
                        "icd4c_c_zip", baseLineParam, ref _reqOutput, isDownloadFile: true);

                    if (ss != null)
                    {
                        throw ss;
                    }
                    List<string> downList = new List<string>();

                    using (ZipArchive archive = ZipFile.OpenRead(_reqOutput))
                    {
                        // If this entry is missing, downList stays empty and the day adds no rows.
                        ZipArchiveEntry files = archive.GetEntry("医保平台对象明细数据.txt");
                        if (files!=null)
                        {
                            using (var fileStream = files.Open())
                            {
                                using (var streamReader = new StreamReader(fileStream))
                                {
                                    string str;

                                    while ((str = streamReader.ReadLine()) != null)
                                    {
                                        downList.Add(str);
                                    }

                                }

                            }
                        }
                    }
                   

                    if (downList.Count > 0)
                    {
                        // The first line of the downloaded file is dropped as its header.
                        downList.RemoveAt(0);
                    }
                    foreach (string downItem in downList)
                    {

                        // Each row must have at least ten tab-separated fields. A shorter row
                        // aborts the whole method, discarding rows already collected from earlier
                        // days.
                        if (downItem.Split('\t').Length < 10)
                        {
                            throw new Exception("明细文件解析报错！https://ybplatform.example" + _reqOutput);
                        }

                        var se = downItem.Split('\t');
                        dynamic d = new System.Dynamic.ExpandoObject();
                        // All fields are kept as the strings read from the file; amounts such as
                        // OWNPAYCOST and TOTALCOST are not parsed.
                        d.YLJGDJH = se[0];
                        d.OCCUR_DATE = se[1];
                        d.CASEHISTORY_NO = se[2];
                        d.OWNPAYCOST = se[3];
                        // se[4] is stored twice: mapped through GetDuiZhangResult into DGLOG_INFO,
                        // and raw in REMARK.
                        d.DGLOG_INFO = GetDuiZhangResult(se[4]);
                        d.REMARK = se[4];
                        d.PI_NAME = se[5];
                        d.TOTALCOST = se[6];
                        d.MCARD_NO = se[7];
                        d.PI_ID_NO = se[8];
                      
                        d.YILIAOBAOZHANGDANHAO = se[9];
                        outResult.Add(d);
                    }
                }
                // Rows from all days are returned together in day order. Days that were skipped
                // contribute nothing.
                return outResult;
            }
            catch (Exception ex)
            {
                // The new exception is built only from the message and the service Context. This
                // includes exceptions that CallService returned and that were rethrown above.
                throw new YBException(ex.Message, baseLineService.Context);
            }
        }
        #endregion
    }
}
