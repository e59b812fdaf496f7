namespace RenneZa.ThirdParty.Interface.IntelligentAssistant
{
	using Newtonsoft.Json;
	using Newtonsoft.Json.Linq;
	using System.Runtime.CompilerServices;
	using System.Security.Cryptography;

	public partial class IFlytekPlug
	{
	}
}
