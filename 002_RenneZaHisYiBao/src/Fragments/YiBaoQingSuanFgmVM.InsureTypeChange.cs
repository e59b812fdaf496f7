/*
 * Fills the settlement dialog's cascading pick lists from the insurance service's code
 * dictionaries. Each handler asks YBService for the dictionary named by a code, copies its entries
 * into a new object-keyed map, and preselects the map's first key. The classify and insure-type
 * handlers choose their dictionary from an incoming code. The insure-type handler also resets
 * JieSuanList.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RenneZa.Common.Fragments;
using RenneZa.His.YiBao.Service;

namespace RenneZa.His.YiBao.Fragments {
    public partial class YiBaoQingSuanFgmVM : ModalViewModel {
        /// <summary>
        /// yllb picks the service for the classify list, but the InsureTypeType list below is read
        /// through the current YBType; int.Parse throws on a non-numeric code.
        /// </summary>
        private void YBTypeChange(string yllb) {
            var dict =
                YBService.NewStatic(int.Parse(yllb)).GetDictByCode("YBClassifyType");
            var dvg = new Dictionary<object, object>();
            foreach (var kvp in dict) {
                dvg[kvp.Key] = kvp.Value;
            }
            YBClassifyMap = dvg;
            // First throws when the dictionary is empty, so each code list must hold at least one
            // entry.
            this.YBClassifyType = dict.First().Key.ToString();

            dict =
                YBService.NewStatic(int.Parse(this.YBType)).GetDictByCode("InsureTypeType");
            dvg = new Dictionary<object, object>();
            foreach (var kvp in dict) {
                dvg[kvp.Key] = kvp.Value;
            }
            InsureTypeDvg = dvg;
            InsureTypeDvg["02"] = "职工保险统筹";
            InsureTypeDvg["02"] = "职工大病补充";
        }

        private void YBClassifyTypeChange(string classifyCcode) {
            var dict =
                YBService.NewStatic(int.Parse(this.YBType)).GetDictByCode("InsureType" + classifyCcode);
            var dvg = new Dictionary<object, object>();
            foreach (var kvp in dict) {
                dvg[kvp.Key] = kvp.Value;
            }
            this.InsureTypeMap = dvg;
            this.InsureType = dict.First().Key.ToString();
        }

        private void InsureTypeChange(string insureType) {
           

                // Hospitals whose code begins with this prefix get a settlement-type list per
                // insure type; all others share the generic "QingSuanType" list.
                if (His.Common.His.his.HospitalCode.StartsWith("1407010001")) {
                    var dvg1 = new Dictionary<object, object>();
                    var dict1 =
                        YBService.NewStatic(int.Parse(this.YBType))
                            .GetDictByCode("QingSuanType"
                                           + insureType);
                    foreach (var kvp in dict1) {
                        dvg1[kvp.Key] = kvp.Value;
                    }
                    this.QingSuanTypeMap = dvg1;
                    this.QingSuanType = dict1.First().Key.ToString();
                }
                else {
                    var dvg1 = new Dictionary<object, object>();
                    var dict1 =
                        YBService.NewStatic(int.Parse(this.YBType))
                            .GetDictByCode(
                                "QingSuanType");
                    foreach (var kvp in dict1) {
                        dvg1[kvp.Key] = kvp.Value;
                    }
                    this.QingSuanTypeMap = dvg1;
                    this.QingSuanType = dict1.First().Key.ToString();

                }

                // Changing the insure type drops any previously loaded settlement list.
                this.JieSuanList = null;
            
        }
    }
}
