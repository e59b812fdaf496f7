/*
 * Reads the record under the context key "medicalexpenseid" and asks GxDipApi to show one
 * document. With upload status "9" it shows the type-"9" document keyed by RETURN_MEDICAL_NOTICE;
 * otherwise it shows the type-"8072" document keyed by the column named in Tag.
 */
using System;
using System.Collections.Generic;
using System.Windows;

namespace RenneZa.ThirdParty.Interface.GxDip
{
    public class GxShowlUploadPusher: global::BribeFen.TDataWork.ITDataPusher
    {
        public override void Push( global::BribeFen.TDataWork.TDataWorkContext context )
        {
            var context_data = context[ "medicalexpenseid" ] as IDictionary<string, object>;
            if( context_data == null || string.IsNullOrEmpty( Tag ) )
                return;

            string uploadstatus = context_data[ "UPLOAD_STATUS" ]?.ToString();
            var doctype = "9".Equals( uploadstatus ) ? "9" : "8072";
            var medicalexpenseid = "9".Equals( uploadstatus ) ? context_data[ "RETURN_MEDICAL_NOTICE" ]?.ToString() : context_data[ Tag ]?.ToString();

            // An empty id stops here with a message box, before any call to GxDipApi.
            if( string.IsNullOrEmpty( medicalexpenseid ) )
            {
                MessageBox.Show( "您尚未撤销，不能查看" );
                return;
            }

            GxDipApi.ShowDoc( doctype, medicalexpenseid );
        }
    }
}
