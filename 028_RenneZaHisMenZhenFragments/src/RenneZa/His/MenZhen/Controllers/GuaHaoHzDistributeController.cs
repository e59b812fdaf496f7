/*
 * Empty controller; all behaviour is inherited from DbJsonApiController.
 */
using RenneZa.Common;

namespace RenneZa.His.MenZhen.Controllers
{
    public class GuaHaoHzDistributeController: DbJsonApiController
    {
    }
}
