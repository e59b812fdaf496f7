/*
 * Sends the "MAIN_VALUES" record to GxDipApi service "5203", shows the returned message array and
 * records the ids it yields. With upload status "0" the messages are only shown as an analysis
 * result. Otherwise each successful message's type decides which of three ids it supplies, and the
 * ids are written to the "drg_medicalexpenseid" dictionary.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Windows.Controls;

namespace RenneZa.ThirdParty.Interface.GxDip
{
    public class GxUploadPusher: global::BribeFen.TDataWork.ITDataPusher
    {
        public override void Push( global::BribeFen.TDataWork.TDataWorkContext context )
        {
            var context_data = context[ "MAIN_VALUES" ] as IDictionary<string, object>;
            if( context_data == null )
                return;
            
            var response = GxDipApi.CallService("5203", context_data);
            
            JArray rawmsg = response.OriResult.Value<JArray>("msg");
            string setlid="";
            string medicalexpenseid="";
            string blazeSetlId="";
            string uploadstatus = (context_data["src_values"] as IDictionary<string, object>)["UPLOAD_STATUS"] as string;
            // A reply without a "msg" array is raised as an exception carrying the reply code and
            // description.
            if (rawmsg == null)
            {
                throw new Exception("上传结果：【" + response.code + "】" + response.desc);
            }

            string specialMedicine = null;
            if (context.SourceData.ContainsKey("zfyy")) {
                specialMedicine = context["zfyy"]?.ToString();
            }

            if ("0".Equals(uploadstatus)) {
                ThirdParty.Interface.GxDip.Fragments.GxDipResultFgm.ShowResult(rawmsg, "病种分析结果", specialMedicine, null);
            } else {
                // Results are shown only when the reply code is not "5203" or a "zfyy" value is
                // present; the loop below collects ids either way.
                if (!"5203".Equals(response.code) || !string.IsNullOrEmpty(specialMedicine)) {
                    ThirdParty.Interface.GxDip.Fragments.GxDipResultFgm.ShowResult(rawmsg, "上传结果", specialMedicine, (context_data["src_values"] as IDictionary<string, object>)["RETURN_MEDICAL_NOTICE"]?.ToString());
                }

                foreach ( JObject item in rawmsg ) {
                    if (item.Value<bool?>("success") == true) {
                        var type = item.Value<string>("type");
                        var msg = item.Value<string>("msg");
                        if ("9".Equals(type))
                            setlid = msg;
                        else if ("8072".Equals(type))
                            medicalexpenseid = msg;
                        else if ("8900".Equals(type))
                            blazeSetlId = msg;
                    }
                }
            }
            
            // For status "0", or when no message of a type succeeds, that key gets an empty
            // string; with duplicate types the last successful message wins.
            var drg_values = context["drg_medicalexpenseid"] as IDictionary<string, object>;
            drg_values["9"] = setlid;
            drg_values["8072"] = medicalexpenseid;
            drg_values["8900"] = blazeSetlId;
        }
    }
}
