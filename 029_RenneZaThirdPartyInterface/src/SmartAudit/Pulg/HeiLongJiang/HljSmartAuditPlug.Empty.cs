using RenneZa.ThirdParty.Interface.SmartAudit.Model;
using RenneZa.ThirdParty.Interface.SmartAudit.Interface;
using RenneZa.His.Common;
using RenneZa.His.Models.Db;
using RenneZa.ThirdParty.Api;
using RenneZa.His.Models;
using RenneZa.His.YiBao.Exceptions;

namespace RenneZa.ThirdParty.Interface.SmartAudit.Pulg.HeiLongJiang
{
	public partial class HljSmartAuditPlug : SmartAuditBase
	{
	}
}
