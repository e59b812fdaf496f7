/*
 * Loads one transfer record by document id from YkTransferRecApi for the current hospital code and
 * fills the fragment's Model with it. Header fields are copied first, then the author id is
 * resolved to a name through the local user cache. Default in-place and out-place indices are
 * chosen next, and a branch marker embedded in the remark is split out. Finally the record's items
 * become display lines, and out-place selection is enabled only when there are no items.
 */
using System;
using System.Data;
using System.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using RenneZa.Api.V2.His.Api;

using RenneZa.Common;
using RenneZa.Controls;
using RenneZa.Common.Fragments;

using RenneZa.His.Common;
using RenneZa.His.Common.HisCache;


using System.Windows.Controls;

namespace RenneZa.His.YaoKu.Fragments
{
    using His = RenneZa.His.Common.His;

    public partial class YaoFangShenLingFragment : FragmentList
    {
        /// <summary>
        /// Awaits the API call and leaves Model untouched when the result is null.
        /// </summary>
        public async Task GetYkTransferRecModel( string documentId )
        {
            dynamic result = await YkTransferRecApi.GetModel(
                His.his.HospitalCode,
                documentId
            );

            if ( result != null )
            {
                var model = result.Model;

                // A null Author becomes an empty string, and every occurrence of the hospital code
                // is removed to get the user id compared with cached user ids.
                var remarks = (string)( model.Author ?? "" );

                var cachedUser = LocalCachedQuery<CachedUser>.New().Query()
                    .Find( user => remarks.Replace( His.his.HospitalCode , "" ) == user.Id.ToString() );

                Model.Remark = model.Remark;
                Model.TotalCost = (decimal)model.Cost;
                Model.TotalRetail = (decimal)model.Retail;
                Model.DocumentNumber = (string)model.DocumentNumber;
                Model.ManufacturerId = (string)model.ManufacturerId;
                Model.ManufacturerName = (string)model.ManufacturerId;
                Model.CreateDate = (DateTime)model.CreateDate;
                Model.Author = remarks.Replace( His.his.HospitalCode , "" );
                // Falls back to the bare author id when no cached user matches.
                Model.AuthorName = cachedUser?.Name ?? Model.Author;

                // FindIndex yields -1 when no entry has a null or empty value.
                Model.InPlaceIndex = Model.InPlaces.ToList().FindIndex( ( v ) => ( v.Value == null || (string)v.Value == "" ) );
                Model.OutPlaceIndex = Model.OutPlaces.ToList().FindIndex( ( v ) => ( v.Value == null || (string)v.Value == "" ) );

                // Only when InPlaces has no empty entry, places valued 200, 201 or 203 are merged
                // in from AllPlaces and the index is looked up again, staying -1 if nothing
                // matches.
                if ( Model.InPlaceIndex == -1 )
                {
                    var inPlaces = Model.AllPlaces.ToList()
                        .Where( ( v ) => (string)v.Value == "200" || (string)v.Value == "201" || (string)v.Value == "203" ).ToList();

                    if ( inPlaces.Count > 0 )
                    {
                        Model.InPlaces = Model.InPlaces.ToList().Union( inPlaces ).ToDictionary( ( v ) => v.Key , ( v ) => v.Value );

                        Model.InPlaceIndex = Model.InPlaces.ToList().FindIndex( ( v ) => ( (string)v.Value == "ameba216" ) );
                    }
                }

                // A null Remark skips this branch. For "abccertificateNumberB2", Remark becomes
                // "abc" and BranchIndex is the position of the branch valued "B2".
                if ( Model.Remark?.Contains( "certificateNumber" ) ?? false )
                {
                    var split = Model.Remark.Split( new string[] { "certificateNumber" } , StringSplitOptions.None );

                    Model.Remark = split[ 0 ];
                    Model.HasSubHospital = true;

                    Model.BranchIndex = Model.Branches.ToList().FindIndex( v => (string)v.Value == split[ 1 ] );
                }

                // The cast requires Items to be a List<object>.
                var menu = (List<object>)result.Items;

                Model.Items = new ObservableCollection<object>( menu.Select( v =>
                {
                    try
                    {
                        // JObject entries become one space-separated line that starts with the
                        // barcode type text, while other entries pass through unchanged. An entry
                        // whose conversion throws becomes null.
                        if ( v is JObject )
                        {
                            var item = ( (JObject)v ).ToObject<YkTransferRecItem>();

                            return $@"{YaoKuForm.GetBarcodeType( item.BarcodeType )} {item.Medicinecode} {item.Barcode} {item.Medicinename} {item.Specifications} {item.Quantity} {item.Unit} {item.Cost} {item.Tradeprice}";
                        }

                        return v;
                    }
                    catch { }

                    return null;
                } ) );

                // Out-place selection stays enabled only while the record has no items.
                Model.IsEnableOutPlace = ( Model.Items.Count == 0 );
            }
        }
    }
}
