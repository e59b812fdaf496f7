/*
 * Represents a sub-item of a project combination by reusing the examine-project model and adding
 * the combination ID and project code as keyed properties.
 */
using RenneZa.Lis.Models.Db;

namespace RenneZa.Lis.Valid
{
    /// <summary>
    /// 项目组合子项目 TB_COMBINATION_PROJECT
    /// </summary>
    public class GroupProject : DbExamineProject
    {
        /// <summary>
        /// 组合ID
        /// </summary>
        public string CombinationId
        {
            get { return this.GetString("CombinationId"); }
            set { this.SetValue(value, "CombinationId"); }
        }
        /// <summary>
        /// 项目编码
        /// </summary>
        public string ProjectId
        {
            get { return this.GetString("ProjectId"); }
            set { this.SetValue(value, "ProjectId"); }
        } 

        /// <summary>
        /// Neither added property is checked; validation rests entirely on the base model.
        /// </summary>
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
