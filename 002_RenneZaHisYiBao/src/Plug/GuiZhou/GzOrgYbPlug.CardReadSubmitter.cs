/*
 * Runs one of three operations, chosen by the op string, for the patient in vm. "提交" collects
 * creator, operator and date range in a dialog and submits them. "撤销" revokes the record selected
 * in vm.SelectedSYMZCQJJ. Any other op, null included, queries records by the patient's ID_NO into
 * vm.SYMZCQJJ_data. In each case vm.IsYdSymzcqjj picks between CallServiceYD with an XML body and
 * CallService with a dictionary under "businessBody". YBException passes through unchanged and any
 * other exception is stored on Owner.context and rethrown wrapped in a YBException.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.His.YiBao.Exceptions;
using RenneZa.His.YiBao.Interface;
using RenneZa.His.YiBao.Plug.GuiZhou.GzOrg.Fragments;
using Renneza.Service.Client.Data;

#pragma warning disable 1591

namespace RenneZa.His.YiBao.Plug.GuiZhou
{
    public partial class GzOrgYbPlug : YBBase
    {
        private sealed partial class CardReadSubmitter
        {
            #region 98 病种重点监控
            /// <summary>
            /// 病种重点监控
            /// </summary>
            /// <param name="vm"></param>
            /// <param name="op"></param>
            internal void RunOperation(GzOrgReadCardFgmVM vm, string op)
            {
                // The whole operation sits in this try so that any failure, including parse or
                // cast errors, leaves as a YBException.
                try
                {
                    // Without a read card nothing is initialised or sent; the error is shown and
                    // the method returns quietly instead of throwing.
                    if (vm.SelectedPatient == null)
                    {
                        CardReadFragment.Model.ShowErrorMsg("未读取到卡", IconType.Error);
                        return;
                    }
                    // InitBuss runs with the patient's area type before any service call in every
                    // branch, so all three operations see the same initialised business state.
                    Owner.InitBuss(vm.SelectedPatient.AreaType, null);

                    #region 提交
                    // The literal is the receiver of Equals, so a null op does not throw; it fails
                    // both comparisons and falls through to the query branch.
                    if ("提交".Equals(op))
                    {
                        #region 保存
                        // The dialog fragment supplies crterId, crterName, opterId, opterName,
                        // begndate and enddate; only the patient name is prefilled.
                        var conditionFgm = new EditGzOrgSymzcqjc();

                        conditionFgm.Model.Name = vm.SelectedPatient.Name;

                        FragmentDialogWindow diag = new FragmentDialogWindow(conditionFgm, null);
                        // ShowDialog returns a nullable bool, so both false and null count as
                        // cancel and nothing is submitted.
                        if (diag.ShowDialog() != true)
                        {
                            return;
                        }
                        #endregion

                        // The same flag decides the transport in all three branches: XML text
                        // through CallServiceYD when true, a dictionary body through CallService
                        // otherwise.
                        if (vm.IsYdSymzcqjj)
                        {
                            #region 基础信息
                            // Plain string concatenation: each looked-up fragment must carry the
                            // tags around the BASEINFO value placed after it, as the literal
                            // crter_id and crter_name tags below do.
                            string baseInput = "" + StringTable.StringLookup.Lookup(427334) +
                                StringTable.StringLookup.Lookup(427388) + vm.BASEINFO.Value<string>("CENTER_CODE") + StringTable.StringLookup.Lookup(427422) +
                                StringTable.StringLookup.Lookup(260036) + vm.BASEINFO.Value<string>(StringTable.StringLookup.Lookup(191304)) + StringTable.StringLookup.Lookup(260056) +
                                StringTable.StringLookup.Lookup(271032) + vm.BASEINFO.Value<string>("ID_NO") + StringTable.StringLookup.Lookup(271052) +
                                StringTable.StringLookup.Lookup(427458);
                            #endregion
                            // begndate and enddate are nullable; with ?. a null date becomes null,
                            // which concatenates as an empty string, so a missing begin date
                            // yields "<begndate></begndate>".
                            string inputsin = baseInput +
                                "<crter_id>" + conditionFgm.Model.crterId + "</crter_id>" +
                                "<crter_name>" + conditionFgm.Model.crterName + "</crter_name>" +
                                StringTable.StringLookup.Lookup(427616) + conditionFgm.Model.opterId + StringTable.StringLookup.Lookup(427640) +
                                StringTable.StringLookup.Lookup(262262) + conditionFgm.Model.opterName + StringTable.StringLookup.Lookup(262290) +
                                "<begndate>" + conditionFgm.Model.begndate?.ToString(StringTable.StringLookup.Lookup(216580)) + "</begndate>" +
                                "<enddate>" + conditionFgm.Model.enddate?.ToString(StringTable.StringLookup.Lookup(216580)) + StringTable.StringLookup.Lookup(271248);
                            // The revoke and query branches pass their fragment through the same
                            // BuildDataInputsInputXml helper, so all three calls send input of the
                            // same outer form.
                            inputsin = GzOrgYbPlug.BuildDataInputsInputXml(inputsin);

                            YBException e1 = null;
                            string outputXml1 = null;
                            string method = "YD3303";
                            // CallServiceYD reports failure by returning a YBException rather than
                            // throwing; the response comes back through the ref outputXml1, which
                            // this branch does not read.
                            e1 = CallServiceYD(Owner.context,
                                method, StringTable.StringLookup.Lookup(427682), inputsin, ref outputXml1,
                                vm.SelectedPatient.CenterCode, false, "", false, null);
                            // Throwing here skips the success alert and the refresh callback; the
                            // YBException catch rethrows it unchanged.
                            if (e1 != null)
                            {
                                throw e1;
                            }
                        }
                        else
                        {
                            // This path formats dates with DateFormat, while the XML path uses a
                            // looked-up format string; a null date leaves a null value under its
                            // key.
                            var inputsin = new Dictionary<string, string>
                            {
                                [StringTable.StringLookup.Lookup(427714)] = StringTable.StringLookup.Lookup(127706),
                                [StringTable.StringLookup.Lookup(214950)] = vm.BASEINFO.Value<string>("CENTER_CODE"),
                                [StringTable.StringLookup.Lookup(191304)] = vm.BASEINFO.Value<string>(StringTable.StringLookup.Lookup(191304)),
                                [StringTable.StringLookup.Lookup(207576)] = StringTable.StringLookup.Lookup(128938),
                                [StringTable.StringLookup.Lookup(215220)] = conditionFgm.Model.crterId,
                                [StringTable.StringLookup.Lookup(215184)] = conditionFgm.Model.crterName,
                                [StringTable.StringLookup.Lookup(215166)] = conditionFgm.Model.opterId,
                                [StringTable.StringLookup.Lookup(215062)] = conditionFgm.Model.opterName,
                                [StringTable.StringLookup.Lookup(205794)] = conditionFgm.Model.begndate?.ToString(DateFormat),
                                [StringTable.StringLookup.Lookup(205834)] = conditionFgm.Model.enddate?.ToString(DateFormat),
                            };
                            // The field dictionary is nested under "businessBody"; the service
                            // call receives only this outer dictionary.
                            var inputs = new Dictionary<string, object>
                            {
                                {"businessBody", inputsin},
                            };

                            YBException e1 = null;
                            string outputXml1 = null;
                            // As with CallServiceYD, the error is returned rather than thrown and
                            // must be checked.
                            e1 = CallService(Owner.context, "Person", StringTable.StringLookup.Lookup(427750), inputs, ref outputXml1,
                                vm.SelectedPatient.CenterCode, false, "", false);
                            if (e1 != null)
                            {
                                throw e1;
                            }
                        }

                        // Reached only when the service call returned no error.
                        WdWinUtils.Alert(StringTable.StringLookup.Lookup(427774), "提示");
                        // The callback is optional; with no handler nothing happens, otherwise it
                        // receives vm and an empty string.
                        CardReadFragment.Model.OnSYMZCQJJ?.Invoke(vm, "");
                    }
                    #endregion
                    #region 撤销
                    else if ("撤销".Equals(op))
                    {
                        // A revoke needs a record chosen from earlier query results; without one
                        // the method shows an error and returns without calling the service.
                        if (vm.SelectedSYMZCQJJ == null)
                        {
                            CardReadFragment.Model.ShowErrorMsg(StringTable.StringLookup.Lookup(427788), IconType.Error);
                            return;
                        }
                        // The record's jbshjlh, the patient's ID_NO and the centre code identify
                        // what is revoked, and both transports send these same three values.
                        string msh = vm.SelectedSYMZCQJJ.Value<string>("jbshjlh");
                        string code = vm.BASEINFO.Value<string>("ID_NO");
                        string organizationId = vm.SelectedPatient.CenterCode;

                        if (vm.IsYdSymzcqjj)
                        {
                            // The three values are placed between looked-up fragments in the order
                            // record id, person code, centre code.
                            string inputsin = GzOrgYbPlug.BuildDataInputsInputXml("" +
                                StringTable.StringLookup.Lookup(427844) + msh + StringTable.StringLookup.Lookup(427884) +
                                StringTable.StringLookup.Lookup(271032) + code + StringTable.StringLookup.Lookup(271052) +
                                StringTable.StringLookup.Lookup(427926) + organizationId + StringTable.StringLookup.Lookup(427956)
                                );
                            YBException e1 = null;
                            string outputXml1 = null;
                            string method = StringTable.StringLookup.Lookup(427988);
                            #region CallService
                            e1 = CallServiceYD(Owner.context,
                                method, StringTable.StringLookup.Lookup(428004), inputsin, ref outputXml1,
                                vm.SelectedPatient.CenterCode, false, "", false, null);
                            if (e1 != null)
                            {
                                throw e1;
                            }
                            #endregion
                        }
                        else
                        {
                            // The dictionary path sends the same three values under literal keys.
                            var businessBody = new Dictionary<string, object>
                            {
                                { "jbshjlh",msh},
                                { "personCode",code},
                                { "organizationId",organizationId}
                            };

                            var inputs = new Dictionary<string, object>
                            {
                                {"businessBody", businessBody},
                            };

                            YBException e1 = null;
                            string outputXml1 = null;
                            e1 = CallService(Owner.context, StringTable.StringLookup.Lookup(428040), StringTable.StringLookup.Lookup(428056), inputs, ref outputXml1,
                                vm.SelectedPatient.CenterCode, false, "", false);
                            if (e1 != null)
                            {
                                throw e1;
                            }
                        }

                        // As after submit, the alert and the callback run only after a successful
                        // call.
                        WdWinUtils.Alert("撤销完成", "提示");
                        CardReadFragment.Model.OnSYMZCQJJ?.Invoke(vm, "");
                    }
                    #endregion
                    #region 查询
                    else
                    {
                        // The query is keyed on ID_NO alone; ssjkdj0 is assigned only after both
                        // transport branches have left a JSON response in outputXml1.
                        string code = vm.BASEINFO.Value<string>("ID_NO");
                        string outputXml1 = null;
                        JObject ssjkdj0;

                        if (vm.IsYdSymzcqjj)
                        {
                            #region 查询in
                            string inputsin = GzOrgYbPlug.BuildDataInputsInputXml("" +
                                StringTable.StringLookup.Lookup(428084) +
                                StringTable.StringLookup.Lookup(271032) + code + StringTable.StringLookup.Lookup(271052) +
                                StringTable.StringLookup.Lookup(428162)
                                );
                            #endregion

                            YBException e1 = null;
                            string method = "YD3301";
                            e1 = CallServiceYD(Owner.context,
                                method, StringTable.StringLookup.Lookup(428236), inputsin, ref outputXml1,
                                vm.SelectedPatient.CenterCode, false, "", false, null);

                            #region 查询out
                            if (e1 != null)
                            {
                                throw e1;
                            }
                            // The YD response is XML and is turned into the same JSON shape the
                            // other branch returns, so the shared parse at the end can handle
                            // both.
                            XElement outDoc = GzOrgYbPlug.GetOutputXmlOne(outputXml1);
                            // A missing count element gives null; TryParse then fails, total stays
                            // 0 and dataJson keeps its default.
                            string countText = outDoc.Element(StringTable.StringLookup.Lookup(428272))?.Value;
                            int total = 0;
                            string dataJson = StringTable.StringLookup.Lookup(428292);
                            // A count of zero, a negative count or non-numeric text all skip row
                            // reading, so total is 0 in each of those cases.
                            if (int.TryParse(countText, out int parsedCount) && parsedCount > 0)
                            {
                                total = parsedCount;
                                // If the count is positive but the list element is absent, Element
                                // returns null and the Elements call throws; the general catch
                                // wraps that into a YBException.
                                IEnumerable<XElement> rowElements = outDoc.Element(StringTable.StringLookup.Lookup(428300))
                                    .Elements(StringTable.StringLookup.Lookup(270822));
                                List<Dictionary<string, object>> rows = new List<Dictionary<string, object>>();
                                foreach (XElement rowElement in rowElements)
                                {
                                    // Each child element becomes one key; repeated child names
                                    // keep the last value, and every value is the element's text
                                    // as a string.
                                    Dictionary<string, object> row = new Dictionary<string, object>();
                                    foreach (XElement field in rowElement.Elements())
                                    {
                                        row[field.Name.ToString()] = field.Value;
                                    }
                                    rows.Add(row);
                                }
                                // Rows are passed to DbDataConvert.ParseCameCaseList with '_' as
                                // separator, and the contract resolver below also camel-cases
                                // dictionary keys during serialization.
                                List<Dictionary<string, object>> camelRows = DbDataConvert.ParseCameCaseList<Dictionary<string, object>>(rows, '_');
                                var settings = new JsonSerializerSettings
                                {
                                    ContractResolver = new CamelCasePropertyNamesContractResolver()
                                };
                                dataJson = JsonConvert.SerializeObject(camelRows, Formatting.Indented, settings);
                            }
                            // outputXml1 is overwritten with JSON text: dataJson and total are
                            // placed between looked-up fragments, so with two rows the text "2"
                            // goes in as the count.
                            outputXml1 = StringTable.StringLookup.Lookup(428318) + dataJson +
                                StringTable.StringLookup.Lookup(428354) + total.ToString() +
                                StringTable.StringLookup.Lookup(428390);
                            #endregion
                        }
                        else
                        {
                            // This query sends empty jbshjlh and organizationId, so only
                            // personCode and the two looked-up key–value pairs narrow the search.
                            var businessBody = new Dictionary<string, object>
                            {
                                { "jbshjlh", ""},
                                { "personCode", code},
                                { "organizationId", ""},
                                { StringTable.StringLookup.Lookup(234732), StringTable.StringLookup.Lookup(804)},
                                { StringTable.StringLookup.Lookup(234690), StringTable.StringLookup.Lookup(163592)}
                            };
                            var inputs = new Dictionary<string, object>
                            {
                                {"businessBody", businessBody},
                            };

                            YBException e1 = null;
                            e1 = CallService(Owner.context, StringTable.StringLookup.Lookup(428398), StringTable.StringLookup.Lookup(428414), inputs, ref outputXml1,
                                vm.SelectedPatient.CenterCode, false, "", false);
                            if (e1 != null)
                            {
                                throw e1;
                            }
                        }

                        // Both branches are read here: the top-level businessBody must be a JSON
                        // object, otherwise the cast throws and is wrapped into a YBException.
                        ssjkdj0 = (JObject)((JObject)JsonConvert.DeserializeObject(outputXml1))["businessBody"];
                        // The record array sits under a second businessBody inside the first; if
                        // that key is missing, Value returns null and the stored list is null.
                        vm.SYMZCQJJ_data = ssjkdj0.Value<JArray>("businessBody");
                        // The success message inserts one field from the response object between
                        // two looked-up fragments.
                        CardReadFragment.Model.ShowSuccessMsg(StringTable.StringLookup.Lookup(428442) +
                            ssjkdj0.Value<string>(StringTable.StringLookup.Lookup(248498)) +
                            StringTable.StringLookup.Lookup(428458));
                    }
                    #endregion
                }
                catch (YBException)
                {
                    // A bare throw keeps the YBException and its stack as they are, including the
                    // ones returned by the service calls.
                    throw;
                }
                catch (Exception ex)
                {
                    // The original exception is kept on the shared context before being wrapped,
                    // so the YBException carries both that context and the original message.
                    Owner.context.Exception = ex;
                    throw new YBException(ex.Message, Owner.context);
                }
            }
            #endregion
        }
    }
}
