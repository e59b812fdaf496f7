/*
 * A modal view model whose only state is a PatientBingLiDocPrintEmrVM. The base class's
 * GetValue/SetValue store keeps it under the key "emrvm".
 */
using System.Net.Http;
using RenneZa.Common;
using RenneZa.Common.Model;
using RenneZa.ThirdParty.Api;
using RenneZa.His.Common;
using Newtonsoft.Json;
using RenneZa.ThirdParty.Interface;
using System.Net.Http.Headers;
using RenneZa.Controls.Component;
using System.Windows;
using Newtonsoft.Json.Linq;
using RenneZa.Common.Model.View;
using RenneZa.Api.V2.Emr.Api;
using RenneZa.Emr.Models.Model;
using RenneZa.Common.Controls;
using RenneZa.Common.Fragments;

namespace RenneZa.Emr.Main.Fragments.BingLi
{
    public class PrintPatientBLDocFgmVM : ModalViewModel
    {
        public PrintPatientBLDocFgmVM()           // 构造函数
        {

        }

        public PatientBingLiDocPrintEmrVM EmrVM
        {
            // The getter casts whatever is stored under "emrvm". If a value of another type were
            // stored under that key, reading this property would throw.
            get { return (PatientBingLiDocPrintEmrVM)GetValue("emrvm"); }
            set { SetValue(value, "emrvm"); }
        }


    }
}
