/*
 * Builds a dynamic object holding the current value of each listed property of this view model,
 * under a member of the same name, and returns it typed as object.
 */
using RenneZa.Common.Extension;
using RenneZa.Api.V2;
using System.Windows;
using RenneZa.His.Common;
using RenneZa.Common;
using RenneZa.Common.Controls;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RenneZa.His.Models;

namespace RenneZa.His.YiBao.Plug.HeiLongJiang.Fragments
{
    public partial class EditRaldaVioYWSHBeiAnFgmVM : RenneZa.Common.Fragments.ModalViewModel
    {
        /// <summary>
        /// The attribute keeps the JIT from inlining this method into its callers.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public object GetData()
        {
            // ExpandoObject gets its members at run time, so each assignment below adds one
            // member; renaming a property here changes the member name callers read.
            dynamic data = new System.Dynamic.ExpandoObject();
            // Each property is read once, when the method is called, so later edits to the view
            // model do not update the returned object's members.
            data.DCLA_SOUC = DCLA_SOUC;
            data.INSUTYPE = INSUTYPE;
            data.PSN_NO = PSN_NO;
            data.PSN_INSU_RLTS_ID = PSN_INSU_RLTS_ID;
            data.PSN_CERT_TYPE = PSN_CERT_TYPE;
            data.CERTNO = CERTNO;
            data.PSN_NAME = PSN_NAME;
            data.GEND = GEND;
            data.NATY = NATY;
            data.BRDY = BRDY;
            data.TEL = TEL;
            data.ADDR = ADDR;
            data.INSU_ADMDVS = INSU_ADMDVS;
            data.EMP_NO = EMP_NO;
            data.EMP_NAME = EMP_NAME;
            data.MDTRTAREA_ADMDVS = MDTRTAREA_ADMDVS;
            data.FIXMEDINS_CODE = FIXMEDINS_CODE;
            data.FIXMEDINS_NAME = FIXMEDINS_NAME;
            data.HOSP_LV = HOSP_LV;
            data.ADM_TIME = ADM_TIME;
            data.TRUM_TIME = TRUM_TIME;
            data.TRUM_SITE = TRUM_SITE;
            data.TRUM_REA = TRUM_REA;
            data.CHK_PAY_FLAG = CHK_PAY_FLAG;
            data.AGNTER_NAME = AGNTER_NAME;
            data.AGNTER_CERT_TYPE = AGNTER_CERT_TYPE;
            data.AGNTER_CERTNO = AGNTER_CERTNO;
            data.AGNTER_TEL = AGNTER_TEL;
            data.AGNTER_ADDR = AGNTER_ADDR;
            data.AGNTER_RLTS = AGNTER_RLTS;
            data.BEGNDATE = BEGNDATE;
            data.ENDDATE = ENDDATE;
            data.MEMO = MEMO;
            // Callers can read the members through dynamic or by casting to IDictionary<string,
            // object>.
            return data;
        }
    }
}
