/*
 * Describes one sync record with its download and backup paths, counters, status and detail text,
 * held in the DictionaryModel key-value storage and reached through typed properties. As in
 * YbMobilePayment, the getter and setter of each property pass the same ol99ukmDA key number, and
 * all of them are serialized with Newtonsoft.Json.
 */
using Newtonsoft.Json;
using System;
using System.Runtime.CompilerServices;
using RenneZa.Common;
using RenneZa.Common.Converter;
using RenneZa.Common.Model;

namespace RenneZa.His.Models.Db
{
    public class YbMuluSync : DictionaryModel
    {
        /// <summary>
        /// Id here is a string, while YbMobilePayment.Id is a long, even though both pass key
        /// number 6456.
        /// </summary>
        [JsonProperty]
        public string Id
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return GetString(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(6456));
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(6456));
            }
        }

        [JsonProperty]
        public int? Yblb
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // The cast only unboxes an int or null, so a Yblb stored as another numeric type
                // throws InvalidCastException on read.
                return (int?)GetValue(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(53748));
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(53748));
            }
        }

        /// <summary>
        /// DownloadDate is the only date in this class, and it uses the same JavaDateTimeConvert as
        /// the dates in YbMobilePayment.
        /// </summary>
        [JsonConverter(typeof(JavaDateTimeConvert))]
        [JsonProperty]
        public DateTime? DownloadDate
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return (DateTime?)GetValue(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(53760));
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(53760));
            }
        }

        /// <summary>
        /// SavePath and BackupPath are stored as given, and nothing here checks that either path
        /// exists or is well formed.
        /// </summary>
        [JsonProperty]
        public string SavePath
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return base.GetString(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(53788));
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(53788));
            }
        }

        [JsonProperty]
        public int? Status
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return (int?)GetValue(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(9112));
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(9112));
            }
        }

        [JsonProperty]
        public string BackupPath
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return base.GetString(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(53808));
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(53808));
            }
        }

        /// <summary>
        /// DownloadCount and BackupCount are nullable, so an unset count reads as null rather than
        /// 0, and they are never incremented here.
        /// </summary>
        [JsonProperty]
        public int? DownloadCount
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return (int?)GetValue(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(53832));
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(53832));
            }
        }

        [JsonProperty]
        public int? BackupCount
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return (int?)GetValue(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(53862));
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(53862));
            }
        }

        /// <summary>
        /// SyncDetail is free text with no length limit applied in this class.
        /// </summary>
        [JsonProperty]
        public string SyncDetail
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return base.GetString(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(53888));
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(53888));
            }
        }

        /// <summary>
        /// Empty body, so a new instance starts with only the state the DictionaryModel base
        /// constructor gives it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public YbMuluSync()
        {
        }
    }
}
