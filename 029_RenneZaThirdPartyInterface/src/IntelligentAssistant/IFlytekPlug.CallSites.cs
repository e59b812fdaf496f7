using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace RenneZa.ThirdParty.Interface.IntelligentAssistant
{
    public partial class IFlytekPlug
    {
        /// <summary>
        /// The call sites ju.fag reads a drug detail row through: one pair per field (the add into
        /// the detail map, the member read), each created on first use by ju.AddMember.
        /// </summary>
        private static class jz
        {
            internal static CallSite<Action<CallSite, Dictionary<string, object>, string, object>> fjo, fjq, fjs, fju, fjw, fjy,
                fka, fkc, fke, fkg, fki, fkk, fkm, fko, fkq, fks, fku, fkw, fky, fla, flc, fle, flg, fli, flk, flm;

            internal static CallSite<Func<CallSite, object, object>> fjn, fjp, fjr, fjt, fjv, fjx, fjz,
                fkb, fkd, fkf, fkh, fkj, fkl, fkn, fkp, fkr, fkt, fkv, fkx, fkz, flb, fld, flf, flh, flj, fll;
        }

        private sealed partial class ju
        {
            /// <summary>
            /// The detail maps of one drug order; fag appends one per detail row it is given.
            /// </summary>
            internal List<Dictionary<string, object>> drugDetailLists = new List<Dictionary<string, object>>();
        }
    }
}
