/*
 * Uploads drug tracing codes for each record in recList to the medical-insurance plug-in in two
 * stages, and then reports the whole patient batch as done. For each record it loads the tracing
 * codes if needed, builds one request entry per code, and checks the code count against the
 * required count. It then sends a detail upload, full or simple, and records the sale status.
 * After that it sends a change upload and records the change status. The per-record XiaoShouStatus
 * and ChangeStatus flags let a repeat run skip stages that already succeeded. The final
 * patient-level status update returns the method's integer result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using RenneZa.Common;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.His.Models;
using RenneZa.His.YiBao.Plug.HeiLongJiang;
using RenneZa.His.YiBao.Service;
using RenneZa.Api.V2.His.Api;
using Strings = global::StringTable.StringLookup;




namespace RenneZa.His.YiBao.Plug.HeiLongJiang.Fragments
{
    public partial class DrugListViewModel : ListViewModel<object>
    {
        /// <summary>
        /// BatchKey is sent with every status update as MenZhenZhaoYouZP, tying all records of this
        /// run to one batch.
        /// </summary>
        protected async Task<int> UploadSumAsync(string BatchKey)
        {
            // Each pass overwrites this, so the final patient update uses the BingRenId of the
            // last record in recList. If recList is empty, PatientId is sent as null.
            string CodeText = null;
            for (int Index = 0; Index < recList.Count; Index++)
            {
                dynamic Current = recList[Index];
                // Code depends only on the sign of Quantity and is used only in the count-mismatch
                // prompt below.
                string Code = Current.Quantity < 0 ? Strings.Lookup(411242) : Strings.Lookup(412578);
                // RowIndex and the cleared message are set before the try block, so a record that
                // fails or is skipped still has its position and a fresh message.
                Current.RowIndex = Index;
                Current.XiaoShouMessage = "";
                CodeText = Current.BingRenId;

                try
                {
                    // The callback runs for every record before its codes are loaded, including
                    // records that are later skipped.
                    uploadPreCall?.Invoke(Index, Current);
                    if (Current.TeRenYao == null)
                        await LoadTracingCodeAsync(BatchKey, Current);

                    // A record whose codes are still null after loading is treated as having no
                    // codes.
                    var items = (List<object>)Current.TeRenYao ?? new List<object>();
                    // With onlyUploadBindingTRC set, records without codes are skipped entirely,
                    // so neither status is touched and they stay pending.
                    if (onlyUploadBindingTRC && items.Count == 0)
                        continue;

                    var RecordMaps = new List<Dictionary<string, object>>();
                    // 组装请求
                    foreach (dynamic i in items)
                    {
                        RecordMaps.Add(new Dictionary<string, object> {
                            { Strings.Lookup(234638), i.TracingCode }
                        });
                    }

                    // The sale stage runs only while XiaoShouStatus is not 1, so a record that was
                    // already uploaded goes straight to the change stage.
                    if (Current.XiaoShouStatus != 1)
                    {
                        int count = items.Count;
                        int requiredCount = (int)Current.RequiredCount;
                        // Extra codes are dropped, so only the first requiredCount entries are
                        // sent. For example, 5 codes with a required count of 3 sends entries 0 to
                        // 2. The items list itself stays untouched.
                        if (requiredCount < count)
                        {
                            RecordMaps = RecordMaps.GetRange(0, requiredCount);
                        }
                        else if (items.Count != Current.RequiredCount)
                        {
                            var message = string.Format(Strings.Lookup(423838), new object[] { Current.ItemName, Code, Current.RequiredCount, items.Count });
                            if (WdWinUtils.AskYesNo(message, Strings.Lookup(122024)) != MessageBoxResult.Yes)
                                continue;
                        }

                        var api = (RaldaVioYbPlug)YBService.New(RaldaVioYbPlug.ID, true).Interface;
                        string inParam = "";
                        // The full detail request is used when BusinessType equals the same lookup
                        // that Code takes for a non-negative quantity. Every other business type
                        // gets the shorter field set.
                        if (Strings.Lookup(412578).Equals(Current.BusinessType))
                        {
                            var detailParam = new Dictionary<string, object> {
                                [Strings.Lookup(195656)] = Current.Field01,
                                [Strings.Lookup(402644)] = Current.Field02,
                                [Strings.Lookup(402686)] = Current.ItemName,
                                [Strings.Lookup(209894)] = Current.Field03,
                                [Strings.Lookup(233836)] = Current.Field04,
                                [Strings.Lookup(233874)] = Current.Field05,
                                [Strings.Lookup(414026)] = Current.Field06,
                                [Strings.Lookup(233906)] = Current.Field07,
                                [Strings.Lookup(233938)] = Current.Field08,
                                [Strings.Lookup(233964)] = Current.Field09,
                                [Strings.Lookup(233986)] = Current.Field10,
                                [Strings.Lookup(133056)] = Current.Field11,
                                [Strings.Lookup(197798)] = Current.Field12,
                                [Strings.Lookup(227088)] = Current.Field13,
                                [Strings.Lookup(193098)] = Current.Field14,
                                [Strings.Lookup(127676)] = Current.Field15,
                                [Strings.Lookup(191304)] = Current.Field16,
                                [Strings.Lookup(191320)] = Current.Field17,
                                [Strings.Lookup(234024)] = Current.Field18,
                                [Strings.Lookup(234050)] = Current.Field19,
                                [Strings.Lookup(234072)] = Current.Field20,
                                [Strings.Lookup(132884)] = Current.Field21,
                                [Strings.Lookup(143098)] = Current.Field22,
                                [Strings.Lookup(410006)] = Current.Field23,
                                [Strings.Lookup(201428)] = Current.Field24,
                                [Strings.Lookup(201440)] = Current.Field25,
                                [Strings.Lookup(414128)] = Current.Field26,
                                [Strings.Lookup(414176)] = Current.Field27,
                                [Strings.Lookup(414220)] = Current.Field28,
                                [Strings.Lookup(234638)] = Current.Field29,
                                [Strings.Lookup(414280)] = Current.Field30,
                                [Strings.Lookup(414344)] = Current.Field31,
                                [Strings.Lookup(414392)] = Current.Field32,
                                [Strings.Lookup(234124)] = Current.Field33,
                                [Strings.Lookup(234184)] = Current.Field34,
                                [Strings.Lookup(196202)] = Current.Field35,
                                [Strings.Lookup(414420)] = Current.Field36,
                                ["Items"] = RecordMaps,
                            };
                            // The string returned by the upload is kept in inParam and forwarded
                            // in the status update below.
                            inParam = api.UploadDetail(detailParam, Current.ExtraParam);
                        }
                        else
                        {
                            // The simple request carries a subset of the detail fields, plus one
                            // key that is always an empty string.
                            var simpleParam = new Dictionary<string, object> {
                                [Strings.Lookup(195656)] = Current.Field01,
                                [Strings.Lookup(402644)] = Current.Field02,
                                [Strings.Lookup(402686)] = Current.ItemName,
                                [Strings.Lookup(209894)] = Current.Field03,
                                [Strings.Lookup(197798)] = Current.Field12,
                                [Strings.Lookup(193098)] = Current.Field14,
                                [Strings.Lookup(127676)] = Current.Field15,
                                [Strings.Lookup(191304)] = Current.Field16,
                                [Strings.Lookup(191320)] = Current.Field17,
                                [Strings.Lookup(234024)] = Current.Field18,
                                [Strings.Lookup(234050)] = Current.Field19,
                                [Strings.Lookup(234072)] = Current.Field20,
                                [Strings.Lookup(132884)] = Current.Field21,
                                [Strings.Lookup(143098)] = Current.Field22,
                                [Strings.Lookup(410006)] = Current.Field23,
                                [Strings.Lookup(414392)] = Current.Field32,
                                [Strings.Lookup(234124)] = Current.Field33,
                                [Strings.Lookup(234184)] = Current.Field34,
                                [Strings.Lookup(196202)] = Current.Field35,
                                [Strings.Lookup(233766)] = "",
                                [Strings.Lookup(227088)] = Current.Field13,
                                ["Items"] = RecordMaps,
                            };
                            inParam = api.UploadDetailSimple(simpleParam, Current.ExtraParam);
                        }

                        // The direction value is chosen from the sign of Quantity, in the same way
                        // as Code.
                        var statusParam = new Dictionary<string, object> {
                            { "HospitalCode", ((RenneZa.His.Common.His)RenneZa.His.Common.His.his).HospitalCode },
                            { "PatientId", CodeText },
                            { Strings.Lookup(411416), Current.Field35 },
                            { Strings.Lookup(409048), Current.Field37 },
                            { Strings.Lookup(289896), Current.Field38 },
                            { "MenZhenZhaoYouZP", BatchKey },
                            { Strings.Lookup(407226), inParam },
                            { Strings.Lookup(414488), Current.Field39 },
                            { Strings.Lookup(411496), Current.Quantity < 0 ? Strings.Lookup(804) : Strings.Lookup(798) },
                            { Strings.Lookup(411362), Current.Field40 },
                            { Strings.Lookup(406270), Current.Field41 },
                            { Strings.Lookup(411508), Current.Field42 },
                            { Strings.Lookup(411442), Current.Field38 },
                        };
                        // The flag is set only after this call completes. If the upload or the
                        // status update throws, the record keeps its old status and the sale stage
                        // is attempted again on a later run.
                        await RaldaVioYbApi.UpdateXiaoShouStatus(statusParam);
                        Current.XiaoShouStatus = 1;
                    }

                    // The change stage is gated on the sale stage having reached status 1.
                    if (Current.XiaoShouStatus != 1)
                        continue;

                    // This stage is also idempotent per record: once ChangeStatus is 1, later runs
                    // skip it.
                    if (Current.ChangeStatus != 1)
                    {
                        // When the sale stage was skipped because it had already succeeded,
                        // RecordMaps here holds every loaded code, because the required-count
                        // truncation happens only inside the sale stage.
                        var changeDetail = new Dictionary<string, object> {
                            [Strings.Lookup(195656)] = Current.Field01,
                            [Strings.Lookup(132902)] = Current.Field43,
                            [Strings.Lookup(402644)] = Current.Field02,
                            [Strings.Lookup(402686)] = Current.ItemName,
                            [Strings.Lookup(209894)] = Current.Field03,
                            [Strings.Lookup(195774)] = Current.Field44,
                            [Strings.Lookup(195764)] = Current.RequiredCount,
                            [Strings.Lookup(132884)] = Current.Field21,
                            [Strings.Lookup(409218)] = Current.Field45,
                            [Strings.Lookup(409274)] = Current.Field46,
                            [Strings.Lookup(196202)] = Current.Field35,
                            [Strings.Lookup(143098)] = Current.Field22,
                            ["Items"] = RecordMaps,
                        };
                        // A separate plug-in interface is obtained for the change upload.
                        var changeApi = (RaldaVioYbPlug)YBService.New(RaldaVioYbPlug.ID, true).Interface;
                        var changeResult = changeApi.UploadDetailChange(changeDetail, Current.ExtraParam);

                        // The change status update repeats the identifying keys of the sale status
                        // update and adds the change upload's result.
                        var changeParam = new Dictionary<string, object> {
                            { "HospitalCode", ((RenneZa.His.Common.His)RenneZa.His.Common.His.his).HospitalCode },
                            { "PatientId", CodeText },
                            { Strings.Lookup(411416), Current.Field35 },
                            { Strings.Lookup(409048), Current.Field37 },
                            { Strings.Lookup(289896), Current.Field38 },
                            { "MenZhenZhaoYouZP", BatchKey },
                            { Strings.Lookup(407226), changeResult },
                        };
                        // ChangeStatus is set only after this update succeeds, with the same retry
                        // behaviour as the sale stage.
                        await RaldaVioYbApi.UpdateXiaoShouChangeStatus(changeParam);
                        Current.ChangeStatus = 1;
                    }
                }
                catch (Exception e)
                {
                    // With errContinu set, the error text is stored on the record and the loop
                    // moves on to the next record. Otherwise the exception escapes, ending the
                    // loop and skipping the patient update, while records handled earlier keep the
                    // statuses they reached.
                    if (errContinu)
                        Current.XiaoShouMessage = e.Message;
                    else
                        throw;
                }
            }

            // The patient-level update runs after every record has been handled, even when some
            // were skipped or failed under errContinu. Its integer result is what the method
            // returns.
            return await RaldaVioYbApi.UpdatePatientXiaoShouStatus(new Dictionary<string, object> {
                { "HospitalCode", ((RenneZa.His.Common.His)RenneZa.His.Common.His.his).HospitalCode },
                { "PatientId", CodeText },
                { "MenZhenZhaoYouZP", BatchKey },
            });

        }
    }
}
