/*
 * UploadCase builds one dynamic record for upload from a patient's peer record and the cost
 * properties fetched for that patient's visit. It stamps hospital and operator values from
 * HisApp.his onto the record, normalizes its dates, rejects it if required fields are empty, and
 * cleans several text fields. It then replaces the list and count fields with empty values and
 * fills a pay map that depends on SETTLETYPE. Patient and HisApp.his must already be populated
 * before the call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using RenneZa.Api.V2.His.Api;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.His.YiBao.Model;
using HisApp = RenneZa.His.Common.His;

namespace RenneZa.His.YiBao.Plug.GuiZhou.Fragments.Case
{
    public partial class UploadCaseHomeToYBMgrFgmVM : ListViewModel<object>
    {
        public async Task<dynamic> UploadCase()
        {
            // The result is dynamic, so every member read or assigned below is resolved at runtime
            // against whatever object this call returns.
            dynamic ybMzJsxx02 = await ZyRegisterInfoApi.GetYbPeerByHospitalCode(HisApp.his.HospitalCode, Patient.Id, true);

            var payContext = new YbPayContext();
            // Concatenating with "" turns the two patient values into strings; a null value
            // becomes an empty string instead of a null argument.
            payContext.ybCostProperties = await YbMzJsxx02Api.GetYbMzJsxx02(HisApp.his.HospitalCode, Patient.YbJzlsh + "", Patient.PointCode + "");

            ybMzJsxx02.PointOrgName = HisApp.his.PointOrgName;
            ybMzJsxx02.PointOrgCode = HisApp.his.PointOrgCode;
            ybMzJsxx02.JSRQ = DateTime.Now;
            ybMzJsxx02.YB_NAME = HisApp.his.YBName;
            ybMzJsxx02.OPERATOR = HisApp.his.YBOperator;
            ybMzJsxx02.JHBMMC = HisApp.his.DepartmentName;
            ybMzJsxx02.YWCZY = HisApp.his.UserName;
            // A missing key gives a fixed lookup value instead of a KeyNotFoundException; the line
            // below follows the same pattern.
            ybMzJsxx02.YBJSLSH = payContext.ybCostProperties.ContainsKey(StringTable.StringLookup.Lookup(294758)) ? payContext.ybCostProperties[StringTable.StringLookup.Lookup(294758)] : StringTable.StringLookup.Lookup(798);
            ybMzJsxx02.YBLSH = payContext.ybCostProperties.ContainsKey(StringTable.StringLookup.Lookup(294734)) ? payContext.ybCostProperties[StringTable.StringLookup.Lookup(294734)] : StringTable.StringLookup.Lookup(798);
            // Pads to at least two characters, so "3" becomes "03" while "12" or "123" stays
            // unchanged.
            ybMzJsxx02.YBLEVEL = HisApp.his.YBLevel.PadLeft(2, '0');

            // Dates are formatted before the checks below, so the OutHospitalDate check tests the
            // formatted value.
            ybMzJsxx02.InHospitalDate = HisUtils.FormatDate(ybMzJsxx02.InHospitalDate);
            ybMzJsxx02.OutHospitalDate = HisUtils.FormatDate(ybMzJsxx02.OutHospitalDate);
            ybMzJsxx02.SettleDate = HisUtils.FormatDate(ybMzJsxx02.SettleDate);

            // These checks run in order and the first failure throws. Because the org name and
            // code were just copied from HisApp.his, the first two checks really test those
            // settings.
            if (string.IsNullOrEmpty(ybMzJsxx02.PointOrgName))
            {
                throw new Exception(StringTable.StringLookup.Lookup(435442));
            }

            if (string.IsNullOrEmpty(ybMzJsxx02.PointOrgCode))
            {
                throw new Exception(StringTable.StringLookup.Lookup(435492));
            }

            if (string.IsNullOrEmpty(ybMzJsxx02.OutHospitalDate))
            {
                throw new Exception(StringTable.StringLookup.Lookup(435542));
            }

            if (string.IsNullOrEmpty(ybMzJsxx02.DIAGNOSIS))
            {
                throw new Exception(StringTable.StringLookup.Lookup(435588));
            }

            // The ?. operator leaves null fields null instead of throwing.
            ybMzJsxx02.PatientName = ybMzJsxx02.PatientName?.Replace(StringTable.StringLookup.Lookup(382614), "");
            ybMzJsxx02.IdCardNo = ybMzJsxx02.IdCardNo?.Replace(StringTable.StringLookup.Lookup(382614), "");
            ybMzJsxx02.Address = ybMzJsxx02.Address?.Replace(StringTable.StringLookup.Lookup(382614), "");

            // These collections and counts are always reset here, so any values from the fetched
            // record are discarded.
            ybMzJsxx02.YGSbzhzj = new List<object>();
            ybMzJsxx02.YB_JZZD = new List<YBDiagnosis>();
            ybMzJsxx02.YGSJZnum = 0;
            ybMzJsxx02.YSSSClist = new List<YBSurgery>();
            ybMzJsxx02.YYIJhxms = 0;
            ybMzJsxx02.YYSSCCs = new List<object>();

            // A new map is built on each call and filled by CopyYbCostToPayMap, which receives
            // payContext by reference.
            payContext.ybPayMap = new Dictionary<string, string>();

            // The comparison is ordinal and case-sensitive. If SETTLETYPE matches none of the four
            // values, only the two copies after this chain go into the map.
            if (string.Equals(ybMzJsxx02.SETTLETYPE, StringTable.StringLookup.Lookup(131122)))
            {
                CopyYbCostToPayMap(StringTable.StringLookup.Lookup(294446), StringTable.StringLookup.Lookup(132254), ref payContext);
                CopyYbCostToPayMap(StringTable.StringLookup.Lookup(294494), StringTable.StringLookup.Lookup(132326), ref payContext);
                CopyYbCostToPayMap(StringTable.StringLookup.Lookup(294470), StringTable.StringLookup.Lookup(35898), ref payContext);
            }
            else if (string.Equals(ybMzJsxx02.SETTLETYPE, StringTable.StringLookup.Lookup(131300)))
            {
                CopyYbCostToPayMap(StringTable.StringLookup.Lookup(294446), StringTable.StringLookup.Lookup(39356), ref payContext);
            }
            else if (string.Equals(ybMzJsxx02.SETTLETYPE, StringTable.StringLookup.Lookup(131152)))
            {
                CopyYbCostToPayMap(StringTable.StringLookup.Lookup(294446), StringTable.StringLookup.Lookup(132378), ref payContext);
                CopyYbCostToPayMap(StringTable.StringLookup.Lookup(294470), StringTable.StringLookup.Lookup(435940), ref payContext);
            }
            else if (string.Equals(ybMzJsxx02.SETTLETYPE, StringTable.StringLookup.Lookup(172642)))
            {
                CopyYbCostToPayMap(StringTable.StringLookup.Lookup(294446), StringTable.StringLookup.Lookup(435256), ref payContext);
            }

            // These two copies run for every settle type, including unmatched ones.
            CopyYbCostToPayMap(StringTable.StringLookup.Lookup(294518), StringTable.StringLookup.Lookup(31394), ref payContext);
            CopyYbCostToPayMap(StringTable.StringLookup.Lookup(294566), StringTable.StringLookup.Lookup(105448), ref payContext);

            ybMzJsxx02.YBPAYMAP = payContext.ybPayMap;

            // This list is reset just before the record is returned.
            ybMzJsxx02.YJCRs = new List<object>();

            return ybMzJsxx02;
        }
    }
}
