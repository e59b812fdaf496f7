/*
 * When system parameter SYS_PA_100121 is "2", this copies a vital-sign entry into the temperature
 * sheet slot whose time window contains the measurement time. Window widths come from
 * SYS_PA_100170, and ListTest loads the day's sheet rows. If the time falls before the day's first
 * window or after its last, the date moves back or forward a day. The first row whose window holds
 * the time is merged with the incoming values and saved. Being async void, callers cannot await it
 * or catch its exceptions.
 */
using System;
using System.Collections.Generic;
using RenneZa.Common.Controls;
using RenneZa.Emr.Models.Db;
using RenneZa.Emr.Models.Model;
using RenneZa.Api.V2.Emr.Api;
using RenneZa.Common.Model;
using RenneZa.Common;
using RenneZa.His.Common;
using System.Windows;
using RenneZa.Common.Fragments;
using System.Collections;
using Newtonsoft.Json.Linq;
using System.Windows.Documents;
using System.Windows.Input;
namespace RenneZa.Emr.Main.Fragments.BingLi
{
    public partial class SanCeSheetFgmVM : ModalViewModel
    {
       
        public async void RefreshPrintTime(DateTime testDate, PatientBtModel data) {
            if (HisModule.HisParam(SanCeSheetFgm.MODULE_ID, HisSysParam.SYS_PA_100121,"") == "2")
            {//是否同步生命体征数据至体温单
                // Entries are separated by ';'. "firstTimeBefore:h" and "lastTimeAfter:h" set the
                // default hours before and after every slot, and "slot:before:after" overrides one
                // slot. Malformed entries are ignored, and a repeated key keeps its last value.
                var testTimes = HisModule.HisParam(SanCeSheetFgm.MODULE_ID, HisSysParam.SYS_PA_100170, "");//单次测量多时间点,开始时间提前数值
                int firstTimeBefore = 0;
                // By default a slot at hour h covers [h, h+4) unless the parameter changes it.
                int lastTimeAfter = 4;
                Dictionary<int, List<int>> UnitTimesRange = new Dictionary<int, List<int>>();//自定义打印时间
                if (!string.IsNullOrWhiteSpace(testTimes))
                {
                    var itemX = testTimes.Split(';');
                    foreach (var item in itemX)
                    {
                        var varr = item.Split(':');
                        if (varr.Length == 2 && !string.IsNullOrWhiteSpace(varr[1]) && int.TryParse(varr[1], out int timeVal))
                        {
                            if ("firstTimeBefore".Equals(varr[0]))
                            {
                                firstTimeBefore = timeVal;
                            }
                            else if ("lastTimeAfter".Equals(varr[0]))
                            {
                                lastTimeAfter = timeVal;
                            }
                        }
                        else if (varr.Length == 3)
                        {// n:x:y 时间点#:提前#:延后#
                          if (!string.IsNullOrWhiteSpace(varr[0])&&int.TryParse(varr[0], out int varrindex)
                                &&!string.IsNullOrWhiteSpace(varr[1]) && int.TryParse(varr[1], out int beforeTime)
                                &&!string.IsNullOrWhiteSpace(varr[2]) && int.TryParse(varr[2], out int afterime) )
                            {
                                // The key is the slot hour as stored in a record's Time. For
                                // example, "6:1:3" makes slot 6 cover 05:00 up to 09:00.
                                UnitTimesRange[varrindex] = new List<int>() { beforeTime,afterime};
                            }
                        }
                    }
                   
                }
                var date = testDate.Date;
                
                
                // This spans the whole calendar day of testDate, 00:00:00 to 23:59:59.
                var etime = date.AddDays(1).AddSeconds(-1);
                var records = await PatientTemperatureSheetApi.ListTest(RenneZa.His.Common.His.his.HospitalCode, data.PatientId.Value, date, etime);
                if (records.Count == 0)//没数据取消操作
                {
                    return;
                }
                // Time is parsed as an hour offset from midnight and throws if it is not an
                // integer. The first and last rows are taken as the day's earliest and latest
                // slots, so the order returned by ListTest matters.
                var firsttimeval = int.Parse(records[0].Time);

                var bftime = date.Date.AddHours(firsttimeval).AddHours(-1 * firstTimeBefore);
                if (UnitTimesRange.ContainsKey(firsttimeval)) 
                {
                    bftime = date.Date.AddHours(firsttimeval).AddHours(-1 * UnitTimesRange[firsttimeval][0]);
                }
                var lasttimeval = int.Parse(records[records.Count - 1].Time);
                var aftertime = date.Date.AddHours(lasttimeval).AddHours(lastTimeAfter);
                if (UnitTimesRange.ContainsKey(lasttimeval))
                {
                    aftertime = date.Date.AddHours(lasttimeval).AddHours(UnitTimesRange[lasttimeval][1]);
                }
                // With default widths and slots every 4 hours from 2 to 22, bftime is 02:00. A
                // reading at 01:30 therefore moves to the previous day, where slot 22 covers 22:00
                // up to 02:00 of testDate's day and matches.
                if (testDate < bftime) {//上一天
                    date = testDate.Date.AddDays(-1);
                    etime = testDate.Date.AddSeconds(-1);
                    // The reloaded day may be empty; then nothing matches and nothing is saved.
                    records = await PatientTemperatureSheetApi.ListTest(RenneZa.His.Common.His.his.HospitalCode, data.PatientId.Value, date, etime);
                }
                else if (testDate >= aftertime)//下一天
                {
                    date = testDate.Date.AddDays(1);
                    etime = testDate.Date.AddDays(2).AddSeconds(-1);
                    records = await PatientTemperatureSheetApi.ListTest(RenneZa.His.Common.His.his.HospitalCode, data.PatientId.Value, date, etime);
                }
                
                PatientBtModel newData=null;
                for (int i = 0; i < records.Count; i++) {
                    var item = records[i];
                    var ttimeval = int.Parse(item.Time);
                    // Windows are half-open [start, end) and measured from the chosen date, so an
                    // hour plus an offset can cross midnight.
                    var start= date.Date.AddHours(ttimeval).AddHours(-1 * firstTimeBefore);
                    var end= date.Date.AddHours(ttimeval).AddHours(lastTimeAfter);
                    if (UnitTimesRange.ContainsKey(ttimeval))
                    {
                      
                        start = date.Date.AddHours(ttimeval).AddHours(-1 * UnitTimesRange[ttimeval][0]);
                       
                        end = date.Date.AddHours(ttimeval).AddHours(UnitTimesRange[ttimeval][1]);
                        
                    }
                    if (testDate >= start && testDate < end)
                    {
                        // When windows overlap, the first match wins.
                        newData = item;
                        break;
                    }
                }
                
                if (null != newData)
                {
                        
                        PatientBtModel dtTest = new PatientBtModel();
                        Dictionary<string, object> keyValues = dtTest.KeyValues;
                        //把新数据传过去，只把空数据替换掉

                        IDictionary<string, object> itemKeyValues = newData.KeyValues;
                        // An incoming value is skipped only when the row has a non-empty value and
                        // the incoming one is empty or equal; the second loop then fills it from
                        // the row. The net effect is that non-empty incoming values win and row
                        // values fill the gaps.
                        foreach (var pair in data.KeyValues) {
                            if (itemKeyValues.ContainsKey(pair.Key))
                            {
                                if (!string.IsNullOrEmpty(itemKeyValues[pair.Key]?.ToString()))
                                {
                                    if (string.IsNullOrEmpty(pair.Value?.ToString())|| Object.Equals( itemKeyValues[pair.Key],pair.Value)) {
                                        continue;
                                    }
                                }
                            }
                            keyValues[pair.Key] = pair.Value; 
                        }
                        foreach (var pair in itemKeyValues)
                        {
                            if (!keyValues.ContainsKey(pair.Key))
                            {
                                keyValues[pair.Key] = pair.Value;
                            }
                        }

                        // This count is zero only when both the incoming data and the matched row
                        // have no keys.
                        if (keyValues.Count==0)
                        {//没数据拷贝
                             return;
                        }
                    dtTest.PatientId = data.PatientId;
                    dtTest.TestDate = date.Date;
                    // Days shifts with the date move; for example, data.Days 5 with a previous-day
                    // match gives 4.
                    dtTest.Days = data.Days + (date.Date - testDate.Date).Days;
                    dtTest.Operdays = 0;

                    dtTest.OpDate = DateTime.Now;
                    dtTest.OpUserId = RenneZa.His.Common.His.his.UserId;
                    dtTest.OpUserName = RenneZa.His.Common.His.his.UserName;
                    dtTest.HospCode = RenneZa.His.Common.His.his.HospitalCode;

                    // Id and TestTimeId are taken from the matched row, and a null Id becomes 0.
                    dtTest.Id = newData.Id.GetValueOrDefault();
                    dtTest.TestTimeId = newData.TestTime;
                    dtTest.DataFrom = "2";

                    await PatientTemperatureSheetApi.Save(dtTest);
                   
                }
            }
        }
    }
}
