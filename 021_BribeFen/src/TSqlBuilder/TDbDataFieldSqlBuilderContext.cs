/*
 * Holds the inputs for SQL building: the main project, extra projects that selectors look up by
 * code, and an alias map keyed by table name.
 */
#region

using System.Collections.Generic;
using Newtonsoft.Json;
using BribeFen.Model;
using BribeFen.TDataWork.Model;

#endregion

namespace BribeFen.TSqlBuilder
{
    public class TDbDataFieldSqlBuilderContext : TModelBase
    {
        public TSqlBuilderProject Project { get; set; }
        public List<TSqlBuilderProject> ExtraProjects { get; set; }
        public Dictionary<string, string> AliasMap { get; set; }
    }
}
