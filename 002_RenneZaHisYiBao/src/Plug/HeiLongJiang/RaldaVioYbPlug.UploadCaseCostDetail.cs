/*
 * Uploads one case's cost details to the medical insurance service and stores the returned id on
 * the input. After BuildCaseCostDetail runs, the case info is normalised and stamped with the
 * current time. A fixed set of keys is then copied into a flat dictionary, and the diagnosis,
 * surgery and operation-disease lists are gathered through a ReportRecordBuilder. These parts form
 * one request, sent through CallService and repeated while the error message holds a given text.
 * Exceptions leave the method as YBException, and any other kind is first stored on context.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using RenneZa.His.YiBao.Exceptions;
using RenneZa.His.YiBao.Interface;
using RenneZa.His.YiBao.Model;

namespace RenneZa.His.YiBao.Plug.HeiLongJiang
{
    public partial class RaldaVioYbPlug : YBBase
    {
        /// <summary>
        /// On success, UploadId holds the value read from the JSON response and UploadTime holds
        /// the local time.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void UploadCaseCostDetail(YBUploadCostDetail uploadCostDetail)
        {
            try
            {
                ReportRecordBuilder result = new ReportRecordBuilder();
                // BuildCaseCostDetail runs before anything on uploadCostDetail is read below.
                BuildCaseCostDetail(uploadCostDetail);
                // Each key here becomes one entry of the flat dictionary sent to the service.
                // Since this is a HashSet, a repeated key would still produce only one entry.
                HashSet<string> source = new HashSet<string>
                {
                    StringTable.StringLookup.Lookup(193098),
                    StringTable.StringLookup.Lookup(193748),
                    StringTable.StringLookup.Lookup(197798),
                    StringTable.StringLookup.Lookup(203180),
                    StringTable.StringLookup.Lookup(203194),
                    StringTable.StringLookup.Lookup(203214),
                    StringTable.StringLookup.Lookup(190152),
                    StringTable.StringLookup.Lookup(171562),
                    StringTable.StringLookup.Lookup(203236),
                    StringTable.StringLookup.Lookup(193214),
                    StringTable.StringLookup.Lookup(203258),
                    StringTable.StringLookup.Lookup(203278),
                    StringTable.StringLookup.Lookup(203296),
                    StringTable.StringLookup.Lookup(193904),
                    StringTable.StringLookup.Lookup(171722),
                    StringTable.StringLookup.Lookup(203314),
                    StringTable.StringLookup.Lookup(203338),
                    StringTable.StringLookup.Lookup(143018),
                    StringTable.StringLookup.Lookup(203360),
                    StringTable.StringLookup.Lookup(203384),
                    StringTable.StringLookup.Lookup(203408),
                    StringTable.StringLookup.Lookup(203440),
                    StringTable.StringLookup.Lookup(203472),
                    StringTable.StringLookup.Lookup(203504),
                    StringTable.StringLookup.Lookup(149694),
                    StringTable.StringLookup.Lookup(149760),
                    StringTable.StringLookup.Lookup(203538),
                    StringTable.StringLookup.Lookup(203558),
                    StringTable.StringLookup.Lookup(203588),
                    StringTable.StringLookup.Lookup(203610),
                    StringTable.StringLookup.Lookup(203632),
                    StringTable.StringLookup.Lookup(203658),
                    StringTable.StringLookup.Lookup(203686),
                    StringTable.StringLookup.Lookup(203714),
                    StringTable.StringLookup.Lookup(203744),
                    StringTable.StringLookup.Lookup(203776),
                    StringTable.StringLookup.Lookup(203822),
                    StringTable.StringLookup.Lookup(203868),
                    StringTable.StringLookup.Lookup(203908),
                    StringTable.StringLookup.Lookup(203946),
                    StringTable.StringLookup.Lookup(203984),
                    StringTable.StringLookup.Lookup(126716),
                    StringTable.StringLookup.Lookup(204022),
                    StringTable.StringLookup.Lookup(204056),
                    StringTable.StringLookup.Lookup(204090),
                    StringTable.StringLookup.Lookup(204112),
                    StringTable.StringLookup.Lookup(204130),
                    StringTable.StringLookup.Lookup(164574),
                    StringTable.StringLookup.Lookup(204146),
                    StringTable.StringLookup.Lookup(204182),
                    StringTable.StringLookup.Lookup(204208),
                    StringTable.StringLookup.Lookup(204240),
                    StringTable.StringLookup.Lookup(204270),
                    StringTable.StringLookup.Lookup(204306),
                    StringTable.StringLookup.Lookup(204340),
                    StringTable.StringLookup.Lookup(189202),
                    StringTable.StringLookup.Lookup(149816),
                    StringTable.StringLookup.Lookup(204372)
                };
                // Through dynamic, the text under opspdiseinfo has one looked-up substring
                // removed. A null value stays null because of the ?. operator.
                dynamic caseInfo1 = uploadCostDetail.CaseInfo;
                caseInfo1.opspdiseinfo = caseInfo1.opspdiseinfo?.Replace(StringTable.StringLookup.Lookup(204430), "");
                // If exactly one character is left, a looked-up suffix is appended. For example,
                // "x" becomes "x" plus that suffix. A null or empty value skips this step.
                if (!string.IsNullOrEmpty(caseInfo1.opspdiseinfo) && caseInfo1.opspdiseinfo.ToString().Length == 1)
                    caseInfo1.opspdiseinfo += StringTable.StringLookup.Lookup(798);
                Dictionary<string, object> dictionary = new Dictionary<string, object>();
                // The same CaseInfo object is viewed as a string-keyed dictionary, so keys can be
                // tested, read and written by name.
                IDictionary<string, object> dictionary1 = uploadCostDetail.CaseInfo;
                // The time is written before the copy loop runs. Any source key whose upper-case
                // form matches this key therefore copies the fresh value.
                dictionary1[StringTable.StringLookup.Lookup(204480)] = DateTime.Now.ToString(DateTimeFormat);
                foreach (string key in source)
                {
                    // Each key is looked up in upper case but stored under its own spelling. For
                    // example, "abc" copies CaseInfo["ABC"]. A key that is absent becomes an empty
                    // string, so the flat dictionary always holds every source key.
                    if (dictionary1.ContainsKey(key.ToUpper()))
                        dictionary[key] = dictionary1[key.ToUpper()];
                    else
                        dictionary[key] = "";
                }
                // Each list is set on the builder right before its ForEach. These same list
                // objects are later placed in the request.
                result.opspdiseinfo = new List<Dictionary<string, object>>();
                uploadCostDetail?.OpspDiseInfo.ForEach(result.AddOperationDiseaseRecord);
                List<YBDiagnosis> diagnoses = uploadCostDetail.Diagnoses;
                result.diseinfo = new List<Dictionary<string, object>>();
                // mainFlag is set to false before any diagnosis is added.
                result.mainFlag = false;
                diagnoses.ForEach(result.AddDiseaseRecord);
                result.oprninfo = new List<Dictionary<string, object>>();
                uploadCostDetail.Surgeries.ForEach(result.AddOperationRecord);
                List<Dictionary<string, object>> feedetail = new List<Dictionary<string, object>>();
                List<Dictionary<string, object>> setlProp = new List<Dictionary<string, object>>();
                // This list gets at most one entry, and only when the value under the tested key
                // is non-empty. In that entry the other two values are read by indexer without an
                // existence check.
                if (!string.IsNullOrEmpty(dictionary1[StringTable.StringLookup.Lookup(204502)]?.ToString()))
                {
                    setlProp.Add(new Dictionary<string, object>
                    {
                        { StringTable.StringLookup.Lookup(204610), dictionary1[StringTable.StringLookup.Lookup(204502)] },
                        { StringTable.StringLookup.Lookup(204628), dictionary1[StringTable.StringLookup.Lookup(204646)] },
                        { StringTable.StringLookup.Lookup(204664), dictionary1[StringTable.StringLookup.Lookup(204682)] }
                    });
                }
                // The request body has six entries: the flat dictionary, the three builder lists,
                // feedetail and setlProp.
                Dictionary<string, object> inItems1 = new Dictionary<string, object>();
                inItems1[StringTable.StringLookup.Lookup(197110)] = dictionary;
                inItems1[StringTable.StringLookup.Lookup(204700)] = result.opspdiseinfo;
                inItems1[StringTable.StringLookup.Lookup(196676)] = result.diseinfo;
                inItems1[StringTable.StringLookup.Lookup(204728)] = result.oprninfo;
                inItems1[StringTable.StringLookup.Lookup(204748)] = feedetail;
                inItems1[StringTable.StringLookup.Lookup(204784)] = setlProp;
                YBException exception = null;
                string output = null;
                string transName = StringTable.StringLookup.Lookup(204802);
                bool flag = false;
                int num = 0;
                // The loop stops when a call has no error, when the error message lacks the
                // looked-up text, or when num exceeds 10000. That allows at most 10001 calls. Only
                // the last call's exception and output are kept.
                while (!flag)
                {
                    ++num;
                    // output is filled by reference. The last argument pair comes from
                    // YBProperties under a looked-up key.
                    exception = CallService(context, transName, StringTable.StringLookup.Lookup(204816), inItems1, ref output, uploadCostDetail.YBProperties[StringTable.StringLookup.Lookup(191254)].ToString(), false, "");
                    if (exception == null || !exception.Message.Contains(StringTable.StringLookup.Lookup(243492)) || num > 10000)
                    {
                        flag = true;
                    }
                }
                if (exception != null)
                    throw exception;
                // An empty response raises a plain Exception, which the second catch then wraps
                // into a YBException.
                if (string.IsNullOrEmpty(output))
                    throw new Exception(StringTable.StringLookup.Lookup(243514));
                // The response is parsed as a JObject, and the string under a looked-up key
                // becomes UploadId.
                string str = JsonConvert.DeserializeObject<JObject>(output).Value<string>(StringTable.StringLookup.Lookup(204934));
                uploadCostDetail.UploadId = str;
                uploadCostDetail.UploadTime = DateTime.Now;
            }
            catch (YBException)
            {
                // A YBException is rethrown unchanged, so it is not wrapped a second time.
                throw;
            }
            catch (Exception ex)
            {
                // The original exception is stored on context first. The YBException that replaces
                // it keeps the same message and carries that context.
                context.Exception = ex;
                throw new YBException(ex.Message, context);
            }
        }
    }
}
