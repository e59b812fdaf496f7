using System.Windows;
using System.Windows.Controls;
using System.Media;
using System.Runtime.Serialization.Json;
using System.Xml.Serialization;
using CodeLib; 
using RenneZa.His.Controls; 
using Newtonsoft.Json;
using RenneZa.Common;
using RenneZa.Common.Model;
using RenneZa.ThirdParty.Api.AliYiFang;
using RenneZa.Common.Fragments;
using RenneZa.ThirdParty.Api;
using Alipay.AntMerchantExpandIndependent.Model;
using Aop.Api.Domain;
using RenneZa.ThirdParty.Api.BasicModels; 

namespace RenneZa.ThirdParty.Interface.Soldevex.Fragments
{
    /// <summary>
    /// 电子码直接解析上传
    /// </summary>
    public partial class TraceCodeToAliViewModel : ListViewModel<object>
    { 
    }
}
