using Newtonsoft.Json;
using System.Windows;
using System.Xml.Serialization;
using RenneZa.Common;
using RenneZa.ThirdParty.Interface.MedicalCommunity.Model;

namespace RenneZa.ThirdParty.Interface.MedicalCommunity.Pulg.WeiNing
{
	public partial class WnMCPlug : MCBase
	{
    }
}
