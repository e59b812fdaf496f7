/*
 * Wraps the specimen flow record model; Validate adds no rules and returns the base result.
 */
using RenneZa.Lis.Models.Db;

namespace RenneZa.Lis.Valid
{
    /// <summary>
    /// 标本流转记录 TB_TESTBOOK_FLOW_RECORD
    /// </summary>
    public class FlowRecord : DbFlowRecord
    {

        public override bool Validate()
        { 
            if (!base.Validate())
            {
                return false;
            }

            return true;
        }
    }
}
