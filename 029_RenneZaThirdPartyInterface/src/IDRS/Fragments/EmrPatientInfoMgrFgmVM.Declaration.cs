using System.Timers;
using System.Windows;
using System.Windows.Controls;
using RenneZa.Api.V2.His.Api;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.Common.Model;
using RenneZa.Common.Model.View;
using RenneZa.Controls;
using RenneZa.His.Common;
using RenneZa.BribeFen;

namespace RenneZa.ThirdParty.Interface.IDRS.Fragments {
    /// <summary>
    /// 电子病历客户端VM
    /// </summary>
    public partial class EmrPatientInfoMgrFgmVM : ListViewModel<dynamic> {
    }
}
