/*
 * Adds to RaldaVioYbPlug an empty private nested class, OpspDiseInfo, with no members.
 */
using RenneZa.His.Common;
using RenneZa.His.YiBao.Exceptions;
using RenneZa.His.YiBao.Interface;
using RenneZa.His.YiBao.Model;

namespace RenneZa.His.YiBao.Plug.HeiLongJiang
{
    public partial class RaldaVioYbPlug : YBBase
    {
        private class OpspDiseInfo
        {

        }
    }
}
