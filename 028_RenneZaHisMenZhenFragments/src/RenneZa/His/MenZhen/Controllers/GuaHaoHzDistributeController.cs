using RenneZa.Api.Controllers;
using RenneZa.Api.Core;
using RenneZa.Api.Models;
using RenneZa.Common;
using RenneZa.Models;

namespace RenneZa.His.MenZhen.Controllers
{
    /// <summary>
    /// Declares no members of its own. All behaviour comes from DbJsonApiController.
    /// </summary>
    public class GuaHaoHzDistributeController: DbJsonApiController
    {
    }
}
