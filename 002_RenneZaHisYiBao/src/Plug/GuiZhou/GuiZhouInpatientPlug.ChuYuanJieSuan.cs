/*
 * Performs inpatient discharge settlement, or a pre-settlement when isYuJieSuan is true, for
 * patients that IsYdPatient accepts by area type; other patients go to the base implementation.
 * For a real settlement it first sends a request built from the first record returned by
 * GetPatients through CallService, and keeps two of that record's values for the result. It then
 * builds an XML body by concatenating looked-up tag strings with patient fields, diagnoses and
 * area-type-specific sections, wraps it with BuildDataInputsInputXml and sends it through
 * CallServiceYD. The first output element is mapped into a YBZhuYuanJieSuan, its RNArray and
 * RCArray slots, a property group and a JSON list of detail records. If mapping throws, the
 * settlement is reversed through ZhuYuanJieSuanUndo before the exception is rethrown.
 */
namespace RenneZa.His.YiBao.Plug.GuiZhou
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Newtonsoft.Json;
    using System.Xml.Linq;
    using RenneZa.Common.Util;
    using RenneZa.His.Models.Db;
    using RenneZa.His.YiBao.Exceptions;
    using RenneZa.His.YiBao.Model;
    using RenneZa.His.YiBao.Util;

    public partial class GuiZhouInpatientPlug : GzOrgYbPlug
    {
        /// <summary>
        /// 此定点医保机构，出院结算接口
        /// </summary>
        public override YBZhuYuanJieSuan ChuYuanJieSuan(YBZhuYuanPatient patient, bool isYuJieSuan)
        {
            // The area type is passed as a string; any patient it rejects is settled entirely by
            // the base class, and none of the code below runs.
            if (!IsYdPatient(patient.AreaType.ToString()))
            {
                return base.ChuYuanJieSuan(patient, isYuJieSuan);
            }

            YBException yBException = null;
            string outputxml2 = null;
            string sendXmlData;
            // couString and psnNo hold defaults that a pre-settlement keeps; a real settlement
            // replaces both after its first call succeeds. Both end up in RCArray[4] and
            // RCArray[9].
            string couString = StringTable.StringLookup.Lookup(127760);
            var psnNo = patient.IDNumber;
            var medicineIllnessCode = "";
            var medicineIllnessName = "";
            var medicineIllnessType = "";
            // The illness code, name and type are taken from the patient only when YiLiaoType
            // equals this looked-up value; otherwise they stay empty strings. They feed the
            // AreaType 1 request field and the BingZhong fields of the result.
            if (StringTable.StringLookup.Lookup(270878).Equals(patient.YiLiaoType))
            {
                medicineIllnessCode = patient.BingZhongCode;
                medicineIllnessName = patient.BingZhongName;
                medicineIllnessType = patient.BingZhongType;
            }

            // Only a real settlement runs this first request; a pre-settlement skips it, so
            // couString and psnNo keep their defaults.
            if (!isYuJieSuan)
            {
                var getPatients = GetPatients();
                // Only the first record is used; its values are indexed by key below.
                var pstlis = getPatients?.FirstOrDefault();
                InitBuss(patient.AreaType);

                // Nine entries are copied from the record. The last-but-one pair of extra keys
                // reuses the values stored under 127676 and 191304, so each of those two values is
                // sent under two keys.
                var parms = new Dictionary<string, object>()
                {
                    [StringTable.StringLookup.Lookup(131560)] = pstlis[StringTable.StringLookup.Lookup(131560)],
                    [StringTable.StringLookup.Lookup(192648)] = pstlis[StringTable.StringLookup.Lookup(192648)],
                    [StringTable.StringLookup.Lookup(191236)] = pstlis[StringTable.StringLookup.Lookup(191236)],
                    [StringTable.StringLookup.Lookup(192678)] = pstlis[StringTable.StringLookup.Lookup(192678)],
                    [StringTable.StringLookup.Lookup(127676)] = pstlis[StringTable.StringLookup.Lookup(127676)],
                    [StringTable.StringLookup.Lookup(191304)] = pstlis[StringTable.StringLookup.Lookup(191304)],
                    [StringTable.StringLookup.Lookup(207410)] = pstlis[StringTable.StringLookup.Lookup(127676)],
                    [StringTable.StringLookup.Lookup(207378)] = pstlis[StringTable.StringLookup.Lookup(191304)],
                    [StringTable.StringLookup.Lookup(191320)] = pstlis[StringTable.StringLookup.Lookup(191320)]
                };
                var requestObj = parms;
                var sendMessage = StringTable.StringLookup.Lookup(265114);
                // CallService reports failure as a returned exception rather than throwing, so it
                // is thrown here to stop before any settlement request is sent.
                yBException = CallService(context, sendMessage, StringTable.StringLookup.Lookup(265128), requestObj, ref outputxml2, patient.InsuplcAdmdvs, false, AREA_YD_CODE, true);
                if (yBException != null)
                {
                    throw yBException;
                }

                // After the first call succeeds, the record's values replace the defaults; a null
                // value becomes an empty string.
                couString = pstlis[StringTable.StringLookup.Lookup(131560)]?.ToString() ?? "";
                psnNo = pstlis[StringTable.StringLookup.Lookup(192648)]?.ToString() ?? "";
            }
            var isUseGeRen = (bool)context.GetInput(InputProperty.IsUseGeRen);
            // The insurance type defaults to the patient's value under key 127676. It is replaced
            // by a fixed lookup when the value under 131560 equals lookup 127808. Because
            // string.Equals(object) is used, a stored value that is not a string never matches.
            var insuranceType = patient[StringTable.StringLookup.Lookup(127676)];
            if (StringTable.StringLookup.Lookup(127808).Equals(patient[StringTable.StringLookup.Lookup(131560)]))
            {
                insuranceType = StringTable.StringLookup.Lookup(128080);
            }

            // Each field is written as an opening lookup string, the value and a closing lookup
            // string. Values are inserted as they stand, and a null indexer value contributes an
            // empty string.
            var xmlSource = "";
            xmlSource += StringTable.StringLookup.Lookup(260190) + patient[StringTable.StringLookup.Lookup(131560)]?.ToString() + StringTable.StringLookup.Lookup(260228);
            xmlSource += StringTable.StringLookup.Lookup(261166) + patient[StringTable.StringLookup.Lookup(192648)]?.ToString() + StringTable.StringLookup.Lookup(261200);
            xmlSource += StringTable.StringLookup.Lookup(259982) + insuranceType?.ToString() + StringTable.StringLookup.Lookup(260008);
            xmlSource += StringTable.StringLookup.Lookup(260036) + patient.IDNumber + StringTable.StringLookup.Lookup(260056);
            xmlSource += StringTable.StringLookup.Lookup(260268) + patient[StringTable.StringLookup.Lookup(191236)]?.ToString() + StringTable.StringLookup.Lookup(260302);
            xmlSource += StringTable.StringLookup.Lookup(260338) + patient.PatientName + StringTable.StringLookup.Lookup(260362);
            xmlSource += StringTable.StringLookup.Lookup(261236) + patient.YiBaoId + StringTable.StringLookup.Lookup(261262);
            // This field carries one of two looked-up values, depending on whether this is a
            // pre-settlement.
            xmlSource += StringTable.StringLookup.Lookup(261290) + (isYuJieSuan ? StringTable.StringLookup.Lookup(194670) : StringTable.StringLookup.Lookup(261308)) + StringTable.StringLookup.Lookup(261320);
            xmlSource += StringTable.StringLookup.Lookup(261340) + patient.YiLiaoType + StringTable.StringLookup.Lookup(261364);
            xmlSource += StringTable.StringLookup.Lookup(261572) + patient.ChuYuanZhenDuanCode + StringTable.StringLookup.Lookup(261616);
            xmlSource += StringTable.StringLookup.Lookup(261662) + patient.ChuYuanZhenDuan + StringTable.StringLookup.Lookup(261706);
            // Both doctor ids are translated through FindYBCodeById with an empty second argument
            // before being written.
            xmlSource += StringTable.StringLookup.Lookup(261852) + FindYBCodeById(patient.ZhuYuanDoctorId, "") + StringTable.StringLookup.Lookup(261886);
            xmlSource += StringTable.StringLookup.Lookup(261922) + FindYBCodeById(patient.MenZhenDoctorId, "") + StringTable.StringLookup.Lookup(261952);
            xmlSource += StringTable.StringLookup.Lookup(261984) + patient.BingQing + StringTable.StringLookup.Lookup(262010);
            // A ChuYuanStatus equal to lookup 125178 is sent as lookup 125682; any other status is
            // sent unchanged.
            xmlSource += StringTable.StringLookup.Lookup(272050) + (StringTable.StringLookup.Lookup(125178).Equals(patient.ChuYuanStatus) ? StringTable.StringLookup.Lookup(125682) : patient.ChuYuanStatus) + StringTable.StringLookup.Lookup(272074);
            xmlSource += StringTable.StringLookup.Lookup(272100);
            xmlSource += StringTable.StringLookup.Lookup(272146) + patient.ChuYuanDate.ToString(YdDateFormat) + StringTable.StringLookup.Lookup(272180);
            xmlSource += StringTable.StringLookup.Lookup(262088) + patient.Cost.ToString() + StringTable.StringLookup.Lookup(262122);
            xmlSource += StringTable.StringLookup.Lookup(272216);
            // The same two lookups, 804 and 798, are written again to RCArray[7], so the request
            // and the result record the same choice.
            xmlSource += StringTable.StringLookup.Lookup(262158) + (isUseGeRen ? StringTable.StringLookup.Lookup(804) : StringTable.StringLookup.Lookup(798)) + StringTable.StringLookup.Lookup(262194);
            // A pre-settlement sends an empty timestamp; a real settlement sends the current local
            // time in YdDateFormat.
            xmlSource += StringTable.StringLookup.Lookup(262232) + (isYuJieSuan ? "" : DateTime.Now.ToString(YdDateFormat)) + StringTable.StringLookup.Lookup(262246);
            xmlSource += StringTable.StringLookup.Lookup(262262) + ((RenneZa.His.Common.His)RenneZa.His.Common.His.his).UserName + StringTable.StringLookup.Lookup(262290);
            // The filter needs the patient set before FindAll runs. The list keeps only diagnoses
            // for which IsNotDischargeDiagnosis returns true.
            var diagnosisFilter = new DischargeDiagnosisFilter();
            diagnosisFilter.patient = patient;
            var diaglist = patient.DiagnosisList.FindAll(diagnosisFilter.IsNotDischargeDiagnosis);
            xmlSource += StringTable.StringLookup.Lookup(262320);
            // Entries are numbered from 1 through the format string. For example, three kept
            // diagnoses produce entries numbered 1, 2 and 3.
            if (diaglist != null && diaglist.Count > 0)
            {
                for (int i = 0; i < diaglist.Count; i++)
                {
                    var diag = diaglist[i];
                    xmlSource += StringTable.StringLookup.Lookup(265340);
                    xmlSource += string.Format(StringTable.StringLookup.Lookup(268902), i + 1);
                    xmlSource += StringTable.StringLookup.Lookup(268994) + diag.ICDCode + StringTable.StringLookup.Lookup(265492);
                    xmlSource += StringTable.StringLookup.Lookup(269044) + diag.Name + StringTable.StringLookup.Lookup(265578);
                    xmlSource += StringTable.StringLookup.Lookup(265622);
                }
            }
            else
            {
                // With no kept diagnoses, one entry is built from the discharge diagnosis code and
                // name. A fixed lookup takes the place of the numbered line.
                xmlSource += StringTable.StringLookup.Lookup(265340);
                xmlSource += StringTable.StringLookup.Lookup(272284);
                xmlSource += StringTable.StringLookup.Lookup(268994) + patient.ChuYuanZhenDuanCode + StringTable.StringLookup.Lookup(265492);
                xmlSource += StringTable.StringLookup.Lookup(269044) + patient.ChuYuanZhenDuan + StringTable.StringLookup.Lookup(265578);
                xmlSource += StringTable.StringLookup.Lookup(265622);
            }

            // These fragments are appended with no patient values between them.
            xmlSource += StringTable.StringLookup.Lookup(262352);
            xmlSource += StringTable.StringLookup.Lookup(269136);
            xmlSource += StringTable.StringLookup.Lookup(269214);
            xmlSource += StringTable.StringLookup.Lookup(269292);
            xmlSource += StringTable.StringLookup.Lookup(272372);
            xmlSource += StringTable.StringLookup.Lookup(272442);
            xmlSource += StringTable.StringLookup.Lookup(272520);
            xmlSource += StringTable.StringLookup.Lookup(272602);

            // The surgery id is sent for every area type; the two blocks below add fields only for
            // AreaType 1 or AreaType 2.
            xmlSource += StringTable.StringLookup.Lookup(272690) + patient.ZhuYuanSurgeryId + StringTable.StringLookup.Lookup(272730);
            // For AreaType 1 this adds the insure type, the value under key 269728, the illness
            // code chosen above, and a field whose value is always empty.
            if (patient.AreaType == 1)
            {
                xmlSource += StringTable.StringLookup.Lookup(261522) + patient.InsureType + StringTable.StringLookup.Lookup(261546);
                xmlSource += StringTable.StringLookup.Lookup(269370) + patient[StringTable.StringLookup.Lookup(269728)]?.ToString() + StringTable.StringLookup.Lookup(269394);
                xmlSource += StringTable.StringLookup.Lookup(272772) + medicineIllnessCode + StringTable.StringLookup.Lookup(272798);
                var oper = "";
                xmlSource += StringTable.StringLookup.Lookup(272826) + oper + StringTable.StringLookup.Lookup(272852);
            }

            // For AreaType 2 these four amounts come from SourceData and default to 0 when a key
            // is absent. The cast unboxes, so a stored value that is not a boxed decimal throws
            // InvalidCastException.
            if (patient.AreaType == 2)
            {
                var onesa = patient.SourceData.ContainsKey(StringTable.StringLookup.Lookup(259308))
                    ? (decimal)patient.SourceData[StringTable.StringLookup.Lookup(259308)]
                    : 0;
                var twosa = patient.SourceData.ContainsKey(StringTable.StringLookup.Lookup(259500))
                    ? (decimal)patient.SourceData[StringTable.StringLookup.Lookup(259500)]
                    : 0;
                var thirdsa = patient.SourceData.ContainsKey(StringTable.StringLookup.Lookup(259108))
                    ? (decimal)patient.SourceData[StringTable.StringLookup.Lookup(259108)]
                    : 0;
                var outsea = patient.SourceData.ContainsKey(StringTable.StringLookup.Lookup(259420))
                    ? (decimal)patient.SourceData[StringTable.StringLookup.Lookup(259420)]
                    : 0;

                xmlSource += StringTable.StringLookup.Lookup(266964) + onesa.ToString() + StringTable.StringLookup.Lookup(267004);
                xmlSource += StringTable.StringLookup.Lookup(272880);
                xmlSource +=
                    StringTable.StringLookup.Lookup(272956) + twosa.ToString() + StringTable.StringLookup.Lookup(273010);
                xmlSource += StringTable.StringLookup.Lookup(273066);
                xmlSource += StringTable.StringLookup.Lookup(273190);
                xmlSource += StringTable.StringLookup.Lookup(273310);
                xmlSource += StringTable.StringLookup.Lookup(273434);

                xmlSource +=
                    StringTable.StringLookup.Lookup(267120) + thirdsa.ToString() + StringTable.StringLookup.Lookup(267156);
                xmlSource +=
                    StringTable.StringLookup.Lookup(267194) + outsea.ToString() + StringTable.StringLookup.Lookup(267232);
                xmlSource += StringTable.StringLookup.Lookup(273558);
            }

            // The variables are reset before the second call, so the preliminary call's output
            // cannot be read as the settlement result.
            sendXmlData = xmlSource;
            yBException = null;
            outputxml2 = null;
            // The operation and the service name passed to CallServiceYD both depend on the mode.
            // The extra dictionary carries YiBaoPatientId under a looked-up key.
            var opera = isYuJieSuan ? StringTable.StringLookup.Lookup(127038) : StringTable.StringLookup.Lookup(127088);
            sendXmlData = BuildDataInputsInputXml(sendXmlData);
            yBException = CallServiceYD(context, opera,
                isYuJieSuan ? StringTable.StringLookup.Lookup(273682) : StringTable.StringLookup.Lookup(273662), sendXmlData,
                ref outputxml2, patient.InsuplcAdmdvs, false, "", false, new Dictionary<string, object> { { StringTable.StringLookup.Lookup(204574), patient.YiBaoPatientId } });
            if (yBException != null)
            {
                throw yBException;
            }

            var jieSuan = new YBZhuYuanJieSuan();
            // Only the first output element returned by GetOutputXmlOne is read from here on.
            var outputXml1 = GetOutputXmlOne(outputxml2);

            // The settlement id is read before the try block. A missing element therefore throws
            // without the undo, and inside the try the id is available for the undo.
            var jieSuanId = outputXml1.Element(StringTable.StringLookup.Lookup(259594)).Value;
            try
            {
                jieSuan.ZhuYuanNo = patient.ZhuYuanNo;
                jieSuan.YiBaoId = patient.YiBaoId;
                jieSuan.Id = patient.YiBaoPatientId;
                jieSuan.Name = outputXml1.Element(StringTable.StringLookup.Lookup(217474)).Value;
                // Fields read with Element(...).Value need their element to be present. A missing
                // element, or a null patient value here, throws and triggers the undo in the catch
                // block. Other fields are read through GetXElementValue instead.
                jieSuan.IDType = patient[StringTable.StringLookup.Lookup(127676)].ToString();
                jieSuan.IDNo = outputXml1.Element(StringTable.StringLookup.Lookup(217524)).Value;
                jieSuan.InsureType = outputXml1.Element(StringTable.StringLookup.Lookup(205300)).Value;
                jieSuan.XianZhong = outputXml1.Element(StringTable.StringLookup.Lookup(258816)).Value;
                jieSuan.YBPayType = StringTable.StringLookup.Lookup(128852);
                jieSuan.Cost = patient.Cost;
                jieSuan.YBTongChouCost = outputXml1.Element(StringTable.StringLookup.Lookup(242738)).Value.ToDecimal();
                // YBBigCost and RNArray[3] or RNArray[4] are all read from the same element,
                // 258870.
                jieSuan.YBBigCost = GetXElementValue(outputXml1, StringTable.StringLookup.Lookup(258870)).ToDecimal();
                jieSuan.YBOtherCost = outputXml1.Element(StringTable.StringLookup.Lookup(258896)).Value.ToDecimal();
                jieSuan.YBGeRenCost = outputXml1.Element(StringTable.StringLookup.Lookup(258922)).Value.ToDecimal();
                jieSuan.GeRenCash = outputXml1.Element(StringTable.StringLookup.Lookup(258948)).Value.ToDecimal();
                jieSuan.YBGeRenBalance = outputXml1.Element(StringTable.StringLookup.Lookup(258974)).Value.ToDecimal();
                jieSuan.BingZhong = medicineIllnessName;
                jieSuan.BingZhongCode = medicineIllnessCode;
                jieSuan.BingZhongType = medicineIllnessType;
                jieSuan.RNArray[0] = outputXml1.Element(StringTable.StringLookup.Lookup(242802)).Value.ToDecimal();
                jieSuan.RNArray[1] = outputXml1.Element(StringTable.StringLookup.Lookup(258996)).Value.ToDecimal();
                jieSuan.RNArray[2] = outputXml1.Element(StringTable.StringLookup.Lookup(259024)).Value.ToDecimal();
                // RNArray[3] and RNArray[4] share one amount according to whether InsureType
                // appears in the comma-separated lookup list. If it appears, the amount goes to
                // RNArray[4] and RNArray[3] is 0; otherwise the reverse.
                jieSuan.RNArray[3] = StringTable.StringLookup.Lookup(259060).Split(',').Contains(jieSuan.InsureType)
                    ? 0
                    : GetXElementValue(outputXml1, StringTable.StringLookup.Lookup(258870)).ToDecimal();
                jieSuan.RNArray[4] = StringTable.StringLookup.Lookup(259060).Split(',').Contains(jieSuan.InsureType)
                    ? GetXElementValue(outputXml1, StringTable.StringLookup.Lookup(258870)).ToDecimal()
                    : 0;
                // Zeroed slots are placeholders. Slots 5, 8, 10, 11 and 13 are overwritten for
                // AreaType 1, and slot 7 may be set from the detail records below.
                jieSuan.RNArray[5] = 0;
                jieSuan.RNArray[6] = GetXElementValue(outputXml1, StringTable.StringLookup.Lookup(259108)).ToDecimal();
                jieSuan.RNArray[7] = 0;
                jieSuan.RNArray[8] = 0;
                jieSuan.RNArray[9] = outputXml1.Element(StringTable.StringLookup.Lookup(259344)).Value.ToDecimal();
                jieSuan.RNArray[10] = 0;
                jieSuan.RNArray[11] = 0;
                // RNArray[12] is the element 259382 amount minus YBGeRenCost. For example, 1000
                // minus 300 gives 700. The same element also fills RNArray[19] and
                // FundPaymentCost.
                jieSuan.RNArray[12] =
                    outputXml1.Element(StringTable.StringLookup.Lookup(259382)).Value.ToDecimal() -
                    jieSuan.YBGeRenCost;
                jieSuan.RNArray[13] = 0;
                jieSuan.RNArray[14] = 0;
                jieSuan.RNArray[15] = outputXml1.Element(StringTable.StringLookup.Lookup(259454)).Value.ToDecimal();
                jieSuan.RNArray[16] = 0;
                jieSuan.RNArray[17] = GetXElementValue(outputXml1, StringTable.StringLookup.Lookup(259466)).ToDecimal();
                jieSuan.RNArray[18] = GetXElementValue(outputXml1, StringTable.StringLookup.Lookup(259500)).ToDecimal();
                jieSuan.RNArray[19] = GetXElementValue(outputXml1, StringTable.StringLookup.Lookup(259382)).ToDecimal();
                // resultContext is null when the context entry is missing or not a string.
                var resultContext = context[StringTable.StringLookup.Lookup(172864)] as string;
                jieSuan.RCArray[0] = resultContext;
                jieSuan.RCArray[1] = StringTable.StringLookup.Lookup(163552);
                jieSuan.RCArray[2] = outputXml1.Element(StringTable.StringLookup.Lookup(258816)).Value;
                // RCArray[13] is left here and filled later with the serialized detail records.
                jieSuan.RCArray[3] = patient[StringTable.StringLookup.Lookup(126688)]?.ToString();
                jieSuan.RCArray[4] = couString;
                jieSuan.RCArray[5] = "";
                jieSuan.RCArray[6] = "";
                jieSuan.RCArray[7] = isUseGeRen ? StringTable.StringLookup.Lookup(804) : StringTable.StringLookup.Lookup(798);
                jieSuan.RCArray[8] = outputXml1.Element(StringTable.StringLookup.Lookup(218248))?.Value;
                jieSuan.RCArray[9] = psnNo;
                jieSuan.RCArray[10] = patient[StringTable.StringLookup.Lookup(191236)]?.ToString() ?? "";
                jieSuan.RCArray[11] = GetXElementValue(outputXml1, StringTable.StringLookup.Lookup(259550));
                jieSuan.RCArray[12] = GetXElementValue(outputXml1, StringTable.StringLookup.Lookup(259578));
                jieSuan.RCArray[14] = patient.AreaType.ToString() ?? "";
                jieSuan.RCArray[15] = patient.InsuplcAdmdvs;
                jieSuan.FundPaymentCost = outputXml1.Element(StringTable.StringLookup.Lookup(259382)).Value.ToDecimal();
                jieSuan.HospitalPay = 0;
                // AreaType 1 results fill five RNArray slots. HospitalPay takes the same element
                // as RNArray[5]; for other area types it stays 0.
                if (patient.AreaType == 1)
                {
                    jieSuan.RNArray[5] = outputXml1.Element(StringTable.StringLookup.Lookup(259078)).Value.ToDecimal();
                    jieSuan.RNArray[8] = outputXml1.Element(StringTable.StringLookup.Lookup(259308)).Value.ToDecimal();
                    jieSuan.RNArray[10] = outputXml1.Element(StringTable.StringLookup.Lookup(259108)).Value.ToDecimal();
                    jieSuan.RNArray[11] = outputXml1.Element(StringTable.StringLookup.Lookup(259500)).Value.ToDecimal();
                    jieSuan.RNArray[13] = outputXml1.Element(StringTable.StringLookup.Lookup(259420)).Value.ToDecimal();
                    jieSuan.HospitalPay = outputXml1.Element(StringTable.StringLookup.Lookup(259078)).Value.ToDecimal();
                }

                // YBTotalPay is the patient cost less the personal cash. For example, a cost of
                // 1500 with 200 cash gives 1300.
                jieSuan.YBTotalPay = jieSuan.Cost - jieSuan.GeRenCash;
                // Only a real settlement stores the settlement id on the patient and the result.
                // Its time is parsed with an exact format and the invariant culture, and a
                // mismatched time string throws and triggers the undo.
                if (!isYuJieSuan)
                {
                    patient.YBJieSuanId = jieSuanId;
                    jieSuan.JieSuanId = jieSuanId;
                    var beginDateTime = outputXml1.Element(StringTable.StringLookup.Lookup(258836))
                        .Value;
                    jieSuan.JieSuanTime = DateTime.ParseExact(beginDateTime, StringTable.StringLookup.Lookup(124606),
                        System.Globalization.CultureInfo.InvariantCulture);
                }

                // The group is keyed by ZhuYuanNo and receives one property for every direct child
                // of the output element, named by its local name.
                var arraycall = new YBJieSuanPropertyGroup();
                arraycall.Id = patient.ZhuYuanNo;
                foreach (var item in outputXml1.Elements())
                {
                    AddGroupProperty<YBProperty>(arraycall, item.Name.LocalName, item.Value);
                }

                // Detail records sit under a container element. If the container is absent, the
                // list stays empty and serializes to "[]".
                var detailedData = outputXml1.Element(StringTable.StringLookup.Lookup(259140))?.Elements(StringTable.StringLookup.Lookup(270822));
                var feedportlets = new List<Dictionary<string, object>>();
                if (detailedData != null)
                {
                    foreach (var sdjJg in detailedData)
                    {
                        string RECORDERID = sdjJg.Element(StringTable.StringLookup.Lookup(259162)).Value;
                        string RECORDERNAME = sdjJg.Element(StringTable.StringLookup.Lookup(259228)).Value;
                        string RECORDERDATE = sdjJg.Element(StringTable.StringLookup.Lookup(259268)).Value;
                        string RECORDSUM = sdjJg.Element(StringTable.StringLookup.Lookup(259202)).Value;
                        // A record whose id equals this lookup sets RNArray[7]. If several records
                        // match, the last one wins.
                        if (StringTable.StringLookup.Lookup(115288).Equals(RECORDERID))
                        {
                            jieSuan.RNArray[7] = RECORDSUM.ToDecimal();
                        }

                        feedportlets.Add(new Dictionary<string, object>
                        {
                            { StringTable.StringLookup.Lookup(259162), RECORDERID },
                            { StringTable.StringLookup.Lookup(259228), RECORDERNAME },
                            { StringTable.StringLookup.Lookup(259268), RECORDERDATE },
                            { StringTable.StringLookup.Lookup(259202), RECORDSUM }
                        });
                    }
                }
                // The same JSON text is stored in RCArray[13] and added to the group as one more
                // property.
                var detailsetimes = JsonConvert.SerializeObject(feedportlets);
                jieSuan.RCArray[13] = detailsetimes;

                AddGroupProperty<YBProperty>(arraycall, StringTable.StringLookup.Lookup(273704), detailsetimes);

                var bb = new List<YBJieSuanPropertyGroup>();
                bb.Add(arraycall);

                jieSuan.Properties = bb;
                jieSuan.Jsxx01List = new List<YbZyJsxx01>();
                // GetZyJs01 receives the filled result, so it must run after every field and array
                // slot above is set.
                var jsxx01 = YBCommUtil.GetZyJs01(ID.ToString(), jieSuan.YBPayType, jieSuan);
                jieSuan.Jsxx01List.Add(jsxx01);

                // IsUseGeRen is echoed to the output in both modes, but the status moves to
                // ChuYuanJieSuan only after a real settlement.
                context.SetOutput(OutputProperty.IsUseGeRen, isUseGeRen);
                if (!isYuJieSuan)
                {
                    context.YBStatus = YBStatus.ChuYuanJieSuan;
                }
            }
            catch (Exception ex)
            {
                // The settlement id is put on the patient only for ZhuYuanJieSuanUndo, then
                // cleared, so a failed mapping leaves the patient without a settlement id.
                patient.YBJieSuanId = jieSuanId;
                ZhuYuanJieSuanUndo(patient);
                patient.YBJieSuanId = "";
                throw ex;
            }

            return jieSuan;
        }
    }
}
