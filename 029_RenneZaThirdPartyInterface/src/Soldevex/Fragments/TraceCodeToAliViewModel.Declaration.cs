using System.Windows;
using System.Windows.Controls;
using System.Media;
using System.Runtime.Serialization.Json;
using System.Xml.Serialization;
using Newtonsoft.Json;
using RenneZa.Common;
using RenneZa.Common.Model;
using RenneZa.Common.Fragments;
using RenneZa.ThirdParty.Api;

namespace RenneZa.ThirdParty.Interface.Soldevex.Fragments
{
    /// <summary>
    /// 电子码直接解析上传
    /// </summary>
    public partial class TraceCodeToAliViewModel : ListViewModel<dynamic>
    { 
    }
}
