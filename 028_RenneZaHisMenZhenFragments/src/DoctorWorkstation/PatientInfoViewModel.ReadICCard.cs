/*
 * Serves the patient info view model's card-reading actions. An IC card read builds a reader from
 * the configured local IP, sends its completion event to OnBtnReadIdCardClicked, then starts
 * reading with a configured model version. An insurance card read delegates to ReadPatientInfo.
 * IsSexMatch tests whether a pair's key equals the loaded insurance patient's sex.
 */
using System;
using System.Collections.Generic;
using RenneZa.Common.Fragments;
using RenneZa.Common.Interfaces;
using System.Dynamic;
using RenneZa.Common.Util;
using RenneZa.Api.V2;
using RenneZa.Common.Controls;
using RenneZa.His.Common.Util;
using System.Drawing.Imaging;
using RenneZa.Common;
using RenneZa.His.MenZhen.Util;
using RenneZa.His.Models;
using System.Windows.Controls.Primitives;
using Newtonsoft.Json.Linq;
using System.Windows;
using Newtonsoft.Json;
using RenneZa.Calling.Core;
using RenneZa.DocView;
using System.Windows.Input;
using RenneZa.Admin;
using RenneZa.Emr.View;
using Microsoft.Win32;
using System.Windows.Controls;
using Renneza.Service.Client;
using RenneZa.His.YiBao.Model;

namespace RenneZa.His.MenZhen.Fragments.DoctorWorkstation
{
    public partial class PatientInfoViewModel : ListViewModel<object>
    {
        private void ReadICCard(object param)
        {
            RenneZa.Common.Util.ICCardUtil iCCardUtil = RenneZa.Common.Util.ICCardUtil.New(HisConfiguration.GetConfig("Device.HISLocalIP", ""));
            // Subscribed before the read starts, so a completion raised at once still reaches
            // OnBtnReadIdCardClicked.
            iCCardUtil.ReadICCardComplete += this.OnBtnReadIdCardClicked;
            try
            {
                // Falls back to 0 when the setting is absent.
                int intConfig = HisConfiguration.GetIntConfig("Device.ICCardTypeModelVersion", 0);
                iCCardUtil.ReadICCard(intConfig);
            }
            catch (Exception ex)
            {
                // Only exceptions thrown while starting the read land here; they are shown to the
                // user instead of propagating.
                base.Messager.Error(ex.Message);
            }
        }

        private void ReadYbCard(object param)
        {
               ReadPatientInfo();
        }

        private bool IsSexMatch(KeyValuePair<object, object> t)
        {
            // object.Equals tolerates null on either side, so a null key matches a null Sex.
            return object.Equals(t.Key, ybPatientInfo.Sex);
        }
    }
}
