using System;
using System.Data.SqlClient;
using RenneZa.Emr.View.Controls;
using RenneZa.Controls.Windows;
using RenneZa.Emr.Main.Properties;
using RenneZa.ThirdParty.Api.YiBao;
using RenneZa.ThirdParty.Api.Dip;
using RenneZa.ThirdParty.Api.TreatExtension;
using RenneZa.Common.Extensions;
using RenneZa.His.YiBao.Yilian;
using RenneZa.His.Models.Zyjzs;
using RenneZa.Emr.Models.InPatient;
using RenneZa.Emr.Main.Common;
using RenneZa.Emr.Main.Fragments.YiZhu;
using RenneZa.BribeFen.Json;
using RenneZa.Emr.Main.Fragments.HuDuanSB;
using RenneZa.Emr.Main.Fragment;
using RenneZa.Emr.Main.Fragments.HuLi;
using RenneZa.His.YiBao;
using RenneZa.His.Dip;
using RenneZa.Emr.Models.Emr;
using UnionPayTerminal;

using System.Data.Common;
using LYSoftwareClient.Payx;
using RenneZa.ThirdParty.Api.Zdbt.Models;
using System.Threading.Tasks.Dataflow;
using static System.Windows.Forms.VisualStyles.VisualStyleElement;
using System.IO.Compression;
using RenneZa.Common.Fragments;

using RenneZa.ThirdParty.Api.Sjkfyy;
using RenneZa.Service.Sjkfyy;

using System.Xaml;
using RenneZa.Common;
using RenneZa.Service.Client.Renneza;
using Newtonsoft.Json;


namespace RenneZa.Emr.Main.Fragments.BingLi
{
    public partial class PatientBLHomeExportFgmVM : ListViewModel<Object>
    {
    }
}
