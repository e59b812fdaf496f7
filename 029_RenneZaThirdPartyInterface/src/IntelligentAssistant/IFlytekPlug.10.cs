namespace RenneZa.ThirdParty.Interface.IntelligentAssistant
{
	using Newtonsoft.Json;
	using Newtonsoft.Json.Linq;
	using System.Runtime.CompilerServices;
	using System.Security.Cryptography;
	using RenneZa.Model.LisModel;
	using RenneZa.ThirdParty.Interface.Common;

	public partial class IFlytekPlug
	{
	}
}
