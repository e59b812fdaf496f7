using RenneZa.ThirdParty.Interface.SmartAudit.Model;
using RenneZa.ThirdParty.Interface.SmartAudit.Interface;
using RenneZa.ThirdParty.Api.Model;
using RenneZa.ThirdParty.Api.HeiLongJiang;
using RenneZa.His.Common;
using RenneZa.His.Models.Db;
using RenneZa.His.Models.SubDb;
using RenneZa.ThirdParty.Api;
using RenneZa.ThirdParty.Interface.SmartAudit.API.HeiLongJiang;
using RenneZa.ThirdParty.Api.HeiLongJiang.PaymentModel;
using RenneZa.His.Models;
using RenneZa.His.YiBao.Exceptions;
using static RenneZa.His.YiBao.Service.YBPlug;

namespace RenneZa.ThirdParty.Interface.SmartAudit.Pulg.HeiLongJiang
{
	public partial class HljSmartAuditPlug : SmartAuditBase
	{
	}
}
