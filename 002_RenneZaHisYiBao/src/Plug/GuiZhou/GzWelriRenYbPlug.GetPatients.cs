/*
 * Runs insurance transaction KS_GA0002 for the current patient and turns the XML reply into one
 * YBPatient. The request body is an optional sttype element plus an empty aac003 element, placed
 * into inputFormat. The parsed reply is read in stages: each BAB234 child becomes a numbered
 * chronic-disease group, and each recipe child becomes a numbered prescription group. The recipe
 * pass also gathers distinct BAB342 codes and the last BAB404 name. Top-level elements then fill
 * the typed properties, the indexer and a final patient group. YBException passes through
 * unchanged; any other failure is rethrown as a YBException with context.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using RenneZa.His.YiBao.Exceptions;
using RenneZa.His.Common;
using RenneZa.His.YiBao.Interface;
using RenneZa.His.YiBao.Model;
using RenneZa.His.YiBao.Plug;
using System.Xml.Linq;
using RenneZa.Common.Util;
namespace RenneZa.His.YiBao.Plug.GuiZhou
{
    public sealed partial class GzWelriRenYbPlug : YBBase
    {
        /// <summary>
        /// 获取医保患者信息
        /// </summary>
        /// <returns></returns>
        public override List<YBPatient> GetPatients()
        {
            try
            {
                var input = context.Input;
                var output = context.Output;

                StringBuilder sb = new StringBuilder();

                // sttype is sent only when isNonlocal is true and the context has a 地区 entry.
                // object.Equals compares against the string "1", so only a string "1" picks the
                // first label; a boxed int 1 or any other value picks the second.
                if (isNonlocal == true && context.ContainsKey("地区"))
                {
                    string sttype = object.Equals(context["地区"], "1") ? "0.京外院当地" : "1.京外院他地";
                    sb.Append("<sttype>").Append(sttype).Append("</sttype>").AppendLine();
                }

                // aac003 is always sent, and always empty.
                sb.Append("<aac003></aac003>").AppendLine();
               // The built elements are substituted into inputFormat and kept in the class member
               // astr_jysr_xml, not in a local, so other members of this partial class can see the
               // last request.
               astr_jysr_xml = string.Format(inputFormat, sb.ToString());
                string strItem = "";
                // CallSvr reports failure by returning an exception rather than throwing, and
                // hands the reply text back through strItem.
                var ex = CallSvr(context, "KS_GA0002", "", astr_jysr_xml, ref strItem, false);
                if (ex != null)
                {
                    // A returned YBException passes through the first catch unchanged; any other
                    // exception type is wrapped by the second catch.
                    throw ex;
                }
                // An empty or malformed reply makes XElement.Parse throw, which ends up as the
                // wrapped YBException below.
                var xele = XElement.Parse(strItem);
                YBPatient patient = new YBPatient();

                #region 慢性病种

                // Numbers the groups from 1; for example, three BAB234 children become 慢性病种 1, 2
                // and 3.
                int chorUniO = 1;
                // If BAB234 is missing, ?. yields null and the loop is skipped, so the patient
                // simply has no chronic-disease groups.
                var chorUniItems = xele.Element("BAB234")?.Elements();
                if (chorUniItems != null)
                {
                    foreach (var item in chorUniItems)
                    {
                        string babh = "";
                        // The group Id prefers AAB005-ME1, falls back to CODE, and stays "" when
                        // neither is present.
                        if (item.Elements("AAB005-ME1").Any())
                        {
                            babh = item.Element("AAB005-ME1")?.Value;
                        }
                        else if (item.Elements("CODE").Any())
                        {
                            babh = item.Element("CODE")?.Value;
                        }

                        YBPatientGroup group = new YBPatientGroup()
                        {
                            Name = string.Format("慢性病种 {0}", chorUniO++),
                            Id = babh
                        };
                        // The group is added before its properties are filled; because it is the
                        // same object, the properties added afterwards still show up in
                        // patient.Groups.
                        patient.Groups.Add(group);
                        AddGroupProperty(group, "CODE", item);
                        AddGroupProperty(group, "CODE", item);
                        AddGroupProperty(group, "AAB005-ME1", item);
                        AddGroupProperty(group, "CODE-TEXT", item);
                        AddGroupProperty(group, "AAB004", item);
                        AddGroupProperty(group, "AAB874", item);
                        AddGroupProperty(group, "BAB202", item);
                        AddGroupProperty(group, "CODE3", item);
                        AddGroupProperty(group, "AAB005-ME2", item);
                        AddGroupProperty(group, "AAE011", item);

                    }
                }                 

                #endregion

                #region 备案慢性病
                int chorUniRecO = 1;
                // Each child of recipe is one filed prescription; if recipe is missing, the loop
                // is skipped and diseaseCode stays empty.
                var chorUniRecItems = xele.Element("recipe")?.Elements();
                string diseaseCode = "";//慢性病代码
                string diseaseName = "";//慢性病名称
                if (chorUniRecItems != null)
                {
                    // The set keeps each BAB342 code to a single appearance in diseaseCode. For
                    // example, codes A, B, A build "A;B;".
                    HashSet<string> chorUniRecSet = new HashSet<string>();
                    foreach (var item in chorUniRecItems)
                    {
                        string babh = "";
                        // The Id prefers BAB205, falls back to BAB404, and otherwise stays "".
                        if (item.Elements("BAB205").Any())
                        {
                            babh = item.Element("BAB205")?.Value;
                        }
                        else if (item.Elements("BAB404").Any())
                        {
                            babh = item.Element("BAB404")?.Value;
                        }

                        YBPatientGroup group = new YBPatientGroup()
                        {
                            Name = string.Format("申慢处方 {0}", chorUniRecO++),
                            Id = babh
                        };
                        patient.Groups.Add(group);

                        AddGroupProperty(group, "BAB404", item);
                        AddGroupProperty(group, "BAB071", item);
                        AddGroupProperty(group, "AAB004", item);
                        AddGroupProperty(group, "AAB874", item);
                        if (item.Element("BAB342") != null && !chorUniRecSet.Contains(item.Element("BAB342").Value))
                        {
                            diseaseCode = diseaseCode + item.Element("BAB342").Value + ";";
                            chorUniRecSet.Add(item.Element("BAB342").Value);
                        }
                        // This is overwritten on every entry, so it ends up as the last entry's
                        // BAB404, or null if that entry has none.
                        diseaseName = item.Element("BAB404")?.Value;
                    }
                    
                }
                if (!String.IsNullOrEmpty(diseaseCode))
                {
                    // Drops the trailing separator, so "A;B;" becomes "A;B". The emptiness guard
                    // matters because Substring(0, -1) on "" would throw.
                    diseaseCode = diseaseCode.Substring(0, diseaseCode.Length - 1);
                }


                #endregion
                patient.Id = xele.Element("AAC002")?.Value;
                patient.IDNo = xele.Element("AAC147")?.Value;
                patient.Name = xele.Element("AAC003")?.Value;
                // Only an AAC004 of exactly "1" yields "1"; any other value, including a missing
                // element, yields "2".
                patient.Sex = "1".Equals(xele.Element("AAC004")?.Value) ? "1" : "2";
                // A missing or unparseable AAC006 makes DateTime.Parse throw, so the whole call
                // fails with the wrapped YBException.
                patient.BirthDay = DateTime.Parse(xele.Element("AAC006")?.Value);
                patient.Balance = xele.Element("AAE240")?.Value;
                patient.Age = xele.Element("AAE005")?.Value;
                patient.CenterCode = xele.Element("AAA027")?.Value;
                patient.CardCode = xele.Element("AAZ500")?.Value;
                patient.InsureType = xele.Element("AAA132")?.Value;
                patient.Address = xele.Element("AAC012")?.Value;
                patient.WorkUnit = xele.Element("AAB069")?.Value;
                // RCArray must already have at least five slots; slots 0 to 4 take BAB030, BAB023,
                // BAB032, BAB033 and AAA036.
                patient.RCArray[0] = xele.Element("BAB030")?.Value;
                patient.RCArray[1] = xele.Element("BAB023")?.Value;
                patient.RCArray[2] = xele.Element("BAB032")?.Value;
                patient.RCArray[3] = xele.Element("BAB033")?.Value;
                patient.RCArray[4] = xele.Element("AAA036")?.Value;
                // The area type derived from the center code is only a default; a 地区 entry in the
                // context replaces it.
                patient.AreaType = GetAreaType(patient.CenterCode);
                if (context.ContainsKey("地区"))
                {
                    patient.AreaType = RenneZa.Common.Util.NumberUtil.ToInt(context["地区"],0);
                }

                // PoorObject receives the semicolon-joined BAB342 codes from the recipe pass.
                patient.PoorObject = diseaseCode;
                // Raw reply values are also stored in the indexer under their element names; a
                // missing element stores null.
                patient["AAC002"] = xele.Element("AAC002")?.Value;
                patient["AAB001"] = xele.Element("AAB001")?.Value;
                patient["AAE100"] = xele.Element("AAE100")?.Value;
                patient["AAB301"] = xele.Element("AAB301")?.Value;
                patient["AAA132"] = xele.Element("AAA132")?.Value;
                patient["AAA109"] = xele.Element("AAA109")?.Value;
                patient["AAC003"] = xele.Element("AAC003")?.Value;
                patient["AAC004"] = xele.Element("AAC004")?.Value;
                patient["AAC147"] = xele.Element("AAC147")?.Value;
                patient["AAC006"] = xele.Element("AAC006")?.Value;
                patient["AAE005"] = xele.Element("AAE005")?.Value;
                patient["AAE135"] = xele.Element("AAE135")?.Value;
                patient["AAB069"] = xele.Element("AAB069")?.Value;
                patient["AAB020"] = xele.Element("AAB020")?.Value;
                patient["AAE240"] = xele.Element("AAE240")?.Value;
                patient["AAA027"] = xele.Element("AAA027")?.Value;
                patient["AAE241"] = xele.Element("AAE241")?.Value;
                patient["AAE242"] = xele.Element("AAE242")?.Value;
                patient["AAE244"] = xele.Element("AAE244")?.Value;
                patient["AAE245"] = xele.Element("AAE245")?.Value;
                patient["AAE246"] = xele.Element("AAE246")?.Value;
                patient["AAC012"] = xele.Element("AAC012")?.Value;
                patient["AAE247"] = xele.Element("AAE247")?.Value;
                patient["AAZ500"] = xele.Element("AAZ500")?.Value;
                patient["AAE248"] = xele.Element("AAE248")?.Value;
                patient["AAE249"] = xele.Element("AAE249")?.Value;
                
                // The patient group is added last, so Groups is ordered as the BAB234 groups, then
                // the recipe groups, then 患者.
                YBPatientGroup group1 = new YBPatientGroup()
                {
                    Name = "患者",
                    Id = patient.Id
                };
                patient.Groups.Add(group1);
                AddGroupProperty(group1, "AAC002", xele);
                AddGroupProperty(group1, "AAB001", xele);
                AddGroupProperty(group1, "AAE100", xele);
                AddGroupProperty(group1, "AAB301", xele);
                AddGroupProperty(group1, "AAA132", xele);
                AddGroupProperty(group1, "AAA109", xele);
                AddGroupProperty(group1, "AAC003", xele);
                AddGroupProperty(group1, "AAC004", xele);
                AddGroupProperty(group1, "AAC147", xele);
                AddGroupProperty(group1, "AAC006", xele);
                AddGroupProperty(group1, "AAE005", xele);
                AddGroupProperty(group1, "AAE135", xele);
                AddGroupProperty(group1, "AAB069", xele);
                AddGroupProperty(group1, "AAB020", xele);
                AddGroupProperty(group1, "AAE240", xele);
                AddGroupProperty(group1, "AAA027", xele);
                AddGroupProperty(group1, "AAE241", xele);
                AddGroupProperty(group1, "AAE242", xele);
                AddGroupProperty(group1, "AAE244", xele);
                AddGroupProperty(group1, "AAE245", xele);
                AddGroupProperty(group1, "AAE246", xele);
                AddGroupProperty(group1, "AAC012", xele);
                AddGroupProperty(group1, "AAE247", xele);
                AddGroupProperty(group1, "AAZ500", xele);
                AddGroupProperty(group1, "AAE248", xele);
                AddGroupProperty(group1, "AAE249", xele);
                AddGroupProperty(group1, "AAA036", xele);
                // BAB071 here carries the joined BAB342 codes rather than any single recipe's
                // BAB071, and BAB404 carries the last recipe's name.
                AddGroupProperty(group1, "BAB071", diseaseCode);
                AddGroupProperty(group1, "BAB404", diseaseName);

                // A successful call always returns exactly one patient.
                return new List<YBPatient>() { patient };
            }
            catch (YBException)
            {
                throw;
            }
            catch (Exception ex)
            {
                // Only the original message and the context are passed to the new YBException.
                throw new YBException("贵阳银海医保[RSD]GetPatients 未能获取患者详细信息 " + ex.Message, context);
            }
        }
    }


}
