/*
 * Submits a case cost record to a remote service through CallService. It also offers a variant
 * that assembles the same request from data fetched by earlier service calls. UploadCaseCostDetail
 * either hands the work to UploadCaseCostDetail4101 or builds the request itself: it copies a
 * fixed set of case fields, has a CaseCostAccumulator gather the special-disease, diagnosis and
 * surgery lists, and packs them into one nested dictionary. Both upload paths repeat the call
 * while the error message contains a looked-up text, then rethrow the remaining error or parse the
 * JSON reply. Errors that are not YBException are stored on the shared context and rethrown
 * wrapped in YBException.
 */
#pragma warning disable
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RenneZa.His.YiBao.Exceptions;
using RenneZa.His.YiBao.Interface;
using RenneZa.His.YiBao.Model;
namespace RenneZa.His.YiBao.Plug.GuiZhou
{
    public partial class GzOrgYbPlug : YBBase
    {
        /// <summary>
        /// 病例费用上传
        /// </summary>
        /// <param name="uploadCostDetail"></param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void UploadCaseCostDetail(YBUploadCostDetail uploadCostDetail)
        {
            // When the context value under a looked-up key equals a looked-up constant, the whole
            // upload goes to UploadCaseCostDetail4101 and none of the steps below run. The ?.
            // makes a null context value fail the comparison, so that case takes the default path.
            if (StringTable.StringLookup.Lookup(804).Equals(context[StringTable.StringLookup.Lookup(770)]?.ToString()))
            {
                UploadCaseCostDetail4101(uploadCostDetail);
                return;
            }
            try
            {
                // The accumulator's lists and its mainFound flag are set up again below before
                // each ForEach, so its state lasts only for this call.
                CaseCostAccumulator accumulator = new CaseCostAccumulator();
                // Runs before CaseInfo is read below, so anything it writes into uploadCostDetail
                // is seen by the copying step.
                BuildCaseCostDetail(uploadCostDetail);

                // The set fixes which fields reach the output and the exact key text used there. A
                // repeated looked-up value would simply be dropped by the HashSet. The HashSet's
                // iteration order doesn't matter because the result is a dictionary.
                HashSet<string> keySet = new HashSet<string>();
                keySet.Add(StringTable.StringLookup.Lookup(193098));
                keySet.Add(StringTable.StringLookup.Lookup(193748));
                keySet.Add(StringTable.StringLookup.Lookup(197798));
                keySet.Add(StringTable.StringLookup.Lookup(203194));
                keySet.Add(StringTable.StringLookup.Lookup(203214));
                keySet.Add(StringTable.StringLookup.Lookup(190152));
                keySet.Add(StringTable.StringLookup.Lookup(171562));
                keySet.Add(StringTable.StringLookup.Lookup(203236));
                keySet.Add(StringTable.StringLookup.Lookup(193214));
                keySet.Add(StringTable.StringLookup.Lookup(203258));
                keySet.Add(StringTable.StringLookup.Lookup(203278));
                keySet.Add(StringTable.StringLookup.Lookup(203296));
                keySet.Add(StringTable.StringLookup.Lookup(193904));
                keySet.Add(StringTable.StringLookup.Lookup(171722));
                keySet.Add(StringTable.StringLookup.Lookup(203314));
                keySet.Add(StringTable.StringLookup.Lookup(203338));
                keySet.Add(StringTable.StringLookup.Lookup(143018));
                keySet.Add(StringTable.StringLookup.Lookup(203360));
                keySet.Add(StringTable.StringLookup.Lookup(203384));
                keySet.Add(StringTable.StringLookup.Lookup(203408));
                keySet.Add(StringTable.StringLookup.Lookup(203440));
                keySet.Add(StringTable.StringLookup.Lookup(203472));
                keySet.Add(StringTable.StringLookup.Lookup(203504));
                keySet.Add(StringTable.StringLookup.Lookup(149694));
                keySet.Add(StringTable.StringLookup.Lookup(149760));
                keySet.Add(StringTable.StringLookup.Lookup(203538));
                keySet.Add(StringTable.StringLookup.Lookup(283008));
                keySet.Add(StringTable.StringLookup.Lookup(194088));
                keySet.Add(StringTable.StringLookup.Lookup(283038));
                keySet.Add(StringTable.StringLookup.Lookup(203558));
                keySet.Add(StringTable.StringLookup.Lookup(203588));
                keySet.Add(StringTable.StringLookup.Lookup(283070));
                keySet.Add(StringTable.StringLookup.Lookup(196414));
                keySet.Add(StringTable.StringLookup.Lookup(203610));
                keySet.Add(StringTable.StringLookup.Lookup(203632));
                keySet.Add(StringTable.StringLookup.Lookup(203658));
                keySet.Add(StringTable.StringLookup.Lookup(203686));
                keySet.Add(StringTable.StringLookup.Lookup(203714));
                keySet.Add(StringTable.StringLookup.Lookup(203744));
                keySet.Add(StringTable.StringLookup.Lookup(203776));
                keySet.Add(StringTable.StringLookup.Lookup(203822));
                keySet.Add(StringTable.StringLookup.Lookup(203868));
                keySet.Add(StringTable.StringLookup.Lookup(203908));
                keySet.Add(StringTable.StringLookup.Lookup(203946));
                keySet.Add(StringTable.StringLookup.Lookup(203984));
                keySet.Add(StringTable.StringLookup.Lookup(126716));
                keySet.Add(StringTable.StringLookup.Lookup(204022));
                keySet.Add(StringTable.StringLookup.Lookup(204056));
                keySet.Add(StringTable.StringLookup.Lookup(204090));
                keySet.Add(StringTable.StringLookup.Lookup(204112));
                keySet.Add(StringTable.StringLookup.Lookup(204130));
                keySet.Add(StringTable.StringLookup.Lookup(164574));
                keySet.Add(StringTable.StringLookup.Lookup(204146));
                keySet.Add(StringTable.StringLookup.Lookup(204182));
                keySet.Add(StringTable.StringLookup.Lookup(204208));
                keySet.Add(StringTable.StringLookup.Lookup(204240));
                keySet.Add(StringTable.StringLookup.Lookup(204270));
                keySet.Add(StringTable.StringLookup.Lookup(204306));
                keySet.Add(StringTable.StringLookup.Lookup(204340));
                keySet.Add(StringTable.StringLookup.Lookup(189202));
                keySet.Add(StringTable.StringLookup.Lookup(149816));

                Dictionary<string, object> setlinfo = new Dictionary<string, object>();
                // CaseInfo must be usable as IDictionary<string, object>. Otherwise this cast
                // throws, and the outer catch wraps the error in YBException.
                var uploadSetlinfo = ((IDictionary<string, object>)uploadCostDetail.CaseInfo);
                // The timestamp is written into the caller's own CaseInfo, formatted with
                // DateTimeFormat, so the caller still sees it after the call. The copy loop below
                // picks it up only if its upper-cased key matches a listed key.
                uploadSetlinfo[StringTable.StringLookup.Lookup(204480)] = DateTime.Now.ToString(DateTimeFormat);
                foreach (var key in keySet)
                {
                    // CaseInfo is read with the upper-cased key, while the output keeps the key as
                    // listed. For example, a listed key "abc" copies CaseInfo["ABC"]. A missing
                    // field becomes an empty string, so every listed key is present in setlinfo.
                    if (uploadSetlinfo.ContainsKey(key.ToUpper()))
                    {
                        setlinfo[key] = uploadSetlinfo[key.ToUpper()];
                    }
                    else
                    {
                        setlinfo[key] = "";
                    }
                }

                accumulator.opspdiseinfo = new List<Dictionary<string, object>>();
                // Each ForEach passes every element to the accumulator method, which fills the
                // list created just before it.
                uploadCostDetail?.OpspDiseInfo.ForEach(accumulator.AddSpecialDiseaseEntry);
                var diseaseList = uploadCostDetail.Diagnoses;
                accumulator.diseinfo = new List<Dictionary<string, object>>();
                // mainFound starts false for every upload before AddDiagnosis runs over the
                // diagnoses.
                accumulator.mainFound = false;
                diseaseList.ForEach(accumulator.AddDiagnosis);

                accumulator.oprninfo = new List<Dictionary<string, object>>();
                uploadCostDetail.Surgeries.ForEach(accumulator.AddSurgery);

                // Goes into the request as an empty list.
                var claimRangeOutCodes = new List<Dictionary<string, object>>();

                var pagec = new List<Dictionary<string, object>>();
                // The extra list gets one entry only when CaseInfo holds a non-empty value under
                // the first looked-up key. That entry carries the value plus two more CaseInfo
                // fields under different output keys. These reads use the indexer rather than
                // ContainsKey.
                if (!string.IsNullOrEmpty(uploadSetlinfo[StringTable.StringLookup.Lookup(204502)]?.ToString())) {
                    pagec.Add(new Dictionary<string, object>() { { StringTable.StringLookup.Lookup(204610), uploadSetlinfo[StringTable.StringLookup.Lookup(204502)] }, { StringTable.StringLookup.Lookup(204628), uploadSetlinfo[StringTable.StringLookup.Lookup(204646)]}, { StringTable.StringLookup.Lookup(204664), uploadSetlinfo[StringTable.StringLookup.Lookup(204682)] } }); }



                // The request nests setlinfo and five lists under separate top-level keys.
                // UploadCaseCostDetailDebug builds the same layout.
                var data = new Dictionary<string, object>();
                data[StringTable.StringLookup.Lookup(197110)] = setlinfo;
                data[StringTable.StringLookup.Lookup(204700)] = accumulator.opspdiseinfo;
                data[StringTable.StringLookup.Lookup(196676)] = accumulator.diseinfo;
                data[StringTable.StringLookup.Lookup(204728)] = accumulator.oprninfo;
                data[StringTable.StringLookup.Lookup(204748)] = claimRangeOutCodes;
                data[StringTable.StringLookup.Lookup(204784)] = pagec;

                YBException ybException = null;
                string serverResult = null;
                string svrName = StringTable.StringLookup.Lookup(204802);
                bool end = false;
                int index = 0;
                // Repeats the call, with no delay, while the returned exception's message contains
                // a looked-up text. It stops on success, on any other error, or once index passes
                // 10000. Because index is incremented before each call, that allows at most 10001
                // attempts.
                while (!end)
                {
                    index++;
                    // The last argument is read from YBProperties under a looked-up key. The ?.
                    // turns a null entry into null.
                    ybException = CallService(context, svrName, StringTable.StringLookup.Lookup(204816), data, ref serverResult, uploadCostDetail.YBProperties[StringTable.StringLookup.Lookup(191254)]?.ToString());
                    if (ybException == null || !ybException.Message.Contains(StringTable.StringLookup.Lookup(243492))|| index > 10000)
                    {
                        end = true;
                    }
                }
                // Only the last attempt's exception is thrown here. As a YBException, it passes
                // through the first catch unchanged.
                if (ybException != null)
                {
                    throw ybException;
                }
                // A call that succeeds but returns no body still fails, with a plain Exception
                // that the outer catch wraps.
                if (string.IsNullOrEmpty(serverResult))
                {
                    throw new Exception(StringTable.StringLookup.Lookup(243514));
                }
                // Value<string> returns null when the property is absent, so UploadId can be set
                // to null without any error.
                var serverData = JsonConvert.DeserializeObject<JObject>(serverResult);
                var trackid = serverData.Value<string>(StringTable.StringLookup.Lookup(204934));
                uploadCostDetail.UploadId = trackid;
                // UploadTime is local time, taken after the reply has been parsed.
                uploadCostDetail.UploadTime = DateTime.Now;

            }
            catch (YBException)
            {
                // A YBException, including one returned by CallService, is rethrown as it is, so
                // its own context is kept.
                throw;
            }
            catch (Exception e)
            {
                // Any other failure is stored on the shared context before being wrapped, so code
                // that reads context.Exception sees the original error.
                context.Exception = e;
                throw new YBException(e.Message, context);
            }
        }

        /// <summary>
        /// Runs a chain of service calls using only a few fields from setlinfo: a first query, an
        /// account query, a diagnosis query, and then the same upload that UploadCaseCostDetail
        /// performs. It writes account fields back into the caller's setlinfo and returns the raw
        /// upload reply.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public string UploadCaseCostDetailDebug(IDictionary<string, object> setlinfo, bool queryFee = false)
        {
            try
            {
                var data = new Dictionary<string, object>();
                var checkData = new Dictionary<string, object>();
                YBException ybException = null;
                string serverResult = null;
                string svrName = StringTable.StringLookup.Lookup(194570);
                checkData = new Dictionary<string, object>();
                // These three fields are read with the indexer, so setlinfo must already contain
                // them.
                checkData[StringTable.StringLookup.Lookup(193098)] = setlinfo[StringTable.StringLookup.Lookup(193098)];
                checkData[StringTable.StringLookup.Lookup(193748)] = setlinfo[StringTable.StringLookup.Lookup(193748)];
                checkData[StringTable.StringLookup.Lookup(197798)] = setlinfo[StringTable.StringLookup.Lookup(197798)];
                // The first call goes to this service. The value assigned a few lines above is
                // used again only for the second call.
                svrName = StringTable.StringLookup.Lookup(205144);
                data = new Dictionary<string, object>();
                data[StringTable.StringLookup.Lookup(191184)] = checkData;
                ybException = null;
                serverResult = null;
                ybException = CallService(context, svrName, StringTable.StringLookup.Lookup(205156), data, ref serverResult);
                if (ybException != null)
                {
                    throw ybException;
                }
                JObject serverData = JsonConvert.DeserializeObject<JObject>(serverResult);
                // With queryFee set, the method stops after the first call and returns one string
                // from an object property of the reply. setlinfo is left unchanged in that case.
                if (queryFee)
                {
                    return serverData.Value<JObject>(StringTable.StringLookup.Lookup(197110)).Value<string>(StringTable.StringLookup.Lookup(196776));
                }
                // checkData is reused rather than recreated. The field set earlier from a third
                // key stays in place, so the second request carries it along with the added fixed
                // values.
                checkData[StringTable.StringLookup.Lookup(193098)] = setlinfo[StringTable.StringLookup.Lookup(193098)];
                checkData[StringTable.StringLookup.Lookup(192678)] = StringTable.StringLookup.Lookup(283102);
                checkData[StringTable.StringLookup.Lookup(193182)] = StringTable.StringLookup.Lookup(283144);
                checkData[StringTable.StringLookup.Lookup(129728)] = StringTable.StringLookup.Lookup(128852);
                checkData[StringTable.StringLookup.Lookup(193748)] = setlinfo[StringTable.StringLookup.Lookup(193748)];
                data = new Dictionary<string, object>();
                data[StringTable.StringLookup.Lookup(191184)] = checkData;
                ybException = null;
                serverResult = null;
                svrName = StringTable.StringLookup.Lookup(194570);
                ybException = CallService(context, svrName, StringTable.StringLookup.Lookup(194582), data, ref serverResult);
                if (ybException != null)
                {
                    throw ybException;
                }

                string token = "";
                serverData = JsonConvert.DeserializeObject<JObject>(serverResult);
                // Only the first element of the reply array is used. An empty array leaves
                // accountInfo null, and the reads below then throw an error that the outer catch
                // wraps.
                var accountInfo = (JObject)serverData.Value<JArray>(StringTable.StringLookup.Lookup(194598))
                    .First;
                // These values are written into the caller's setlinfo, so they remain there after
                // the call. One account value fills two keys and another fills three.
                setlinfo[StringTable.StringLookup.Lookup(203538)] = accountInfo.Value<string>(StringTable.StringLookup.Lookup(192678));
                setlinfo[StringTable.StringLookup.Lookup(203588)] = accountInfo.Value<string>(StringTable.StringLookup.Lookup(193182));
                setlinfo[StringTable.StringLookup.Lookup(204208)] = accountInfo.Value<string>(StringTable.StringLookup.Lookup(192678));
                setlinfo[StringTable.StringLookup.Lookup(204240)] = accountInfo.Value<string>(StringTable.StringLookup.Lookup(193182));
                setlinfo[StringTable.StringLookup.Lookup(203214)] = accountInfo.Value<string>(StringTable.StringLookup.Lookup(193182));


                // A fresh checkData holds only two fields, so the extra entries of the earlier
                // request are not sent to the third call.
                checkData = new Dictionary<string, object>();
                checkData[StringTable.StringLookup.Lookup(193098)] = setlinfo[StringTable.StringLookup.Lookup(193098)];
                checkData[StringTable.StringLookup.Lookup(193748)] = setlinfo[StringTable.StringLookup.Lookup(193748)];
                data = new Dictionary<string, object>();
                data[StringTable.StringLookup.Lookup(191184)] = checkData;
                ybException = null;
                serverResult = null;
                svrName = StringTable.StringLookup.Lookup(758);
                ybException = CallService(context, svrName, StringTable.StringLookup.Lookup(194582), data, ref serverResult);
                if (ybException != null)
                {
                    throw ybException;
                }

                serverData = JsonConvert.DeserializeObject<JObject>(serverResult);
                // Each reply diagnosis becomes one entry, and one field is taken from a reply key
                // with a different name. The flag gives the first entry one looked-up value and
                // every later entry another. With three diagnoses, entry one gets the first value
                // and entries two and three get the second.
                var diagnosisInfo = serverData.Value<JArray>(StringTable.StringLookup.Lookup(196676));
                var diseaseList = new List<Dictionary<string, object>>();
                bool mainFound = true;
                foreach (var diag in diagnosisInfo)
                {
                    var disease = new Dictionary<string, object>();
                    disease[StringTable.StringLookup.Lookup(196512)] = diag.Value<string>(StringTable.StringLookup.Lookup(196512));
                    disease[StringTable.StringLookup.Lookup(196534)] = diag.Value<string>(StringTable.StringLookup.Lookup(196534));
                    disease[StringTable.StringLookup.Lookup(170282)] = diag.Value<string>(StringTable.StringLookup.Lookup(212904));
                    disease[StringTable.StringLookup.Lookup(133206)] = StringTable.StringLookup.Lookup(804);
                    disease[StringTable.StringLookup.Lookup(134170)] = mainFound ? StringTable.StringLookup.Lookup(804) : StringTable.StringLookup.Lookup(798);
                    mainFound = false;
                    diseaseList.Add(disease);
                }

                // set default
                if (diseaseList.Count == 0)
                {
                    // When the reply has no diagnoses, a single entry is built from the account
                    // record instead, so the upload never carries an empty diagnosis list.
                    var disease = new Dictionary<string, object>();
                    disease[StringTable.StringLookup.Lookup(196512)] = accountInfo.Value<string>(StringTable.StringLookup.Lookup(194136));
                    disease[StringTable.StringLookup.Lookup(196534)] = accountInfo.Value<string>(StringTable.StringLookup.Lookup(194176));
                    disease[StringTable.StringLookup.Lookup(170282)] = StringTable.StringLookup.Lookup(804);
                    disease[StringTable.StringLookup.Lookup(133206)] = StringTable.StringLookup.Lookup(804);
                    disease[StringTable.StringLookup.Lookup(134170)] = StringTable.StringLookup.Lookup(804);
                    diseaseList.Add(disease);
                }

                // data still holds the third call's checkData under its own key, so the upload
                // request carries it alongside setlinfo. Only the diagnosis list has content; the
                // other four lists are empty.
                data[StringTable.StringLookup.Lookup(197110)] = setlinfo;
                data[StringTable.StringLookup.Lookup(204700)] = new List<Dictionary<string, object>>();
                data[StringTable.StringLookup.Lookup(196676)] = diseaseList;
                data[StringTable.StringLookup.Lookup(204728)] = new List<Dictionary<string, object>>();
                data[StringTable.StringLookup.Lookup(204748)] = new List<Dictionary<string, object>>();
                data[StringTable.StringLookup.Lookup(204784)] = new List<Dictionary<string, object>>();
                ybException = null;
                serverResult = null;
                svrName = StringTable.StringLookup.Lookup(204802);
                bool end = false;
                int index = 0;
                // token is never reassigned, so every attempt passes an empty string as the last
                // argument. This differs from the main path, which reads that argument from
                // YBProperties. The retry bound is the same: at most 10001 attempts.
                while (!end)
                {
                    index++;
                    ybException = CallService(context, svrName, StringTable.StringLookup.Lookup(204816), data, ref serverResult, token);
                    if (ybException == null || !ybException.Message.Contains(StringTable.StringLookup.Lookup(243492))|| index > 10000)
                    {
                        end = true;
                    }

                }
                if (ybException != null)
                {
                    throw ybException;
                }
                // An empty reply body is treated as a failure, as in the main path.
                if (string.IsNullOrEmpty(serverResult))
                {
                    throw new Exception(StringTable.StringLookup.Lookup(243514));
                }
                // Parsing here means a reply that is not a JSON object raises an error, which is
                // wrapped below, instead of being returned.
                serverData = JsonConvert.DeserializeObject<JObject>(serverResult);
                var trackid = serverData.Value<string>(StringTable.StringLookup.Lookup(204934));
                // The unparsed reply text is returned, not the value read just above.
                return serverResult;

            }
            catch (YBException)
            {
                throw;
            }
            catch (Exception e)
            {
                // As in UploadCaseCostDetail, the original error is kept on context before being
                // wrapped.
                context.Exception = e;
                throw new YBException(e.Message, context);
            }
        }

        /// <summary>
        /// 是否支持静态校验
        /// </summary>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override bool StaticCheckSignEnable()
        {
            // Returns true with no check of context or configuration.
            return true;
        }

    }
}
