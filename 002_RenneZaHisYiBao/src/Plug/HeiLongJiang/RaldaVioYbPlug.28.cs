using System;
using System.Collections.Concurrent;
using System.IO.Compression;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Security.Cryptography;
using BribeFen.TDataDriver;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RenneZa.His.Common;
using RenneZa.His.Models.Db;
using RenneZa.His.YiBao.Interface;
using RenneZa.His.YiBao.Model;
using Renneza.Service.Client;
using RenneZa.Common;
namespace RenneZa.His.YiBao.Plug.HeiLongJiang
{
    /// <summary>
    /// 东软
    /// </summary>
    public partial class RaldaVioYbPlug : YBBase
    {
        /// <summary>
        /// Members of p are bound at run time, so a record missing one of these fields fails only
        /// when this runs.
        /// </summary>
        private void UpdateDynamicMembers(dynamic p)
        {
            // Equals is called on the looked-up string, so a null LCIsDownload compares false and
            // picks the second text instead of throwing.
            p.LCIsSkip = StringTable.StringLookup.Lookup(804).Equals(p.LCIsDownload) ? StringTable.StringLookup.Lookup(129544) : StringTable.StringLookup.Lookup(129564);

            p.LCIsLocallyDownloadNotUploaded = GetDictionaryText(StringTable.StringLookup.Lookup(131102), p.LCIsUpload);

            p.LCIsUploadWhenAlreadyCanceled = GetDictionaryText(StringTable.StringLookup.Lookup(129524), p.LCIsCancel);
        }
    }
}
