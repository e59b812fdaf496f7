/*
 * When DataInfo.xmmc changes to a value later than ssmc, or ssmc is empty, this handler sets ssmc
 * to xmmc plus five hours.
 */
using System;
using System.ComponentModel;
using System.Windows;
using RenneZa.Emr.Models;
using RenneZa.His.Common;
using Newtonsoft.Json;


namespace RenneZa.Emr.Main.Fragments.BingLi
{
    public partial class PatientAnesthesiaRecordMgrFgmVM : HuLiBaseFragment
    {
        private void OnDataInfoPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (DataInfo == null)
            {
                return;
            }
            if ("xmmc".Equals(e.PropertyName) || "ssmc".Equals(e.PropertyName))
            {
                // A change to ssmc alone adjusts nothing. For example, xmmc 08:00 with ssmc 07:00
                // gives ssmc 13:00.
                if ("xmmc".Equals(e.PropertyName) && DataInfo.xmmc != null && (DataInfo.ssmc == null || DataInfo.xmmc > DataInfo.ssmc))
                {
                    DataInfo.ssmc = ((DateTime)DataInfo.xmmc).AddHours(5);
                }
            }


        }


    }
}
