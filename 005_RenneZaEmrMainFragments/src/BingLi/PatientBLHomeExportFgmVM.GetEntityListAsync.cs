/*
 * Loads the patient's record catalog and homepage filing records, keeps catalog entries of type
 * B205 or B206 whose time matches a filing record, and shows them as a sortable list tagged with
 * that record's filing state. Both services come from ServiceProvider, and Items is replaced in
 * one assignment.
 */
using System;


using System.Linq;


using System.Threading.Tasks;

using System.Windows;

using System.Windows.Controls;






using System.Windows.Shapes;



using System.Windows.Threading;

using System.IO;


using System.Windows.Forms;


using Newtonsoft.Json;


using RenneZa.Emr.Models;

using RenneZa.His.Common;

using RenneZa.His.Models;





using KEYHWND = System.UInt32;

using gregn6Lib;










using RenneZa.Common.Controls;










using IOPath = System.IO.Path;

using DragEventArgs = System.Windows.DragEventArgs;










using System.IO.Compression;

using System.Net.Http;

using System.Net.Http.Headers;

using NPOI.HSSF.UserModel;

using NPOI.SS.UserModel;

using System.Data;

using RenneZa.Emr.Main.Fragments.BingLi;

namespace RenneZa.Emr.Main.Fragments.BingLi
{
    public class PatientBLHomeExportFgmVM : RenneZa.Common.Fragments.ListViewModel<object>
    {
        public PatientBLHomeExportFgmVM()
        {

        }

        protected override async Task GetEntityListAsync()
        {
            var services = ServiceProvider;
            await Task.Delay(10);
            var dipService = services.GetService<IDipService>();
            var patient = services.GetService<Patient>();

            // Both queries filter by the patient's zyh, and the second one wraps the value in
            // quotes in its condition string.
            var phdCatalogs =await dipService.GetBLDirectory(PhdCatalogCateory.病历目录表, string.Concat("zyh=", patient.zyh));
            var records = await dipService.GetMrHomePageCatalogInfoList( string.Concat("zyh='", patient.zyh , "'"));
            // An entry is kept only when some record's archive_time equals its createTime, so with
            // no records Items ends up empty.
            Items = new Telerik.Windows.Controls.SortableBindingList<BLExport>(phdCatalogs.Where(c => records.Any(zd => zd.archive_time == c.createTime && (c.typeCode == "B205" || c.typeCode == "B206"))).Select(c =>
            {
                BLExport pc = (BLExport)c;              
                // If two records share that time, the first one's filing_state is used.
                pc.HomeState=records.FirstOrDefault(zd => zd.archive_time == c.createTime)?.filing_state;
                return pc;
            }));
        }
    }

    
}
