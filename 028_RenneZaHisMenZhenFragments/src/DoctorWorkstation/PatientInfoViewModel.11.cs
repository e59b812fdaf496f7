using System;
using System.Collections.Generic;
using RenneZa.Common.Fragments;
using RenneZa.Common.Interfaces;
using System.Dynamic;
using RenneZa.Admin.View;
using RenneZa.Common.Util;
using RenneZa.Common.Util.Log;
using RenneZa.Api.V2;
using RenneZa.Common.Controls;
using RenneZa.Admin.Util;
using RenneZa.His.Api;
using RenneZa.His.Common.Util;
using System.Drawing.Imaging;
using RenneZa.Common;
using RenneZa.Common.Devices.Scanner;
using RenneZa.His.MenZhen.Util;
using RenneZa.Admin.View.Patient;
using RenneZa.Models;
using RenneZa.His.Models;
using RenneZa.His.Models.Message;
using RenneZa.Common.Devices.PrintService;
using RenneZa.His.Models.Settlement;
using System.Windows.Controls.Primitives;
using RenneZa.His.Models.YBTrans;
using Newtonsoft.Json.Linq;
using RenneZa.Api.V2.Request.Comm;
using System.Windows;
using RenneZa.Common.Attributes;
using Newtonsoft.Json;
using RenneZa.Api.V2.Response;
using RenneZa.Admin.Models;
using RenneZa.Api.V2.Util;
using RenneZa.Calling.Common;
using RenneZa.Calling.Core;
using RenneZa.Common.Devices.SpeechSynthesis;
using RenneZa.His.MenZhen.Controls;
using RenneZa.DocView;
using RenneZa.Emr.View.CustomControl.Forms;
using RenneZa.His.MedicalInsurance;
using System.Windows.Input;
using RenneZa.Admin;
using RenneZa.ThirdParty.Interface;
using HCView;
using RenneZa.His.Models.Emr;
using RenneZa.Emr.View;
using RenneZa.Api.V2.Request.Emr;
using RenneZa.DocView.DataSchema;
using RenneZa.His.MenZhen.Views.DoctorWorkstation;
using RenneZa.His.Models.OutpatientDoctorWS;
using Microsoft.Win32;
using RenneZa.His.Models.HisRecord;
using System.Windows.Controls;
using RenneZa.ThirdParty.GenericPlatform;
using Renneza.Service.Client;
using HCView.Core;
using RenneZa.ThirdParty.GenericPlatform.Util;
using RenneZa.Admin.HisExtend;
using RenneZa.Admin.RenneZaView;
using RenneZa.His.YiBao.Model;
using RenneZa.His.MenZhen.Views.MedicalInsurance;
using RenneZa.His.Models.DrugUsage;
using RenneZa.His.MenZhen.Controls.DrugUsage;
using RenneZa.His.Models.Common;

namespace RenneZa.His.MenZhen.Fragments.DoctorWorkstation
{
    public partial class PatientInfoViewModel : ListViewModel<dynamic>
    {
        private void ReadICCard(object param)
        {
            RenneZa.Common.Util.ICCardUtil iCCardUtil = RenneZa.Common.Util.ICCardUtil.New(HisConfiguration.GetConfig("Device.HISLocalIP", ""));
            // Subscribe before reading so the completion event raised during ReadICCard is not
            // missed. Each call creates a new instance and attaches the handler to it.
            iCCardUtil.ReadICCardComplete += this.iCCardUtil_ReadICCardComplete;
            try
            {
                // The reader model version comes from configuration and falls back to 0 when the
                // key is not set.
                int intConfig = HisConfiguration.GetIntConfig("Device.ICCardTypeModelVersion", 0);
                iCCardUtil.ReadICCard(intConfig);
            }
            catch (Exception ex)
            {
                // Reader failures are shown to the user instead of propagating out of the command.
                base.Messager.Error(ex.Message);
            }
        }

        private void ReadYbCard(object param)
        {
               ReadPatientInfo();
        }

        private bool IsSexMatch(KeyValuePair<object, object> t)
        {
            // object.Equals compares by value and treats two nulls as equal, but a key whose
            // runtime type differs from Sex's (a string against an int, for example) never
            // matches. ybPatientInfo must be set before this runs.
            return object.Equals(t.Key, ybPatientInfo.Sex);
        }
    }
}
