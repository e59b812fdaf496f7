using System;
using System.Data.SqlClient;
using RenneZa.Emr.Main.Properties;
using RenneZa.His.YiBao;
using RenneZa.His.Dip;

using System.Data.Common;
using static System.Windows.Forms.VisualStyles.VisualStyleElement;
using System.IO.Compression;
using RenneZa.Common.Fragments;


using System.Xaml;
using RenneZa.Common;
using Newtonsoft.Json;


namespace RenneZa.Emr.Main.Fragments.BingLi
{
    public partial class PatientBLHomeExportFgmVM : ListViewModel<Object>
    {
    }
}
