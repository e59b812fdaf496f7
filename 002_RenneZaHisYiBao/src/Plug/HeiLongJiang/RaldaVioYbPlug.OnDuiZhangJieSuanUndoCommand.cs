/*
 * Undoes a reconciliation settlement for the patient held by DuiZhangViewModel, using two service
 * calls. After guard checks on the patient, a first CallService query returns a JSON array of
 * records, and the one matching the patient's cfh and cfch supplies the cfh and tfcfh used next. A
 * bjkh code and a confirmation text are chosen from the patient's YilibankLX and grbh. After the
 * user confirms, a second CallService call sends chfs, the matched cfh and bjkh. On success the
 * matched cfh is stored on the patient as dzcfh, and any exception is shown with its message and
 * stack trace.
 */
using StringTable;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using RenneZa.His.YiBao.Interface;

namespace RenneZa.His.YiBao.Plug.HeiLongJiang
{
    public partial class RaldaVioYbPlug : YBBase
    {
        #region 对账结算撤销

        /// <summary>
        /// 对账结算撤销
        /// </summary>
        /// <param name="obj"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnDuiZhangJieSuanUndoCommand(object obj)
        {
            // The guard checks run before the try block, so only failures from InitYbDuiZhang
            // onward reach the catch below.
            dynamic ybPatient = DuiZhangViewModel.YBPatient;
            if (ybPatient == null)
            {
                DuiZhangViewModel.ShowErrorMsg(StringLookup.Lookup(244348), RenneZa.Common.Constant.IconType.Error);
                return;
            }

            // The looked-up value is the receiver of Equals, so a null branch counts as a mismatch
            // and shows the error instead of throwing.
            if (!StringLookup.Lookup(804).Equals(ybPatient.branch))
            {
                DuiZhangViewModel.ShowErrorMsg(StringLookup.Lookup(244370), RenneZa.Common.Constant.IconType.Error);
                return;
            }

            // When han matches, only an org with IsWeiHuOrg set may go on, and only after a Yes
            // answer. Any other org gets an alert and stops.
            if (StringLookup.Lookup(212580).Equals(ybPatient.han))
            {
                if (RenneZa.His.Common.His.IsWeiHuOrg)
                {
                    if (RenneZa.His.Common.WdWinUtils.AskYesNo(StringLookup.Lookup(244422), StringLookup.Lookup(122024)) != System.Windows.MessageBoxResult.Yes)
                    {
                        return;
                    }
                }
                else
                {
                    RenneZa.His.Common.WdWinUtils.Alert(StringLookup.Lookup(244460), StringLookup.Lookup(121846));
                    return;
                }
            }

            try
            {
                InitYbDuiZhang();
                var tempRow = new Dictionary<string, object>();
                tempRow[StringLookup.Lookup(193098)] = ybPatient.chfs;
                tempRow[StringLookup.Lookup(193748)] = ybPatient.cfch;
                tempRow[StringLookup.Lookup(197798)] = ybPatient.cfh;
                string jiekou = StringLookup.Lookup(243654);
                var svcArgInParams = new Dictionary<string, object>();
                svcArgInParams[StringLookup.Lookup(191184)] = tempRow;

                RenneZa.His.YiBao.Exceptions.YBException ybError = null;
                string svcArgOutParams = null;
                // The first call passes an empty tfcfh argument. A returned YBException is thrown
                // so that the catch reports it like any other error.
                ybError = CallService(context, jiekou, StringLookup.Lookup(205156), svcArgInParams, ref svcArgOutParams, "", false, "");
                if (ybError != null)
                {
                    throw ybError;
                }

                // Value<JArray> yields null when the key is absent, and then cfxxs.Count throws
                // into the catch.
                JArray cfxxs = JsonConvert.DeserializeObject<JObject>(svcArgOutParams).Value<JArray>(StringLookup.Lookup(197110));
                JToken matchedCfh = null;

                // The scan stops at the first record whose two fields equal the patient's cfh and
                // cfch under the static Equals, so a record where both sides are null also
                // matches.
                for (int i = 0; i < cfxxs.Count; i++)
                {
                    var cfxx1 = cfxxs[i];

                    if (Equals(ybPatient.cfh, cfxx1.Value<string>(StringLookup.Lookup(197798))) && Equals(ybPatient.cfch, cfxx1.Value<string>(StringLookup.Lookup(193748))))
                    {
                        matchedCfh = cfxx1;
                        break;
                    }
                }
                if (matchedCfh == null)
                {
                    DuiZhangViewModel.ShowErrorMsg(StringLookup.Lookup(244492), RenneZa.Common.Constant.IconType.Error);
                    return;
                }

                // This cfh is read under a different key from the one matched above, so it can
                // differ from ybPatient.cfh. tfcfh becomes the extra argument of the second call.
                string cfh = matchedCfh.Value<string>(StringLookup.Lookup(197650));
                string tfcfh = matchedCfh.Value<string>(StringLookup.Lookup(217368));
                string bjkh = "";
                string msg = "";
                // Two YilibankLX values are handled, each with two bjkh and msg pairs. One pair
                // applies when grbh is non-blank and differs from a fixed looked-up value, and the
                // other applies otherwise. For example, a YilibankLX equal to Lookup(126848) with
                // a blank grbh selects the 202620 and 224868 pair. Any other YilibankLX shows an
                // error naming it and stops.
                if (StringLookup.Lookup(126848).Equals(ybPatient.YilibankLX))
                {
                    if (!string.IsNullOrWhiteSpace(ybPatient.grbh) && !StringLookup.Lookup(244526).Equals(ybPatient.grbh))
                    {
                        bjkh = StringLookup.Lookup(202798);
                        msg = StringLookup.Lookup(202810);
                    }
                    else
                    {
                        bjkh = StringLookup.Lookup(202620);
                        msg = StringLookup.Lookup(224868);
                    }
                }
                else if (StringLookup.Lookup(128852).Equals(ybPatient.YilibankLX))
                {
                    if (!string.IsNullOrWhiteSpace(ybPatient.grbh) && !StringLookup.Lookup(244526).Equals(ybPatient.grbh))
                    {
                        bjkh = StringLookup.Lookup(144112);
                        msg = StringLookup.Lookup(197944);
                    }
                    else
                    {
                        bjkh = StringLookup.Lookup(144062);
                        msg = StringLookup.Lookup(197084);
                    }
                }
                else
                {
                    DuiZhangViewModel.ShowErrorMsg(string.Format(StringLookup.Lookup(244538), (object)ybPatient.YilibankLX), RenneZa.Common.Constant.IconType.Error);
                    return;
                }

                // The prompt combines the patient's Xingming with the chosen msg. Any answer but
                // Yes ends the method without the second call.
                if (RenneZa.His.Common.WdWinUtils.AskYesNo(string.Format(StringLookup.Lookup(244574), (object)ybPatient.Xingming, msg), StringLookup.Lookup(122024)) != System.Windows.MessageBoxResult.Yes)
                {
                    return;
                }

                // Fresh dictionaries are built so that the first call's cfch and cfh entries don't
                // carry into the second request.
                tempRow = new Dictionary<string, object>();
                tempRow[StringLookup.Lookup(193098)] = ybPatient.chfs;
                tempRow[StringLookup.Lookup(202588)] = cfh;
                tempRow[StringLookup.Lookup(202604)] = bjkh;
                svcArgInParams = new Dictionary<string, object>();
                svcArgInParams[StringLookup.Lookup(191184)] = tempRow;
                ybError = null;
                svcArgOutParams = null;
                jiekou = StringLookup.Lookup(202632);
                // The description argument places bjkh between two looked-up strings.
                ybError = CallService(context, jiekou, StringLookup.Lookup(244618) + bjkh + StringLookup.Lookup(192048), svcArgInParams, ref svcArgOutParams, tfcfh, false, "");
                if (ybError != null)
                {
                    throw ybError;
                }

                // dzcfh is set only after the second call returns no error.
                ybPatient.dzcfh = cfh;
                RenneZa.His.Common.WdWinUtils.Alert(StringLookup.Lookup(244640), StringLookup.Lookup(121846));
            }
            catch (Exception ex)
            {
                // The message and the stack trace are joined by a looked-up separator string.
                DuiZhangViewModel.ShowErrorMsg(StringLookup.Lookup(244652) + ex.Message + StringLookup.Lookup(123358) + ex.StackTrace, RenneZa.Common.Constant.IconType.Error);
            }
        }
        #endregion // 对账结算撤销
    }
}
