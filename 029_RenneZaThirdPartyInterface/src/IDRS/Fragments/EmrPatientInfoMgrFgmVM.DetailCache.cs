/*
 * Nests a private holder in the view model pairing one patient id with three lists of untyped
 * objects.
 */
using System.Collections.Generic;
using System.Windows.Controls;
using RenneZa.Common.Fragments;

namespace RenneZa.ThirdParty.Interface.IDRS.Fragments
{
    public partial class EmrPatientInfoMgrFgmVM : ListViewModel<dynamic>
    {
        #region 缓存患者信息
        private class DetailCache
        {
            public string PatientId { get; set; }

            public List<object> CaseList { get; set; }

            /// <summary>
            /// Setter is internal, unlike the first two properties.
            /// </summary>
            public List<object> YzList { get; internal set; }

            public List<object> ExLabList { get; internal set; }
        }
        #endregion
    }
}
