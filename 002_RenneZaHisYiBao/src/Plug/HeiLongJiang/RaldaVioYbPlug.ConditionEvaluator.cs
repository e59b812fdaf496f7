/*
 * Decides whether a dynamic record matches the current refund parameters by comparing its patient
 * id, settlement number and total cost through Search.Owner.IsMatch.
 */
using Newtonsoft.Json;
using System;
using System.Linq;
using RenneZa.His.Models;
using RenneZa.His.YiBao.Interface;
using Renneza.Service.Client;
using System.Net.Http;
using System.Net.Http.Headers;

namespace RenneZa.His.YiBao.Plug.HeiLongJiang
{
    public partial class RaldaVioYbPlug : YBBase
    {
        private sealed partial class ConditionEvaluator
        {
            //判断记录是否与待退费信息一致
            internal bool Evaluate(dynamic his)
            {
                // Since && binds tighter than ||, a record matches if the first group of three
                // checks passes, or if the selected parameter differs from the looked-up constant
                // and a second group matches the settlement number against that other parameter.
                // TotalCost is turned into a string before decimal.Parse, so a null value becomes
                // "" and throws.
                return Search.Owner.IsMatch(his.PatientId, Parameters[StringTable.StringLookup.Lookup(198012)])
                    && Search.Owner.IsMatch(his.SettleNo, Parameters[StringTable.StringLookup.Lookup(198024)])
                    && Search.Owner.IsMatch(decimal.Parse(his.TotalCost + ""), Amount)
                    || !object.Equals(StringTable.StringLookup.Lookup(244526), Parameters[StringTable.StringLookup.Lookup(243666)])
                    && Search.Owner.IsMatch(his.PatientId, Parameters[StringTable.StringLookup.Lookup(198012)])
                    && Search.Owner.IsMatch(his.SettleNo, Parameters[StringTable.StringLookup.Lookup(243666)])
                    && Search.Owner.IsMatch(decimal.Parse(his.TotalCost + ""), Amount);
            }
        }
    }
}
