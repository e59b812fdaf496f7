using System;
using System.Linq;
using System.Collections.Generic;
using System.Threading.Tasks;
using RenneZa.Common.Fragments;
using RenneZa.Api.V2.His;
using RenneZa.Api.V2.His.Api;
using RenneZa.His.Common;
using Renneza.Service.Client.Data;
using System.Web;

namespace RenneZa.ThirdParty.Interface.Soldevex.Fragments
{
    public partial class TraceCodeToAliViewModel : ListViewModel<dynamic>
    {
#if false // another version's fee-detail binding: it hands a string where 026's ListPatientFareDetail takes the filter map, and looks doctors up through HisCache.CachedDoctor/HisUtils.GetDoctorById/GetDoctorByCode, which exist nowhere; nothing calls it
        public async Task<Paged<dynamic>> DataBind(string data,int size,int page)
        {
            Paged<dynamic> paged = await AliHealthTraceCodeApi.ListPatientFareDetail(data, size, page);
            var list = paged.DataList;
            if (list != null && list.Any())
            {
                var paired = new HashSet<object>();
                foreach (var item in list)
                {
                    item.state = "0";
                    item.faredetailid = "";
                    item.id = null;
                    item.wudifareid = null;

                    // A negative amount marks the row as a refund.
                    bool isRefund = item.amount < 0;
                    HisCache.CachedDoctor doctor = null;
                    if (isRefund)
                    {
                        // Refund rows are resolved by doctor id, other rows by doctor code.
                        doctor = HisUtils.GetDoctorById(item.doctorid + "");
                    }
                    else
                    {
                        doctor = HisUtils.GetDoctorByCode(item.doctorid + "");
                    }
                    if (doctor != null)
                    {
                        item.doctorname = doctor.Name;
                        item.operatorname = doctor.Name;
                    }

                    if (isRefund)
                    {
                        // Pairs with the first other unpaired row whose amount is the exact negation
                        // and, when outpatFareId is given, whose fareid matches it; both
                        // rows are marked "1" and quantities stay untouched.
                        var original = list.Find(x => x != item && !paired.Contains(x) && x.amount == -item.amount
                            && (string.IsNullOrEmpty(item.outpatFareId + "") || x.fareid + "" == item.outpatFareId + ""));
                        if (original != null)
                        {
                            paired.Add(original);
                            item.refundfareid = original.fareid;
                            item.state = "1";
                            original.state = "1";
                        }
                        else if (!string.IsNullOrEmpty(item.outpatFareId + ""))
                        {
                            // Fallback by outpatFareId. The original keeps its state, and this
                            // refund's quantity and money are subtracted from it.
                            original = list.Find(x => x.fareid + "" == item.outpatFareId + "");
                            if (original != null)
                            {
                                item.refundfareid = original.fareid;
                                item.state = "1";
                                original.quantity -= item.quantity;
                                original.money -= item.money;
                            }
                        }
                    }
                }
            }

            return paged;
        }
#endif
    }
}
