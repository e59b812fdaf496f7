/*
 * Sends one sale record and a list of trace codes to the medical-insurance plug, then reports the
 * plug's reply to the HIS API and refreshes the list. UploadYiDian gathers codes from the two code
 * sets on Owner.yiDianFragment.Model and builds a dictionary payload from rec, ybRec and hisRec.
 * It reads each field of rec by name through ReadMember. The result of ybPlug.UploadXiaoShouInfo
 * must come first, because it goes into the status payload sent to
 * RaldaVioYbApi.UpdateXiaoShouStatus. IsUploadEnable on the same model is turned off for the run
 * and back on when it ends.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Microsoft.CSharp.RuntimeBinder;
using RenneZa.His.YiBao.Plug;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.Api.V2.His.Api;

namespace RenneZa.His.YiBao.Plug.GuiZhou.GzOrg.Fragments
{
    public partial class GzOrgListViewModel : ListViewModel<object>
    {
        private sealed partial class AsyncStates
        {
            public async Task UploadYiDian()
            {
                // Codes from scanTranCodeSet come first, then those from needTranCodeSet. Each
                // code becomes its own single-key dictionary, so a code held in both sets is sent
                // twice. This loop runs before the try block, so an exception here is not caught
                // below and IsUploadEnable is left unchanged.
                var recs = new List<Dictionary<string, object>>();

                foreach (var listCode in this.Owner.yiDianFragment.Model.scanTranCodeSet)
                {
                    recs.Add(new Dictionary<string, object>
                    {
                        {StringTable.StringLookup.Lookup(234638), listCode}
                    });
                }
                foreach (var listCode in this.Owner.yiDianFragment.Model.needTranCodeSet)
                {
                    recs.Add(new Dictionary<string, object>
                    {
                        {StringTable.StringLookup.Lookup(234638), listCode}
                    });
                }

                try
                {
                    var resultStr = "";
                    // Upload is disabled before any work. The finally block turns it back on for
                    // every exit: success, exception, or the early return when the user declines
                    // the prompt.
                    this.Owner.yiDianFragment.Model.IsUploadEnable = false;
                    var jsoninputfixmedinsBchno = ybRec.fixmedinsBchno;
                    // The batch number from ybRec is preferred. Only when it is null or empty is
                    // the user asked whether to use hisRec's batch number instead. Any answer
                    // other than Yes stops here without uploading or calling the API.
                    if (string.IsNullOrEmpty(jsoninputfixmedinsBchno))
                    {
                        if (WdWinUtils.AskYesNo("是否确认使用院方批次号", "确认提示") != System.Windows.MessageBoxResult.Yes) return;
                        jsoninputfixmedinsBchno = hisRec.fixmedinsBchno;
                    }
                    // Each ReadMember call binds by member name at runtime on this object. A
                    // missing member throws, and the catch block below reports it, so nothing is
                    // uploaded.
                    object record = rec;
                    var inpuntObj = new Dictionary<string, object>();
                    inpuntObj[StringTable.StringLookup.Lookup(195656)] = hisRec.medListCodg;
                    inpuntObj[StringTable.StringLookup.Lookup(402644)] = ReadMember(record, StringTable.StringLookup.Lookup(233654));
                    inpuntObj[StringTable.StringLookup.Lookup(402686)] = ReadMember(record, StringTable.StringLookup.Lookup(234492));
                    inpuntObj[StringTable.StringLookup.Lookup(209894)] = jsoninputfixmedinsBchno;
                    inpuntObj[StringTable.StringLookup.Lookup(233836)] = ReadMember(record, StringTable.StringLookup.Lookup(413110));
                    inpuntObj[StringTable.StringLookup.Lookup(233874)] = ReadMember(record, StringTable.StringLookup.Lookup(413148));
                    inpuntObj[StringTable.StringLookup.Lookup(414026)] = ReadMember(record, StringTable.StringLookup.Lookup(413180));
                    inpuntObj[StringTable.StringLookup.Lookup(233906)] = ReadMember(record, StringTable.StringLookup.Lookup(413262));
                    inpuntObj[StringTable.StringLookup.Lookup(233938)] = ReadMember(record, StringTable.StringLookup.Lookup(413294));
                    inpuntObj[StringTable.StringLookup.Lookup(233964)] = ReadMember(record, StringTable.StringLookup.Lookup(413320));
                    inpuntObj[StringTable.StringLookup.Lookup(233986)] = ReadMember(record, StringTable.StringLookup.Lookup(413342));
                    inpuntObj[StringTable.StringLookup.Lookup(133056)] = ReadMember(record, StringTable.StringLookup.Lookup(414054));
                    inpuntObj[StringTable.StringLookup.Lookup(197798)] = ReadMember(record, StringTable.StringLookup.Lookup(204556));
                    inpuntObj[StringTable.StringLookup.Lookup(227088)] = ReadMember(record, StringTable.StringLookup.Lookup(234380));
                    inpuntObj[StringTable.StringLookup.Lookup(193098)] = ReadMember(record, StringTable.StringLookup.Lookup(204574));
                    inpuntObj[StringTable.StringLookup.Lookup(127676)] = ReadMember(record, StringTable.StringLookup.Lookup(217494));
                    inpuntObj[StringTable.StringLookup.Lookup(191304)] = ReadMember(record, StringTable.StringLookup.Lookup(217524));
                    inpuntObj[StringTable.StringLookup.Lookup(191320)] = ReadMember(record, StringTable.StringLookup.Lookup(217474));
                    inpuntObj[StringTable.StringLookup.Lookup(234024)] = ReadMember(record, StringTable.StringLookup.Lookup(408792));
                    inpuntObj[StringTable.StringLookup.Lookup(234050)] = ReadMember(record, StringTable.StringLookup.Lookup(408818));
                    inpuntObj[StringTable.StringLookup.Lookup(234072)] = ReadMember(record, StringTable.StringLookup.Lookup(408840));
                    inpuntObj[StringTable.StringLookup.Lookup(132884)] = ReadMember(record, StringTable.StringLookup.Lookup(408720));
                    // This key is always sent as an empty string and is never read from the
                    // record.
                    inpuntObj[StringTable.StringLookup.Lookup(143098)] = "";
                    inpuntObj[StringTable.StringLookup.Lookup(410006)] = ReadMember(record, StringTable.StringLookup.Lookup(410038));
                    inpuntObj[StringTable.StringLookup.Lookup(201428)] = ReadMember(record, StringTable.StringLookup.Lookup(414088));
                    inpuntObj[StringTable.StringLookup.Lookup(201440)] = ReadMember(record, StringTable.StringLookup.Lookup(414100));
                    inpuntObj[StringTable.StringLookup.Lookup(414128)] = ReadMember(record, StringTable.StringLookup.Lookup(414152));
                    inpuntObj[StringTable.StringLookup.Lookup(414176)] = ReadMember(record, StringTable.StringLookup.Lookup(414198));
                    inpuntObj[StringTable.StringLookup.Lookup(414220)] = ReadMember(record, StringTable.StringLookup.Lookup(414234));
                    // This is the same key that labels each trace-code entry in recs, but here it
                    // holds a single value read from the record.
                    inpuntObj[StringTable.StringLookup.Lookup(234638)] = ReadMember(record, StringTable.StringLookup.Lookup(414248));
                    inpuntObj[StringTable.StringLookup.Lookup(414280)] = ReadMember(record, StringTable.StringLookup.Lookup(414312));
                    inpuntObj[StringTable.StringLookup.Lookup(414344)] = ReadMember(record, StringTable.StringLookup.Lookup(414368));
                    inpuntObj[StringTable.StringLookup.Lookup(414392)] = ReadMember(record, StringTable.StringLookup.Lookup(412610));
                    inpuntObj[StringTable.StringLookup.Lookup(234124)] = ReadMember(record, StringTable.StringLookup.Lookup(234154));
                    inpuntObj[StringTable.StringLookup.Lookup(234184)] = ReadMember(record, StringTable.StringLookup.Lookup(413418));
                    // Two record members are merged into one string by the looked-up format
                    // pattern. The first is the same member that is also sent in the status
                    // payload below.
                    inpuntObj[StringTable.StringLookup.Lookup(196202)] = string.Format(StringTable.StringLookup.Lookup(454638),
                        ReadMember(record, StringTable.StringLookup.Lookup(234350)),
                        ReadMember(record, StringTable.StringLookup.Lookup(233696)));
                    inpuntObj[StringTable.StringLookup.Lookup(414420)] = ReadMember(record, StringTable.StringLookup.Lookup(414454));
                    // The whole trace-code list is attached as one value, so the plug gets every
                    // scanned and needed code in this one call.
                    inpuntObj[StringTable.StringLookup.Lookup(244270)] = recs;
                    // The string the plug returns is kept and forwarded unchanged in the status
                    // payload, which is why this upload must finish first.
                    resultStr = ybPlug.UploadXiaoShouInfo(inpuntObj);

                    var jsoninput1 = new Dictionary<string, object>();
                    // The hospital code comes from the shared His instance and not from the
                    // record.
                    jsoninput1[StringTable.StringLookup.Lookup(254740)] = ((RenneZa.His.Common.His)RenneZa.His.Common.His.his).HospitalCode;
                    jsoninput1[StringTable.StringLookup.Lookup(400122)] = ReadMember(record, StringTable.StringLookup.Lookup(248230));
                    jsoninput1[StringTable.StringLookup.Lookup(411416)] = ReadMember(record, StringTable.StringLookup.Lookup(234350));
                    jsoninput1[StringTable.StringLookup.Lookup(409048)] = ReadMember(record, StringTable.StringLookup.Lookup(410510));
                    // This member is read twice, for this key and again for the last key of the
                    // payload.
                    jsoninput1[StringTable.StringLookup.Lookup(289896)] = ReadMember(record, StringTable.StringLookup.Lookup(209280));
                    jsoninput1[StringTable.StringLookup.Lookup(411480)] = this.Category;
                    jsoninput1[StringTable.StringLookup.Lookup(407226)] = resultStr;
                    jsoninput1[StringTable.StringLookup.Lookup(414488)] = ReadMember(record, StringTable.StringLookup.Lookup(414524));
                    // The comparison is bound dynamically, so the member must hold a value that
                    // supports < with an int, or the catch block is reached. For example, -3
                    // yields Lookup(804), while 0 or 5 yields Lookup(798).
                    jsoninput1[StringTable.StringLookup.Lookup(411496)] = ((dynamic)ReadMember(record, StringTable.StringLookup.Lookup(413034))) < 0
                        ? StringTable.StringLookup.Lookup(804)
                        : StringTable.StringLookup.Lookup(798);
                    jsoninput1[StringTable.StringLookup.Lookup(411362)] = ReadMember(record, StringTable.StringLookup.Lookup(411388));
                    jsoninput1[StringTable.StringLookup.Lookup(406270)] = ReadMember(record, StringTable.StringLookup.Lookup(361888));
                    jsoninput1[StringTable.StringLookup.Lookup(411508)] = ReadMember(record, StringTable.StringLookup.Lookup(411454));
                    jsoninput1[StringTable.StringLookup.Lookup(411442)] = ReadMember(record, StringTable.StringLookup.Lookup(209280));

                    // Success messages and the list refresh are reached only after this call
                    // completes without throwing.
                    var result2 = await RenneZa.Api.V2.His.Api.RaldaVioYbApi.UpdateXiaoShouStatus(jsoninput1);
                    // The same message is shown on both the list view model and the fragment's
                    // model.
                    this.Owner.ShowSuccessMsg("临时存储成功");
                    this.Owner.yiDianFragment.Model.ShowSuccessMsg("临时存储成功");
                    // Reloading runs inside the try block, so a failure here is reported as an
                    // upload error even though both calls above have already succeeded.
                    await this.Owner.ReUploadYiDian();

                }
                catch (Exception ex)
                {
                    // Any exception from building the payloads, the plug call, the API call or the
                    // reload ends up here. Only its message is shown.
                    this.Owner.ShowErrorMsg("处理或上传医疗消费记录失败：" + ex.Message, RenneZa.Common.Constant.IconType.Error);
                }
                finally
                {
                    this.Owner.yiDianFragment.Model.IsUploadEnable = true;
                }
            }

            /// <summary>
            /// Each call creates a new call site that reads memberName from target, like
            /// target.memberName on a dynamic object. Passing typeof(GzOrgListViewModel) as the
            /// context means member access is checked as if from that class. An unknown member, or
            /// a null target, makes the binder throw RuntimeBinderException.
            /// </summary>
            private static object ReadMember(object target, string memberName)
            {
                var site = CallSite<Func<CallSite, object, object>>.Create(
                    Microsoft.CSharp.RuntimeBinder.Binder.GetMember(
                        CSharpBinderFlags.None,
                        memberName,
                        typeof(GzOrgListViewModel),
                        new[] { CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null) }));
                // Invoking the site's Target binds against the runtime type of target and returns
                // the member's value boxed as object.
                return site.Target(site, target);
            }
        }
    }
}
