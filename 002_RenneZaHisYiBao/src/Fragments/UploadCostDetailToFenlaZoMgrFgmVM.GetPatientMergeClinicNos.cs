/*
 * Fetches a patient's merged clinic numbers from the FenlaZo API, using the current hospital's
 * code. One overload passes the patient's Zylsh and Mzlsh to a static API call and returns its
 * dictionary as is. The other calls an API instance and unwraps the data only on success.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using RenneZa.Common.Fragments;
using RenneZa.Common.Converter;
using RenneZa.Controls;
using RenneZa.Api.V2;
using System.Security.Cryptography;
using System.Data.SqlTypes;
using RenneZa.His.Models;
using RenneZa.His.Common;
using System.Collections.Generic;
using System.Threading.Tasks;

using String = System.String;
using RenneZa.Api.V2.His.Api;
using RenneZa.Common.Fragments;
using RenneZa.Emr.Models;
using System.IO.Compression;
using System.Xml.Serialization;
using Renneza.Service;
using System.Windows.Forms;
using System.Collections.Concurrent;
using Microsoft.CSharp.RuntimeBinder;
using Newtonsoft.Json;
using log4net;
using RenneZa.His.YiBao.Model;

namespace RenneZa.His.YiBao.Fragments
{
    /// <summary>
    /// 费用明细校验
    /// </summary>
    public partial class UploadCostDetailToFenlaZoMgrFgmVM : ListViewModel<Object>, IYbProcessMessage
    {
        /// <summary>
        /// Patient members are read through dynamic, so any object with Zylsh and Mzlsh works; a
        /// missing member fails only at run time.
        /// </summary>
        async Task<Dictionary<string, object>> GetPatientMergeClinicNos(object patient)
        {
            return await FenlaZoApi.GetMergeClinicNos(((RenneZa.His.Common.His)RenneZa.His.Common.His.his).HospitalCode, ((dynamic)patient).Zylsh, ((dynamic)patient).Mzlsh);
        }
        async Task<Dictionary<string, object>> GetPatientMergeClinicNos(object patient, INameObjectCollection args)
        {
            var item = await new FenlaZoApi(((RenneZa.His.Common.His)RenneZa.His.Common.His.his).HospitalCode).GetMergeClinicNos(new
            {
                zylsh = ((dynamic)patient).Mzlsh,
            });
            // A state of "0" counts as success; a null response or null result skips this branch
            // instead of throwing.
            if (item?.result?.state == "0")
            {

                return item?.result?.data;
            }

            // Any other state gives null, so callers must check before use.
            return null;
        }
    }
}
