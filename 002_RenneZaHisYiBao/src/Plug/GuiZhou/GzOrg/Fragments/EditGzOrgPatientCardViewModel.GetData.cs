/*
 * Packs the patient-card fields of this modal view model into a dynamic key/value object and
 * returns it. GetData reads each property once and stores it under a key that
 * StringTable.StringLookup.Lookup returns for a fixed number. The keys are resolved while the
 * method runs rather than written as literals. The result holds the property values as they were
 * at the moment of the call, so a caller should invoke GetData only after the form's fields have
 * been filled or edited.
 */
namespace RenneZa.His.YiBao.Plug.GuiZhou.GzOrg.Fragments
{
    using System.Collections.Generic;
    using System.Dynamic;
    using RenneZa.Common.Fragments;

    public partial class EditGzOrgPatientCardViewModel : ModalViewModel
    {
        /// <summary>
        /// Tells the JIT never to inline GetData, so it always runs as its own call and shows up as
        /// its own frame in stack traces.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public object GetData()
        {
            // ExpandoObject implements IDictionary<string, object>, and each line below casts to
            // that interface so it can use a key computed at runtime instead of a fixed member
            // name. The indexer adds a key that is not yet present and replaces the value of one
            // that is. If two lookup numbers ever returned the same string, the later property
            // would silently overwrite the earlier entry. For example, a clash between the keys
            // for GEND and NATY would leave only NATY's value under that key.
            dynamic dynamicResult = new ExpandoObject();
            ((IDictionary<string, object>)dynamicResult)[StringTable.StringLookup.Lookup(218190)] = DCLA_SOUC;


            ((IDictionary<string, object>)dynamicResult)[StringTable.StringLookup.Lookup(205300)] = INSUTYPE;


            ((IDictionary<string, object>)dynamicResult)[StringTable.StringLookup.Lookup(204574)] = PSN_NO;


            ((IDictionary<string, object>)dynamicResult)[StringTable.StringLookup.Lookup(218212)] = PSN_INSU_RLTS_ID;


            ((IDictionary<string, object>)dynamicResult)[StringTable.StringLookup.Lookup(217494)] = PSN_CERT_TYPE;


            ((IDictionary<string, object>)dynamicResult)[StringTable.StringLookup.Lookup(217524)] = CERTNO;


            ((IDictionary<string, object>)dynamicResult)[StringTable.StringLookup.Lookup(217474)] = PSN_NAME;


            ((IDictionary<string, object>)dynamicResult)[StringTable.StringLookup.Lookup(218248)] = GEND;

            ((IDictionary<string, object>)dynamicResult)[StringTable.StringLookup.Lookup(218260)] = NATY;


            ((IDictionary<string, object>)dynamicResult)[StringTable.StringLookup.Lookup(218272)] = BRDY;


            ((IDictionary<string, object>)dynamicResult)[StringTable.StringLookup.Lookup(205384)] = TEL;


            ((IDictionary<string, object>)dynamicResult)[StringTable.StringLookup.Lookup(205406)] = ADDR;


            ((IDictionary<string, object>)dynamicResult)[StringTable.StringLookup.Lookup(218284)] = INSU_ADMDVS;


            ((IDictionary<string, object>)dynamicResult)[StringTable.StringLookup.Lookup(218310)] = EMP_NO;


            ((IDictionary<string, object>)dynamicResult)[StringTable.StringLookup.Lookup(218326)] = EMP_NAME;


            ((IDictionary<string, object>)dynamicResult)[StringTable.StringLookup.Lookup(218346)] = MDTRTAREA_ADMDVS;


            ((IDictionary<string, object>)dynamicResult)[StringTable.StringLookup.Lookup(217540)] = FIXMEDINS_CODE;


            ((IDictionary<string, object>)dynamicResult)[StringTable.StringLookup.Lookup(217572)] = FIXMEDINS_NAME;


            ((IDictionary<string, object>)dynamicResult)[StringTable.StringLookup.Lookup(218382)] = HOSP_LV;



            ((IDictionary<string, object>)dynamicResult)[StringTable.StringLookup.Lookup(217604)] = ADM_TIME;


            ((IDictionary<string, object>)dynamicResult)[StringTable.StringLookup.Lookup(218400)] = TRUM_TIME;


            ((IDictionary<string, object>)dynamicResult)[StringTable.StringLookup.Lookup(218422)] = TRUM_SITE;


            ((IDictionary<string, object>)dynamicResult)[StringTable.StringLookup.Lookup(218444)] = TRUM_REA;


            ((IDictionary<string, object>)dynamicResult)[StringTable.StringLookup.Lookup(218464)] = CHK_PAY_FLAG;


            ((IDictionary<string, object>)dynamicResult)[StringTable.StringLookup.Lookup(218492)] = AGNTER_NAME;


            ((IDictionary<string, object>)dynamicResult)[StringTable.StringLookup.Lookup(218518)] = AGNTER_CERT_TYPE;


            ((IDictionary<string, object>)dynamicResult)[StringTable.StringLookup.Lookup(218554)] = AGNTER_CERTNO;


            ((IDictionary<string, object>)dynamicResult)[StringTable.StringLookup.Lookup(218584)] = AGNTER_TEL;


            ((IDictionary<string, object>)dynamicResult)[StringTable.StringLookup.Lookup(218608)] = AGNTER_ADDR;


            ((IDictionary<string, object>)dynamicResult)[StringTable.StringLookup.Lookup(218634)] = AGNTER_RLTS;


            ((IDictionary<string, object>)dynamicResult)[StringTable.StringLookup.Lookup(205814)] = BEGNDATE;


            ((IDictionary<string, object>)dynamicResult)[StringTable.StringLookup.Lookup(205852)] = ENDDATE;


            ((IDictionary<string, object>)dynamicResult)[StringTable.StringLookup.Lookup(218660)] = MEMO;

            // The return type is object, so callers must treat the result as dynamic or cast it to
            // IDictionary<string, object> to read the entries by key.
            return dynamicResult;
        }
    }
}
